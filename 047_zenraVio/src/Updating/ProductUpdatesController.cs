using System.Diagnostics;
using System.IO;
using zenraVio.Applications;

namespace zenraVio.Updating
{
    /// <summary>
    /// Runs an automatic update: starts the updater (talneNex) with the AutomaticUpdate's arguments
    /// and waits for it. An exit code of zero or below (updated / already up to date) is success.
    /// </summary>
    public class ProductUpdatesController
    {
        public static ProductUpdatesController Instance { get; } = new ProductUpdatesController();

        private ProductUpdatesController() { }

        public bool ExecuteUpdate(AutomaticUpdate au, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (au == null)
            {
                strReturnMsg = Translator.TM("|There is no Information To Update The Product.|");
                return false;
            }

            string strArguments = au.ExecutionArguments;
            if (string.IsNullOrEmpty(strArguments))
            {
                strReturnMsg = Translator.TM("|The Arguments to Update The Product could not be created.|");
                return false;
            }

            // When the AutomaticUpdate names no updater, the path ProductManager gives is used.
            string strTalneNexExeFilePath = string.IsNullOrEmpty(au.TalneNexExeFilePath) ? ProductManager.Instance.UpdaterProductFilePath : au.TalneNexExeFilePath;
            if (!File.Exists(strTalneNexExeFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' Updater Application was not found.|"), strTalneNexExeFilePath);
                return false;
            }

            // Blocks the calling thread until the updater exits; there is no timeout.
            using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(new ProcessStartInfo(strTalneNexExeFilePath, strArguments)))
            {
                process.WaitForExit();
                // Only positive codes fail. 0 and negative codes (e.g. -1) count as success.
                if (process.ExitCode > 0)
                {
                    strReturnMsg = string.Format(Translator.TM("|The Updater finished with the error code '{0}'.|"), process.ExitCode);
                    return false;
                }
            }
            return true;
        }
    }
}
