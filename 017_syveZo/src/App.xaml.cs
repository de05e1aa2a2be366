/*
 * Starts a WPF application around a license-registration tool. The constructor chooses the
 * translation language from LicRegArgs. It shows a "starting" notice on a separate STA thread and
 * waits until that notice is displayed. It checks the internet connection unless a start dialog
 * was requested, then calls Start. OnStartup then opens either WndStart or WndRegistration,
 * depending on the same kind of arguments.
 */
using syveZo.UI;
using priroTix;
using zenraVio;
using zenraVio.Licensing;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace syveZo
{
    public partial class App : System.Windows.Application
    {
        #region Private Methods
        private bool RestartThisApp()
        {
            // The relaunch target comes from the settings; if no file exists there, nothing is
            // restarted and false is returned.
            string strFilePath = SettingsManager.Instance.CurrentFilePath;
            if (!File.Exists(strFilePath))
                return false;
            // Environment.GetCommandLineArgs puts the program's own file name first, so that
            // element is joined into the passed parameter string too.
            string strParams = Utilities.GetStringTokensSeparatedBySeparatorFromStringArray(Environment.GetCommandLineArgs(), " ");
            Process process = new Process();
            ProcessStartInfo processStartInfo = new ProcessStartInfo(strFilePath, strParams);
            process.StartInfo = processStartInfo;
            process.Start();
            // Environment.Exit ends the current process right after the new one is started, so the
            // return below is only reached in the compiler's view.
            Environment.Exit(0);
            return true;
        }
        #endregion Private Methods

        #region Public Methods
        /// <summary>
        /// This function checks for a new version if requested and initializes the application.
        /// </summary>
        /// <param name="bCheckUpdate">Indicates whether a new version must be looked for.</param>
        public void Start(bool bCheckUpdate)
        {
            if (bCheckUpdate)
            {
                string strErr = "";
                // Leftover ".del" files in the DLL directory are removed before looking for a
                // newer registrator version.
                Utilities.DeleteFilesWithSpecificFileExtension(SettingsManager.Instance.CurrentDllDirPath, ".del", ref strErr);
                bool bNewVersion = false;
                strErr = "";
                UpdateManager.Instance.ReviewAndDownloadNewGarviNixLicenseRegistrator(SettingsManager.Instance.CurrentDllDirPath, ref bNewVersion, ref strErr);
                // When a new version was downloaded, this process is replaced by a fresh instance
                // via RestartThisApp.
                if (bNewVersion)
                    RestartThisApp();
            }
            // The fingerprint names are renamed only for the duration of Initialize; the finally
            // block resets them even if Initialize throws.
            LicenseRegistrationManager.Instance.ModifyFingerprintNamesInParentFolderIfAppRunFromUpdaterFolder(FingerprintRenamedMode.Rename);
            try
            {
                lordaLio.galvatecApplication app = new lordaLio.galvatecApplication();
                app.Initialize("syveZo", "HAR",
                    SettingsManager.Instance.TwoLetterISOLanguageName, true);
            }
            finally
            {
                LicenseRegistrationManager.Instance.ModifyFingerprintNamesInParentFolderIfAppRunFromUpdaterFolder(FingerprintRenamedMode.Reset);
            }
        }

        void ShowCheckingUpdate()
        {
            string msg = string.Format(Translator.TM(@"|The '{0}' Application is checking if there is a new version to update.|"),
                LicenseRegistrationManager.Instance.GarviNixLicenseRegistratorDisplayName);
            ProcessNotifier.Instance.ShowProcessRunning(msg);
        }

        private bool MustInternetConnectionBeChecked(LicRegArgs licRegArgs)
        {
            // A null argument set means the app was not launched by a caller, so the connection is
            // checked.
            if (licRegArgs == null)
            return true;
            // A caller asking for the start dialog skips the check, e.g. ShowStartDialog = true
            // gives false.
            if (licRegArgs.ShowStartDialog)
            return false;
            return true;
        }

        #endregion Public Methods

        #region Constructors
        public App()
        {
            try
            {
                LicRegArgs licRegArgs = LicRegArgs.GetLicRegArgs();
                // An empty language name is passed when there are no caller arguments, with
                // isProcessControlledByCaller left false.
                string m_TwoLetterISOLanguageName = "";
                bool isProcessControlledByCaller = false;
                if (licRegArgs != null)
                {
                    m_TwoLetterISOLanguageName = licRegArgs.TwoLetterISOLanguageName;                    
                    isProcessControlledByCaller = true;
                }
                SettingsManager.Instance.InitializeTranslationEngine(m_TwoLetterISOLanguageName, isProcessControlledByCaller);

                Thread tStartingAppMsg = new Thread(ProcessNotifier.Instance.ShowStartingApp);
                // The notice thread is set to STA because WPF windows require a single-threaded
                // apartment.
                tStartingAppMsg.SetApartmentState(ApartmentState.STA);
                tStartingAppMsg.Start();
                // The loop polls about every millisecond until the notifier reports the starting
                // dialog as shown, so later steps run only after it is visible.
                do
                {
                    Thread.Sleep(1);
                } while (!ProcessNotifier.Instance.StartingAppDlgHasBeenShown);

                // This stays false, so Start called from here skips the update check and any
                // restart.
                bool bCheckUpdate = false;

                if (MustInternetConnectionBeChecked(licRegArgs))
                    galvatecAppRegistrationManager.Instance.CheckInternetConnectionAndExitAppIfThereIsNoConnection(false);

                Start(bCheckUpdate);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Utilities.GetExceptionMsg(ex), System.Windows.Forms.Application.ProductName,
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                // Any startup failure is shown to the user and the application shuts down with
                // exit code 1.
                Shutdown(1);
            }
        }
        #endregion Constructors

        #region Event Management
        public void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs ex)
        {
            MessageBox.Show(string.Format(Translator.TM("|The '{0}' Application failed.|"),
                LicenseRegistrationManager.Instance.GarviNixLicenseRegistratorDisplayName) +
                "\n\n" + Utilities.GetExceptionMsg(ex.Exception), LicenseRegistrationManager.Instance.GarviNixLicenseRegistratorDisplayName,
                MessageBoxButton.OK);
            // Marking the exception handled keeps the dispatcher running after the message is
            // closed.
            ex.Handled = true;
        }
        #endregion Event Management

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            int errorCode = 0;
            LicRegArgs argsInstall = galvatecAppRegistrationManager.Instance.GetLicRegArgs(ref errorCode);
            // A nonzero error code from reading the arguments ends startup without opening any
            // window.
            if (errorCode != 0)
                return;

            galvatecAppRegistrationManager.Instance.InitializeDataBase();
            // Only non-null arguments with ShowStartDialog set get the modal start window; null
            // arguments fall through to the registration window.
            if (argsInstall != null && argsInstall.ShowStartDialog)
            {
                WndStart wndStart = new WndStart(argsInstall);
                wndStart.ShowDialog();
            }
            else
            {
                WndRegistration wndRegistration = new WndRegistration(argsInstall);
                wndRegistration.OpenDialog(false);
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
        }
    }
}
