using System;
using System.Collections.Generic;

using Telvovio.General;

namespace Telvovio.Tools.DopisOnline.Proxy
{
	public class GVyhodnoceniResponse : IGObject
	{
		/// <summary>
		/// Capacity 13 matches PodaciCislo in GZasilkaInfo but not the 25 used by the GHkp classes.
		/// </summary>
		GString m_sPodaciCislo = new GString(13);
		/// <summary>
		/// Podací číslo
		/// </summary>
		public GString PodaciCislo
		{
			get { return m_sPodaciCislo; }
			set { m_sPodaciCislo = value; }
		}

		GDate m_DatumZaznamu = new GDate();
		/// <summary>
		/// Datum záznamu
		/// </summary>
		public GDate DatumZaznamu
		{
			get { return m_DatumZaznamu; }
			set { m_DatumZaznamu = value; }
		}

		List<GVyhodnoceniNedorucen> m_oVyhodnoceni = new List<GVyhodnoceniNedorucen>();
		/// <summary>
		/// Vyhodnocení
		/// </summary>
		public List<GVyhodnoceniNedorucen> Vyhodnoceni
		{
			get { return m_oVyhodnoceni; }
			set { m_oVyhodnoceni = value; }
		}

		GString m_sCarKodAdr = new GString(20);
		/// <summary>
		/// CAR kód adresáta pro příští potřebu
		/// </summary>
		public GString CarKodAdresata
		{
			get { return m_sCarKodAdr; }
			set { m_sCarKodAdr = value; }
		}

		GString m_sCarKodOdes = new GString(20);
		/// <summary>
		/// CAR kód odesílatele pro příští potřebu
		/// </summary>
		public GString CarKodOdesilatele
		{
			get { return m_sCarKodOdes; }
			set { m_sCarKodOdes = value; }
		}

		GString m_sOznaceniBaliku = new GString(10);
		///<summary>
		/// Označení balíku pokud se jedná o balík a byla-li služba zavolána s parametrem RequestForImagesBalik
		/// </summary>
		public GString OznaceniBaliku
		{
			get { return m_sOznaceniBaliku; }
			set { m_sOznaceniBaliku = value; }
		}
			
		List<GVyhodnoceniSken> m_oSoubory = new List<GVyhodnoceniSken>();
		/// <summary>
		/// Soubory
		/// </summary>
		public List<GVyhodnoceniSken> Soubory
		{
			get { return m_oSoubory; }
			set { m_oSoubory = value; }
		}

		/// <summary>
		/// Získání formátovaného data
		/// </summary>
		/// <param name="datumStr">Datum ve tvaru RRRRMMDD</param>
		/// <returns>Datum, případně prázdné datum</returns>
		public static GDate VytvorDatum(string datumStr)
		{
			try
			{
				// Null or any length other than 8 gives an empty date instead of an error; only
				// malformed 8-character input throws.
				if (datumStr == null || datumStr.Length != 8)
				{
					return new GDate();
				}
				else
				{
					// For example, "20240315" splits into 2024, 03 and 15; non-digits or an
					// impossible date such as month 13 fail here.
					return new GDate(new DateTime(int.Parse(datumStr.Substring(0, 4)), int.Parse(datumStr.Substring(4, 2)), int.Parse(datumStr.Substring(6, 2))));
				}
			}
			catch (Exception ex)
			{
				// Parse and DateTime failures are wrapped in GException with the original kept as
				// inner exception.
				throw new GException(24513082, 24513015, ex);
			}
		}
	}
}
