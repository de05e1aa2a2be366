using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Microsoft.Win32;

using zenraVio.Text;
using zenraVio.Settings;
using zenraVio.WebServices;
using zenraVio.Packing;
using zenraVio.DataBase;
using zenraVio.Results;
using zenraVio.Shorcuts;
using zenraVio.Hardware;
using System.Globalization;
using System.Windows.Forms;
using zenraVio.Licensing;
using zenraVio.galvatecRegistry;

namespace zenraVio.Applications
{
    public partial class ProductManager
    {
        #region Variables
                
        /// <summary>
        /// The one instance, assigned by the static constructor before any member can be used;
        /// calls written as Instance.X inside this class reach this same object as calls made
        /// through this.
        /// </summary>
        private static ProductManager m_Instance;

        /// <summary>
        /// Product/license pairs read from the local fingerprints. Null until
        /// GetProductLicenseReferencesFromLocalFingerprints first runs, then reused by every caller
        /// that passes false for refresh.
        /// </summary>
        private List<ProductLicenseReference> m_lstProductLicenseReferences;

        /// <summary>
        /// Full web catalog keyed by product name. While it has any entry GetWebProducts returns it
        /// as is, whatever module mode or restriction flag a later call passes, so the first load
        /// fixes its content.
        /// </summary>
        private Hashtable m_htWebProducts = new Hashtable();                        ///para cache
        /// <summary>
        /// Web products for given product/license pairs, keyed by ProductLicenseReference rather
        /// than by name, because one product can appear once per license.
        /// GetWebProductsByProductIdsAndLicenseIds fills and reuses it.
        /// </summary>
        private Hashtable m_htWebProductsByFilters = new Hashtable();               ///para cache

        /// <summary>
        /// When set, lookups by name (case ignored) or by ProductId return this product before the
        /// catalog is consulted or loaded.
        /// </summary>
        private WebProduct m_wpTalneNex;

        /// <summary>
        /// Web products loaded for a customer, keyed by name; cleared only when
        /// GetWebProductsByCustomer is called with bRefresh set.
        /// </summary>
        private Hashtable m_htWebProductsByCustomer = new Hashtable();              ///para cache

        /// <summary>
        /// Installed customer products that the web data allows, keyed by the installed product's
        /// name. GetCustomerProductsBasedOnHsbWebSite replaces the whole table rather than editing
        /// it.
        /// </summary>
        private Hashtable m_htCustomerProductsBasedOnHsbWebSite = new Hashtable(); ///puede usarse cache
        /// <summary>
        /// Installed customer products that match product folders on a local server, keyed by the
        /// installed product's name.
        /// </summary>
        private Hashtable m_htCustomerProductsBasedOnLocalServer = new Hashtable(); ///puede usarse cache

        /// <summary>
        /// Modules for a license keyed by module name;
        /// GetModulesOnlyAddedToUnrestrictedProductsByLicense reuses it only when the caller asks
        /// to remember the previous query and it has entries.
        /// </summary>
        private Hashtable m_htModulesOnlyAddedToUnrestrictedProductsByLicense = new Hashtable();    ///puede usarse cache

        /// <summary>
        /// Product folders found under a local server path, keyed by folder name. The table does
        /// not record which path it came from; only a refresh makes GetLocalServerProducts read a
        /// directory again.
        /// </summary>
        private Hashtable m_htLocalServerProducts = new Hashtable();                                ///puede usarse cache

        private string m_strReleaseNotesFileInternalPath = "Lang\\Hsb_ReleaseNotes.txt";

        private string m_strCyviZaFileName = "cyviZa.exe";

        /// <summary>
        /// Ends with a backslash so that a product name can be appended directly to form that
        /// product's Uninstall subkey, as every registry method below does with talneNex.
        /// </summary>
        private string m_strRegistryPathToCurrentSoftwareInUninstallFolder = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\";
        /// <summary>
        /// Folder name shared by the ProgramData, current-install and old-install locations of the
        /// customer-product XML files.
        /// </summary>
        private string m_strCustomerProductXmlFilesDirName = "CustomerProductXmlFiles";

        private string m_strITWProductsNotifierProductName = "ITWProductsNotifier";    
        private string m_strAlroLixProductName = "alroLix"; 

        /// <summary>
        /// Executable names that the *ExeFilePath properties resolve inside the Updater folder next
        /// to talneNex.exe.
        /// </summary>
        private string m_strITWProductsNotifierExeFileName = "ITWProductsNotifier.exe";
        private string m_strAlroLixExeFileName = "alroLix.exe";

        private string m_strSyleLioExeFileName = "syleLio.exe";

        private string m_strAlroLixDisplayName = "garvinix Products Notifier";
        
        /// <summary>
        /// The license registrator's product name also names its temporary folder under local
        /// application data, through GarviNixTempGarviNixLicenseRegistratorDirPath.
        /// </summary>
        private string m_strGarviNixLicenseRegistratorProductName = "garvinixLicenseRegistrator";
        private string m_strGarviNixLicenseRegistratorZipFileName = "Hsb_LicenseRegistrator.zip";

        public string GarvinixLicenseRegistratorProductName
        {
            get { return m_strGarviNixLicenseRegistratorProductName; }
        }

        public string GarviNixLicenseRegistratorZipFileName
        {
            get { return m_strGarviNixLicenseRegistratorZipFileName; }
        }

        private string m_strTaltaRioExeFileName = "taltaRio.exe";

        /// <summary>
        /// Appended to the local-application-data garvinix folder by GetDefaultRvtCompanyDirPath.
        /// </summary>
        private string m_strRvtCompanyDirName = "RvtCompany";

        /// <summary>
        /// Written as both HelpLink and URLInfoAbout when talneNex is registered in the Uninstall
        /// key; two properties with different spellings expose it.
        /// </summary>
        private string m_strGarvinixHttpLink = "http://www.softwarevendor.example";

        #endregion
        //Fin Variables-------------------------------------------------------------------------------------------------------------------------------------------------------------------

        #region Properties
        
        public string HsbDownloadFolder
        {
            // Read from the connection settings on each access, so it follows any change to them;
            // CreateDownLocationsByProduct lists version folders under this same InternalHttpPath.
            get
            {
                return
                    zenraVio.Settings.ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath;
            }
        }

        public string TalneNexProductName
        {
            // Besides naming the product, this forms UpdaterProductFilePath, the default Uninstall
            // icon path and the Uninstall subkey name, and identifies the updater in the
            // installed-product counts.
            get { return "talneNex"; }
        }

        public string ITWUpdaterDirectoryName
        {
            // Names the updater folder under Program Files\ITW and its Start menu folder; a
            // desktop or Start menu link with this name is treated as an old link by the shortcut
            // repair.
            get { return "ITWUpdater"; }
        }

        public string ITWUpdaterDisplayName
        {
            get { return "ITWUpdater"; }
        }

        public string TalneNexProductDisplayName
        {
            // Same text as the product name, so the shortcut repair's new .lnk names coincide with
            // the old product-named ones on the desktop.
            get { return "talneNex"; }
        }

        public string NorraNiaProductName
        {
            // IsNorraNiaProduct compares against this exactly, case included.
            get { return "norraNia"; }
        }
                
        public string ProductVersionFileName
        {
            // GetOldLocalServerProducts only adds a product folder that contains this file.
            get { return "Product Version.txt"; }
        }

        public string ProductDisplayNameFileName
        {
            // Marker file for GetLocalServerProducts and IsLocalServerRepository; its text becomes
            // the local server product's display name.
            get { return "DisplayName.txt"; }
        }

        public string CustomizedProductDisplayNameFileName
        {
            get { return "ProductDisplayName.txt"; }
        }

        public string CustomerProductXmlFilesDirName
        {
            get { return m_strCustomerProductXmlFilesDirName; }
        }

        public string UpdaterProductLocalPath
        {
            // Built from the Program Files folder of the running process, so a 32-bit process on
            // 64-bit Windows gets the x86 folder; the result ends in \ITW\ITWUpdater.
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\ITW\\" + ITWUpdaterDirectoryName; }
        }

        public string UpdaterFolderName
        {
            get { return "Updater"; }
        }

        public string UpdaterProductFilePath
        {
            // Resolves to ...\ITW\ITWUpdater\Updater\talneNex.exe; RunTalneNex checks for and
            // starts this file.
            get { return Instance.UpdaterProductLocalPath + "\\" + Instance.UpdaterFolderName + "\\" + Instance.TalneNexProductName + ".exe"; }
        }

        public string UpdaterFolderLocalPath
        {
            get { return this.UpdaterProductLocalPath + "\\" + this.UpdaterFolderName; }
        }

        public string UpdaterUtilitiesFolderName
        {
            get { return "Utilities"; }
        }

        public string ConstructionDirectoryName
        {
            get { return "Construction"; } //Carpeta de productos garviNix
        }

        public string NetACDirectoryName
        {
            get { return "NetAC"; } //Carpeta de productos ACAD
        }

        //RutaLocalTalneNexProduct
        public string TalneNexProductLocalPath
        {
            // Target location of talneNex under Program Files\lordaLio; unlike
            // LordaLioProductsPath, reading it never creates a folder.
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\lordaLio\\" + TalneNexProductName; }
        }

        public string OldTalneNexProductLocalPath
        {
            get
            {
                string strProgramFilesX86Folder = "";

                // PROGRAMFILES(X86) is set only on 64-bit Windows, so there the old path is under
                // Program Files (x86); on 32-bit Windows it falls back to Program Files and equals
                // TalneNexProductLocalPath.
                if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROGRAMFILES(X86)")))
                {
                    strProgramFilesX86Folder = Environment.GetEnvironmentVariable("PROGRAMFILES(X86)");
                }
                else
                {
                    strProgramFilesX86Folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                }

                return strProgramFilesX86Folder + "\\lordaLio\\" + TalneNexProductName;
            }
        }

        public string OldTalneNexBasicDataZipFileName
        {
            get { return "OldTalneNexBasicData.zip"; }
        }

        public string ITWCustomerProductsXmlFilesDirPath
        {
            // Goes through ITWProductsPath, so just reading this property creates Program
            // Files\ITW when it is missing.
            get { return Instance.ITWProductsPath + "\\" + this.ITWUpdaterDirectoryName + "\\" + m_strCustomerProductXmlFilesDirName; }
        }

        public string OldLordaLioCustomerProductsXmlFilesDirPath
        {
            // XML folder inside the old talneNex folder, resolved through
            // OldTalneNexProductLocalPath.
            get { return OldTalneNexProductLocalPath + "\\" + m_strCustomerProductXmlFilesDirName; }
        }

        public string LordaLioCustomerProductsXmlFilesDirPath
        {
            get { return TalneNexProductLocalPath + "\\" + m_strCustomerProductXmlFilesDirName; }
        }

        public string LordaLioProductsPath
        {
            get
            {
                // A getter with a side effect: the lordaLio folder is created on first read if
                // absent, which needs write access to Program Files and throws without it.
                string strLordaLioPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

                strLordaLioPath += "\\lordaLio";

                if (!Directory.Exists(strLordaLioPath))
                {
                    Directory.CreateDirectory(strLordaLioPath);
                }

                return strLordaLioPath;
            }
        }

        public string ITWProductsPath
        {
            get
            {
                // Same pattern as LordaLioProductsPath: the ITW folder is created on read if
                // missing, so path properties built on it also create it.
                string strITWSoftPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

                strITWSoftPath += "\\ITW";

                if (!Directory.Exists(strITWSoftPath))
                {
                    Directory.CreateDirectory(strITWSoftPath);
                }

                return strITWSoftPath;
            }

        }

        public string InstallationSupportFilesDirectoryName
        {
            // A local-server product folder qualifies when it contains a subfolder of this name,
            // or is the talneNex folder, and also has the display-name file.
            get { return "InstallationSupportFiles"; }
        }

        public string ReleaseNotesFileInternalPath
        {
            get { return m_strReleaseNotesFileInternalPath; }
        }

        public string CyviZaFileName
        {
            get { return m_strCyviZaFileName; }
        }

        public string ITWDirectoryName
        {
            get { return "ITW"; }
        }

        public string LordaLioDirectoryName
        {
            get { return "lordaLio"; }
        }

        public string HsbPrefix
        {
            get { return "hsb"; }
        }

        public string GarvinixName
        {
            get { return "garvinix"; }
        }

        public string GarvinixHttpPlink
        {
            get { return m_strGarvinixHttpLink; }
        }

        public string GarviNixDirectoryName
        {
            // Same text as GarvinixName; IsGarviNixProduct(string) and
            // GetGarvinixDirPathInLocalAppData go through this property.
            get { return this.GarvinixName; }
        }

        public string HsbOnRevitPrefix
        {
            get { return "hsbOnRevit"; }
        }

        public string RevitPrefix
        {
            get { return "Revit"; }
        }

        public string HsbRevit2014ProductName
        {
            get { return "hsbRevit2014"; }
        }

        public string GarviNix19ProductName
        {
            get { return "garviNix19"; }
        }

        public string GarviNix20ProductName
        {
            get { return "garviNix20"; }
        }

        public string GarviNix21ProductName
        {
            get { return "garviNix21"; }
        }

        public string HsbOnRevitProductNamePrefix
        {
            // Holds the same text as HsbOnRevitPrefix, which is the one IsHsbOnRevitProduct tests.
            get { return "hsbOnRevit"; }
        }

        public string HsbProductionControllerProductNamePrefix
        {
            // Tested by IsHsbProductionControllerProduct, and by
            // IsProductionController26OrSuperior, which also parses the number that follows it.
            get { return "hsbProductionController"; }
        }

        public string HsbViewProductNamePrefix
        {
            get { return "hsbView"; }
        }

        /*-------------------*/

        public string ITWProductsNotifierProductName
        {
            get { return m_strITWProductsNotifierProductName; }
        }

        public string AlroLixProductName
        {
            get { return m_strAlroLixProductName; }
        }

        public string ITWProductsNotifierExeFilePath
        {
            // The notifier, alroLix and syleLio executables sit in the same Updater folder as
            // talneNex.exe.
            get { return this.UpdaterProductLocalPath + "\\" + this.UpdaterFolderName + "\\" + m_strITWProductsNotifierExeFileName; }
        }

        public string AlroLixExeFilePath
        {
            get { return this.UpdaterProductLocalPath + "\\" + this.UpdaterFolderName + "\\" + m_strAlroLixExeFileName; }
        }

        public string SyleLioExeFilePath
        {
            get { return this.UpdaterProductLocalPath + "\\" + this.UpdaterFolderName + "\\" + m_strSyleLioExeFileName; }
        }

        public string AlroLixDisplayName
        {
            get { return m_strAlroLixDisplayName; }
        }

        public string GarviNixProductsNotfierDescription
        {
            // Translated by Translator.TM on every read, so the text follows the current language.
            get { return Translator.TM("|garvinix App. That notifies Information about garvinix Products|"); }
        }

        public string GarviNixProgramDataDirPath
        {
            // ProgramData\garvinix, the default parent of the customer-product XML folder when no
            // valid path is stored.
            get { return System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + this.GarvinixName; }
        }

        public string GarviNixTempLocalDirPath
        {
            // Per-user local application data\garvinix; GetGarvinixDirPathInLocalAppData builds
            // the same path but adds the separator only when it is missing.
            get { return System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + this.GarvinixName; }
        }

        public string GarviNixTempGarviNixLicenseRegistratorDirPath
        {
            get { return this.GarviNixTempLocalDirPath + "\\" + m_strGarviNixLicenseRegistratorProductName; }
        }

        public string UninstallDirName
        {
            get { return "Uninstall"; }
        }

        /*---------------------------------------Dlls from talneNex installation package-------------------------------------*/
        public string HsbApplicationDllFileName
        {
            // File names of the libraries and executables that come in the talneNex installation
            // package.
            get { return "hsbApplication.dll"; }
        }

        public string GarviNixDllFileName
        {
            get { return "garviNix.dll"; }
        }

        public string HsbCollectionsDllFileName
        {
            get { return "hsbCollections.dll"; }
        }

        public string HsbHsbFPWrapper20DllFileName
        {
            get { return "hsbFPWrapper20.dll"; }
        }

        public string HsbLocalDllFileName
        {
            get { return "hsbLocal.dll"; }
        }

        public string ZenraVioDllFileName
        {
            get { return "zenraVio.dll"; }
        }

        public string SelneLixDllFileName
        {
            get { return "selneLix.dll"; }
        }

        public string HsbUninstallerExeFileName
        {
            get { return "hsbUninstaller.exe"; }
        }

        public string TaltaRioExeFileName
        {
            get { return m_strTaltaRioExeFileName; }
        }

        public string RvtCompanyDirName
        {
            get { return m_strRvtCompanyDirName; }
        }

        public string GarvinixHttpLink
        {
            get { return m_strGarvinixHttpLink; }
        }

        /*------------------------------------------------------------------------------------*/
        /*------------------------------------------------------------------------------------*/
        public string ApplicationDataXmlFileName
        {
            get { return "ApplicationData.xml"; }
        }
        /*------------------------------------------------------------------------------------*/
        /*------------------------------------------------------------------------------------*/
        public string HsbDataBankProductName
        {
            get { return "hsbDataBank"; }
        }


        /// <summary>
        /// Settable so callers can replace the license-filtered cache;
        /// GetWebProductsByProductIdsAndLicenseIds recreates it if it was set to null.
        /// </summary>
        public Hashtable WebProductsByFilters
        {
            get
            {
                return m_htWebProductsByFilters;
            }
            set
            {
                m_htWebProductsByFilters = value;
            }
        }

        //TalneNexNotifications
        public string ElleFenAppName
        {
            get { return m_strElleFenAppName; }
        }

        private string m_strElleFenAppName = "elleFen";

        //HSB BELRINIX

        public string CalsaTraAppName
        {
            // The calsaTra application, folder and namespace share one name; exe and icon names
            // add suffixes to it, e.g. calsaTra.exe and calsaTraRVT.ico.
            get { return m_strCalsaTraAppName; }
        }
        
        public string CalsaTraDirName
        {
            get { return m_strCalsaTraDirName; }
        }

        public string CalsaTraExeFileName
        {
            get { return m_strCalsaTraAppName + ".exe"; }
        }

        public string CalsaTraIconFileName
        {
            get { return m_strCalsaTraAppName + ".ico"; }
        }

        public string CalsaTraACAIconFileName
        {
            get { return m_strCalsaTraAppName + "ACA.ico"; }
        }

        public string CalsaTraCOMIconFileName
        {
            get { return m_strCalsaTraAppName + "COM.ico"; }
        }

        public string CalsaTraMAKIconFileName
        {
            get { return m_strCalsaTraAppName + "MAK.ico"; }
        }

        public string CalsaTraRVTIconFileName
        {
            get { return m_strCalsaTraAppName + "RVT.ico"; }
        }

        public string CalsaTraNamespace
        {
            get { return m_strCalsaTraNamespace; }
        }
        private string m_strCalsaTraAppName = "calsaTra";
        private string m_strCalsaTraDirName = "calsaTra";
        private string m_strCalsaTraNamespace = "calsaTra";

        public string HsbAutomaticUpdaterNotifierDisplayName
        {
            get
            {
                return "hsb Automatic Update Notifier";
            }
        }

        /// <summary>
        /// Never null: the static constructor assigns it before any static member of the class can
        /// be reached.
        /// </summary>
        public static ProductManager Instance
        {
            get 
            { 
                return m_Instance; 
            }
        }

        #endregion
        //Fin Properties-----------------------------------------------------------------------------------------------------------------------------------------------------------------

        #region Constructors

        #region Private Constructor

        private ProductManager()
        {
            // Private so the static constructor's object stays the only one; the field
            // initializers have already run, so these tables are new when cleared here.
            m_htWebProducts.Clear();
            m_htWebProductsByFilters.Clear();
            m_htWebProductsByCustomer.Clear();
            m_htCustomerProductsBasedOnHsbWebSite.Clear();
            m_htCustomerProductsBasedOnLocalServer.Clear();
        }

        #endregion

        #region Static Constructor

        static ProductManager()
        {
            // The runtime runs a static constructor once per application domain, even under
            // concurrent first access, so one instance is created.
            m_Instance = new ProductManager();
        }
        #endregion

        #endregion

        /// <summary>
        /// Returns the cached list unless bRefresh is set or nothing is cached yet. On reload the
        /// list comes from FpDllLink, and a null result is replaced by an empty list, so callers
        /// never receive null. Most callers here pass false, so they see the fingerprints as they
        /// were at the first load.
        /// </summary>
        public List<ProductLicenseReference> GetProductLicenseReferencesFromLocalFingerprints(bool bRefresh)
        {
            if (m_lstProductLicenseReferences != null && !bRefresh)
            {
                return m_lstProductLicenseReferences;
            }
            
            if (m_lstProductLicenseReferences == null)
            {
                m_lstProductLicenseReferences = new List<ProductLicenseReference>();
            }
            else
            { 
                m_lstProductLicenseReferences.Clear(); 
            }

            m_lstProductLicenseReferences = FpDllLink.GetProductLicenseReferencesFromLocalFingerprints();

            if (m_lstProductLicenseReferences == null)
            {
                m_lstProductLicenseReferences = new List<ProductLicenseReference>();
            }

            return m_lstProductLicenseReferences;
        }

        //Métodos---------------------------------------------------------------

        public WebProduct GetNorraNiaWebProduct()
        {
            // Builds a web product by hand instead of reading the database: id -1, one module and
            // one zip both named after norraNia, every preview permission on and a fixed creation
            // date. Convert.ToDateTime(null) gives DateTime.MinValue as the zip's date.
            DateTime dateTime = Convert.ToDateTime(null);

            ZipFileType zipFileType = null;

            // Zip type 1 is used only when the type table is loaded and has that key; otherwise
            // the zip gets a null type.
            if (ZipFileType.ZipFileTypes != null && ZipFileType.ZipFileTypes.ContainsKey(1))
            {
                zipFileType = ZipFileType.ZipFileTypes[1];
            }

            ZipFile zipFile = new ZipFile(-1, NorraNiaProductName + ".zip", dateTime, "0", ZipType.Product, 0, zipFileType, false, NorraNiaProductName);

            Hashtable htZipFiles = new Hashtable();
            htZipFiles.Add(zipFile.Name, zipFile);

            ArrayList arModuleDependences = new ArrayList();

            Module module = new Module(-1, NorraNiaProductName, false, "", arModuleDependences, htZipFiles);

            Hashtable htModules = new Hashtable();
            htModules.Add(module.Name, module);

            // Paths are the configured FTP and HTTP roots with the product name appended after a
            // slash, e.g. <HttpPath>/norraNia.
            string strFTPPath = zenraVio.Settings.ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.FTPPath + "/" + Instance.NorraNiaProductName;
            string strHttpPath = zenraVio.Settings.ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.HttpPath + "/" + Instance.NorraNiaProductName;

            // All three flags are true, so every version type counts as permitted for this
            // product.
            bool bUntestedServiceReleaseUser = true;

            bool bBetaUser = true;
            bool bDevelopmentUser = true;

            WebFolder webFolder = new WebFolder(strFTPPath, strHttpPath, NorraNiaProductName);

            DateTime dateTimeCreation = new DateTime(2006, 1, 1);

            WebProduct webProduct = new WebProduct(-1, NorraNiaProductName, NorraNiaProductName, false, "Web Setup installs different garvinix products. It requires Internet connection available.",
                true, htModules, webFolder, bUntestedServiceReleaseUser, bBetaUser, bDevelopmentUser);

            webProduct.CreationDate = dateTimeCreation;

            return webProduct;
        }

