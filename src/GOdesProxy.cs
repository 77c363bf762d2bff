using System;
using System.Collections.Generic;
using Telvovio.General;

namespace Telvovio.Tools.DopisOnline.Proxy {
	/// <summary>
	/// Reprezentuje požadavek metody Odeslat webové služby ODESAnet.
	/// </summary>
	public class GOdeslaniRequest : IGObject {
		/// <summary>
		/// The -1 starting values lie outside the accepted ranges. Each is overwritten by Zpracuj
		/// before a constructor returns.
		/// </summary>
		int m_nTypVyplatneho = -1;
		Int16 m_nTypTisku = -1;
		bool m_bObalkaC4;
		bool m_bTiskPoukazky;
		Int16 m_nTypOds = -1;
		Int16 m_nTypAdr = -1;
		string m_sOdsId = "";
		string m_sOdsObrazek = "";
		string m_sOdsFirma = "";
		string m_sOdsOsoba = "";
		string m_sOdsUlice = "";
		string m_sOdsCpop = "";
		string m_sOdsCOr = "";
		string m_sOdsObec = "";
		string m_sOdsPsc = "";
		string m_sAdrOsloveni = "";
		string m_sAdrFirma = "";
		string m_sAdrOsoba = "";
		string m_sAdrUlice = "";
		string m_sAdrCPop = "";
		string m_sAdrCOr = "";
		string m_sAdrObec = "";
		string m_sAdrCastObce = "";
		string m_sAdrPsc = "";
		string m_sAdrIsoKod = "";
		string m_sAdrCarovyKod = "";
		GOdesPoukazka m_oPoukazka;
		bool m_bUredniPsani;
		string m_sSluzby = "";
		Int16 m_nTypVyhodnoceni;
		string m_sNahradniAdresat = "";
		string m_sCarovyKodOdesilatele = "";
		string m_sDoplnInfoOdes1 = "";
		string m_sDoplnInfoOdes2 = "";
		string m_sDoplnInfoOdes3 = "";
		string m_sZnackaPis1 = "";
		string m_sZnackaPis2 = "";
		string m_sZnackaPis3 = "";
		List<GOdesSoubor> m_oSoubory = new List<GOdesSoubor>();

