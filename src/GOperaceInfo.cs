using Telvovio.General;

namespace Telvovio.Tools.DopisOnline.Proxy
{
	/// <summary>
	/// Objekt pro zpracování informací o odpovědi od poskytovatele služeb
	/// </summary>
	public class GOperaceInfo
	{
		/// <summary>
		/// Every field starts as an empty GString with a fixed capacity; the processing date is
		/// kept as text, not parsed.
		/// </summary>
		GString m_sID = new GString(5);
		/// <summary>
		/// ID
		/// </summary>
		public GString ID
		{
			get { return m_sID; }
			set { m_sID = value; }
		}

		GString m_sDatZpracovani = new GString(35);
		/// <summary>
		/// DatZpracovani
		/// </summary>
		public GString DatZpracovani
		{
			get { return m_sDatZpracovani; }
			set { m_sDatZpracovani = value; }
		}

		GString m_sTypSluzby = new GString(25);
		/// <summary>
		/// TypSluzby
		/// </summary>
		public GString TypSluzby
		{
			get { return m_sTypSluzby; }
			set { m_sTypSluzby = value; }
		}

		GString m_sNazevSluzby = new GString(100);
		/// <summary>
		/// NazevSluzby
		/// </summary>
		public GString NazevSluzby
		{
			get { return m_sNazevSluzby; }
			set { m_sNazevSluzby = value; }
		}

		/// <summary>
		/// Doba is held as a string of up to 10 characters, not as a number.
		/// </summary>
		GString m_sDoba = new GString(10);
		/// <summary>
		/// Doba
		/// </summary>
		public GString Doba
		{
			get { return m_sDoba; }
			set { m_sDoba = value; }
		}

	}
}
