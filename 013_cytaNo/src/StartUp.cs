/*
 * Runs the uninstall on the main thread while a second STA thread shows a topmost modal "running"
 * dialog. When the uninstall ends or throws, a static event closes that dialog, and then the
 * result is shown in a message box. The method returns 0 as the process exit code when the
 * uninstall succeeded and 1 when it failed or threw. Application.Exit is called on every path.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Diagnostics;
using zenraVio.Licensing;
using zenraVio.Notification;

namespace cytaNo
{
    internal static class StartUp
    {
        #region Fields

        /// <summary>
        /// Created on the progress thread, so it stays null until ShowProcessRunning runs;
        /// CloseFrmProcessRunning checks for that.
        /// </summary>
        private static FrmProcessRunning m_FrmProcessRunning;
        #endregion


        #region Delegates & Events

        // Declares the delegate type     
        private delegate void NotifyProcessRunningFinishedDelegate();

        // Event declaration     
        private static event NotifyProcessRunningFinishedDelegate NotifyProcessRunningFinished;

        #endregion //Delegates & Events

        #region Main
        // main entry point.   

        [STAThread]
        private static int Main()
        {
            // Runs first because both the dialog caption and every message below go through
            // Translator.TM.
            TranslatorForSupportTool.Instance.InitializeTranslator();

            string strReturnMsg = "";

            try
            {
                // The dialog needs its own STA thread because ShowDialog blocks its caller until
                // the dialog closes, and the uninstall has to keep running meanwhile.
                var thrProcessRunning = new Thread(ShowProcessRunning)
                {
                    ApartmentState = ApartmentState.STA
                };
                thrProcessRunning.Start();

                bool blnUninstalled = UninstallManager.Instance.UninstallTalneNex(ref strReturnMsg);
                // Closes the progress dialog before any message box is shown, on the success path
                // and the failure path alike.
                TriggerProcessRunningFinished();
                if (blnUninstalled)
                {
                    // A successful uninstall can still return text. For example, when other
                    // products are installed the helper returns true with a note and removes
                    // nothing, so that note is shown as information, not as an error.
                    if (strReturnMsg.Trim().Length > 0)
                    {
                        MessageManager.ShowMessage(Application.ProductName, messageType.Information, strReturnMsg);
                    }                
                }
                else
                {
                    strReturnMsg = Translator.TM("|The talneNex could not be uninstalled because:|") + "\n\n" +
                                   strReturnMsg;
                    MessageManager.ShowMessage(Application.ProductName, messageType.Error, strReturnMsg);
                    // The non-zero exit code tells the caller of this executable that the
                    // uninstall failed.
                    return 1;
                }
                return 0;
            }
            catch (Exception exc)
            {
                // The dialog is closed on the exception path too, before the error box is shown.
                TriggerProcessRunningFinished();
                strReturnMsg = exc.Message;
                strReturnMsg = Translator.TM("|The talneNex could not be uninstalled because:|") + "\n\n" +
                               strReturnMsg;
                MessageManager.ShowMessage(Application.ProductName, messageType.Error, strReturnMsg);
                return 1;
            }
            finally
            {
                // Runs after the return value is fixed, on every return path.
                Application.Exit();
            }
        }

        private static void CloseFrmProcessRunning()
        {
            if (m_FrmProcessRunning != null)
            {
                m_FrmProcessRunning.CloseDialog();
            }
        }

        private static void ShowProcessRunning()
        {
            m_FrmProcessRunning = new FrmProcessRunning(Translator.TM("|Running the cytaNo|"));
            // Links TriggerProcessRunningFinished to closing this dialog.
            NotifyProcessRunningFinished += CloseFrmProcessRunning;
            m_FrmProcessRunning.BackColor = System.Drawing.Color.WhiteSmoke;
            m_FrmProcessRunning.TopMost = true;
            m_FrmProcessRunning.ShowDialog();
        }

        /// <summary>
        /// Raises the event only when a handler has subscribed. With no handler, nothing happens.
        /// </summary>
        private static void TriggerProcessRunningFinished()
        {
            if (NotifyProcessRunningFinished != null)
            {
                NotifyProcessRunningFinished();
            }
        }

        #endregion //Main
    }
}
