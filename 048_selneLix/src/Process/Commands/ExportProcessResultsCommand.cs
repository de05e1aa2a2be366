/*
 * Exports the plain text of a WPF FlowDocument, such as a process progress log, to a user-chosen
 * .txt file, then opens the containing folder and the file itself. Execute accepts only a
 * FlowDocument parameter and passes it to the export method. The export method reads the text,
 * asks for a path through a save dialog, writes the file, and launches both paths through the
 * shell.
 */
using garviNix.Localisation;
using System;
using System.IO;
using System.Windows.Documents;
using System.Windows.Input;

namespace selneLix.Process.Commands
{
    public class ExportProcessResultsCommand : ICommand
    {
        public bool CanExecute(object parameter) { return true; }

        public event EventHandler CanExecuteChanged
        {
            // Forwarding to CommandManager.RequerySuggested lets WPF re-query CanExecute, which
            // here always returns true.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// The default file name is translated once, when the command instance is constructed.
        /// </summary>
        private string m_strDefProcessProgressLogFileName =
            Localisation.Translate("|ProcessProgressLog|.txt");
        public ExportProcessResultsCommand() { }

        public void ExportProcessProgressLogToTxtFile(FlowDocument flowDocuemnt)
        {
            if (flowDocuemnt == null) return;
            // The range from ContentStart to ContentEnd yields only the plain text, so formatting
            // is dropped.
            TextRange textRange = new TextRange(flowDocuemnt.ContentStart, flowDocuemnt.ContentEnd);
            string reportText = textRange.Text;

            System.Windows.Forms.SaveFileDialog sFD = new System.Windows.Forms.SaveFileDialog();
            sFD.Title = Localisation.Translate("|Save the 'Process Progress Log file'|");
            sFD.FileName = m_strDefProcessProgressLogFileName;
            sFD.DefaultExt = ".txt";
            sFD.Filter = "Text files (*.txt)|*.txt";
            sFD.OverwritePrompt = true;
            // Cancelling the dialog returns before anything is written.
            if (sFD.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

            // Any existing file is replaced, because the dialog has already asked the user to
            // confirm overwriting.
            File.WriteAllText(sFD.FileName, reportText);
            if (!File.Exists(sFD.FileName)) return;

            FileInfo fileInfo = new FileInfo(sFD.FileName);
            // The folder opens first, and then the file opens in whatever program is associated
            // with .txt.
            System.Diagnostics.Process.Start(fileInfo.Directory.FullName);
            System.Diagnostics.Process.Start(fileInfo.FullName);
        }

        public void Execute(object parameter)
        {
            // Any other parameter type is ignored silently.
            if (!(parameter is FlowDocument)) return;
            var flowDocument = (FlowDocument)parameter;
            ExportProcessProgressLogToTxtFile(flowDocument);
        }
    }
}
