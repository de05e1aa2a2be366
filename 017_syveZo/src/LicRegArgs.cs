/*
 * Reads the program's command-line arguments into one cached LicRegArgs and provides three
 * singletons used around it. ProcessNotifier shows a modal progress window on a caller's thread
 * and closes it through its Dispatcher when TriggerProcessRunningFinished is raised.
 * SettingsManager finds the executing assembly's directory and sets up translation, either from a
 * "Lang" folder beside it or from the map translator. UpdateManager compares the running version
 * with the newest download location for the license found in a fingerprint file. If the server
 * version is higher, it downloads a zip, marks the current files with ".del" and unzips the zip
 * into the parent directory.
 */
using syveZo.UI;
using lordaLio.Applications;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Licensing;
using zenraVio.Settings;
using System;
using System.Linq;

namespace syveZo
{
    #region Classes

    #region class LicRegArgs
    public class LicRegArgs : AppArguments
    {
        #region Variables

        private bool m_bProductAndVersionSelectedWereSelectedByCustomer;

        /// <summary>
        /// Cache shared by every caller of GetLicRegArgs; the static constructor fills it the first
        /// time the type is used.
        /// </summary>
        private static LicRegArgs m_LicRegArgs;

        /// <summary>
        /// Empty by default, so both display-name-and-version properties leave the version part out
        /// until ProductVersion is set.
        /// </summary>
        private string m_strProductVersion = "";

        #endregion


        #region Properties. Getters

        public string ProductName
        {
            get { return productName; }
        }

        public string ProductDisplayName
        {
            get { return productDisplayName; }

            set { productDisplayName = value; }
        }

        public string ProductDisplayNameAndVersion
        {
            get
            {
                // Example: display name "Tool" and version "5" give "Tool 5"; with an empty
                // version only "Tool" is returned.
                string strProductDisplayNameAndVersion = productDisplayName;
                if (!String.IsNullOrEmpty(m_strProductVersion))
                    strProductDisplayNameAndVersion += " " + m_strProductVersion;
                return strProductDisplayNameAndVersion;
            }
        }

        public string ProductDisplayNameAndVersionWithTitles
        {
            get
            {
                // Both titles go through Translator.TM, so the text follows the active language;
                // the dash and version title are added only when a version is set.
                string strProductDisplayNameAndVersionWithTitles = Translator.TM("|Product|: ") + productDisplayName;
                if (!String.IsNullOrEmpty(m_strProductVersion))
                    strProductDisplayNameAndVersionWithTitles += " - " + Translator.TM("|Version|: ") + m_strProductVersion;
                return strProductDisplayNameAndVersionWithTitles;
            }
        }

        public string ProductVersionInstallationDirPath
        {
            get { return productVersionInstallationDirPath; }
        }

        public string FingerprintDirPath
        {
            get
            {
                // Falls back to the installation directory when no separate fingerprint directory
                // was supplied, null and empty alike.
                if (!String.IsNullOrEmpty(fingerprintDirPath))
                    return fingerprintDirPath;

                return productVersionInstallationDirPath;
            }
        }

        public string ProductVersion
        {
            get { return m_strProductVersion; }
            set { m_strProductVersion = value; }
        }

        /// <summary>
        /// True if the LicenseRegistrator is called using a specific product.
        /// </summary>
        public bool LoadSpecificProduct
        {
            // Depends only on the raw argument count, not on what the parsed values are.
            get { return UsedToLoadSpecificProduct(); }
        }

        public bool IsProcessControlledByCaller
        {
            get { return isProcessControlledByCaller; }
            set { isProcessControlledByCaller = value; }
        }

        public bool ShowStartDialog
        {
            get { return showStartDialog; }
            set { showStartDialog = value; }
        }

        public string TwoLetterISOLanguageName
        {
            get { return twoLetterISOLanguageName; }
            set { twoLetterISOLanguageName = value; }
        }
        #endregion


        public bool ProductAndVersionSelectedWereSelectedByCustomer
        {
            get { return m_bProductAndVersionSelectedWereSelectedByCustomer; }
            set { m_bProductAndVersionSelectedWereSelectedByCustomer = value; }
        }

        #region Constructors

        public LicRegArgs()
        {
        }

        public LicRegArgs(string strProductName, string strProductVersionInstallationDirPath)
        {
            this.productName = strProductName;
            this.productVersionInstallationDirPath = strProductVersionInstallationDirPath;
        }

