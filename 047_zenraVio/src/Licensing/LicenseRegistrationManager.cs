/*
 * Manages the license registrator's Start Menu shortcuts, activation-code checks and license
 * lookups by activation code. One instance, built by the static constructor and reached through
 * Instance, holds the fixed folder, link and file names. The path properties join these names with
 * the All Users Start Menu and ProductManager's folder names each time they are read. The Hook
 * methods check the TalneNex folder and its syveZo.exe, remove older registrator folders, then
 * create a shortcut, while the Remove method deletes all three registrator folders. Activation
 * codes are checked locally or through the security web service, and queried for their modules or
 * license id.
 */
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Text.RegularExpressions;
using zenraVio.Applications;
using zenraVio.Encoding;
using zenraVio.Shorcuts;
using zenraVio.DataBase;
using zenraVio.WebServices;

namespace zenraVio.Licensing
{
    public class LicenseRegistrationManager
    {
        #region Properties

        /// <summary>
        /// Set by the static constructor before the class is first used; Instance returns it.
        /// </summary>
        private static LicenseRegistrationManager m_Instance;
        /// <summary>
        /// Executable looked for in the TalneNex folder by both Hook methods; the icon file beside
        /// it is used only for the garvinix shortcut.
        /// </summary>
        private string m_strSyveZoFileName = "syveZo.exe";
        private string m_strSyveZoIconFileName = @"garvinix License Registrator.ico";

        private string m_strGarviNixLicenseRegistratorDirName = "garvinix License Registrator";
        private string m_strGarviNixLicenseRegistratorDisplayName = "garvinix License Registrator";
        private string m_strGarviNixLicenseRegistrationProcessName = "garvinix License Registration";
        private string m_strGarviNixLicenseRegistratorLinkFileName = @"garvinix License Registrator.lnk";
        private string m_strGarviNixLicenseRegistratorDescription = "Application to Register or Autorenew Licenses of garvinix Products";

        private string m_strCYNEZAProductLicenseRegistratorDirName = "CYNEZA Product License Registrator";
        private string m_strCYNEZAProductLicenseRegistratorDisplayName = "CYNEZA Product License Registrator";
        private string m_strCYNEZAProductLicenseRegistratorLinkFileName = @"CYNEZA Product License Registrator.lnk";
        private string m_strCYNEZAProductLicenseRegistratorDescription = "Application to Register Licenses of CYNEZA Products";

        /// <summary>
        /// Opened read-only under HKEY_LOCAL_MACHINE; its subkeys are compared with the 11 prefix
        /// below.
        /// </summary>
        private const string m_strVisionRezRegistryLMKeyPath = @"SOFTWARE\MeldeTo\VisionREZ";
        private const string m_strVisionRez11PrefixName = "11";

        private string m_strLicenseRegistrationsDirName = "License Registrations";
        /// <summary>
        /// Exact length required by IsBaseCodeInValidBasicFormat; a 19- or 21-character code fails
        /// before the letter check runs.
        /// </summary>
        private int m_iBaseCodeLength = 20;