		/// <summary>
		/// Vrací 1- prostá složenka, 2 - SIPO, 3 - SIPO IPO
		/// </summary>
		public int TypVyplatneho {
			get { return m_nTypVyplatneho; }
		}
		/// <summary>
		/// Typ dodejky
		/// </summary>
		public Int16 TypTisku {
			get { return m_nTypTisku; }
		}
		/// <summary>
		/// Vrací true, jestliže se mají kopie v obálkách C4.
		/// </summary>
		public bool ObalkaC4 {
			get { return m_bObalkaC4; }
		}
		/// <summary>
		/// Vrací true, jestliže se mají tisknout poukázky.
		/// </summary>
		public bool TiskPoukazky {
			get { return m_bTiskPoukazky; }
		}
		/// <summary>
		/// Typ odesilatele.
		/// </summary>
		public Int16 TypOds {
			get { return m_nTypOds; }
		}
		/// <summary>
		/// Typ adresáta.
		/// </summary>
		public Int16 TypAdr {
			get { return m_nTypAdr; }
		}
		/// <summary>
		/// Kód klienta v informačním systému odesílatele.
		/// </summary>
		public string OdsId {
			get { return m_sOdsId; }
		}
		/// <summary>
		/// Logo odesílatele.
		/// </summary>
		public string OdsObrazek {
			get { return m_sOdsObrazek; }
		}
		/// <summary>
		/// Jméno firmy odesílatele.
		/// </summary>
		public string OdsFirma {
			get { return m_sOdsFirma; }
		}
		/// <summary>
		/// Jméno fyzické osoby odesílatele.
		/// </summary>
		public string OdsOsoba {
			get { return m_sOdsOsoba; }
		}
		/// <summary>
		/// Název ulice odesílatele.
		/// </summary>
		public string OdsUlice {
			get { return m_sOdsUlice; }
		}
		/// <summary>
		/// Číslo popisné odesílatele.
		/// </summary>
		public string OdsCpop {
			get { return m_sOdsCpop; }
		}
		/// <summary>
		/// Číslo orientační odesílatele.
		/// </summary>
		public string OdsCOr {
			get { return m_sOdsCOr; }
		}
		/// <summary>
		/// Název obce odesílatele.
		/// </summary>
		public string OdsObec {
			get { return m_sOdsObec; }
		}
		/// <summary>
		/// Poštovní směrovací čislo (PSČ) odesílatele.
		/// </summary>
		public string OdsPsc {
			get { return m_sOdsPsc; }
		}
		/// <summary>
		/// Oslovení adresáta.
		/// </summary>
		public string AdrOsloveni {
			get { return m_sAdrOsloveni; }
		}
		/// <summary>
		/// Jméno firmy adresáta.
		/// </summary>
		public string AdrFirma {
			get { return m_sAdrFirma; }
		}
		/// <summary>
		/// Jméno fyzické osoby adresáta.
		/// </summary>
		public string AdrOsoba {
			get { return m_sAdrOsoba; }
		}
		/// <summary>
		/// Název ulice adresáta.
		/// </summary>
		public string AdrUlice {
			get { return m_sAdrUlice; }
		}
		/// <summary>
		/// Číslo popisné adresáta.
		/// </summary>
		public string AdrCPop {
			get { return m_sAdrCPop; }
		}
		/// <summary>
		/// Číslo orientační adresáta.
		/// </summary>
		public string AdrCOr {
			get { return m_sAdrCOr; }
		}
		/// <summary>
		/// Název obce adresáta.
		/// </summary>
		public string AdrObec {
			get { return m_sAdrObec; }
		}
		/// <summary>
		/// Část obce adresáta.
		/// </summary>
		public string AdrCastObce {
			get { return m_sAdrCastObce; }
		}
		/// <summary>
		/// Poštovní směrovací čislo (PSČ) adresáta.
		/// </summary>
		public string AdrPsc {
			get { return m_sAdrPsc; }
		}
		/// <summary>
		/// ISO kód země adresáta.
		/// </summary>
		public string AdrIsoKod {
			get { return m_sAdrIsoKod; }
		}
		/// <summary>
		/// Čárový kód adresáta.
		/// </summary>
		public string AdrCarovyKod {
			get { return m_sAdrCarovyKod; }
		}
		/// <summary>
		/// Instance třídy GOdesPoukazka.
		/// </summary>
		public GOdesPoukazka Poukazka {
			get { return m_oPoukazka; }
		}
		/// <summary>
		/// Příznak úředního psaní.
		/// </summary>
		public bool UredniPsani {
			get { return m_bUredniPsani; }
		}
		/// <summary>
		/// Seznam služeb. 
		/// </summary>
		public string SluzbyVycet {
			get { return m_sSluzby; }
		}
		/// <summary>
		/// Požadavek na vyhodnocení
		/// </summary>
		public Int16 TypVyhodnoceni {
			get { return m_nTypVyhodnoceni; }
		}
		/// <summary>
		/// Náhradní adresát.
		/// </summary>
		public string NahradniAdresat {
			get { return m_sNahradniAdresat; }
		}
		/// <summary>
		/// Čárový kód odesílatele.
		/// </summary>
		public string CarovyKodOdesilatele {
			get { return m_sCarovyKodOdesilatele; }
		}
		/// <summary>
		/// Doplňující informace odesílatele.
		/// </summary>
		public string DoplnInfoOdesilatele1 {
			get { return m_sDoplnInfoOdes1; }
		}
		/// <summary>
		/// Doplňující informace odesílatele.
		/// </summary>
		public string DoplnInfoOdesilatele2 {
			get { return m_sDoplnInfoOdes2; }
		}
		/// <summary>
		/// Doplňující informace odesílatele.
		/// </summary>
		public string DoplnInfoOdesilatele3 {
			get { return m_sDoplnInfoOdes3; }
		}
		/// <summary>
		/// Označení písemnosti.
		/// </summary>
		public string ZnackaPis1 {
			get { return m_sZnackaPis1; }
		}
		/// <summary>
		/// Označení písemnosti.
		/// </summary>
		public string ZnackaPis2 {
			get { return m_sZnackaPis2; }
		}
		/// <summary>
		/// Označení písemnosti.
		/// </summary>
		public string ZnackaPis3 {
			get { return m_sZnackaPis3; }
		}
		/// <summary>
		/// Seznam instancí objektu GOdesSoubor.
		/// </summary>
		public List<GOdesSoubor> Soubory {
			get { return m_oSoubory; }
		}
		/// <summary>
		/// Vytvoří instanci třídy <c>GOdeslaniRequest</c>.
		/// </summary>
		/// <param name="typVyplatneho">1- prostá složenka, 2 - SIPO, 3 - SIPO IPO</param>
		/// <param name="typTisku">0 - automaticky, 1 - do archivu, 2 – inline</param>
		/// <param name="obalkaC4">true - ANO, false - NE. true jestliže se mají kopie v obálkách C4.</param>
		/// <param name="tiskPoukazky">true - ANO, false - NE. true jestliže se mají tisknout poukázky.</param>
		/// <param name="typOds">Typ odesílatele, 1 až 4.</param>
		/// <param name="typAdr">Typ adresáta, 1 až 3.</param>
		/// <param name="odsId">Kód klienta v informačním systému odesílatele.</param>
		/// <param name="odsObrazek">Logo odesílatele.</param>
		/// <param name="odsFirma">Jméno firmy odesílatele.</param>
		/// <param name="odsOsoba">Jméno fyzické osoby odesílatele.</param>
		/// <param name="odsUlice">Název ulice odesílatele.</param>
		/// <param name="odsCP">Číslo popisné odesílatele.</param>
		/// <param name="odsCO">Číslo orientační odesílatele.</param>
		/// <param name="odsObec">Název obce odesílatele.</param>
		/// <param name="odsPsc">Poštovní směrovací čislo (PSČ) odesílatele.</param>
		/// <param name="adrOsloveni">Oslovení adresáta.</param>
		/// <param name="adrFirma">Jméno firmy adresáta.</param>
		/// <param name="adrOsoba">Jméno fyzické osoby adresáta.</param>
		/// <param name="adrUlice">Název ulice adresáta.</param>
		/// <param name="adrCP">Číslo popisné adresáta.</param>
		/// <param name="adrCO">Číslo orientační adresáta.</param>
		/// <param name="adrObec">Název obce adresáta.</param>
		/// <param name="adrPsc">Poštovní směrovací čislo (PSČ) adresáta.</param>
		/// <param name="adrIso">ISO kód země adresáta.</param>
		/// <param name="adrCarKod">Čárový kód adresáta.</param>
		/// <param name="poukazka">Instance třídy GOdesPoukazka.</param>
		/// <param name="soubory">Seznam instancí objektu GOdesSoubor.</param>
		/// <exception cref="Telvovio.General.GArgumentOutOfRangeException">Bylo předáno chybné číslo.</exception>
		/// <exception cref="Telvovio.General.GException">Nebyla předána poukázka.</exception>
		/// <exception cref="Telvovio.General.GArgumentNullException">Bylo předáno null.</exception>
		public GOdeslaniRequest(int typVyplatneho, Int16 typTisku, bool obalkaC4, bool tiskPoukazky, Int16 typOds, Int16 typAdr,
			string odsId, byte[] odsObrazek, string odsFirma, string odsOsoba, string odsUlice, string odsCP, string odsCO, string odsObec, string odsPsc,
			string adrOsloveni, string adrFirma, string adrOsoba, string adrUlice, string adrCP, string adrCO, string adrObec, string adrPsc, string adrIso, string adrCarKod,
			GOdesPoukazka poukazka, List<GOdesSoubor> soubory) {
			// This shorter overload fills in the fields it does not take. adrCastObce and every
			// text field are passed as "", uredniPsani as false and typVyhodnoceni as 0, and 0
			// lies inside the accepted range 0 to 5.
			Zpracuj(typVyplatneho, typTisku, obalkaC4, tiskPoukazky,typOds, typAdr,
				odsId, odsObrazek, odsFirma, odsOsoba, odsUlice, odsCP, odsCO, odsObec, odsPsc,
				adrOsloveni, adrFirma, adrOsoba, adrUlice, adrCP, adrCO, adrObec, "", adrPsc, adrIso, adrCarKod,
				poukazka, 	false,	"", 0, "", "", "", "", "", "", "", "", soubory);
		}
		/// <summary>
		/// Vytvoří instanci třídy <c>GOdeslaniRequest</c>.
		/// </summary>
		/// <param name="typVyplatneho">1- prostá složenka, 2 - SIPO, 3 - SIPO IPO</param>
		/// <param name="typTisku">0 - automaticky, 1 - do archivu, 2 – inline</param>
		/// <param name="obalkaC4">true - ANO, false - NE. true jestliže se mají kopie v obálkách C4.</param>
		/// <param name="tiskPoukazky">true - ANO, false - NE. true jestliže se mají tisknout poukázky.</param>
		/// <param name="typOds">Typ odesílatele, 1 až 4.</param>
		/// <param name="typAdr">Typ adresáta, 1 až 3.</param>
		/// <param name="odsId">Kód klienta v informačním systému odesílatele.</param>
		/// <param name="odsObrazek">Logo odesílatele.</param>
		/// <param name="odsFirma">Jméno firmy odesílatele.</param>
		/// <param name="odsOsoba">Jméno fyzické osoby odesílatele.</param>
		/// <param name="odsUlice">Název ulice odesílatele.</param>
		/// <param name="odsCP">Číslo popisné odesílatele.</param>
		/// <param name="odsCO">Číslo orientační odesílatele.</param>
		/// <param name="odsObec">Název obce odesílatele.</param>
		/// <param name="odsPsc">Poštovní směrovací čislo (PSČ) odesílatele.</param>
		/// <param name="adrOsloveni">Oslovení adresáta.</param>
		/// <param name="adrFirma">Jméno firmy adresáta.</param>
		/// <param name="adrOsoba">Jméno fyzické osoby adresáta.</param>
		/// <param name="adrUlice">Název ulice adresáta.</param>
		/// <param name="adrCP">Číslo popisné adresáta.</param>
		/// <param name="adrCO">Číslo orientační adresáta.</param>
		/// <param name="adrObec">Název obce adresáta.</param>
		/// <param name="adrCastObce">Část obce adresáta.</param>
		/// <param name="adrPsc">Poštovní směrovací čislo (PSČ) adresáta.</param>
		/// <param name="adrIso">ISO kód země adresáta.</param>
		/// <param name="adrCarKod">Čárový kód adresáta.</param>
		/// <param name="poukazka">Instance třídy GOdesPoukazka.</param>
		/// <param name="uredniPsani">Příznak úředního psaní.</param>
		/// <param name="sluzby">Seznam služeb.</param>
		/// <param name="typVyhodnoceni">Vyhodnocení.</param>
		/// <param name="nahradniAdresat">Náhradní adresát.</param>
		/// <param name="carKodOdesilatele">Čárový kód odesílatele.</param>
		/// <param name="doplnInfoOdes1">Doplňující informace odesílatele.</param>
		/// <param name="doplnInfoOdes2">Doplňující informace odesílatele.</param>
		/// <param name="doplnInfoOdes3">Doplňující informace odesílatele.</param>
		/// <param name="oznaceniPis1">Označení písemnosti.</param>
		/// <param name="oznaceniPis2">Označení písemnosti.</param>
		/// <param name="oznaceniPis3">Označení písemnosti.</param>
		/// <param name="soubory">Seznam instancí objektu GOdesSoubor.</param>
		/// <exception cref="Telvovio.General.GArgumentOutOfRangeException">Bylo předáno chybné číslo.</exception>
		/// <exception cref="Telvovio.General.GException">Nebyla předána poukázka.</exception>
		/// <exception cref="Telvovio.General.GArgumentNullException">Bylo předáno null.</exception>
		public GOdeslaniRequest(int typVyplatneho, Int16 typTisku, bool obalkaC4, bool tiskPoukazky, Int16 typOds, Int16 typAdr, 
			string odsId, byte[] odsObrazek, string odsFirma, string odsOsoba, string odsUlice, string odsCP, string odsCO, string odsObec, string odsPsc,
			string adrOsloveni, string adrFirma, string adrOsoba, string adrUlice, string adrCP, string adrCO, string adrObec, string adrCastObce, string adrPsc, string adrIso, string adrCarKod,
			GOdesPoukazka poukazka, bool uredniPsani, string sluzby, Int16 typVyhodnoceni, string nahradniAdresat, string carKodOdesilatele, string doplnInfoOdes1,
			string doplnInfoOdes2, string doplnInfoOdes3, string oznaceniPis1, string oznaceniPis2, string oznaceniPis3, List<GOdesSoubor> soubory) {

			Zpracuj(typVyplatneho, typTisku, obalkaC4, tiskPoukazky, typOds, typAdr, 
				odsId, odsObrazek, odsFirma, odsOsoba, odsUlice, odsCP, odsCO, odsObec, odsPsc,
				adrOsloveni, adrFirma, adrOsoba, adrUlice, adrCP, adrCO, adrObec, adrCastObce, adrPsc, adrIso, adrCarKod,
				poukazka, uredniPsani, sluzby, typVyhodnoceni, nahradniAdresat, carKodOdesilatele, doplnInfoOdes1,
				doplnInfoOdes2, doplnInfoOdes3, oznaceniPis1, oznaceniPis2, oznaceniPis3, soubory);
		}
		/// <summary>
		/// This method holds the shared validation for both constructors. Checks run in parameter
		/// order, so the first field that fails throws its own message code and the later fields
		/// are never examined. Fields assigned before the throw belong to an object the caller
		/// never receives.
		/// </summary>
		private void Zpracuj(int typVyplatneho, Int16 typTisku, bool obalkaC4, bool tiskPoukazky, Int16 typOds, Int16 typAdr, 
			string odsId, byte[] odsObrazek, string odsFirma, string odsOsoba, string odsUlice, string odsCP, string odsCO, string odsObec, string odsPsc,
			string adrOsloveni, string adrFirma, string adrOsoba, string adrUlice, string adrCP, string adrCO, string adrObec, string adrCastObce, string adrPsc, string adrIso, string adrCarKod,
			GOdesPoukazka poukazka, bool uredniPsani, string sluzby, Int16 typVyhodnoceni, string nahradniAdresat, string carKodOdesilatele, string doplnInfoOdes1,
			string doplnInfoOdes2, string doplnInfoOdes3, string oznaceniPis1, string oznaceniPis2, string oznaceniPis3, List<GOdesSoubor> soubory) {

			// Only values of 1 and above are accepted. Zero and negative numbers throw.
			if (typVyplatneho < 1 || typVyplatneho > Int32.MaxValue) {
				throw new GArgumentOutOfRangeException(24513025, "typVyplatneho");
			}
			m_nTypVyplatneho = typVyplatneho;
			// The accepted values are 0, 1 and 2, matching the three print types listed on the
			// constructor.
			if (typTisku < 0 || typTisku > 2) {
				throw new GArgumentOutOfRangeException(24513026, "typTisku");
			}
			m_nTypTisku = typTisku;
			m_bObalkaC4 = obalkaC4;
			m_bTiskPoukazky = tiskPoukazky;
			// The accepted values are 1 to 4.
			if ( typOds < 1 || typOds > 4) {
				throw new GArgumentOutOfRangeException(24513029, "typOds");
			}
			m_nTypOds = typOds;
			// The accepted values are 1 to 3.
			if (typAdr < 1 || typAdr > 3) {
				throw new GArgumentOutOfRangeException(24513030, "typAdr");
			}
			m_nTypAdr = typAdr;
			// Every optional string follows the same rule. Null leaves the field at its initial
			// "", so the getters never return null, while a non-null value is length-checked and
			// stored unchanged. An empty string passes every one of these limits.
			if (odsId != null) {
				if (odsId.Length > 20) {
					throw new GArgumentOutOfRangeException(24513031, "odsId");
				}
				m_sOdsId = odsId;
			}
			if (odsObrazek != null) {
				m_sOdsObrazek = Convert.ToBase64String(odsObrazek);
				// The limit applies to the Base64 text, not to the raw bytes. Base64 takes 4
				// characters per 3 bytes, so 100 characters allow at most 75 bytes of image data.
				// Example: 75 bytes encode to exactly 100 characters, while 76 bytes encode to 104
				// and throw.
				if (m_sOdsObrazek.Length > 100) {
					throw new GArgumentOutOfRangeException(24513032, "odsObrazek");
				}
			}
			if (odsFirma != null) {
				if (odsFirma.Length > 50) {
					throw new GArgumentOutOfRangeException(24513033, "odsFirma");
				}
				m_sOdsFirma = odsFirma;
			}
			if (odsOsoba != null) {
				if (odsOsoba.Length > 100) {
					throw new GArgumentOutOfRangeException(24513034, "odsOsoba");
				}
				m_sOdsOsoba = odsOsoba;
			}
			if (odsUlice != null) {
				if (odsUlice.Length > 50) {
					throw new GArgumentOutOfRangeException(24513035, "odsUlice");
				}
				m_sOdsUlice = odsUlice;
			}
			if (odsCP != null) {
				if (odsCP.Length > 6) {
					throw new GArgumentOutOfRangeException(24513036, "odsCP");
				}
				m_sOdsCpop = odsCP;
			}
			if (odsCO != null) {
				if (odsCO.Length > 6) {
					throw new GArgumentOutOfRangeException(24513037, "odsCO");
				}
				m_sOdsCOr = odsCO;
			}
			if (odsObec != null) {
				if (odsObec.Length > 50) {
					throw new GArgumentOutOfRangeException(24513038, "odsObec");
				}
				m_sOdsObec = odsObec;
			}
			if (odsPsc != null) {
				// The sender postcode allows at most 5 characters. The recipient postcode below
				// allows 10, and a foreign address may need those extra characters.
				if (odsPsc.Length > 5) {
					throw new GArgumentOutOfRangeException(24513039, "odsPsc");
				}
				m_sOdsPsc = odsPsc;
			}
			if (adrOsloveni != null) {
				if (adrOsloveni.Length > 50) {
					throw new GArgumentOutOfRangeException(24513040, "adrOsloveni");
				}
				m_sAdrOsloveni = adrOsloveni;
			}
			if (adrFirma != null) {
				if (adrFirma.Length > 50) {
					throw new GArgumentOutOfRangeException(24513041, "adrFirma");
				}
				m_sAdrFirma = adrFirma;
			}
			if (adrOsoba != null) {
				if (adrOsoba.Length > 50) {
					throw new GArgumentOutOfRangeException(24513042, "adrOsoba");
				}
				m_sAdrOsoba = adrOsoba;
			}
			if (adrUlice != null) {
				if (adrUlice.Length > 45) {
					throw new GArgumentOutOfRangeException(24513043, "adrUlice");
				}
				m_sAdrUlice = adrUlice;
			}
			if (adrCP != null) {
				if (adrCP.Length > 6) {
					throw new GArgumentOutOfRangeException(24513044, "adrCP");
				}
				m_sAdrCPop = adrCP;
			}
			if (adrCO != null) {
				if (adrCO.Length > 6) {
					throw new GArgumentOutOfRangeException(24513045, "adrCO");
				}
				m_sAdrCOr = adrCO;
			}
			if (adrObec != null) {
				if (adrObec.Length > 50) {
					throw new GArgumentOutOfRangeException(24513046, "adrObec");
				}
				m_sAdrObec = adrObec;
			}
			if (adrCastObce != null) {
				if (adrCastObce.Length > 50) {
					throw new GArgumentOutOfRangeException(24513065, "adrCastObce");
				}
				m_sAdrCastObce = adrCastObce;
			}
			if (adrPsc != null) {
				if (adrPsc.Length > 10) {
					throw new GArgumentOutOfRangeException(24513047, "adrPsc");
				}
				m_sAdrPsc = adrPsc;
			}
			if (adrIso != null) {
				// The country code allows at most 3 characters.
				if (adrIso.Length > 3) {
					throw new GArgumentOutOfRangeException(24513048, "adrIso");
				}
				m_sAdrIsoKod = adrIso;
			}
			if (adrCarKod != null) {
				if (adrCarKod.Length > 20) {
					throw new GArgumentOutOfRangeException(24513049, "adrCarKod");
				}
				m_sAdrCarovyKod = adrCarKod;
			}
			// A payment slip is required only when slips are to be printed. When tiskPoukazky is
			// false, poukazka may be null, and null is then stored and returned by Poukazka.
			if (tiskPoukazky && poukazka == null) {
				throw new GException(24513052, 24513010);
			}
			m_oPoukazka = poukazka;
			if (sluzby != null) {
				if (sluzby.Length > 30) {
					throw new GArgumentOutOfRangeException(24513064, "sluzby");
				}
				m_sSluzby = sluzby;
			}
			m_bUredniPsani = uredniPsani;
			// The accepted values are 0 to 5.
			if (typVyhodnoceni < 0 || typVyhodnoceni > 5) {
				throw new GArgumentOutOfRangeException(24513066, "typVyhodnoceni");
			}
			m_nTypVyhodnoceni = typVyhodnoceni;
			if (nahradniAdresat != null) {
				if (nahradniAdresat.Length > 50) {
					throw new GArgumentOutOfRangeException(24513067, "nahradniAdresat");
				}
				m_sNahradniAdresat = nahradniAdresat;
			}
			if (carKodOdesilatele != null) {
				if (carKodOdesilatele.Length > 20) {
					throw new GArgumentOutOfRangeException(24513068, "carKodOdesilatele");
				}
				m_sCarovyKodOdesilatele = carKodOdesilatele;
			}
			if (doplnInfoOdes1 != null) {
				if (doplnInfoOdes1.Length > 50) {
					throw new GArgumentOutOfRangeException(24513069, "doplnInfoOdes1");
				}
				m_sDoplnInfoOdes1 = doplnInfoOdes1;
			}
			if (doplnInfoOdes2 != null) {
				if (doplnInfoOdes2.Length > 50) {
					throw new GArgumentOutOfRangeException(24513070, "doplnInfoOdes2");
				}
				m_sDoplnInfoOdes2 = doplnInfoOdes2;
			}
			if (doplnInfoOdes3 != null) {
				// This third line allows 65 characters, while the first two allow 50.
				if (doplnInfoOdes3.Length > 65) {
					throw new GArgumentOutOfRangeException(24513071, "doplnInfoOdes3");
				}
				m_sDoplnInfoOdes3 = doplnInfoOdes3;
			}
			if (oznaceniPis1 != null) {
				if (oznaceniPis1.Length > 60) {
					throw new GArgumentOutOfRangeException(24513072, "oznaceniPis1");
				}
				m_sZnackaPis1 = oznaceniPis1;
			}
			if (oznaceniPis2 != null) {
				if (oznaceniPis2.Length > 60) {
					throw new GArgumentOutOfRangeException(24513073, "oznaceniPis2");
				}
				m_sZnackaPis2 = oznaceniPis2;
			}
			if (oznaceniPis3 != null) {
				if (oznaceniPis3.Length > 60) {
					throw new GArgumentOutOfRangeException(24513074, "oznaceniPis3");
				}
				m_sZnackaPis3 = oznaceniPis3;
			}

			// The list is checked for null before its count is read, because reading Count on null
			// would fail with a different exception.
			if (soubory == null ) {
				throw new GArgumentNullException(24513051, "soubory");
			}
			// One to eight files are accepted. An empty list throws the range error here, not the
			// null error above.
			if (soubory.Count < 1 || soubory.Count > 8) {
				throw new GArgumentOutOfRangeException(24513050, "soubory");
			}
			// The caller's list is stored by reference and returned as-is by Soubory. Adding or
			// removing items afterwards is not checked against the one-to-eight limit.
			m_oSoubory = soubory;
		}
	}
	/// <summary>
	/// Reprezentuje odpověď metody Odeslat webové služby ODESAnet.
	/// </summary>
	public class GOdeslaniResponse : IGObject {
		/// <summary>
		/// Each GString is created with the maximum length of its value. The posting number, for
		/// example, holds at most 13 characters.
		/// </summary>
		GString m_sKodObjednavky = new GString(20);
		GString m_sPodaciCislo = new GString(13);
		GString m_sPodaciPosta = new GString(100);
		GDate m_DatumPodani = new GDate();
		GString m_sCena = new GString(20);
		GInt16 m_nPocetListu = new GInt16();
		GInt16 m_nPocetStranek = new GInt16();
		/// <summary>
		/// This list has no setter, so results are added to it in place and the list itself cannot
		/// be replaced.
		/// </summary>
		List<GSouborInfo> m_oSoubory = new List<GSouborInfo>();

