/*
 * Copies a directory tree into a fixed folder under the user's temp path and starts the cytaNo.exe
 * found in its Updater subfolder, reporting failures through a ref message string. Callers reach
 * it through the static singleton, which the static constructor creates. TriggerCytaNo is the
 * public entry: it delegates to the helper and, if the helper throws, builds a message with the
 * exception details. The helper returns false with a translated message when the source directory,
 * the temp folder or the executable is missing. Otherwise it returns the result of Process.Start,
 * or false with the exception text when starting fails.
 */
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;

namespace cyviZa
{
    public class TriggerManager
    {
        /// <summary>
        /// Set once by the static constructor, so Instance is non-null from first use.
        /// </summary>
        private static TriggerManager m_Instance = null;
        public static TriggerManager Instance
        {
            get
            {
                return m_Instance;
            }
        }

        static TriggerManager()
        {
            m_Instance = new TriggerManager();
        }

        /// <summary>
        /// The executable is looked up under Updater in the copied tree, and this name also appears
        /// in the not-found message.
        /// </summary>
        private string m_strCytaNoFileName = "cytaNo.exe";

        public TriggerManager()
        {
        }

        /// <summary>
        /// Each failure returns false with strReturnMsg set; on success strReturnMsg is left empty.
        /// </summary>
        private bool TriggerTalneNexUninistaller_Helper(string strTalneNexFilesDirectoryPath, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (!System.IO.Directory.Exists(strTalneNexFilesDirectoryPath))
            {
                strReturnMsg = string.Format(zenraVio.Translator.TM("|The talneNex directory {0} which contains the Files to Uninstall is not found|"), strTalneNexFilesDirectoryPath);
                return false;
            }
            DirectoryInfo m_diTalneNexFilesDirectroy = new DirectoryInfo(strTalneNexFilesDirectoryPath);

            // Create a Temporary Directory in the Temp Directory,
            // copy the content of the talneNex Files to this temp directory
            // and start the Uninstaller within the temp folder
            string strTempTalneNexTemporaryDirectoryPath = System.IO.Path.GetTempPath() + "lordaLio\\talneNex";
            // A copy left by an earlier run is deleted first, so the copy goes into a fresh
            // folder.
            if(Directory.Exists(strTempTalneNexTemporaryDirectoryPath))
            {
                zenraVio.Utilities.DeleteDirectoryWithoutNotifications(strTempTalneNexTemporaryDirectoryPath);
            }
            // Waits one second after any deletion and before recreating the folder; the wait
            // happens even when nothing was deleted.
            System.Threading.Thread.Sleep(1000);
            Directory.CreateDirectory(strTempTalneNexTemporaryDirectoryPath);

            // If the folder still does not exist after CreateDirectory, the helper stops before
            // copying anything.
            if (!System.IO.Directory.Exists(strTempTalneNexTemporaryDirectoryPath))
            {
                strReturnMsg = string.Format(zenraVio.Translator.TM("|The Temp directory: {0} to uninstall the talneNex could not be created|"), strTempTalneNexTemporaryDirectoryPath);
                return false;
            }
            DirectoryInfo m_diTempTalneNexFilesDirectroy = new DirectoryInfo(strTempTalneNexTemporaryDirectoryPath);
            
            // Copy the content of the talneNex directory to the temporary talneNex directory
            zenraVio.Utilities.CopyDirectory(m_diTalneNexFilesDirectroy, m_diTempTalneNexFilesDirectroy);

            // The uninstaller must be in the Updater subfolder of the copied tree, e.g.
            // %TEMP%\lordaLio\talneNex\Updater\cytaNo.exe.
            string strUninstallerFilePath = m_diTempTalneNexFilesDirectroy.FullName + "\\Updater\\" + m_strCytaNoFileName;
            if (!System.IO.File.Exists(strUninstallerFilePath))
            {
                strReturnMsg = string.Format(zenraVio.Translator.TM("|The {0} file: which is used to uninstall the talneNex was not found in {1}|"), m_strCytaNoFileName, strUninstallerFilePath);
                return false;
            }

            // Define Process.StartInfo properties
            try
            {
                Process oProcessUninstallerProcess = new Process();

                // The path is wrapped in double quotes, so a temp path containing spaces is kept
                // as one file name.
                ProcessStartInfo oProcessStartInfo = new ProcessStartInfo("\"" + strUninstallerFilePath + "\"");
                oProcessUninstallerProcess.StartInfo = oProcessStartInfo;
                // The started process is not waited for; true means Start reported that a new
                // process was started.
                return oProcessUninstallerProcess.Start();
            }
            catch (Exception ex)
            {
                // Exceptions from creating or starting the process become a message and a false
                // result instead of reaching the caller.
                strReturnMsg = zenraVio.Translator.TM("|Exception:| ") + ex.Message;
                return false;
            }
        }
        public bool TriggerCytaNo(string strTalneNexFilesDirectoryPath, ref string strReturnMsg)
        {
            strReturnMsg = "";
            try
            {
                if (!TriggerTalneNexUninistaller_Helper(strTalneNexFilesDirectoryPath, ref strReturnMsg))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Only exceptions thrown by the helper outside its own try block reach here, such
                // as from the delete or copy calls. Any message the helper had already set is
                // appended as Additional Information.
                strReturnMsg = "\n\nException = " + ex.Message + 
                    "\n\nStack Trace = " + ex.StackTrace + 
                    "\n\nSource = " + ex.Source + 
                    "\n\nAdditional Information = " + strReturnMsg;
                if (ex.InnerException != null)
                {
                    strReturnMsg = strReturnMsg + "\n\nInner Exception = " + ex.InnerException.ToString();
                }
                return false;
            }
        }
    }
}