        private string GarviNixDirPathInAllUsersStartMenu
        {
            // Recomputed on every read, so a change to ProductManager's folder name takes effect
            // at once; the result has the form <All Users Start Menu>\Programs\<garvinix folder>.
            get { return GalvatecIO.GetAllUsersStartMenu(true) + @"\Programs\" + ProductManager.Instance.GarviNixDirectoryName; }
        }

        private string GarviNixLicenseRegistratorDirPath
        {
            get { return GarviNixDirPathInAllUsersStartMenu + @"\" + m_strGarviNixLicenseRegistratorDirName; }
        }

        private string GarviNixLicenseRegistratorLinkFilePath
        {
            // Full link path, e.g. <garvinix folder>\garvinix License Registrator\garvinix License
            // Registrator.lnk; HookSyveZoToGarviNixDirInStartMenu writes it and
            // RemoveGarviNixLicenseRegistratorDirFromStartMenu deletes its folder.
            get { return GarviNixLicenseRegistratorDirPath + @"\" + m_strGarviNixLicenseRegistratorLinkFileName; }
        }

        public string SyveZoFileName
        {
            get { return m_strSyveZoFileName; }
        }

        public string GarviNixLicenseRegistratorDisplayName
        {
            get { return m_strGarviNixLicenseRegistratorDisplayName; }
        }

        public string GarviNixLicenseRegistrationProcessName
        {
            get { return m_strGarviNixLicenseRegistrationProcessName; }
        }

        private string CYNEZADirPathInAllUsersStartMenu
        {
            // Built from ProductManager's ITW folder name; the CYNEZA registrator folder and the
            // emptiness checks in the Hook methods hang off this path.
            get { return GalvatecIO.GetAllUsersStartMenu(true) + @"\Programs\" + ProductManager.Instance.ITWDirectoryName; }
        }

        private string CYNEZAProductLicenseRegistratorDirPath
        {
            get { return CYNEZADirPathInAllUsersStartMenu + @"\" + m_strCYNEZAProductLicenseRegistratorDirName; }
        }

        private string CYNEZAProductLicenseRegistratorLinkFilePath
        {
            get { return CYNEZAProductLicenseRegistratorDirPath + @"\" + m_strCYNEZAProductLicenseRegistratorLinkFileName; }
        }

        private string CYNEZALordaLioDirPathInAllUsersStartMenu
        {
            get { return GalvatecIO.GetAllUsersStartMenu(true) + @"\Programs\" + ProductManager.Instance.LordaLioDirectoryName; }
        }

        private string CYNEZALordaLioProductLicenseRegistratorDirPath
        {
            // Same registrator folder and link names as the CYNEZA path, but placed under the
            // lordaLio product folder.
            get { return CYNEZALordaLioDirPathInAllUsersStartMenu + @"\" + m_strCYNEZAProductLicenseRegistratorDirName; }
        }

        private string CYNEZALordaLioProductLicenseRegistratorLinkFilePath
        {
            get { return CYNEZALordaLioProductLicenseRegistratorDirPath + @"\" + m_strCYNEZAProductLicenseRegistratorLinkFileName; }
        }

        private string CYNEZAProductLicenseRegistratorDisplayName
        {
            get { return m_strCYNEZAProductLicenseRegistratorDisplayName; }
        }

        /// <summary>
        /// Same value as GetLicenseRegistrationsDirPath, recomputed on each read.
        /// </summary>
        public string LicenseRegistrationsDirPath
        {
            get { return GetLicenseRegistrationsDirPath(); }
        }

        /// <summary>
        /// Returns VisionRez Registry Key. Null if it does not exists.
        /// </summary>
        private Microsoft.Win32.RegistryKey VisionRezRegistryKey
        {
            // A new key object is opened on every read of this property.
            get { return Microsoft.Win32.Registry.LocalMachine.OpenSubKey(m_strVisionRezRegistryLMKeyPath, false); }
        }

        /// <summary>
        /// Returns True if exists VisionRez 11.* Registry Key
        /// </summary>
        public bool ExistsVisionRez11RegistryKey
        {
            get
            {

                Microsoft.Win32.RegistryKey oVisionRezRegistryKey = VisionRezRegistryKey;

                if (oVisionRezRegistryKey == null)
                    return false;

                string[] strArraySubKeyNames = oVisionRezRegistryKey.GetSubKeyNames();

                if (strArraySubKeyNames == null)
                    return false;

                if (strArraySubKeyNames.Length == 0)
                    return false;

                // Returns true on the first subkey whose name begins with 11, ignoring case; e.g.
                // subkeys 10.0 and 11.2 give true, only 10.0 gives false. Null or empty names are
                // skipped.
                foreach (string strV in strArraySubKeyNames)
                {

                    if (string.IsNullOrEmpty(strV))
                        continue;

                    if (strV.ToUpperInvariant().StartsWith(m_strVisionRez11PrefixName.ToUpperInvariant()))
                        return true;
                }

                return false;
            }
        }

        public static LicenseRegistrationManager Instance
        {
            get { return m_Instance; }
        }

        #endregion Properties



        #region Constructor

        static LicenseRegistrationManager()
        {
            // Runs once before any static member is first used, so Instance already holds an
            // object when it is read.
            m_Instance = new LicenseRegistrationManager();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public LicenseRegistrationManager()
        {

        }

        #endregion Constructor



        #region Methods

        /// <summary>
        /// Crea el enlaze del licenseteador en el menú de inicio del 'garvinix'.
        /// </summary>
        /// <param name="strTalneNexDirPath"></param>
        public bool HookSyveZoToGarviNixDirInStartMenu(string strTalneNexDirPath, ref string strReturnMsg)
        {
            // Reset first so that a successful run returns an empty message; each failure path
            // below overwrites it.
            strReturnMsg = "";

            if (!Directory.Exists(strTalneNexDirPath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' TalneNex Directory Path does not exist|"), strTalneNexDirPath);
                return false;
            }

            // Built by plain concatenation, e.g. C:\Tools gives C:\Tools\syveZo.exe.
            string strApplicationFilePath = strTalneNexDirPath + @"\" + m_strSyveZoFileName;
            if (!File.Exists(strApplicationFilePath))
            {
                // The message names the CYNEZA registrator even though this method creates the
                // garvinix shortcut.
                strReturnMsg = string.Format(Translator.TM("|The '{0}' File which represents the '{1}' Application does not exist|"), strApplicationFilePath, CYNEZAProductLicenseRegistratorDisplayName);
                return false;
            }

            // The icon path is passed to the shortcut as it is; unlike the executable, its
            // existence is not checked here.
            string strSyveZoIconFilePath = strTalneNexDirPath + @"\" + m_strSyveZoIconFileName;

            //Delete 'Directory' and 'Shortcut' in 'All Users Start Menu' because if not happens a collateral effect to others Users in the login session
            #region Delete 'Directory' 'CYNEZA' and 'CYNEZA Service Tool' in 'All Users Start Menu'

            if (Directory.Exists(CYNEZAProductLicenseRegistratorDirPath))
            {
                // If the folder survives the first delete, a second attempt after a 10 ms pause
                // uses Directory.Delete, which removes only an empty folder and throws IOException
                // otherwise.
                Utilities.DeleteDirectoryWithoutNotifications(CYNEZAProductLicenseRegistratorDirPath);
                Thread.Sleep(10);

                if (Directory.Exists(CYNEZAProductLicenseRegistratorDirPath))
                    Directory.Delete(CYNEZAProductLicenseRegistratorDirPath);
            }

            if (Directory.Exists(CYNEZALordaLioProductLicenseRegistratorDirPath))
            {
                Utilities.DeleteDirectoryWithoutNotifications(CYNEZALordaLioProductLicenseRegistratorDirPath);
                Thread.Sleep(10);

                if (Directory.Exists(CYNEZALordaLioProductLicenseRegistratorDirPath))
                    Directory.Delete(CYNEZALordaLioProductLicenseRegistratorDirPath);
            }

            // Cleans up the CYNEZA and lordaLio product folders through DeleteDirectoryIfItIsEmpty
            // once their registrator subfolders are gone.
            Utilities.DeleteDirectoryIfItIsEmpty(CYNEZADirPathInAllUsersStartMenu);
            Utilities.DeleteDirectoryIfItIsEmpty(CYNEZALordaLioDirPathInAllUsersStartMenu);

            #endregion Delete 'Directory' 'CYNEZA' and 'CYNEZA Service Tool' in 'All Users Start Menu'

            // CreateDirectory also creates any missing parent folders, such as the garvinix
            // product folder.
            if (!Directory.Exists(GarviNixLicenseRegistratorDirPath))
                Directory.CreateDirectory(GarviNixLicenseRegistratorDirPath);

            // Links the .lnk path to syveZo.exe with the garvinix description and the icon path
            // from the TalneNex folder; on failure strReturnMsg carries whatever CreateShortcut
            // put there.
            ShortcutInfo shortcutInfo = new ShortcutInfo(GarviNixLicenseRegistratorLinkFilePath, strApplicationFilePath, "", m_strGarviNixLicenseRegistratorDescription, strSyveZoIconFilePath, 0);

            strReturnMsg = "";
            if (!ShortcutManager.Instance.CreateShortcut(shortcutInfo, ref strReturnMsg))
                return false;

            return true;
        }

        /// <summary>
        /// Crea el enlaze del licenseteador en el menú de inicio del 'CYNEZA'.
        /// </summary>
        /// <param name="strTalneNexDirPath"></param>
        public bool HookSyveZoToCYNEZADirInStartMenu(string strTalneNexDirPath, ref string strReturnMsg)
        {
            // Same folder and executable checks and messages as the garvinix method.
            strReturnMsg = "";
            if (!Directory.Exists(strTalneNexDirPath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' TalneNex Directory Path does not exist|"), strTalneNexDirPath);
                return false;
            }

            string strApplicationFilePath = strTalneNexDirPath + @"\" + m_strSyveZoFileName;
            if (!File.Exists(strApplicationFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' File which represents the '{1}' Application does not exist|"), strApplicationFilePath, CYNEZAProductLicenseRegistratorDisplayName);
                return false;
            }

            //Delete 'Directory' and 'Shortcut' in 'All Users Start Menu' because if not happens a collateral effect to others Users in the login session
            #region Delete 'Directory' 'CYNEZA' in 'All Users Start Menu'

            if (Directory.Exists(CYNEZAProductLicenseRegistratorDirPath))
            {
                Utilities.DeleteDirectoryWithoutNotifications(CYNEZAProductLicenseRegistratorDirPath);
                Thread.Sleep(10);

                if (Directory.Exists(CYNEZAProductLicenseRegistratorDirPath))
                    Directory.Delete(CYNEZAProductLicenseRegistratorDirPath);
            }

            #endregion Delete 'Directory' 'CYNEZA' in 'All Users Start Menu'


            //Intenta eliminar el 'Directory' 'CYNEZA' del 'All Users Start Menu' si está vacío.
            if (Directory.Exists(CYNEZADirPathInAllUsersStartMenu))
            {
                // Any subfolder or file keeps the CYNEZA product folder; e.g. a folder that still
                // holds another product's shortcut is left in place.
                DirectoryInfo dirInfo_StartMenu_CYNEZA = new DirectoryInfo(CYNEZADirPathInAllUsersStartMenu);

                bool bIsEmpty = true;
                if (dirInfo_StartMenu_CYNEZA.GetDirectories() != null && (dirInfo_StartMenu_CYNEZA.GetDirectories().Count() > 0))
                    bIsEmpty = false;

                if (dirInfo_StartMenu_CYNEZA.GetFiles() != null && (dirInfo_StartMenu_CYNEZA.GetFiles().Count() > 0))
                    bIsEmpty = false;

                if (bIsEmpty)
                    Utilities.DeleteDirectoryWithoutNotifications(CYNEZADirPathInAllUsersStartMenu);
            }

            //If there is only one product installed, do not create license registrator shortcut in lordaLio
            if (ProductManager.Instance.IsThereOnlyOneProductInstalledDependentOnAmericadLicenseManager())
                return true;


            #region Creation of 'Directory' 'lordaLio' and 'CYNEZA Service Tool' in 'All Users Start Menu'

            // Reached only when IsThereOnlyOneProductInstalledDependentOnAmericadLicenseManager
            // returns false; otherwise the method has already returned true, with the CYNEZA
            // registrator folder removed and no shortcut created.
            if (!Directory.Exists(CYNEZALordaLioProductLicenseRegistratorDirPath))
                Directory.CreateDirectory(CYNEZALordaLioProductLicenseRegistratorDirPath);

            #endregion Creation of 'Directory' 'lordaLio' and 'CYNEZA Service Tool' in 'All Users Start Menu'


            #region Creation Shortcut

            // Unlike the garvinix shortcut, this one gets an empty icon path and the CYNEZA
            // description, and it is placed under the lordaLio folder; the CYNEZA registrator
            // folder deleted above is not recreated.
            ShortcutInfo shortcutInfo = new ShortcutInfo(CYNEZALordaLioProductLicenseRegistratorLinkFilePath, strApplicationFilePath, "", m_strCYNEZAProductLicenseRegistratorDescription, "", 0);
  
            strReturnMsg = "";
            if (!ShortcutManager.Instance.CreateShortcut(shortcutInfo, ref strReturnMsg))
                return false;
            #endregion Creation Shortcut

            return true;
        }

        /// <summary>
        /// Eliminates the 'garvinix License Registrator' Directory and its Subdirectories from StartMenu.
        /// </summary>
        /// <param name="strReturnMsg"></param>
        /// <returns></returns>
        public bool RemoveGarviNixLicenseRegistratorDirFromStartMenu(ref string strReturnMsg)
        {
            // Always returns true with an empty message, whatever the deletes below did.
            strReturnMsg = "";

            #region Delete 'Directory' 'CYNEZA' and 'CYNEZA Service Tool' in 'All Users Start Menu'

            if (Directory.Exists(CYNEZAProductLicenseRegistratorDirPath))
            {
                // Uses force mode with notifications, unlike the Hook methods; the parent product
                // folders themselves are left in place.
                Utilities.DeleteDirectoryWithNotifications(CYNEZAProductLicenseRegistratorDirPath, DeleteFileMode.ForceToDeleteFileInAnyCase);
            }

            if (Directory.Exists(CYNEZALordaLioProductLicenseRegistratorDirPath))
            {
                Utilities.DeleteDirectoryWithNotifications(CYNEZALordaLioProductLicenseRegistratorDirPath, DeleteFileMode.ForceToDeleteFileInAnyCase);
            }

            if (Directory.Exists(GarviNixLicenseRegistratorDirPath))
                Utilities.DeleteDirectoryWithNotifications(GarviNixLicenseRegistratorDirPath, DeleteFileMode.ForceToDeleteFileInAnyCase);
            #endregion Delete 'Directory' 'CYNEZA' and 'CYNEZA Service Tool' in 'All Users Start Menu'

            return true;
        }

        /// <summary>
        /// Returns True if an specific AcadProduct requires a Autodesk Request Code for its licensing.
        /// </summary>
        /// <param name="iAcadVersion"></param>
        /// <returns></returns>
        public bool IsAutodeskRequestCodeRequiredToLicensing(int iAcadVersion)
        {
            // Asks only for the given version, e.g. 2015 becomes a one-item list; no installed
            // product of that version gives false.
            Hashtable hashMajorsProductsInstalled = GalvatecIO.GetAcadProducts(new ArrayList() { iAcadVersion });
            if (hashMajorsProductsInstalled == null || hashMajorsProductsInstalled.Count == 0)
                return false;

            // The major product found here is the one whose serial number is tested below.
            AcadProductInfo acadProductInfo = AcadProductManager.Instance.GetMajorAcadProductInfo(hashMajorsProductsInstalled);
            if (acadProductInfo == null)
                return false;

            // Only 2014, 2015 and 2016 have OEM serial-number lists here; any other version, e.g.
            // 2017, falls through to false, as does a null list.
            if (iAcadVersion == 2014)
            {
                if (AcadVersionManager.Instance.AutodeskProductSerialNumbersForACAOEM2014 != null && AcadVersionManager.Instance.AutodeskProductSerialNumbersForACAOEM2014.Contains(acadProductInfo.SerialNumber))
                    return true;
            }
            else if (iAcadVersion == 2015)
            {
                if (AcadVersionManager.Instance.AutodeskProductSerialNumbersForACAOEM2015 != null && AcadVersionManager.Instance.AutodeskProductSerialNumbersForACAOEM2015.Contains(acadProductInfo.SerialNumber))
                    return true;
            }
            else if (iAcadVersion == 2016)
            {
                if (AcadVersionManager.Instance.AutodeskProductSerialNumbersForACAOEM2016 != null && AcadVersionManager.Instance.AutodeskProductSerialNumbersForACAOEM2016.Contains(acadProductInfo.SerialNumber))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Modify the Fingerprints Names in its parent (5010) folder If the app is running from the Updater Folder And Exists Server Version Number File
        /// </summary>
        /// <returns></returns>
        public bool ModifyFingerprintNamesInParentFolderIfAppRunFromUpdaterFolder(FingerprintRenamedMode fingerprintRenamedMode)
        {
            //Determinar si la aplicación se está ejecutando desde el directorio del 'Updater'.
            DirectoryInfo currentAppDirInfo = null;
            // Fills currentAppDirInfo with the running app's folder; when the app is not in the
            // Updater folder, nothing is renamed and false is returned.
            if (!ProductManager.Instance.IsAppRunningFromUpdaterFolder(ref currentAppDirInfo))
                return false;

            // Renames the fingerprint files one level up, e.g. <parent>\Updater works on <parent>,
            // as fingerprintRenamedMode selects; the result from FpDllLink is returned unchanged.
            return FpDllLink.ModifyFingerprintFileNames(currentAppDirInfo.Parent, fingerprintRenamedMode);
        }

        /// <summary>
        /// Validate that the 'Activation Code' is in a valid basic format.
        /// 20 Length
        /// Only Upper Chars
        /// </summary>
        /// <param name="strBaseCode"></param>
        /// <returns></returns>
        public bool IsBaseCodeInValidBasicFormat(string strBaseCode, ref string strReturnMsg)
        {
            // Checks run in order, empty, then length, then letters, and the first failure sets
            // the message; e.g. ABCDEFGHIJKLMNOPQRST passes and a 19-letter code fails on length.
            strReturnMsg = "";
            if ((strBaseCode == null) || strBaseCode == "")
            {
                strReturnMsg = Translator.TM("|There is no 'Activation Code' to Check.|");
                return false;
            }

            if (strBaseCode.Length != m_iBaseCodeLength)
            {
                strReturnMsg = string.Format(Translator.TM("|The Length of the '{0}' - 'Activation Code' is invalid.|"), strBaseCode);
                return false;
            }

            // Allows only A to Z, so digits, spaces, lower-case and accented letters fail; e.g.
            // ABCDEFGHIJKLMNOPQRS1 passes the length test but is rejected here.
            if (!Regex.IsMatch(strBaseCode, "^[A-Z]+$"))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' - 'Activation Code' is not in valid format.|"), strBaseCode);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts the value through Utilities.GetStringFromObject and applies the string checks,
        /// so null handling follows what that conversion returns.
        /// </summary>
        public bool IsBaseCodeInValidBasicFormat(object objBaseCode, ref string strReturnMsg)
        {
            strReturnMsg = "";
            string strBaseCode = Utilities.GetStringFromObject(objBaseCode);

            return IsBaseCodeInValidBasicFormat(strBaseCode, ref strReturnMsg);
        }

        /// <summary>
        /// Prefers the remote check through the security web service and falls back to the local
        /// length-and-letters check when there is no connection or no service object.
        /// </summary>
        public bool IsBaseCodeValid(string strBaseCode, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if ((strBaseCode == null) || strBaseCode == "")
            {
                strReturnMsg = Translator.TM("|There is no 'Activation Code' to Check.|");
                return false;
            }

            //If there isn't internet connection or web service is down
            if (!InternetConnectedState.IsConnected(true, false))
                return Instance.IsBaseCodeInValidBasicFormat(strBaseCode, ref strReturnMsg);

            if (CYBEVANSecurityServiceWrapper.Instance.SecurityService == null)
                return Instance.IsBaseCodeInValidBasicFormat(strBaseCode, ref strReturnMsg);

            // The service's answer is returned as is and strReturnMsg stays empty, so a code
            // rejected here carries no message.
            return CYBEVANSecurityServiceWrapper.Instance.SecurityService.IsBaseCodeInValidFormat(strBaseCode);
        }

        /// <summary>
        /// Converts the object with Utilities.GetStringFromObject and routes it through the
        /// singleton's string overload rather than this instance.
        /// </summary>
        public bool IsBaseCodeValid(object objBaseCode, ref string strReturnMsg)
        {
            strReturnMsg = "";
            string strBaseCode = Utilities.GetStringFromObject(objBaseCode);

            return Instance.IsBaseCodeValid(strBaseCode, ref strReturnMsg);
        }

        /// <summary>
        /// Returns the Directory Path where the License Registrations are Registered.
        /// </summary>
        /// <returns></returns>
        public string GetLicenseRegistrationsDirPath()
        {
            // Every registration XML path is built under this folder; e.g. a ProgramData path P
            // gives P\License Registrations.
            return ProductManager.Instance.GarviNixProgramDataDirPath + @"\" + m_strLicenseRegistrationsDirName;
        }

        /// <summary>
        /// Returns the ProductName and Product Version Installation Path in the Base64 Format.
        /// </summary>
        /// <param name="strProductName"></param>
        /// <param name="strProductVersionInstallationDirPath"></param>
        /// <returns></returns>
        public string GetProductAndInstallationPathAsBase64(string strProductName, string strProductVersionInstallationDirPath)
        {
            // A null or empty product name or path gives an empty string instead of an encoding.
            if (string.IsNullOrEmpty(strProductName))
                return "";

            if (string.IsNullOrEmpty(strProductVersionInstallationDirPath))
                return "";

            // Joined with no separator, e.g. Viewer and C:\Apps\Viewer give ViewerC:\Apps\Viewer,
            // so the encoded name changes with either the product or the folder.
            string strText = strProductName + strProductVersionInstallationDirPath;

            return EncodingManager.Instance.EncodeTextAsBase64(strText);
        }

        /// <summary>
        /// Returns the License Registrator Xml File Path of a specific Product associated to the installation location of the product.
        /// </summary>
        /// <param name="strProductName"></param>
        /// <param name="strProductVersionInstallationDirPath"></param>
        /// <returns></returns>
        public string GetLicenseRegistrationXmlFilePathByProductAndInstallationPath(string strProductName, string strProductVersionInstallationDirPath)
        {
            if (string.IsNullOrEmpty(strProductName))
                return "";

            if (string.IsNullOrEmpty(strProductVersionInstallationDirPath))
                return "";

            // Important: Xml File Name is created in Base64 because if contains Inverse Slashs '\' it generates Error with the Sql Sentences correspondent to Licensing Traces.

            //Important: Please, do not use 'InvariantCulture' or 'CurrentCulture' to generate the Xml File Name because we need the same Xml File Name when the versions are in different languages.

            string strFileName = GetProductAndInstallationPathAsBase64(strProductName, strProductVersionInstallationDirPath) + ".xml";

            // Result has the form <License Registrations folder>\<Base64 of name plus path>.xml.
            return GetLicenseRegistrationsDirPath() + @"\" + strFileName;
        }

        /// <summary>
        /// Returns the License Registrator Xml File Path of a specific Product associated to the installation location of the product.
        /// </summary>
        /// <param name="pr"></param>
        /// <param name="strProductVersionInstallationDirPath"></param>
        /// <returns></returns>
        public string GetLicenseRegistrationXmlFilePathByProductAndInstallationPath(Product pr, string strProductVersionInstallationDirPath)
        {
            // A null product or empty path gives an empty string; otherwise the product's Name is
            // used as in the string overload.
            if (pr == null)
                return "";

            if (string.IsNullOrEmpty(strProductVersionInstallationDirPath))
                return "";

            return GetLicenseRegistrationXmlFilePathByProductAndInstallationPath(pr.Name, strProductVersionInstallationDirPath);
        }

        /// <summary>
        /// Returns an empty string for an empty code, which GetModulesByBaseCode treats as no
        /// result.
        /// </summary>
        private string GetModulesByBaseCodeSqlSentence(string strBaseCode)
        {
            if (string.IsNullOrEmpty(strBaseCode))
                return "";

            // Joins license, activation, license-module and module rows on LIC_ID and MOD_ID and
            // keeps those whose activation base code matches; each single quote is doubled, e.g.
            // AB'C becomes AB''C, so the code stays inside one SQL string literal.
            return " SELECT MOD0.* FROM HSB_LICENSE AS LIC0, HSB_LICENSE_ACTIVATION AS LAC0, HSB_MODULE AS MOD0, HSB_LICENSE_MODULE AS LMO0 WHERE LIC0.LIC_ID = LAC0.LIC_ID AND LIC0.LIC_ID = LMO0.LIC_ID AND MOD0.MOD_ID = LMO0.MOD_ID AND LAC0.LAC_BASE_CODE = '" + strBaseCode.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Returns a Hashtable of Modules from a 'Base Code' in a Licensing Action.
        /// </summary>
        /// <param name="strBaseCode"></param>
        /// <returns></returns>
        public Hashtable /*<ProductModule>*/ GetModulesByBaseCode(string strBaseCode)
        {
            // Every early exit hands back this empty Hashtable, so callers get an object they can
            // test with Count.
            Hashtable hashModules = new Hashtable();
            if (string.IsNullOrEmpty(strBaseCode))
                return hashModules;

            string strSqlSentencesToGetModulesData = GetModulesByBaseCodeSqlSentence(strBaseCode);
            if (string.IsNullOrEmpty(strSqlSentencesToGetModulesData))
                return hashModules;

            // A null DataSet yields the empty table; otherwise FillModulesInHashTable adds the
            // module rows to it through the ref argument.
            DataSet dsModulesV1 = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSqlSentencesToGetModulesData, true);
            if (dsModulesV1 == null)
                return hashModules;

            ProductManager.Instance.FillModulesInHashTable(dsModulesV1, ref hashModules);

            return hashModules;
        }

        private string GetLicenseIdByBaseCodeSqlSentence(string strBaseCode)
        {
            if (string.IsNullOrEmpty(strBaseCode))
                return "";

            // Same quote doubling as the module query; only LIC_ID is selected.
            return " SELECT LIC_ID FROM HSB_LICENSE_ACTIVATION WHERE LAC_BASE_CODE = '" + strBaseCode.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Returns the License Id from a 'Base Code' in a Licensing Action.
        /// </summary>
        /// <param name="strBaseCode"></param>
        /// <returns></returns>
        public int GetLicenseIdByBaseCode(string strBaseCode)
        {
            // -1 is the result for every failure: empty code, no DataSet, no table, no row or an
            // unparsable value.
            if (string.IsNullOrEmpty(strBaseCode))
                return -1;

            string strSqlSentencesToGetLicenseId = GetLicenseIdByBaseCodeSqlSentence(strBaseCode);
            if (string.IsNullOrEmpty(strSqlSentencesToGetLicenseId))
                return -1;

            DataSet dsLicense = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSqlSentencesToGetLicenseId, true);
            if (dsLicense == null)
                return -1;

            if (dsLicense.Tables == null)
                return -1;

            if (dsLicense.Tables.Count == 0)
                return -1;

            if (dsLicense.Tables[0].Rows == null)
                return -1;

            if (dsLicense.Tables[0].Rows.Count == 0)
                return -1;

            int iLicenseId = -1;
            try
            {
                // Takes the first row returned, so if several activations share the code that
                // row's LIC_ID wins; a DBNull becomes an empty string, Convert.ToInt32 throws, and
                // -1 is returned.
                iLicenseId = System.Convert.ToInt32(dsLicense.Tables[0].Rows[0]["LIC_ID"].ToString());
            }
            catch (System.Exception)
            {
                iLicenseId = -1;
            }

            return iLicenseId;
        }
        #endregion Methods
    }
}