		/// <summary>
		/// Vytvoří novou instanci třídy <c>GOdeslaniResponse</c>.
		/// </summary>
		public GOdeslaniResponse() {

		}
		/// <summary>
		/// Kód objednávky na ODESAnet.
		/// </summary>
		public GString IdZasilky {
			get { return m_sKodObjednavky; }
			set { m_sKodObjednavky = value; }
		}
		/// <summary>
		/// Podací číslo.
		/// </summary>
		public GString PodaciCislo {
			get { return m_sPodaciCislo; }
			set { m_sPodaciCislo = value; }
		}
		/// <summary>
		/// Podaci pošta.
		/// </summary>
		public GString PodaciPosta {
			get { return m_sPodaciPosta; }
			set { m_sPodaciPosta = value; }
		}
		/// <summary>
		/// Datum podaní.
		/// </summary>
		public GDate DatumPodani {
			get { return m_DatumPodani; }
			set { m_DatumPodani = value; }
		}
		/// <summary>
		/// Cena za poštovní službu.
		/// </summary>
		public GString Cena {
			get { return m_sCena; }
			set { m_sCena = value; }
		}
		/// <summary>
		/// Celkový počet zpracovaných listů.
		/// </summary>
		public GInt16 PocetListu {
			get { return m_nPocetListu; }
			set { m_nPocetListu = value; }
		}
		/// <summary>
		/// Celkový počet zpracovaných stran. 
		/// </summary>
		public GInt16 PocetStranek {
			get { return m_nPocetStranek; }
			set { m_nPocetStranek = value; }
		}