        public LicRegArgs(string strProductName, string strProductVersionInstallationDirPath, string strProductDisplayName,
            bool bIsProcessControlledByCaller,
            bool bShowStartDialog,
            string strTwoLetterISOLanguageName)
            : this(strProductName, strProductVersionInstallationDirPath)
        {
            this.productDisplayName = strProductDisplayName;
            this.isProcessControlledByCaller = bIsProcessControlledByCaller;
            this.showStartDialog = bShowStartDialog;
            this.twoLetterISOLanguageName = strTwoLetterISOLanguageName;
        }

        /// <summary>
        /// Runs before the first use of the type, so the arguments are parsed once, before any
        /// instance or static member is touched.
        /// </summary>
        static LicRegArgs() { LoadLicRegArgs(); }

        #endregion


        #region Private Methods

        /// <summary>
        /// Returns true if the LicenseRegistrator is being used to manage the license of a specific product.
        /// </summary>
        private bool UsedToLoadSpecificProduct()
        {
            // Element 0 is the executable path, so more than two elements means at least a product
            // name and a second argument: exe plus name (2) gives false, exe plus name plus
            // directory (3) gives true.
            var args = Environment.GetCommandLineArgs();
            if (args == null)
                return false;
            if (args.Count() <= 2)
                return false;
            return true;
        }

        /// <summary>
        /// Positional fallback: args[1] product name, args[2] installation directory, args[3]
        /// display name, args[4] and args[5] the two flags, args[6] language; any missing trailing
        /// argument keeps its default.
        /// </summary>
        private static LicRegArgs GetLicRegArgs_Old()
        {
            if (m_LicRegArgs != null)
                return m_LicRegArgs;

            var args = Environment.GetCommandLineArgs();
            // With only the executable path there is no product name, so null is returned.
            if (args == null || args.Count() <= 1)
                return null;

            var strProductName = args[1];

            var strProductVersionInstallationDirPath = "";
            // A directory argument is kept only if that directory exists; otherwise the
            // installation path stays empty.
            if (args.Count() >= 3 && System.IO.Directory.Exists(args[2]))
                strProductVersionInstallationDirPath = args[2];

            var strProductDisplayName = "";
            if (args.Count() >= 4)
                strProductDisplayName = args[3];

            bool bIsProcessControlledByCaller = false;
            if (args.Count() >= 5)
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case; any other text
                // throws and the flag falls back to false.
                try { bIsProcessControlledByCaller = Convert.ToBoolean(args[4]); }
                catch (Exception) { bIsProcessControlledByCaller = false; }
            }
            bool bShowStartDialog = false;
            if (args.Count() >= 6)
            {
                try { bShowStartDialog = Convert.ToBoolean(args[5]); }
                catch (Exception) { bShowStartDialog = false; }
            }

            string strTwoLetterISOLanguageName = "";
            if (args.Count() >= 7)
                strTwoLetterISOLanguageName = args[6];

            return new LicRegArgs(strProductName, strProductVersionInstallationDirPath, strProductDisplayName,
                bIsProcessControlledByCaller, bShowStartDialog, strTwoLetterISOLanguageName);
        }

        /// <summary>
        /// Named-argument form: parses onto a fresh instance and treats an empty ProductName
        /// afterwards as "nothing recognised", returning null so the positional form is tried.
        /// </summary>
        private static LicRegArgs GetLicRegArgs_New()
        {
            var args = Environment.GetCommandLineArgs();
            var licRegArgs = new LicRegArgs();
            if (args != null && args.Length > 0)
                Parser.ParseArgumentsWithUsage(args, licRegArgs);
            if (String.IsNullOrEmpty(licRegArgs.ProductName))
                return null;
            return licRegArgs;
        }

        /// <summary>
        /// The result is cached only when one of the two parsers succeeds; if both return null, the
        /// field stays null and each later call parses again.
        /// </summary>
        public static LicRegArgs GetLicRegArgs()
        {
            if (m_LicRegArgs != null)
                return m_LicRegArgs;

            m_LicRegArgs = GetLicRegArgs_New();
            if (m_LicRegArgs == null)
                m_LicRegArgs = GetLicRegArgs_Old();

            return m_LicRegArgs;
        }

        private static void LoadLicRegArgs()
        {
            GetLicRegArgs();
        }

