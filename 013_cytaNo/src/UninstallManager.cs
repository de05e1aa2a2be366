/*
 * Removes the talneNex product from the machine in a fixed order: its local directories, its
 * current-user registry key, its Start-menu folders and desktop shortcuts, the license-registrator
 * Start-menu folder, related link files, and its Programs and Features entry. Each step reports
 * through a ref string, and the helper stops at the first step that returns false. The whole run
 * is skipped, with a note, when other customer products are installed. The local-machine registry
 * deletion is handed to a separate executable through a serialized XML file. A scheduled task is
 * then set up to remove the directory above this executable.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Diagnostics;
using zenraVio.Hardware;
using zenraVio.galvatecRegistry;
using zenraVio.Licensing;
using zenraVio.Notification;

namespace cytaNo
{
    public class UninstallManager
    {
        #region Properties

        /// <summary>
        /// One shared instance, created in the static constructor. It keeps no per-call state.
        /// </summary>
        public static UninstallManager Instance => m_Instance;

        /// <summary>
        /// Returns the full path of the startup directory's parent, for example C:\Temp\X for
        /// C:\Temp\X\bin. It returns an empty string when the startup directory or its parent is
        /// missing.
        /// </summary>
        private string GetParentDirPathOfExeFile
        {
            get
            {
                string strParentDirPath = "";

                if (!Directory.Exists(Application.StartupPath))
                {
                    return strParentDirPath;
                }

                var diParent = new DirectoryInfo(Application.StartupPath);
                if (diParent.Parent == null)
                {
                    return strParentDirPath;
                }

                if (!diParent.Parent.Exists)
                {
                    return strParentDirPath;
                }

                strParentDirPath = diParent.Parent.FullName;
                return strParentDirPath;
            }
        }
        #endregion



        #region Fields

        private static UninstallManager m_Instance;

        #endregion

        #region Constructors

        static UninstallManager()
        {
            m_Instance = new UninstallManager();
        }


        #endregion //Constructors


        #region Private Methods

        /// <summary>
        /// Decides from the installed customer products. A null or empty list gives false. A single
        /// entry gives false if it is talneNex and true otherwise. Two or more entries always give
        /// true, even if one of them is talneNex. The finally block sets the message only after the
        /// return value is settled, so the message is non-empty exactly when true is returned.
        /// </summary>
        private bool IsThereAnyProductExceptTalneNexEvenInstalled(ref string strReturnMsg)
        {
            strReturnMsg = "";
            var allCustomerProductsInMachine = CustomerProduct.GetCustomerProductsInstalled;

            var bCompanyProductInstalled = false;
            try
            {
                if (allCustomerProductsInMachine == null)
                {
                    return bCompanyProductInstalled;
                }
                if (allCustomerProductsInMachine.Count == 0)
                {
                    return bCompanyProductInstalled;
                }

                if (allCustomerProductsInMachine.Count == 1)
                {
                    if (allCustomerProductsInMachine.ContainsKey(
                          ProductManager.Instance.TalneNexProductName)
                    )
                    {
                        return bCompanyProductInstalled;
                    }

                    bCompanyProductInstalled = true;
                    return bCompanyProductInstalled;
                }

                bCompanyProductInstalled = true;
                return bCompanyProductInstalled;
            }
            finally
            {
                if (bCompanyProductInstalled)
                {
                    strReturnMsg = Translator.TM("|There are are some garvinix Products already installed.|");
                }
            }
        }

        /// <summary>
        /// Deletes the updater path first, then the talneNex path, and skips either one if it does
        /// not exist. The first exception returns false with its message, so if the first deletion
        /// fails the second directory is left in place.
        /// </summary>
        private bool DeleteTalneNexDirectories(ref string strReturnMsg)
        {
            strReturnMsg = "";

            var strProductLocalPath = ProductManager.Instance.UpdaterProductLocalPath;
            if (Directory.Exists(strProductLocalPath))
            {
                try
                {
                    Utilities.DeleteDirectoryWithNotifications(strProductLocalPath, DeleteFileMode.DeleteFileIfItIsPossible);
                }
                catch (Exception exc)
                {
                    strReturnMsg = Utilities.GetExceptionMsg(exc);
                    return false;
                }
            }

            var strTalneNexInfoDirPath =
              ProductManager.Instance.TalneNexProductLocalPath;

            if (Directory.Exists(strTalneNexInfoDirPath))
            {
                try
                {
                    Utilities.DeleteDirectoryWithNotifications(strTalneNexInfoDirPath, DeleteFileMode.DeleteFileIfItIsPossible);
                }
                catch (Exception exc)
                {
                    strReturnMsg = Utilities.GetExceptionMsg(exc);
                    return false;
                }
            }

            return true;
        }

        private bool DeleteTalneNexRegistrySettings(ref string strReturnMsg)
        {
            strReturnMsg = "";
            // Both the result and the message come from GalvatecIO.
            return GalvatecIO.DeleteTalneNexRegKeyInCurrentUserSoftware(ref strReturnMsg);
        }

        /// <summary>
        /// Deletes the product's Start-menu folder, then deletes its parent folder only if nothing
        /// else (no subfolder or file) is left in it. Always returns true. Exceptions from the
        /// deletions are not caught here; they reach the catch in UninstallTalneNex.
        /// </summary>
        private bool DeleteProductDirectoryFromStartMenu(string strStartMenuProductDirPath)
        {
            if (!Directory.Exists(strStartMenuProductDirPath))
            {
                return true;
            }

            var productDirectory = new DirectoryInfo(strStartMenuProductDirPath);
            Utilities.DeleteDirectoryWithNotifications(productDirectory.FullName, DeleteFileMode.DeleteFileIfItIsPossible);

            if (!productDirectory.Parent.Exists)
            {
                return true;
            }

            //delete product folder only if there are no other subfolders or files
            var subDirectories = productDirectory.Parent.GetDirectories();
            if (subDirectories != null && subDirectories.Length > 0)
            {
                return true;
            }
            var subFiles = productDirectory.Parent.GetFiles();
            if (subFiles != null && subFiles.Length > 0)
            {
                return true;
            }
            Utilities.DeleteDirectoryWithNotifications(productDirectory.Parent.FullName, DeleteFileMode.DeleteFileIfItIsPossible);

            return true;
        }

        /// <summary>
        /// Tries two Start-menu locations: the LordaLio folder with the product name, and the ITW
        /// folder with the display name. For example, the first is the all-users Start menu +
        /// \Programs\ + LordaLioDirectoryName + \ + strProductName. A false result from either
        /// location marks the whole call as failed, but both are always tried.
        /// </summary>
        private bool DeleteTalneNexShortcutsFromStartMenu(string strProductName, string strProductDisplayName,
          ref string strReturnMsg)
        {
            strReturnMsg = "";
            var bOk = true;

            var strStartMenuProductDirPath = GalvatecIO.GetAllUsersStartMenu(true) + @"\Programs\" + ProductManager.Instance.LordaLioDirectoryName +
              @"\" + strProductName;

            if (!DeleteProductDirectoryFromStartMenu(strStartMenuProductDirPath))
            {
                bOk = false;
            }

            strStartMenuProductDirPath = GalvatecIO.GetAllUsersStartMenu(true) + @"\Programs\" + ProductManager.Instance.ITWDirectoryName +
              @"\" + strProductDisplayName;

            if (!DeleteProductDirectoryFromStartMenu(strStartMenuProductDirPath))
            {
                bOk = false;
            }

            return bOk;
        }

        /// <summary>
        /// The shortcut path is the all-users desktop + \ + the passed name + ".lnk". A missing
        /// file counts as success.
        /// </summary>
        private bool DeleteTalneNexShorcutFromDesktop(string strProductDisplayName, ref string strReturnMsg)
        {
            strReturnMsg = "";
            var strShortcutFullName = GalvatecIO.GetAllUsersDesktop(true) + @"\" +
              strProductDisplayName + ".lnk";
            if (!File.Exists(strShortcutFullName))
            {
                return true;
            }
            File.Delete(strShortcutFullName);
            return true;
        }

        /// <summary>
        /// Desktop removal runs once with the product name and once with the display name. A failed
        /// step clears bOk but does not stop the later steps. Each callee resets strReturnMsg, so
        /// only the last step's text remains.
        /// </summary>
        private bool DeleteTalneNexShortcuts(string strProductName, string strProductDisplayName,
          ref string strReturnMsg)
        {
            strReturnMsg = "";
            var bOk = true;

            if (!DeleteTalneNexShortcutsFromStartMenu(strProductName, strProductDisplayName, ref strReturnMsg))
            {
                bOk = false;
            }

            if (!DeleteTalneNexShorcutFromDesktop(strProductName, ref strReturnMsg))
            {
                bOk = false;
            }

            if (!DeleteTalneNexShorcutFromDesktop(strProductDisplayName, ref strReturnMsg))
            {
                bOk = false;
            }

            return bOk;
        }

        /// <summary>
        /// Deletes the notifier and AlroLix link files when they exist. The helper ignores this
        /// method's result.
        /// </summary>
        private bool DeleteRelatedAppsShortcuts()
        {
            if (File.Exists(PVsNotificationManager.Instance.CYNEZAProductsNotifierLinkFilePath))
            {
                File.Delete(PVsNotificationManager.Instance.CYNEZAProductsNotifierLinkFilePath);
            }
            if (File.Exists(PVsNotificationManager.Instance.AlroLixLinkFilePath))
            {
                File.Delete(PVsNotificationManager.Instance.AlroLixLinkFilePath);
            }
            return true;
        }

        /// <summary>
        /// Serializes the operation into %TEMP%\lordaLio\&lt;talneNex product
        /// name&gt;\&lt;operation XML name&gt;, then starts the MibeZa executable next to this
        /// program with the quoted file path as its only argument and waits for it to exit. Returns
        /// true only for exit code 0. A null operation, a failed serialization, a missing file or a
        /// missing executable each return false before any process starts, and so does an exception
        /// while starting the process.
        /// </summary>
        public bool RunRegistryOperation(RegistryOperation regOperation)
        {
            if (regOperation == null)
            {
                return false;
            }

            // first serialize the registry operation to run
            var strTempPath = Path.GetTempPath() + @"lordaLio\" + ProductManager.Instance.TalneNexProductName;
            if (!Directory.Exists(strTempPath))
            {
                Directory.CreateDirectory(strTempPath);
                Thread.Sleep(10);
            }

            var strRegistryOperationFilePath = strTempPath + "\\" + RegistryManager.Instance.RegistryOperationXmlFileName;

            if (!RegistryOperation.SerializeRegistryOperation(regOperation, strRegistryOperationFilePath))
            {
                return false;
            }

            if (!File.Exists(strRegistryOperationFilePath))
            {
                return false;
            }

            // now run the registry manager
            var strRegistryManagerExeFileDir = Application.StartupPath;
            if (!Directory.Exists(strRegistryManagerExeFileDir))
            {
                return false;
            }

            var strRegistryManagerPath = strRegistryManagerExeFileDir + "\\" + RegistryManager.Instance.MibeZaFileName;

            if (!File.Exists(strRegistryManagerPath))
            {
                return false;
            }


            // The quotes keep a temp path that contains spaces as one argument.
            var strArguments = "\"" + strRegistryOperationFilePath + "\"";

            Process p = null;
            var iExitCode = -1;
            try
            {
                p = new Process();
                var psi = new ProcessStartInfo(strRegistryManagerPath, strArguments);
                p.StartInfo = psi;
                p.Start();
                p.WaitForExit();
                iExitCode = p.ExitCode;
            }
            catch (Exception exc)
            {
                var msg = exc.Message;
                return false;
            }
            finally
            {
                // Releases the process handle whether the run succeeded or threw.
                p?.Close();
            }

            return iExitCode == 0 ? true : false;
        }

        /// <summary>
        /// Deletes the product's key under the Uninstall key from the local machine. The registry
        /// view is x64 when ProcessPlatform.Is64Bit reports true and Win32 otherwise. The deletion
        /// goes through RunRegistryOperation, so it succeeds only when that executable exits with
        /// 0.
        /// </summary>
        private bool UnregisterTalneNexFromProgramAndFeatures(string strProductName, ref string strReturnMsg)
        {
            strReturnMsg = "";
            var platform = RegistryPlatform.Win32;
            if (ProcessPlatform.Is64Bit())
            {
                platform = RegistryPlatform.x64;
            }
            var regKeyData = new RegistrySubKeyData(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\",
              strProductName, platform);

            var regOperation = new RegistryOperation(RegistryOperationOption.DeleteKeyFromLocalMachine, regKeyData);

            if (!RunRegistryOperation(regOperation))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The order of the steps matters. When other products are installed, the method returns
        /// true at once with that note, and nothing is killed or deleted. Otherwise any later step
        /// that returns false stops the run, and the steps already done stay done.
        /// </summary>
        private bool UninstallTalneNex_Helper(ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (IsThereAnyProductExceptTalneNexEvenInstalled(ref strReturnMsg))
            {
                return true; //there is a company product installed so do not continue uninstalling italneNex
            }

            //kill cad products notifier if it is running
            ProcessesManager.Instance.KillProcessesRunning(ProductManager.Instance.AlroLixProductName);

            // 2 - delete ProductInfo folder            
            if (!DeleteTalneNexDirectories(ref strReturnMsg))
            {
                return false;
            }

            // 3 - delete ProductInfo in current user Software
            if (!DeleteTalneNexRegistrySettings(ref strReturnMsg))
            {
                return false;
            }

            // 4 - delete talneNex start menu folder
            if (!DeleteTalneNexShortcuts(ProductManager.Instance.TalneNexProductName,
              ProductManager.Instance.ITWUpdaterDisplayName, ref strReturnMsg))
            {
                return false;
            }

            // This second pass uses the same product name with the talneNex display name, so the
            // desktop shortcut named after the product is tried in both passes.
            if (!DeleteTalneNexShortcuts(ProductManager.Instance.TalneNexProductName,
              ProductManager.Instance.TalneNexProductDisplayName, ref strReturnMsg))
            {
                return false;
            }

            // 5 - delete garviNix_License_Registrator folder 
            if (!LicenseRegistrationManager.Instance.RemoveGarviNixLicenseRegistratorDirFromStartMenu(ref strReturnMsg))
            {
                return false;
            }

            //6 - delete shortcuts related to apps
            DeleteRelatedAppsShortcuts();


            // 6 - unregister this product from programs and files (i.e remove talnenex from Software\Microsoft\Windows\CurrentVersion\Uninstall\)
            if (!UnregisterTalneNexFromProgramAndFeatures(ProductManager.Instance.TalneNexProductName, ref strReturnMsg))
            {
                return false;
            }

            //create an scheduled task to remove the temporary directory of the exe of talneNexInstallation in the temporay folder of the OS
            var strSubject = "Remove talneNex Temporal Directory";
            // The scheduled task's result is not checked, and true is still returned. Any text it
            // leaves in strReturnMsg is shown by Main as information. Paths whose upper-cased form
            // contains "GALVATEC-DEV10" get no task.
            var strDirPath = GetParentDirPathOfExeFile;
            if (!strDirPath.ToUpper(CultureInfo.InvariantCulture).Contains("GALVATEC-DEV10"))
            {
                Utilities.CreateScheduleTaskToRemoveDirectory(strDirPath, strSubject, 2, ref strReturnMsg);
            }

            return true;
        }

        #endregion //Methods


        #region Methods

        /// <summary>
        /// Public entry point. Any exception from a step becomes false, with the exception's
        /// message in strReturnMsg.
        /// </summary>
        public bool UninstallTalneNex(ref string strReturnMsg)
        {
            strReturnMsg = "";

            try
            {
                if (!UninstallTalneNex_Helper(ref strReturnMsg))
                {
                    return false;
                }
                return true;
            }
            catch (Exception exc)
            {
                strReturnMsg = Utilities.GetExceptionMsg(exc);
                return false;
            }
        }

        #endregion //Methods
    }
}
