using System.Collections.Generic;
using System.Globalization;
using zenraVio;
using zenraVio.Locations;
using zenraVio.Applications;

namespace norraNia
{
    /// <summary>
    /// Structure used as argument in the SetupBase.
    /// </summary>
    public class SetupArguments

    {
        //Fingerprintfile path
        private string m_strFingerPrintFilePath = "";
        /// <summary>
        /// Gets/sets fingerprint file path
        /// </summary>
        public string FingerPrintFilePath
        {
            get
            {
                return m_strFingerPrintFilePath;
            }
            set 
            { 
                m_strFingerPrintFilePath = value;
            }
        }

        /// <summary>
        /// Starts as Unknown but the constructor always replaces it with the given operation.
        /// </summary>
        private SetupOperation m_SetupOperation = SetupOperation.Unknown;
        /// <summary>
        /// Gets/sets the setup operation associated
        /// </summary>
        public SetupOperation SetupOperationAssociated
        {
            get
            {
                return m_SetupOperation;
            }
            set
            {
                m_SetupOperation = value;
            }
        }

        /// <summary>
        /// Product and version type have no initial values of their own, so they hold only what the
        /// constructor receives.
        /// </summary>
        private Product m_Product;
        /// <summary>
        /// Gets/sets the product associated
        /// </summary>
        public Product ProductAssociated
        {
            get
            {
                return m_Product;
            }
            set
            {
                m_Product = value;
            }
        }

        private softVersionType m_SoftVersionType;
        /// <summary>
        /// Gets/sets the version type
        /// </summary>
        public softVersionType SoftVersionType
        {
            get
            {
                return m_SoftVersionType;
            }
            set
            {
                m_SoftVersionType = value;
            }
        }

        /// <summary>
        /// The product and company folder paths are stored exactly as given, with no check that the
        /// folders exist.
        /// </summary>
        private string m_strProductDirectoryPath = "";
        /// <summary>
        /// Gets/sets the product directory path
        /// </summary>
        public string ProductDirectoryPath
        {
            get
            {
                return m_strProductDirectoryPath;
            }
            set
            {
                m_strProductDirectoryPath = value;
            }
        }

        //AutoCAD versions
        private List<string> m_lstAutoCadVersions = new List<string>();
        /// <summary>
        /// Gets/Sets auto cad versions the installation will be done for
        /// </summary>
        public List<string> AutoCadVersions
        {
            // Returns the stored list itself, so adding or removing items through this property
            // changes what GetAutoCadVersionsAsString reports.
            get { return m_lstAutoCadVersions; }
            // Replaces the whole list; null is allowed and makes GetAutoCadVersionsAsString return
            // an empty string.
            set { m_lstAutoCadVersions = value; }
        }

        private string m_strCompanyDirectoryPath = "";
        /// <summary>
        /// Gets/Sets the company directory path
        /// </summary>
        public string CompanyDirectoryPath
        {
            get
            {
                return m_strCompanyDirectoryPath;
            }
            set
            {
                m_strCompanyDirectoryPath = value;
            }
        }

        /// <summary>
        /// No default culture is set; whatever the caller passes, null included, is kept as is.
        /// </summary>
        private CultureInfo m_CultureInfo;
        /// <summary>
        /// Gets/Sets the culture info
        /// </summary>
        public CultureInfo CultureInfoAssociated
        {
            get
            {
                return m_CultureInfo;
            }
            set
            {
                m_CultureInfo = value;
            }
        }

        /// <summary>
        /// Like the culture, the location is taken from the caller without any check.
        /// </summary>
        private Location m_Location;
        /// <summary>
        /// Gets/sets the location associated
        /// </summary>
        public Location LocationAssociated
        {
            get 
            {
                return m_Location;
            }
            set
            {
                m_Location = value;
            }
        }

        /// <summary>
        /// Customer name, mail address and base code start as empty strings, but the constructor
        /// may store null for any of them.
        /// </summary>
        private string m_strCustomerName = "";
        /// <summary>
        /// Gets/Sets the customer name
        /// </summary>
        public string CustomerName
        {
            get
            {
                return m_strCustomerName;
            }
            set
            {
                m_strCustomerName = value;
            }
        }