        #endregion
    }
    #endregion


    #region class ProcessNotifier
    /// <summary>
    /// Singleton that shows a progress window and closes it when notified;
    /// StartingAppDlgHasBeenShown lets another thread wait until the window is being shown.
    /// </summary>
    public class ProcessNotifier
    {
        #region Variables

        private static ProcessNotifier m_Instance;
        private selneLix.Process.WndProcessRunning m_WndProcessRunning = null;
        private bool m_bStartingAppDlgHasBeenShown = false;

        private delegate void NotifyProcessRunningFinishedEventHandler(object sender, EventArgs args);
        /// <summary>
        /// Holds the close handler between ShowProcessRunning and TriggerProcessRunningFinished;
        /// cleared after each trigger.
        /// </summary>
        private event NotifyProcessRunningFinishedEventHandler NotifyProcessRunningFinished;

        #endregion


        #region Properties. Getters

        public bool StartingAppDlgHasBeenShown { get { return m_bStartingAppDlgHasBeenShown; } }

        public static ProcessNotifier Instance { get { return m_Instance; } }
        #endregion


        #region Constructors
        private ProcessNotifier() { }
        static ProcessNotifier()
        {
            m_Instance = new ProcessNotifier();
        }
        #endregion


        #region Methods

        private void CloseWndProcessRunning(object sender, EventArgs args)
        {
            // The trigger comes from another thread than the one that owns the window, so Close is
            // posted to the window's Dispatcher rather than called directly.
            m_WndProcessRunning.Dispatcher.BeginInvoke(new Action(() => m_WndProcessRunning.Close()));
        }

        public void ShowProcessRunning(string strMsg)
        {
            var cursor = System.Windows.Input.Mouse.OverrideCursor;
            if (String.IsNullOrEmpty(strMsg)) strMsg = Translator.TM("|A process is running.|");
            // Uses the images folder beside the assembly when it exists; otherwise an empty path
            // is passed to the window.
            var strImageDirectory = SettingsManager.Instance.CurrentDllDirPath + @"\" + CDownloadLocationManager.Instance.ImagesDirectoryName;
            if (!System.IO.Directory.Exists(strImageDirectory))
                strImageDirectory = "";
            m_WndProcessRunning = new selneLix.Process.WndProcessRunning(LicenseRegistrationManager.Instance.GarviNixLicenseRegistrationProcessName, strMsg,
                strImageDirectory, "");

            // Progress runs from 0 to 20 in steps of 1.
            m_WndProcessRunning.Minimun = 0;
            m_WndProcessRunning.StepToUpdateProcessProgress = 1;
            m_WndProcessRunning.Maximum = 20;

            NotifyProcessRunningFinished += CloseWndProcessRunning;

            // Set before ShowDialog because ShowDialog blocks this thread until the window closes;
            // a waiting thread polls this flag to learn that showing has started.
            m_bStartingAppDlgHasBeenShown = true;

            m_WndProcessRunning.ShowDialog();
        }

        /// <summary>
        /// Raises the close handler, then drops all subscribers so a later ShowProcessRunning
        /// starts with only its own handler.
        /// </summary>
        public void TriggerProcessRunningFinished()
        {
            try
            {
                if (NotifyProcessRunningFinished != null)
                    NotifyProcessRunningFinished(null, new EventArgs());
                NotifyProcessRunningFinished = null;
            }
            finally
            {
                // In finally so the cursor and flag are reset even if the close handler throws.
                System.Windows.Input.Mouse.OverrideCursor = null;

                m_bStartingAppDlgHasBeenShown = false;
            }
        }

        public void ShowStartingApp()
        {
            // Fills the application's display name into a translated "please wait" text and blocks
            // in ShowProcessRunning until the window is closed.
            var strMsg = String.Format(Translator.TM("|The '{0}' Application is collecting information to display. Please wait.|"),
               LicenseRegistrationManager.Instance.GarviNixLicenseRegistratorDisplayName);
            ShowProcessRunning(strMsg);
        }
        #endregion
    }
    #endregion


    #region class SettingsManager
    /// <summary>
    /// Singleton for the assembly location, the translation setup and the chosen two-letter
    /// language code.
    /// </summary>
    public class SettingsManager
    {
        #region Variables

        private string m_strLangDirName = "Lang";
        private string m_strTwoLetterISOLanguageName = "";

        private string m_strAcadHelpHttpLink = "https://support.example/knowledgebase/articles/954616-license-registrator-2017-video";

        private string m_strRevitHelpHttpLink = "https://support.example/knowledgebase/articles/1849627-license-registrator";

        private static SettingsManager m_Instance;
        #endregion


        #region Properties. Getters

        public string CurrentFilePath
        {
            get
            {
                // Location of the executing assembly, or "" when none is returned.
                System.Reflection.Assembly currentAsm = System.Reflection.Assembly.GetExecutingAssembly();
                if (currentAsm == null)
                    return "";
                return currentAsm.Location;
            }
        }

        public string CurrentDllDirPath
        {
            get
            {
                string strCurrentFilePath = CurrentFilePath;
                // An empty or non-existent location yields "", so paths built from this begin with
                // a bare backslash.
                if (!System.IO.File.Exists(strCurrentFilePath))
                    return "";

                System.IO.FileInfo fileInfo = new System.IO.FileInfo(strCurrentFilePath);
                return fileInfo.Directory.FullName;
            }
        }

        /// <summary>
        /// The "Lang" folder beside the assembly; its existence decides which translation engine is
        /// used.
        /// </summary>
        private string InternalLangDirPath { get { return CurrentDllDirPath + @"\" + m_strLangDirName; } }

        public string TwoLetterISOLanguageName { get { return m_strTwoLetterISOLanguageName; } set { m_strTwoLetterISOLanguageName = value; } }

        public string AcadHelpHttpLink { get { return m_strAcadHelpHttpLink; } }

        public string RevitHelpHttpLink { get { return m_strRevitHelpHttpLink; } }

        public static SettingsManager Instance { get { return m_Instance; } }
        #endregion


        #region Constructors
        private SettingsManager() { }
        static SettingsManager()
        {
            m_Instance = new SettingsManager();
        }
        #endregion


        #region private methods
        private bool IsLangDirectoryNextToThisApp()
        {
            if (!System.IO.Directory.Exists(InternalLangDirPath))
                return false;
            return true;
        }

        /// <summary>
        /// Order: current culture; if that is empty, the product's language from the product files
        /// when no customer product XML files exist, else the language of the installed customer
        /// product's major sub-version; "en" if everything is empty.
        /// </summary>
        private string GetTwoLetterISOLanguageName()
        {
            var strTwoLetterISOLanguageName = "";
            if (System.Globalization.CultureInfo.CurrentCulture != null)
                strTwoLetterISOLanguageName = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            if (String.IsNullOrEmpty(strTwoLetterISOLanguageName))
            {
                if (!ProductManager.Instance.ExistCustomerProductsXmlFiles())
                    strTwoLetterISOLanguageName = zenraVio.GalvatecIO.GetProductLang(ProductManager.Instance.TalneNexProductName);
                else
                {
                    CustomerProduct talneNexCP = null;
                    if (CustomerProduct.GetCustomerProductsInstalled.ContainsKey(ProductManager.Instance.TalneNexProductName))
                        talneNexCP = (CustomerProduct)CustomerProduct.GetCustomerProductsInstalled[ProductManager.Instance.TalneNexProductName];
                    if (talneNexCP != null)
                    {
                        var cPSubVersion = CustomerProduct.GetMajorCPSubVer(talneNexCP);
                        if (cPSubVersion != null)
                            strTwoLetterISOLanguageName = cPSubVersion.TwoLetterISOLanguageName;
                    }
                }
            }

            if (String.IsNullOrEmpty(strTwoLetterISOLanguageName))
                strTwoLetterISOLanguageName = "en";

            return strTwoLetterISOLanguageName;
        }

        /// <summary>
        /// Fills an empty language code by the lookup above before setting it, and the ref
        /// parameter hands that code back to the caller.
        /// </summary>
        private void LoadLanguageForTranslation(ref string strTwoLetterISOLanguageName)
        {
            // Load Language
            var strLangDirPath = InternalLangDirPath;
            var strAppName = ProductManager.Instance.TalneNexProductName;

            if (String.IsNullOrEmpty(strTwoLetterISOLanguageName))
                strTwoLetterISOLanguageName = GetTwoLetterISOLanguageName();

            zenraVio.Galvatec_Translater.SetLanguage(strLangDirPath, strAppName, strTwoLetterISOLanguageName);
        }
        #endregion


        /// <summary>
        /// File-based translation is used only when the Lang folder exists and the map translator
        /// was not requested; otherwise the map translator becomes the engine.
        /// </summary>
        public void InitializeTranslationEngine(string strTwoLetterISOLanguageName, bool bUseMapTranslator)
        {
            if (IsLangDirectoryNextToThisApp() && !bUseMapTranslator)
            {
                TranslatorForSupportTool.Instance.InitializeTranslator();

                LoadLanguageForTranslation(ref strTwoLetterISOLanguageName);
            }
            else
            {
                Translator.TranslatorEngine = lordaLio.Applications.Localisation.MapTranslator.Instance;
                lordaLio.Applications.Localisation.MapTranslator.Instance.SetCulture(strTwoLetterISOLanguageName);
                // The language code is replaced by the culture the map translator actually settled
                // on, so the stored code matches the active engine.
                if (lordaLio.Applications.Localisation.MapTranslator.Instance.Culture != null)
                    strTwoLetterISOLanguageName = lordaLio.Applications.Localisation.MapTranslator.Instance.Culture.TwoLetterISOLanguageName;
            }

            // Stores the final code, which may differ from the one passed in.
            TwoLetterISOLanguageName = strTwoLetterISOLanguageName;
        }

        public void InitializeTranslationEngine()
        {
            var strTwoLetterISOLanguageName = "";
            // Always passes a non-empty code ("en" at worst), so the product-based lookup in
            // GetTwoLetterISOLanguageName is not reached through this overload.
            if (System.Globalization.CultureInfo.CurrentCulture != null &&
                !String.IsNullOrEmpty(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName))
                strTwoLetterISOLanguageName = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            if (String.IsNullOrEmpty(strTwoLetterISOLanguageName))
                strTwoLetterISOLanguageName = "en";

            InitializeTranslationEngine(strTwoLetterISOLanguageName, false);
        }

        public bool IsTalneNexNextToThisApp()
        {
            // Looks for "<TalneNex product name>.exe" in the assembly's directory.
            return Utilities.IsFilePresentInDir(ProductManager.Instance.TalneNexProductName + ".exe", CurrentDllDirPath);
        }
    }
    #endregion


    #region class UpdateManager
    /// <summary>
    /// Singleton that checks for a newer build of the application and installs it over the current
    /// directory.
    /// </summary>
    public class UpdateManager
    {
        #region Variables

        private static UpdateManager m_Instance;
        #endregion


        #region Properties. Getters
        public static UpdateManager Instance { get { return m_Instance; } }
        #endregion


        #region Constructors
        private UpdateManager() { }
        static UpdateManager()
        {
            m_Instance = new UpdateManager();
        }
        #endregion


        #region Private Methods
        private ProductVersion GetCurrentProductVersion()
        {
            // Parses the WinForms product version string into a ProductVersion for the comparison
            // below.
            return ProductVersion.GetProdVerFromAssemblyVer(System.Windows.Forms.Application.ProductVersion);
        }

        /// <summary>
        /// Returns false with a message only when the download throws; a null location also returns
        /// false. The zip path is set before any network check.
        /// </summary>
        private bool DownloadGarviNixLicenseRegistrator(CDownloadLocation dl,
            ref string strGarviNixLicenseRegistratorDownloadedZipFilePath,
            ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (dl == null)
                return false;

            var wc = new System.Net.WebClient();
            // The proxy is applied only when Proxy.ProxyEnable is set; the credentials come from
            // Build.
            if (Proxy.ProxyEnable)
                wc.Proxy = Proxy.GetProxy();
            wc.Credentials = new System.Net.NetworkCredential(Build.getName(), Build.getBuild());
            // create Temp dir
            if (!System.IO.Directory.Exists(ProductManager.Instance.GarviNixTempGarviNixLicenseRegistratorDirPath))
                System.IO.Directory.CreateDirectory(ProductManager.Instance.GarviNixTempGarviNixLicenseRegistratorDirPath);
            strGarviNixLicenseRegistratorDownloadedZipFilePath = ProductManager.Instance.GarviNixTempGarviNixLicenseRegistratorDirPath + @"\" +
                ProductManager.Instance.GarviNixLicenseRegistratorZipFileName;
            // URL is built as HTTP root / internal path / location directory / zip name, joined
            // with "/".
            string strFile = CDownloadLocationManager.Instance.HsbHTTPRootPath + "/" +
                ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath + "/" +
                dl.DirectoryPath + "/" + ProductManager.Instance.GarviNixLicenseRegistratorZipFileName;
            var webpage = new WebPage(strFile);
            // When the remote file is not found, this returns true without downloading; the caller
            // then checks whether a zip file is present on disk.
            if (!webpage.Exists())
                return true;

            try
            {
                if (System.IO.File.Exists(strGarviNixLicenseRegistratorDownloadedZipFilePath))
                {
                    System.IO.File.Delete(strGarviNixLicenseRegistratorDownloadedZipFilePath);
                    // Any earlier zip is deleted first, with a 10 ms pause after the delete before
                    // DownloadFile writes the same path.
                    System.Threading.Thread.Sleep(10);
                }

                wc.DownloadFile(new Uri(strFile), strGarviNixLicenseRegistratorDownloadedZipFilePath);
            }
            catch (Exception e)
            {
                strReturnMsg = Utilities.GetExceptionMsg(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Both the zip and the target directory must exist. The current files are first given a
        /// ".del" extension, and then the zip is unzipped into the parent of the target directory.
        /// </summary>
        private bool AutoUpdate(string strCurrentDllDirPath, string strZipFilePath, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (!System.IO.File.Exists(strZipFilePath))
                return false;

            if (!System.IO.Directory.Exists(strCurrentDllDirPath))
                return false;

            if (!Utilities.AddExtensionToAllDirectoryFiles(strCurrentDllDirPath, ".del"))
                return false;

            var pInfo = new System.IO.DirectoryInfo(strCurrentDllDirPath);
            strReturnMsg = "";
            if (!zenraVio.Packing.ZipManager.Instance.UnzipFile(strZipFilePath, pInfo.Parent.FullName, ref strReturnMsg))
            {
                // Any message from the unzip call is replaced by a translated message naming the
                // zip file.
                strReturnMsg = String.Format(garviNix.Localisation.Localisation.Translate("|The '{0}' File failed to be unzipped.|"), strZipFilePath);
                return false;
            }
            return true;
        }
        #endregion


        #region Methods

        /// <summary>
        /// Downloads garviNixLicenseRegistrator.zip and deletes the previus installation and unzips the new one.
        /// </summary>
        public bool ReviewAndDownloadNewGarviNixLicenseRegistrator(string strCurrentDllDirPath,
            ref bool bRestartGarviNixLicenseRegistrator,
            ref string strReturnMsg)
        {
            // Outputs are reset first, so every early return reports "no restart"; false means the
            // check or update failed.
            bRestartGarviNixLicenseRegistrator = false;
            strReturnMsg = "";

            // Get the LicenseNumber from the Fingerprint file
            var licId = FpDllLink.GetLicenseIdFromFirstFingerprintFileFoundInParentDirectoriesOfCurrentDir();

            // The license id read from the fingerprint file selects the web product and its
            // permission, and the permission then selects the download location.
            WebProduct webpGarviNixLicenseRegistrator = ProductManager.Instance.GetWebProductByLicenseWithoutFingerprintsCheck(ProductManager.Instance.GarvinixLicenseRegistratorProductName, licId);
            if (webpGarviNixLicenseRegistrator == null)
                return false;

            SoftwarePermission sp = LicensesManager.Instance.GetSoftwarePermissionByLicenseId(licId, webpGarviNixLicenseRegistrator);

            CDownloadLocation downloadLocation = webpGarviNixLicenseRegistrator.GetMajorDownloadLocationBasedOnMoreBasicSoftwareVersionType(sp);
            if (downloadLocation == null)
                return false;

            var currentProductVersion = GetCurrentProductVersion();
            // Nothing is downloaded unless the location's version is greater: server 3.1 against
            // running 3.0 continues, 3.0 against 3.0 returns true with no restart.
            if (!ProductVersion.IsProductVersion1MajorToVersion2(downloadLocation.FullVersion, currentProductVersion))
                return true;

            // Download the new garviNixLicenseRegistrator.zip file
            var strNewGarviNixLicenseRegistratorDownloadedZipFilePath = "";
            // False from the download already carries its message in strReturnMsg.
            if (!DownloadGarviNixLicenseRegistrator(downloadLocation, ref strNewGarviNixLicenseRegistratorDownloadedZipFilePath, ref strReturnMsg))
                return false;
            if (!System.IO.File.Exists(strNewGarviNixLicenseRegistratorDownloadedZipFilePath))
            {
                strReturnMsg = String.Format(garviNix.Localisation.Localisation.Translate("The File '{0}' is not present."), strNewGarviNixLicenseRegistratorDownloadedZipFilePath);
                return false;
            }

            System.Threading.Thread.Sleep(10); // Wainting for File Operations are ok

            if (!AutoUpdate(strCurrentDllDirPath, strNewGarviNixLicenseRegistratorDownloadedZipFilePath, ref strReturnMsg))
                return false;

            // The files are replaced only at this point, so the caller is told to restart.
            bRestartGarviNixLicenseRegistrator = true;

            return true;
        }
        #endregion
    }
    #endregion
    #endregion;
}
