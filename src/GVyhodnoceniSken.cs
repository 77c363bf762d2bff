using Telvovio.General;

namespace Telvovio.Tools.DopisOnline.Proxy
{
	/// <summary>
	/// Popis přiloženého souboru v servisu doruceni
	/// </summary>
	public class GVyhodnoceniSken : IGObject
	{
		private byte[] m_oData;
		/// <summary>
		/// Data souboru
		/// </summary>
		public byte[] Data
		{
			get 
			{
				return m_oData; 
			}
		}

		string m_sJmenoSouboru = "";
		/// <summary>
		/// Jméno souboru
		/// </summary>
		public string JmenoSouboru
		{
			get
			{
				return m_sJmenoSouboru;
			}
		}

		string m_sMimeType = "";
		/// <summary>
		/// MIME typ
		/// </summary>
		public string MimeType
		{
			get
			{
				return m_sMimeType;
			}
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="dataSoubor">Data souboru</param>
		/// <param name="jmenoSouboru">Jméno souboru</param>
		public GVyhodnoceniSken(byte[] dataSoubor, string jmenoSouboru)
		{
			this.Init(dataSoubor, jmenoSouboru, "");
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="dataSoubor">Data souboru</param>
		/// <param name="jmenoSouboru">Jméno souboru</param>
		/// <param name="mimeType">MIME typ</param>
		public GVyhodnoceniSken(byte[] dataSoubor, string jmenoSouboru, string mimeType)
		{
			this.Init(dataSoubor, jmenoSouboru, mimeType);
		}

		/// <summary>
		/// Inicializace
		/// </summary>
		/// <param name="dataSoubor">Data souboru</param>
		/// <param name="jmenoSouboru">Jméno souboru</param>
		/// <param name="mimeType">MIME typ</param>
		private void Init(byte[] dataSoubor, string jmenoSouboru, string mimeType)
		{

			// An empty array is rejected the same way as null, so Data is never empty after
			// construction.
			if (dataSoubor == null || dataSoubor.Length == 0)
			{
				throw new GArgumentNullException(24513079, "dataSoubor");
			}
			// The array is stored as passed, not copied, so later changes by the caller show
			// through Data.
			m_oData = dataSoubor;

			// A name must be 5 to 70 characters; a null name throws NullReferenceException here
			// instead of an argument error.
			if (jmenoSouboru.Length < 5 || jmenoSouboru.Length > 70)
			{
				throw new GArgumentException(24513080, "jmenoSouboru");
			}
			// Only .PDF, .JPG and .JPEG endings are accepted, compared without regard to case;
			// "a.jpg" has exactly the minimum length of 5.
			if ((jmenoSouboru.ToUpper().EndsWith(".PDF") == false) 
				&& (jmenoSouboru.ToUpper().EndsWith(".JPG") == false)
				&& (jmenoSouboru.ToUpper().EndsWith(".JPEG") == false))
			{
				throw new GException(24513081, 24513014);
			}
			m_sJmenoSouboru = jmenoSouboru;

			// A null MIME type keeps the empty default, so MimeType never returns null.
			if (mimeType != null)
			{
				m_sMimeType = mimeType;
			}
		}
	}
}