        public List<Requirement> GetRequirementsByProduct(Product p)
        {
            // Reads only the first table of the web result; each row becomes a Requirement, an
            // unparsable ID becomes -1 and the text columns are taken as returned. A null product
            // or empty result gives an empty list, never null.
            List<Requirement> lstRequirements = new List<Requirement>();

            if (p == null)
            {
                return lstRequirements;
            }

            DataSet dsRequirements = GALVATECUserFPWeb.Instance.GetRequirementFilesInfoByProduct(p.Name);

            if (dsRequirements == null || dsRequirements.Tables.Count == 0)
            {
                return lstRequirements;
            }

            int id = -1;
            string name = "";
            string downloadLink = "";
            string description = "";

            foreach (DataRow dr in dsRequirements.Tables[0].Rows)
            {
                try
                {
                    id = Convert.ToInt32(dr["ID"].ToString());
                }
                catch (Exception)
                {
                    id = -1;
                }

                name = dr["NAME"].ToString();
                downloadLink = dr["DOWNLOAD_LINK"].ToString();
                description = dr["DESCRIPTION"].ToString();

                Requirement requirementAux = new Requirement(id, name, downloadLink, description);
                lstRequirements.Add(requirementAux);
            }

            return lstRequirements;
        }

        public Product GetNorraNiaProduct()
        {
            // Plain Product counterpart of GetNorraNiaWebProduct: same module and zip, but no web
            // folder, permissions or creation date, and a different description.
            DateTime dateTime = Convert.ToDateTime(null);

            ZipFileType zipFileType = null;

            if (ZipFileType.ZipFileTypes != null && ZipFileType.ZipFileTypes.ContainsKey(1))
            {
                zipFileType = ZipFileType.ZipFileTypes[1];
            }
            
            ZipFile zipFile = new ZipFile(-1, NorraNiaProductName + ".zip", dateTime, "0", ZipType.Product, 0, zipFileType, false, NorraNiaProductName);

            Hashtable htZipFiles = new Hashtable();
            htZipFiles.Add(zipFile.Name, zipFile);

            ArrayList arModuleDependences = new ArrayList();

            Module module = new Module(-1, NorraNiaProductName, false, "", arModuleDependences, htZipFiles);

            Hashtable htModules = new Hashtable();
            htModules.Add(module.Name, module);

            return new Product(-1, this.NorraNiaProductName, this.NorraNiaProductName, false, "This product builds a customized setup for all products", true, htModules);
        }

        #region Comparaciones del versionamiento, Métodos Privados

