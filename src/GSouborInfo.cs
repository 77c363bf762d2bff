using Telvovio.General;

namespace Telvovio.Tools.DopisOnline.Proxy
{
	/// <summary>
	/// Informace o souboru zásilky
	/// </summary>
	public class GSouborInfo
	{
		/// <summary>
		/// Both numeric fields default to -1, which separates "not set" from a real value of zero.
		/// </summary>
		short m_nTypTisku = -1;
		/// <summary>
		/// Typ tisku
		/// </summary>
		public short TypTisku
		{
			get { return m_nTypTisku; }
			set { m_nTypTisku = value; }
		}

		short m_nPozice = -1;
		/// <summary>
		/// Pozice
		/// </summary>
		public short Pozice
		{
			get { return m_nPozice; }
			set { m_nPozice = value; }
		}

		GString m_sJmenoSouboru = new GString(50);
		/// <summary>
		/// Jmeno souboru
		/// </summary>
		public GString JmenoSouboru
		{
			get { return m_sJmenoSouboru; }
			set { m_sJmenoSouboru = value; }
		}

	}
}
