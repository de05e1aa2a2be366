/*
 * Starts a WPF notifier either as its own program or as a component driven by another process.
 * Standalone, Main prepares assemblies and translation, stores the command-line arguments on the
 * shared notifications-manager singleton, and calls Run, whose OnStartup path decides whether to
 * start notifications. A hosting process instead calls RunAsPartOfCallerProcess, which sets the
 * same singleton's caller-process flag and starts the manager with a settings file path. Both
 * paths need an internet connection before the manager starts.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using lordaLio;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Diagnostics;

namespace alroLix
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        #region Methods

        #region Main

        /// <summary>
        /// Entry point for the application
        /// </summary>
        [STAThread]
        static void Main(string[] arStrArgs)
        {
            // Called before App is even constructed, so it runs ahead of all other startup work.
            GalvatecResolver.ResolveAssemblies();

            App app = new App();
            app.InitializeComponent();

            App.InitializeTranslation();

            // Arguments must be on the singleton before Run, because OnStartup reaches StartApp,
            // which reads AreThereAppArguments.
            GarviNixPVsNotificationsManager.Instance.AppArguments = arStrArgs;
            
            app.Run();
        }

        #endregion //Main

        #region InitializeTranslation

        private static void InitializeTranslation()
        {
            // Falls back to "en" when the current culture is null or yields an empty name; a
            // culture such as de-DE gives "de".
            string strCultureIsoLangName = "";

            if (CultureInfo.CurrentCulture != null)
            {
                strCultureIsoLangName = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            }

            if (string.IsNullOrEmpty(strCultureIsoLangName))
            {
                strCultureIsoLangName = "en";
            }

            galvatecApplication hsbApp = new galvatecApplication();

            try
            {
                hsbApp.Initialize(zenraVio.Applications.ProductManager.Instance.AlroLixProductName,
                    "GarviNixPVsNM", strCultureIsoLangName, true);
            }
            catch (Exception e)
            {
                // The failure is only shown in a message box and not rethrown, so startup
                // continues.
                MessageBox.Show(zenraVio.Utilities.GetExceptionMsg(e));
            }
        }

        #endregion //InitializeTranslation

        #region StartApp

        private void StartApp()
        {
            // If the Notifier is running as part of the caller process and no parameters where passed do nothing
            if (GarviNixPVsNotificationsManager.Instance.RunningAsPartOfCallerProcess && !GarviNixPVsNotificationsManager.Instance.AreThereAppArguments)
            {
                return;
            }

            // Without a connection the app shuts down and the manager is never started.
            if (!InternetConnectedState.IsConnected(true, false))
            {
                Application.Current.Shutdown();

                return;
            }

            GarviNixPVsNotificationsManager.Instance.StartNotificationManager();
        }

        #endregion //StartApp

        #region OnStartup

        protected override void OnStartup(StartupEventArgs e)
        {
            // StartApp, including any Shutdown it requests, runs before the base class raises
            // Startup.
            StartApp();

            base.OnStartup(e);
        }

        #endregion //OnStartup

        #region RunAsPartOfCallerProcess

        public bool RunAsPartOfCallerProcess(string strPVsNotificationSettingsSerializedXmlFilePath, ref string strReturnMsg)
        {
            // Stays empty on success; each failure below sets a translated message and returns
            // false.
            strReturnMsg = "";

            // Main is not used on this path, so translation is set up here.
            App.InitializeTranslation();

            // Set before the checks below, so it remains true even when they fail.
            GarviNixPVsNotificationsManager.Instance.RunningAsPartOfCallerProcess = true;

            if (!File.Exists(strPVsNotificationSettingsSerializedXmlFilePath))
            {
                strReturnMsg = string.Format(
                    zenraVio.Translator.TM("|The '{0}' Product Versions Settings File does not exist.|"),
                    strPVsNotificationSettingsSerializedXmlFilePath);

                return false;
            }

            if (!InternetConnectedState.IsConnected(true, false))
            {
                strReturnMsg = zenraVio.Translator.TM("|There is No Internet Connection.|");

                return false;
            }

            bool blnRanSuccesfully = GarviNixPVsNotificationsManager.Instance.StartNotificationManager(strPVsNotificationSettingsSerializedXmlFilePath);

            if (!blnRanSuccesfully)
            {
                strReturnMsg = string.Format(zenraVio.Translator.TM("|There was an error running the '{0}' Application.|"), zenraVio.Applications.ProductManager.Instance.AlroLixDisplayName);
            }            

            return blnRanSuccesfully;
        }

        #endregion //RunAsPartOfCallerProcess

        #endregion //Methods
    }
}
