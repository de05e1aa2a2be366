using System.IO;
using System.Windows.Controls;
using System.Windows.Documents;

namespace dalvoFen.EULA
{
    /// <summary>
    /// Shows the licence agreement text in a read-only document viewer, with the acceptance box.
    /// </summary>
    public class EULADocViewerUC : UserControl
    {
        private readonly FlowDocumentScrollViewer m_Viewer = new FlowDocumentScrollViewer { Height = 200 };
        private readonly CheckBox m_chbAccept = new CheckBox { Content = garviNix.Localisation.Localisation.Translate("|I accept the terms of the License Agreement|"), Margin = new System.Windows.Thickness(0, 5, 0, 0) };

        /// <summary>
        /// IsChecked is nullable, and null counts as not accepted.
        /// </summary>
        public bool IsEULAAccepted { get { return m_chbAccept.IsChecked == true; } }

        public EULADocViewerUC()
        {
            StackPanel stackPanel = new StackPanel();
            stackPanel.Children.Add(m_Viewer);
            stackPanel.Children.Add(m_chbAccept);
            Content = stackPanel;
        }

        public void LoadEULA(string strFilePath)
        {
            FlowDocument document = new FlowDocument();
            // A missing file leaves an empty document in the viewer.
            if (File.Exists(strFilePath))
            {
                TextRange textRange = new TextRange(document.ContentStart, document.ContentEnd);
                using (FileStream fs = File.OpenRead(strFilePath))
                    textRange.Load(fs, strFilePath.EndsWith(".rtf") ? System.Windows.DataFormats.Rtf : System.Windows.DataFormats.Text);
            }
            m_Viewer.Document = document;
        }
    }
}