        private string m_strCustomerMailAddress = "";
        /// <summary>
        /// Gets/Sets the customer mail address
        /// </summary>
        public string CustomerMailAddress
        {
            get
            {
                return m_strCustomerMailAddress;
            }
            set
            {
                m_strCustomerMailAddress = value;
            }
        }

        private string m_strBaseCode = "";
        /// <summary>
        /// Gets/Sets the base code
        /// </summary>
        public string BaseCode
        {
            get
            {
                return m_strBaseCode;
            }
            set
            {
                m_strBaseCode = value;
            }
        }

        /// <summary>
        /// Like the other flags, this default is always replaced by the constructor argument.
        /// </summary>
        private bool m_bRemoveSetupFilesAtTheEnd = false;
        /// <summary>
        /// Gets/Sets if setup files should be removed at the end
        /// </summary>
        public bool RemoveSetupFilesAtTheEnd
        {
            get
            {
                return m_bRemoveSetupFilesAtTheEnd;
            }
            set
            {
                m_bRemoveSetupFilesAtTheEnd = value;
            }
        }


        private bool m_bUseBRIDALIXCompanyDir = false;
        /// <summary>
        /// Gets/sets if the CG star company directory sshould be used
        /// </summary>
        public bool UseBRIDALIXCompanyDir
        {
            get
            {
                return m_bUseBRIDALIXCompanyDir;
            }
            set
            {
                m_bUseBRIDALIXCompanyDir = value;
            }
        }

        /// <summary>
        /// The four shortcut flags default to true on the fields, yet each is always set again from
        /// its constructor argument.
        /// </summary>
        private bool m_bCreateDesktopShortcuts = true;
        /// <summary>
        /// Gets/Sets if desktop shortcuts should be created
        /// </summary>
        public bool CreateDesktopShortcuts
        {
            get
            {
                return m_bCreateDesktopShortcuts;
            }
            set
            {
                m_bCreateDesktopShortcuts = value;
            }
        }

        private bool m_bCreateStartMenuShortcuts = true;
        /// <summary>
        /// Gets/Sets if start menu shortcuts should be created
        /// </summary>
        public bool CreateStartMenuShortcuts
        {
            get
            {
                return m_bCreateStartMenuShortcuts;
            }
            set
            {
                m_bCreateStartMenuShortcuts = value;
            }
        }

        private bool m_bCreateUpdaterDesktopShortcut = true;
        /// <summary>
        /// Gets/Sets if updater should be created on the desktop
        /// </summary>
        public bool CreateUpdaterDesktopShortcut
        {
            get
            {
                return m_bCreateUpdaterDesktopShortcut;
            }
            set
            {
                m_bCreateUpdaterDesktopShortcut = value;
            }
        }

        private bool m_bCreateUpdaterStartMenuShortcut = true;
        /// <summary>
        /// Gets/Sets if the updater should be created in the start menu
        /// </summary>
        public bool CreateUpdaterStartMenuShortcut
        {
            get
            {
                return m_bCreateUpdaterStartMenuShortcut;
            }
            set
            {
                m_bCreateUpdaterStartMenuShortcut = value;
            }
        }

        /// <summary>
        /// Off by default on the field; only the constructor argument or the setter turns it on.
        /// </summary>
        private bool m_bCreateGarviNixSettingsInRegistry = false;
        /// <summary>
        /// Gets/sets if the GarviNixSettings should be created in the registry
        /// </summary>
        public bool CreateGarviNixSettingsInRegistry
        {
            get
            {
                return m_bCreateGarviNixSettingsInRegistry;
            }
            set
            {
                m_bCreateGarviNixSettingsInRegistry = value;
            }
        }

        /// <summary>
        /// The field defaults to true, but the constructor argument decides the value actually
        /// used.
        /// </summary>
        private bool m_bCopyFingerprintToGalvatecProductRootFolders = true;
        /// <summary>
        /// Gets/sets if the fingerprint file should be copied to the galvatec product root folders
        /// </summary>
        public bool CopyFingerprintToGalvatecProductRootFolders
        {
            get
            {
                return m_bCopyFingerprintToGalvatecProductRootFolders;
            }
            set
            {
                m_bCopyFingerprintToGalvatecProductRootFolders = value;
            }
        }

        private bool m_bIncludeSyveZoShortcutInStartMenu = true;
        /// <summary>
        /// Gets/sets if we should add the GALVATEC App Registator shortcut to the start menu
        /// </summary>
        public bool IncludeSyveZoShortcutInStartMenu
        {
            get
            {
                return m_bIncludeSyveZoShortcutInStartMenu;
            }
            set
            {
                m_bIncludeSyveZoShortcutInStartMenu = value;
            }
        }

