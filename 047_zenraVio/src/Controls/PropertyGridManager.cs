/*
 * Holds one shared instance, created by the static constructor, that offers two ListView column
 * helpers: finding a column by its header text and setting a column's width. Both accept null and
 * return or do nothing instead of throwing.
 */
using System.Windows.Forms ;

namespace zenraVio.Controls
{
    public class PropertyGridManager
    {
        private static PropertyGridManager m_Instance ;

        public static PropertyGridManager Instance
        {
            get { return m_Instance; }
        }

        private PropertyGridManager()
        {
        }

        static PropertyGridManager()
        {
            m_Instance = new PropertyGridManager();
        }

        /// <summary>
        /// The value is assigned to Width as it is; WinForms treats -1 as fit to the widest item
        /// and -2 as fit to the header text.
        /// </summary>
        public void ResizeColumnHeader(ColumnHeader columnHeader , int iWidthMode)
        {
            if (columnHeader == null)
            {
                return ;
            }
            columnHeader.Width = iWidthMode;
        }

        public ColumnHeader GetColumnHeaderByTitle(ListView lsv,
                                                    string strTitle)
        {
            if (lsv == null || lsv.Columns == null || lsv.Columns.Count == 0)
            {
                return null ;
            }
            if (string.IsNullOrEmpty(strTitle))
            {
                return null;
            }
            // The comparison ignores case, so "Name" matches "NAME", and the first matching column
            // wins.
            foreach (ColumnHeader cl in lsv.Columns)
            {
                if (cl != null)
                {
                    if (string.Compare(cl.Text, strTitle,true) == 0)
                    {
                        return cl;
                    }
                }
            }
            return null;
        }
    }
}
