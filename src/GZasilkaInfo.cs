using System.Collections.Generic;

using Telvovio.General;

namespace Telvovio.Tools.DopisOnline.Proxy
{
	/// <summary>
	/// Objekt pro zpracování informací o odpovědi od poskytovatele služeb
	/// </summary>
	public class GZasilkaInfo : IGObject
	{
		/// <summary>
		/// Both flags default to false; they are declared separately from their properties.
		/// </summary>
		private bool m_bObalkaC4;
		private bool m_bTiskPoukazky;

		/// <summary>
		/// The field name differs from the property IdZasilky, which exposes it.
		/// </summary>
		GString m_sKodObjednavky = new GString(20);
		/// <summary>
		/// IdZasilky
		/// </summary>
		public GString IdZasilky
		{
			get { return m_sKodObjednavky; }
			set { m_sKodObjednavky = value; }
		}

		GString m_sPodaciCislo = new GString(13);

		/// <summary>
		/// PodaciCislo
		/// </summary>
		public GString PodaciCislo
		{
			get { return m_sPodaciCislo; }
			set { m_sPodaciCislo = value; }
		}

		GInt16 m_nPocetListu = new GInt16();
		/// <summary>
		/// Pocet listů
		/// </summary>
		public GInt16 PocetListu
		{
			get { return m_nPocetListu; }
			set { m_nPocetListu = value; }
		}

		GInt16 m_nPocetStranek = new GInt16();
		/// <summary>
		/// PocetStranek
		/// </summary>
		public GInt16 PocetStranek
		{
			get { return m_nPocetStranek; }
			set { m_nPocetStranek = value; }
		}

		GDate m_DatumPodani = new GDate();
		/// <summary>
		/// DatumPodani
		/// </summary>
		public GDate DatumPodani
		{
			get { return m_DatumPodani; }
			set { m_DatumPodani = value; }
		}

		/// <summary>
		/// Prices are kept as text of up to 20 characters, so callers do their own parsing and
		/// formatting.
		/// </summary>
		GString m_sCena = new GString(20);
		/// <summary>
		/// Cena
		/// </summary>
		public GString Cena
		{
			get { return m_sCena; }
			set { m_sCena = value; }
		}

		GString m_sCenaPostovne = new GString(20);
		/// <summary>
		/// CenaPostovne
		/// </summary>
		public GString CenaPostovne
		{
			get { return m_sCenaPostovne; }
			set { m_sCenaPostovne = value; }
		}

		GString m_sCenaDPH = new GString(20);
		/// <summary>
		/// CenaDPH
		/// </summary>
		public GString CenaDPH
		{
			get { return m_sCenaDPH; }
			set { m_sCenaDPH = value; }
		}

		/// <summary>
		/// All numeric code fields below default to -1, meaning "not set", so that 0 can stay a
		/// real value.
		/// </summary>
		short m_nTypTisku = -1;
		/// <summary>
		/// TypTisku
		/// </summary>
		public short TypTisku
		{
			get { return m_nTypTisku; }
			set { m_nTypTisku = value; }
		}

		/// <summary>
		/// ObalkaC4
		/// </summary>
		public bool ObalkaC4
		{
			get { return m_bObalkaC4; }
			set { m_bObalkaC4 = value; }
		}

		/// <summary>
		/// TiskPoukazky
		/// </summary>
		public bool TiskPoukazky
		{
			get { return m_bTiskPoukazky; }
			set { m_bTiskPoukazky = value; }
		}

		short m_nPlatba = -1;
		/// <summary>
		/// DruhPlatby
		/// </summary>
		public short DruhPlatby
		{
			get { return m_nPlatba; }
			set { m_nPlatba = value; }
		}

		int m_nTypVyplatneho = -1;
		/// <summary>
		///  Typ výplatného
		/// </summary>
		public int TypVyplatneho
		{
			get { return m_nTypVyplatneho; }
			set { m_nTypVyplatneho = value; }
		}

		short m_nZpracovani = -1;
		/// <summary>
		/// StavZpracovani
		/// </summary>
		public short StavZpracovani
		{
			get { return m_nZpracovani; }
			set { m_nZpracovani = value; }
		}

		short m_nStav = -1;
		/// <summary>
		/// StavZasilky
		/// </summary>
		public short StavZasilky
		{
			get { return m_nStav; }
			set { m_nStav = value; }
		}

		GString m_sXmlSoubor = new GString(100);
		/// <summary>
		/// XmlSoubor
		/// </summary>
		public GString XmlSoubor
		{
			get { return m_sXmlSoubor; }
			set { m_sXmlSoubor = value; }
		}

		/// <summary>
		/// Both lists start empty, but their setters accept any list, null included.
		/// </summary>
		List<GSouborInfo> m_oSoubory = new List<GSouborInfo>();
		/// <summary>
		/// Soubory
		/// </summary>
		public List<GSouborInfo> Soubory
		{
			get { return m_oSoubory; }
			set { m_oSoubory = value; }
		}

		List<GOperaceInfo> m_oOperace = new List<GOperaceInfo>();
		/// <summary>
		/// Operace
		/// </summary>
		public List<GOperaceInfo> Operace
		{
			get { return m_oOperace; }
			set { m_oOperace = value; }
		}
	}

}
