using System;
using System.Collections.Generic;

using Telvovio.General;

namespace Telvovio.Tools.DopisOnline.Proxy
{
	/// <summary>
	/// Objekt pro informace z HKP Digitalizace naskenovaného dokumentu)
	/// </summary>
    public class GHkpSken
    {
        /// <summary>
        /// Each GString is created with a fixed capacity; 25 here, matching the other identifiers
        /// in these classes.
        /// </summary>
        GString m_sID = new GString(25);
        /// <summary>
        /// ID
        /// </summary>
        public GString ID
        {
            get { return m_sID; }
            set { m_sID = value; }
        }

        GString m_sPodaciCislo = new GString(25);
        /// <summary>
        /// PodaciCislo
        /// </summary>
        public GString PodaciCislo
        {
            get { return m_sPodaciCislo; }
            set { m_sPodaciCislo = value; }
        }

        /// <summary>
        /// The list starts empty rather than null, but the public setter can replace it, including
        /// with null.
        /// </summary>
        List<GHkpSoubor> m_oSoubory = new List<GHkpSoubor>();
        /// <summary>
        /// Pole souborů
        /// </summary>
        public List<GHkpSoubor> Soubory
        {
            get { return m_oSoubory; }
            set { m_oSoubory = value; }
        }
    }

	/// <summary>
	/// Položka z datové zprávy u HKP
	/// </summary>
	public class GHkpDatZprava
    {
        GString m_sID = new GString(25);
        /// <summary>
        /// Id
        /// </summary>
        public GString ID
        {
            get { return m_sID; }
            set { m_sID = value; }
        }

        /// <summary>
        /// Status code capacity is 5, much shorter than the 254 allowed for the description and
        /// detail texts.
        /// </summary>
        GString m_sStavKod = new GString(5);
        /// <summary>
        /// Kod stavu
        /// </summary>
        public GString StavKod
        {
            get { return m_sStavKod; }
            set { m_sStavKod = value; }
        }

        GString m_sStavPopis = new GString(254);
        /// <summary>
        /// Stav popis
        /// </summary>
        public GString StavPopis
        {
            get { return m_sStavPopis; }
            set { m_sStavPopis = value; }
        }

        GString m_sStavDetail = new GString(254);
        /// <summary>
        /// Stav detail
        /// </summary>
        public GString StavDetail
        {
            get { return m_sStavDetail; }
            set { m_sStavDetail = value; }
        }

        GDateTime m_StavDatum = new GDateTime();
        /// <summary>
        /// Stav datum
        /// </summary>
        public GDateTime StavDatum
        {
            get { return m_StavDatum; }
            set { m_StavDatum = value; }
        }

        GString m_sPodaciCislo = new GString(25);
        /// <summary>
        /// Podaci cislo
        /// </summary>
        public GString PodaciCislo
        {
            get { return m_sPodaciCislo; }
            set { m_sPodaciCislo = value; }
        }

        /// <summary>
        /// Postage and service prices are held apart as GDecimal values, unlike the string prices
        /// in GZasilkaInfo.
        /// </summary>
        GDecimal m_dCenaPostovne = new GDecimal();
        /// <summary>
        /// Cena postovne
        /// </summary>
        public GDecimal CenaPostovne
        {
            get { return m_dCenaPostovne; }
            set { m_dCenaPostovne = value; }
        }

        GDecimal m_dCenaSluzby = new GDecimal();
        /// <summary>
        /// Cena služby
        /// </summary>
        public GDecimal CenaSluzby
        {
            get { return m_dCenaSluzby; }
            set { m_dCenaSluzby = value; }
        }

        List<GHkpSoubor> m_oSoubory = new List<GHkpSoubor>();
        /// <summary>
        /// Pole souborů
        /// </summary>
        public List<GHkpSoubor> Soubory
        {
            get { return m_oSoubory; }
            set { m_oSoubory = value; }
        }
    }

    /// <summary>
    /// Popis přiloženého souboru
    /// </summary>
    public class GHkpSoubor
    {
        GString m_sJmenoSouboru = new GString(50);
        /// <summary>
        /// Jmeno souboru
        /// </summary>
        public GString JmenoSouboru
        {
            get { return m_sJmenoSouboru; }
            set { m_sJmenoSouboru = value; }
        }

        /// <summary>
        /// Conversion date is a GDate, so any time of day is not kept.
        /// </summary>
        GDate m_DatumKonverze = new GDate();
        /// <summary>
        /// Datum konverze
        /// </summary>
        public GDate DatumKonverze
        {
            get { return m_DatumKonverze; }
            set { m_DatumKonverze = value; }
        }

        GString m_sPoradoveCisloDolozky = new GString(30);
        /// <summary>
        /// Poradove cislo dolozky
        /// </summary>
        public GString PoradoveCisloDolozky
        {
            get { return m_sPoradoveCisloDolozky; }
            set { m_sPoradoveCisloDolozky = value; }
        }
        /// <summary>
        /// Unlike the GString fields, file data starts as null until assigned.
        /// </summary>
        byte[] m_oDataSoubor;
        /// <summary>
        /// Data souboru
        /// </summary>
        public Byte[] DataSoubor
        {
            get { return m_oDataSoubor; }
            set { m_oDataSoubor = value; }
        }
    }
}