        /// <summary>
        /// Release always passes; each preview type passes only with its matching flag, e.g. Beta
        /// with bBetaUser false gives false. Any other type, Unknow included, gives false. The
        /// single &amp; evaluates both plain operands, which has no side effect here.
        /// </summary>
        private bool IsVersionTypeValid(softVersionType eSoftVersionType, bool bUntestedServiceReleaseUser, bool bBetaUser, bool bDevelopmentUser)
        {
            if (eSoftVersionType == softVersionType.Release)
            {
                return true;
            }
            else if (eSoftVersionType == softVersionType.UntestedServiceRelease &
                    bUntestedServiceReleaseUser)
            {
                return true;
            }
            else if (eSoftVersionType == softVersionType.Beta &
                    bBetaUser)
            {
                return true;
            }
            else if (eSoftVersionType == softVersionType.Development &
                    bDevelopmentUser)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool WebProductContainsZipFile(string strProductName, string strZipFile)
        {
            // Looks the product up through GetWebProduct, which loads the whole catalog with
            // modules on first use, then scans every module's zips comparing names without regard
            // to case, e.g. "Tool.ZIP" matches "tool.zip".
            WebProduct wproduct = this.GetWebProduct(strProductName);
            if (wproduct == null)
            {
                return false;
            }

            foreach (Module module in wproduct.Modules.Values)
            {
                if (module != null)
                {
                    foreach (ZipFile zipFile in module.ZipFiles.Values)
                    {
                        if (zipFile != null &&
                            zipFile.Name.ToUpper(CultureInfo.InvariantCulture) == strZipFile.ToUpper(CultureInfo.InvariantCulture))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public Hashtable GetZipFilesAssociatedToProductFromZipFilesSource(WebProduct wp, Hashtable htZipFilesToCheck)
        {
            // Returns the product's zips whose names are keys of htZipFilesToCheck. String keys in
            // a default Hashtable match case-sensitively. The product's own ZipFile objects go
            // into the result, and a zip listed in two modules is added once.
            Hashtable htZipFilesAssociatedToProduct = new Hashtable();
            if (htZipFilesToCheck == null || htZipFilesToCheck.Count == 0)
            {
                return htZipFilesAssociatedToProduct;
            }

            if (wp == null || wp.Modules == null || wp.Modules.Count == 0)
            {
                return htZipFilesAssociatedToProduct;
            }
          
            foreach (Module module in wp.Modules.Values)
            {
                if (module != null && module.ZipFiles != null && module.ZipFiles.Count != 0)
                {
                    foreach (ZipFile zipfLookedFor in module.ZipFiles.Values)
                    {
                        if (zipfLookedFor != null && htZipFilesToCheck.ContainsKey(zipfLookedFor.Name) &&
                            !htZipFilesAssociatedToProduct.ContainsKey(zipfLookedFor.Name))
                        {
                            htZipFilesAssociatedToProduct.Add(zipfLookedFor.Name, zipfLookedFor);
                        }
                    }
                }
            }

            return htZipFilesAssociatedToProduct;
        }

        public void CreateDownLocationsByProduct(ref Hashtable htDownloadLocations, string strProductName, bool bUntestedServiceReleaseUser, bool bBetaUser, bool bDevelopmentUser)
        {
            // Uses the product name for both the name and the display name.
            this.CreateDownLocationsByProduct(ref htDownloadLocations, strProductName, strProductName, bUntestedServiceReleaseUser, bBetaUser, bDevelopmentUser);
        }

        public void CreateDownLocationsByProduct(ref Hashtable htDownloadLocations, string strProductName, string strProductDisplayName,
            bool bUntestedServiceReleaseUser, bool bBetaUser, bool bDevelopmentUser)
        {
            // The caller's table is always replaced, never merged into; if anything throws, it is
            // replaced again by an empty table, so a partial result never reaches the caller.
            htDownloadLocations = new Hashtable();

            string[] arSubFolders = new string[] { "" };

            try
            {
                // Lists the subfolders of the product's folder under the internal HTTP root; no
                // subfolders means an empty result.
                arSubFolders = ValidationService.Instance.GetFTPSubFolders(zenraVio.Settings.ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath, strProductName);

                if (arSubFolders == null || arSubFolders.Length == 0)
                {
                    return;
                }

                // The thread culture is switched here and always reset to Culture.LocalCultureInfo
                // by the finally block, including after an exception or the early return above.
                Thread.CurrentThread.CurrentCulture = Culture.GlobalCultureInfo;

                softVersionType eSoftVersionType = softVersionType.Unknow;
                string strSoftVersionDirName = "";

                foreach (string dirFolder in arSubFolders)
                {
                    if (!string.IsNullOrEmpty(dirFolder))
                    {
                        // Names shorter than three characters are skipped, so every accepted name
                        // has the two characters read below plus at least one more.
                        if (dirFolder.Length < 3)
                        {
                            continue;
                        }

                        string strFirstLetter = dirFolder.Substring(0, 2);

                        // Only folders starting with v or V become locations. The second character
                        // picks the type: u, b or d give UntestedServiceRelease, Beta or
                        // Development and need the matching permission; anything else stays
                        // Release. E.g. "vb24.1" is Beta and kept only for a beta user, "v24.1" is
                        // Release and "x24" is ignored.
                        if (strFirstLetter[0].ToString().ToLower(CultureInfo.InvariantCulture) == "v") //directorio que empieza por V
                        {
                            eSoftVersionType = softVersionType.Release;
                            strSoftVersionDirName = "";

                            string strSecondLetter = strFirstLetter[1].ToString().ToLower(CultureInfo.InvariantCulture);

                            if (strSecondLetter == "u" || strSecondLetter == "b" || strSecondLetter == "d")
                            {
                                if (strSecondLetter == "u")
                                {
                                    if (!bUntestedServiceReleaseUser)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        eSoftVersionType = softVersionType.UntestedServiceRelease;
                                    }
                                }
                                else if (strSecondLetter == "b")
                                {
                                    if (!bBetaUser)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        eSoftVersionType = softVersionType.Beta;
                                    }

                                }
                                else if (strSecondLetter == "d")
                                {
                                    if (!bDevelopmentUser)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        eSoftVersionType = softVersionType.Development;
                                    }
                                }

                                // In both branches the folder name itself becomes the location's
                                // version directory name and its label.
                                strSoftVersionDirName = dirFolder;
                            }
                            else
                            {
                                strSoftVersionDirName = dirFolder;
                            }

                            // The version is left empty; the location only carries the folder name
                            // and its type.
                            ProductVersion pVersion = new ProductVersion();

                            // The location path joins product and folder with a slash, e.g.
                            // "garvinix23/vb24.1", and the source is always the web site.
                            CDownloadLocation downLocation = new CDownloadLocation(strProductName + "/" + dirFolder, strSoftVersionDirName, strSoftVersionDirName,
                                eSoftVersionType, downloadSource.hsbWebSite, pVersion);

                            // A repeated location name keeps the first entry.
                            if (!htDownloadLocations.ContainsKey(downLocation.Name))
                            {
                                htDownloadLocations.Add(downLocation.Name, downLocation);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Utilities.GetExceptionMsg(e);
                htDownloadLocations = new Hashtable();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = Culture.LocalCultureInfo;
            }
        }

        public Hashtable GetWPDownlLocsBySoftVersionTypeToUpdateCPSVOld(WebProduct wp, CPSubVersion cpsv, softVersionType svt, OperationResult operRes = null)
        {
            // Without a passed-in OperationResult a local one is used, so Code and Message are
            // only visible to callers that supply one.
            if (operRes == null)
            {
                operRes = new OperationResult();
            }

            Hashtable htWPDownlLocs = new Hashtable();

            try
            {
                // Failures return the empty table and set a nonzero Code; the finally block then
                // derives Result from that Code.
                if (wp == null)
                {
                    operRes.Message = Translator.TM("|There is no Web product information.|");
                    operRes.Code = 1;
                    return htWPDownlLocs;
                }

                if (cpsv == null)
                {
                    operRes.Message = Translator.TM("|There is no Customer Product Sub Version information.|");
                    operRes.Code = 2;
                    return htWPDownlLocs;
                }

                if (wp.DownloadLocations == null || wp.DownloadLocations.Count == 0)
                {
                    operRes.Message = Translator.TM("|The '" + wp.DisplayName + "' product does not have any download location available based on the software permissions assigned to your account.|") +
                                            "\n\t" + wp.GetSoftwarePermissionsAssignedMsg(true);
                    operRes.Code = 3;
                    return htWPDownlLocs;
                }

                string strDownLocsAvailable = "";
                int iDownLocCount = 0;

                // Every non-null location is numbered into strDownLocsAvailable for the failure
                // message whether or not it is kept, e.g. "\t1: <location>\n\t2: <location>".
                foreach(CDownloadLocation dlAux in wp.DownloadLocations.Values)
                {
                    if (dlAux != null)
                    {
                        iDownLocCount ++;

                        if (!string.IsNullOrEmpty(strDownLocsAvailable))
                        {
                            strDownLocsAvailable += "\n";
                        }

                        strDownLocsAvailable += "\t" + iDownLocCount.ToString() + ": " + dlAux.ToString();
                        
                        // A type whose value is zero or below accepts every location; otherwise
                        // only locations of exactly that type are considered.
                        if ((int)svt <= 0 || svt == dlAux.SoftVersionType)
                        {
                            // Kept only when the location's full version is greater than or equal
                            // to the installed sub-version's version.
                            if (ProductVersion.IsProductVersion1MajorOrEqualToVersion2(dlAux.FullVersion, cpsv.VersionInfo))
                            {
                                htWPDownlLocs.Add(dlAux.Name, dlAux);
                            }
                        }
                    }
                }

                if (htWPDownlLocs.Count == 0)
                {
                    if (svt == softVersionType.Any)
                    {
                        operRes.Message = Translator.TM($"|The '{wp.DisplayName}' product does not have any download location to update with a version major or equal to '{cpsv.VersionInfo.FullVersion}'.|");
                    }
                    else
                    {
                        operRes.Message = Translator.TM($"|The '{wp.DisplayName}' product does not have any newer '{svt.ToString()}' download location to update with a version major or equal to '{cpsv.VersionInfo.FullVersion}'.|") +
                                        " " + Translator.TM("|Nevertheless, it has other download locations to update. You could check another software version type to update the product if your account has software permissions for those versions.|") +
                                        "\n" + strDownLocsAvailable + "\n\t" + wp.GetSoftwarePermissionsAssignedMsg(true);
                    }

                    operRes.Code = 4;
                    return htWPDownlLocs;
                }

                return htWPDownlLocs;
            }
            finally
            {
                // Runs on every return path: Code 0 sets Result true and any other Code sets it
                // false, so the two always agree.
                if (operRes.Code == 0)
                {
                    operRes.Result = true;
                }
                else
                {
                    operRes.Result = false;
                }
            }
        }

        /// <summary>
        /// Selects the download locations of wp that can update the installed sub-version cpsv,
        /// filtered by version type, and explains through operRes when none qualify.
        /// </summary>
        public Hashtable GetWPDownlLocsBySoftVersionTypeToUpdateCPSV(WebProduct wp, CPSubVersion cpsv, softVersionType svt, bool bIncludePreviousVersions = false, OperationResult operRes = null)
        {
            if (operRes == null)
            {
                operRes = new OperationResult();
            }

            Hashtable htWPDownlLocs = new Hashtable();

            try
            {
                // Codes set below: 1 no web product, 2 no installed sub-version, 3 no download
                // locations for the account, 4 nothing qualified; 0 means success.
                if (wp == null)
                {
                    operRes.Message = Translator.TM("|There is no Web product information.|");
                    operRes.Code = 1;
                    return htWPDownlLocs;
                }

                if (cpsv == null)
                {
                    operRes.Message = Translator.TM("|There is no Customer Product Sub Version information.|");
                    operRes.Code = 2;
                    return htWPDownlLocs;
                }

                // The message appends the permissions the account holds, from
                // GetSoftwarePermissionsAssignedMsg.
                if (wp.DownloadLocations == null || wp.DownloadLocations.Count == 0)
                {
                    operRes.Message = Translator.TM("|The '" + wp.DisplayName + "' product does not have any download location available based on the software permissions assigned to your account.|") +
                                            "\n\t" + wp.GetSoftwarePermissionsAssignedMsg(true);
                    operRes.Code = 3;
                    return htWPDownlLocs;
                }

                string strDownLocsAvailable = "";
                int iDownLocCount = 0;

                foreach (CDownloadLocation dlAux in wp.DownloadLocations.Values)
                {
                    if (dlAux != null)
                    {
                        // The count numbers each non-null location in the list shown to the user,
                        // starting at 1.
                        iDownLocCount++;

                        if (!string.IsNullOrEmpty(strDownLocsAvailable))
                        {
                            strDownLocsAvailable += "\n";
                        }

                        strDownLocsAvailable += "\t" + iDownLocCount.ToString() + ": " + dlAux.ToString();

                        // Same type filter as the older method: a type value of zero or below
                        // matches all locations.
                        if ((int)svt <= 0 || svt == dlAux.SoftVersionType)
                        {
                            // A location passes on any of three grounds: version at least the
                            // installed one, bIncludePreviousVersions set, or Release type. E.g.
                            // installed 24 SP2 with a Beta location 24 SP1 passes only with
                            // bIncludePreviousVersions, while a Release location 24 SP1 always
                            // passes.
                            if (ProductVersion.IsProductVersion1MajorOrEqualToVersion2(dlAux.FullVersion, cpsv.VersionInfo) || bIncludePreviousVersions || dlAux.SoftVersionType == softVersionType.Release)
                            {
                                htWPDownlLocs.Add(dlAux.Name, dlAux);
                            }
                        }
                    }
                }

                if (htWPDownlLocs.Count == 0)
                {
                    // With Any the message only says nothing is new enough; for a specific type it
                    // also lists every location found, so the user can try another type.
                    if (svt == softVersionType.Any)
                    {
                        operRes.Message = Translator.TM($"|The '{wp.DisplayName}' product does not have any download location to update with a version major or equal to '{cpsv.VersionInfo.FullVersion}'.|");
                    }
                    else
                    {
                        operRes.Message = Translator.TM($"|The '{wp.DisplayName}' product does not have any newer '{svt.ToString()}' download location to update with a version major or equal to '{cpsv.VersionInfo.FullVersion}'.|") +
                                        " " + Translator.TM("|Nevertheless, it has other download locations to update. You could check another software version type to update the product if your account has software permissions for those versions.|") +
                                        "\n" + strDownLocsAvailable + "\n\t" + wp.GetSoftwarePermissionsAssignedMsg(true);
                    }

                    operRes.Code = 4;
                    return htWPDownlLocs;
                }

                return htWPDownlLocs;
            }
            finally
            {
                if (operRes.Code == 0)
                {
                    operRes.Result = true;
                }
                else
                {
                    operRes.Result = false;
                }
            }
        }

        public Hashtable GetWPDownlLocsToUpdateCPSV(WebProduct wp, CPSubVersion cpsv, OperationResult operRes = null)
        {
            // Passes version type Unknow and excludes previous versions; Release locations still
            // always qualify through the rule above.
            return GetWPDownlLocsBySoftVersionTypeToUpdateCPSV(wp, cpsv, softVersionType.Unknow, false, operRes);
        }

        #endregion

        #region Trae datos en CustomerProducts

        /// <summary>
        /// Finds the installed customer product with this product id among those the references
        /// allow. It loads or reuses the web-site-based table and then searches it by id; a missing
        /// table, no match or a value that is not a CustomerProduct gives null.
        /// </summary>
        private CustomerProduct GetCustomerProductBasedOnHsbWebSiteByProductLicenseReferences(int iProductId, int iLicenseId, List<ProductLicenseReference> lstProductLicenseReferences, bool bRefresh, bool bSerializeNewData)
        {
            if (lstProductLicenseReferences == null || lstProductLicenseReferences.Count == 0)
            {
                return null;
            }

            Hashtable htCPBasedInWS = GetCustomerProductsBasedOnHsbWebSite(lstProductLicenseReferences, bRefresh, bSerializeNewData);
            if (htCPBasedInWS == null || htCPBasedInWS.Count == 0)
            {
                return null;
            }

            // The table is keyed by name, so the id search walks its values; ids below 1 never
            // match.
            Product p = GetProductFromHashtableWithStringKeyByProductId(htCPBasedInWS, iProductId);
            if (!(p is CustomerProduct))
            {
                return null;
            }

            return (CustomerProduct)p;
        }

        private CustomerProduct GetCustomerProductBasedOnHsbWebSiteByProductLicenseReferences(int iProductId, int iLicenseId, List<ProductLicenseReference> lstProductLicenseReferences, bool bRefresh)
        {
            return GetCustomerProductBasedOnHsbWebSiteByProductLicenseReferences(iProductId, iLicenseId, lstProductLicenseReferences, bRefresh, true);
        }

        public CustomerProduct GetCustomerProductBasedOnHsbWebSiteWithoutFingerprintChecks(int iProductId, int iLicenseId, bool bRefresh, bool bSerializeNewData)
        {
            // Builds a one-element reference list from the given ids instead of reading the local
            // fingerprints, then follows the same path.
            List<ProductLicenseReference> lstProductLicenseReferences = new List<ProductLicenseReference>();

            ProductLicenseReference plr = new ProductLicenseReference(iProductId, iLicenseId);
            lstProductLicenseReferences.Add(plr);

            return GetCustomerProductBasedOnHsbWebSiteByProductLicenseReferences(iProductId, iLicenseId, lstProductLicenseReferences, bRefresh, bSerializeNewData);
        }

        public CustomerProduct GetCustomerProductBasedOnHsbWebSiteWithoutFingerprintChecks(int iProductId, int iLicenseId, bool bRefresh)
        {
            return GetCustomerProductBasedOnHsbWebSiteWithoutFingerprintChecks(iProductId, iLicenseId, bRefresh, true);
        }

        public CustomerProduct GetCustomerProductBasedOnHsbWebSite(int iProductId, int iLicenseId, bool bRefresh, bool bSerializeNewData)
        {
            // Uses the fingerprint references, reloaded when bRefresh is set, and returns null
            // when the machine has none.
            List<ProductLicenseReference> lstProductLicenseReferences = GetProductLicenseReferencesFromLocalFingerprints(bRefresh);
            if (lstProductLicenseReferences == null || lstProductLicenseReferences.Count == 0)
            {
                return null;
            }

            return GetCustomerProductBasedOnHsbWebSiteByProductLicenseReferences(iProductId, iLicenseId, lstProductLicenseReferences, bRefresh, bSerializeNewData);
        }

        public CustomerProduct GetCustomerProductBasedOnHsbWebSite(int iProductId, int iLicenseId, bool bRefresh)
        {
            return GetCustomerProductBasedOnHsbWebSite(iProductId, iLicenseId, bRefresh, true);
        }

        public CustomerProduct GetCustomerProductBasedOnHsbWebSite(string strProductName)
        {
            // Reads only the cached web-site table and never loads it, so it returns null until a
            // loading overload or GetCustomerProductsBasedOnHsbWebSite has run; names compare
            // without regard to case.
            if (string.IsNullOrEmpty(strProductName))
            {
                return null;
            }

            if (m_htCustomerProductsBasedOnHsbWebSite == null || m_htCustomerProductsBasedOnHsbWebSite.Count == 0)
            {
                return null;
            }

            foreach (CustomerProduct cpAux in m_htCustomerProductsBasedOnHsbWebSite.Values)
            {
                if (cpAux != null &&
                    string.Compare(cpAux.Name, strProductName, true) == 0)
                {
                    return cpAux;
                }
            }

            return null;
        }

        public CustomerProduct GetCustomerProductBasedOnLocalServer(string strProductName, string strLocalServerPath, bool bRefresh)
        {
            // Loads or reuses the local-server table; the lookup is by exact key, the installed
            // product's name as stored, case included.
            Hashtable htAllowedCustomerProducts = GetCustomerProductsBasedOnLocalServer(strLocalServerPath, bRefresh);

            if (htAllowedCustomerProducts.ContainsKey(strProductName))
            {
                return (CustomerProduct)htAllowedCustomerProducts[strProductName];
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region Trae datos en WebProduct

        public WebProduct GetWebProductByProductName(string strProductName, bool bFillAllDownloadLocationsWithoutRestriction, ModulesToGet eModulesToGet)
        {
            // The arguments only matter for the first load, since a non-empty catalog cache is
            // returned as is. The loop upper-cases both names, so case is ignored.
            if (m_wpTalneNex != null && strProductName.ToUpper(CultureInfo.InvariantCulture) == m_wpTalneNex.Name.ToUpper(CultureInfo.InvariantCulture))
            {
                return m_wpTalneNex;
            }

            Hashtable htWebProducts = GetWebProducts(bFillAllDownloadLocationsWithoutRestriction, eModulesToGet);
            if (htWebProducts == null || htWebProducts.Count == 0)
            {
                return null;
            }

            foreach (WebProduct wp in htWebProducts.Values)
            {
                if (wp != null &&
                    wp.Name.ToUpper() == strProductName.ToUpper())
                {
                    return wp;
                }
            }

            return null;
        }

        public WebProduct GetWebProduct(string strProductName)
        {
            // ModulesToGet.Unknown is not None, so a first load through this method fills modules
            // for every product.
            return GetWebProductByProductName(strProductName, false, ModulesToGet.Unknown);
        }

        public WebProduct GetWebProductWithoutModules(string strProductName, bool bFillAllDownloadLocationsWithoutRestriction)
        {
            // Requests a catalog without modules, which only takes effect if the catalog cache is
            // still empty.
            return GetWebProductByProductName(strProductName, bFillAllDownloadLocationsWithoutRestriction, ModulesToGet.None);
        }

        public WebProduct GetWebProduct(int iProductId)
        {
            // Same flow as the name lookup but matched on ProductId, again loading the full
            // catalog with modules when it is empty.
            if (m_wpTalneNex != null && iProductId == m_wpTalneNex.ProductId)
            {
                return m_wpTalneNex;
            }

            Hashtable htWebProducts = GetWebProducts(false);
            if (htWebProducts == null || htWebProducts.Count == 0)
            {
                return null;
            }

            foreach (WebProduct wp in htWebProducts.Values)
            {
                if (wp != null &&
                    wp.ProductId == iProductId)
                {
                    return wp;
                }
            }

            return null;
        }

        public WebProduct GetWebProductByCustomer(string strProductName, string strCustomer)
        {
            // Reuses the customer table unless it is empty; the lookup key is the product name,
            // case included.
            Hashtable htWebProducts = GetWebProductsByCustomer(strCustomer, false);

            if (htWebProducts.ContainsKey(strProductName))
            {
                return (WebProduct)htWebProducts[strProductName];
            }
            else
            {
                return null;
            }
        }

        private WebProduct GetWebProductByProductLicenseReferences(string strProductName, int iLicenseId, List<ProductLicenseReference> lstProductLicenseReferences, bool bRefresh, ref string strReturnMsg)
        {
            // Finds the web product for one name and license in the table keyed by
            // ProductLicenseReference. That table is loaded or reused without refresh,
            // ProductLicenseReferenceManager picks the matching key, and its value is returned;
            // strReturnMsg carries any message from the web query.
            strReturnMsg = "";

            if (lstProductLicenseReferences == null || lstProductLicenseReferences.Count == 0)
            {
                return null;
            }

            Hashtable htWebProducts = GetWebProductsByProductIdsAndLicenseIds(lstProductLicenseReferences, false, ref strReturnMsg);
            if (htWebProducts == null || htWebProducts.Count == 0)
            {
                return null;
            }

            ProductLicenseReference plr = ProductLicenseReferenceManager.Instance.GetProductLicenseReferenceFromWebProductsHashtable(htWebProducts, strProductName, iLicenseId);
            
            if (plr != null)
            {
                return (WebProduct)htWebProducts[plr];
            }

            return null;
        }

        public WebProduct GetWebProductByLicenseWithoutFingerprintsCheck(string strProductName, int iLicenseId, ref string strReturnMsg)
        {
            // The product id comes from the full catalog, so a name missing there gives the
            // recovery message and null before any license query.
            WebProduct wp = this.GetWebProduct(strProductName);
            if (wp == null)
            {
                strReturnMsg = Translator.TM("|The Web Product information could not be recovered.|");
                return null;
            }

            List<ProductLicenseReference> lstProductLicenseReferences = new List<ProductLicenseReference>();
            
            // A single reference for this product and license stands in for the fingerprint list.
            ProductLicenseReference plr = new ProductLicenseReference(wp.ProductId, iLicenseId);
            lstProductLicenseReferences.Add(plr);

            strReturnMsg = "";
            return GetWebProductByProductLicenseReferences(strProductName, iLicenseId, lstProductLicenseReferences, false, ref strReturnMsg);
        }

        public WebProduct GetWebProductByLicenseWithoutFingerprintsCheck(string strProductName, int iLicenseId)
        {
            string strReturnMsg = "";
            return GetWebProductByLicenseWithoutFingerprintsCheck(strProductName, iLicenseId, ref strReturnMsg);
        }
        
        public WebProduct GetWebProductByLicense(string strProductName, int iLicenseId)
        {
            // Uses the cached fingerprint references; with none, null comes back and no web query
            // is made.
            List<ProductLicenseReference> lstProductLicenseReferences = GetProductLicenseReferencesFromLocalFingerprints(false);
            if (lstProductLicenseReferences == null || lstProductLicenseReferences.Count == 0)
            {
                return null;
            }
            string strReturnMsg = "";

            return GetWebProductByProductLicenseReferences(strProductName, iLicenseId, lstProductLicenseReferences, false, ref strReturnMsg);
        }

        #endregion

        #region Trae datos del Hashtable de ProductPermissions------------------------------       

        private string EscapeSqlText(string strValue)
        {
            // Doubles each single quote so the value stays inside a quoted SQL literal, e.g. a'b
            // becomes a''b; null is returned unchanged and nothing else is altered.
            if (strValue == null)
            {
                return strValue;
            }

            return strValue.Replace("'", "''");
        }

        public string GetAllProductsSqlSentence()
        {
            return
" SELECT * FROM HSB_PRODUCT";
        }

        public string GetProductByNameSqlSentence(string strProductName)
        {
            // A blank name gives an empty string instead of SQL; a null name throws at Trim. The
            // name is escaped and compared exactly.
            if (strProductName.Trim().Length == 0)
            {
                return "";
            }

            return
" SELECT * FROM HSB_PRODUCT AS PRODU0 WHERE PRODU0.PRO_NAME = '" + EscapeSqlText(strProductName) + "'";
        }

        public string GetProductByIdSqlSentence(int iProductId)
        {
            // Ids below 1 give an empty string; the id is written as a bare number.
            if (iProductId < 1)
            {
                return "";
            }

            return
" SELECT * FROM HSB_PRODUCT AS PRODU0 WHERE PRODU0.PRO_ID = " + iProductId.ToString();
        }

        public string GetProductsByNamesSqlSentence(List<string> lstProductNames)
        {
            if (lstProductNames == null || lstProductNames.Count == 0)
            {
                return "";
            }
            // Names are escaped and joined with "','" as separator, and the whole is then wrapped
            // in single quotes, so the names a and b give IN ('a','b').
            string strProductTokens = Utilities.GetStringTokensSeparatedBySeparatorFromList(lstProductNames.Select(EscapeSqlText).ToList(), "','");

            if (strProductTokens.Trim().Length == 0)
            {
                return "";
            }

            strProductTokens = "'" + strProductTokens + "'";

            return "" + 
                " SELECT * FROM HSB_PRODUCT WHERE PRO_NAME IN (" 
                + strProductTokens +
                ")";
        }
        
        public string GetProductAndPermissionsForLicenseSqlSentence(int iProductId, int iLicenseId)
        {
            // Product id 0 means every product the license has modules for and a positive id
            // narrows the result to one product; a negative product id or a license id below 1
            // gives an empty string.
            if (iProductId < 0 || iLicenseId < 1)
            {
                return "";
            }

            // Each permission column is a correlated subquery that yields TRUE only when the
            // license's user holds that flag for the product, and NULL otherwise. DISTINCTROW
            // collapses the repeated rows that the join produces for a product with several
            // licensed modules.
            string strSQLSentence = 
" SELECT DISTINCTROW PRODUCT.PRO_ID AS [ID], LIC0.LIC_ID, PRODUCT.PRO_NAME AS [PRODUCT], PRODUCT.PRO_DISPLAYNAME AS [PRODUCT_DISPLAYNAME], PRODUCT.PRO_RESTRICTED AS [RESTRICTED], PRODUCT.PRO_RELEASED AS [RELEASED], " + 
"(SELECT PRUS.PUS_UNTESTED_SERVICE_RELEASE FROM HSB_PRODUCT AS PRODU, HSB_USER AS USER_, HSB_PRODUCT_USER AS PRUS, HSB_LICENSE AS LICE " +
"WHERE USER_.USE_ID = LICE.USE_ID AND PRODU.PRO_ID = PRUS.PRO_ID AND USER_.USE_ID = PRUS.USE_ID " +
"AND PRODU.PRO_NAME = PRODUCT.PRO_NAME AND LICE.LIC_ID = " + iLicenseId.ToString() + " AND PRUS.PUS_UNTESTED_SERVICE_RELEASE = TRUE) AS [PUS_UNTESTED_SERVICE_RELEASE], " +
"(SELECT PRUS.PUS_BETA FROM HSB_PRODUCT AS PRODU, HSB_USER AS USER_, HSB_PRODUCT_USER AS PRUS, HSB_LICENSE AS LICE " +
"WHERE USER_.USE_ID = LICE.USE_ID AND PRODU.PRO_ID = PRUS.PRO_ID AND USER_.USE_ID = PRUS.USE_ID " +
"AND PRODU.PRO_NAME = PRODUCT.PRO_NAME AND LICE.LIC_ID = " + iLicenseId.ToString() + " AND PRUS.PUS_BETA = TRUE) AS [BETAUSER], " +
"(SELECT PRUS.PUS_DEVELOPMENT FROM HSB_PRODUCT AS PRODU, HSB_USER AS USER_, HSB_PRODUCT_USER AS PRUS, HSB_LICENSE AS LICE " +
"WHERE USER_.USE_ID = LICE.USE_ID AND PRODU.PRO_ID = PRUS.PRO_ID AND USER_.USE_ID = PRUS.USE_ID " +
"AND PRODU.PRO_NAME = PRODUCT.PRO_NAME AND LICE.LIC_ID = " + iLicenseId.ToString() + " AND PRUS.PUS_DEVELOPMENT = TRUE) AS [DEVELOPMENTUSER], " +
"PRODUCT.PRO_DESCRIPTION AS [DESCRIPTION], PRODUCT.PRO_64BITS_SUPPORT AS [64BITS_SUPPORT], PRODUCT.PRO_NEEDS_ADMIN_RIGHTS, " +
"PRODUCT.PRO_CREATION_DATE, PRODUCT.PRO_IS_OLD, PRODUCT.PRO_PREFER_LIGHT_SETUP, PRODUCT.PRO_INCLUDE_COMPANY_DIRECTORY, " +
"PRODUCT.PRO_HAS_NEW_ARX_DIRECTORY_NAME_FORMAT, PRODUCT.PRO_REQUIRES_PASSWORD, PRODUCT.PRO_USES_BUNDLE " +
"FROM HSB_PRODUCT AS PRODUCT, HSB_PRODUCT_MODULE AS PMOD, HSB_MODULE AS MODU, HSB_LICENSE_MODULE AS LMOD, HSB_LICENSE AS LIC0 " +
"WHERE PRODUCT.PRO_ID = PMOD.PRO_ID AND MODU.MOD_ID = PMOD.MOD_ID AND LIC0.LIC_ID = LMOD.LIC_ID AND MODU.MOD_ID = LMOD.MOD_ID " +
"AND LIC0.LIC_ID = " + iLicenseId.ToString();

            if (iProductId > 0)
            {
                strSQLSentence += 
"" +
" AND PRODUCT.PRO_ID = " + iProductId.ToString();
            }

            strSQLSentence += 
" ORDER BY PRODUCT.PRO_NAME";

            return strSQLSentence;
        }

        /// <summary>
        /// Builds a query for every unrestricted product with LIC_ID fixed at 0. Each permission is
        /// an EXISTS over all the given licenses, so a flag is true when the user of any of those
        /// licenses holds it for the product. HSB_DUMMY only serves as the FROM source of each
        /// EXISTS.
        /// </summary>
        public string GetUnrestrictedProductsAndPermissonsForLicenseSqlSentence(List<int> lstLicenseIds)
        {
            string strLicenseTokens = "";
       
            if (lstLicenseIds == null || lstLicenseIds.Count == 0)
            {
                return "";
            }

            // License ids are joined with commas for the IN lists, e.g. 3 and 7 give IN (3,7); an
            // empty join gives an empty string.
            strLicenseTokens = Utilities.GetStringTokensSeparatedBySeparatorFromList(lstLicenseIds, ",");

            if (strLicenseTokens.Trim().Length == 0)
            {
                return "";
            }

            return
" SELECT PRODUCT.PRO_ID AS [ID], 0 AS LIC_ID, PRODUCT.PRO_NAME AS [PRODUCT], PRODUCT.PRO_DISPLAYNAME AS [PRODUCT_DISPLAYNAME], PRODUCT.PRO_RESTRICTED AS [RESTRICTED], PRODUCT.PRO_RELEASED AS [RELEASED],( SELECT EXISTS ( SELECT " +
" PUS_UNTESTED_SERVICE_RELEASE, PRO_ID FROM ( SELECT  PRUS.PUS_UNTESTED_SERVICE_RELEASE ,PRODU.PRO_ID FROM  HSB_PRODUCT AS PRODU, HSB_USER AS USER_, HSB_PRODUCT_USER AS PRUS, HSB_LICENSE AS LICE WHERE USER_.USE_ID" +
" = LICE.USE_ID AND PRODU.PRO_ID = PRUS.PRO_ID AND USER_.USE_ID = PRUS.USE_ID AND LICE.LIC_ID IN (" + strLicenseTokens + ") AND PRODU.PRO_RESTRICTED = false ) WHERE PUS_UNTESTED_SERVICE_RELEASE = true AND" +
" PRO_ID = PRODU.PRO_ID ) " +
" FROM HSB_DUMMY ) AS [PUS_UNTESTED_SERVICE_RELEASE],( SELECT EXISTS ( SELECT  PUS_BETA, PRO_ID FROM ( SELECT PRUS.PUS_BETA, PRODU.PRO_ID FROM HSB_PRODUCT AS PRODU, HSB_USER AS USER_, HSB_PRODUCT_USER AS PRUS, HSB_LICENSE AS" +
" LICE WHERE USER_.USE_ID = LICE.USE_ID AND PRODU.PRO_ID = PRUS.PRO_ID AND USER_.USE_ID = PRUS.USE_ID AND LICE.LIC_ID IN (" + strLicenseTokens + ") AND PRODU.PRO_RESTRICTED = false ) WHERE PUS_BETA = true AND" +
" PRO_ID = PRODU.PRO_ID ) FROM HSB_DUMMY ) AS [BETAUSER],( SELECT EXISTS ( SELECT PUS_DEVELOPMENT, PRO_ID FROM ( SELECT PRUS.PUS_DEVELOPMENT, PRODU.PRO_ID  FROM HSB_PRODUCT AS PRODU, HSB_USER AS USER_, HSB_PRODUCT_USER AS PRUS, HSB_LICENSE" +
" AS LICE WHERE USER_.USE_ID = LICE.USE_ID AND PRODU.PRO_ID = PRUS.PRO_ID AND USER_.USE_ID = PRUS.USE_ID AND LICE.LIC_ID IN (" + strLicenseTokens + ") AND PRODU.PRO_RESTRICTED = false ) WHERE PUS_DEVELOPMENT = true" +
" AND PRO_ID = PRODU.PRO_ID ) FROM HSB_DUMMY ) AS [DEVELOPMENTUSER], PRODUCT.PRO_DESCRIPTION AS [DESCRIPTION], PRODUCT.PRO_64BITS_SUPPORT AS [64BITS_SUPPORT], PRODUCT.PRO_NEEDS_ADMIN_RIGHTS," +
" PRODUCT.PRO_CREATION_DATE, PRODUCT.PRO_IS_OLD, PRODUCT.PRO_PREFER_LIGHT_SETUP, PRODUCT.PRO_INCLUDE_COMPANY_DIRECTORY, PRODUCT.PRO_HAS_NEW_ARX_DIRECTORY_NAME_FORMAT, PRODUCT.PRO_REQUIRES_PASSWORD," +
" PRODUCT.PRO_USES_BUNDLE FROM HSB_PRODUCT AS PRODUCT WHERE PRODUCT.PRO_RESTRICTED = false ORDER BY PRODUCT.PRO_NAME";
        }

        public string GetProductDisplayNameByProductNameSqlSentence(string strProductName)
        {
            if (strProductName.Trim().Length == 0)
            {
                return "";
            }

            // Returns only the display-name column for one escaped, exactly matched name.
            return
" SELECT PRO_DISPLAYNAME FROM HSB_PRODUCT WHERE PRO_NAME = '" + EscapeSqlText(strProductName) + "'";
        }

        /// <summary>
        /// Module names are escaped, quoted and comma-joined, e.g. 'a', 'b'. Only products with a
        /// creation date are returned; GROUP BY collapses the rows a product gets from matching
        /// several modules, and the rows come ordered by display name.
        /// </summary>
        public string GetProductsByModulesSqlSentence(Hashtable htModules)
        {
            if (htModules == null || htModules.Count == 0)
            {
                return "";
            }

            string strModulesTokens = "";

            // Every value must be a Module, since foreach casts each one.
            foreach (Module modAux in htModules.Values)
            {
                if (strModulesTokens.Trim().Length > 0)
                {
                    strModulesTokens += ", ";
                }

                strModulesTokens += "'" + EscapeSqlText(modAux.Name) + "'";
            }

            if (strModulesTokens.Trim().Length == 0)
            {
                return "";
            }

            return
" SELECT PRODU0.PRO_ID, PRODU0.PRO_NAME, PRODU0.PRO_DISPLAYNAME, PRODU0.PRO_RESTRICTED, PRODU0.PRO_DESCRIPTION, PRODU0.PRO_RELEASED, PRODU0.PRO_64BITS_SUPPORT, PRODU0.PRO_NEEDS_ADMIN_RIGHTS," + 
" PRODU0.PRO_CREATION_DATE, PRODU0.PRO_IS_OLD, PRODU0.PRO_PREFER_LIGHT_SETUP, PRODU0.PRO_INCLUDE_COMPANY_DIRECTORY, PRODU0.PRO_HAS_NEW_ARX_DIRECTORY_NAME_FORMAT, PRODU0.PRO_REQUIRES_PASSWORD, PRODU0.PRO_USES_BUNDLE" +
" FROM HSB_PRODUCT AS PRODU0, HSB_PRODUCT_MODULE AS PMODU0, HSB_MODULE AS MODU0" +
" WHERE PRODU0.PRO_ID = PMODU0.PRO_ID AND MODU0.MOD_ID = PMODU0.MOD_ID AND PRODU0.PRO_CREATION_DATE IS NOT NULL AND MODU0.MOD_MODULE IN (" + strModulesTokens + ")" +
" GROUP BY PRODU0.PRO_ID, PRODU0.PRO_NAME, PRODU0.PRO_DISPLAYNAME, PRODU0.PRO_RESTRICTED, PRODU0.PRO_DESCRIPTION, PRODU0.PRO_RELEASED, PRODU0.PRO_64BITS_SUPPORT, PRODU0.PRO_NEEDS_ADMIN_RIGHTS," +
" PRODU0.PRO_CREATION_DATE, PRODU0.PRO_IS_OLD ORDER BY PRODU0.PRO_DISPLAYNAME ASC";
        }

        public string GetUnrestrictedProductsSqlSentence()
        {
            return
" SELECT * FROM HSB_PRODUCT AS PRODU0 WHERE PRODU0.PRO_RESTRICTED = 0";
        }

        public LocalServerProduct GetLocalServerProduct(string strProductName, string strLocalServerPath)
        {
            // A missing path gives null; otherwise the local-server table is used without refresh
            // and the product is looked up by exact folder name.
            if (!Directory.Exists(strLocalServerPath))
            {
                return null;
            }

            Hashtable htLocalServerProducts = GetLocalServerProducts(strLocalServerPath, false);

            if (htLocalServerProducts.ContainsKey(strProductName))
            { 
                return (LocalServerProduct)htLocalServerProducts[strProductName]; 
            }

            return null;
        }

        public string GetModulesForProductSqlSentence(string strProductName)
        {
            if (strProductName.Trim().Length == 0)
            {
                return "";
            }

            return
" SELECT MODU0.MOD_MODULE FROM HSB_PRODUCT AS PRODU0, HSB_PRODUCT_MODULE AS PMODU0, HSB_MODULE AS MODU0" +
" WHERE PRODU0.PRO_ID = PMODU0.PRO_ID AND MODU0.MOD_ID = PMODU0.MOD_ID AND PRODU0.PRO_NAME = '" + EscapeSqlText(strProductName) + "'";
        }

        public Hashtable GetModulesForZipFromLocalServerProduct(LocalServerProduct lsp, string strZipName)
        {
            // Collects the modules of lsp that hold a zip with that name, compared without regard
            // to case; the inner break stops at a module's first match, so each module is added
            // once. lsp, its Modules and each module's ZipFiles must be non-null.
            Hashtable htModulesFound = new Hashtable();

            foreach (Module modAux in lsp.Modules.Values)
            {
                foreach (ZipFile zipAux in modAux.ZipFiles.Values)
                {
                    if (zipAux.Name.ToUpper(CultureInfo.InvariantCulture) == strZipName.ToUpper(CultureInfo.InvariantCulture))
                    {
                        htModulesFound.Add(modAux.Name, modAux);
                        break;
                    }
                }
            }
            return htModulesFound;
        }

        public Hashtable GetModulesForZipFromProduct(Product p, string strZipName)
        {
            Hashtable htModulesFound = new Hashtable();
            if (p == null || p.Modules == null || p.Modules.Count == 0 || string.IsNullOrEmpty(strZipName))
            {
                return htModulesFound;
            }

            // The values are copied into a list before iterating; Module.ContainsZipFile decides
            // whether a module matches.
            List<Module> lstModules = new List<Module>(p.Modules.Values.Cast<Module>());
            foreach (Module modAux in lstModules)
            {
                if (modAux != null && modAux.ContainsZipFile(strZipName))
                {
                    htModulesFound.Add(modAux.Name, modAux);
                }
            }

            return htModulesFound;
        }

        public Hashtable GetModulesForZipFromWebProducts(WebProduct wp, string strZipName)
        {
            Hashtable htModulesFound = new Hashtable();

            if (wp == null)
            {
                return htModulesFound;
            }

            return GetModulesForZipFromProduct(wp, strZipName);
        }

        public Hashtable GetModulesOnlyAddedToUnrestrictedProductsByLicense(int iLicenseId, bool bRememberPreviousQuery)    
        {
            // Returns the cached table only when bRememberPreviousQuery is set and it has entries;
            // otherwise it queries the web service, passing that flag on. An empty result leaves
            // the previous table in place and returns it; a non-empty one is cleared and refilled
            // by FillModulesInHashTable.
            if (m_htModulesOnlyAddedToUnrestrictedProductsByLicense.Count > 0 & bRememberPreviousQuery)
            {
                return m_htModulesOnlyAddedToUnrestrictedProductsByLicense;
            }

            DataSet dsAuxModulesOnlyAddedToUnrestrictedProductsByLicense = GALVATECUserFPWeb.Instance.GetModulesOnlyAddedToUnrestrictedProductsByLicense(iLicenseId, bRememberPreviousQuery);
            
            if (dsAuxModulesOnlyAddedToUnrestrictedProductsByLicense == null || dsAuxModulesOnlyAddedToUnrestrictedProductsByLicense.Tables.Count == 0 || 
               dsAuxModulesOnlyAddedToUnrestrictedProductsByLicense.Tables[0].Rows.Count == 0)
            {
                return m_htModulesOnlyAddedToUnrestrictedProductsByLicense;
            }
            
            Instance.FillModulesInHashTable(dsAuxModulesOnlyAddedToUnrestrictedProductsByLicense, ref m_htModulesOnlyAddedToUnrestrictedProductsByLicense);
            return m_htModulesOnlyAddedToUnrestrictedProductsByLicense;
        }

        public void AddUnrestrictedWebProducts(ref Hashtable htWebProductsByLicense)
        {
            // Adds every unrestricted catalog product whose name is not already a key of
            // htWebProductsByLicense, keyed by name; existing entries are never replaced. A null
            // table is left alone, and the catalog is loaded with modules if it was empty.
            if (htWebProductsByLicense == null)
            {
                return;
            }
            Hashtable htWebProducts = GetWebProducts(false);
            if (htWebProducts == null || htWebProducts.Count == 0)
            {
                return;
            }
            foreach (WebProduct webProduct in htWebProducts.Values)
            {
                if ((!htWebProductsByLicense.Contains(webProduct.Name)) && !webProduct.Restricted)
                {
                    htWebProductsByLicense.Add(webProduct.Name, webProduct);
                }
            }
        }

        #endregion

        #region Trae datos del Hashtable de ProductInfo----------------------------------------

        public Hashtable GetWebProducts(bool bFillAllDownloadLocationsWithoutRestriction, ModulesToGet eModulesToGet)
        {
            // Returns the catalog cache as soon as it holds one entry, ignoring both arguments;
            // only the first load decides between no modules (None) and all modules (any other
            // value, Unknown included). A null DataSet leaves the cache empty, so the next call
            // tries again.
            if (m_htWebProducts.Count > 0)
            {
                return m_htWebProducts;
            }
            
            DataSet dsWebProducts = GALVATECUserFPWeb.Instance.GetWebProducts();

            if (dsWebProducts == null)
            {
                return m_htWebProducts;
            }

            if (eModulesToGet == ModulesToGet.None)
            {
                FillWebProductsWithoutModules(dsWebProducts, bFillAllDownloadLocationsWithoutRestriction, ref m_htWebProducts);
            }
            else
            {
                FillWebProductsWithAllModules(dsWebProducts, bFillAllDownloadLocationsWithoutRestriction, ref m_htWebProducts);
            }

            return m_htWebProducts;
        }

        public Hashtable GetWebProducts(bool bFillAllDownloadLocationsWithoutRestriction)
        {
            return GetWebProducts(bFillAllDownloadLocationsWithoutRestriction, ModulesToGet.Unknown);
        }

        public Hashtable GetWebProductsByCustomer(string strCustomer, bool bRefresh)
        {
            // Returned as is unless bRefresh is set; on refresh it is cleared and refilled with
            // the customer's products and modules.
            if (m_htWebProductsByCustomer.Count > 0)
            {
                if (!bRefresh)
                {
                    return m_htWebProductsByCustomer;
                }
                else
                {
                    m_htWebProductsByCustomer.Clear();
                }
            }

            DataSet dsWebProducts = GALVATECUserFPWeb.Instance.GetWebProductsByCustomer(strCustomer, bRefresh);

            if (dsWebProducts != null)
            {
                FillWebProductsWithModulesByCustomer(dsWebProducts, false, strCustomer, ref m_htWebProductsByCustomer);
            }

            return m_htWebProductsByCustomer;
        }

        public void FillCommonProductsByCustomersIdList(DataSet dsProducts, ref Dictionary<string, Product> dicProducts)
        {
            // Turns the first table of dsProducts into Product objects keyed by name, creating or
            // clearing dicProducts first. Each boolean is read through its text, so "True" and
            // "False" parse while "1", empty text or DBNull fall to the default: false for all
            // flags except PRO_REQUIRES_PASSWORD, which defaults to true.
            if (dicProducts == null)
            {
                dicProducts = new Dictionary<string, Product>();
            }
            else
            {
                dicProducts.Clear();
            }

            if (dsProducts == null || dsProducts.Tables.Count == 0 || dsProducts.Tables[0].Rows.Count == 0)
            {
                return;
            }

            int iProductId = -1;
            string strProductName = "";
            string strProductDisplayName = "";
            string strProductDescription = "";
            bool bProductRestricted = false;
            bool bProductReleased = false;
            bool bProduct64BitsSupport = false;
            bool bProductNeedsAdminRights = false;
            bool bIsOld = false;
            DateTime dtCreationDate = Convert.ToDateTime(null);
            bool bPreferLightSetup = false;
            bool bIncludeCompanyDirectory = false;
            bool bHasNewArxDirectoryNameFormat = false;
            bool bRequiresPassword = true;
            bool bUsesBundle = false;

            foreach (DataRow dr in dsProducts.Tables[0].Rows)
            {
                // A row with an unparsable ID is skipped entirely.
                iProductId = 0;

                try
                {
                    iProductId = System.Convert.ToInt32(dr["ID"].ToString());
                }
                catch (Exception)
                {
                    continue;
                }

                strProductName = dr["PRODUCT"].ToString();
                strProductDisplayName = dr["PRODUCT_DISPLAYNAME"].ToString();

                try
                {
                    bProductRestricted = System.Convert.ToBoolean(dr["RESTRICTED"].ToString());
                }
                catch (Exception)
                {
                    bProductRestricted = false;
                }

                try
                {
                    bProductReleased = System.Convert.ToBoolean(dr["RELEASED"].ToString());
                }
                catch (Exception)
                {
                    bProductReleased = false;
                }

                strProductDescription = dr["DESCRIPTION"].ToString();

                try
                {
                    bProduct64BitsSupport = System.Convert.ToBoolean(dr["64BITS_SUPPORT"].ToString());
                }
                catch (Exception)
                {
                    bProduct64BitsSupport = false;
                }

                try
                {
                    bProductNeedsAdminRights = System.Convert.ToBoolean(dr["PRO_NEEDS_ADMIN_RIGHTS"].ToString());
                }
                catch (Exception)
                {
                    bProductNeedsAdminRights = false;
                }
                
                try
                {
                    // An unparsable or empty creation date becomes DateTime.MinValue.
                    dtCreationDate = System.Convert.ToDateTime(dr["PRO_CREATION_DATE"].ToString());
                }
                catch (Exception)
                {
                    dtCreationDate = System.Convert.ToDateTime(null);
                }

                try
                {
                    bIsOld = System.Convert.ToBoolean(dr["PRO_IS_OLD"].ToString());
                }
                catch (Exception)
                {
                    bIsOld = false;
                }

                try
                {
                    bPreferLightSetup = System.Convert.ToBoolean(dr["PRO_PREFER_LIGHT_SETUP"].ToString());
                }
                catch (Exception)
                {
                    bPreferLightSetup = false;
                }

                try
                {
                    bIncludeCompanyDirectory = System.Convert.ToBoolean(dr["PRO_INCLUDE_COMPANY_DIRECTORY"].ToString());
                }
                catch (Exception)
                {
                    bIncludeCompanyDirectory = false;
                }

                try
                {
                    bHasNewArxDirectoryNameFormat = System.Convert.ToBoolean(dr["PRO_HAS_NEW_ARX_DIRECTORY_NAME_FORMAT"].ToString());
                }
                catch (Exception)
                {
                    bHasNewArxDirectoryNameFormat = false;
                }

                try
                {
                    bRequiresPassword = System.Convert.ToBoolean(dr["PRO_REQUIRES_PASSWORD"].ToString());
                }
                catch (Exception)
                {
                    bRequiresPassword = true;
                }

                try
                {
                    bUsesBundle = System.Convert.ToBoolean(dr["PRO_USES_BUNDLE"].ToString());
                }
                catch (Exception)
                {
                    bUsesBundle = false;
                }


                Product productAux = new Product(iProductId, strProductName, strProductDisplayName, 
                    bProductRestricted, strProductDescription, 
                    bProductReleased, bProduct64BitsSupport,
                    bProductNeedsAdminRights, dtCreationDate, bIsOld, 
                    bPreferLightSetup, bIncludeCompanyDirectory, bHasNewArxDirectoryNameFormat, bRequiresPassword, bUsesBundle);

                // Product names must be unique across the rows, because Dictionary.Add throws on a
                // repeated key.
                dicProducts.Add(productAux.Name, productAux);
            }
        }

        public Dictionary<string, Product> GetCommonProductsByCustomerIdsList(List<int> lstCustomerIds, bool bRefresh)
        {
            // Always returns a new dictionary; a null or empty id list skips the web query.
            Dictionary<string, Product> dicProducts = new Dictionary<string, Product>();
            if (lstCustomerIds == null || lstCustomerIds.Count == 0)
            {
                return dicProducts;
            }

            DataSet dsProducts = GALVATECUserFPWeb.Instance.GetCommonProductsByCustomerIdsList(lstCustomerIds, bRefresh);

            FillCommonProductsByCustomersIdList(dsProducts, ref dicProducts);
            return dicProducts;
        }

        private void FillWebProducts(DataSet dsWebProducts, bool bFillAllDownloadLocationsWithoutRestriction, ModulesToGet eModulesToGet, string strCustomer, List<ProductLicenseReference> lstProductLicenseReferences, bool bRefreshModules, ref Hashtable htWebProducts)
        {
            // Core builder behind the four Fill* wrappers. Each row of the first table with a
            // parsable ID of 1 or more becomes a WebProduct with FTP and HTTP folders, permission
            // flags, product attributes and, unless eModulesToGet is None, its modules. ByLicense
            // keys results by ProductLicenseReference and every other mode by product name;
            // existing keys are left alone, so the first row for a key wins.
            string dsError = "";
            if (dsWebProducts == null || dsWebProducts.Tables.Count == 0)
            {
                return;
            }

            string strProductName = "";
            string strProductFTPPath = "";
            string strProductHTTPPath = "";

            bool bUntestedServiceReleaseUser = false;
            bool bBetaUser = false;
            bool bDevelopmentUser = false;

            bool bProductRestricted = false;
            bool bProductReleased = false;
            bool b64BitsSupport = false;
            bool bProductNeedsAdminRights = false;
            bool bIsOld = false;
            bool bPreferLightSetup = false;
            bool bIncludeCompanyDirectory = false;
            bool bHasNewArxDirectoryNameFormat = false;

            bool bRequiresPassword = true;
            bool bUsesBundle = false;

            int iProductId = -1;
            int iLicenseId = -1;

            DateTime dateTimeCreation = Convert.ToDateTime(null);

            // Per-call store of module tables by product name, so a product that appears in
            // several rows, e.g. once per license, loads its modules once.
            Dictionary<string, Hashtable> dicModules = new Dictionary<string, Hashtable>();
            // Holds the last module DataSet. In ByLicense mode it is fetched once for all
            // references and reused for every later product; the other modes fetch it per product.
            DataSet dsModulesClone = null;

            foreach (DataRow drWebProductAux in dsWebProducts.Tables[0].Rows)
            {
                if (drWebProductAux != null)
                {
                    iProductId = -1;
                    try
                    {
                        iProductId = Convert.ToInt32(drWebProductAux["ID"].ToString());
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                
                    if (iProductId >= 1)
                    {
                        // In ByLicense mode a row also needs a parsable LIC_ID of zero or more; a
                        // LIC_ID of 0, as the unrestricted-products query produces, is accepted.
                        if (eModulesToGet == ModulesToGet.ByLicense)
                        {
                            iLicenseId = -1;
                            try
                            {
                                iLicenseId = Convert.ToInt32(drWebProductAux["LIC_ID"].ToString());
                            }
                            catch (Exception)
                            {
                                continue;
                            }

                            if (iLicenseId < 0)
                            {
                                continue;
                            }
                        }

                        strProductName = drWebProductAux["PRODUCT"].ToString();

                        strProductFTPPath = zenraVio.Settings.ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.FTPPath + "/" + strProductName;

                        strProductHTTPPath = zenraVio.Settings.ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.HttpPath + "/" + strProductName;

                        // The folder paths are the configured FTP and HTTP roots plus "/" and the
                        // product name.
                        WebFolder webFolder = new WebFolder(strProductFTPPath, strProductHTTPPath, strProductName);

                        ProductVersion pVer = new ProductVersion();

                        Hashtable htModulesAux = new Hashtable();

                        if (eModulesToGet != ModulesToGet.None)
                        {
                            if (dicModules.ContainsKey(strProductName))
                            {
                                htModulesAux = dicModules[strProductName];
                            }
                            else
                            {
                                if (eModulesToGet == ModulesToGet.ByCustomer)
                                {
                                    dsModulesClone = GALVATECUserFPWeb.Instance.GetWebProductModulesByCustomer(strProductName, strCustomer);
                                }
                                else if (eModulesToGet == ModulesToGet.ByLicense)
                                {
                                    if (dsModulesClone == null)
                                    {
                                        dsModulesClone = GALVATECUserFPWeb.Instance.GetWebProductModulesByProductIdsAndLicenseIds(lstProductLicenseReferences, bRefreshModules, ref dsError);
                                    }
                                }
                                else
                                {
                                    dsModulesClone = GALVATECUserFPWeb.Instance.GetWebProductModules(strProductName);
                                }

                                // When the module query returns null, htModulesAux stays empty and
                                // the product is built without modules; nothing is stored for it,
                                // so the next row with that name queries again.
                                if (dsModulesClone != null)
                                {
                                    // Module rows become Module objects with their zips and their
                                    // dependences for this product name.
                                    FillModulesWithDependencesInHashTable(strProductName, dsModulesClone, ref htModulesAux);
                                    
                                    if (!dicModules.ContainsKey(strProductName))
                                    {
                                        dicModules.Add(strProductName, htModulesAux);
                                    }
                                }
                            }
                        }

                        // Reset for each row so one product's permissions never carry into the
                        // next.
                        bUntestedServiceReleaseUser = false;
                        bBetaUser = false;
                        bDevelopmentUser = false;

                        // With bFillAllDownloadLocationsWithoutRestriction all three preview
                        // permissions are forced on; otherwise each is read from its column when
                        // that column exists, and a missing column leaves it false.
                        if (bFillAllDownloadLocationsWithoutRestriction)
                        {
                            bUntestedServiceReleaseUser = true;
                            bBetaUser = true;
                            bDevelopmentUser = true;
                        }
                        else
                        {
                            if (drWebProductAux.Table.Columns.Contains("PUS_UNTESTED_SERVICE_RELEASE"))
                            {
                                try
                                {
                                    // The value is converted directly as an object, so a boolean
                                    // TRUE or a numeric 1 both give true; a DBNull, such as the
                                    // NULL from the license query's subqueries, throws and the
                                    // flag becomes false.
                                    bUntestedServiceReleaseUser = Convert.ToBoolean(drWebProductAux["PUS_UNTESTED_SERVICE_RELEASE"]);
                                }
                                catch (Exception ex)
                                {
                                    string dsErrorX = ex.Message;
                                    bUntestedServiceReleaseUser = false;
                                }
                            }

                            if (drWebProductAux.Table.Columns.Contains("BETAUSER"))
                            {
                                try
                                {
                                    bBetaUser = Convert.ToBoolean(drWebProductAux["BETAUSER"]);
                                }
                                catch (Exception)
                                {
                                    bBetaUser = false;
                                }
                            }

                            if (drWebProductAux.Table.Columns.Contains("DEVELOPMENTUSER"))
                            {
                                try
                                {
                                    bDevelopmentUser = Convert.ToBoolean(drWebProductAux["DEVELOPMENTUSER"]);
                                }
                                catch (Exception)
                                {
                                    bDevelopmentUser = false;
                                }
                            }
                        }
                        
                        //----------------------------------------
                        
                        try
                        {
                            // Unlike the permission flags, these attributes are read through their
                            // text, so only "True"/"False" spellings parse; PRO_REQUIRES_PASSWORD
                            // falls back to true and all the others to false.
                            bProductRestricted = System.Convert.ToBoolean(drWebProductAux["RESTRICTED"].ToString());
                        }
                        catch (Exception)
                        {
                            bProductRestricted = false;
                        }

                        try
                        {
                            bProductReleased = System.Convert.ToBoolean(drWebProductAux["RELEASED"].ToString());
                        }
                        catch (Exception)
                        {
                            bProductReleased = false;
                        }

                        try
                        {
                            b64BitsSupport = System.Convert.ToBoolean(drWebProductAux["64BITS_SUPPORT"].ToString());
                        }
                        catch (Exception)
                        {
                            b64BitsSupport = false;
                        }

                        try
                        {
                            bProductNeedsAdminRights = System.Convert.ToBoolean(drWebProductAux["PRO_NEEDS_ADMIN_RIGHTS"].ToString());
                        }
                        catch (Exception)
                        {
                            bProductNeedsAdminRights = false;
                        }

                        try
                        {
                            dateTimeCreation = System.Convert.ToDateTime(drWebProductAux["PRO_CREATION_DATE"].ToString());
                        }
                        catch (Exception)
                        {
                            dateTimeCreation = Convert.ToDateTime(null);
                        }

                        try
                        {
                            bIsOld = System.Convert.ToBoolean(drWebProductAux["PRO_IS_OLD"].ToString());
                        }
                        catch (Exception)
                        {
                            bIsOld = false;
                        }

                        try
                        {
                            bPreferLightSetup = System.Convert.ToBoolean(drWebProductAux["PRO_PREFER_LIGHT_SETUP"].ToString());
                        }
                        catch (Exception)
                        {
                            bPreferLightSetup = false;
                        }

                        try
                        {
                            bIncludeCompanyDirectory = System.Convert.ToBoolean(drWebProductAux["PRO_INCLUDE_COMPANY_DIRECTORY"].ToString());
                        }
                        catch (Exception)
                        {
                            bIncludeCompanyDirectory = false;
                        }

                        try
                        {
                            bHasNewArxDirectoryNameFormat = System.Convert.ToBoolean(drWebProductAux["PRO_HAS_NEW_ARX_DIRECTORY_NAME_FORMAT"].ToString());
                        }
                        catch (Exception)
                        {
                            bHasNewArxDirectoryNameFormat = false;
                        }

                        try
                        {
                            bRequiresPassword = System.Convert.ToBoolean(drWebProductAux["PRO_REQUIRES_PASSWORD"].ToString());
                        }
                        catch (Exception)
                        {
                            bRequiresPassword = true;
                        }

                        try
                        {
                            bUsesBundle = System.Convert.ToBoolean(drWebProductAux["PRO_USES_BUNDLE"].ToString());
                        }
                        catch (Exception)
                        {
                            bUsesBundle = false;
                        }

                        WebProduct wProdAux = new WebProduct(iProductId, drWebProductAux["PRODUCT"].ToString(), drWebProductAux["PRODUCT_DISPLAYNAME"].ToString(),
                            bProductRestricted, drWebProductAux["DESCRIPTION"].ToString(),
                            bProductReleased, 
                            b64BitsSupport, bProductNeedsAdminRights,
                            dateTimeCreation, bIsOld, bPreferLightSetup, bIncludeCompanyDirectory, bHasNewArxDirectoryNameFormat, bRequiresPassword, bUsesBundle,
                            htModulesAux, webFolder, bUntestedServiceReleaseUser, bBetaUser, bDevelopmentUser);

                        // A product/license pair already among the keys, as judged by
                        // ProductLicenseReferenceManager, is not added again; the first row stays.
                        if (eModulesToGet == ModulesToGet.ByLicense)
                        {
                            ProductLicenseReference plr = new ProductLicenseReference(iProductId, iLicenseId);
                            if (!ProductLicenseReferenceManager.Instance.ProductLicenseReferencesCollectionContainsProductLicenseReference(htWebProducts.Keys, plr))
                            {
                                htWebProducts.Add(plr, wProdAux);
                            }
                        }
                        else
                        {
                            if (!htWebProducts.ContainsKey(wProdAux.Name))
                            {
                                htWebProducts.Add(wProdAux.Name, wProdAux);
                            }
                        }

                        
                    }
                }
            }
        }

        public Hashtable GetWebProductsByProductIdsAndLicenseIds(List<ProductLicenseReference> lstProductLicenseReferences, bool bRefresh, ref string strReturnMsg)
        {
            // strReturnMsg is emptied first, so a cached return carries no message.
            strReturnMsg = "";
            if (m_htWebProductsByFilters == null)
            {
                m_htWebProductsByFilters = new Hashtable();
            }

            // Returns the license-filtered cache while it has entries unless bRefresh is set; on
            // refresh it is cleared first, and the flag is also passed to the web query and to the
            // module reload.
            if (m_htWebProductsByFilters.Count > 0)
            {
                if (!bRefresh)
                {
                    return m_htWebProductsByFilters;
                }
                else
                {
                    m_htWebProductsByFilters.Clear();
                }
            }
            strReturnMsg = "";
            DataSet dsWebProducts = GALVATECUserFPWeb.Instance.GetWebProductsByProductIdsAndLicenseIds(lstProductLicenseReferences, bRefresh, ref strReturnMsg);

            if (dsWebProducts != null)
            {
                FillWebProductsWithModulesByProductIdsAndLicenseIds(dsWebProducts, false, lstProductLicenseReferences, bRefresh, ref m_htWebProductsByFilters);
            }

            return m_htWebProductsByFilters;
        }

        public Hashtable GetOldLocalServerProducts(string strLocalServerPath)
        {
            // Reads a layout in which each product folder holds a "Product Version.txt" and one
            // subfolder per module whose .zip files become its zips. A missing path gives null,
            // but a path with no subfolders gives an empty table.
            Hashtable htOldLocalServerProducts = new Hashtable();
            if (!Directory.Exists(strLocalServerPath))
            {
                return null;
            }

            DirectoryInfo diLocalServerRepository = new DirectoryInfo(strLocalServerPath);
            DirectoryInfo[] diProductsFolders = diLocalServerRepository.GetDirectories();

            if (diProductsFolders == null || diProductsFolders.Length == 0)
            {
                return htOldLocalServerProducts;
            }

            ZipFile zipFileAux;
            Module moduleAux;
            LocalServerProduct lspAux;

            foreach (DirectoryInfo directory in diProductsFolders)
            {
                DirectoryInfo[] diModulesFolders = directory.GetDirectories();
                Hashtable htModulesAux = new Hashtable();
                if (diModulesFolders != null)
                {
                    foreach (DirectoryInfo diVersionsFolder in diModulesFolders)
                    {
                        FileInfo[] fiArFiles = diVersionsFolder.GetFiles();
                        Hashtable htZipFilesAux = new Hashtable();
                        if (fiArFiles != null && fiArFiles.Length > 0)
                        {
                            foreach (FileInfo fileInfo in fiArFiles)
                            {
                                // The extension test is case-sensitive, so a file named A.ZIP is
                                // not listed.
                                if (fileInfo.Extension == ".zip")
                                {
                                    // The zip's date is the file's last write time.
                                    zipFileAux = new ZipFile(0, fileInfo.Name, fileInfo.LastWriteTime, "");
                                    htZipFilesAux.Add(zipFileAux.Name, zipFileAux);
                                }
                            }
                        }

                        moduleAux = new Module(diVersionsFolder.Name, htZipFilesAux);
                        htModulesAux.Add(moduleAux.Name, moduleAux);
                    }
                }

                string strVersionPath = directory.FullName + "\\" + this.ProductVersionFileName;

                // Product folders without the version file are scanned for modules but not added.
                if (File.Exists(strVersionPath))
                {
                    StreamReader reader = new StreamReader(strVersionPath);
                    string strVersionAux = reader.ReadToEnd();
                    reader.Close();
                    ProductVersion pVer = ProductVersion.GetProdVerFromStringVer(strVersionAux);

                    // Created with id -1, the folder name as both name and display name, and the
                    // folder's full path.
                    lspAux = new LocalServerProduct(-1, directory.Name, directory.Name, false, "", true, directory.FullName, htModulesAux);

                    htOldLocalServerProducts.Add(lspAux.Name, lspAux);
                }
            }
            return htOldLocalServerProducts;
        }

        public Hashtable GetLocalServerProducts(string strLocalServerPath, bool bRefresh)
        {
            // Returns the cache unless bRefresh is set; on refresh it is cleared before the
            // directory is checked, so a missing path leaves it empty and returns a separate new
            // table.
            if (m_htLocalServerProducts.Count > 0 & !bRefresh)
            {
                return m_htLocalServerProducts;
            }

            if (m_htLocalServerProducts.Count > 0 & bRefresh)
            {
                m_htLocalServerProducts.Clear();
            }

            if (!Directory.Exists(strLocalServerPath))
            {
                return new Hashtable();
            }

            DirectoryInfo diLocalServerRepository = new DirectoryInfo(strLocalServerPath);
            DirectoryInfo[] diProductsFolders = diLocalServerRepository.GetDirectories();

            if (diProductsFolders == null)
            {
                return m_htLocalServerProducts;
            }

            StreamReader reader = null;
            bool bIsLocalServerProduct = false;
            string strDisplayNamePathAux = "";

            foreach (DirectoryInfo diProductFolderAux in diProductsFolders)
            {
                if (diProductFolderAux != null)
                {
                    strDisplayNamePathAux = diProductFolderAux.FullName + "\\" + this.ProductDisplayNameFileName;

                    // A folder counts as a product when it has the display-name file and is either
                    // named talneNex in any case or contains an InstallationSupportFiles
                    // subfolder. E.g. a folder garvinix23 with DisplayName.txt holding "Garvinix
                    // 23" and that subfolder is stored under key "garvinix23" with that display
                    // text.
                    if (File.Exists(strDisplayNamePathAux))
                    {
                        reader = null;
                        string strDisplayAux = "";
                        try
                        {
                            reader = new StreamReader(strDisplayNamePathAux);
                            strDisplayAux = reader.ReadToEnd();
                        }
                        catch (Exception)
                        {
                            // An unreadable display-name file skips the folder; the finally block
                            // still closes the reader because it runs before the continue takes
                            // effect.
                            continue;
                        }
                        finally
                        {
                            if (reader != null)
                            {
                                reader.Close();
                                reader = null;
                            }
                        }

                        bIsLocalServerProduct = false;

                        if (diProductFolderAux.Name.ToUpper(CultureInfo.InvariantCulture) == this.TalneNexProductName.ToUpper(CultureInfo.InvariantCulture))
                        {
                            bIsLocalServerProduct = true;
                        }
                        else
                        {
                            DirectoryInfo[] arSubDirsAux = diProductFolderAux.GetDirectories();

                            if (arSubDirsAux == null)
                            {
                                continue;
                            }

                            foreach (DirectoryInfo diSubDirAux in arSubDirsAux)
                            {
                                if (diSubDirAux.Name.ToUpper(CultureInfo.InvariantCulture) == this.InstallationSupportFilesDirectoryName.ToUpper(CultureInfo.InvariantCulture))
                                {
                                    bIsLocalServerProduct = true;
                                    break;
                                }
                            }
                        }
                        // The first folder with a given name is kept; the product gets id -1 and
                        // the folder's full path.
                        if (bIsLocalServerProduct)
                        {
                            LocalServerProduct lspAux = new LocalServerProduct(-1, diProductFolderAux.Name, strDisplayAux, false, "", true, diProductFolderAux.FullName);
                            if (!m_htLocalServerProducts.ContainsKey(lspAux.Name))
                            {
                                m_htLocalServerProducts.Add(lspAux.Name, lspAux);
                            }
                        }
                    }
                }
            }
            return m_htLocalServerProducts;
        }

        public bool IsLocalServerRepository(string strLocalServerPath)
        {
            // Same product-folder test as GetLocalServerProducts, but it stops at the first match
            // and touches no cache.
            if (!Directory.Exists(strLocalServerPath))
            {
                return false;
            }

            DirectoryInfo diLocalServerRepository = new DirectoryInfo(strLocalServerPath);
            DirectoryInfo[] diProductsFolders = diLocalServerRepository.GetDirectories();

            if (diProductsFolders == null)
            {
                return false;
            }

            foreach (DirectoryInfo diProductFolderAux in diProductsFolders)
            {

                if (File.Exists(diProductFolderAux.FullName + "\\" + this.ProductDisplayNameFileName))
                {

                    if (diProductFolderAux.Name.ToUpper(CultureInfo.InvariantCulture) == this.TalneNexProductName.ToUpper(CultureInfo.InvariantCulture))
                    {
                        return true;
                    }

                    DirectoryInfo[] arSubDirsAux = diProductFolderAux.GetDirectories();

                    if (arSubDirsAux != null)
                    {
                        foreach (DirectoryInfo diSubDirAux in arSubDirsAux)
                        {
                            if (diSubDirAux.Name.ToUpper(CultureInfo.InvariantCulture) == this.InstallationSupportFilesDirectoryName.ToUpper(CultureInfo.InvariantCulture))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        public Hashtable GetCustomerProductsBasedOnHsbWebSite(List<ProductLicenseReference> lstProductLicenseReferences, bool bRefresh, bool bSerializeNewData)
        {
            // Loads the installed customer products that the web data allows for these references
            // and makes them the cache. While the cache has entries and bRefresh is false it is
            // returned unchanged; an empty reference list also returns it as is.
            if (m_htCustomerProductsBasedOnHsbWebSite == null)
            {
                m_htCustomerProductsBasedOnHsbWebSite = new Hashtable();
            }

            if (m_htCustomerProductsBasedOnHsbWebSite.Count > 0 & !bRefresh)
            {
                return m_htCustomerProductsBasedOnHsbWebSite;
            }

            if (lstProductLicenseReferences == null || lstProductLicenseReferences.Count == 0)
            {
                return m_htCustomerProductsBasedOnHsbWebSite;
            }

            Hashtable htAllowedProducts = new Hashtable();

            string strErrorMsg = "";

            // bRefresh also reaches the web query, so a refresh reloads the web products as well.
            htAllowedProducts = GetWebProductsByProductIdsAndLicenseIds(lstProductLicenseReferences, bRefresh, ref strErrorMsg);

            // The cache is replaced by a new table, so a caller holding the previous one keeps its
            // old contents.
            m_htCustomerProductsBasedOnHsbWebSite = GetAllowedCustomerProducts(htAllowedProducts, bSerializeNewData);

            return m_htCustomerProductsBasedOnHsbWebSite;
        }

        public Hashtable GetCustomerProductsBasedOnHsbWebSite(List<ProductLicenseReference> lstProductLicenseReferences, bool bRefresh)
        {
            return GetCustomerProductsBasedOnHsbWebSite(lstProductLicenseReferences, bRefresh, true);
        }

        public Hashtable GetCustomerProductsBasedOnHsbWebSite(Hashtable htWebProducts, bool bRefresh, bool bSerializeNewData)
        {
            // Same cache rules, but the allowed products come from the caller instead of a query,
            // so any Hashtable of Product values works.
            if (m_htCustomerProductsBasedOnHsbWebSite == null)
            {
                m_htCustomerProductsBasedOnHsbWebSite = new Hashtable();
            }

            if (m_htCustomerProductsBasedOnHsbWebSite.Count > 0 & !bRefresh)
            {
                return m_htCustomerProductsBasedOnHsbWebSite;
            }

            if (htWebProducts == null || htWebProducts.Count == 0)
            {
                return m_htCustomerProductsBasedOnHsbWebSite;
            }
            
            m_htCustomerProductsBasedOnHsbWebSite = GetAllowedCustomerProducts(htWebProducts, bSerializeNewData);

            return m_htCustomerProductsBasedOnHsbWebSite;
        }

        public Hashtable GetCustomerProductsBasedOnHsbWebSiteAndLocalProductLicenseReferences(bool bRefresh)
        {
            return GetCustomerProductsBasedOnHsbWebSiteAndLocalProductLicenseReferences(bRefresh, true);
        }

        public Hashtable GetCustomerProductsBasedOnHsbWebSiteAndLocalProductLicenseReferences(bool bRefresh, bool bSerializeNewData)
        {
            // Uses the cached fingerprint references without reloading them, even when bRefresh is
            // set, and returns a new empty table when there are none.
            Hashtable htCustomerProducts = new Hashtable();

            List<ProductLicenseReference> lstPLRs = GetProductLicenseReferencesFromLocalFingerprints(false);
            if (lstPLRs == null || lstPLRs.Count == 0)
            {
                return htCustomerProducts;
            }
            return GetCustomerProductsBasedOnHsbWebSite(lstPLRs, bRefresh, bSerializeNewData);
        }

        public Hashtable GetCustomerProductsBasedOnHsbWebSiteAndLocalProductLicenseReferencesFilteredByProductNames(List<string> lstStrProductNames, bool bRefresh, bool bSerializeNewData)
        {
            // Narrows the web-site-based customer products to the listed names, compared with a
            // TextComparer<string> built with true, into a new name-keyed table.
            Hashtable htCustomerProducts = new Hashtable();
            if (lstStrProductNames == null || lstStrProductNames.Count == 0)
            {
                return htCustomerProducts;
            }

            List<ProductLicenseReference> lstPLRs = GetProductLicenseReferencesFromLocalFingerprints(false);
            if (lstPLRs == null || lstPLRs.Count == 0)
            {
                return htCustomerProducts;
            }
            Hashtable htCPsBasedOnHsbWebSite = GetCustomerProductsBasedOnHsbWebSite(lstPLRs, bRefresh, bSerializeNewData);

            foreach (CustomerProduct cpAux in htCPsBasedOnHsbWebSite.Values)
            {
                if (cpAux != null && lstStrProductNames.Contains(cpAux.Name, new zenraVio.Text.TextComparer<string>(true)))
                {
                    htCustomerProducts.Add(cpAux.Name, cpAux);
                }
            }
            return htCustomerProducts;
        }

        public Hashtable GetCustomerProductsBasedOnLocalServer(string strLocalServerPath, bool bRefresh)
        {
            // Same cache rules; the local-server products are read with the same bRefresh, and the
            // result is always serialized because the two-argument GetAllowedCustomerProducts
            // passes true.
            if (m_htCustomerProductsBasedOnLocalServer.Count > 0 & !bRefresh)
            {
                return m_htCustomerProductsBasedOnLocalServer;
            }

            Hashtable htAllowedProducts = new Hashtable();

            htAllowedProducts = GetLocalServerProducts(strLocalServerPath, bRefresh);

            m_htCustomerProductsBasedOnLocalServer = GetAllowedCustomerProducts(htAllowedProducts);

            return m_htCustomerProductsBasedOnLocalServer; 
        }        

        #endregion

        public bool CreateMinimunTalneNexStructureInLordaLioDir(string strOldTalneNexBasicDataZipFilePath)
        {
            // A missing zip returns false before anything is created; reading LordaLioProductsPath
            // then creates the lordaLio folder before unpacking.
            if (!File.Exists(strOldTalneNexBasicDataZipFilePath))
            {
                return false;
            }

            string strLordaLioPath = Instance.LordaLioProductsPath;
            // Success means the archive was unpacked into the lordaLio folder, which is created if
            // missing.
            if (!ZipManager.Instance.UnzipFile(strOldTalneNexBasicDataZipFilePath,
                strLordaLioPath))
            {
                return false;
            }

            return true;
        }

        private bool MoveTalneNexFromOldToNewLocalPath(string strNewTalneNexProductLocalPath, string strOldTalneNexProductLocalPath, 
            bool bOverwrite, UpdaterPathFixMode updaterPathFixMode, ref bool bTalneNexProductFolderWasMoved)
        {
            // Copies the old talneNex folder into the new path, optionally deletes or empties the
            // old one, and repoints the stored customer-product data. When the new folder exists
            // and bOverwrite is false it returns true without copying and leaves the moved flag
            // false; a missing old folder gives false.
            bTalneNexProductFolderWasMoved = false;

            if (Directory.Exists(strNewTalneNexProductLocalPath) &&
                !bOverwrite)
            {
                return true;
            }
            else if (!Directory.Exists(strOldTalneNexProductLocalPath))
            {
                return false;
            }

            if (!Directory.Exists(strNewTalneNexProductLocalPath))
            {
                Directory.CreateDirectory(strNewTalneNexProductLocalPath);
            }

            DirectoryInfo oldUpdaterDirInfo = new DirectoryInfo(strOldTalneNexProductLocalPath);
            DirectoryInfo newUpdaterDirInfo = new DirectoryInfo(strNewTalneNexProductLocalPath);

            Utilities.CopyDirectory(oldUpdaterDirInfo, newUpdaterDirInfo);

            // DeleteOldUpdaterFolder removes the old folder and RemoveOldUpdaterFolderContent only
            // empties it; any other mode leaves it as it was after the copy.
            if (updaterPathFixMode == UpdaterPathFixMode.DeleteOldUpdaterFolder)
            {
                if (oldUpdaterDirInfo.Exists)
                {
                    Utilities.DeleteDirectoryWithoutNotifications(oldUpdaterDirInfo.FullName);
                }
            }
            if (updaterPathFixMode == UpdaterPathFixMode.RemoveOldUpdaterFolderContent)
            {
                Utilities.DeleteDirectoryFolderContentWithoutNotifications(oldUpdaterDirInfo.FullName, false);
            }

            CustomerProduct cpTalneNex = null;

            // ExistCustomerProductsXmlFiles resolves the XML folder through
            // GetCustomerProductXmlFilesDirPath, which can itself migrate or create that folder.
            if (Instance.ExistCustomerProductsXmlFiles())
            {
                cpTalneNex = CustomerProduct.GetCustomerProduct(TalneNexProductName);
            }

            if (cpTalneNex != null)
            {
                // Sub-version paths are rewritten from OldTalneNexProductLocalPath to
                // UpdaterProductLocalPath; the highest sub-version by type priority then gets the
                // new path, is re-added over the stored one, and the product is serialized.
                cpTalneNex.ModifyCPSubVersion(OldTalneNexProductLocalPath, UpdaterProductLocalPath);

                CPSubVersion cpsv = CustomerProduct.GetMajorCPSubVerBasedOnSoftVersionPriorities(cpTalneNex);

                if (cpsv != null)
                {
                    cpsv.InstallPath = strNewTalneNexProductLocalPath;

                    cpTalneNex.AddCPSubVersion(cpsv, true);

                    CustomerProduct.SerializeCustomerProduct(Instance.GetCustomerProductXmlFilesDirPath(), cpTalneNex);
                }
            }

            bTalneNexProductFolderWasMoved = true;
            return true;
        }

        //Fix from old to new Updater Path.

        public bool FixTalneNexProductDirectory(string strNewTalneNexProductLocalPath, string strOldTalneNexProductLocalPath, 
            bool bOverwriteTalneNexContentInNewLocalPath, UpdaterPathFixMode updaterPathFixMode)
        {
            // Convenience overload that discards the moved flag.
            bool bTalneNexProductFolderWasMoved = false;
            return FixTalneNexProductDirectory(strNewTalneNexProductLocalPath, strOldTalneNexProductLocalPath, bOverwriteTalneNexContentInNewLocalPath, 
                updaterPathFixMode, ref bTalneNexProductFolderWasMoved);
        }

        public bool FixTalneNexProductDirectory(string strNewTalneNexProductLocalPath, string strOldTalneNexProductLocalPath, 
            bool bOverwriteTalneNexContentInNewLocalPath, UpdaterPathFixMode updaterPathFixMode, ref bool bTalneNexProductFolderWasMoved)
        {
            // Resets the flag and returns the result of MoveTalneNexFromOldToNewLocalPath
            // unchanged.
            bTalneNexProductFolderWasMoved = false;

            if (!MoveTalneNexFromOldToNewLocalPath(strNewTalneNexProductLocalPath, strOldTalneNexProductLocalPath, bOverwriteTalneNexContentInNewLocalPath,
                updaterPathFixMode, ref bTalneNexProductFolderWasMoved))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Moves the talneNex shortcuts from the lordaLio layout to the ITW one and points them at
        /// Updater\talneNex.exe; returns false when that exe is missing or a shortcut update fails.
        /// </summary>
        public bool FixTalneNexShorcutLinksFromOldToNewTalneNexLocalPath()
        {
            //removes old Hsb Updater StartMenu folder
            string strTalneNexDirInStartMenu = GalvatecIO.GetAllUsersStartMenu(true) + "\\Programs\\lordaLio\\" + TalneNexProductName;
            // The old lordaLio start menu folder for the updater is deleted before the new ITW
            // folder is created.
            if (Directory.Exists(strTalneNexDirInStartMenu))
            { 
                Utilities.DeleteDirectoryWithoutNotifications(strTalneNexDirInStartMenu);
            }

            // The all-users Start menu folder ...\Programs\ITW\ITWUpdater is created if missing.
            string strItwUpdaterDirInStartMenu = GalvatecIO.GetAllUsersStartMenu(true) + "\\Programs\\ITW\\" + ITWUpdaterDirectoryName;
            if (!Directory.Exists(strItwUpdaterDirInStartMenu))
            {
                Directory.CreateDirectory(strItwUpdaterDirInStartMenu);
            }

            string strDesktopDirPath = GalvatecIO.GetAllUsersDesktop(true);

            string strNewTalneNexExePath = UpdaterProductLocalPath + "\\Updater\\talneNex.exe";
            // Checked only after the folders were changed: a missing exe returns false with the
            // old Start menu folder already gone and the new one in place.
            if (!File.Exists(strNewTalneNexExePath))
            {
                return false;
            }

            //-------------StartMenu-----------
            string strLnkFilePath = strItwUpdaterDirInStartMenu + "\\" + ITWUpdaterDirectoryName + ".lnk";
            // ITWUpdater.lnk in the new folder is removed and talneNex.lnk takes its place; an
            // existing talneNex.lnk is kept and only retargeted.
            if (File.Exists(strLnkFilePath))
            {
                File.Delete(strLnkFilePath);
            }

            string strNewLnkFilePath = strItwUpdaterDirInStartMenu + "\\" + TalneNexProductDisplayName + ".lnk";
            string strNewTalneNexIconFilePath = this.UpdaterProductLocalPath + "\\Updater\\talneNex.ico";
            
            // This info object is reused for the desktop link below with only LnkFilePath changed.
            ShortcutInfo siTalneNexShortcutInfo = new ShortcutInfo(strNewLnkFilePath, strNewTalneNexExePath, "", TalneNexProductDisplayName,
                        strNewTalneNexIconFilePath, 0);

            if (!File.Exists(strNewLnkFilePath))
            {
                ShortcutManager.Instance.CreateShortcut(siTalneNexShortcutInfo);
            }
            else
            {
                if (!ShortcutManager.Instance.UpdateShortcutTargetFilePath(strNewLnkFilePath, strNewTalneNexExePath))
                {
                    return false;
                }
            }

            //-------------Desktop-----------
            bool bDesktopLinkRemoved = false;

            // Product and display names are both talneNex, so an existing desktop talneNex.lnk is
            // deleted here and recreated below at the same path pointing at the new exe; with
            // neither old link present, no desktop link is created.
            strLnkFilePath = strDesktopDirPath + "\\" + TalneNexProductName + ".lnk";
            if (File.Exists(strLnkFilePath))
            {
                bDesktopLinkRemoved = true;
                File.Delete(strLnkFilePath);
            }

            strLnkFilePath = strDesktopDirPath + "\\" + ITWUpdaterDirectoryName + ".lnk";
            if (File.Exists(strLnkFilePath))
            {
                bDesktopLinkRemoved = true;
                File.Delete(strLnkFilePath);
            }

            strNewLnkFilePath = strDesktopDirPath + "\\" + TalneNexProductDisplayName + ".lnk";
            siTalneNexShortcutInfo.LnkFilePath = strNewLnkFilePath;

            if (!File.Exists(siTalneNexShortcutInfo.LnkFilePath))
            {
                if (!bDesktopLinkRemoved)
                {
                    return true;
                }

                return ShortcutManager.Instance.CreateShortcut(siTalneNexShortcutInfo);
            }

            if (!ShortcutManager.Instance.UpdateShortcutTargetFilePath(strNewLnkFilePath, strNewTalneNexExePath))
            {
                return false;
            }

            return true;
        }

        public bool IsTalneNexRegisteredInProgramAndFeatures()
        {
            // Checks only that the talneNex Uninstall subkey opens under HKLM; the registry view,
            // Win32 or x64, follows ProcessPlatform.Is64Bit.
            RegistryPlatform rPlat = RegistryPlatform.Win32;
            if (ProcessPlatform.Is64Bit())
            {
                rPlat = RegistryPlatform.x64;
            }

            RegistrySubKeyData regSubKeyData = new RegistrySubKeyData(m_strRegistryPathToCurrentSoftwareInUninstallFolder, this.TalneNexProductName, rPlat);
            RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regSubKeyData.KeyPath);

            if (rk != null)
            {
                return true;
            }

            return false;
        }

        public string GetTalneNexInstallPathFromProgramAndFeatures()
        {
            // Returns "" when the subkey is absent, otherwise its InstallLocation value read
            // through RegistryAccess in the same view.
            RegistryPlatform rPlat = RegistryPlatform.Win32;
            if (ProcessPlatform.Is64Bit())
            {
                rPlat = RegistryPlatform.x64;
            }

            RegistrySubKeyData regSubKeyData = new RegistrySubKeyData(m_strRegistryPathToCurrentSoftwareInUninstallFolder, this.TalneNexProductName, rPlat);
            RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regSubKeyData.KeyPath);

            if (rk == null)
            {
                return "";
            }

            string strTalneNexInstallLocation = RegistryAccess.GetRegValueFromLocalMachine(m_strRegistryPathToCurrentSoftwareInUninstallFolder + this.TalneNexProductName, "InstallLocation", rPlat);

            return strTalneNexInstallLocation;
        }

        public string GetCustomerProductXmlFilesDirPathFromCurrentTalneNexInstallPath()
        {
            // An empty install path yields just "\CustomerProductXmlFiles".
            return GetTalneNexInstallPathFromProgramAndFeatures() + "\\" + CustomerProductXmlFilesDirName;
        }

        private bool MoveCustomerProductXmlFilesDirToProgramData(string strOldCustomerProductXmlFilesDirPath, string strNewCustomerProductXmlFilesDirPath)
        {
            // Copies the old XML folder into the new one, stores the new path through
            // Utilities.SetCustomerProductXmlFilesPath, and only then deletes the old folder, so a
            // failed copy or store returns false with the old data still in place. A 100 ms pause
            // separates the copy from storing the path.
            if (!Directory.Exists(strOldCustomerProductXmlFilesDirPath))
            {
                return false;
            }

            DirectoryInfo oldCustomerProductXmlFilesDirInfo = new DirectoryInfo(strOldCustomerProductXmlFilesDirPath);

            if (!Directory.Exists(strNewCustomerProductXmlFilesDirPath))
            {
                Directory.CreateDirectory(strNewCustomerProductXmlFilesDirPath);
            }

            DirectoryInfo oldDirInfo = new DirectoryInfo(strOldCustomerProductXmlFilesDirPath);
            DirectoryInfo newDirInfo = new DirectoryInfo(strNewCustomerProductXmlFilesDirPath);

            string strErrorMsg = "";

            if (!Utilities.CopyDirectory2(oldDirInfo, newDirInfo, ref strErrorMsg))
            {
                return false;
            }

            Thread.Sleep(100);

            if (!Utilities.SetCustomerProductXmlFilesPath(strNewCustomerProductXmlFilesDirPath))
            {
                return false;
            }

            Utilities.DeleteDirectoryWithoutNotifications(oldCustomerProductXmlFilesDirInfo.FullName);

            return true;
        }

        /*Customer Product Files/Directories*/

        public string GetCustomerProductXmlFilesDirPath()
        {
            // Returns the stored XML folder when it exists. Otherwise the default becomes
            // ProgramData\garvinix\CustomerProductXmlFiles: a copy under the talneNex install
            // folder is moved there, or else an empty folder is created, and the new path is
            // stored. Any failure returns "".
            string strCustomerProductXmlFilesPath = Utilities.GetCustomerProductXmlFilesPath();
            string strCustomerProductXmlFilesPathFromCurrentTalneNexInstallPath = GetCustomerProductXmlFilesDirPathFromCurrentTalneNexInstallPath();
            
            if (!Directory.Exists(strCustomerProductXmlFilesPath))
            {
                strCustomerProductXmlFilesPath = this.GarviNixProgramDataDirPath + "\\" + this.CustomerProductXmlFilesDirName;

                if (Directory.Exists(strCustomerProductXmlFilesPathFromCurrentTalneNexInstallPath))
                {
                    if (!MoveCustomerProductXmlFilesDirToProgramData(strCustomerProductXmlFilesPathFromCurrentTalneNexInstallPath, strCustomerProductXmlFilesPath))
                    {
                        return "";
                    }
                }
                else
                {
                    Directory.CreateDirectory(strCustomerProductXmlFilesPath);

                    if (!Utilities.SetCustomerProductXmlFilesPath(strCustomerProductXmlFilesPath))
                    {
                        return "";
                    }
                }
            }

            if (!Directory.Exists(strCustomerProductXmlFilesPath))
            {
                return "";
            }

            // A copy left under the install folder is deleted on every call, even when the stored
            // path was already valid.
            if (Directory.Exists(strCustomerProductXmlFilesPathFromCurrentTalneNexInstallPath))
            {
                Utilities.DeleteDirectoryWithoutNotifications(strCustomerProductXmlFilesPathFromCurrentTalneNexInstallPath);
            }

            return strCustomerProductXmlFilesPath;
        }

        public bool RegisterTalneNexInProgramAndFeatures(string strInstallSource, string strTalneNexIconFilePath, int iTalneNexDirSizeInKB)
        {
            // Creates the talneNex Uninstall key under HKLM in the view chosen by Is64Bit and
            // fills the values Windows shows in Programs and Features. Values tied to files or
            // folders are written only when those exist; the rest are always written. Returns true
            // once all writes are done.
            RegistryPlatform rPlat = RegistryPlatform.Win32;
            if (ProcessPlatform.Is64Bit())
            {
                rPlat = RegistryPlatform.x64;
            }

            RegistrySubKeyData regSubKeyData = new RegistrySubKeyData(m_strRegistryPathToCurrentSoftwareInUninstallFolder, this.TalneNexProductName, rPlat);
            Microsoft.Win32.Registry.LocalMachine.CreateSubKey(regSubKeyData.KeyPath);

            RegistryAccess.SetValueToLocalMachine(m_strRegistryPathToCurrentSoftwareInUninstallFolder + this.TalneNexProductName, "DisplayName", 
                this.TalneNexProductDisplayName, rPlat, Microsoft.Win32.RegistryValueKind.String);
            
            // UninstallString is the quoted path of cyviZa.exe in the Updater folder; the quotes
            // keep the spaces in the Program Files path intact.
            string strCytaNoPath = this.UpdaterProductLocalPath + "\\Updater\\" + CyviZaFileName;
            string strValueAux;

            if (File.Exists(strCytaNoPath))
            {
                strValueAux = "\"" + strCytaNoPath + "\"";

                RegistryAccess.SetValueToLocalMachine(m_strRegistryPathToCurrentSoftwareInUninstallFolder + this.TalneNexProductName, "UninstallString",
                    strValueAux, rPlat, Microsoft.Win32.RegistryValueKind.String);
            }

            strValueAux = "";

            // InstallLocation is the updater folder, written only when that folder exists.
            if (Directory.Exists(this.UpdaterProductLocalPath))
            {
                strValueAux = this.UpdaterProductLocalPath;

                RegistryAccess.SetValueToLocalMachine(m_strRegistryPathToCurrentSoftwareInUninstallFolder + this.TalneNexProductName, "InstallLocation",
                    strValueAux, rPlat, Microsoft.Win32.RegistryValueKind.String);
            }

            // A blank icon path falls back to Updater\talneNex.ico, and the DisplayIcon value is
            // skipped when the chosen file does not exist.
            if (!string.IsNullOrEmpty(strTalneNexIconFilePath))
            {
                strValueAux = strTalneNexIconFilePath;
            }
            else
            {
                strValueAux = this.UpdaterProductLocalPath + "\\Updater\\" + this.TalneNexProductName + ".ico";
            }

            if (File.Exists(strValueAux))
            {
                RegistryAccess.SetValueToLocalMachine(m_strRegistryPathToCurrentSoftwareInUninstallFolder + this.TalneNexProductName, "DisplayIcon",
                    strValueAux, rPlat, Microsoft.Win32.RegistryValueKind.String);
            }

            RegistryAccess.SetValueToLocalMachine(m_strRegistryPathToCurrentSoftwareInUninstallFolder + this.TalneNexProductName, "Publisher",
                this.GarvinixName, rPlat, Microsoft.Win32.RegistryValueKind.String);

            strValueAux = strInstallSource;

            // InstallSource is written only when the given path is an existing folder.
            if (Directory.Exists(strValueAux))
            {
                RegistryAccess.SetValueToLocalMachine(m_strRegistryPathToCurrentSoftwareInUninstallFolder + this.TalneNexProductName, "InstallSource",
                    strValueAux, rPlat, Microsoft.Win32.RegistryValueKind.String);
            }

            RegistryAccess.SetValueToLocalMachine(m_strRegistryPathToCurrentSoftwareInUninstallFolder + this.TalneNexProductName, "RegOwner",
                this.GarvinixName, rPlat, Microsoft.Win32.RegistryValueKind.String);

            RegistryAccess.SetValueToLocalMachine(m_strRegistryPathToCurrentSoftwareInUninstallFolder + this.TalneNexProductName, "RegCompany",
                this.GarvinixName, rPlat, Microsoft.Win32.RegistryValueKind.String);

            RegistryAccess.SetValueToLocalMachine(m_strRegistryPathToCurrentSoftwareInUninstallFolder + this.TalneNexProductName, "HelpLink",
                this.GarvinixHttpPlink, rPlat, Microsoft.Win32.RegistryValueKind.String);

            RegistryAccess.SetValueToLocalMachine(m_strRegistryPathToCurrentSoftwareInUninstallFolder + this.TalneNexProductName, "URLInfoAbout",
                this.GarvinixHttpPlink, rPlat, Microsoft.Win32.RegistryValueKind.String);

            //Get Updater Info
            string strHsbupdateExePath = Instance.UpdaterProductLocalPath + "\\Updater\\" + Instance.TalneNexProductName + ".exe";

            if (File.Exists(strHsbupdateExePath))
            {
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(strHsbupdateExePath);
                if (fvi != null)
                {
                    string strUpdaterInfo = fvi.FileVersion;

                    RegistryAccess.SetValueToLocalMachine(m_strRegistryPathToCurrentSoftwareInUninstallFolder + this.TalneNexProductName, "DisplayVersion",
                        strUpdaterInfo, rPlat, Microsoft.Win32.RegistryValueKind.String);

                    RegistryAccess.SetValueToLocalMachine(m_strRegistryPathToCurrentSoftwareInUninstallFolder + this.TalneNexProductName, "VersionMajor",
                        fvi.FileMajorPart.ToString(), rPlat, Microsoft.Win32.RegistryValueKind.String);
                }
            }

            // NoModify and NoRepair set to 1 remove the Change and Repair actions from the
            // product's entry.
            RegistryAccess.SetValueToLocalMachine(m_strRegistryPathToCurrentSoftwareInUninstallFolder + this.TalneNexProductName, "NoModify",
               1, rPlat, Microsoft.Win32.RegistryValueKind.DWord);


            RegistryAccess.SetValueToLocalMachine(m_strRegistryPathToCurrentSoftwareInUninstallFolder + this.TalneNexProductName, "NoRepair",
               1, rPlat, Microsoft.Win32.RegistryValueKind.DWord);
         
            if (Directory.Exists(Instance.UpdaterProductLocalPath))
            {
                 // EstimatedSize is a DWORD in kilobytes supplied by the caller, e.g. 20480 for 20
                 // MB.
                 int iSize = iTalneNexDirSizeInKB;

                 RegistryAccess.SetValueToLocalMachine(m_strRegistryPathToCurrentSoftwareInUninstallFolder + this.TalneNexProductName, "EstimatedSize",
                    iSize, rPlat, Microsoft.Win32.RegistryValueKind.DWord);
            }

            RegistryAccess.SetValueToLocalMachine(m_strRegistryPathToCurrentSoftwareInUninstallFolder + this.TalneNexProductName, "Comments",
                Instance.TalneNexProductDisplayName + " Product", rPlat, Microsoft.Win32.RegistryValueKind.String);

            return true;
        }

        public bool RegisterTalneNexInProgramAndFeatures(string strInstallSource, int iTalneNexDirSizeInKB)
        {
            return RegisterTalneNexInProgramAndFeatures(strInstallSource, "", iTalneNexDirSizeInKB);
        }

        public bool ExistCustomerProductsXmlFiles()
        {
            // True when the XML folder holds at least one file with a .xml extension in any case;
            // resolving the folder twice runs the migration and cleanup of
            // GetCustomerProductXmlFilesDirPath twice.
            if (!Directory.Exists(Instance.GetCustomerProductXmlFilesDirPath()))
            {
                return false;
            }

            DirectoryInfo dirInfo = new DirectoryInfo(Instance.GetCustomerProductXmlFilesDirPath());

            FileInfo[] fiXmlFileInfos = dirInfo.GetFiles();

            if (fiXmlFileInfos == null || fiXmlFileInfos.Length == 0)
            {
                return false;
            }

            foreach (FileInfo fiXmlFileInfo in fiXmlFileInfos)
            {
                if (fiXmlFileInfo.Extension.ToUpper(CultureInfo.InvariantCulture) == ".XML")
                {
                    return true;
                }
            }

            return false;
        }

        private CustomerProduct UpdateCPInfoFromWPInfo(CustomerProduct cp, WebProduct wp)
        {
            // Copies the web product's information into cp in place through
            // Product.CopyPr2InfoToPr1Info and returns the same object; a null argument leaves cp
            // unchanged.
            if (wp == null || cp == null)
            {
                return cp;
            }

            Product.CopyPr2InfoToPr1Info(cp, wp);
            
            return cp;
        }

        private Product GetProductFromCollectionByProductName(ICollection colProducts, string strProductName)
        {
            // Returns the first product whose name matches without regard to case, or null; every
            // value must be a Product for the Cast to succeed.
            if (colProducts == null || colProducts.Count == 0)
            {
                return null;
            }

            if (strProductName.Trim().Length == 0)
            {
                return null;
            }

            List<Product> lstProducts = colProducts.Cast<Product>().ToList();
            if (lstProducts == null || lstProducts.Count == 0)
            {
                return null;
            }

            IEnumerable<Product> filtered =
                from pr in lstProducts
                where pr.Name.ToUpper(CultureInfo.InvariantCulture) == strProductName.ToUpper(CultureInfo.InvariantCulture)
                select pr;

            if (filtered == null || filtered.Count() == 0)
            {
                return null;
            }

            return filtered.ToList()[0];
        }

        private Hashtable GetProductsWithPLRKeyByCustomerProduct(Hashtable htProducts, CustomerProduct cp)
        {
            // Keeps only entries keyed by ProductLicenseReference with a Product value and the
            // customer product's id, e.g. keys (5, 10) and (5, 11) both stay for product id 5.
            Hashtable htProductsByCustomerProduct = new Hashtable();
            if (htProducts == null || htProducts.Count == 0)
            {
                return htProductsByCustomerProduct;
            }

            if (cp == null)
            {
                return htProductsByCustomerProduct;
            }

            foreach (DictionaryEntry dEntry in htProducts)
            {
                if (dEntry.Key is ProductLicenseReference && dEntry.Value is Product)
                {
                    ProductLicenseReference plr = (ProductLicenseReference)dEntry.Key;

                    if (plr.ProductId == cp.ProductId)
                    {
                        Product pr = (Product)dEntry.Value;
                        htProductsByCustomerProduct.Add(plr, pr);
                    }
                }
            }

            return htProductsByCustomerProduct;
        }

        private WebProduct GetBestWebProductFromHashtableWithPLRKeyByCustomerProduct(Hashtable htWebProducts, CustomerProduct cp, List<ProductLicenseReference> lstProductLicenseReferencesQuerySource, ref ProductLicenseReference plrSelected)
        {
            // Among entries for cp's product id whose reference is accepted for the query list,
            // picks the one with the most download locations. The first match is taken; a later
            // one replaces it only if it has locations and the current one has none or fewer. Ties
            // keep the earlier entry, and Hashtable enumeration order is not defined.
            plrSelected = null;
            if (htWebProducts == null || htWebProducts.Count == 0 || cp == null)
            {
                return null;
            }

            if (lstProductLicenseReferencesQuerySource == null || lstProductLicenseReferencesQuerySource.Count == 0)
            {
                return null;
            }

            WebProduct wp = null;

            foreach (DictionaryEntry dEntry in htWebProducts)
            {
                if (dEntry.Key is ProductLicenseReference && dEntry.Value is WebProduct)
                {
                    ProductLicenseReference plr = (ProductLicenseReference)dEntry.Key;

                    if (plr.ProductId == cp.ProductId && ProductLicenseReferenceManager.Instance.IsProductLicenseReferenceFromListAccepted(lstProductLicenseReferencesQuerySource, plr))
                    {
                        WebProduct tempWP = (WebProduct)dEntry.Value;

                        if (wp == null)
                        {
                            plrSelected = plr;
                            wp = tempWP;
                        }
                        else if (tempWP.DownloadLocations != null && tempWP.DownloadLocations.Count > 0)
                        {
                            if (wp.DownloadLocations == null)
                            {
                                plrSelected = plr;
                                wp = tempWP;
                            }
                            else if (wp.DownloadLocations.Count < tempWP.DownloadLocations.Count)
                            {
                                plrSelected = plr;
                                wp = tempWP;
                            }
                        }
                    }
                }
            }

            return wp;
        }

        public WebProduct GetWebProductByCustomerProduct(Hashtable htWebProducts, CustomerProduct cp)
        {
            // Name match without regard to case; every value must be a WebProduct, since foreach
            // casts each one.
            if (htWebProducts == null || htWebProducts.Count == 0 || cp == null)
            {
                return null;
            }

            foreach (WebProduct wp in htWebProducts.Values)
            {
                if (wp != null &&
                    string.Compare(wp.Name, cp.Name, true) == 0)
                {
                    return wp;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets a product from a Hashtable witch has a string key with ProductId as itskey. 
        /// </summary>
        public Product GetProductFromHashtableWithStringKeyByProductId(Hashtable htProducts, int iProductId)
        {
            if (htProducts == null || htProducts.Count == 0)
            {
                return null;
            }

            // Only ids of 1 or more are searched, matching the other id checks in this class.
            if (iProductId < 1)
            {
                return null;
            }

            foreach (Product pr in htProducts.Values)
            {
                if (pr != null && pr.ProductId == iProductId)
                {
                    return pr;
                }
            }

            return null;
        }

        private Hashtable GetAllowedCustomerProducts(Hashtable htAllowedProducts, bool bSerializeNewData)
        {
            // Walks the installed customer products and keeps those whose name appears among the
            // allowed products, case ignored, keyed by the installed name. A matching web product
            // first updates the installed object's information, so the installed objects
            // themselves change. With bSerializeNewData every installed customer product is
            // written to the XML folder, matched or not.
            Hashtable htAllowedCustomerProducts = new Hashtable();

            if (htAllowedProducts == null || htAllowedProducts.Count == 0)
            {
                return htAllowedCustomerProducts;
            }

            foreach (string strCPName in CustomerProduct.GetCustomerProductsInstalled.Keys)
            {
                Product pr = GetProductFromCollectionByProductName(htAllowedProducts.Values, strCPName);

                if (pr != null && CustomerProduct.GetCustomerProductsInstalled[strCPName] is CustomerProduct)
                {
                    CustomerProduct cpAux = (CustomerProduct)CustomerProduct.GetCustomerProductsInstalled[strCPName];

                    if (cpAux != null)
                    {
                        if (pr is WebProduct)
                        {
                            WebProduct wp = (WebProduct)pr;
                            cpAux = UpdateCPInfoFromWPInfo(cpAux, wp);
                        }
                        if (!htAllowedCustomerProducts.ContainsKey(strCPName))
                        {
                            htAllowedCustomerProducts.Add(strCPName, cpAux);
                        }
                    }
                }
            }

            if (bSerializeNewData)
            { 
                CustomerProduct.SerializeCustomerProducts(Instance.GetCustomerProductXmlFilesDirPath());
            }
            return htAllowedCustomerProducts;
        }

        private Hashtable GetAllowedCustomerProducts(Hashtable htAllowedProducts)
        {
            return GetAllowedCustomerProducts(htAllowedProducts, true);
        }

        #region Customer Product Comparison

        // The version of CP If Exist and it's in The Web
        private bool ExistMajorOrEqualVersionInWeb(CustomerProduct cp, WebProduct wp, ref softVersionType versionTypeFound)
        {
            // Checks version types from Development through Beta and UntestedServiceRelease, each
            // only when wp grants it, then Release unconditionally; versionTypeFound reports the
            // first type that matches.
            versionTypeFound = softVersionType.Unknow;

            if (wp.DevelopmentUser)
            {
                if (ExistMajorOrEqualSoftVersionInWeb(cp, wp, softVersionType.Development))
                {
                    versionTypeFound = softVersionType.Development;
                    return true;
                }
            }
            
            if (wp.BetaUser)
            {
                if (ExistMajorOrEqualSoftVersionInWeb(cp, wp, softVersionType.Beta))
                {
                    versionTypeFound = softVersionType.Beta;
                    return true;                
                }
            }
            
            if (wp.UntestedServiceReleaseUser)
            { 
                if (ExistMajorOrEqualSoftVersionInWeb(cp, wp, softVersionType.UntestedServiceRelease))
                {
                    versionTypeFound = softVersionType.UntestedServiceRelease;
                    return true;
                }
            }
            
            if (ExistMajorOrEqualSoftVersionInWeb(cp, wp, softVersionType.Release))
            {
                versionTypeFound = softVersionType.Release;
                return true;
            }
          
            return false;
        }

        // The version of CP If Exist and it's in The Web
        private bool ExistMajorOrEqualSoftVersionInWeb(CustomerProduct cp, WebProduct wp, softVersionType eSoftVersionType)
        {
            // Takes the installed product's highest sub-version of this type and looks for a web
            // location of the same type with an equal version and the same or a higher service
            // pack, or with any higher version. For Development, when wp grants it, an equal
            // version suffices whatever the service pack. E.g. installed 24 SP2: a location 24 SP3
            // or 25 SP0 gives true, 24 SP1 false.
            CPSubVersion cpSubVersion = CustomerProduct.GetMajorCPSubVerFromSoftVerType(cp, eSoftVersionType);

            if (cpSubVersion == null)
            {
                return false;
            }

            // wp.DownloadLocations must be non-null here; only null entries inside it are skipped.
            foreach (CDownloadLocation downLocat in wp.DownloadLocations.Values)
            {
                if (downLocat != null &&
                    downLocat.SoftVersionType == eSoftVersionType)
                {
                    if (cpSubVersion.VersionInfo.Version == downLocat.FullVersion.Version)
                    {
                        if (cpSubVersion.VersionInfo.ServicePack <= downLocat.FullVersion.ServicePack ||
                            (downLocat.SoftVersionType == softVersionType.Development && wp.DevelopmentUser))
                        {
                            return true;
                        }
                    }
                    else 
                    {
                        if (cpSubVersion.VersionInfo.Version < downLocat.FullVersion.Version)
                        {
                           return true;
                        }
                    }
                }
            }

            return false;
        }

        // The version of CP If Exist and it's in The sLPHsb
        private bool ExistMajorOrEqualVersionInLocalProduct(CustomerProduct cp, LocalServerProduct lsp)
        {
            // True if any type matches; the order differs from the web check but cannot change the
            // result, since no type is reported.
            if (ExistMajorOrEqualSoftVersionInLocalProduct(cp, lsp, softVersionType.Development) == true)
            {
                return true;
            }
            if (ExistMajorOrEqualSoftVersionInLocalProduct(cp, lsp, softVersionType.UntestedServiceRelease) == true)
            {
                return true;
            }
            if (ExistMajorOrEqualSoftVersionInLocalProduct(cp, lsp, softVersionType.Beta) == true)
            {
                return true;
            }
            if (ExistMajorOrEqualSoftVersionInLocalProduct(cp, lsp, softVersionType.Release) == true)
            {
                return true;
            }
            return false;
        }

        // The version of CP If Exist and it's in The sLPHsb
        private bool ExistMajorOrEqualSoftVersionInLocalProduct(CustomerProduct cp, LocalServerProduct lsp, softVersionType eSoftVersionType)
        {
            // Compares the local product's highest sub-version, of any type, with the installed
            // product's highest sub-version of this type: true when the local one is newer or
            // equal, e.g. local 24 SP1 against installed 24 SP1 gives true and against 24 SP2
            // false.
            ProductVersion pVer = lsp.GetMajorLSPSubVersion().VersionInfo;

            CPSubVersion cpVer = CustomerProduct.GetMajorCPSubVerFromSoftVerType(cp, eSoftVersionType);

            if (cpVer == null)
            {
                return false;
            }

            if (pVer.Version > cpVer.VersionInfo.Version)
            {
                return true;
            }
            else if (pVer.Version == cpVer.VersionInfo.Version)
            {
                if (pVer.ServicePack > cpVer.VersionInfo.ServicePack)
                {
                    return true;
                }
                else if (pVer.ServicePack == cpVer.VersionInfo.ServicePack)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        public Hashtable GetUpdatedLocalServerProducts(string strLocalServerPath)
        {
            // Null for a missing path; otherwise the local server products, keyed by name, that
            // have a matching installed customer product, with both tables reloaded.
            if (!Directory.Exists(strLocalServerPath))
            {
                return null;
            }

            Hashtable htSubLSPHsbInformation = GetCustomerProductsBasedOnLocalServer(strLocalServerPath, true);
            Hashtable htSubLSPsHsb = GetLocalServerProducts(strLocalServerPath, true);

            Hashtable htCustomerProductsUpdated = new Hashtable();

            foreach (CustomerProduct cp in htSubLSPHsbInformation.Values)
            {
                if (cp != null)
                {
                    // Indexing a Hashtable with a missing key yields null instead of throwing, so
                    // unmatched names are skipped.
                    LocalServerProduct lsp = (LocalServerProduct)htSubLSPsHsb[cp.Name];

                    if (lsp != null && !htCustomerProductsUpdated.ContainsKey(lsp.Name))
                    {
                        htCustomerProductsUpdated.Add(lsp.Name, lsp);
                    }
                }
            }

            return htCustomerProductsUpdated;
        }

        public Hashtable GetUpdatedWebProductsByProductIdsAndLicenseIds(List<ProductLicenseReference> lstProductLicenseReferences, bool bRefresh, bool bSerializeNewData)
        {
            // For each installed customer product allowed by these references, stores the web
            // product with the most download locations under the reference chosen for it.
            Hashtable htCPsBasedOnHsbWebSite = GetCustomerProductsBasedOnHsbWebSite(lstProductLicenseReferences, bRefresh, bSerializeNewData);

            string strErrorMsg = "";

            Hashtable htWebProductsSource = GetWebProductsByProductIdsAndLicenseIds(lstProductLicenseReferences, bRefresh, ref strErrorMsg);

            Hashtable htUpdatedWebProductsForThisMachine = new Hashtable();

            foreach (CustomerProduct cp in htCPsBasedOnHsbWebSite.Values)
            {
                if (cp != null)
                {
                    ProductLicenseReference plrSelected = null;
                    WebProduct wp = GetBestWebProductFromHashtableWithPLRKeyByCustomerProduct(htWebProductsSource, cp, lstProductLicenseReferences, ref plrSelected);

                    if (wp != null && plrSelected != null)
                    {
                        htUpdatedWebProductsForThisMachine.Add(plrSelected, wp);
                    }
                }
            }

            return htUpdatedWebProductsForThisMachine;
        }

        public Hashtable GetUpdatedWebProductsByProductIdsAndLicenseIds(List<ProductLicenseReference> lstProductLicenseReferences, bool bRefresh)
        {
            return GetUpdatedWebProductsByProductIdsAndLicenseIds(lstProductLicenseReferences, bRefresh, true);
        }

        public Hashtable GetUpdatedWebProductsForCurrentMachine(bool bRefresh, bool bSerializeNewData)
        {
            Hashtable htUpdatedWebProductsForCurrentMachine = new Hashtable();

            // Uses the cached fingerprint references; bRefresh only affects the web data.
            List<ProductLicenseReference> lstPLRs = GetProductLicenseReferencesFromLocalFingerprints(false);
            if (lstPLRs == null || lstPLRs.Count == 0)
            {
                return htUpdatedWebProductsForCurrentMachine;
            }

            htUpdatedWebProductsForCurrentMachine = GetUpdatedWebProductsByProductIdsAndLicenseIds(lstPLRs, bRefresh, bSerializeNewData);

            return htUpdatedWebProductsForCurrentMachine;
        }

        public Hashtable FilterWebProductUpdatesByProductNames(Hashtable htWebProducts, List<string> lstProductNamesToFilter)
        {
            // Keeps the values whose names are in the list, compared exactly with case, in a new
            // name-keyed table. A null or empty filter returns the input itself, or a new empty
            // table when the input was null, not a copy.
            if (htWebProducts == null)
            {
                htWebProducts = new Hashtable();
            }

            if (lstProductNamesToFilter == null || lstProductNamesToFilter.Count == 0)
            {
                return htWebProducts;
            }

            if (htWebProducts.Count == 0)
            {
                return htWebProducts;
            }

            Hashtable htFiltered = new Hashtable();

            foreach (WebProduct wp in htWebProducts.Values)
            {
                if (wp != null && lstProductNamesToFilter.Contains(wp.Name) && !htFiltered.ContainsKey(wp.Name))
                {
                    htFiltered.Add(wp.Name, wp);
                }
            }

            return htFiltered;
        }

        //-----------------------------------------------------------------------------------------------

        public void FillZipFilesInHashTable(string strModuleName, DataTable dtZipFiles, ref Hashtable htZipFiles)
        {
            // Creates or clears htZipFiles, then adds one ZipFile per row whose MODULE equals
            // strModuleName without regard to case. Nothing is added while the zip-type table is
            // not loaded. Unparsable ZIP_ID and ZFT_ID become 0, an unknown type id gives a null
            // type, and every zip is of ZipType.Product dated DateTime.MinValue.
            if (htZipFiles == null)
            {
                htZipFiles = new Hashtable();
            }
            else
            {
                htZipFiles.Clear();
            }

            if (dtZipFiles == null || dtZipFiles.Rows == null || dtZipFiles.Rows.Count == 0)
            {
                return;
            }

            if (ZipFileType.ZipFileTypes == null || ZipFileType.ZipFileTypes.Count == 0)
            {
                return;
            }

            int iZipId = 0;
            int iZipFileTypeId = 0;

            bool bIncludesFilesToInstall = false;
            string strRelativeDirectoryName = "";

            foreach (DataRow drZipFileAux in dtZipFiles.Rows)
            {
                if (drZipFileAux != null)
                {
                    try
                    {
                        iZipId = Convert.ToInt32(drZipFileAux["ZIP_ID"].ToString());
                    }
                    catch (Exception)
                    {
                        iZipId = 0;
                    }

                    try
                    {
                        iZipFileTypeId = Convert.ToInt32(drZipFileAux["ZFT_ID"].ToString());
                    }
                    catch (Exception)
                    {
                        iZipFileTypeId = 0;
                    }

                    if (strModuleName.ToUpper(CultureInfo.InvariantCulture) == drZipFileAux["MODULE"].ToString().ToUpper(CultureInfo.InvariantCulture))
                    {
                        ZipFileType ztype = null;

                        if (ZipFileType.ZipFileTypes.ContainsKey(iZipFileTypeId))
                        {
                            ztype = ZipFileType.ZipFileTypes[iZipFileTypeId];
                        }

                        // Only "True"/"False" text parses; anything else means the zip has no
                        // files to install.
                        try
                        {
                            bIncludesFilesToInstall = Convert.ToBoolean(drZipFileAux["ZIP_INCLUDE_FILES_TO_INSTALL"].ToString());
                        }
                        catch (Exception)
                        {
                            bIncludesFilesToInstall = false;
                        }

                        try
                        {
                            strRelativeDirectoryName = drZipFileAux["ZIP_DIRECTORY_NAME"].ToString();
                        }
                        catch (Exception)
                        {
                            strRelativeDirectoryName = "";
                        }

                        ZipType zipType = ZipType.Product;

                        ZipFile zipFile = new ZipFile(iZipId, drZipFileAux["ZIP"].ToString(), Convert.ToDateTime(null), drZipFileAux["AUTOCAD"].ToString(), zipType, 0, ztype, bIncludesFilesToInstall, strRelativeDirectoryName);

                        // Zip names must be unique within a module, because Hashtable.Add throws
                        // on a repeated key.
                        htZipFiles.Add(zipFile.Name, zipFile);
                    }
                }
            }
        }

        public void FillZipFilesInHashTable(string strModuleName, DataSet dsZipFiles, ref Hashtable htZipFiles)
        {
            if (dsZipFiles == null || dsZipFiles.Tables == null || dsZipFiles.Tables.Count == 0)
            {
                return;
            }

            FillZipFilesInHashTable(strModuleName, dsZipFiles.Tables[0], ref htZipFiles);
        }

        public void FillModulesWithDependencesInHashTable(string strProductName, DataSet dsModules, ref Hashtable htModules)
        {
            // htModules must be non-null, since it is cleared first. The dependence table and the
            // zip table are each fetched once per call and searched for every module; without
            // dependence data the table stays empty even when modules exist.
            htModules.Clear();

            if (dsModules == null || dsModules.Tables.Count == 0)
            {
                return;
            }

            //Get Dependences
            DataSet dsModulesWithDependences = GALVATECUserFPWeb.Instance.GetModulesWithDependences();

            if (dsModulesWithDependences == null || dsModulesWithDependences.Tables.Count == 0)
            {
                return;
            }

            string strModuleName = "";
            string strModuleDescription = "";
            int iModuleId = 0;
            int iModuleDependenceId = 0;

            DataSet dsZipFilesWithModuleInfo = GALVATECUserFPWeb.Instance.GetZipFilesWithModuleInfo();

            foreach (DataRow drModuleAux in dsModules.Tables[0].Rows)
            {
                if (drModuleAux != null)
                {
                    strModuleName = drModuleAux["MODULE"].ToString();

                    //Lista de Zips
                    Hashtable htZipFilesAux = new Hashtable();
                    this.FillZipFilesInHashTable(strModuleName, dsZipFilesWithModuleInfo, ref htZipFilesAux);
                    
                    ArrayList arDependentsModuleIdsAux = new ArrayList();

                    strModuleDescription = drModuleAux["DESCRIPTION"].ToString();

                    iModuleId = 0;
                    try
                    {
                        iModuleId = Convert.ToInt32(drModuleAux["ID"].ToString());
                    }
                    catch (Exception)
                    {
                        iModuleId = 0;
                        // A module row without a parsable ID is dropped.
                        continue;
                    }

                    // A missing or unparsable MOD_REQUIRE_COMPANY_DIRECTORY means the module
                    // requires the company directory.
                    bool bRequiresCompanyDirectory = true;

                    try
                    {
                        bRequiresCompanyDirectory = Convert.ToBoolean(drModuleAux["MOD_REQUIRE_COMPANY_DIRECTORY"].ToString());
                    }
                    catch (Exception)
                    {
                        bRequiresCompanyDirectory = true;
                    }

                    // Dependences are rows whose MODULE_ID text equals this module's ID text and
                    // whose PRODUCT equals strProductName, case included; a bad
                    // MODULE_DEPENDENCE_ID skips only that row.
                    foreach (DataRow drDependencesAux in dsModulesWithDependences.Tables[0].Rows)
                    {
                        if (drDependencesAux != null && drDependencesAux["MODULE_ID"].ToString() == drModuleAux["ID"].ToString() &&
                            drDependencesAux["PRODUCT"].ToString().CompareTo(strProductName) == 0)
                        {
                            iModuleDependenceId = 0;
                            try
                            {
                                iModuleDependenceId = Convert.ToInt32(drDependencesAux["MODULE_DEPENDENCE_ID"].ToString());
                            }
                            catch (Exception)
                            {
                                iModuleDependenceId = 0;
                                continue;
                            }
                            arDependentsModuleIdsAux.Add(iModuleDependenceId);
                        }
                    }   //end foreach dependences
                    Module module = new Module(iModuleId, strModuleName, bRequiresCompanyDirectory, strModuleDescription, arDependentsModuleIdsAux, htZipFilesAux);
                    htModules.Add(module.Name, module);
                }
            }
        }
        //---

        public void FillModulesInHashTable(DataTable dtModules, ref Hashtable htModules)
        {
            // Accepts rows in either column naming, MODULE/DESCRIPTION/ID or
            // MOD_MODULE/MOD_DESCRIPTION/MOD_ID: reading a missing column throws and the catch
            // tries the other name. Zip data comes from GALVATECUserFPLocal here, unlike the web
            // source used by the dependence-aware fill.
            if (htModules == null)
            {
                htModules = new Hashtable();
            }
            else
            {
                htModules.Clear();
            }

            if (dtModules == null || dtModules.Rows == null || dtModules.Rows.Count == 0)
            {
                return;
            }

            string strModuleName = "";

            DataTable dtZipFilesWithModuleInfo = GALVATECUserFPLocal.Instance.GetZipFilesWithModuleInfo();
            
            string strModuleDescription = "";
            int iModuleId = 0;

            bool bRequiresCompanyDirectory = true;
           
            foreach (DataRow drModuleAux in dtModules.Rows)
            {
                if (drModuleAux != null)
                {
                    try
                    {
                        strModuleName = drModuleAux["MODULE"].ToString();
                    }
                    catch (Exception)
                    {
                        try
                        {
                            strModuleName = drModuleAux["MOD_MODULE"].ToString();
                        }
                        catch (Exception)
                        {
                            // A row with neither module column ends the whole fill and keeps the
                            // modules already added.
                            return;
                        }
                    }

                    // A repeated module name keeps the first row's module.
                    if (!htModules.ContainsKey(strModuleName))
                    {
                        //Lista de Zips
                        Hashtable htZipFilesAux = new Hashtable();
                        this.FillZipFilesInHashTable(strModuleName, dtZipFilesWithModuleInfo, ref htZipFilesAux);

                        bRequiresCompanyDirectory = true;

                        try
                        {
                            bRequiresCompanyDirectory = Convert.ToBoolean(drModuleAux["MOD_REQUIRE_COMPANY_DIRECTORY"].ToString());
                        }
                        catch (Exception)
                        {
                            bRequiresCompanyDirectory = true;
                        }
                        
                        try
                        {
                            strModuleDescription = drModuleAux["DESCRIPTION"].ToString();
                        }
                        catch (Exception)
                        {
                            try
                            {
                                strModuleDescription = drModuleAux["MOD_DESCRIPTION"].ToString();
                            }
                            catch (Exception)
                            {
                                strModuleDescription = "";   
                            }
                        }

                        iModuleId = 0;
                        try
                        {
                            iModuleId = Convert.ToInt32(drModuleAux["ID"].ToString());
                        }
                        catch (Exception)
                        {
                            try
                            {
                                iModuleId = Convert.ToInt32(drModuleAux["MOD_ID"].ToString());
                            }
                            catch (Exception)
                            {
                                iModuleId = 0;
                                continue;
                            }
                        }

                        Module module = new Module(iModuleId, strModuleName, bRequiresCompanyDirectory, strModuleDescription, htZipFilesAux);
                        htModules.Add(module.Name, module);
                    }
                }
            }
        }

        public void FillModulesInHashTable(DataSet dsModules, ref Hashtable htModules)
        {
            if (dsModules == null || dsModules.Tables.Count == 0)
            {
                return;
            }

            FillModulesInHashTable(dsModules.Tables[0], ref htModules);
        }

        private void FillWebProductsWithModulesByCustomer(DataSet ds, bool bFillAllDownloadLocationsWithoutRestriction, string strCustomer, ref Hashtable htWebProducts)
        {
            // The four wrappers fix the module mode for FillWebProducts: ByCustomer, ByLicense,
            // All and None; only ByLicense passes references and a refresh flag, and only
            // ByCustomer passes a customer.
            FillWebProducts(ds, bFillAllDownloadLocationsWithoutRestriction, ModulesToGet.ByCustomer, strCustomer, new List<ProductLicenseReference>(), false, ref htWebProducts);
        }

        private void FillWebProductsWithModulesByProductIdsAndLicenseIds(DataSet ds, bool bFillAllDownloadLocationsWithoutRestriction, List<ProductLicenseReference> lstProductLicenseReferences, bool bRefreshModules, ref Hashtable htWebProducts)
        {
            FillWebProducts(ds, bFillAllDownloadLocationsWithoutRestriction, ModulesToGet.ByLicense, "", lstProductLicenseReferences, bRefreshModules, ref htWebProducts);
        }

        private void FillWebProductsWithAllModules(DataSet ds, bool bFillAllDownloadLocationsWithoutRestriction, ref Hashtable htWebProducts)
        {
            FillWebProducts(ds, bFillAllDownloadLocationsWithoutRestriction, ModulesToGet.All, "", new List<ProductLicenseReference>(), false, ref htWebProducts);
        }

        private void FillWebProductsWithoutModules(DataSet ds, bool bFillAllDownloadLocationsWithoutRestriction, ref Hashtable htWebProducts)
        {
            FillWebProducts(ds, bFillAllDownloadLocationsWithoutRestriction, ModulesToGet.None, "", new List<ProductLicenseReference>(), false, ref htWebProducts);
        }

        #region GetModulesIdAndNameForLicense

        public string GetModulesIdAndNameForLicense(Product pr, int iLicenseId, string strCustomerPassword, ref string strModuleNames)
        {
            // Delegates to the web service; the module names come back through strModuleNames and
            // the returned text is passed on unchanged.
            string strResult = GALVATECUserFPWeb.Instance.GetModulesIdAndNameForLicense(pr, iLicenseId, strCustomerPassword, ref strModuleNames);
                        
            return strResult;
        }

        #endregion

        public Hashtable GetModulesFromProducts(Hashtable htProducts)
        {
            // Union of all products' modules keyed by name; when two products share a module name
            // the object from the first product enumerated is kept.
            Hashtable htModules = new Hashtable();
            if (htProducts == null || htProducts.Count == 0)
            {
                return htModules;
            }

            foreach (Product pr in htProducts.Values)
            {
                if (pr != null && pr.Modules != null && pr.Modules.Count != 0)
                {
                    foreach (Module mod in pr.Modules.Values)
                    {
                        if (mod != null)
                        {
                            if (!htModules.ContainsKey(mod.Name))
                            {
                                htModules.Add(mod.Name, mod);
                            }
                        }
                    }
                }
            }

            return htModules;
        }

        public ArrayList GetModuleIdsFromProducts(Hashtable htProducts)
        {
            ArrayList arModuleIds = new ArrayList();
            if (htProducts == null || htProducts.Count == 0)
            {
                return arModuleIds;
            }

            // Ids and names are taken from the merged module table by ModuleManager, so a module
            // shared by several products is counted once.
            Hashtable htModules = GetModulesFromProducts(htProducts);

            if (htModules == null || htModules.Count == 0)
            {
                return arModuleIds; 
            }

            arModuleIds = ModuleManager.Instance.GetModuleIdsFromModules(htModules);

            return arModuleIds;
        }
        public ArrayList GetModuleNamesFromProducts(Hashtable htProducts)
        {
            ArrayList arModuleNames = new ArrayList();
            if (htProducts == null || htProducts.Count == 0)
            {
                return arModuleNames;
            }

            Hashtable htModules = GetModulesFromProducts(htProducts);

            if (htModules == null || htModules.Count == 0)
            {
                return arModuleNames;
            }

            arModuleNames = ModuleManager.Instance.GetModuleNamesFromModules(htModules);

            return arModuleNames;
        }

        #region CPSubVersions

        public CPSubVersion GetMajorCPSubVersion(Hashtable htCPSubVersions)
        {
            if (htCPSubVersions == null || htCPSubVersions.Count == 0)
            {
                return null;
            }

            // Replaced only when strictly greater per IsProductVersion1MajorToVersion2, so among
            // equal versions the first one enumerated wins.
            CPSubVersion cpSubVerMajor = null;

            foreach (CPSubVersion cpSubVerAux in htCPSubVersions.Values)
            {
                if (cpSubVerAux != null)
                {
                    if (cpSubVerMajor == null)
                    {
                        cpSubVerMajor = cpSubVerAux;
                    }
                    else if (ProductVersion.IsProductVersion1MajorToVersion2(cpSubVerAux.VersionInfo, cpSubVerMajor.VersionInfo))
                    {
                        cpSubVerMajor = cpSubVerAux;
                    }
                }
            }

            return cpSubVerMajor;
        }

        public CPSubVersion GetSpecificCPSubVersion(Hashtable htCPSubVersions, ProductVersion pvToGet)
        {
            // Returns the first sub-version whose version equals pvToGet, or null.
            if (htCPSubVersions == null || htCPSubVersions.Count == 0 || pvToGet == null)
            {
                return null;
            }

            foreach (CPSubVersion cpSubVerAux in htCPSubVersions.Values)
            {
                if (cpSubVerAux != null && ProductVersion.IsProductVersion1EqualToVersion2(cpSubVerAux.VersionInfo, pvToGet))
                {
                    return cpSubVerAux;
                }
            }

            return null;
        }

        #endregion

        /// <summary>
        /// A null product gives false; e.g. "GarviNix23" passes and "hsbView" does not.
        /// </summary>
        public bool IsGarviNixProduct(Product p)
        {
            if (p == null)
            {
                return false;
            }

            // The name must start with "garvinix", ignoring case.
            if (!p.Name.ToUpper(CultureInfo.InvariantCulture).StartsWith(Instance.GarvinixName.ToUpper()))
            {
                return false;
            }

            return true;
        }

        public bool IsThereOnlyOneProductInstalledDependentOnAmericadLicenseManager()
        {
            // Counts installed customer products other than talneNex and returns true for exactly
            // one, and only when the license manager folder named by FpDllLink exists. E.g.
            // talneNex plus garvinix23 gives true; adding hsbView makes it false.
            Hashtable htCustomerProductsInstalled = CustomerProduct.GetCustomerProductsInstalled;

            if (htCustomerProductsInstalled == null || htCustomerProductsInstalled.Count == 0)
            {
                return false;
            }

            if (!Directory.Exists(FpDllLink.CYBEVANLicenseManagerDirPath))
            {
                return false;
            }

            int iProductInstalled = 0;

            foreach (CustomerProduct cp in htCustomerProductsInstalled.Values)
            {
                if (cp != null)
                {
                    if (cp.Name.ToUpper(CultureInfo.InvariantCulture) == this.TalneNexProductName.ToUpper(CultureInfo.InvariantCulture))
                    {
                        continue;
                    }

                    iProductInstalled++;
                }
            }

            return iProductInstalled == 1;
        }

        public bool IsThereAnyProductDifToUpdaterInstalled()
        {
            // True as soon as one installed customer product is not talneNex, case ignored.
            Hashtable htCustomerProductsInstalled = CustomerProduct.GetCustomerProductsInstalled;

            if (htCustomerProductsInstalled == null || htCustomerProductsInstalled.Count == 0)
            {
                return false;
            }

            foreach (CustomerProduct cp in htCustomerProductsInstalled.Values)
            {
                if (cp != null)
                {
                    if (cp.Name.ToUpper(CultureInfo.InvariantCulture) == this.TalneNexProductName.ToUpper(CultureInfo.InvariantCulture))
                    {
                        continue;
                    }

                    return true;

                }
            }

            return false;
        }

        public bool IsNorraNiaProduct(Product p)
        {
            // Exact, case-sensitive comparison with the norraNia name.
            if (p == null)
            {
                return false;
            }

            if (p.Name == Instance.NorraNiaProductName)
            {
                return true;
            }
        
            return false;
        }

        public string InsertNewProductSqlSentence(Product product)
        {
            // The new PRO_ID is MAX(PRO_ID) + 1 taken from HSB_PRODUCT in the same statement, e.g.
            // a highest id of 41 gives 42. Booleans are written as 0 or 1 through Convert.ToByte,
            // text is escaped, and the creation date is the current UTC date formatted by
            // DateManager.
            if (product == null)
            {
                return "";
            }

            return
" INSERT INTO HSB_PRODUCT ( PRO_ID, PRO_NAME, PRO_DISPLAYNAME, PRO_RESTRICTED, PRO_DESCRIPTION, PRO_RELEASED, PRO_64BITS_SUPPORT, PRO_NEEDS_ADMIN_RIGHTS, PRO_CREATION_DATE, PRO_IS_OLD, PRO_PREFER_LIGHT_SETUP, PRO_INCLUDE_COMPANY_DIRECTORY, PRO_HAS_NEW_ARX_DIRECTORY_NAME_FORMAT, PRO_REQUIRES_PASSWORD, PRO_USES_BUNDLE ) " + 
" SELECT MAX(PRO_ID) + 1, '" + EscapeSqlText(product.Name) + "', '" + EscapeSqlText(product.DisplayName) + "', " + Convert.ToByte(product.Restricted).ToString() + ", '" + EscapeSqlText(product.Description) + "', " + Convert.ToByte(product.Released).ToString() + ", " +
 Convert.ToByte(product.Support64Bits).ToString() + ", " + Convert.ToByte(product.NeedsAdminRights).ToString() + ", '" + DateManager.SetDateFormatAsYYYYMMDD(DateTime.UtcNow) + "', " + Convert.ToByte(product.IsOld).ToString() + ", " +
 Convert.ToByte(product.PreferLightSetup).ToString() + ", " + Convert.ToByte(product.IncludeCompanyDirectory).ToString() + ", " + Convert.ToByte(product.HasNewArxDirectoryNameFormat).ToString() + ", " + Convert.ToByte(product.RequiresPassword).ToString() + ", "  + Convert.ToByte(product.UsesBundle).ToString() + " FROM HSB_PRODUCT;";
        }

        public string UpdateProductSqlSentence(Product product, string strOldProductName)
        {
            // The row is found through a subquery on the old name, so the product can be renamed
            // in the same statement; the creation date is not changed.
            if (product == null)
            {
                return "";
            }

            if (strOldProductName.Trim().Length == 0)
            {
                return "";
            }

            return
" UPDATE HSB_PRODUCT SET PRO_NAME = '" + EscapeSqlText(product.Name) + "', PRO_DISPLAYNAME = '" + EscapeSqlText(product.DisplayName) + "', PRO_RESTRICTED = " + Convert.ToByte(product.Restricted).ToString() +
", PRO_DESCRIPTION = '" + EscapeSqlText(product.Description) + "', PRO_RELEASED = " + Convert.ToByte(product.Released).ToString() + ", PRO_64BITS_SUPPORT = " + Convert.ToByte(product.Support64Bits).ToString() +
", PRO_NEEDS_ADMIN_RIGHTS = " + Convert.ToByte(product.NeedsAdminRights).ToString() + ", PRO_IS_OLD = " + Convert.ToByte(product.IsOld).ToString() +
", PRO_PREFER_LIGHT_SETUP = " + Convert.ToByte(product.PreferLightSetup).ToString() + ", PRO_INCLUDE_COMPANY_DIRECTORY = " + Convert.ToByte(product.IncludeCompanyDirectory).ToString() + 
", PRO_HAS_NEW_ARX_DIRECTORY_NAME_FORMAT = " + Convert.ToByte(product.HasNewArxDirectoryNameFormat).ToString() + ", PRO_REQUIRES_PASSWORD = " + Convert.ToByte(product.RequiresPassword) + ", PRO_USES_BUNDLE = " + Convert.ToByte(product.UsesBundle).ToString() +
" WHERE PRO_ID = ( SELECT PRO_ID FROM HSB_PRODUCT WHERE PRO_NAME = '" + EscapeSqlText(strOldProductName) + "' );";
        }

        /* This method is risky because the talneNex Product Can Run in the Sale Time if running in his directory */
        /*------------------------------------------------------------------------------------*/
        public bool RunTalneNex(ref string strReturnMsg)
        {
            // Starts the updater exe and returns at once without waiting for it. A missing file or
            // a failed start returns false with a translated message that includes the path, plus
            // the exception text when the start fails.
            strReturnMsg = "";

            if (!File.Exists(UpdaterProductFilePath))
            {
                strReturnMsg = String.Format(Translator.TM("|The '{0}' Updater Application is not found.|"), UpdaterProductFilePath);
                return false;
            }

            Process procTalneNexProduct = new Process();
            ProcessStartInfo piTalneNexProduct = new ProcessStartInfo(UpdaterProductFilePath);
            procTalneNexProduct.StartInfo = piTalneNexProduct;
            try
            {
                procTalneNexProduct.Start();
                return true;
            }
            catch (Exception exc)
            {
                strReturnMsg = String.Format(Translator.TM("|The '{0}' Updater Application could not be run.|"), UpdaterProductFilePath) + "\n\n" + Utilities.GetExceptionMsg(exc);
                return false;
            }
        }

        public bool IsAppRunningFromUpdaterFolder(ref System.IO.DirectoryInfo diUpdater)
        {
            // True when the application's startup folder is named Updater in any case, e.g.
            // ...\ITWUpdater\Updater; diUpdater is set whenever that folder exists, even when the
            // result is false.
            diUpdater = null;
            if (!Directory.Exists(Application.StartupPath))
            {
                return false;
            }
            diUpdater = new System.IO.DirectoryInfo(Application.StartupPath);

            if (diUpdater.Name.ToUpperInvariant() != UpdaterFolderName.ToUpperInvariant())
            {
                return false;
            }

            return true;
        }

        public Dictionary<CustomerProduct, List<CPSubVersion>> GetCPSubVersionsPerCustomerProductFromCustomerProducts(Hashtable htCustomerProducts, ref string strReturnMsg)
        {
            // Maps each customer product that has sub-versions to a list of them; products without
            // any are left out, and strReturnMsg is only cleared.
            strReturnMsg = "";
            Dictionary<CustomerProduct, List<CPSubVersion>> dicCPSubVersion = new Dictionary<CustomerProduct, List<CPSubVersion>>();
            if (htCustomerProducts == null || htCustomerProducts.Count == 0)
            {
                return dicCPSubVersion;
            }

            foreach (CustomerProduct cp in htCustomerProducts.Values)
            {
                if (cp != null)
                {
                    Hashtable htCPSubVersions = cp.GetCPSubVersions;
                    if (htCPSubVersions == null || htCPSubVersions.Count == 0)
                    {
                        continue;
                    }

                    List<CPSubVersion> lstCPSubVersions = htCPSubVersions.Values.Cast<CPSubVersion>().ToList();
                    if (lstCPSubVersions == null || lstCPSubVersions.Count == 0)
                    {
                        continue;
                    }

                    dicCPSubVersion.Add(cp, lstCPSubVersions);
                }
            }
            return dicCPSubVersion;
        }

        public Dictionary<CustomerProduct, List<CPSubVersion>> GetCPSubVersionsByCPBasedOnHsbWebSiteAndLocalProductLicenseReferences(bool bSerializeNewData)
        {
            // Uses the web-site-based customer products without refresh, serializing them when
            // asked.
            Dictionary<CustomerProduct, List<CPSubVersion>> dicCPSubVersion = new Dictionary<CustomerProduct, List<CPSubVersion>>();

            Hashtable htcpBasedOnHsbWebSite = ProductManager.Instance.GetCustomerProductsBasedOnHsbWebSiteAndLocalProductLicenseReferences(false, bSerializeNewData);
            if (htcpBasedOnHsbWebSite == null || htcpBasedOnHsbWebSite.Count == 0)
            {
                return dicCPSubVersion;
            }

            string strReturnMsg = "";
            dicCPSubVersion = GetCPSubVersionsPerCustomerProductFromCustomerProducts(htcpBasedOnHsbWebSite, ref strReturnMsg);
            return dicCPSubVersion;
        }
        public List<CPSubVersion> GetCPSubVersionsByCustomerProduct(Dictionary<CustomerProduct, List<CPSubVersion>> dicCPSubVersionsByCP, string strProductName)
        {
            // Returns the list stored in the dictionary, not a copy, for the first product whose
            // name matches without regard to case, or a new empty list.
            List<CPSubVersion> lstCPSubVersions = new List<CPSubVersion>();

            if (dicCPSubVersionsByCP == null || dicCPSubVersionsByCP.Count == 0)
            {
                return lstCPSubVersions;
            }
            if (string.IsNullOrEmpty(strProductName))
            {
                return lstCPSubVersions;
            }

            foreach (CustomerProduct cp in dicCPSubVersionsByCP.Keys)
            {
                if (cp == null || cp.Name.ToUpper() != strProductName.ToUpper())
                {
                    continue;
                }

                lstCPSubVersions = dicCPSubVersionsByCP[cp];
                return lstCPSubVersions;
            }

            return lstCPSubVersions;
        }

        public string GetGarvinixDirPathInLocalAppData()
        {
            // Adds a separator only when the folder path lacks one, then the garvinix folder name.
            string strAppDataDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (!strAppDataDir.EndsWith("\\"))
            {
                strAppDataDir += "\\";
            }
            strAppDataDir += GarviNixDirectoryName;
            return strAppDataDir;
        }

        public string GetDefaultRvtCompanyDirPath()
        {
            return Instance.GetGarvinixDirPathInLocalAppData() + "\\" + RvtCompanyDirName;
        }

        #region Trae datos del Hashtable de GetTalneNexProductName
        
        public WebProduct GetTalneNexFromWebProducts(Hashtable htWebProducts)
        {
            // First web product named talneNex in any case; every value must be a WebProduct.
            if (htWebProducts == null || htWebProducts.Count == 0)
            {
                return null;
            }

            foreach (WebProduct wp in htWebProducts.Values)
            {
                if (wp != null && string.Compare(wp.Name, Instance.TalneNexProductName, true) == 0)
                {
                    return wp;
                }
            }

            return null;
        }

        #endregion

        public SoftwarePermission GetSoftwarePermissionByProductAndLicenseId(Product pr, int iLicenseId)
        {
            // A null product gets SoftwarePermission(true, false, false) without a query; with the
            // argument order used below, that allows untested service releases only. Otherwise the
            // three flags come from the web service for this product name and license.
            if (pr == null)
            {
                return new SoftwarePermission(true, false, false);
            }

            bool bUntestedServiceRelease = false;
            bool bBeta = false;
            bool bDevelopment = false;

            GALVATECUserFPWeb.Instance.GetSoftwarePermissionsByProductAndLicenseId(pr.Name, iLicenseId,
                ref bUntestedServiceRelease, ref bBeta, ref bDevelopment);

            return new SoftwarePermission(bUntestedServiceRelease, bBeta, bDevelopment);
        }

        public Hashtable GetWebSiteDownloadLocations(Product pr, SoftwarePermission softPermission)
        {
            // Returns a new table of the product's web-site download locations under the given
            // permissions; a null permission becomes a default SoftwarePermission, and no
            // connection, as InternetConnectedState reports it, gives an empty table.
            Hashtable htWSInstallers = new Hashtable();

            if (pr == null)
            {
                return htWSInstallers;
            }

            if (softPermission == null)
            {
                softPermission = new SoftwarePermission();
            }

            if (!InternetConnectedState.IsConnected(true, false))
            {
                return htWSInstallers;
            }

            Hashtable htDownLocs = new Hashtable();
            // Non-null locations from the fresh table are copied into the result under their
            // names.
            Instance.CreateDownLocationsByProduct(ref htDownLocs, pr.Name, pr.DisplayName, softPermission.UntestedServiceRelease, softPermission.Beta, softPermission.Development);
            
            foreach (CDownloadLocation cd in htDownLocs.Values)
            {
                if (cd != null)
                {
                    htWSInstallers.Add(cd.Name, cd);
                }
            }

            return htWSInstallers;
        }

        public Hashtable GetWebSiteDownloadLocations(Product pr, int iLicId, bool bUseFingerprint, string strFingerPrintFilePath = "")
        {
            // With bUseFingerprint the fingerprint file must exist or the result is empty; the
            // file is not read here, and the permissions come from the web for pr and iLicId.
            Hashtable htWSInstallers = new Hashtable();

            if (bUseFingerprint && !File.Exists(strFingerPrintFilePath))
            {
                return htWSInstallers; 
            }

            SoftwarePermission softPermission = this.GetSoftwarePermissionByProductAndLicenseId(pr, iLicId);

            htWSInstallers = Instance.GetWebSiteDownloadLocations(pr, softPermission);
            
            return htWSInstallers;
        }

        public bool IsThereAnyDownLocForProductAndLicenseId(Product pr, int iLicId)
        {
            // Ignores fingerprints, asks the web for permissions and locations, and returns true
            // when at least one location exists.
            Hashtable htDownLocs = GetWebSiteDownloadLocations(pr, iLicId, false, "");

            if (htDownLocs == null || htDownLocs.Count == 0)
            {
                return false;
            }

            return true;
        }

        public ProductsFilter GetProductsFilter(bool includeOldProds, bool includeProdsWithBundle)
        {
            // Maps the two flags to a filter: both give All, old products only NotUseBundle,
            // bundle products only AllExceptOld, neither NotOldAndNotUseBundle.
            if (includeOldProds && includeProdsWithBundle)
            {
                return ProductsFilter.All;
            }
            if (includeOldProds)
            {
                return ProductsFilter.NotUseBundle;
            }
            if (includeProdsWithBundle)
            {
                return ProductsFilter.AllExceptOld;
            }

            return ProductsFilter.NotOldAndNotUseBundle;
        }

        public bool AreOnlyNewSetupAndAutomaticUpdateAllowed(string strProductName)
        {
            // Requires at least three characters, a numeric two-character tail of 23 or more and
            // the garvinix prefix in any case. A tail such as "3a" makes Convert.ToInt32 throw and
            // gives false, and only the last two characters are read, so "garvinix123" counts as
            // 23.
            if (string.IsNullOrEmpty(strProductName) || strProductName.Length < 3)
            {
                return false;
            }

            // The last two characters are read as the version, e.g. "garvinix23" gives 23 and is
            // allowed, while "garvinix19" gives 19 and is not.
            string strVersion = strProductName.Substring(strProductName.Length -2);

            int iVersion = 0;

            try
            {
                iVersion = Convert.ToInt32(strVersion);
            }
            catch (Exception)
            {
                return false;
            }

            if (iVersion < 23)
            {
                return false;            
            }

            if (!strProductName.ToUpper().StartsWith(this.GarvinixName.ToUpper()))
            {
                return false;
            }

            return true;           
        }

        public bool IsGarviNixProduct(string strProductName)
        {
            // Prefix test against GarviNixDirectoryName, which holds the same text as
            // GarvinixName, case ignored.
            if (string.IsNullOrEmpty(strProductName))
            {
                return false;
            }

            if (!strProductName.ToUpper().StartsWith(this.GarviNixDirectoryName.ToUpper()))
            {
                return false;
            }

            return true;
        }

        public bool IsHsbOnRevitProduct(string strProductName)
        {
            // Prefix test against hsbOnRevit, case ignored.
            if (string.IsNullOrEmpty(strProductName))
            {
                return false;
            }

            if (!strProductName.ToUpper().StartsWith(this.HsbOnRevitPrefix.ToUpper()))
            {
                return false;
            }

            return true;
        }

        public bool IsHsbProductionControllerProduct(string strProductName)
        {
            // Prefix test against hsbProductionController, case ignored, with no version check.
            if (string.IsNullOrEmpty(strProductName))
            {
                return false;
            }

            if (!strProductName.ToUpper().StartsWith(this.HsbProductionControllerProductNamePrefix.ToUpper()))
            {
                return false;
            }

            return true;
        }

        public bool IsHsbViewProduct(string strProductName)
        {
            // Prefix test against hsbView, case ignored.
            if (string.IsNullOrEmpty(strProductName))
            {
                return false;
            }

            if (!strProductName.ToUpper().StartsWith(this.HsbViewProductNamePrefix.ToUpper()))
            {
                return false;
            }

            return true;
        }

        public bool IsGarviNix23OrSuperior(string strProductName)
        {
            // Requires the garvinix prefix followed by at least one character; unlike
            // AreOnlyNewSetupAndAutomaticUpdateAllowed it parses the whole remainder, so
            // "garvinix123" gives 123 and true.
            if (string.IsNullOrEmpty(strProductName))
            {
                return false;
            }

            if (!strProductName.ToUpper().StartsWith(this.GarvinixName.ToUpper()) || strProductName.Length <= this.GarvinixName.Length)
            {
                return false;
            }

            int iVersion;
            // The text after the prefix must parse as a whole number, e.g. "garvinix23" gives 23
            // and true, while "garvinix23b" gives false.
            if (!Int32.TryParse(strProductName.Substring(this.GarvinixName.Length), out iVersion))
            {
                return false;
            }

            if (iVersion >= 23)
            {
                return true;
            }

            return false;
        }

        public bool IsProductionController26OrSuperior(string strProductName)
        {
            // Same pattern with the hsbProductionController prefix and a limit of 26, e.g.
            // "hsbProductionController26" gives true, "hsbProductionController25" false, and the
            // bare prefix false on the length test.
            if (string.IsNullOrEmpty(strProductName))
            {
                return false;
            }

            if (!strProductName.ToUpper().StartsWith(this.HsbProductionControllerProductNamePrefix.ToUpper()) || strProductName.Length <= this.HsbProductionControllerProductNamePrefix.Length)
            {
                return false;
            }

            int iVersion;
            if (!Int32.TryParse(strProductName.Substring(this.HsbProductionControllerProductNamePrefix.Length), out iVersion))
            {
                return false;
            }

            if (iVersion >= 26)
            {
                return true;
            }
            return false;
        }
    }
}
