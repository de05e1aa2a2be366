/*
 * Orders ListView rows by the text of one column with string.CompareTo, a culture-sensitive
 * comparison under the current culture.
 */
using System.Windows.Forms;

namespace zenraVio.Sorter
{
    public class TextItemSorter : SortBase, System.Collections.IComparer
    {
        /// <summary>
        /// The parameterless constructor keeps -1, which is not a valid SubItems index.
        /// </summary>
        private int m_iCol = -1;
        public TextItemSorter() { }
        public TextItemSorter(SortOrder so, int iCol) : base(so) { m_iCol = iCol; }
        public int Compare(object x, object y)
        {
            ListViewItem item1 = (ListViewItem)x;
            ListViewItem item2 = (ListViewItem)y;
            string str1 = item1.SubItems[m_iCol].Text;
            string str2 = item2.SubItems[m_iCol].Text;

            // Any order other than Ascending, including None, swaps the operands and sorts
            // descending.
            if (m_so == System.Windows.Forms.SortOrder.Ascending)
                return str1.CompareTo(str2);
            return str2.CompareTo(str1);
        }
    }
}
