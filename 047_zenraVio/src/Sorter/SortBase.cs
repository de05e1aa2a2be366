/*
 * Holds the sort direction, Ascending by default, that the three ListView sorters read as m_so.
 */
using System.Windows.Forms;

namespace zenraVio.Sorter
{
    public class SortBase
    {
        protected SortOrder m_so = SortOrder.Ascending;
        public SortBase() { }
        public SortBase(System.Windows.Forms.SortOrder so)
        {
            m_so = so;
        }
    }
}
