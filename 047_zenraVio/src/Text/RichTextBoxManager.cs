using System.Windows.Forms;

namespace zenraVio.Text
{
    /// <summary>
    /// Text conversions done with a WinForms RichTextBox.
    /// </summary>
    public class RichTextBoxManager
    {
        private static readonly RichTextBoxManager m_Instance = new RichTextBoxManager();

        public static RichTextBoxManager Instance { get { return m_Instance; } }

        private RichTextBoxManager() { }

        /// <summary>
        /// A new RichTextBox is made for each call. Text that is not valid RTF makes the Rtf setter
        /// throw ArgumentException.
        /// </summary>
        public string ConvertRtfTextToPlainText(string strRtfText)
        {
            using (RichTextBox rtb = new RichTextBox())
            {
                rtb.Rtf = strRtfText;
                return rtb.Text;
            }
        }
    }
}
