using System;

using Telvovio.General;

namespace Telvovio.Tools.DopisOnline.Proxy
{
	/// <summary>
	/// Pozice a pot
	/// </summary>
	public class GOdesPozice : IGObject
	{
		private Int32 m_nX;
		/// <summary>
		/// Pozice X
		/// </summary>
		public Int32 X
		{
			get { return m_nX; }
		}

		private Int32 m_nY;
		/// <summary>
		/// Pozice Y
		/// </summary>
		public Int32 Y
		{
			get { return m_nY; }
		}

		private Int32 m_nSirka;
		/// <summary>
		/// Pozice Sirka
		/// </summary>
		public Int32 Sirka
		{
			get { return m_nSirka; }
		}

		private Int32 m_nVyska;
		/// <summary>
		/// Pozice Vyska
		/// </summary>
		public Int32 Vyska
		{
			get { return m_nVyska; }
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="x">Pozice X</param>
		/// <param name="y">Pozice Y</param>
		/// <param name="sirka">Šířka</param>
		/// <param name="vyska">Výška</param>
		public GOdesPozice(Int32 x, Int32 y, Int32 sirka, Int32 vyska)
		{
			this.Init(x, y, sirka, vyska);
		}

		private void Init(Int32 x, Int32 y, Int32 sirka, Int32 vyska)
		{
			// All four values must fall in 0..280 inclusive; any one outside that range rejects
			// the whole position.
			bool bOK = true;

			if (x < 0 || x > 280)
				bOK = false;
			if (y < 0 || y > 280)
				bOK = false;
			if (sirka < 0 || sirka > 280)
				bOK = false;
			if (vyska < 0 || vyska > 280)
				bOK = false;

			// Validation finishes before any field is written, so a rejected call leaves no
			// partial position behind.
			if (bOK == false)
				throw new GArgumentOutOfRangeException(24513098, 24513016);
		
			// Fields are assigned only here and have no setters, so a constructed position is
			// immutable.
			this.m_nX = x;
			this.m_nY = y;
			this.m_nSirka = sirka;
			this.m_nVyska = vyska;
		}
	}
}
