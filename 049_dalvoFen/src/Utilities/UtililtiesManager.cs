/*
 * Provides one shared helper for WPF ListViews that use a GridView. One method replaces each
 * column header with its translated text, and the other fixes auto-sized columns at their rendered
 * widths. Both return without change when the list, its view or its columns are missing.
 */
using System.Windows.Controls;
using GALVATECLocalization = garviNix.Localisation.Localisation;

namespace dalvoFen.Utilities
{
    public class UtililtiesManager
    {
        private static UtililtiesManager m_Instance = null;

        public static UtililtiesManager Instance
        {
            get { return m_Instance; }
        }

        private UtililtiesManager()
        {
        }

        /// <summary>
        /// The static constructor creates the sole instance before first use, and the private
        /// constructor blocks any other.
        /// </summary>
        static UtililtiesManager()
        {
            m_Instance = new UtililtiesManager();
        }


        public void TranslateGridViewColumnsInListView(ListView lsv)
        {
            if (lsv == null)
                return;

            if (!(lsv.View is GridView))
                return;

            GridView gridView = (GridView)lsv.View;
            if (gridView.Columns == null || gridView.Columns.Count == 0)
                return;

            foreach (GridViewColumn column in gridView.Columns)
            {
                if (column == null || column.Header == null)
                    continue;

                // The header becomes the translation of its own string form, so a second call
                // translates text that is already translated.
                column.Header = GALVATECLocalization.Translate(column.Header.ToString());
            }
        }

        public void ResizeGridViewColumns(ListView lsv)
        {
            if (lsv == null || !(lsv.View is GridView))
                return;

            GridView gridView = (GridView)lsv.View as GridView;
            if (gridView.Columns == null || gridView.Columns.Count == 0)
                return;

            foreach (GridViewColumn column in gridView.Columns)
            {
                if (column == null)
                    continue;

                // Only auto-width (NaN) columns change. For example, a column rendered at 120 is
                // fixed at 120 and no longer grows with its content.
                if (double.IsNaN(column.Width))
                {
                    column.Width = !double.IsNaN(column.ActualWidth) ?
                                        column.ActualWidth :
                                        double.NaN;
                }
            }
        }
    }
}
