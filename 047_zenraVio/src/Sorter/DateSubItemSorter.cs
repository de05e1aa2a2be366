/*
 * Orders ListView rows by the date text in one column, parsed by DateManager.GetDateFromString.
 * Empty cells are handled before parsing, and a parse error makes the two rows compare equal.
 */
using System;
using System.Windows.Forms;

namespace zenraVio.Sorter
{
    public class DateSubItemSorter : SortBase, System.Collections.IComparer
    {
        /// <summary>
        /// The parameterless constructor keeps -1, which is not a valid SubItems index. The column
        /// has to come from the other constructor.
        /// </summary>
        private int m_iCol = -1;
        public DateSubItemSorter() { }
        public DateSubItemSorter(SortOrder so, int iCol) : base(so) { m_iCol = iCol; }
        public int Compare(object x, object y)
        {
            ListViewItem item1 = (ListViewItem)x;
            ListViewItem item2 = (ListViewItem)y;
            string strGalvatecDate1 = item1.SubItems[m_iCol].Text;
            string strGalvatecDate2 = item2.SubItems[m_iCol].Text;
            // An empty x returns -1 whatever the sort order, and an empty y against a non-empty x
            // returns 1. Empty cells therefore go first in both directions.
            if (strGalvatecDate1.Length == 0) return -1;
            if (strGalvatecDate2.Length == 0) return 1;
            try
            {
                var date1 = DateManager.GetDateFromString(strGalvatecDate1, false);
                var date2 = DateManager.GetDateFromString(strGalvatecDate2, false);
                // Any order other than Ascending, including None, sorts newest first.
                if (m_so == System.Windows.Forms.SortOrder.Ascending)
                    return DateTime.Compare(date1, date2);
                return DateTime.Compare(date2, date1);

            }
            catch (Exception ex)
            {
                // The failure is logged, and control falls through to return 0.
                ExceptionHandler.Log(ex, true);
            }
            return 0;
        }
    }
}