        /// <summary>
        /// Defaults to false on the field and is always replaced by the constructor argument.
        /// </summary>
        private bool m_bShowOperationResult = false;
        /// <summary>
        /// Gets/sets if operation result should be shown at the end
        /// </summary>
        public bool ShowOperationResult
        {
            get
            {
                return m_bShowOperationResult;
            }
            set
            {
                m_bShowOperationResult = value;
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public SetupArguments(string strFingerPrintFilePath, SetupOperation setupOperation, Product product, softVersionType versionType, string strProductDirectoryPath, List<string> lstAutoCadVersions, string strCompanyDirectoryPath, CultureInfo cultureInfo, Location location, string strCustomerName, string strCustomerMailAddress, string strBaseCode, bool bRemoveSetupFilesAtTheEnd, bool bUseBRIDALIXCompanyDir, bool bCreateDesktopShortcuts, bool bCreateStartMenuShortcuts, bool bCreateUpdaterDesktopShortcut, bool bCreateUpdaterStartMenuShortcut, bool bCreateGarviNixSettingsInRegistry, bool bCopyFingerprintToGalvatecProductRootFolders, bool bIncludeSyveZoShortcutInStartMenu, bool bShowOperationResult)
        {
            // Every field is overwritten from the parameters, so the initial values on the field
            // declarations never survive construction, including the true defaults of the shortcut
            // and fingerprint flags.
            m_strFingerPrintFilePath = strFingerPrintFilePath;
            m_SetupOperation = setupOperation;
            m_Product = product;
            m_SoftVersionType = versionType;
            m_strProductDirectoryPath = strProductDirectoryPath;
            // The list is stored as passed, not copied, so later changes to the caller's list show
            // up here and in GetAutoCadVersionsAsString. A null list is accepted and then returned
            // as null by AutoCadVersions.
            m_lstAutoCadVersions = lstAutoCadVersions;
            m_strCompanyDirectoryPath = strCompanyDirectoryPath;
            m_CultureInfo = cultureInfo;
            m_Location = location;
            m_strCustomerName = strCustomerName;
            m_strCustomerMailAddress = strCustomerMailAddress;
            m_strBaseCode = strBaseCode;
            m_bRemoveSetupFilesAtTheEnd = bRemoveSetupFilesAtTheEnd;
            m_bUseBRIDALIXCompanyDir = bUseBRIDALIXCompanyDir;
            m_bCreateDesktopShortcuts = bCreateDesktopShortcuts;
            m_bCreateStartMenuShortcuts = bCreateStartMenuShortcuts;
            m_bCreateUpdaterDesktopShortcut = bCreateUpdaterDesktopShortcut;
            m_bCreateUpdaterStartMenuShortcut = bCreateUpdaterStartMenuShortcut;
            m_bCreateGarviNixSettingsInRegistry = bCreateGarviNixSettingsInRegistry;
            m_bCopyFingerprintToGalvatecProductRootFolders = bCopyFingerprintToGalvatecProductRootFolders;
            m_bIncludeSyveZoShortcutInStartMenu = bIncludeSyveZoShortcutInStartMenu;
            m_bShowOperationResult = bShowOperationResult;
        }

        /// <summary>
        /// Gets AutoCAD versions as string in a list
        /// </summary>
        /// <returns>1;2;...</returns>
        public string GetAutoCadVersionsAsString()
        {
            // A null list and an empty list both give an empty string, so callers never see null
            // back.
            if (m_lstAutoCadVersions == null)
                return "";

            if (m_lstAutoCadVersions.Count == 0)
                return "";

            string strResult = "";

            // Each version is followed by a separator, so two versions "2020" and "2021" build
            // "2020;2021;" before the trailing one is cut.
            foreach (string strItem in m_lstAutoCadVersions)
                strResult += strItem + ";";

            // Drops only the last ";" added by the loop. An item that is itself empty still adds
            // its separator, so a list holding just "" gives "" while one holding "" and "2021"
            // gives ";2021".
            if (strResult.Length > 0)
                strResult = strResult.Substring(0, strResult.Length - 1);

            return strResult;
        }
    }
}
