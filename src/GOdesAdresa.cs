using Telvovio.General;

namespace Telvovio.Tools.DopisOnline.Proxy
{
	/// <summary>
	/// Odesílací adresa
	/// </summary>
	public class GOdesAdresa : IGObject
	{
		private string m_sAdr1 = "";
		/// <summary>
		/// Adr1
		/// </summary>
		public string Adr1
		{
			get { return m_sAdr1; }
		}

		private string m_sAdr2 = "";
		/// <summary>
		/// Adr2
		/// </summary>
		public string Adr2
		{
			get { return m_sAdr2; }
		}

		private string m_sAdr3 = "";
		/// <summary>
		/// Adr3
		/// </summary>
		public string Adr3
		{
			get { return m_sAdr3; }
		}

		private string m_sAdr4 = "";
		/// <summary>
		/// Adr4
		/// </summary>
		public string Adr4
		{
			get { return m_sAdr4; }
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		public GOdesAdresa()
		{
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="adr1">Adr1</param>
		/// <param name="adr2">Adr2</param>
		/// <param name="adr3">Adr3</param>
		/// <param name="adr4">Adr4</param>
		public GOdesAdresa(string adr1, string adr2, string adr3, string adr4)
		{
			// Null leaves the line as an empty string instead of storing null, so the getters
			// never return null.
			if (adr1 != null)
			{
				// Each address line is limited to 35 characters; any longer line rejects the whole
				// address.
				if (adr1.Length > 35)
				{
					throw new GArgumentException(nameof(adr1));
				}
				m_sAdr1 = adr1;
			}

			if (adr2 != null)
			{
				if (adr2.Length > 35)
				{
					throw new GArgumentException(nameof(adr2));
				}
				m_sAdr2 = adr2;
			}

			if (adr3 != null)
			{
				if (adr3.Length > 35)
				{
					throw new GArgumentException(nameof(adr3));
				}
				m_sAdr3 = adr3;
			}

			if (adr4 != null)
			{
				if (adr4.Length > 35)
				{
					throw new GArgumentException(nameof(adr4));
				}
				m_sAdr4 = adr4;
			}
		}
	}
}
