using System;
using System.Windows.Forms;

namespace zenraVio.Sorter
{
    public class NumberItemSorter : SortBase, System.Collections.IComparer
    {
        private int m_iCol = -1;
        public NumberItemSorter() { }
        public NumberItemSorter(SortOrder so, int iCol) : base(so) { m_iCol = iCol; }
        public virtual double StringToDouble(string strValue)
        {
            return Convert.ToDouble(strValue);
        }
        public int Compare(object x, object y)
        {
            ListViewItem item1 = (ListViewItem)x;
            ListViewItem item2 = (ListViewItem)y;
            double dd1 = StringToDouble(item1.SubItems[m_iCol].Text);
            double dd2 = StringToDouble(item2.SubItems[m_iCol].Text);

            // Any order other than Ascending, including None, swaps the operands and sorts
            // descending.
            if (m_so == System.Windows.Forms.SortOrder.Ascending)
                return dd1.CompareTo(dd2);

            return dd2.CompareTo(dd1);
        }
    }
}
