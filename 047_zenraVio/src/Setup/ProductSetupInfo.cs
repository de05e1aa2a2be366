/*
 * Holds the setup data of one product: names, install, setup and icon paths, the uninstall
 * command, publisher details, version strings and the component list. The shorter constructor
 * builds the uninstall command from ProductUninstallerFilePath, ProductInstallPath and
 * ProductName. The longer constructor then overwrites it with a supplied command.
 * UpdateSpecDirOrFilePathsBasedOnEnvVarPaths expands %NAME% tokens in five path fields in place.
 * CalsaTraExeFilePath and CalsaTraIconFilePath are computed on every read from ProductInstallPath
 * and names held by ProductManager.Instance. GetProductSetupInfoInJson turns the object into JSON
 * text with System.Text.Json.
 */
using zenraVio.Applications;
using System;
using System.Collections.Generic;

namespace zenraVio.Setup
{
    [Serializable]
    public class ProductSetupInfo
    {
        //Properties added subsequently
        public bool InstallComponents { get; set; }
        public List<ProComponent> ProductComponents
        {
            // Returns the backing list itself, so changes made through it change this object.
            get { return m_lstProductComponents; }
            set
            {
                // Compares by reference, so assigning the same list instance again does nothing.
                // Null is stored like any other value.
                if (ProductComponents == value) return;
                m_lstProductComponents = value;
            }
        }

        //This property added subsequently due to 'the generation of the 'desktop item' being need, only for 'the main galvatec cad product wrapper application'.
        public string CalsaTraExeFilePath
        {
            // Built by plain concatenation on each read. For example, ProductInstallPath "C:\P"
            // gives "C:\P\<CalsaTraDirName>\<CalsaTraExeFileName>".
            get { return ProductInstallPath + "\\" + ProductManager.Instance.CalsaTraDirName + "\\" + ProductManager.Instance.CalsaTraExeFileName; }
        }
        public string CalsaTraIconFilePath
        {
            get
            {
                // The base path always ends with a backslash after the Resources folder, so that a
                // file name can be appended.
                string strIconFileName = ProductInstallPath + "\\" + ProductManager.Instance.CalsaTraDirName + "\\" + m_strResourcesDirName + "\\";
                // The first matching branch picks the icon, and InstallComponents is checked
                // before any product-name test. If no branch matches, the result is the Resources
                // folder path with its trailing backslash and no file name.
                if (InstallComponents) strIconFileName += ProductManager.Instance.CalsaTraCOMIconFileName;
                else if (ProductManager.Instance.IsGarviNixProduct(ProductName)) strIconFileName += ProductManager.Instance.CalsaTraACAIconFileName;
                else if (ProductManager.Instance.IsHsbOnRevitProduct(ProductName)) strIconFileName += ProductManager.Instance.CalsaTraRVTIconFileName;
                else if (ProductManager.Instance.IsHsbProductionControllerProduct(ProductName)) strIconFileName += ProductManager.Instance.CalsaTraMAKIconFileName;
                return strIconFileName;
            }
        }
        private string ProductUninstallerCommandAndArguments
        {
            // Example: uninstaller "u.exe", install path "C:\P" and name "X" give: u.exe
            // DirectoryPathsToDeleteSeparatedByComma="C:\P";ProductNamesToUninstallSeparatedByComma=X.
            // Only the path is quoted. The property is private, so JSON serialization leaves it
            // out.
            get { return ProductUninstallerFilePath + " DirectoryPathsToDeleteSeparatedByComma=\"" + ProductInstallPath + "\";ProductNamesToUninstallSeparatedByComma=" + ProductName; }
        }


        public bool NoModify { get; set; } 
        public bool NoRepair { get; set; } 
        public int ProductInstallDirectorySizeInKB { get; set; }

        /// <summary>
        /// Starts empty, so ProductComponents is non-null unless someone sets it to null.
        /// </summary>
        private List<ProComponent> m_lstProductComponents = new List<ProComponent>();
        /// <summary>
        /// Folder name used only by CalsaTraIconFilePath.
        /// </summary>
        private string m_strResourcesDirName = "Resources";

