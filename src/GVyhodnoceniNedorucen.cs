/*
 * Holds one non-delivery record, a reason ID and a date, both read-only after construction; the
 * date text is parsed by GVyhodnoceniResponse.VytvorDatum.
 */
using Telvovio.General;

namespace Telvovio.Tools.DopisOnline.Proxy
{
	public class GVyhodnoceniNedorucen : IGObject
	{
        private int m_nIdDuvodu = -1;
        /// <summary>
        /// ID důvodu nedoručení
        /// </summary>
        public int IdDuvodu
        {
            get { return m_nIdDuvodu; }
        }

        private GDate m_Datum = new GDate();
        /// <summary>
        /// Datum nedoručení
        /// </summary>
        public GDate Datum
        {
            get { return m_Datum; }
        }

		public GVyhodnoceniNedorucen(int idDuvodu, string datumStr)
		{
			m_nIdDuvodu = idDuvodu;
			// Empty text keeps the default empty GDate. VytvorDatum also returns an empty date for
			// any length other than eight.
			if (datumStr.Length > 0)
			{
				m_Datum = GVyhodnoceniResponse.VytvorDatum(datumStr);
			}
		}

	}
}
