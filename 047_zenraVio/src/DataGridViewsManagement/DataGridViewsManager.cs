using System;
using System.Windows.Forms;

namespace zenraVio.DataGridViewsManagement
{
    /// <summary>
    /// This is a class to unify all handlers to manage DataGridViews
    /// </summary>
    public class DataGridViewsManager
    {
        private static DataGridViewsManager m_Instance;

        public static DataGridViewsManager Instance
        {
            get { return m_Instance; }
        }

        private DataGridViewsManager()
        {

        }
        
        static DataGridViewsManager()
        {
            m_Instance = new DataGridViewsManager();
        }

        /// <summary>
        /// Show the row numbers in the RowHeader
        /// </summary>
        public void AddRowNumbers(DataGridView dgv)
        {
            if (dgv == null || dgv.RowCount == 0)
            {
                return;
            }
            foreach (DataGridViewRow dgvr in dgv.Rows)
            {
                if (dgvr != null )
                {
                    if (dgvr.HeaderCell != null)
                    {
                        // Numbers start at 1, so row index 0 shows "1".
                        dgvr.HeaderCell.Value = string.Format("{0}", dgvr.Index + 1);
                    }                    
                }
            }
        }

        /// <summary>
        /// Add Rows Number and Width to the RowHeader
        /// </summary>
        public void AddRowNumbersAndRowHeaderWidth(DataGridView dgv, int iWidth)
        {
            if (dgv == null || dgv.RowCount == 0)
            {
                return;
            }
            this.AddRowNumbers(dgv);
            dgv.RowHeadersWidth = iWidth;
        }
    }
}
