/*
 * Holds the shared state of the setup program in one instance created when the class is first
 * used. That state covers the selected product, operation and download location, the license id,
 * the allowed modules read from a fingerprint file or an activation code, the install path and the
 * chosen language. Nearly every path is built on the Setup directory that GetSetupDirectory finds
 * once and caches, and product paths also need SelectedProduct to be set first. Download locations
 * come from version folders under Setup\Files\<product> and, unless this is a full setup, from the
 * web site; zip archives are downloaded or unzipped into that same tree. Progress and message
 * events let the forms follow long steps without this class touching them. Most methods report
 * failure with an empty string, null or false plus an optional message, rather than by throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.Threading;
using System.Xml;

using Microsoft.Win32;

using zenraVio;
using zenraVio.Applications;
using zenraVio.Companies;
using zenraVio.Hardware;
using zenraVio.Locations;
using zenraVio.Packing;
using zenraVio.DataBase;
using zenraVio.Licensing;

using OSPlatform = zenraVio.Hardware.OSPlatform;


namespace norraNia
{
	/// <summary>
	/// Every caller shares m_Instance, so values one screen sets (product, operation, install path,
	/// modules, language) are the values later steps read. No member takes a lock; the fields are
	/// plain and read and written directly.
	/// </summary>
	public class SetupData
	{
		/// <summary>
		/// Text notification signature, used by ShowActionEvent and ShowMessageEvent; subscribers
		/// receive the string exactly as passed to ShowAction or ShowMessage.
		/// </summary>
		public delegate void MessageEventHandler(string strInfo);
		public event MessageEventHandler ShowActionEvent;
		public event MessageEventHandler ShowMessageEvent;
		/// <summary>
		/// Integer notification signature for the progress bar events; the values are forwarded
		/// unchanged, with no range check.
		/// </summary>
		public delegate void IntValueEventHandler(int iValue);
		public event IntValueEventHandler SetProgressBarMaximunEvent;
		public event IntValueEventHandler SetProgressBarValueEvent;
		public event IntValueEventHandler SetProgressBarStepEvent;
		/// <summary>
		/// Parameterless notification signature, used to advance the progress bar one step and to
		/// switch the setup image.
		/// </summary>
		public delegate void VoidEventHandler();
		public event VoidEventHandler ProgressBarPerformStepEvent;
		public event VoidEventHandler ChangeSetupImageEvent;
		/// <summary>
		/// Raised only from the LicenseRegistrationAssociated setter, with the newly stored object,
		/// which may be null.
		/// </summary>
		public delegate void LicenseRegistrationDel(LicenseRegistration licReg);
        public event LicenseRegistrationDel LicenseRegistrationObjectChanged;

        //fingerprint functions
        [DllImportAttribute("Galvatec_FingerPrintAtl50.dll", EntryPoint = "#105", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void mySetupFingerPrint([MarshalAs(UnmanagedType.LPTStr)] System.String strPassword);
        /// <summary>
        /// Like the import above it, this one binds to an export of the native library by ordinal
        /// ("#" plus number), not by function name. It uses the cdecl convention, and the managed
        /// string is passed as a platform string pointer.
        /// </summary>
        [DllImportAttribute("Galvatec_FingerPrintAtl50.dll", EntryPoint = "#106", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myDeScrambleBmp([MarshalAs(UnmanagedType.LPTStr)] System.String strFingerprintFile);
        /// <summary>
        /// Both arrays are passed as pointers to their first element, so the native side writes
        /// into memory the caller allocated. lpBuffer and nSize must therefore be created at a
        /// usable size before the call.
        /// </summary>
        [DllImportAttribute("Galvatec_FingerPrintAtl50.dll", EntryPoint = "#109", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myTokenFromModuleId(int id,
													  [MarshalAs(UnmanagedType.LPArray)] byte[] lpBuffer,
													  [MarshalAs(UnmanagedType.LPArray)] int[] nSize);
        /// <summary>
        /// The result comes back through the nVal array rather than a return value, so the caller
        /// must pass an array with at least one element and read it afterwards.
        /// </summary>
        [DllImportAttribute("Galvatec_FingerPrintAtl50.dll", EntryPoint = "#110", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void myRetrieveModuleInt([MarshalAs(UnmanagedType.LPTStr)] System.String strToken,
                                                        int iPass,
                                                        [MarshalAs(UnmanagedType.LPArray)] int[] nVal);
        //End fingerprint functions



		#region Singleton Pattern
		private static SetupData m_Instance = new SetupData();
		/// <summary>
		/// Private so that no code outside the class can make a second instance; m_Instance is the
		/// only one.
		/// </summary>
		private SetupData()
		{
		}
		/// <summary>
		/// An explicit static constructor, even an empty one, stops the type from being marked
		/// beforefieldinit. The m_Instance initializer then runs on first access to the class, not
		/// at an earlier moment the runtime picks.
		/// </summary>
		static SetupData()
		{
		}
		/// <summary>
		/// Returns the single instance; it is never null, because the field initializer runs before
		/// any static member is reached.
		/// </summary>
		public static SetupData Instance
		{
			get
			{
				return m_Instance;
			}
		}//end Instance

		/// <summary>
		/// The constructors do nothing, so "loading" here means only that the field initializers
		/// run. No setup directory, fingerprint or database is read by this call.
		/// </summary>
		public void DummyMethod()
		{
            //This method is for that other classes can make sure
            //that this class is loaded all information about Setup
		}//end DummyMethod
		#endregion

		/// <summary>
		/// Hashes the SetupData Type object, not any instance state. The value is the same on every
		/// call in a process, whatever product, modules or paths are set.
		/// </summary>
		public int HashCode
		{
			get
			{
				return Instance.GetType().GetHashCode();
			}
		}//end HashCode

		#region Setup Events
		/// <summary>
		/// Each raiser in this region does nothing when nobody has subscribed. Handlers run
		/// synchronously on the calling thread, in subscription order, before the raiser returns.
		/// </summary>
		public void ShowMessage(string strMsg)
		{
			if(this.ShowMessageEvent != null)
				this.ShowMessageEvent(strMsg);
		}//end ShowMessage

		/// <summary>
		/// Same pattern as ShowMessage but on ShowActionEvent, so a subscriber can show the current
		/// step apart from general messages; with no subscriber the text is dropped.
		/// </summary>
		public void ShowAction(string strAction)
		{
			if(this.ShowActionEvent != null)
				this.ShowActionEvent(strAction);
		}//end ShowMessage

		/// <summary>
		/// Forwards the new maximum to the subscriber; setting the maximum below the current value
		/// is left to the handler to deal with.
		/// </summary>
		public void SetProgressBarMaximun(int iValue)
		{
			if(this.SetProgressBarMaximunEvent != null)
				this.SetProgressBarMaximunEvent(iValue);
		}//end SetProgressBarMaximun

		/// <summary>
		/// Forwards an absolute progress value; it is not clamped to the maximum set earlier.
		/// </summary>
		public void SetProgressBarValue(int iValue)
		{
			if(this.SetProgressBarValueEvent != null)
				this.SetProgressBarValueEvent(iValue);
		}//end SetProgressBarValue

		/// <summary>
		/// Sets the increment that later ProgressBarPerformStep calls should apply in the
		/// subscriber.
		/// </summary>
		public void SetProgressBarStep(int iValue)
		{
			if(this.SetProgressBarStepEvent != null)
				this.SetProgressBarStepEvent(iValue);
		}//end SetProgressBarStep

		/// <summary>
		/// Asks the subscriber to advance by the step last sent through SetProgressBarStep.
		/// </summary>
		public void ProgressBarPerformStep()
		{
			if(this.ProgressBarPerformStepEvent != null)
				this.ProgressBarPerformStepEvent();
		}//end ProgressBarPerformStep

		/// <summary>
		/// Carries no data; the subscriber decides which image to show next, for example from
		/// InstallDrawingFiles.
		/// </summary>
		public void ChangeSetupImage()
		{
			if(this.ChangeSetupImageEvent != null)
				this.ChangeSetupImageEvent();
		}//end ChangeSetupImage
		#endregion

		#region Properties

		/// <summary>
		/// Path.GetTempPath() already ends with a separator, so the subfolder is appended directly;
		/// for a product named X the result is &lt;temp&gt;\lordaLio\X. Nothing is created here;
		/// GetTempProductFolder creates the folder.
		/// </summary>
		public string TempProductFolderPath
		{
			get
			{
                // Before a product is selected, every caller gets the shared UnknownProduct folder
                // instead of a per-product one.
                if (m_prSelected == null)
                {
                    return Path.GetTempPath() + "lordaLio\\UnknownProduct";
                }
				return Path.GetTempPath() + "lordaLio\\" + this.m_prSelected.Name;
			}
		}//end TempProductFolderPath

		public string ValriTixProductName
		{
			get
			{
				return "valriTix";
			}
		}//end ValriTixProductName

		public string ValriTixAppName
		{
			get
			{
				// Gives valriTix.exe, the product name plus the executable extension.
				return this.ValriTixProductName + ".exe";
			}
		}//end ValriTixAppName

		public string CompDirName
		{
			get
			{
				return "Comp";
			}
		}//end CompDirName

		/// <summary>
		/// Files is the root of per-product content; Setup\Files\&lt;product&gt;\&lt;version
		/// folder&gt; holds the zip archives, and Setup\Files also holds SetupSettings.xml.
		/// </summary>
		public string FilesFolderName
		{
			get
			{
				return "Files";
			}
		}//end FilesFolderName

		public string ShortcutsFolderName
		{
			get
			{
				return "Shortcuts";
			}
		}//end ShortcutsFolderName

		public string IconsFolderName
		{
			get
			{
				return "Icons";
			}
		}//end IconsFolderName

		/// <summary>
		/// SystemSetup is one of the three folders IsValidSetupDirectory requires; it holds the
		/// setup icon, the license registration xml and the customized display name file.
		/// </summary>
		public string SystemSetupFolderName
		{
			get
			{
				return "SystemSetup";
			}
		}//end SystemSetupFolderName

		/// <summary>
		/// Util is required by IsValidSetupDirectory; SetupUtilFolderName returns the same name, so
		/// both properties point at one folder.
		/// </summary>
		public string UtilsFolderName
		{
			get
			{
				return "Util";
			}
		}//end UtilsFolderName

		/// <summary>
		/// The NetFramework_3_5 names are joined by GetNetFramework_3_5_InstallerFilePath and
		/// GetNetFramework_3_5_SetupFilePath into paths under the Setup directory.
		/// </summary>
		public string NetFramework_3_5_InstallerFolderName
		{
			get
			{
				return "NetFramework_3_5_Installer";
			}
		}//end NetFramework_3_5_InstallerFolderName

		public string NetFramework_3_5_InstallerFileName
		{
			get
			{
				return "Install.NetFramework3.5.vbs";
			}
		}//end NetFramework_3_5_InstallerFileName
 
		public string NetFramework_3_5_SetupFileName
		{
			get
			{
				return "dotnetfx35Setup.exe";
			}
		}//end NetFramework_3_5_SetupFileName

		public string NetFrameworkDirName
		{
			get
			{
				return "NetFramework";
			}
		}//end NetFrameworkDirName

		/// <summary>
		/// Setup\Lang, or an empty string when no Setup directory was found, so Directory.Exists
		/// checks on the result fail instead of probing a relative path.
		/// </summary>
		public string SetupLangDirectoryPath
		{
			get
			{
				string strSetupDirPath = GetSetupDirectoryPath();
				if(String.IsNullOrEmpty(strSetupDirPath))
					return "";
				return strSetupDirPath + "\\" + this.m_strLanguageDirName;
			}
		}//end LangDirectoryPath

		/// <summary>
		/// Setup\Files\&lt;product&gt;\Lang; with no product selected the name part is empty,
		/// giving Setup\Files\\Lang.
		/// </summary>
		public string ProductLangDirectoryPath
		{
			get
			{
				string strSetupDirPath = GetSetupDirectoryPath();
				if(String.IsNullOrEmpty(strSetupDirPath))
					return "";
				string strProdName = "";
				if(this.SelectedProduct != null)
					strProdName = this.SelectedProduct.Name;
				return strSetupDirPath + "\\" + this.FilesFolderName + "\\" + strProdName + "\\" + this.m_strLanguageDirName;
			}
		}//end ProductLangDirectoryPath

		/// <summary>
		/// Builds the same Setup\Lang path as SetupLangDirectoryPath; GetDefaultLicenseFilePath
		/// reads this one.
		/// </summary>
		public string LangDirectoryPath
		{
			get
			{
				string strSetupDirPath = GetSetupDirectoryPath();
				if (String.IsNullOrEmpty(strSetupDirPath))
					return "";
                return strSetupDirPath + "\\" + this.m_strLanguageDirName;
			}
		}//end LangDirectoryPath

		public string SetupUtilFolderName
		{
			get
			{
				return "Util";
			}
		}//end SetupUtilFolderName

		/// <summary>
		/// Setup\Util\SQLite holds x86 and x64 subfolders, and GetSqLiteInfo requires both.
		/// </summary>
		public string SetupSQLiteFolderName
		{
			get
			{
				return "SQLite";
			}
		}//end SetupSQLiteFolderName

		public string MibeZaFolderName
		{
			get
			{
				return "mibeZa";
			}
		}//end MibeZaFolderName

		public string ProductSetupImagesResourcePath
		{
			get
			{
				return this.m_strProductSetupImagesResourcePath;
			}
		}//end ProductSetupImagesResourcePath

        /// <summary>
        /// Returns null both before any fingerprint was accepted and when the accepted file has
        /// since been removed; otherwise a new FileInfo on every call.
        /// </summary>
        public FileInfo FingerprintFile
        {
            get
            {
                if (this.Fingerprint.Length == 0)
                {
                    return null;
                }

                if (!File.Exists(this.Fingerprint))
                {
                    return null;
                }

                return new FileInfo(this.Fingerprint);
            }
        }

		/// <summary>
		/// Holds the last path the setter accepted; it starts empty and is never cleared by this
		/// class.
		/// </summary>
		public string Fingerprint
		{
			get
			{
                return m_strFingerprintFile;
			}
			// Only an existing file is accepted; a missing path is ignored silently, leaving both
			// the old path and the old LicenseId in place.
			set
			{
                if (!File.Exists(value))
                {
                    return;
                }
                m_strFingerprintFile = value;
                FileInfo fiFingerprint = new FileInfo(Fingerprint);
                string strMsgFromLib = "";
                // Accepting a fingerprint also replaces LicenseId with the id FpDllLink reads from
                // the file, overwriting any id set earlier, for example by
                // SetLicenseIdByLicenseRegistration; the library message is discarded.
                m_iLicenseId = FpDllLink.GetLicenseID(fiFingerprint, ref strMsgFromLib);
			}
        }//end Fingerprint

		/// <summary>
		/// The setter stores any integer without checks; IsValidLicenseId treats only values above
		/// zero as valid, and the default is 0.
		/// </summary>
		public int LicenseId
		{
			get
			{
				return m_iLicenseId;
			}
			set
			{
				m_iLicenseId = value;
			}
		}//end LicenceId

		public string JREDirName
		{
			get
			{
				return this.m_strJREDirName;
			}
		}//end JREDirName
        
		public string JREMsiFileName
		{
			get
			{
				return this.m_strJREMsiFileName;
			}
		}//end JREMsiFileName

		public string CustomizedProductDisplayNameFilePath
		{
			get
			{
				DirectoryInfo diSetup = GetSetupDirectory();
				if(diSetup == null || !diSetup.Exists)
					return "";
				return diSetup.FullName + "\\" + Instance.SystemSetupFolderName + "\\" + ProductManager.Instance.CustomizedProductDisplayNameFileName;
			}
		}//end CustomizedProductDisplayNameFilePath

		/// <summary>
		/// Joins the module names with commas, e.g. keys A and B give "A,B". Hashtable enumeration
		/// order is not insertion order, so "B,A" is equally possible.
		/// </summary>
		public string AllowedModulesAsStringList
		{
			get
			{
				if(m_htAllowedModules == null || m_htAllowedModules.Count == 0)
					return "";
				string strRet = "";
				foreach(string strModuleName in m_htAllowedModules.Keys)
				{
					strRet += strModuleName + ",";
				}
                // The loop leaves exactly one trailing comma whenever it added a name, and this
                // removes it.
                if (strRet.Length > 0)
                {
                    strRet = strRet.Substring(0, strRet.Length - 1);
                }
                return strRet;
			}
		}//end AllowedModulesAsStringList

		/// <summary>
		/// Returns the live table, not a copy. It can be null after
		/// ReadRegisteredModulesFromBaseCode or SetAllowedModules, so callers check for null before
		/// Count.
		/// </summary>
		public Hashtable AllowedModules
		{
			get
			{
				return this.m_htAllowedModules;
			}
		}//end AllowedModules

		public string ProductInstallPath
		{
			get
			{
				return this.m_strProductInstallPath;
			}
			set
			{
				m_strProductInstallPath = value;
			}
		}//end ProductInstallPath

		/// <summary>
		/// Derived from ProductInstallPath by plain concatenation; while the install path is empty
		/// the result starts with a backslash.
		/// </summary>
		public string StartMenuDirPath
		{
			get
			{
				return this.ProductInstallPath + "\\StartMenu";
			}
		}//end StartMenuDirPath

		/// <summary>
		/// &lt;install path&gt;\&lt;support files dir from ProductManager&gt;; IconsDirPath builds
		/// on it.
		/// </summary>
		public string InstallationSupportFilesDirPath
		{
			get
			{
				return this.ProductInstallPath + "\\" + ProductManager.Instance.InstallationSupportFilesDirectoryName;
			}
		}//end InstallationSupportFilesPath

        /// <summary>
        /// Without a product there is no product folder to build, so an empty string is returned
        /// instead of a partial path.
        /// </summary>
        public string IconsDirPath
        {
            get
            {
                if (this.SelectedProduct == null)
                {
                    return "";
                }
                // Example: <install>\<support dir>\Files\<product>\<images dir>\Shortcuts\Icons,
                // the icon folder inside the installed copy of the product's setup files.
                return this.InstallationSupportFilesDirPath
                            + "\\" + this.FilesFolderName
                            + "\\" + this.SelectedProduct.Name
                            + "\\" + CDownloadLocationManager.Instance.ImagesDirectoryName
                            + "\\" + this.ShortcutsFolderName
                            + "\\" + this.IconsFolderName;
            }
        }//end IconsDirPath

		public bool LicenseAgreementAcepted
		{
			get
			{
				return this.m_bLicenseAgreementAccepted;
			}
			set
			{
				m_bLicenseAgreementAccepted = value;
			}
		}//end LicenseAgreementAcepted

        /// <summary>
        /// Root of a local server share; InstallAdditionalZipFileForProductFromLocalServer reads
        /// &lt;LocalServerPath&gt;\&lt;product&gt;\&lt;dir&gt;\&lt;zip&gt;.zip below it.
        /// </summary>
        public string LocalServerPath
        {
            get
            {
                return m_strLocalServerPath;
            }
            set
            {
                m_strLocalServerPath = value;
            }
        }//end LocalServerPath

		/// <summary>
		/// Most product paths, the license file lookup and the download location scan read this
		/// value, so it must be set before they are used.
		/// </summary>
		public Product SelectedProduct 
		{ 
			get
			{
				return m_prSelected;
			}
            set
            {
                m_prSelected = value;
                // Setup images are loaded on every selection except for an uninstall, so
                // SelectedOperation has to be set to Uninstall before the product for that skip to
                // happen.
                if (Instance.SelectedOperation != SetupOperation.Uninstall)
                    this.LoadDrawingsToInstall();
            }
		}//end SelectedProduct

		public bool IsAdvancedInstallationSelected
		{
			get
			{
				return this.m_bIsAdvancedInstallationSelected;
			}
			set
			{
				m_bIsAdvancedInstallationSelected = value;
			}
		}//end IsStandardInstallationSelected

		/// <summary>
		/// The setter always raises LicenseRegistrationObjectChanged, even when the same object or
		/// null is assigned.
		/// </summary>
		public LicenseRegistration LicenseRegistrationAssociated
		{
			get
			{
				return this.m_LicenseRegistration;
			}
			set
			{
				this.m_LicenseRegistration = value;
                if(this.LicenseRegistrationObjectChanged != null)
                    this.LicenseRegistrationObjectChanged(this.m_LicenseRegistration);
			}
		}//end LicenseRegistrationActivationCode

		/// <summary>
		/// Also names the language map file: SetSetupCultureInfo looks for norraNia.map.
		/// </summary>
		public string NorraNiaProductName 
		{
			get
			{
				return this.m_strNorraNiaProductName;
			}
		}//end NorraNiaProductName

		/// <summary>
		/// A Release download location, or none at all, gives the bare product name; any other
		/// SoftVersionType appends "_" and that enum value's name.
		/// </summary>
		public string SelectProductNameAndVersion
		{
			get
			{
				if(this.m_prSelected == null)
					return "";
				if(this.DownLocSelected == null)
					return this.m_prSelected.Name;
                if (this.DownLocSelected.SoftVersionType == softVersionType.Release)
					return this.m_prSelected.Name;
				return this.m_prSelected.Name + "_" + DownLocSelected.SoftVersionType.ToString();
			}
		}//end SelectProductNameAndVersion

		/// <summary>
		/// Same rule as SelectProductNameAndVersion, but starting from the product's DisplayName.
		/// </summary>
		public string SelectProductDisplayNameAndVersion
		{
			get
			{
				if(this.m_prSelected == null)
					return "";
				if(this.DownLocSelected == null)
					return this.m_prSelected.DisplayName;
                if (this.DownLocSelected.SoftVersionType == softVersionType.Release)
					return this.m_prSelected.DisplayName;
				return this.m_prSelected.DisplayName + "_" + this.DownLocSelected.SoftVersionType.ToString();
			}
		}//end SelectProductDisplayNameAndVersion

		/// <summary>
		/// Same rule again, but the suffix comes from
		/// CDownloadLocation.GetDispayNameBySoftVersionType instead of the raw enum name.
		/// </summary>
		public string SelectProductDisplayNameAndDisplayVersion
		{
			get
			{
				if(this.m_prSelected == null)
					return "";
				if(this.DownLocSelected == null)
					return this.m_prSelected.DisplayName;
                if (this.DownLocSelected.SoftVersionType == softVersionType.Release)
					return this.m_prSelected.DisplayName;

                return this.m_prSelected.DisplayName + "_" + CDownloadLocation.GetDispayNameBySoftVersionType(this.DownLocSelected.SoftVersionType);
			}
		}//end SelectProductDisplayNameAndDisplayVersion

		/// <summary>
		/// The download location's Name, which is also its version folder name under
		/// Setup\Files\&lt;product&gt;.
		/// </summary>
		public string SelectedProductVersionName
		{
			get
			{
				if(this.DownLocSelected == null)
					return "";
				return this.DownLocSelected.Name;
			}
		}//end SelectedProductVersionName

		/// <summary>
		/// Starts as Unknown. The SelectedProduct setter and GetPreferedDownloadLocations read it,
		/// so setting it late changes what they do.
		/// </summary>
		public SetupOperation SelectedOperation
		{
			get
			{
				return m_eSetupOperation;
			}
			set
			{
				m_eSetupOperation = value;
			}
		}//end SelectedOperation

		/// <summary>
		/// Its DownloadSource decides whether a missing product Lang folder is downloaded from the
		/// web or unzipped from the local server; GetProductLicenseFilePath_ dereferences it in
		/// that case.
		/// </summary>
		public CDownloadLocation DownLocSelected
		{
			get
			{
				return m_dlSelected;
			}
			set
			{
				m_dlSelected = value;
			}
		}//end DownLocSelected

		public string ShorcutReferencesFileName
		{
			get
			{
				return this.m_strShorcutReferencesFileName;
			}
		}//end ShorcutReferencesFileName

		/// <summary>
		/// Starts as "en"; SetSetupCultureInfo replaces it once the Setup\Lang folder exists.
		/// </summary>
		public string TwoLetterISOLanguageName
		{
			get
			{
				return this.m_strTwoLetterISOLanguageName;
			}
			set
			{
				this.m_strTwoLetterISOLanguageName = value;
			}
		}//end TwoLetterISOLanguageName

		/// <summary>
		/// The zip set that each version folder must fully contain for
		/// ExistsAllFilesToInstallProductInSetupFolder to accept it. The setter replaces the table
		/// reference as a whole.
		/// </summary>
		public Hashtable ZipFilesToInstallOrRepair
		{
			get
			{
				return this.m_htZipFilesToInstall;
			}
			set
			{
				this.m_htZipFilesToInstall = value;
			}
		}//end ZipFilesToInstall

		/// <summary>
		/// Setup\Files\SetupSettings.xml, or an empty string when the Setup directory or the file
		/// is missing; callers then fall back to defaults through their File.Exists checks.
		/// </summary>
		public string SetupSettingsFilePath
		{
			get
			{
				DirectoryInfo diSetup = GetSetupDirectory();
				if(diSetup == null || !diSetup.Exists)
					return "";
				string strSetupSetFilePath = diSetup.FullName + "\\" + this.FilesFolderName + "\\" + this.m_strSetupSettingsFileName;
				if(!File.Exists(strSetupSetFilePath))
					return "";
				return strSetupSetFilePath;
			}
		}//end SetupSettingsFilePath

		/// <summary>
		/// Re-reads the settings file and rescans the product folders on every call, through
		/// ProductNamesToFullSetup.
		/// </summary>
		public bool IsFullSetup
		{
			get
			{
				return this.ProductNamesToFullSetup.Count > 0;
			}
		}//end IsFullSetup

		/// <summary>
		/// One ArrayList is reused and cleared on each access, so a list returned earlier is
		/// emptied and refilled by the next call to this property.
		/// </summary>
		public ArrayList ProductNamesToFullSetup
		{
			get
			{
                if (m_arProductNamesToFullSetup == null)
                {
                    m_arProductNamesToFullSetup = new ArrayList();
                }
				if(m_arProductNamesToFullSetup != null)
					m_arProductNamesToFullSetup.Clear();
				if(!File.Exists(this.SetupSettingsFilePath))
					return m_arProductNamesToFullSetup;
				string strValue = "";
				string strMsgFromLib = "";
				// Reads the ProductNamesToFullSetup entry from the settings file; a missing entry
				// gives an empty value and an empty list.
				strValue = ConfigurationFileManager.Instance.ReadAppSetting(this.SetupSettingsFilePath, this.m_strProductNamesToFullSetupElementName, ref strMsgFromLib);
				if(strValue.Trim().Length == 0)
					return m_arProductNamesToFullSetup;
				// Example: "A;B" yields A and B, and each is kept only when
				// IsFullProductSetupStructureFolderValid finds exactly one valid version folder
				// for it.
				string[] straValues = strValue.Split(new char[]{';'});
				if(straValues == null)
					return m_arProductNamesToFullSetup;
				if(straValues.Count() == 0)
					return m_arProductNamesToFullSetup;
				foreach(string strProdVersion in straValues)
				{
					if(IsFullProductSetupStructureFolderValid(strProdVersion))
					{
						m_arProductNamesToFullSetup.Add(strProdVersion);
					}
				}
				return m_arProductNamesToFullSetup;
			}
		}//ProductNamesToFullSetup

		/// <summary>
		/// Returns null, not an empty dictionary, when no product qualifies; the names are resolved
		/// to Product objects by GALVATECUserFPLocal.
		/// </summary>
		public Dictionary<string, Product> ProductsToFullSetup
		{
			get
			{
				ArrayList arProdNames = this.ProductNamesToFullSetup;
				if(arProdNames == null)
					return null;
				if(arProdNames.Count == 0)
					return null;
				List<string> lstProdNames = arProdNames.Cast<string>().ToList();
				return GALVATECUserFPLocal.Instance.GetProductsByNames(lstProdNames);
			}
		}//end ProductsToFullSetup
                
		/// <summary>
		/// Returns the first non-null Product in the dictionary's enumeration order, or null; the
		/// dictionary created on the first line is replaced immediately.
		/// </summary>
		public Product ProductToFullSetup
		{
			get
			{
                Dictionary<string, Product> dicProds = new Dictionary<string, Product>();
				dicProds = this.ProductsToFullSetup;
				if(dicProds == null)
					return null;
				if(dicProds.Count == 0)
					return null;
				foreach(Product pr in dicProds.Values)
				{
					if(pr != null)
						return pr;
				}
				return null;
			}
		}//end ProductToFullSetup

		public bool IsOEM
		{
			get
			{
				bool bRet = false;
				if(!File.Exists(this.SetupSettingsFilePath))
					return bRet;
				string strValue = "";
				string strMsgFromLib = "";
				// Reads the IsOEM entry from the settings file; a missing file or entry means
				// false.
				strValue = ConfigurationFileManager.Instance.ReadAppSetting(this.SetupSettingsFilePath, this.m_strIsOEMElementName, ref strMsgFromLib);
				if(strValue.Trim().Length == 0)
					return bRet;
				try
				{
					// Convert.ToBoolean accepts only "True" or "False" in any letter case; other
					// text such as "1" or "yes" throws FormatException, which is caught here and
					// gives false.
					bRet = System.Convert.ToBoolean(strValue);
				}
				catch(Exception)
				{
					bRet = false;
				}
				return bRet;
			}
		}//end IsOEM

		public string SetupInfoXmlFilePath
		{
			get
			{
				return this.m_strSetupInfoXmlFilePath;
			}
			set
			{
				this.m_strSetupInfoXmlFilePath = value;
			}
		}//SetupInfoXmlFilePath

		/// <summary>
		/// True only once SetupInfoXmlFilePath has been set to a file that exists; the default
		/// empty path gives false.
		/// </summary>
		public bool IsSetupRunningAutomatically
		{
			get
			{
				if(!File.Exists(this.m_strSetupInfoXmlFilePath))
					return false;
				return true;
			}
		}//end IsSetupRunningAutomatically

		/// <summary>
		/// The module name fields below are fixed strings; IsThereAnyGalvatecRevitModulePresent
		/// uses GalvatecRevitModuleName as a prefix when it checks the allowed modules.
		/// </summary>
		public string GalvatecRevitModuleName
		{
			get
			{
				return this.m_strGalvatecRevitModuleName;
			}
		}//end GalvatecRevitModuleName

		public string GalvatecRevitMMIOModuleName
		{
			get
			{
				return this.m_strGalvatecRevitMMIOModuleName;
			}
		}//end GalvatecRevitMMIOModuleName

		public string GalvatecTimberModuleName
		{
			get
			{
				return this.m_strGalvatecTimberModuleName;
			}
		}//end GalvatecTimberModuleName

		public string VisionRezModuleName
		{
			get
			{
				return this.m_strVisionRezModuleName;
			}
		}//end VisionRezModuleName

		public string VisionRezRevitModuleName
		{
			get
			{
				return this.m_strVisionRezRevitModuleName;
			}
		}//end VisionRezRevitModuleName

		public string GalvatecRevitSetupFolderName
		{
			get
			{
				return this.m_strGalvatecRevitSetupFolderName;
			}
		}//end GalvatecRevitSetupFolderName

        public string GalvatecRevitSetupFileName
        {
            get
            {
                return this.m_strGalvatecRevitSetupFileName;
            }
        }//end GalvatecRevithSetupFileName

        public string CYNEZAAddInCreatorFileName
        {
            get
            {
                return this.m_strCYNEZAAddinCreatorFileName;
            }
        }//end CYNEZAAddInCreatorFileName
                
		public string GalvatecRevitSupportFolderName
		{
			get
			{
				return this.m_strGalvatecRevitSupportFolderName;
			}
		}//end GalvatecRevitSupportFolderName

		public string NorthAmericaOfficeName
		{
			get
			{
				return this.m_strNorthAmericaOfficeName;
			}
		}//end NorthAmericaOfficeName

		public string MainOfficeName
		{
			get
			{
				return this.m_strMainOfficeName;
			}
		}//end MainOfficeName

		public string MajorAutoCadProductInfoKeyName
		{
			get
			{
				return this.m_strMajorAutoCadProductInfoKeyName;
			}
		}//end MajorAutoCadProductInfoKeyName

		public string SetupInfoXmlFileName
		{
			get
			{
				return this.m_strSetupInfoXmlFileName;
			}
		}//end SetupInfoXmlFileName

		public string NetSetupFileName
		{
			get
			{
				return this.m_strNetSetupFileName;
			}
		}//NetSetupFileName

		public string SetupFileName
		{
			get
			{
				return this.m_strSetupFileName;
			}
		}//end SetupFileName

		public string SetupProductFileName
		{
			get
			{
				return this.m_strSetupProductFileName;
			}
		}//end SetupProductFileName

		public string GalvatecProductUninstallerFileName
		{
			get
			{
				return this.m_strGalvatecProductUninstallerFileName;
			}
		}//end GalvatecProductUninstallerFileName

		public string GalvatecComandsXmlFileName
		{
			get
			{
				return this.m_strGalvatecComandsXmlFileName;
			}
		}//end GalvatecComandsXmlFileName

		/// <summary>
		/// Files\&lt;product&gt;\CustomizedSetupDlls\galvatecCmds.xml, built from this class's own
		/// m_strCustomizedSetupDllsDirName; the xml file's existence is not checked here.
		/// </summary>
		public string GalvatecCommandsXmlFilePath
		{
			get
			{
				string strMsgFrmLib = "";
				DirectoryInfo diFiles = GetProductFilesDirectory(ref strMsgFrmLib);
				if(diFiles == null)
					return "";
				if(!diFiles.Exists)
					return "";
				return diFiles.FullName + "\\" + this.m_strCustomizedSetupDllsDirName + "\\" + this.m_strGalvatecComandsXmlFileName;
			}
		}//end GalvatecCommandsXmlFilePath

		public string BRIDALIXCompanyDirName
		{
			get
			{
				return this.m_strBRIDALIXCompanyDirName;
			}
		}//end BRIDALIXCompanyDirName

		public string AutoActivateFingerPrintName
		{
			get
			{
				return this.m_strAutoActivateFingerPrintName;
			}
		}//end AutoActivateFingerPrintName

		/// <summary>
		/// Setup\Util\SQLite; the x86 and x64 properties below append their subfolder to it.
		/// </summary>
		public string SetupSQLiteDirectoryPath
		{
			get
			{
				string strSetupDirPath = GetSetupDirectoryPath();
				if(String.IsNullOrEmpty(strSetupDirPath))
					return "";
				return strSetupDirPath + "\\" + this.SetupUtilFolderName + "\\" + this.SetupSQLiteFolderName;
			}
		}//end SetupSQLiteDirectoryPath

		public string SetupSQLiteX86DirectoryPath
		{
			get
			{
				return this.SetupSQLiteDirectoryPath + "\\x86";
			}
		}//end SetupSQLiteX86DirectoryPath

		public string SetupSQLiteX64DirectoryPath
		{
			get
			{
				return this.SetupSQLiteDirectoryPath + "\\x64";
			}
		}//end SetupSQLiteX64DirectoryPath

		/// <summary>
		/// Setup\Util\&lt;database name from GALVATECUserFPLocal&gt;; GetSqLiteDBInfo requires this
		/// file to exist.
		/// </summary>
		public string GalvatecUserFPSQLiteDBFilePath
		{
			get
			{
				string strSetupDirPath = GetSetupDirectoryPath();
				if(String.IsNullOrEmpty(strSetupDirPath))
					return "";
				return strSetupDirPath + "\\" + this.SetupUtilFolderName + "\\" + GALVATECUserFPLocal.Instance.GalvatecUserFPDataBaseName;
			}
		}//end GalvatecUserFPSQLiteDBFilePath

		/// <summary>
		/// The neutral "en" culture; GetSupportedCultureInfos lists it first, and the license
		/// lookup uses it when no culture is given.
		/// </summary>
		public CultureInfo DefaultCultureInfo
		{
			get
			{
				return m_DefaultCultureInfo;
			}
		}//end DefaultCultureInfo

		public string CompanyDirectoryPath
		{
			get
			{
				return this.m_strCompanyDirPath;
			}
			set
			{
				this.m_strCompanyDirPath = value;
			}
		}//end CompanyDirectoryPath

		public Location LocationAssociated
		{
			get
			{
				return this.m_LocationAssociated;
			}
			set
			{
				this.m_LocationAssociated = value;
			}
		}//end Location

		/// <summary>
		/// Null when no Location is associated; otherwise read from that location on each call.
		/// </summary>
		public CompanyType CompanyTypeAssociated
		{
			get
			{
				if(this.m_LocationAssociated == null)
					return null;
				return this.m_LocationAssociated.CompanyTypeAssociated;
			}
		}//end CompanyTypeAssociated

		public string CYNEZACompanyDirDisplayName
		{
			get
			{
				return this.m_strCYNEZACompanyDirDisplayName;
			}
		}//end CYNEZACompanyDirDisplayName

		/// <summary>
		/// Subkey below HKEY_CURRENT_USER under which GetCompanyDirPathForProductFromRegistry opens
		/// one key per product name.
		/// </summary>
		public string LordaLioRegPath
		{
			get
			{
				return this.m_strLordaLioRegPath;
			}
		}//end LordaLioRegPath

		/// <summary>
		/// Value name read from that per-product key to get the company directory path.
		/// </summary>
		public string GalvatecCompanyRegEntryName
		{
			get
			{
				return this.m_strGalvatecCompanyRegEntryName;
			}
		}//end GalvatecCompanyRegEntryName

		public string LocationRegEntryName
		{
			get
			{
				return this.m_strLocationRegEntryName;
			}
		}//end LocationRegEntryName

		/// <summary>
		/// Loads the images lazily when the list is empty. A product without images therefore
		/// rescans its SetupImages folder on every access.
		/// </summary>
		public ArrayList InstallDrawingFiles
		{
			get
			{
				if(m_arInstallDrawings.Count == 0)
					LoadDrawingsToInstall();
				return m_arInstallDrawings;
			}
		}//end InstallDrawingFiles

		/// <summary>
		/// &lt;install path&gt;\SecurityPortal.cfg; nothing here checks that the file exists.
		/// </summary>
		public string SecurityPortalCfgFilePath
		{
			get
			{
				return this.ProductInstallPath + "\\" + this.m_strSecurityPortalCfgFileName;
			}
		}//end SecurityPortalCfgFilePath

		public string LogFileKeyName
		{
			get
			{
				return "LogFile";
			}
		}//end LogFileKeyName

		public string UseFingerprintKeyName
		{
			get
			{
				return "UseFingerPrint";
			}
		}//end UseFingerprintKeyName

		public string GalvatecUpdateX2DirName
		{
			get
			{
				return "galvatecUpdateX2";
			}
		}//end GalvatecUpdateX2DirName

		public string UsersAccountName
		{
			get
			{
				return "Users";
			}
		}//end UsersAccountName

		/// <summary>
		/// Stays empty until the Fingerprint setter accepts an existing file.
		/// </summary>
		private string m_strFingerprintFile = "";
		/// <summary>
		/// Keyed by module name, with Module objects as values; it is replaced, not merged, by each
		/// Read... method and by SetAllowedModules.
		/// </summary>
		private Hashtable m_htAllowedModules = new Hashtable();
		private string m_strProductInstallPath = "";
        private string m_strLocalServerPath = "";
		private LicenseRegistration m_LicenseRegistration = new LicenseRegistration();
		/// <summary>
		/// Unknown until a screen chooses Install, Repair or Uninstall.
		/// </summary>
		private SetupOperation m_eSetupOperation = SetupOperation.Unknown;
		private string m_strShorcutReferencesFileName = "ShortcutReferences.xml";
		/// <summary>
		/// FileInfo entries for .gif, .jpg and .jpeg files, added by LoadDrawingsToInstall.
		/// </summary>
		private ArrayList m_arInstallDrawings = new ArrayList();
		private string m_strTwoLetterISOLanguageName = "en";
		/// <summary>
		/// Zip files keyed by name; it is the requirement set for the version folder checks.
		/// </summary>
		private Hashtable m_htZipFilesToInstall = new Hashtable();
		/// <summary>
		/// Reused by ProductNamesToFullSetup, which clears and refills it on each access.
		/// </summary>
		private ArrayList m_arProductNamesToFullSetup = new ArrayList();
		private string m_strLanguageDirName = "Lang";
        private string m_strSetupSettingsFileName = "SetupSettings.xml";
        private string m_strGalvatecTimberModuleName = "galvatecTimber";
        private string m_strGalvatecRevitModuleName = "galvatecRevit";
        private string m_strGalvatecRevitMMIOModuleName = "galvatecRevitMMIO";
        private string m_strVisionRezModuleName = "VisionRez";
        private string m_strVisionRezRevitModuleName = "vrezRevit";

		private string m_strGalvatecRevitSetupFolderName = "galvatecRevitSetup";
        private string m_strGalvatecRevitSetupFileName = "galvatecRevitSetup.msi";
        private string m_strCYNEZAAddinCreatorFileName = "CYNEZAAddinCreator.exe";
		private string m_strGalvatecRevitSupportFolderName = "galvatecRevit Support";

		private string m_strNorthAmericaOfficeName = "North America";
        private string m_strMainOfficeName = "Headquarter (office Belgium)";

        private string m_strMajorAutoCadProductInfoKeyName = "MajorAutoCadProductInfo";
        private string m_strSetupInfoXmlFileName = "SetupInfo.xml";
        private string m_strNetSetupFileName = "NetSetup.exe";
        private string m_strSetupFileName = "Setup.exe";
        private string m_strSetupProductFileName = "SetupProduct.exe";
        private string m_strGalvatecProductUninstallerFileName = "galvatecProductUninstaller.exe";
        private string m_strProductNamesToFullSetupElementName = "ProductNamesToFullSetup";
        private string m_strIsOEMElementName = "IsOEM";
        private string m_strGalvatecComandsXmlFileName = "galvatecCmds.xml";
        private string m_strCustomizedSetupDllsDirName = "CustomizedSetupDlls";
        private string m_strBRIDALIXCompanyDirName = "BRIDALIX";
        private string m_strSetupInfoXmlFilePath = "";
        private string m_strAutoActivateFingerPrintName = "fingerprintAutoActivate.bmp";
                
        private CultureInfo m_DefaultCultureInfo = new CultureInfo("en");
        private string m_strCompanyDirPath = "";
        private string m_strCYNEZACompanyDirDisplayName = "CYNEZA Company Folder";
        private string m_strLordaLioRegPath = "Software\\GALVATEC-Soft";
        private string m_strGalvatecCompanyRegEntryName = "GALVATEC-COMPANY";
        private string m_strLocationRegEntryName = "LOCATION";

        private string m_strProductSetupImagesResourcePath = "galvatecProductSetup.Images";
        private string m_strSetupImagesDirName = "SetupImages";
        private string m_strSystemSetupIconFileName = "SetupIcon.ico";
        private string m_strJREDirName = "JRE";
        private string m_strJREMsiFileName = "jre.msi";
        /// <summary>
        /// Folder names GetSetupDirectory searches for among its ancestors when the parent of the
        /// startup folder is not a valid Setup directory; Setup2 is tried before Setup.
        /// </summary>
        private string m_strSetupDirName = "Setup";
        private string m_strSetup2DirName = "Setup2";
        private string m_strNorraNiaProductName = "norraNia";
        /// <summary>
        /// License file name looked up in Setup\Lang and in Setup\Files\&lt;product&gt;\Lang,
        /// optionally inside a language subfolder.
        /// </summary>
        private string m_strLicenseFileName = "cysaRel.rtf";
                
        private string m_strSecurityPortalCfgFileName = "SecurityPortal.cfg";
                
        /// <summary>
        /// Cache filled in GetSetupDirectory's finally block; it is reused until a call passes
        /// bRefresh = true.
        /// </summary>
        private DirectoryInfo m_diSetup = null;

        /// <summary>
        /// Zero means no license; IsValidLicenseId requires a positive value.
        /// </summary>
        private int m_iLicenseId = 0;
        private bool m_bLicenseAgreementAccepted = false;
        private Product m_prSelected = null;
        private bool m_bIsAdvancedInstallationSelected = false;
        private CDownloadLocation m_dlSelected = null;
        private Location m_LocationAssociated = null;
		#endregion

		/// <summary>
		/// It evaluates if the current license id is a valid one
		/// </summary>
		/// <returns>true if the license id is greater than zero</returns>
		public bool IsValidLicenseId()
		{
			// Negative ids, such as the -1 an unknown activation code can produce, count as
			// invalid just like 0.
			if(m_iLicenseId > 0)
				return true;
			return false;
		}//end IsValidLicenseId

		/// <summary>
		/// This method reads the ZipFiles inside the FingerPrint KEY
		/// This method does not connect to the database
		/// </summary>
		/// <param name="bSilent"></param>
		/// <returns></returns>
		private Hashtable GetRegisteredModulesFromFingerprint(bool bSilent)
		{
            // Always returns a table, never null: empty when the fingerprint lists no modules or
            // when an exception ends the work early.
            string strMsgFromLib = "";
			Hashtable htAllowedModules = new Hashtable();
			try
			{
                // FpDllLink reads the module names from the fingerprint path currently stored in
                // Fingerprint.
                ArrayList lstModuleNames = FpDllLink.GetAllowedModules(this.Fingerprint, out strMsgFromLib);
                if (lstModuleNames == null || lstModuleNames.Count == 0)
                {
                    return htAllowedModules;
                }

				foreach (string strModuleName in lstModuleNames)
				{
					// Empty names are skipped, so they never become keys.
					if (String.IsNullOrEmpty(strModuleName))
						continue;
					// Each module's zip files come from the local database through
					// GALVATECUserFPLocal, not from the fingerprint itself.
					Hashtable htZipFilesToInstall = GALVATECUserFPLocal.Instance.GetZipFilesForModule(strModuleName);
					Module mod = new Module(strModuleName, htZipFilesToInstall);
					// Hashtable.Add throws on a duplicate module name; the catch below then ends
					// the loop and the modules added so far are returned.
					htAllowedModules.Add(mod.Name, mod);

				}//End foreach
			}
            catch (Exception ex)
            {
                string strMsg = Utilities.GetExceptionMsg(ex);
                // In silent mode the exception text is discarded and the caller sees only a
                // shorter or empty table.
                if (!bSilent)
                    MessageManager.ShowMessage(Application.ProductName, messageType.Error, strMsg);
            }
			return htAllowedModules;
		}//end GetRegisteredModulesFromFingerprint

		/// <summary>
		/// This methods reads the DownLoadLocation, Product, Module and Zip Files from
		/// the file galvatecUserFP.s3db, that is already installed
		/// This method does connect to the database
		/// </summary>
		/// <param name="bSilent"></param>
		/// <returns></returns>
		public bool ReadRegisteredModulesFromFingerprint(bool bSilent)
		{
            // The previous modules are dropped before reading, so a failed read leaves
            // AllowedModules empty rather than keeping the old set.
            m_htAllowedModules.Clear();
			m_htAllowedModules = GetRegisteredModulesFromFingerprint(true);
			if(m_htAllowedModules == null || m_htAllowedModules.Count == 0)
				return false;
			return true;
		}//end ReadRegisteredModulesFromFingerprint

		/// <summary>
		/// Reads from the Web Server the modules allowed associated to the 
		/// Base Code
		/// </summary>
		/// <param name="strBaseCode"></param>
		/// <returns>false if error else true</returns>
		public bool ReadRegisteredModulesFromBaseCode(string strBaseCode)
		{
            // Offline, it returns false before touching AllowedModules, so the previous modules
            // stay in place.
            if (!InternetConnectedState.IsConnected(true, false))
            {
                return false;
            }
			m_htAllowedModules.Clear();
            // The table from LicenseRegistrationManager replaces the current one; it may be null,
            // which the check below reports as failure.
            m_htAllowedModules = LicenseRegistrationManager.Instance.GetModulesByBaseCode(strBaseCode);
			if(m_htAllowedModules == null || m_htAllowedModules.Count == 0)
				return false;
			return true;
		}//end ReadRegisteredModulesFromBaseCode

		/// <summary>
		/// Stores the caller's table itself, null included, so later changes the caller makes to it
		/// are visible here.
		/// </summary>
		public void SetAllowedModules(Hashtable htAllowedModules)
		{
			this.m_htAllowedModules = htAllowedModules;
		}//end SetRegisteredModules

		/// <summary>
		/// It does not return a .bmp file to use when the fingerprint is downloaded
		/// It can return a .s3d, .hsf or .uSer file
		/// </summary>
		/// <returns>It return the file to activate the product</returns>
		public string GetFingerprintFilePathForSelectedProduct()
		{
            // The search starts from ProductInstallPath, so the install path must be set; a
            // missing directory gives an empty string.
            if (!Directory.Exists(this.ProductInstallPath))
			{
                return "";
			}
            DirectoryInfo diProdInst = new DirectoryInfo(ProductInstallPath);
            string strMsgFromLib = "";
            // FpDllLink decides which file in the install folder counts as the fingerprint.
            FileInfo fiFingerprint = FpDllLink.GetFingerPrintFile(diProdInst, ref strMsgFromLib);
            if (fiFingerprint == null || !fiFingerprint.Exists)
            {
                return "";
            }
			return fiFingerprint.FullName;
		}//end GetFingerprintFilePathForSelectedProduct

		/// <summary>
		/// It evaluates if the information about module names to install
		/// are available
		/// </summary>
		/// <param name="strReturnMsg"></param>
		/// <returns></returns>
		public bool IsModulesInformationFromFingerprintValid(ref string strReturnMsg)
		{
			// Besides validating, this fills AllowedModules as a side effect, through
			// ReadRegisteredModulesFromFingerprint.
			strReturnMsg = "";
			// Fingerprint is empty or points to an accepted file, so this fails when none was set
			// or the file was removed since.
			if(!File.Exists(this.Fingerprint))
			{
				strReturnMsg = Translator.TM("|A fingerprint file must be provided. " +
					                         "If no fingerprint file is available, please contact garvinix|");
				return false;
			}
			if(!Instance.ReadRegisteredModulesFromFingerprint(false))
			{
				strReturnMsg = Translator.TM("|The allowed modules could not be read from the FingerPrint.|");
				return false;
			}
			return true;
		}//end IsModulesInformationFromFingerprintValid

		/// <summary>
		/// It sets the culture info to use for the setup
		/// </summary>
		/// <param name="ci">culture info to set</param>
		public void SetSetupCultureInfo(CultureInfo ci)
		{
			// Each missing piece (culture, Setup\Lang folder, language subfolder, map file) ends
			// the method quietly, leaving the translator language unchanged.
			if(ci == null)
				return;
			string strSetupLangDir = Instance.SetupLangDirectoryPath;
			if(!Directory.Exists(strSetupLangDir))
				return;
			// The language name is stored once Setup\Lang exists, even if its folder or map is
			// missing below, so TwoLetterISOLanguageName can change while the translator keeps the
			// previous map.
			Instance.TwoLetterISOLanguageName = ci.TwoLetterISOLanguageName;
			string strTwoLetterISOLanguageNameFolder = strSetupLangDir + "\\" + Instance.TwoLetterISOLanguageName;
			if(!Directory.Exists(strTwoLetterISOLanguageNameFolder))
				return;
			string strMapFileName = Instance.NorraNiaProductName + ".map";
			// Example: culture "de" gives Setup\Lang\de\norraNia.map.
			string strMapFilePath = strTwoLetterISOLanguageNameFolder + "\\" + strMapFileName;
			if(!File.Exists(strMapFilePath))
				return;
			Galvatec_Translater.SetLanguage(strMapFilePath, Instance.TwoLetterISOLanguageName);
		}//end SetSetupCultureInfo

        /// <summary>
        /// Compares prefixes in invariant upper case, so "galvatecRevitMMIO" also counts as a match
        /// for "galvatecRevit".
        /// </summary>
        public bool IsThereAnyGalvatecRevitModulePresent(Hashtable htAllowedModules)
        {
            if (htAllowedModules == null || htAllowedModules.Count == 0)
                return false;

            foreach (Module module in htAllowedModules.Values)
            {
                // Null entries are skipped; a value that is not a Module would make the foreach
                // cast throw.
                if (module == null)
                    continue;
                if (module.Name.ToUpper(CultureInfo.InvariantCulture).StartsWith(this.GalvatecRevitModuleName.ToUpper(CultureInfo.InvariantCulture)))
                    return true;
            }

            return false;

        }//end IsThereAnyGalvatecRevitModulePresent

		/// <summary>
		/// Loads in memory the apps of SetupImages of the Setup Package 
		/// install in the system
		/// </summary>
		private void LoadDrawingsToInstall()
		{
			//Load all images of the directory of the selected product SetupImages
            //into the ArrayList m_arInstallDrawings
			string strSDPath = GetSetupDirectoryPath();
			// Without a Setup directory no images are loaded; the list keeps whatever it held.
			if(!Directory.Exists(strSDPath))
				return;
            // Example: Setup\Files\<product>\<images dir>\SetupImages. m_prSelected must be set,
            // because its Name is read here.
            string strDPath = strSDPath
                                + "\\" + this.FilesFolderName
                                + "\\" + m_prSelected.Name
                                + "\\" + CDownloadLocationManager.Instance.ImagesDirectoryName
                                + "\\SetupImages";
			if(!Directory.Exists(strDPath))
				return;
			DirectoryInfo di = new DirectoryInfo(strDPath);
            FileInfo[] fisImages = di.GetFiles();
			if(fisImages == null || fisImages.Length == 0)
				return;
			// Only .gif, .jpg and .jpeg files are added, compared case-insensitively, and they are
			// added to whatever the list already holds.
			foreach(FileInfo fiImage in fisImages)
			{
				if(fiImage == null)
					continue;
                if (fiImage.Extension.ToLower(CultureInfo.InvariantCulture) == ".gif")
					m_arInstallDrawings.Add(fiImage);
                else if (fiImage.Extension.ToLower(CultureInfo.InvariantCulture) == ".jpg")
					m_arInstallDrawings.Add(fiImage);
                else if (fiImage.Extension.ToLower(CultureInfo.InvariantCulture) == ".jpeg")
					m_arInstallDrawings.Add(fiImage);
			}//end foreach
		}// end LoadDrawingsToInstall

		/// <summary>
		/// It gets the default install path
		/// </summary>
		/// <returns></returns>
		public string GetDefaultInstallPath(softVersionType softVerType, bool bNotifyIfDefaultInstallPathExists)
		{
            // The choice follows the bitness of the running process, not of the OS: a 32-bit
            // process on a 64-bit OS gets the Win32 folder.
            OSPlatform osPlatform = OSPlatform.Unknown;
			if(ProcessPlatform.Is64Bit())
			{
				osPlatform = OSPlatform.x64;
			}
			else
			{
				osPlatform = OSPlatform.Win32;
			}
			// Example: <Program Files folder>\<GarviNixDirectoryName>\<product DisplayName>;
			// SelectedProduct must be set.
			string strRet = PlatformEnvironment.GetProgramFilesFolder
                                    (osPlatform)
									+ "\\" +  ProductManager.Instance.GarviNixDirectoryName + "\\";
            strRet += Instance.SelectedProduct.DisplayName;
			// Here the message only informs the user; the same path is returned whether or not the
			// folder exists.
			if(Directory.Exists(strRet) & bNotifyIfDefaultInstallPathExists)
			{
                string strMsg = Translator.TM("|The default installation directory already exists.|")  + "\n\n"
								 + Translator.TM("|It is probably that there is a previous version already installed in that directory.|")  + "\n\n"
								 + Translator.TM("|If you want to replace the existing version, you can use the default installation directory.|")  + "\n\n"
								 + Translator.TM("|Else, you must select a different directory.|");
                MessageManager.ShowMessage(Application.ProductName, messageType.Information, strMsg);
			}//End if directory exists
			return strRet;
		}//end GetDefaultInstallPath

		/// <summary>
		/// It gets the default install path
		/// </summary>
		/// <returns></returns>
		public string GetCYNEZADefaultInstallPath(softVersionType softVerType, bool bNotifyIfDefaultInstallPathExists)
		{
			OSPlatform osPlatform = OSPlatform.Unknown;
			if(ProcessPlatform.Is64Bit())
			{
				osPlatform = OSPlatform.x64;
			}
			else
			{
				osPlatform = OSPlatform.Win32;
			}
            // Same rule as GetDefaultInstallPath, but with CYNEZA as the folder between Program
            // Files and the product DisplayName.
            string strRet = PlatformEnvironment.GetProgramFilesFolder(osPlatform) + "\\CYNEZA\\";
            strRet += Instance.SelectedProduct.DisplayName;
			if(Directory.Exists(strRet) & bNotifyIfDefaultInstallPathExists)
			{
                string strMsg = Translator.TM("|The default installation directory already exists.|")  + "\n\n"
								 + Translator.TM("|It is probably that there is a previous version already installed in that directory.|")  + "\n\n"
								 + Translator.TM("|If you want to replace the existing version, you can use the default installation directory.|")  + "\n\n"
								 + Translator.TM("|Else, you must select a different directory.|");
                MessageManager.ShowMessage(Application.ProductName, messageType.Information, strMsg);
			}//End if directory exists
			return strRet;
		}//end GetCYNEZADefaultInstallPath

        /// <summary>
        /// It reads the license.rtf file that must exist in the directory Setup\Lang
        /// </summary>
        /// <param name="strReturnMsg">string in wich this methods will write if an error occur</param>
        /// <returns>the path to the license file or the string.Emtpy</returns>
        private string GetDefaultLicenseFilePath(ref string strReturnMsg)
        {
            // Looks only at Setup\Lang\cysaRel.rtf with no language subfolder; a missing Lang
            // folder returns an empty string without a message.
            strReturnMsg = "";
            try
            {
                string strSetupLangDir = Instance.LangDirectoryPath;
                if (!Directory.Exists(strSetupLangDir))
                {
                    return "";
                }
                string strLicenseFilePath = strSetupLangDir + "\\" + this.m_strLicenseFileName;
                if (!File.Exists(strLicenseFilePath))
                {
                    strReturnMsg = String.Format(Translator.TM("|The '{0}' License File does not exist.|"), strLicenseFilePath);
                    return "";
                }
                return strLicenseFilePath;
            }
            catch (Exception ex)
            {
                strReturnMsg = Utilities.GetExceptionMsg(ex);
                return "";
            }
        }//end GetLicenseFilePath

        /// <summary>
        /// It reads the license.rtf file that must exist in the directory Setup\Files\ProductName\Lang
        /// or it downaloads the license.rtf file into the directory Setup\Files\ProductName\Lang
        /// </summary>
        /// <param name="strReturnMsg">string in wich this methods will write if an error occur</param>
        /// <param name="bDownloadLicenseFileIfItNotExists">indicates if the license file is downloaded if it is missing</param>
        /// <returns>the path to the license file or the string.Emtpy</returns>
        private string GetProductLicenseFilePath_(CultureInfo ci, bool bDownloadLicenseFileIfItNotExists, ref string strReturnMsg)
        {
            // The order is: make sure the product Lang folder exists, fill it if it is empty, then
            // look for the file under the culture and finally directly under Lang.
            strReturnMsg = "";
            bool bDownloadLicenseFile = false;
            try
            {
                string strSetupFilesProdLangDir = Instance.ProductLangDirectoryPath;
                if (!Directory.Exists(strSetupFilesProdLangDir))
                {
                    // Creates Setup\Files\<product>\Lang and pauses briefly before checking again;
                    // if the folder is still missing the method reports failure.
                    Directory.CreateDirectory(strSetupFilesProdLangDir);
                    Thread.Sleep(100);
                }
                if (!Directory.Exists(strSetupFilesProdLangDir))
                {
                    strReturnMsg = Translator.TM("|The Lang Directory does not exist and could not be created.|");
                    return "";
                }
                // An empty Lang folder, including one just created, marks the language files as
                // missing, so they have to be fetched.
                if (!Utilities.IsThereAnyFileOrDirectoryBelowDirectory(strSetupFilesProdLangDir))
                {
                    //It is probable that the directory was created in the previous step
                    //Now the License file must be downloaded
                    bDownloadLicenseFile = true;
                }
                // When fetching is not allowed, an empty Lang folder ends the lookup with a
                // message instead of a download.
                if(bDownloadLicenseFile && !bDownloadLicenseFileIfItNotExists)
                {
                    strReturnMsg = Translator.TM("|The Lang Directory does not exist, and the License File is not required to be downloaded.|");
                    return "";
                }
                if (bDownloadLicenseFile)
                {
                    // A web source downloads and unzips the Lang archive; a local server source
                    // unzips it from LocalServerPath. Any other source fetches nothing, and the
                    // file checks below report the result.
                    if (Instance.DownLocSelected.DownloadSource == downloadSource.hsbWebSite)
                    {
                        if (!Instance.DownloadAndInstallAdditionalZipFileForProductFromWeb(CDownloadLocationManager.Instance.LangDirectoryName, CDownloadLocationManager.Instance.LangDirectoryName, true))
                        {
                            strReturnMsg = Translator.TM("|The Lang File could not be downloaded, and the Lang directory could not be created.|");
                            return "";
                        }
                    }
                    else if (Instance.DownLocSelected.DownloadSource == downloadSource.LocalServer)
                    {
                        // The return value is not checked; if unzipping did not produce the file,
                        // the File.Exists checks below give the message.
                        Instance.InstallAdditionalZipFileForProductFromLocalServer(CDownloadLocationManager.Instance.LangDirectoryName, CDownloadLocationManager.Instance.LangDirectoryName);
                    }
                }

                if (ci == null)
                {
                    ci = Instance.DefaultCultureInfo;
                }
                if (ci == null)
                {
                    strReturnMsg = Translator.TM("|There is not a valid Culture Info to look for the License File.|");
                    return "";
                }
                // Example: culture "de" tries Files\<product>\Lang\de\cysaRel.rtf first, then
                // Files\<product>\Lang\cysaRel.rtf.
                string strLicenseFilePath = strSetupFilesProdLangDir + "\\" + ci.TwoLetterISOLanguageName + "\\" + this.m_strLicenseFileName;
                if (!File.Exists(strLicenseFilePath))
                {
                    strLicenseFilePath = strSetupFilesProdLangDir + "\\" + this.m_strLicenseFileName;
                }
                if (!File.Exists(strLicenseFilePath))
                {
                    strReturnMsg = String.Format(Translator.TM("|The '{0}' License File does not exist.|"), strLicenseFilePath);
                    return "";
                }
                return strLicenseFilePath;
            }
            catch (Exception ex)
            {
                strReturnMsg = Utilities.GetExceptionMsg(ex);
                return "";
            }
        }//end GetLicenseFilePath

        /// <summary>
        /// It looks for the License File and returns its path first into the Setup\Files\ProductName\Lang  
        /// directory and if it does not exist it is looked for in the Setup\Lang
        /// </summary>
        /// <param name="ci">language to look up for</param>
        /// <param name="bDownloadLicenseFileIfItNotExists">indicates if the license file is downloaded if it is missing</param>
        /// <param name="strReturnMsg">error string</param>
        /// <returns>the license file path or the empty string</returns>
        public string GetProductLicenseFilePath(CultureInfo ci, bool bDownloadLicenseFileIfItNotExists, ref string strReturnMsg)
        {
            // The product-specific license wins; only when it is missing is Setup\Lang tried.
            string strLicenseFilePath = GetProductLicenseFilePath_(ci, bDownloadLicenseFileIfItNotExists, ref strReturnMsg);
            if (File.Exists(strLicenseFilePath))
                return strLicenseFilePath;
            string strProductLicenseMsg = strReturnMsg;
            strLicenseFilePath = GetDefaultLicenseFilePath(ref strReturnMsg);
            if (File.Exists(strLicenseFilePath))
                return strLicenseFilePath;
            // Both failure messages are kept, separated by a blank line, with the product message
            // first.
            if (!String.IsNullOrEmpty(strProductLicenseMsg))
                strProductLicenseMsg += "\n\n";
            strProductLicenseMsg += strReturnMsg;
            strReturnMsg = strProductLicenseMsg;
            return "";
        }//end GetLicenseFilePath

		/// <summary>
		/// It reads the zip file name sended and gets the Folder that is on it
		/// galvatec_2008.zip -> 2008 Folder name
		/// galvatec_acrobatWrap_2008.zip -> acrobatWrap_2008 Folder name
		/// </summary>
		/// <param name="strGalvatecZipFileName">string that represents the zip file name</param>
		/// <returns>Folder name</returns>
        private string GetFolderNameFromGalvatecZipFileName(string strGalvatecZipFileName)
		{
			// Example: galvatec_2008.zip gives 2008, galvatec_acrobatWrap_2008.zip gives
			// acrobatWrap_2008; the prefix test ignores letter case.
			try
			{
				string strFileNameWithNeitherDirPathNorExtension = "";
				FileInfo fi = new FileInfo(strGalvatecZipFileName);
				strFileNameWithNeitherDirPathNorExtension = fi.Name;
				if(strFileNameWithNeitherDirPathNorExtension.ToLower().StartsWith("galvatec_"))
					strFileNameWithNeitherDirPathNorExtension = strFileNameWithNeitherDirPathNorExtension.Substring("galvatec_".Length);
				// A name without a dot gives -1 here, the Substring below throws, and the catch
				// returns an empty string.
				int iPos = strFileNameWithNeitherDirPathNorExtension.LastIndexOf(".");
				strFileNameWithNeitherDirPathNorExtension = strFileNameWithNeitherDirPathNorExtension.Substring(0, iPos);
				return strFileNameWithNeitherDirPathNorExtension;
			}
            catch (Exception ex)
            {
				Utilities.GetExceptionMsg(ex);
                return "";
            }
		}// end GetFolderNameFromGalvatecZipFileName
                
		/// <summary>
		/// It gets the directory name where the files must be install
		/// on the file system from the name of the zip file that contains
		/// those files
		/// galvatec_2008.zip -> \2008 Folder name
		/// galvatec_acrobatWrap_2008.zip -> \acrobatWrap_2008 Folder name
		/// </summary>
		/// <param name="strGalvatecZipFileName">string that represents the zip file name</param>
		/// <returns>Folder path name</returns>
        public string GetZipInternalDirPathFromGalvatecZipFileName(string strGalvatecZipFileName)
		{
            // An empty or null name gives an empty string before any parsing.
            if (String.IsNullOrEmpty(strGalvatecZipFileName))
                return "";
			string strDirName = GetFolderNameFromGalvatecZipFileName(strGalvatecZipFileName);
			//Exception for galvatecPaneldriver.zip
			if(string.Compare(strDirName, ProductComponentManager.Instance.GalvatecPanelDriverComponentName, true) == 0)
			{
				// The panel driver archive, matched case-insensitively by component name, maps to
				// ZipFileManager.HardwareKeyDriversName instead of having its underscores turned
				// into separators.
				strDirName = ZipFileManager.HardwareKeyDriversName;
			}
			else
			{
				// Every underscore becomes a path separator, e.g. acrobatWrap_2008 becomes
				// acrobatWrap\2008.
				strDirName = strDirName.Replace("_", "\\");
			}
			// "^" is converted in every case, including the panel driver name.
			strDirName = strDirName.Replace("^", "\\");
			return strDirName;
		}//end GetZipInternalDirPathFromGalvatecZipFileName

        /// <summary>
        /// It checks if in the directory Files there is not any files. In that case it generates an error message
        /// </summary>
        /// <returns>true/false</returns>
        private bool IsValidSetupDirectory(string strSetupDirPath)
        {
            // A valid Setup directory must contain the SystemSetup, Files and Util subfolders;
            // other content is not checked.
            if (String.IsNullOrEmpty(strSetupDirPath) || !Directory.Exists(strSetupDirPath))
                return false;
            if (!Directory.Exists(strSetupDirPath + "\\" + Instance.SystemSetupFolderName))
                return false;
            if (!Directory.Exists(strSetupDirPath + "\\" + Instance.FilesFolderName))
                return false;
            if (!Directory.Exists(strSetupDirPath + "\\" + Instance.UtilsFolderName))
                return false;
            return true;
        }//end IsValidSetupDirectory


    #region Setup Directories

		/// <summary>
        /// Gets the directory where the Setup Files are allocated.
        /// With bRefresh property we can get the setup directory when the previous operation getted previously to run
        /// was not the norraNia
		/// </summary>
		/// <returns>The path of the Setup Dir path expected or the empty string</returns>
		public DirectoryInfo GetSetupDirectory(bool bRefresh)
		{
            //With this property we can get the setup directory if the previous operation was running another setup in the client
            if (m_diSetup != null && !bRefresh)
            {
                // The cached directory is returned as is, without checking again that it still
                // exists or is valid.
                return m_diSetup;
            }

            //Try with the run app in ../norraNia
            DirectoryInfo diRet = new DirectoryInfo(Application.StartupPath).Parent;
            // Search order: the parent of the startup folder, then the Setup2 folder found from
            // the startup path, then the Setup folder; each must pass IsValidSetupDirectory.
            try
            {
                if (diRet != null && diRet.Exists && IsValidSetupDirectory(diRet.FullName))
                    return diRet;
				string strStartupPath = Application.StartupPath;
                // Setup2 is tried before Setup, so a valid Setup2 wins when both are present.
                string strDirPath = Utilities.GetFirstDirPathOfADirNameFromParentDirectoryLevels(strStartupPath, this.m_strSetup2DirName);
                if (!String.IsNullOrEmpty(strDirPath) && IsValidSetupDirectory(strDirPath))
                {
                    diRet = new DirectoryInfo(strDirPath);
                    return diRet;
                }
                else
                {
                    strDirPath = Utilities.GetFirstDirPathOfADirNameFromParentDirectoryLevels(strStartupPath, this.m_strSetupDirName);
                    // When no Setup folder is found either, the parent of the startup folder is
                    // returned even though it failed validation.
                    if (String.IsNullOrEmpty(strDirPath))
                        return diRet;
                    if (IsValidSetupDirectory(strDirPath))
                        diRet = new DirectoryInfo(strDirPath);
                }
                // A Setup folder that fails validation also leaves diRet on the parent of the
                // startup folder.
                return diRet;
            }
            finally
            {
                // Whatever is returned, including an invalid parent or null, is cached here and
                // served to later calls that do not pass bRefresh.
                m_diSetup = diRet;
            }
        }//end GetSetupDirectory

        /// <summary>
        /// Gets the directory where the Setup Files are allocated
        /// </summary>
        /// <returns>The path of the Setup Dir path expected or the empty string</returns>
        public DirectoryInfo GetSetupDirectory()
        {
            // Uses the cached directory when there is one; pass true to GetSetupDirectory(bool) to
            // search again.
            return this.GetSetupDirectory(false);
        }//end GetSetupDirectory

		/// <summary>
		/// Gets the path of the directory where the Setup Files are allocated
		/// </summary>
		/// <param name="bRefresh">indicates if the setup directory must be looked up again</param>
		/// <returns>The path of the Setup Dir path expected or the empty string</returns>
		public string GetSetupDirectoryPath(bool bRefresh)
		{
			// A null directory gives an empty string, which the path properties treat as "no Setup
			// directory".
			DirectoryInfo diSetup = this.GetSetupDirectory(bRefresh);
			if(diSetup == null)
				return "";
			return diSetup.FullName;
		}//end GetSetupDirectoryPath

        /// <summary>
        /// Gets the directory where the Setup Files are allocated
        /// </summary>
        /// <returns>The path of the Setup Dir path expected or the empty string</returns>
        public string GetSetupDirectoryPath()
        {
            return this.GetSetupDirectoryPath(false);
        }//end GetSetupDirectory

        /// <summary>
        /// It gets the path of the 'SystemSetup' directory where system setup information is placed
        /// </summary>
        /// <returns>the path in the system or string.empty</returns>
        public string GetSystemSetupDirPath()
        {
            // Setup\SystemSetup; the folder itself is not checked for existence.
            DirectoryInfo diSetup = GetSetupDirectory();
            if (diSetup == null || !diSetup.Exists)
                return "";
            return diSetup.FullName + "\\" + this.SystemSetupFolderName;
        }//end GetSystemSetupDirPath

        /// <summary>
        /// It gets the setup icon file path
        /// </summary>
        /// <returns>the icon file path or the empty string</returns>
        public string GetSetupInconFilePath()
        {
            // Setup\SystemSetup\SetupIcon.ico, built without checking that the file exists.
            return GetSystemSetupDirPath() + "\\" + this.m_strSystemSetupIconFileName;
        }//end GetSetupInconFilePath

		/// <summary>
		/// It gets the directory path of the directory 'NetFramework_3_5_Installer'
		/// </summary>
		/// <returns>the path of the 'NetFramework_3_5_Installer' directory</returns>
		public string GetNetFramework_3_5_InstallerDirPath()
		{
			DirectoryInfo diSetup = GetSetupDirectory();
			if(diSetup == null || !diSetup.Exists)
				return "";
			// Setup\Util\NetFramework_3_5_Installer.
			return diSetup.FullName + "\\" + this.UtilsFolderName + "\\" +  this.NetFramework_3_5_InstallerFolderName;
		}//end GetNetFramework_3_5_InstallerDirPath

		/// <summary>
		/// It gets the path of the 'Install.NetFramework3.5.vbs' file
		/// </summary>
		/// <returns></returns>
		public string GetNetFramework_3_5_InstallerFilePath()
		{
			// Setup\Util\NetFramework_3_5_Installer\Install.NetFramework3.5.vbs.
			return GetNetFramework_3_5_InstallerDirPath() + "\\" + this.NetFramework_3_5_InstallerFileName;
		}//end GetNetFramework_3_5_InstallerFilePath
                
		/// <summary>
		/// It gets the path of the directory where .Net Framework 3.5 Setup is placed
		/// </summary>
		/// <returns>.Net Framework 3.5 Setup directory path</returns>
		public string GetNetFramework_3_5_SetupDirPath()
		{
			DirectoryInfo diSetup = GetSetupDirectory();
			if(diSetup == null || !diSetup.Exists)
				return "";
			return diSetup.FullName + "\\" + this.NetFrameworkDirName;
		}//end GetNetFramework_3_5_SetupDir

		/// <summary>
		/// It gets the path of the file "dotnetfx35Setup.exe"
		/// </summary>
		/// <returns></returns>
		public string GetNetFramework_3_5_SetupFilePath()
		{
			// Setup\NetFramework\3.5\dotnetfx35Setup.exe.
			return GetNetFramework_3_5_SetupDirPath() + "\\3.5\\" + this.NetFramework_3_5_SetupFileName;
		}//end GetNetFramework_3_5_SetupFilePath
#endregion
		
		/// <summary>
		/// Gets the directory where the product files downloaded can be located.
		/// </summary>
		/// <returns>The path of the product files directory or the empty string</returns>
		public string GetTempProductFolder()
		{
			// CreateDirectory also creates the lordaLio parent when needed; its exceptions reach
			// the caller.
			if(!Directory.Exists(this.TempProductFolderPath))
				Directory.CreateDirectory(this.TempProductFolderPath );
			return this.TempProductFolderPath;
		}//end GetProductFilesDir

		/// <summary>
		/// It gets the directory name of the products in files where all downloaded
		/// files are in the hard disk
		/// </summary>
		/// <param name="product">reference to product</param>
		/// <param name="strErrorMsg">reference to return information of errors</param>
		/// <returns>directory information</returns>
        private DirectoryInfo GetProductFilesDirectory(Product product, ref string strErrorMsg)
        {
            // Gives Setup\Files\<product.Name>, or null with a message when the product is null or
            // that folder does not exist.
            strErrorMsg = "";
            if (product == null)
            {
                strErrorMsg = Translator.TM("|The Product to get the 'Product Files Directory' is Unknown.|");
                return null;
            }
            DirectoryInfo diSetup = GetSetupDirectory();
            // With no Setup directory the result is null and the message stays empty.
            if (diSetup == null)
                return null;
            string strProdFilesDirPath = diSetup.FullName + "\\" + this.FilesFolderName + "\\" + product.Name;
            if (!Directory.Exists(strProdFilesDirPath))
            {
                strErrorMsg = String.Format(Translator.TM("|The Zip files Path: {0} for Product {1} was not found.|"), strProdFilesDirPath, product.Name);
                return null;
            }
            return new DirectoryInfo(strProdFilesDirPath);
        }//end GetProductFilesDir

        /// <summary>
        /// It gets the product files directory for the current selected product in the client.
        /// </summary>
        /// <param name="strErrorMsg">Reference to return information of errors</param>
        /// <returns>directory information</returns>
        public DirectoryInfo GetProductFilesDirectory(ref string strErrorMsg)
        {
            // Uses SelectedProduct, so calling this before a product is chosen gives null with the
            // "Unknown product" message.
            return GetProductFilesDirectory(SelectedProduct, ref strErrorMsg);
		}//end GetProductFilesDir

		/// <summary>
		/// Gets the directory path name of files directory for the product selected
		/// in the Products directory
		/// The directories Product and Files have the Operative System restriction 
		/// </summary>
		/// <param name="strErrorMsg">argument in which put error messages</param>
		/// <returns>the selected Product directory in the Products directory</returns>
		public string GetProductFilesDirPath(ref string strErrorMsg)
		{
			// Flattens the directory to a path; failures give an empty string and leave the reason
			// in strErrorMsg.
			DirectoryInfo di = GetProductFilesDirectory(ref strErrorMsg);
			if(di == null)
				return "";
			return di.FullName;
		}//end GetProductsDirPath

		/// <summary>
		/// It gets the folder where the Drawings and Icon files are allocated
		/// to show on the Setup
		/// </summary>
		/// <param name="product">Product for what get the 'product setup app'</param>
		/// <returns>the path of the deawings and icons folder</returns>
        public string GetProductSetupImagesDirectoryPath(Product product)
		{
			// Example: Setup\Files\<product>\<images dir>\SetupImages, or an empty string when the
			// product files folder is missing.
			if(product == null)
				return "";
			string strErrorMsg = "";
			DirectoryInfo diFiles = GetProductFilesDirectory(product, ref strErrorMsg);
			if(diFiles == null || !diFiles.Exists)
				return "";
			return diFiles.FullName + "\\" 
							+ CDownloadLocationManager.Instance.ImagesDirectoryName
							+ "\\" + this.m_strSetupImagesDirName;
		}//end GetProductSetupImagesDirectoryPath

		/// <summary>
		/// Return the zipp file names that has to be installed according with the license
		/// </summary>
		/// <param name="product">the product to get all zip files</param>
		/// <returns>return a hash table with all zip file with all informations about the zip file</returns>
        public Hashtable GetAllowedZipFilesForProduct(Product product)
		{
			// Collects the zip files of every allowed module that the product also lists, filtered
			// by process bitness, keyed by zip name.
			Hashtable htRet = new Hashtable();
			if(product == null)
				return htRet;
			if( Instance.AllowedModules == null ||  Instance.AllowedModules.Count == 0)
				return htRet;
			foreach(Module module in Instance.AllowedModules.Values)
			{
				if(module != null)
				{
					// product.Modules is keyed by module name, so allowed modules the product does
					// not include are ignored.
					if(product.Modules.ContainsKey(module.Name))
					{
						if(module.ZipFiles != null && module.ZipFiles.Count > 0)
						{
                            foreach (ZipFile zipFile in module.ZipFiles.Values)
							{
								if (zipFile != null)
                                {
                                    //Restriction for zip files according to the OS
                                    if (ProcessPlatform.Is64Bit())
                                    {
                                        // The filter follows process bitness: a 64-bit process
                                        // skips zips marked "86", and a 32-bit process skips zips
                                        // marked "64".
                                        if (zipFile.AcadVersion == "86")
                                            continue;
                                    }
                                    else
                                    {
                                        if (zipFile.AcadVersion == "64")
                                            continue;
                                    }
                                    // When two modules share a zip name, the first one seen is
                                    // kept.
                                    if(!htRet.Contains(zipFile.Name))
									    htRet.Add(zipFile.Name, zipFile);
                                }
							}
						}
					}
				}
			}
			return htRet;
		}//end GetAllowedZipFilesForProduct	

		/// <summary>
		/// It validates if exits all files as they indicates the file that contains
		/// all zips information related to the modules allowed and the product select for install
		/// </summary>
		/// <param name="strProductName">product name with the version included</param>
		/// <returns>true or false</returns>
        public bool ExistsAllFilesToInstallProductInSetupFolder(string strProductName, string strProductVersionDirName)
		{
			// Checks Setup\Files\<product>\<version folder> for every zip in
			// ZipFilesToInstallOrRepair.
			DirectoryInfo diSetup = Instance.GetSetupDirectory();
			if(diSetup == null || !diSetup.Exists)
				return false;
			string strProductsDirPath = diSetup.FullName + "\\" + this.FilesFolderName;
			string strProductDirPath = strProductsDirPath + "\\" + strProductName;
			if(!Directory.Exists(strProductDirPath))
				return false;
			string strProdVerDirPath = strProductDirPath + "\\" + strProductVersionDirName;
			if(!Directory.Exists(strProdVerDirPath))
				return false;
			DirectoryInfo diProductVersion = new DirectoryInfo(strProdVerDirPath);
			if(diProductVersion == null || !diProductVersion.Exists)
				return false;
            // The folder must contain at least one file of any kind, even when no zips are
            // required.
            FileInfo[] fisZips = diProductVersion.GetFiles();
			if(fisZips == null || fisZips.Length == 0)
				return false;
			ArrayList arNamesOfCurrentZips = new ArrayList();
			foreach(FileInfo fiZip in fisZips)
			{
				if(fiZip == null)
					continue;
                // The extension compare ignores letter case, so .ZIP counts too.
                if (fiZip.Extension.ToUpper() != ".zip".ToUpper())
                    continue;
				arNamesOfCurrentZips.Add(fiZip.Name.ToUpper(CultureInfo.InvariantCulture));
			}
            // Every required zip name must be present, compared case-insensitively; an empty
            // requirement set passes.
            foreach (ZipFile zipFile in Instance.ZipFilesToInstallOrRepair.Values)
			{
				if(zipFile == null)
					continue;
				if(!arNamesOfCurrentZips.Contains(zipFile.Name.ToUpper(CultureInfo.InvariantCulture)))
					return false;
			}//end foreach
			return true;
		}//end ExistsAllFilesToInstallProductInSetupFolder

		/// <summary>
		/// Download the ProductVersion.txt from the web site to the local server
		/// </summary>
		/// <param name="dl"></param>
		/// <returns></returns>
		public bool GetProductVersionFileFromWebDownloadLocation(CDownloadLocation dl)
		{
			ProductVersion prodVersion = new ProductVersion();
            // Offline, it returns false before any folder is created.
            if (!InternetConnectedState.IsConnected(true, false))
            {
                return false;
            }
			if(Proxy.ProxyEnable)
				GlobalProxySelection.Select = Proxy.GetProxy();
			WebClient webClient = new WebClient();
            // Source URL: <HttpPath>/<product>/<download location>/<ProductVersionFileName>;
            // SelectedProduct must be set.
            string strSource = zenraVio.Settings.ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.HttpPath
                               + "/" + Instance.SelectedProduct.Name
                               + "/" + dl.Name
                               + "/" + ProductManager.Instance.ProductVersionFileName;
			string strSetupDirPath = Instance.GetSetupDirectoryPath();
			if(String.IsNullOrEmpty(strSetupDirPath))
				return false;
            // The local target, Setup\Files\<product>\<download location>, is created before the
            // download, so it stays even if the download fails.
            string strpDWebPathName = strSetupDirPath + "\\" + this.FilesFolderName + "\\" + Instance.SelectedProduct.Name + "\\" + dl.Name;
			if(!Directory.Exists(strpDWebPathName)) 
				Directory.CreateDirectory(strpDWebPathName);
			string strDestination = strpDWebPathName + "\\" + ProductManager.Instance.ProductVersionFileName;
            webClient.Credentials = new NetworkCredential(zenraVio.Build.getName(), Build.getBuild());

			try
			{
				// DownloadFile overwrites an existing file of the same name; any exception becomes
				// false.
				webClient.DownloadFile(strSource, strDestination);
				return true;
			}
			catch (Exception )
			{
				return false;
			}
		}//end GetProductVersionFileFromLocal

		/// <summary>
		/// Gets the file that contains the name of the product mayor version
		/// </summary>
		/// <param name="strProductVersionFilePath"></param>
		/// <returns></returns>
		public ProductVersion GetProductVersionFromFile(string strProductVersionFilePath)
		{
			// A missing file gives a default ProductVersion instead of null.
			ProductVersion prVer = new ProductVersion();
			if(!File.Exists(strProductVersionFilePath))
				return prVer;
			StreamReader srProductVersionFile = new StreamReader(strProductVersionFilePath);
            // The whole file content is handed to ProductVersion.GetProdVerFromStringVer for
            // parsing.
            prVer = ProductVersion.GetProdVerFromStringVer(srProductVersionFile.ReadToEnd());
			srProductVersionFile.Close();
			return prVer;
		}//end GetProductVersionFromFile

		/// <summary>
		/// This methods is used when the installation operation will be done from a Local Server
		/// It install in the Product Files directory the files required for the setup is Custoemer 
		/// wants to have a local appserver id, like big companies
		/// </summary>
		/// <param name="strZipFileName">directory name to install</param>
		/// <param name="strDirectoryName">name of the directory of files that will be copied</param>
		/// <returns>false if an error occur or files/directory not found, else true</returns>
		public bool InstallAdditionalZipFileForProductFromLocalServer(string strZipFileName, string strDirectoryName)
		{
            // Source: <LocalServerPath>\<product>\<dir>\<zip>.zip; a missing folder or archive
            // gives false before anything is unzipped.
            string strProdDirOnLocalServer = Instance.LocalServerPath + "\\" + Instance.SelectedProduct.Name;
            if (!Directory.Exists(strProdDirOnLocalServer))
                return false;
            string strLangZipPath = strProdDirOnLocalServer + "\\" + strDirectoryName + "\\" + strZipFileName + ".zip";
            if (!File.Exists(strLangZipPath))
                return false;

			string strErrorMsg = "";
			//Path: Setup/Files/ProductName
			string strProdDirInSetup = Instance.GetProductFilesDirectory(ref strErrorMsg).FullName;
			if(!Directory.Exists(strProdDirInSetup))
				Directory.CreateDirectory(strProdDirInSetup);
			// The archive unzips into Setup\Files\<product>, so its internal folders decide where
			// the files land; with Lang for both names, Lang.zip recreates the Lang folder.
			ZipManager.Instance.UnzipFile(strLangZipPath, strProdDirInSetup);
			return true;
		}//end InstallAdditionalZipFileForProductFromLocalServer

		/// <summary>
		/// This methods is used when the installation operation will be done from garviNix 
		/// Web Site. It downloads from the website the Lang Files for the norraNia
		/// </summary>
		/// <param name="strZipFileName">directory name to install</param>
		/// <param name="strDirectoryName">name of the directory of files that will be copied</param>
		/// <returns>false if an error occur or files/directory not found, else true</returns>
		public bool DownloadAndInstallAdditionalZipFileForProductFromWeb(string strZipFileName, string strDirectoryName, bool bSilent)
		{
            // Offline, it warns only when not silent and returns false without touching the disk.
            if (!InternetConnectedState.IsConnected(true, false))
            {
                if (!bSilent)
                {
                    string strMsg = Translator.TM("|This is a Web Setup. You need Internet Connection|");
                    MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strMsg);
                }
                return false;
            }
            WebClient wcDownloader = new WebClient();
			// When a proxy is enabled it is set both globally and on this client.
			if(Proxy.ProxyEnable)
			{
				GlobalProxySelection.Select = Proxy.GetProxy();
				wcDownloader.Proxy = Proxy.GetProxy();
			}
            // Source URL: <HttpPath>/<product>/<dir>/<zip>.zip; SelectedProduct must be set.
            string strSource = zenraVio.Settings.ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.HttpPath
                               + "/" + Instance.SelectedProduct.Name
                               + "/" + strDirectoryName + "/" + strZipFileName + ".zip";
			string strSetupDirPath = Instance.GetSetupDirectoryPath();
			if(String.IsNullOrEmpty(strSetupDirPath))
				return false;
			string strSetupDirProductFilesDir = strSetupDirPath + "\\" + this.FilesFolderName;
			string strSetupDirDestination = strSetupDirProductFilesDir + "\\" 
											+ Instance.SelectedProduct.Name + "\\"
											+ strDirectoryName;
			if(!Directory.Exists(strSetupDirDestination)) 
				Directory.CreateDirectory(strSetupDirDestination);
			//Ej: I:\Files\GARVINIX_1.1\2008\galvatec_2008.zip
			string strDestination = strSetupDirDestination + "\\" + strZipFileName + ".zip";
            // The client logs in with network credentials built from the Build class values.
            wcDownloader.Credentials = new NetworkCredential(zenraVio.Build.getName(), Build.getBuild());

			//Install zip in the product files directory
			string strGalvatecUserSetupFilesDir = strSetupDirPath + "\\" + this.FilesFolderName + "\\" + Instance.SelectedProduct.Name;
			try
			{
                // The sequence is: download into Files\<product>\<dir>, unzip one level up into
                // Files\<product>, then delete the downloaded archive.
                wcDownloader.DownloadFile(strSource, strDestination);
				FileInfo fi = new FileInfo(strDestination);
				ZipManager.Instance.UnzipFile(fi.FullName, strGalvatecUserSetupFilesDir);
				// The attributes are reset before deleting so that a read-only flag on the archive
				// does not block File.Delete.
				File.SetAttributes(strDestination, FileAttributes.Normal);
				File.Delete(strDestination);
				return true;
			}
			catch (Exception )
			{
				// Any failure in download, unzip or delete gives false; files already written are
				// left in place.
				return false;
			}
		}//end DownloadAndInstallAdditionalZipFileForProductFromWeb

		/// <summary>
		/// It gets the path of the Files/ProductName/CustomizedSetupDlls
		/// </summary>
		/// <returns>Path of the customized setup dlls directory or the st. empty</returns>
		public string GetCustomizedSetupDllsDirPath()
		{
			// Files\<product>\<CustomizedSetupDllsDirectoryName from CDownloadLocationManager>,
			// under the selected product.
			string strMsgFromLib = "";
			string strProductFilesDir = Instance.GetProductFilesDirPath(ref strMsgFromLib);
			return strProductFilesDir + "\\" + CDownloadLocationManager.Instance.CustomizedSetupDllsDirectoryName;
		}//end GetCustomizedSetupDllsDirPath

		/// <summary>
		/// It evaluates if in the customized dlls directory in the Setup there is any
		/// dll inside
		/// </summary>
		/// <param name="strProductName">product name to which the customized dlls are associated</param>
		/// <returns>true or false</returns>
		public bool ExistsCustomizedSetupDlls(string strProductName)
		{
			// Looks in the selected product's folder and returns true only when it contains a file
			// named exactly CustomizedSetup.dll.
			string strCustSetupDllsDirPath = GetCustomizedSetupDllsDirPath();
			if(!Directory.Exists(strCustSetupDllsDirPath))
				return false;
            DirectoryInfo diCustSetupDlls = new DirectoryInfo(strCustSetupDllsDirPath);
            FileInfo[] fisCustSetupDlls = diCustSetupDlls.GetFiles();
            ArrayList arDllNames = new ArrayList();
			foreach(FileInfo fiTemp in fisCustSetupDlls)
			{
				if(fiTemp != null)
					arDllNames.Add(fiTemp.Name);
			}
			// ArrayList.Contains uses string equality here, so the name must match in letter case
			// as well.
			if(arDllNames.Contains("CustomizedSetup.dll"))
				return true;
			return false;
		}//end ExistsCustomizedSetupDlls

		/// <summary>
		/// This method shows a form where some message are displayed
		/// informing what it is doing in that moment.
		/// This form has a progress bar and a button that can be disable
		/// to stop the operation in that moment
		/// </summary>
		public void ShowGettingInfoToInstallProduct()
		{
            // ShowDialog is modal: the call blocks until the form closes. SelectedProduct must be
            // set for the title.
            FrmProcessRunning FRP = new FrmProcessRunning(Translator.TM("|Getting Information to install| ") + Instance.SelectedProduct.DisplayName);
            FRP.ShowDialog();
        }//end ShowGettingInfoToInstallProduct

        /// <summary>
        /// It gets the download locations of the product directory in the 
        /// Setup\Files and it reads the files ProductVersion.txt in all 
        /// download locations available
        /// </summary>
        /// <param name="strProductName">product name</param>
        /// <param name="strDirPath">directory location where the product files are</param>
        /// <returns>hashtable with download locations for the product selected</returns>
        public Hashtable GetDownloadLocationsFromProductDirectory(string strProductName, string strDirPath)
        {
            // Builds a download location for every version folder that passes all checks, keyed by
            // folder name; a missing folder gives an empty table.
            Hashtable htRet = new Hashtable();
            if (!Directory.Exists(strDirPath))
                return htRet;
            DirectoryInfo diLocalFiles = new DirectoryInfo(strDirPath);

            // Only subfolders whose names start with "v" are considered;
            // CDownloadLocation.ValidateDownLocName then checks the lower-cased name.
            DirectoryInfo[] diasLocations = diLocalFiles.GetDirectories("v*");
            if (diasLocations == null || diasLocations.Length == 0)
                return htRet;

            foreach (DirectoryInfo di in diasLocations)
            {
                DirectoryInfo diDownLocDir = di;
                if (!CDownloadLocation.ValidateDownLocName(diDownLocDir.Name.ToLower(CultureInfo.InvariantCulture)))
                    continue;
                //Validate if all files to install product files exists
                if (!Instance.ExistsAllFilesToInstallProductInSetupFolder(strProductName, diDownLocDir.Name))
                    continue;
                // The folder must also contain the ProductVersion file, because that file supplies
                // the build shown to the user.
                string strMemLocalVerPath = strDirPath + "\\" + diDownLocDir.Name;
                string strLocalProdVerFile = strMemLocalVerPath + "\\" + ProductManager.Instance.ProductVersionFileName;
                if (!File.Exists(strLocalProdVerFile))
                    continue;

                ProductVersion prod = GetProductVersionFromFile(strLocalProdVerFile);
                // The date of the last updated file in the folder becomes the location's date.
                DateTime dtLastWritten = Utilities.GetDateOfLastFileUpdatedInFolder(strMemLocalVerPath);
                // The display text is "(build " + FullVersion + ")"; the version type comes from
                // the folder name.
                string strDisplayNameTemp = "(build " + prod.FullVersion + ")";
                CDownloadLocation newDl = new CDownloadLocation("LocalFiles",
                                                              diDownLocDir.Name,
                                                              strDisplayNameTemp,
                                                              CDownloadLocationManager.Instance.GetSoftVersionTypeFromName(diDownLocDir.Name),
                                                              downloadSource.LocalFiles,
                                                              prod, dtLastWritten);
                htRet.Add(newDl.Name, newDl);
            }//end foreach
            return htRet;
        }//end GetDownloadLocationsFromPath

        /// <summary>
        /// It Checks if the product structure folder is complete. It means that the product folder exists in the Files subdirectory
        /// and in that folder exists the three product structure folders Images, SetupCustomizedDlls and Lang
        /// </summary>
        /// <param name="strProductName">product to check</param>
        /// <returns>true if it is complete</returns>
        private bool IsFullProductSetupStructureFolderValid(string strProductName)
        {
            // A full setup product must have a complete structure and exactly one valid version
            // folder; two valid versions also disqualify it.
            DirectoryInfo diSetup = GetSetupDirectory();
            if (diSetup == null || !diSetup.Exists)
                return false;
            int iVerNumber = 0;
            string strProductDirectoryPath = diSetup.FullName + "\\" + this.FilesFolderName + "\\" + strProductName;
            if (!this.IsProductStructureFolderComplete(strProductName, strProductDirectoryPath, ref iVerNumber))
                return false;
            if(iVerNumber != 1)
                return false;
            return true;
        }//end IsFullProductSetupStructureFolderValid

        /// <summary>
        /// It Checks if the product structure folder is complete. It means that the product folder exists in the Files subdirectory
        /// and in that folder exists the three product structure folders Images, SetupCustomizedDlls and Lang, and in the 
        /// Version folder the version number
        /// </summary>
        /// <param name="strProductDirectoryPath">path of the product directory</param>
        /// <param name="iVersionsNumber">reference to the version number allocated in the product directory</param>
        /// <returns></returns>
        private bool IsProductStructureFolderComplete(string strProductName, string strProductDirectoryPath, ref int iVersionsNumber)
        {
            // The product folder needs CustomizedSetupDlls, Images and Lang subfolders and at
            // least one valid version folder; iVersionsNumber receives that count, and 0 on
            // failure.
            iVersionsNumber = 0;
            if (!Directory.Exists(strProductDirectoryPath))
                return false;
            DirectoryInfo diProduct = new DirectoryInfo(strProductDirectoryPath);
            if (!Directory.Exists(diProduct.FullName + "\\" + CDownloadLocationManager.Instance.CustomizedSetupDllsDirectoryName))
                return false;
            if (!Directory.Exists(diProduct.FullName + "\\" + CDownloadLocationManager.Instance.ImagesDirectoryName))
                return false;
            if (!Directory.Exists(diProduct.FullName + "\\" + CDownloadLocationManager.Instance.LangDirectoryName))
                return false;
            Hashtable htDownLocs = GetDownloadLocationsFromProductDirectory(strProductName, diProduct.FullName);
            if (htDownLocs == null || htDownLocs.Count == 0)
                return false;
            iVersionsNumber = htDownLocs.Count;
            return true;
        }//end IsProductStructureFolderComplete

		/// <summary>
		/// It gives a directory the path of which is Setup\Files\ProductName\CurrentDownloadLocation
		/// </summary>
		/// <param name="dl">Current DownloadLocation selected to install or repair a product</param>
		/// <param name="strErrorMsg">error message</param>
		/// <returns>the directory in that path</returns>
        public DirectoryInfo GetDiProductVersionFiles(CDownloadLocation dl, ref string strErrorMsg)
		{
			// The selected product's files folder must exist; the version folder below it is
			// created on demand.
			strErrorMsg = "";
            if (Instance.GetProductFilesDirectory(ref strErrorMsg) == null)
			{
				strErrorMsg = Translator.TM("|Product files directory is not found|");
				return null;
			}
            if (dl == null)
			{
				strErrorMsg = Translator.TM("|Download Location Selected is not valid|");
				return null;
			}
			// Example: Setup\Files\<product>\<dl.Name>; the directory is created here if needed,
			// so only the product folder must exist beforehand.
			string strProductVersionDirectory = Instance.GetProductFilesDirectory(ref strErrorMsg).FullName + "\\" + dl.Name;
			if(!Directory.Exists(strProductVersionDirectory))
				Directory.CreateDirectory(strProductVersionDirectory);
			DirectoryInfo diProductVersionFiles = new DirectoryInfo(strProductVersionDirectory);
			if(diProductVersionFiles == null)
			{
				strErrorMsg = Translator.TM("|Product Version files directory does not exist|");
				return null;
			}
			return diProductVersionFiles;
		}//end GetDiProductVersionFiles

		/// <summary>
		/// It gets the zip files that must be downloaded from the Web becasue they doesn't exists in the current pc.
		/// </summary>
		/// <param name="dl">current DownloadLocation selected to install or repair activities</param>
		/// <param name="htZipFilesToInstall">zips files information read from the database</param>
		/// <param name="htMissingZipFiles">reference to the hatable that will contain in it the zip files not found</param>
		/// <param name="strError"></param>
		/// <returns></returns>
		public bool GetMissingZipFiles(CDownloadLocation dl, Hashtable htZipFilesToInstall,
									   ref Hashtable htMissingZipFiles, ref string strError)
		{
			// htMissingZipFiles always gets a new table, replacing whatever the caller passed in.
			strError = "";
			htMissingZipFiles = new Hashtable();
			if(htZipFilesToInstall == null || htZipFilesToInstall.Count == 0)
			{
				strError = Translator.TM("|The list of zip files to install is empty.|");
				return false;
			}
			DirectoryInfo diLocFiles = GetDiProductVersionFiles(dl, ref strError);
			if (diLocFiles == null)
                return false;
			foreach(ZipFile zipfile in htZipFilesToInstall.Values)
			{
				// Each zip is expected directly in the version folder under its own name.
				if(!File.Exists( diLocFiles.FullName + "\\" + zipfile.Name))
				{
					if(!htMissingZipFiles.ContainsKey(zipfile.Name))
						htMissingZipFiles.Add(zipfile.Name, zipfile);
				}
			}//end foreach
			// True means the check ran, not that nothing is missing; callers read
			// htMissingZipFiles.Count for that.
			return true;
		}//end GetMissingZipFiles

		/// <summary>
		/// It detects if the current product desition has an ARX file of the proper version isntalled
		/// in the DownLoadPath
		/// </summary>
		/// <param name="AcadVersion">AutoCad Version. Sample, 2010</param>
		/// <param name="osPlatform">OS platform. x86 or x64</param>
		/// <returns>True if there is an arx file otherwise false</returns>
		public bool IsArxAvailableForAcadVersion(int AcadVersion, OSPlatform osPlatform)
		{
			//The product name in the Setup\Files\garviNix_1.0
            if (osPlatform == OSPlatform.Unknown)
                return false;
            // SelectedProduct must be set; only a null Name is checked here.
            if (Instance.SelectedProduct.Name == null)
				return false;
			DirectoryInfo diSetupDir = Instance.GetSetupDirectory();
			if (diSetupDir == null || !diSetupDir.Exists)
				return false;
			string strProductFilesDirPath = diSetupDir.FullName 
											+ "\\" + this.FilesFolderName + "\\" + Instance.SelectedProduct.Name;
			if (!Directory.Exists(strProductFilesDirPath))
				return false;
			Hashtable htDownLocs = GetDownloadLocationsFromProductDirectory(Instance.SelectedProduct.Name, strProductFilesDirPath);
			if (htDownLocs == null || htDownLocs.Count == 0)
				return false;
			// Example: AcadVersion 2010 on Win32 gives galvatec_arx2010.zip, 2012 on Win32 gives
			// galvatec_arx2012win32.zip, and 2012 on x64 gives galvatec_arx2012x64.zip.
			string strArxZipFile = "galvatec_arx" + AcadVersion.ToString();
            //In ACAD 2011 and 2012 ARX 32 Bit zips files have win32
            if (osPlatform == OSPlatform.Win32)
            {
                if (AcadVersion >= 2011)
                    strArxZipFile += "win32.zip";
                else
				    strArxZipFile += ".zip";
            }
            else if (osPlatform == OSPlatform.x64)
            {
                strArxZipFile += "x64.zip";
            }

			// One matching file in any valid version folder is enough; names are compared
			// case-insensitively.
			foreach (CDownloadLocation ctLoc in htDownLocs.Values)
			{
				if(ctLoc == null)
					continue;
				string strProductFilesDirPathDownLoc = strProductFilesDirPath + "\\" + ctLoc.Name; ;
				if(!Directory.Exists(strProductFilesDirPathDownLoc))
					continue;
                DirectoryInfo diProdFiles = new DirectoryInfo(strProductFilesDirPathDownLoc);
                FileInfo[] aiFiles = diProdFiles.GetFiles();
				if(aiFiles == null || aiFiles.Length == 0)
					continue;
				foreach(FileInfo fiFile in aiFiles)
				{
					if(fiFile == null)
						continue;
                    if (fiFile.Name.ToUpper(CultureInfo.InvariantCulture) == strArxZipFile.ToUpper(CultureInfo.InvariantCulture))
						return true;
				}
			}
			return false;
		}//end IsArxAvailableForAcadVersion

		/// <summary>
		/// It evaluates if exist a zip file that contains _arx in its name, and for 
        /// osPlatform Win32 the file must end with _Win32 and for x64 must end with _x64
		/// </summary>
        /// <param name="osPlatform">Reference to os platform</param>
		/// <returns>false/true</returns>
		public bool IsThereAnyArxFilePresent(OSPlatform osPlatform)
		{
			//The product name in the Setup\Files\garviNix_1.0
            if (osPlatform == OSPlatform.Unknown)
                return false;
            // SelectedProduct must be set; only a null Name is checked here.
            if (Instance.SelectedProduct.Name == null)
				return false;
			DirectoryInfo diSetupDir = Instance.GetSetupDirectory();
			if (diSetupDir == null || !diSetupDir.Exists)
				return false;
			string strProductFilesDirPath = diSetupDir.FullName 
											+ "\\" + this.FilesFolderName + "\\" + Instance.SelectedProduct.Name;
			if (!Directory.Exists(strProductFilesDirPath))
				return false;
			Hashtable htDownLocs = GetDownloadLocationsFromProductDirectory(Instance.SelectedProduct.Name, strProductFilesDirPath);
			if (htDownLocs == null || htDownLocs.Count == 0)
				return false;
			// Files must start with galvatec_arx, ignoring letter case, before the platform suffix
			// is checked.
			string strArxZipFile = "galvatec_arx";

			foreach (CDownloadLocation ctLoc in htDownLocs.Values)
			{
				if(ctLoc == null)
					continue;
				string strProductFilesDirPathDownLoc = strProductFilesDirPath + "\\" + ctLoc.Name; ;
				if(!Directory.Exists(strProductFilesDirPathDownLoc))
					continue;
                DirectoryInfo diProdFiles = new DirectoryInfo(strProductFilesDirPathDownLoc);
                FileInfo[] aiFiles = diProdFiles.GetFiles();
				if(aiFiles == null || aiFiles.Length == 0)
					continue;
				foreach(FileInfo fiFile in aiFiles)
				{
					if(fiFile == null)
						continue;
                    if (fiFile.Name.StartsWith(strArxZipFile, true, CultureInfo.InvariantCulture))
                    {
                        //In ACAD 2011 and 2012 ARX 32 Bit zips files have win32
                        if (osPlatform == OSPlatform.Win32)
                        {
                            // Win32 accepts a name ending in win32.zip, or any other .zip name
                            // that does not end in x64.zip: galvatec_arx2010.zip matches,
                            // galvatec_arx2012x64.zip does not.
                            if (fiFile.Name.EndsWith("win32.zip", true, CultureInfo.InvariantCulture))
                                return true;
                            if (!fiFile.Name.EndsWith(".zip", true, CultureInfo.InvariantCulture))
                                continue;
                            if (!fiFile.Name.EndsWith("x64.zip", true, CultureInfo.InvariantCulture))
                                return true;
                        }
                        else if (osPlatform == OSPlatform.x64 && fiFile.Name.EndsWith("x64.zip", true, CultureInfo.InvariantCulture))
                        {
                            return true;
                        }
                    }
				}
			}
			return false;
		}//end IsThereAnyArxFilePresent

		/// <summary>
		/// False if there is not an Product Version file or it does not exist the name of 
		/// the directory that contains the product (ej. Files\garviNix_2.0\v2011Soft)
		/// </summary>
		/// <param name="strProductName">product name</param>
		/// <param name="dl">download location</param>
		/// <returns>true or false</returns>
        private bool IsProductVersionInstalled(string strProductName, CDownloadLocation dl)
		{
            // A product counts as installed when the customer product has a sub-version for this
            // download location, and either its install folder exists or its version is not 0.
            if (Instance.SelectedProduct == null)
                return false;
            CustomerProduct cp = CustomerProduct.GetCustomerProduct(strProductName);
            if (cp == null)
                return false;
            CPSubVersion cpSubVer = cp.GetCPSubVersionFromDownLocName(dl.Name);
            if (cpSubVer == null)
                return false;
            if (!Directory.Exists(cpSubVer.InstallPath) && cpSubVer.VersionInfo.Version == 0)
                return false;
			return true;

		}//end IsProductVersionInstalled

        /// <summary>
        /// From an hashtable with prefered download locations it select a download location according
        /// with its name version and service pack
        /// </summary>
        /// <param name="htPreferedDownloadLocations">a hsahtable with the prefewred download locations</param>
        /// <returns>the prefered downloadlocation</returns>
        public CDownloadLocation SelectMajorDownLocVersion(Hashtable htPreferedDownloadLocations, softVersionType versionType)
        {
            // Among locations of the given type it keeps the highest Version, breaking ties by
            // ServicePack: (2011,1), (2012,0), (2012,2) gives (2012,2).
            if (htPreferedDownloadLocations == null || htPreferedDownloadLocations.Count == 0)
                return null;
            CDownloadLocation dlBiggest = null;
            foreach (CDownloadLocation dl in htPreferedDownloadLocations.Values)
            {
                if (dl.SoftVersionType == versionType)
                {
                    if (dlBiggest == null)
                    {
                        dlBiggest = dl;
                    }
                    else
                    {
                        // An equal Version and ServicePack keeps the location seen first, so the
                        // Hashtable enumeration order decides between exact ties.
                        if (dlBiggest.FullVersion.Version <= dl.FullVersion.Version)
                        {
                            if (dlBiggest.FullVersion.Version < dl.FullVersion.Version)
                            {
                                dlBiggest = dl;
                            }
                            else if (dlBiggest.FullVersion.ServicePack < dl.FullVersion.ServicePack)
                            {
                                if (dlBiggest.FullVersion.ServicePack < dl.FullVersion.ServicePack)
                                {
                                    dlBiggest = dl;
                                }
                            }
                        }
                    }
                }
            }
            // No location of the requested type gives null.
            if (dlBiggest == null)
                return null;
            return dlBiggest;
        }//end SelectMajorDownLocVersion

		/// <summary>
		/// It selects the Donwload location names of all download locations selected. 
		/// First it selects the "v2008Soft" for the setup
		/// Second listing the download locations names of the download locations contained
		/// in the product License
		/// </summary>
        /// <returns>hashtable with the download locations selected</returns>
        public Hashtable GetPreferedDownloadLocations(SetupOperation setupOperation, SoftwarePermission softPermission)
		{
            // Local version folders are taken first, then web site locations that are not already
            // present by name.
            Hashtable htLocalFilesDownLocations = GetLocalFilesDownloadLocations(false);
			//Remember we have the possibility that
			//there is not a Zip file in the local server with the information about
			//zips file and heir allowed modules related, and in this case we have to
			//take that information from the database
            Hashtable htPreferedDownloadLocations = new Hashtable();
			if(htLocalFilesDownLocations != null && htLocalFilesDownLocations.Count > 0)
			{
				foreach (CDownloadLocation dlLF in htLocalFilesDownLocations.Values)
				{
					if (dlLF != null)
					{
						// Install takes every location; Repair takes only versions
						// IsProductVersionInstalled accepts; any other operation adds nothing.
						if(setupOperation == SetupOperation.Install)
							htPreferedDownloadLocations.Add(dlLF.Name, dlLF);
						else if(setupOperation == SetupOperation.Repair
								&& IsProductVersionInstalled(Instance.SelectedProduct.Name, dlLF))
							htPreferedDownloadLocations.Add(dlLF.Name, dlLF);
					}
				}//end foreach
			}
			//If it is FullSetup we do not need the WebSite Downloads
			if(Instance.IsFullSetup)
				return htPreferedDownloadLocations;
			// The web site list is filtered by the software permission passed in.
			Hashtable htWebSiteDownLocations = ProductManager.Instance.GetWebSiteDownloadLocations
                                                                    (this.SelectedProduct, softPermission);
			if(htWebSiteDownLocations != null && htWebSiteDownLocations.Count > 0)
			{
                foreach (CDownloadLocation dlWS in htWebSiteDownLocations.Values)
				{
					// On a name clash the local-files location stays and the web one is skipped.
					if(dlWS != null && !htPreferedDownloadLocations.ContainsKey(dlWS.Name))
					{
						if(setupOperation == SetupOperation.Install)
							htPreferedDownloadLocations.Add(dlWS.Name, dlWS);
						else if(setupOperation == SetupOperation.Repair
								&& IsProductVersionInstalled(Instance.SelectedProduct.Name, dlWS))
							htPreferedDownloadLocations.Add(dlWS.Name, dlWS);
					}
				}//end foreach
			}//end if
			return htPreferedDownloadLocations;
		}//end GetPreferedDownloadLocations

        /// <summary>
        /// It selects the Donwload location names of all download locations selected. 
        /// First it selects the licensed for current product selected foing down by versions low to high
        /// Second listing the download locations names of the download locations contained in 
        /// the product License
        /// </summary>
        /// <param name="bCheckIfFingerprintExists">Indicates if the setup will verify if th fingerprint is placed</param>
        /// <returns>hashtable with the download locations selected</returns>
        public Hashtable GetPreferedDownloadLocations(SetupOperation setupOperation, bool bCheckIfFingerprintExists)
        {
            // With the check requested and no fingerprint file, the result is an empty table and
            // no permission lookup happens.
            Hashtable htRet = new Hashtable();
            if (bCheckIfFingerprintExists && !File.Exists(this.Fingerprint))
                return htRet;
            // The permission comes from the selected product and the current LicenseId, so a
            // license id must be known first.
            SoftwarePermission softPermission = ProductManager.Instance.GetSoftwarePermissionByProductAndLicenseId(this.SelectedProduct, this.LicenseId);
            htRet = this.GetPreferedDownloadLocations(setupOperation, softPermission);
            return htRet;
        }//end GetPreferedDownloadLocations

		/// <summary>
		/// It selects the Donwload location names of all download locations selected.
		/// First it selects the licensed for current product selected foing down by versions low to high
		/// Second listing the download locations names of the download locations contained in 
		/// the product License
		/// </summary>
        /// <returns>hashtable with the download locations selected</returns>
        private Hashtable GetLocalFilesDownloadLocations(bool bCheckIfFingerprintExists)
		{
			// The fingerprint check is optional; GetPreferedDownloadLocations calls this without
			// it.
			Hashtable htRet = new Hashtable();
			if(bCheckIfFingerprintExists)
			{
				//First validate that the license is already in the product install path
				if(!File.Exists(Instance.Fingerprint)) 
					return htRet;
			}
			string strProdFilesDirPath = "";
            // A missing product files folder gives an empty table before any scan.
            if (Instance.GetProductFilesDirectory(ref strProdFilesDirPath) == null)
				return htRet;
			if(Instance.SelectedProduct == null)
				return htRet;
			//We have the possibility that
			//there is not a Zip file in the local server with the information about
			//zips file and heir allowed modules related, and in this case we have to
			//take that information from the database
            htRet = Instance.GetDownloadLocationsFromProductDirectory
                                (Instance.SelectedProduct.Name,
								 Instance.GetProductFilesDirectory(ref strProdFilesDirPath).FullName);
			return htRet;
		}//end GetLocalFilesDownloadLocations

		/// <summary>
		/// It reads the names of the folders allocated in the directory Setup\Lang
		/// It returns the culture infos that have the a valid name
		/// </summary>
		/// <returns></returns>
		public List<CultureInfo> GetSupportedCultureInfos(ref CultureInfo ciDefault, ref string strReturnMsg)
		{
			// The default culture is listed first, followed by every Setup\Lang subfolder whose
			// name is a culture with a different two-letter language.
			strReturnMsg = "";
			List<CultureInfo> lstSupCulturesRet = new List<CultureInfo>();
			string strSetupLangDir = this.SetupLangDirectoryPath;
			if(!Directory.Exists(strSetupLangDir))
			{
				strReturnMsg = String.Format(Translator.TM("|There is not the '{0}' Lang Directory.|"), strSetupLangDir);
				return lstSupCulturesRet;
			}
			if(this.DefaultCultureInfo != null)
			{
				// The default is listed as soon as Setup\Lang exists, even if the folder has no
				// language subfolders.
				lstSupCulturesRet.Add(this.DefaultCultureInfo);
				ciDefault = this.DefaultCultureInfo;
			}
            DirectoryInfo diLang = new DirectoryInfo(strSetupLangDir);
            DirectoryInfo[] diasLang = diLang.GetDirectories();
            if(diasLang == null || diasLang.Count() == 0)
			{
				strReturnMsg = Translator.TM("|There is not any Language Directory.|");
				return lstSupCulturesRet;
			}
			foreach(DirectoryInfo di in diasLang)
			{
				if(di != null && di.Exists)
				{
					CultureInfo ciLangDir = null;
					try
					{
						// Names that GetCultureInfo rejects throw and are skipped.
						ciLangDir = CultureInfo.GetCultureInfo(di.Name);
					}
					catch(Exception)
					{
						continue;
					}
					if(ciLangDir != null)
					{
						// A culture whose two-letter language equals the default's is skipped,
						// e.g. en-US when the default is en.
						if(this.DefaultCultureInfo != null 
							&& this.DefaultCultureInfo.TwoLetterISOLanguageName == ciLangDir.TwoLetterISOLanguageName)
							continue;
						if(!lstSupCulturesRet.Contains(ciLangDir))
							lstSupCulturesRet.Add(ciLangDir);
					}
				}
			}//end foreach
			return lstSupCulturesRet;
		}//end GetSupportedCultureInfos

		/// <summary>
		/// It gets the name of the commands from the xml file galvatecCmds.xml
		/// placed in the CustomizedSetupDlls directory
		/// </summary>
		/// <param name="strGalvatecCommandsXmlFilePath">path to the commands xml file</param>
		/// <returns>a list with the commands</returns>
		public List<string> GetCommandsFromXml(string strGalvatecCommandsXmlFilePath)
		{
			// A missing file gives an empty list; a malformed file makes XmlDocument.Load throw to
			// the caller.
			List<string> lstCmdsRet = new List<string>();
			if(!File.Exists(strGalvatecCommandsXmlFilePath)) 
				return lstCmdsRet;
			XmlDocument xml = new XmlDocument(); 
			xml.Load(strGalvatecCommandsXmlFilePath); 
			if(!xml.HasChildNodes) 
				return lstCmdsRet;
			// Exactly one commands element is required; none or several give an empty list.
			XmlNodeList commands = xml.GetElementsByTagName("commands");
			if(commands == null || commands.Count != 1) 
				return lstCmdsRet;
			XmlNode nodeCurCommands = commands[0]; 
			if(!nodeCurCommands.HasChildNodes)
				return lstCmdsRet;
			foreach(XmlNode nodeCommand in nodeCurCommands.ChildNodes)
			{
				// Collects the distinct name attributes of its children in order: name="A",
				// name="A", name="B" gives [A, B].
				if(nodeCommand != null
					&& nodeCommand.Attributes != null
					&& nodeCommand.Attributes.Count > 0
					&& nodeCommand.Attributes["name"] != null
					&& nodeCommand.Attributes["name"].Value != null
					&& !lstCmdsRet.Contains(nodeCommand.Attributes["name"].Value)
					)
					lstCmdsRet.Add(nodeCommand.Attributes["name"].Value);
			}//end foreach
			return lstCmdsRet;
		}//end GetCommandsFromXml

        /// <summary>
        /// It creates a SqLiteInfo object for the current product selected
        /// </summary>
        /// <returns>the SqLiteInfo object or null</returns>
        private SqLiteInfo GetSqLiteInfo()
        {
            // Both the x86 and x64 folders must exist, or the result is null.
            if (!Directory.Exists(this.SetupSQLiteX86DirectoryPath))
                return null;
            if (!Directory.Exists(this.SetupSQLiteX64DirectoryPath))
                return null;
            return new SqLiteInfo(SetupSQLiteX86DirectoryPath, SetupSQLiteX64DirectoryPath);
        }//end GetSqLiteInfo

        /// <summary>
        /// It creates a SqLiteDBInfo object for the current product selected
        /// </summary>
        /// <returns>SqLiteDBInfo object or null</returns>
        private SqLiteDBInfo GetSqLiteDBInfo()
        {
            // Null when the database file is missing from Setup\Util.
            if (!File.Exists(this.GalvatecUserFPSQLiteDBFilePath))
                return null;
            return new SqLiteDBInfo(this.GalvatecUserFPSQLiteDBFilePath);
        }//end GetSqLiteDBInfo

        /// <summary>
        /// It creates a SqLiteDBManager for a hsbsys.s3db
        /// </summary>
        /// <param name="strReturnMsg">reference to a return msg with error information</param>
        /// <returns>SqLiteDBManager or null</returns>
        public SqLiteDBManager GetSqLiteDBManager(ref string strReturnMsg)
        {
            // Null with a message when the database file is missing; otherwise a new manager on
            // every call.
            strReturnMsg = "";
            SqLiteDBInfo sqLiteDBInfo = this.GetSqLiteDBInfo();
            if (sqLiteDBInfo == null)
            {
                strReturnMsg = Translator.TM("|The SqlLiteDBInfo not be gotten|");
                return null;
            }
            return new SqLiteDBManager(sqLiteDBInfo);
        }//end GetSqLiteDBManager

        /// <summary>
        /// It gets the path of the company folder from the Registry
        /// </summary>
        /// <param name="strProductFolderName">the product folder name in the registry. Ej. garviNix or ITWBCGCAD</param>
        /// <returns>the Registry value</returns>
        private string GetCompanyDirPathForProductFromRegistry(string strProductFolderName, ref string strReturnMsg)
        {
            // Reads HKEY_CURRENT_USER\<LordaLioRegPath>\<name>, value GalvatecCompanyRegEntryName;
            // a missing key or an empty value gives an empty string with a message.
            strReturnMsg = "";
            if(String.IsNullOrEmpty(strProductFolderName))
            {
                strReturnMsg = Translator.TM("|The 'Product Folder Name' in the Registry to check the Company Directory Path is Unknown.|");
                return "";
            }
            string strCompKeyName = this.LordaLioRegPath + "\\" + strProductFolderName;
            RegistryKey regKeyCompDir = null;
            try
            {
                // OpenSubKey with no write flag opens the key read-only.
                regKeyCompDir = Registry.CurrentUser.OpenSubKey(strCompKeyName);
                if (regKeyCompDir == null)
                {
                    strReturnMsg = String.Format(Translator.TM("|The '{0}' Registry Key Path does not exist.|"), strCompKeyName);
                    return "";
                }
                string strCompanyDirPath = regKeyCompDir.GetValue(Instance.GalvatecCompanyRegEntryName, "") as string;
                if (strCompanyDirPath.Trim().Length == 0)
                {
                    strReturnMsg = String.Format(Translator.TM("|The Company Directory Path is empty.|"), strCompKeyName);
                    return "";
                }
                return strCompanyDirPath;
            }
            catch (Exception ex)
            {
                strReturnMsg = Utilities.GetExceptionMsg(ex);
                return "";
            }
        }//end GetCompanyDirPathForProductFromRegistry

        /// <summary>
        /// It gets the path of the company folder from the Registry
        /// </summary>
        /// <param name="pr">the product to get the the associated GalvatecRegName for the HKeyUser</param>
        /// <returns>the Registry value</returns>
        private string GetCompanyDirPathForProductFromRegistry(Product pr, ref string strReturnMsg)
        {
            // A null product gives a message instead of a registry lookup.
            if (pr == null)
            {
                strReturnMsg = Translator.TM("|The Product for what the Company Directory Path must be reviewed is Unknown.|");
                return "";
            }
            return this.GetCompanyDirPathForProductFromRegistry(pr.Name, ref strReturnMsg);
        }//end GetCompanyDirPath

        /// <summary>
        /// It gets the path of the company folder from the Registry
        /// If the location for the product exist for that location it will return that directory
        /// else if ihsbcad is installed it will return its directory else
        /// it will check the garviNix directory
        /// </summary>
        /// <returns>the Registry value</returns>
        public string GetDefaultCompanyPath(Product pr)
        {
            // Order: the product's own registry key, then the GarviNixKeyName key, then a folder
            // named CYNEZACompanyDirDisplayName at the root of the system drive.
            string strReturnMsg = "";
            string strCompanyDirPath = "";
            if (pr != null)
            {
                strCompanyDirPath = this.GetCompanyDirPathForProductFromRegistry(pr, ref strReturnMsg);
                if (!String.IsNullOrEmpty(strCompanyDirPath))
                {
                    return strCompanyDirPath;
                }
            }

            strCompanyDirPath = this.GetCompanyDirPathForProductFromRegistry(GalvatecIO.GarviNixKeyName, ref strReturnMsg);
            if (!String.IsNullOrEmpty(strCompanyDirPath))
            {
                return strCompanyDirPath;
            }
            // Example: when Environment.SystemDirectory is C:\Windows\system32, the root is C:\
            // and the result is C:\CYNEZA Company Folder; the folder is not created.
            string strDefLocation = Path.GetPathRoot(Environment.SystemDirectory);
            if (!Directory.Exists(strDefLocation))
            {
                return "";
            }
            strCompanyDirPath = strDefLocation + Instance.CYNEZACompanyDirDisplayName;
            return strCompanyDirPath;
        }//end GetDefaultCompanyPath

        /// <summary>
        /// It gets the path of the OldTalneNexBasicData zip file in the server installation files directory
        /// </summary>
        /// <returns>the path of the zip file or string.Empty</returns>
        public string GetOldTalneNexBasicDataZipFilePath()
        {
            // Setup\Files\<TalneNexProductName>\<OldTalneNexBasicDataZipFileName>; the file's
            // existence is not checked.
            string strSetupDir = this.GetSetupDirectoryPath();
            if (String.IsNullOrEmpty(strSetupDir))
                return "";
            return strSetupDir + "\\" + this.FilesFolderName + "\\" + ProductManager.Instance.TalneNexProductName + "\\" + ProductManager.Instance.OldTalneNexBasicDataZipFileName;
        }//end GetOldTalneNexBasicDataZipFilePath

        /// <summary>
        /// It validates if in the current product selected to install there is an fingerprint
        /// placed with the bmp, .s3d, .hsf or .user
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsThereAnyFingerPrintInCurrentProductInstallPath()
        {
            // Uses ProductInstallPath, and FpDllLink decides which file in it counts as a
            // fingerprint.
            if (!Directory.Exists(this.ProductInstallPath))
            {
                return false;
            }

            DirectoryInfo diInstPath = new DirectoryInfo(ProductInstallPath);
            string strMsgFromLib = "";
            FileInfo fiFing = FpDllLink.GetFingerPrintFile(diInstPath, ref strMsgFromLib);
            if (fiFing == null || !fiFing.Exists)
            {
                return false;
            }

            return true;
        }//end IsThereAnyFingerPrintInCurrentProductInstallPath
                
        /// <summary>
        /// It creates the path of the LicenseRegistration xml file records and drops the 'galvatec' from the
        /// registration file. It looks in the system directory
        /// </summary>
        /// <returns>the path to the file to read galvatec license information or an empty string</returns>
        public string GetLicenseRegistrationXmlFilePath()
        {
            // Setup\SystemSetup\<LicenseRegistration.LicenseRegistrationXmlFileName>; the file's
            // existence is not checked.
            string strSetupSystemDir = Instance.GetSystemSetupDirPath();
            if (String.IsNullOrEmpty(strSetupSystemDir))
                return "";
            return strSetupSystemDir + "\\" + LicenseRegistration.LicenseRegistrationXmlFileName;
        }//end GetLicenseRegistrationXmlFilePath

        /// <summary>
        /// Clears a user Registry Software part
        /// </summary>
        /// <returns></returns>
        public bool ClearLicensingSettings()
        {
            // The parent key is opened writable because DeleteSubKeyTree needs write access; a
            // missing parent key counts as already cleared.
            RegistryKey regKeyCU = Registry.CurrentUser.OpenSubKey("Software\\garvinix", true);
            if (regKeyCU == null)
                return true;
            try
            {
                // Removes Licensing together with all its subkeys; any exception from the deletion
                // returns false.
                regKeyCU.DeleteSubKeyTree("Licensing");
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }//end ClearLicensingSettings

        /// <summary>
        /// It evaluates if there is allowed modules associated to the License Registration validation code indicated
        /// </summary>
        /// <param name="strReturnMsg"></param>
        /// <returns></returns>
        public bool IsModulesInformationFromLicenseRegistrationValid(LicenseRegistration licReg, ref string strReturnMsg)
        {
            // A null registration fails at once; otherwise the outcome comes from reading the
            // modules for its BaseCode, which also replaces AllowedModules.
            strReturnMsg = "";
            if(licReg == null)
            {
                strReturnMsg = Translator.TM("|There is no License Registration Information To Show Products Allowed To any Setup Operation.|");
                return false;
            }
            if (String.IsNullOrEmpty(licReg.BaseCode))
            {
                strReturnMsg = Translator.TM("|There is no 'Activation Code' Information To Show Products Allowed To any Setup Operation.|");
            }
            // ReadRegisteredModulesFromBaseCode needs an internet connection and returns false
            // when offline.
            if (!Instance.ReadRegisteredModulesFromBaseCode(licReg.BaseCode))
            {
                strReturnMsg = String.Format(Translator.TM("|The allowed modules could not be read using the '{0}' Activation Code associated.|"), licReg.BaseCode);
                return false;
            }
            return true;
        }//end IsModulesInformationFromLicenseRegistrationValid

        /// <summary>
        /// It gets the licenseId from the hsbsys.s3db associated to that Activation Code or -1 if the activation code is not stored in the
        /// database
        /// </summary>
        /// <param name="licReg"></param>
        public void SetLicenseIdByLicenseRegistration(LicenseRegistration licReg)
        {
            // Offline, with no BaseCode, or with a looked-up id below 1, it leaves LicenseId
            // unchanged. A fingerprint accepted later still overwrites the id.
            if (licReg == null || String.IsNullOrEmpty(licReg.BaseCode))
                return;
            if (!InternetConnectedState.IsConnected(true, false))
            {
                return;
            }
            int iLicenseId = LicenseRegistrationManager.Instance.GetLicenseIdByBaseCode(licReg.BaseCode);
            if (iLicenseId < 1)
                return;
            this.LicenseId = iLicenseId;
        }//end SetLicenseIdByLicenseRegistration
	}//end class
}//end namespace
