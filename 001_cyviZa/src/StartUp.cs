/*
 * Starts an external program from a copied update directory while a topmost progress dialog runs
 * on its own STA thread, and returns a process exit code. Main checks the update files directory
 * given by the product manager, starts the dialog thread, then asks TriggerManager to copy the
 * files and start the executable. On a false result or an exception it raises the static finished
 * event before showing a translated error message. The dialog thread subscribes
 * CloseFrmProcessRunning to that event, so raising it closes the dialog. Main returns 0 when the
 * program was started and 1 otherwise.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace cyviZa
{
    static class StartUp
    {
        /// <summary>
        /// Assigned on the dialog thread and read on the main thread through
        /// CloseFrmProcessRunning; it stays null until ShowProcessRunning runs.
        /// </summary>
        private static zenraVio.FrmProcessRunning m_FrmProcessRunning = null;
        private delegate void NotifyProcessRunningFinishedDelegate();
        private static event NotifyProcessRunningFinishedDelegate NotifyProcessRunningFinished;

        [STAThread]
        static Int32 Main()
        {
            zenraVio.TranslatorForSupportTool.Instance.InitializeTranslator();

            // Dependencies:
            // The cytaNo must be installed in order to used the Trigger to execute the Updater Uninstaller
            string strSupportToolUpdateFilesDirectoryPath = zenraVio.Applications.ProductManager.Instance.UpdaterProductLocalPath;
            // A missing directory returns 1 before the dialog thread starts and before any message
            // is shown.
            if (!System.IO.Directory.Exists(strSupportToolUpdateFilesDirectoryPath))
            {
                return 1;
            }

            string strMsg = "";
            try
            {
                // The dialog runs modally on its own STA thread, so the main thread can go on to
                // copy and start the program.
                Thread oProcessRunning = new Thread(new ThreadStart(ShowProcessRunning));
                oProcessRunning.ApartmentState = ApartmentState.STA;
                oProcessRunning.Start();

                // A true result returns 0 without raising the finished event.
                if (TriggerManager.Instance.TriggerCytaNo(strSupportToolUpdateFilesDirectoryPath, ref strMsg) == true)
                {
                    return 0;
                }
                else
                {
                    TriggerProcessRunningFinished();
                    strMsg = zenraVio.Translator.TM("|The cytaNo could not be trigger because:|") + "\n\n" + strMsg;
                    zenraVio.MessageManager.ShowMessage(System.Windows.Forms.Application.ProductName, zenraVio.messageType.Error, strMsg);
                    return 1;
                }
            }
            catch (Exception e)
            {
                TriggerProcessRunningFinished();
                strMsg = e.Message;
                strMsg = zenraVio.Translator.TM("|The cytaNo could not be trigger because:|") + "\n\n" + strMsg;
                zenraVio.MessageManager.ShowMessage(System.Windows.Forms.Application.ProductName, zenraVio.messageType.Error, strMsg);
                return 1;
            }
            finally
            {
                // Runs for each return or exception once the try block has been entered, but not
                // for the early return when the directory is missing.
                System.Windows.Forms.Application.Exit();
            }
        }

        /// <summary>
        /// Runs on whichever thread raises NotifyProcessRunningFinished, which in Main is the main
        /// thread.
        /// </summary>
        private static void CloseFrmProcessRunning()
        {
            if (m_FrmProcessRunning != null)
            {
                m_FrmProcessRunning.CloseDialog();
            }
        }
        private static void ShowProcessRunning()
        {
            m_FrmProcessRunning = new zenraVio.FrmProcessRunning(zenraVio.Translator.TM("|Preparing to run the cytaNo Application|"));
            // Wires the finished event to closing the dialog; a failure raises it before its
            // message is shown.
            NotifyProcessRunningFinished += new NotifyProcessRunningFinishedDelegate(CloseFrmProcessRunning);
            m_FrmProcessRunning.BackColor = System.Drawing.Color.WhiteSmoke;
            m_FrmProcessRunning.TopMost = true;

            m_FrmProcessRunning.ShowDialog();
        }
        /// <summary>
        /// If the dialog thread has not yet subscribed, the event is null and nothing is closed.
        /// </summary>
        private static void TriggerProcessRunningFinished()
        {
            if (NotifyProcessRunningFinished != null)
            {
                NotifyProcessRunningFinished.Invoke();
            }
        }

    }
}
