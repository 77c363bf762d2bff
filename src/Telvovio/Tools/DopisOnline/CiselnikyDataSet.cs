/*
 * Holds a code list as a DataSet with a single table named Ciselnik, whose six columns are fixed
 * in the table's constructor. The set creates that table once, adds it to Tables and returns the
 * same instance from the Ciselnik property, so rows added through AddCiselnikRow are part of the
 * set.
 */
using System.Data;

namespace Telvovio.Tools.DopisOnline
{
    /// <summary>
    /// Číselník vrácený API DopisOnline
    /// </summary>
    public class CiselnikyDataSet : DataSet
    {
        readonly CiselnikDataTable m_oCiselnik = new CiselnikDataTable();

        /// <summary>
        /// Konstruktor
        /// </summary>
        public CiselnikyDataSet()
        {
            DataSetName = "CiselnikyDataSet";
            // A DataTable can belong to only one DataSet, which is why each set creates and owns
            // its own table instance.
            Tables.Add(m_oCiselnik);
        }

        /// <summary>
        /// Položky číselníku
        /// </summary>
        public CiselnikDataTable Ciselnik
        {
            get { return m_oCiselnik; }
        }

        /// <summary>
        /// Tabulka položek číselníku
        /// </summary>
        public class CiselnikDataTable : DataTable
        {
            /// <summary>
            /// Konstruktor
            /// </summary>
            public CiselnikDataTable() : base("Ciselnik")
            {
                Columns.Add("kod", typeof(string));
                Columns.Add("sluzby", typeof(string));
                Columns.Add("popis", typeof(string));
                Columns.Add("popis2", typeof(string));
                // These two columns are typed int, unlike the four text columns, and
                // AddCiselnikRow takes int values for them.
                Columns.Add("kategorie_zasilky", typeof(int));
                Columns.Add("eu", typeof(int));
            }

            /// <summary>
            /// Přidá položku číselníku
            /// </summary>
            public DataRow AddCiselnikRow(string kod, string sluzby, string popis, string popis2, int kategorie_zasilky, int eu)
            {
                // Rows.Add assigns the values by position, so the parameter order must stay the
                // same as the order of the Columns.Add calls in the constructor.
                return Rows.Add(kod, sluzby, popis, popis2, kategorie_zasilky, eu);
            }
        }
    }
}