		/// <summary>
		/// Seznam instancí objektu GSouborInfo.
		/// </summary>
		public List<GSouborInfo> Soubory {
			get { return m_oSoubory; }
		}
	}

	/// <summary>
	/// Reprezentuje instanci složitého typu <c>GOdesPoukazka</c>.
	/// </summary>
	public class GOdesPoukazka : IGObject {
		string m_sCastka = "";
		string m_sPredcisliUctu = "";
		string m_sUcet = "";
		string m_sKodBanky = "";
		string m_sVS = "";
		string m_sSS = "";
		string m_sKS = "";
		string m_sZpravaProPrijemce1 = "";
		string m_sZpravaProPrijemce2 = "";
		string m_sUcelPlatby = "";
		/// <summary>
		/// These start as empty addresses so a payment slip built without addresses still returns
		/// objects from its address properties.
		/// </summary>
		GOdesAdresa m_oAdrMajiteleUctu = new GOdesAdresa();
		GOdesAdresa m_oAdrOdesilatel = new GOdesAdresa();

		/// <summary>
		/// Vytvoří novou instanci třídy <c>GOdesPoukazka</c>.
		/// </summary>
		/// <param name="castka">Částka.</param>
		/// <param name="predcisliUctu">Předčíslí účtu.</param>
		/// <param name="ucet">Číslo účtu.</param>
		/// <param name="kodBanky">Kód banky.</param>
		/// <param name="VS">Variabilní symbol.</param>
		/// <param name="SS">Specifický symbol.</param>
		/// <param name="KS">Konstantní symbol.</param>
		/// <param name="zpravaProPrijemce1">Zpráva pro příjemce.</param>
		/// <param name="zpravaProPrijemce2">Zpráva pro příjemce.</param>
		/// <param name="ucelPlatby">Účel platby.</param>
		/// <param name="adresaMajiteleUctu">Instance objektu GOdesAdresa.</param>
		/// <param name="odesilatel">Instance objektu GOdesAdresa.</param>
		public GOdesPoukazka(GDecimal castka, string predcisliUctu, string ucet, string kodBanky, 
			string VS, string SS, string KS, string zpravaProPrijemce1, 
			string zpravaProPrijemce2, string ucelPlatby, GOdesAdresa adresaMajiteleUctu, GOdesAdresa odesilatel) {
			// A missing amount and a GDecimal marked IsNull both leave Castka as "".
			if (!(castka == null) && !castka.IsNull) {
				m_sCastka = castka.ToString();
			}
			// The limit counts the characters ToString produces for the amount, so digits and any
			// separator count together. An empty amount always passes.
			if (m_sCastka.Length > 8) {
				throw new GArgumentException("castka");
			}
			if (predcisliUctu != null) {
				if (predcisliUctu.Length>6) {
					throw new GArgumentException("predcisliUctu");
				}
				m_sPredcisliUctu = predcisliUctu;
			}
			if (ucet != null) {
				if (ucet.Length>10) {
					throw new GArgumentException("ucet");
				}
				m_sUcet= ucet;
			}
			if (kodBanky != null) {
				if (kodBanky.Length > 4) {
					throw new GArgumentException("kodBanky");
				}
				m_sKodBanky = kodBanky;
			}
			if (VS != null) {
				if (VS.Length > 10) {
					throw new GArgumentException("VS");
				}
				m_sVS = VS;
			}
			if (SS != null) {
				if (SS.Length > 10) {
					throw new GArgumentException("SS");
				}
				m_sSS = SS;
			}
			if (KS != null) {
				if (KS.Length > 4) {
					throw new GArgumentException("KS");
				}
				m_sKS = KS;
			}
			if (zpravaProPrijemce1 != null) {
				if (zpravaProPrijemce1.Length > 35) {
					throw new GArgumentException("zpravaProPrijemce1");
				}
				m_sZpravaProPrijemce1 = zpravaProPrijemce1;
			}
			if (zpravaProPrijemce2 != null) {
				if (zpravaProPrijemce2.Length > 35) {
					throw new GArgumentException("zpravaProPrijemce2");
				}
				m_sZpravaProPrijemce2 = zpravaProPrijemce2;
			}
			if (ucelPlatby != null) {
				if (ucelPlatby.Length > 25) {
					throw new GArgumentException("ucelPlatby");
				}
				m_sUcelPlatby = ucelPlatby;
			}
			// A null address keeps the empty GOdesAdresa created with the field, so
			// AdresaMajiteleUctu and Odesilatel never return null.
			if (adresaMajiteleUctu != null) {
				m_oAdrMajiteleUctu = adresaMajiteleUctu;
			}
			if (odesilatel != null) {
				m_oAdrOdesilatel = odesilatel;
			}
		}
		/// <summary>
		/// Částka.
		/// </summary>
		public string Castka {
			get { return m_sCastka; }
		}
		/// <summary>
		/// Předčíslí účtu.
		/// </summary>
		public string PredcisliUctu {
			get { return m_sPredcisliUctu; }
		}
		/// <summary>
		/// Číslo účtu.
		/// </summary>
		public string Ucet {
			get { return m_sUcet; }
		}
		/// <summary>
		/// Kód banky.
		/// </summary>
		public string KodBanky {
			get { return m_sKodBanky; }
		}
		/// <summary>
		/// Variabilní symbol.
		/// </summary>
		public string VS {
			get { return m_sVS; }
		}
		/// <summary>
		/// Specifický symbol.
		/// </summary>
		public string SS {
			get { return m_sSS; }
		}
		/// <summary>
		/// Konstantní symbol.
		/// </summary>
		public string KS {
			get { return m_sKS; }
		}
		/// <summary>
		/// Zpráva pro příjemce.
		/// </summary>
		public string ZpravaProPrijemce1 {
			get { return m_sZpravaProPrijemce1; }
		}
		/// <summary>
		/// Zpráva pro příjemce.
		/// </summary>
		public string ZpravaProPrijemce2 {
			get { return m_sZpravaProPrijemce2; }
		}
		/// <summary>
		/// Účel platby.
		/// </summary>
		public string UcelPlatby {
			get { return m_sUcelPlatby; }
		}
		/// <summary>
		/// Instance objektu GOdesAdresa.
		/// </summary>
		public GOdesAdresa AdresaMajiteleUctu {
			get { return m_oAdrMajiteleUctu; }
		}
		/// <summary>
		/// Instance objektu GOdesAdresa.
		/// </summary>
		public GOdesAdresa Odesilatel {
			get { return m_oAdrOdesilatel; }
		}
	}
	/// <summary>
	/// Reprezentuje instanci objektu <c>GOdesSoubor</c>.
	/// </summary>
	public class GOdesSoubor : IGObject {
		/// <summary>
		/// This starts at -1, which is also the value the two-argument constructor passes in.
		/// </summary>
		Int16 m_nTypTisku = -1;
		Int16 m_nTypKonverze;
		byte[] m_oData;
		string m_sJmenoSouboru = "";
		string m_sMimeType = "";

