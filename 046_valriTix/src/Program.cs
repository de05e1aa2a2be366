using zenraVio.galvatecRegistry;
using zenraVio;
using System;
using System.Globalization;
using System.Net;
using System.Windows.Forms;

namespace valriTix
{
    static class Program
    {
        /// <summary>
        /// A missing or empty argument list gives true. Convert.ToBoolean accepts only "true" or
        /// "false" in any case. Any other text, such as "R", throws and also falls back to true.
        /// </summary>
        private static StartUpArguments CreateStartUpArguments(string[] arStrArgs)
        {
            bool bShowMessages = true;
            if (arStrArgs!=null && arStrArgs.Length>0)
            {
                try
                {
                    bShowMessages = Convert.ToBoolean(arStrArgs[0]);
                }
                catch (Exception)
                {

                    bShowMessages = true;
                }
            }
            return new StartUpArguments(bShowMessages);
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] arStrArgs)
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                bool bSetTempPathToCommonTemp = false;
                // If the call reports a change for either TEMP or TMP, the leftover-folder cleanup
                // below is skipped.
                if (RegistryManager.Instance.ModifyValueToCurrUserIfEntryValueContainsSomeValue("Environment", "TEMP", RegistryManager.Instance.GalvatecTempFilesDirName, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Temp"))
                    bSetTempPathToCommonTemp = true;
                if (RegistryManager.Instance.ModifyValueToCurrUserIfEntryValueContainsSomeValue("Environment", "TMP", RegistryManager.Instance.GalvatecTempFilesDirName, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Temp"))
                    bSetTempPathToCommonTemp = true;
                //If we couldn't set the user defined temp directory, then we are going to delete the couple of files that have remained in the
                //galvatecTempFiles directory located in the user Temp directory, if exists. 
                if (bSetTempPathToCommonTemp== false)
                {
                    //This is in case to must use Local App data Temp instead of the app root path Temp directory.
                    string strTempDir = UpdateManager.GetGalvatecTempDirPath();
                    if (System.IO.Directory.Exists(strTempDir)==true)
                    {
                        //We delete the directory
                        Utilities.DeleteDirectory(strTempDir);
                    }                         
                }
                
                // The program stops quietly with exit code 0 when there is no connection.
                if (InternetConnectedState.IsConnected(true, false) == false)
                    return 0;//We can´t continue without internet connection
                // The proxy is set before the update list is fetched, so later WebRequest calls
                // pick it up by default.
                if (Proxy.ProxyEnable)
                    WebRequest.DefaultWebProxy = Proxy.GetProxy();
                // The translator must be set up before the first TM call below.
                TranslatorForSupportTool.Instance.InitializeTranslator();
                if (arStrArgs != null)
                    if (arStrArgs.Length > 0)
                    {
                        // The check is case-insensitive, so both "r" and "R" select command-line
                        // mode. In that mode the no-updates messages are not shown.
                        if (arStrArgs[0].ToUpper(CultureInfo.InvariantCulture) == "R")
                            UpdateManager.IsAppRunningFromCommandLine = true;
                    }
                string strNoUpdatesAvailabe = Translator.TM("|No updates available.|");

                // A null list (a fetch problem) and an empty list get the same message and both
                // exit with 0.
                if (UpdateManager.UpdateFiles == null)//Problems communicating with the galvatec Server and getting Update files
                {
                    if (!UpdateManager.IsAppRunningFromCommandLine)
                        MessageManager.ShowMessage(Application.ProductName, messageType.Information, strNoUpdatesAvailabe, true);
                    return 0;
                }
                if (UpdateManager.UpdateFiles.Count == 0)//No Update files available for this computer.
                {
                    if (!UpdateManager.IsAppRunningFromCommandLine)
                        MessageManager.ShowMessage(Application.ProductName, messageType.Information, strNoUpdatesAvailabe, true);
                    return 0;
                }                             
                Application.Run(new FrmProcess());
            }
            catch (Exception ex)
            {
                // ex.ToString() includes the stack trace in the message shown.
                string strMessage = Translator.TM("|The " + Application.ProductName + " Application failed to run.|") + "\n\n" + ex.ToString();
                MessageManager.ShowMessage(Application.ProductName, messageType.Error, strMessage);
            }
            // The exit code is always 0, whether or not updates ran or an error was caught.
            return 0;
        }
    }
}