        public string ProductName { get; set; } = "";
        public string ProductDisplayName { get; set; } = "";
        public string ProductInstallPath { get; set; } = ""; //full path to the binary inc. garvinix.exe for instance   
        public string ProductUninstallerFilePath { get; set; } = "";    //uninstaller command and possibly some parameters passed to it
        public string ProductSetupDirPath { get; set; } = ""; 
        public string ProductIconFilePath { get; set; } = ""; 
        public string ProductUninstallerCommandToTriggerAtUninstallTime { get; set; } = "";//uninstaller command and some parameters passed to it
        public string CompanyName { get; set; } = "";
        public string PublisherCompanyName { get; set; } = "";
        public string OwnerCompanyName { get; set; } = "";
        public string HelpHttpLink { get; set; } = ""; // uniform resource locator
        public string URLInfoAbout { get; set; } = ""; 
        public string DisplayVersion { get; set; } = ""; 
        public string VersionMajor { get; set; } = ""; 
        public string Comments { get; set; } = "";
        #region Constructor___________________________________________________________
        /// <summary>
        /// Leaves every string property empty and the component list empty.
        /// </summary>
        public ProductSetupInfo() { }
        public ProductSetupInfo(string strProductName, string strProductDisplayName, string strProductInstallPath, string strProductUninstallerFilePath,
            string strProductSetupDirPath, string strProductIconFilePath, string strCompanyName, string strPublisherCompanyName, 
            string strOwnerCompanyName, string strHelpHttpLink, string strURLInfoAbout, string strDisplayVersion, string strVersionMajor, 
            bool bNoModify, bool bNoRepair, int iProductInstallDirectorySizeInKB, string strComments)
        {
            ProductName = strProductName;
            ProductDisplayName = strProductDisplayName;
            ProductInstallPath = strProductInstallPath;
            ProductUninstallerFilePath = strProductUninstallerFilePath;
            ProductSetupDirPath = strProductSetupDirPath;
            ProductIconFilePath = strProductIconFilePath;
            CompanyName = strCompanyName;
            PublisherCompanyName = strPublisherCompanyName;
            OwnerCompanyName = strOwnerCompanyName;
            HelpHttpLink = strHelpHttpLink;
            URLInfoAbout = strURLInfoAbout;
            DisplayVersion = strDisplayVersion;
            VersionMajor = strVersionMajor;
            NoModify = bNoModify;
            NoRepair = bNoRepair;
            ProductInstallDirectorySizeInKB = iProductInstallDirectorySizeInKB;
            Comments = strComments;
            // Must stay after the assignments above, because the command reads
            // ProductUninstallerFilePath, ProductInstallPath and ProductName. Moved earlier, it
            // would be built from empty strings.
            ProductUninstallerCommandToTriggerAtUninstallTime = ProductUninstallerCommandAndArguments;
        }
        public ProductSetupInfo(string strProductName, string strProductDisplayName, string strProductInstallPath, string strProductUninstallerFilePath,
            string strProductSetupDirPath, string strProductIconFilePath, string strProductUninstallerCommandToTriggerAtUninstallTime,
            string strCompanyName, string strPublisherCompanyName, string strOwnerCompanyName, string strHelpHttpLink, 
            string strURLInfoAbout, string strDisplayVersion, string strVersionMajor, 
            bool bNoModify, bool bNoRepair, int iProductInstallDirectorySizeInKB, string strComments)
            : this(strProductName, strProductDisplayName, strProductInstallPath, strProductUninstallerFilePath, strProductSetupDirPath,
                  strProductIconFilePath, strCompanyName, strPublisherCompanyName, strOwnerCompanyName, strHelpHttpLink, strURLInfoAbout,
                  strDisplayVersion, strVersionMajor, bNoModify, bNoRepair, iProductInstallDirectorySizeInKB, strComments)
        {
            // Runs after the chained constructor, so the generated command is replaced by the one
            // given here.
            ProductUninstallerCommandToTriggerAtUninstallTime = strProductUninstallerCommandToTriggerAtUninstallTime;
        }
        #endregion
        /// <summary>
        /// Added subsequently for handling environment variables located in a setup info json file to be decrypted
        /// </summary>
        public void UpdateSpecDirOrFilePathsBasedOnEnvVarPaths()
        {
            // Each %NAME% with a defined variable is replaced by its value, and undefined names
            // stay as written.
            ProductIconFilePath = Environment.ExpandEnvironmentVariables(ProductIconFilePath);
            ProductInstallPath = Environment.ExpandEnvironmentVariables(ProductInstallPath);
            ProductSetupDirPath = Environment.ExpandEnvironmentVariables(ProductSetupDirPath);
            ProductUninstallerFilePath = Environment.ExpandEnvironmentVariables(ProductUninstallerFilePath);
            // Expanded on its own because the command was built at construction from the
            // unexpanded paths. Expanding the paths alone would not change it.
            ProductUninstallerCommandToTriggerAtUninstallTime = Environment.ExpandEnvironmentVariables(ProductUninstallerCommandToTriggerAtUninstallTime);
        }
        /// <summary>
        /// Serializes the public readable properties, including the computed
        /// CalsaTraExeFilePath and CalsaTraIconFilePath, which need
        /// ProductManager.Instance; the private uninstaller command is left out. Null gives an
        /// empty string.
        /// </summary>
        public static string GetProductSetupInfoInJson(ProductSetupInfo psi)
        {
            // A null argument gives "" rather than the JSON text "null".
            if (psi == null) return "";
            return System.Text.Json.JsonSerializer.Serialize(psi);
        }
    }
}
