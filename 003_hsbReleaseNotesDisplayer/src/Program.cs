/*
 * Reads command-line arguments (source, subject, path to an .rtf or .txt file, then an optional
 * message-box flag and border style) and opens one FrmReleaseNotes window with them. Too few
 * arguments, a missing file or another extension end the program with no window, while bad
 * optional values fall back to defaults.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using zenraVio;

namespace hsbReleaseNotesDisplayer
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Runs before the argument checks, so it happens even when the program exits early.
            TranslatorForSupportTool.Instance.InitializeTranslator();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            //Return if not enough parameters are passed
            if (args.Length < 3)
            {
                return;
            }

            //parameters to pass: source, subject, file path, IsMessageBox(optional), borderStyle (optional)
            string source = args[0].ToString();
            string subject = args[1].ToString();
            string messageFilePath = args[2].ToString();

            //If file does not exists
            if (!File.Exists(messageFilePath))
            {
                return;
            }

            //if its not a valid extension
            FileInfo messageFile = new FileInfo(messageFilePath);
            // Invariant-culture upper-casing makes ".rtf", ".Rtf" and ".TXT" all match whatever
            // the system locale.
            if (messageFile.Extension.ToUpper(CultureInfo.InvariantCulture) != ".RTF" && 
                messageFile.Extension.ToUpper(CultureInfo.InvariantCulture) != ".TXT")
            {
                return;
            }

            //optional - dialog style or MessageBox
            bool isMessageBox = false;
            FormBorderStyle borderStyle = FormBorderStyle.FixedToolWindow;
            if (args.Length >= 4)
            {
                try
                {
                    // Case-insensitive "true"/"false" parse; a value like "yes" throws and the
                    // flag stays false.
                    isMessageBox = Convert.ToBoolean(args[3].ToString());
                }
                catch (Exception)
                {
                    isMessageBox = false;
                }
            }

            //optional - borderStyle
            if (args.Length >= 5)
            {
                try
                {
                    // Parsing ignores case, so "sizable" yields FormBorderStyle.Sizable; an
                    // unknown name throws and falls back to FixedToolWindow.
                    borderStyle = (FormBorderStyle)Enum.Parse(borderStyle.GetType(), args[4].ToString(), true);
                }
                catch (Exception)
                {
                    borderStyle = FormBorderStyle.FixedToolWindow;
                }
            }

            // FullName resolves a relative path against the current directory; Application.Run
            // blocks until the form closes.
            Application.Run(new FrmReleaseNotes(source, subject, messageFile.FullName, isMessageBox, borderStyle));
        }
    }
}