		/// <summary>
		/// Vytvoří novou instanci třídy <c>GOdesSoubor</c>.
		/// </summary>
		/// <param name="dataSoubor">Obsah souboru.</param>
		/// <param name="jmenoSouboru">Jméno souboru obsahuje i koncovku souboru.</param>
		public GOdesSoubor(byte[] dataSoubor, string jmenoSouboru) {
			// This overload passes -1 for typTisku, the same value the field starts with. Zero is
			// passed for typKonverze.
			Init(0, -1, dataSoubor, jmenoSouboru, "");
		}
		/// <summary>
		/// Vytvoří novou instanci třídy <c>GOdesSoubor</c>.
		/// </summary>
		/// <param name="typTisku">0= Jednostranné 1= Oboustranné</param>
		/// <param name="dataSoubor">Obsah souboru.</param>
		/// <param name="jmenoSouboru">Jméno souboru obsahuje i koncovku souboru.</param>
		public GOdesSoubor(Int16 typTisku, byte[] dataSoubor, string jmenoSouboru) {
			Init(0, typTisku, dataSoubor, jmenoSouboru, "");
		}
		/// <summary>
		/// Vytvoří novou instanci třídy <c>GOdesSoubor</c>.
		/// </summary>
		/// <param name="typTisku">0= Jednostranné 1= Oboustranné</param>
		/// <param name="dataSoubor">Obsah souboru.</param>
		/// <param name="jmenoSouboru">Jméno souboru obsahuje i koncovku souboru.</param>
		/// <param name="mimeType">MimeType.</param>
		public GOdesSoubor(Int16 typTisku, byte[] dataSoubor, string jmenoSouboru, string mimeType) {
			Init(0, typTisku, dataSoubor, jmenoSouboru, mimeType);
		}
		/// <summary>
		/// Vytvoří novou instanci třídy <c>GOdesSoubor</c>.
		/// </summary>
		/// <param name="typKonverze">0= standardní konverze, 1= uložit tak jak je</param>
		/// <param name="typTisku">0= Jednostranné 1= Oboustranné</param>
		/// <param name="dataSoubor">Obsah souboru.</param>
		/// <param name="jmenoSouboru">Jméno souboru obsahuje i koncovku souboru.</param>
		/// <param name="mimeType">MimeType.</param>
		public GOdesSoubor(Int16 typKonverze, Int16 typTisku, byte[] dataSoubor, string jmenoSouboru, string mimeType) {
			Init(typKonverze, typTisku, dataSoubor, jmenoSouboru, mimeType);
		}
		private void Init(Int16 typKonverze, Int16 typTisku, byte[] dataSoubor, string jmenoSouboru, string mimeType) {
			if (typTisku < -1 || typTisku > 1) {
				throw new GArgumentOutOfRangeException(24513099, 24513017);
			}
			m_nTypTisku = typTisku;

			if (typKonverze < 0 || typKonverze > 1) {
				throw new GArgumentOutOfRangeException(24513102, 24513018);
			}
			m_nTypKonverze = typKonverze;

			// An empty array is rejected along with null, so every stored file has at least one
			// byte of data.
			if (dataSoubor == null || dataSoubor.Length == 0) {
				throw new GArgumentNullException(24513083, "dataSoubor");
			}
			m_oData = dataSoubor;

			// The name must be 5 to 70 characters long, and the extension is checked after the
			// length.
			if (jmenoSouboru.Length < 5 || jmenoSouboru.Length > 70) {
				throw new GArgumentOutOfRangeException(24513085, "jmenoSouboru");
			}
			// The extension check is case-insensitive, so "x.pdf" and "X.PDF" both pass. Together
			// with the minimum length of 5, the shortest accepted name is a single character plus
			// ".pdf". Example: "a.pdf" is exactly 5 characters.
			if (!jmenoSouboru.ToUpper().EndsWith(".PDF")) {
				throw new GException(24513084, 24513014);
			}
			m_sJmenoSouboru = jmenoSouboru;

			// A null mimeType keeps the initial "".
			if (mimeType != null) {
				m_sMimeType = mimeType;
			}
		}
		/// <summary>
		/// Vrací 0 = jednostranné, 1 = oboustranné.
		/// </summary>
		public Int16 TypTisku {
			get { return m_nTypTisku; }
		}
		/// <summary>
		/// Vrací 0 = standardní konverze, 1 = uložit tak jak je.
		/// </summary>
		public Int16 TypKonverze {
			get { return m_nTypKonverze; }
		}
		/// <summary>
		/// Vrací data souboru.
		/// </summary>
		public byte[] Data {
			get { return m_oData; }
		}
		/// <summary>
		/// Vrací jméno souboru.
		/// </summary>
		public string JmenoSouboru {
			get { return m_sJmenoSouboru; }
		}
		/// <summary>
		/// Vrací mimeType.
		/// </summary>
		public string MimeType {
			get { return m_sMimeType; }
		}
	}
}
