/*
 * Static helpers that read and write settings in the Windows registry and the file system for a
 * family of products stored under Software\GALVATEC-Soft in the current-user hive. They also cover
 * Windows uninstall entries, Acad installation data, proxy settings and shell folder paths. Most
 * getters open one key, read one value, and return an empty string, zero or false when the key or
 * value is missing; they show a translated warning only when bSilent is false. Most string writers
 * go through SetKeyValue, which creates the key path before writing, so readers and writers must
 * build the same LordaLioRegPath\product\child paths. FixLordaLioSettings runs an ordered
 * migration from the old Updater\vNN keys into per-product keys, while local-machine key creation
 * and deletion are handed to an external executable by RunRegistryOperation.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Globalization;
using System.Security.Principal;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using zenraVio.Applications;
using zenraVio.Licensing;
using zenraVio.Diagnostics;
using zenraVio.galvatecRegistry;
using zenraVio.Setup;
using zenraVio.Hardware;
using OSPlatform = zenraVio.Hardware.OSPlatform;

namespace zenraVio
{
	/// <summary>
	/// Summary description for GalvatecIO.
	/// </summary>
	public class GalvatecIO
	{
		/// <summary>
		/// Win32 shell call that writes the folder chosen by the CSIDL number into sbPath; the
		/// caller supplies the buffer, and bCreate false means a missing folder is not created.
		/// </summary>
		[DllImport("shell32.dll")]
		private static extern bool SHGetSpecialFolderPath(IntPtr intPtrOwner, [Out] System.Text.StringBuilder sbPath, int iFolderNumber, bool bCreate);
		/// <summary>
		/// Private, and read only by CommonStartUpDirPath.
		/// </summary>
		private const int	CSIDL_COMMON_STARTUP = 0x0018; // All Users Startup.

        // Con uninstall DisplayName
        private static string m_strWindowsCurrentVersionUninstallRegPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private static string m_strCommentsRegValueName					= "Comments";
        private static string m_strDisplayIconRegValueName				= "DisplayIcon";
        private static string m_strDisplayNameRegValueName				= "DisplayName";
        private static string m_strDisplayVersionRegValueName			= "DisplayVersion";
        private static string m_strEstimatedSizeRegValueName			= "EstimatedSize";
        private static string m_strHelpLinkRegValueName					= "HelpLink";
        private static string m_strInstallDateRegValueName				= "InstallDate";
        private static string m_strInstallLocationRegValueName			= "InstallLocation";
        private static string m_strInstallSourceRegValueName			= "InstallSource";
        private static string m_strNoModifyRegValueName					= "NoModify";
        private static string m_strNoRepairRegValueName					= "NoRepair";
        private static string m_strPublisherRegValueName				= "Publisher";
        private static string m_strRegCompanyRegValueName				= "RegCompany";
        private static string m_strRegOwnerRegValueName					= "RegOwner";
        private static string m_strUninstallStringDateRegValueName		= "UninstallString";
        private static string m_strURLInfoAboutRegValueName				= "URLInfoAbout";
        private static string m_strVersionMajorRegValueName				= "VersionMajor";

        /// <summary>
        /// Name of the temp subfolder in which RunRegistryOperation writes its serialized operation
        /// files.
        /// </summary>
        private static string m_RegistryDirName							= "Registry";
        /// <summary>
        /// Holds the same path as m_strWindowsCurrentVersionUninstallRegPath. The MSI lookups and
        /// the Programs and Features registration use this field, while
        /// SetProductVersionInWinCurrVerUninstallOfRegistry uses the other one, so both must keep
        /// equal text for writers and readers to reach the same key.
        /// </summary>
        private static string m_strProductUninstallRegKeyPath			= @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        /// <summary>
        /// Subkey name that Delete_HSBBEAM_KeysBelowCurrentUser searches for at any depth below
        /// AutodeskRegPath.
        /// </summary>
        private static string m_strHSBBEAM_RegKeyName					= "GALVATEC-BEAM";

        /// <summary>
        /// Compared upper-cased as a prefix of the product name to decide whether the connector
        /// DLL's version may replace the stored version.
        /// </summary>
        private static string m_strGarvinix								= "garvinix";

        /// <summary>
        /// Subfolder of an installation that holds the DLLs listed by GetNetACDllsInfo and the
        /// cysaRelConnector DLL.
        /// </summary>
        private static string m_strNetACDirName							= "NetAC";

        private static string m_strCysaRelConnectorDllFileName		= "cysaRelConnector.dll";

        /// <summary>
        /// Acad profile names that do not contain this text (compared upper-cased) are left out of
        /// the product's profile list.
        /// </summary>
        private static string m_strAutocad								= "Autocad";
        private static string m_strGlobalName							= "Global";
        private static string m_strImperialName							= "Imperial";
        private static string m_strMetricName							= "Metric";

        /// <summary>
        /// Value name under an Acad profile key; when it holds "1" (compared ignoring case) that
        /// profile is excluded from the list.
        /// </summary>
        private static string m_strIsPureAcadProfileKeyName				= "IsPureAcadProfile";

        /// <summary>
        /// Returns the all-users Startup folder, or an empty string when the shell call throws. The
        /// boolean result of the call is ignored, so a lookup that fails without throwing returns
        /// the buffer as it stands; the buffer starts empty.
        /// </summary>
        public static string CommonStartUpDirPath
		{
			get
			{
				// A capacity of 260 matches MAX_PATH, the buffer size the shell function expects
				// for a path.
				System.Text.StringBuilder sbPath = new System.Text.StringBuilder(260);
				try
				{
					SHGetSpecialFolderPath(IntPtr.Zero, sbPath, GalvatecIO.CSIDL_COMMON_STARTUP, false);

					if(sbPath==null)
						return "";

					return sbPath.ToString();
				}
				catch(Exception e)
				{
					// The formatted message is discarded; the exception goes no further than this
					// point and the caller only sees an empty path.
					Utilities.GetExceptionMsg(e);
					return "";
				}
			}
		}

		/// <summary>
		/// Builds CommonApplicationData\LordaLio\Company and creates the folder on first access, so
		/// every read may touch the disk. CreateDirectory also creates missing parent folders and
		/// throws when access is denied; that exception is not caught here.
		/// </summary>
		public static string GetDefaultPath
		{
			get
			{
				string strDefaultCompanyPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\LordaLio\Company";

				if(!Directory.Exists(strDefaultCompanyPath))
					Directory.CreateDirectory(strDefaultCompanyPath);

				return strDefaultCompanyPath;
			}
		}

		/// <summary>
		/// Reads GALVATEC-INSTALL-PATH from the GARVINIX key below LordaLioRegPath. GarviNixRegKey
		/// creates that key when it is absent, so the first branch is reached only when creation
		/// returns null, and a fresh key lands in the second branch. Both failures return an empty
		/// string and warn only when bSilent is false.
		/// </summary>
		public static string GetGalvatecInstalationPath(bool bSilent)
		{
			RegistryKey rkGarviNixKey = GarviNixRegKey;
			string strReturnMsg = "";
			if(rkGarviNixKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The GALVATEC-INSTALL-PATH key could not be read from|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			
			object objInstallationPath = rkGarviNixKey.GetValue("GALVATEC-INSTALL-PATH");
			if(objInstallationPath == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The GALVATEC-INSTALL-PATH key could not be read from|: ") + rkGarviNixKey.Name;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			
			// A direct cast: a value stored with a non-string kind, such as a DWORD, throws
			// InvalidCastException here instead of returning an empty string.
			return (string)objInstallationPath;
		}
		
		/// <summary>
		/// Uses the silent lookup. When no install path is recorded the result is just "\NetAC", a
		/// path at the root of the current drive.
		/// </summary>
		public static string GetNetACDllsPath
		{
			get
			{
				return GetGalvatecInstalationPath(true) + @"\"+m_strNetACDirName;
			}
		}

		/// <summary>
		/// Maps each DLL file name in the NetAC folder to a text record of file version, creation
		/// date and last-write date, with the dates in the current culture's short date pattern
		/// ({0:d}). Any exception, including a missing folder, stops the scan and returns the
		/// entries added so far; an empty table means nothing could be read.
		/// </summary>
		public static Hashtable GetNetACDllsInfo
		{
			get
			{
				Hashtable htDllsInfo = new Hashtable();
				try
				{
					DirectoryInfo diNetACDir = new DirectoryInfo(GetNetACDllsPath);
				
					FileInfo[] fisDlls = diNetACDir.GetFiles("*.dll");
					foreach(FileInfo fiDll in fisDlls)
					{
						FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(fiDll.FullName);
						
						string strDllName = fiDll.Name;
						// Splitting this value on ';' gives an empty first field, then the
						// version, the creation date and the last-write date.
						string strExternalInfo = ";" + myFileVersionInfo.FileVersion + ";" + string.Format("{0:d}", fiDll.CreationTime) + ";" + string.Format("{0:d}", fiDll.LastWriteTime);
						if(!htDllsInfo.ContainsKey(strDllName))
						{
							htDllsInfo.Add(strDllName, strExternalInfo);
						}
					}
				}
				catch(Exception)
				{
				}
				return htDllsInfo;
			}
		}

		/// <summary>
		/// Keys each entry by the Assembly object itself rather than by its name, and takes the
		/// value text from getAssemblyInfo. The table reflects only the assemblies loaded at the
		/// moment of the call.
		/// </summary>
		public static Hashtable GetAppDomainAssemblies
		{
			get
			{
				Hashtable htAppDomainInfo = new Hashtable();

				System.Reflection.Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
				foreach (System.Reflection.Assembly assembly in assemblies)
				{
					string strExternalInfo = getAssemblyInfo(assembly);
					htAppDomainInfo.Add(assembly,strExternalInfo);
				}

				return htAppDomainInfo;
			}
		}

		/// <summary>
		/// Returns ";version;created;modified" for the assembly's file. An assembly with no file
		/// location makes Location or the FileInfo constructor throw, and the catch then returns
		/// ";version;(no location)".
		/// </summary>
		private static string getAssemblyInfo(System.Reflection.Assembly assmbly)
		{
			try
			{
				if(assmbly==null)
					return "";

				FileInfo info = new FileInfo(assmbly.Location);
				return ";" + assmbly.GetName().Version.ToString() + ";" + string.Format("{0:d}", info.CreationTime) + ";" + string.Format("{0:d}", info.LastWriteTime);

			}
			catch(Exception)
			{
				// The fallback calls GetName again, so it relies on the first failure having come
				// from the file lookup and not from GetName itself.
				return ";" + assmbly.GetName().Version.ToString() + ";(no location)";
			}
		}

		/// <summary>
		/// Reads the Version value of the DirectX key from the local-machine hive, opened
		/// read-only. It is returned via ToString, so a non-string value still yields text; a
		/// missing key or value gives an empty string and an optional warning.
		/// </summary>
		public static string GetDirectXVersion(bool bSilent)
		{
			RegistryKey rkGarviNixKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\DirectX");
			string strReturnMsg = "";
			if(rkGarviNixKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The Version key could not be updated|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			
			object objVersionObject = rkGarviNixKey.GetValue("Version");
			if(objVersionObject == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The Version key could not be updated in|: ") + rkGarviNixKey.Name;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			
			return objVersionObject.ToString();
		}
		
		/// <summary>
		/// Relative key paths and value names shared across this class. Readers and writers build
		/// their paths from these, so changing one moves every value stored through it.
		/// </summary>
		public static string AutodeskRegPath			{ get {return @"Software\Autodesk";} }
		public static string LordaLioRegPath				{ get {return "Software\\GALVATEC-Soft";} }
		public static string TempLordaLioProductDirName	{ get {return "lordaLio";} }

        public static string AttachLicenseToHardwareRequirementRegistryEntryName   { get { return "AttachLicenseToHardwareRequirement"; } }

        public static string GarvinixLicenseRegistratorRegPath						{ get { return "Software\\garvinix\\garvinixLicenseRegistrator";} }


        public static string ProductVersionKeyName						{ get {return "GALVATEC-VERSION";} }
		public static string GalvatecInstallationPathKeyName					{ get {return "GALVATEC-INSTALL-PATH";} }
		public static string GalvatecDevelopmentPathKeyName					{ get {return "GALVATEC-DEVELOPMENT-PATH";} }
		public static string GalvatecLangName								{ get {return "GALVATEC-LANG";} }
		public static string GalvatecOutputPath								{ get {return "GALVATEC-OUTPUT-PATH";} }
		public static string GalvatecCompanyPathKeyName						{ get {return "GALVATEC-COMPANY";} }


		public static string PreferencesKeyName							{ get {return "Preferences";} }
		public static string ModulesKeyName								{ get {return "Modules";} }
		
		public static string GarviNixKeyName								{ get {return "GALVATEC-CAD";} }
		/// <summary>
		/// Delegates to the CDownloadLocationManager singleton, so the name can vary at run time,
		/// unlike the literal names around it.
		/// </summary>
		public static string RequirementKeyName							{ get {return CDownloadLocationManager.Instance.RequirementDirectoryName;} }
		
		public static string CustomerFiles								{ get {return "Customer Files";} }
		
		public static string TalneNexProductName						{ get {return "talneNex";} }
		
		#region Customer Product Registry Control

		/// <summary>
		/// Stores a customer zip file's date under LordaLioRegPath\&lt;product&gt;\Customer Files,
		/// where GetDateForCustomerFile reads it back. strValue is parsed by DateManager and
		/// formatted again, so the stored text is always in DateManager's own format, whatever form
		/// strValue had.
		/// </summary>
		public static bool SetCustomerZipFileDateForProduct(string strProductName, string strZipFile, string strValue, bool bSilent)
		{
			string strSubPath = LordaLioRegPath + @"\" + strProductName + @"\" + CustomerFiles;
			Registry.CurrentUser.CreateSubKey(strSubPath);
			DateTime newDT = DateManager.GetDateFromString(strValue, false);
			return SetKeyValue(strSubPath, strZipFile, DateManager.GetStringFromDate(newDT), bSilent);
		}

        /// <summary>
        /// Creates the key once to check that it can be created, then SetKeyValue opens it again
        /// and writes the string. A null from this first CreateSubKey returns false with no
        /// message, even when bSilent is false.
        /// </summary>
        public static bool SetStringValueForCurrentUserRegKey(string strRegKeyPath, string strStringName, string strStringValue, bool bSilent)
        {
            RegistryKey regKey = Registry.CurrentUser.CreateSubKey(strRegKeyPath);
            if (regKey == null)
                return false;

            return SetKeyValue(strRegKeyPath, strStringName, strStringValue, bSilent);
        }

        /// <summary>
        /// Writes iDWordValue as a DWORD under strRegKeyPath in the current-user hive and creates
        /// the key if needed. It returns false when the key cannot be created or the write throws,
        /// and shows a translated warning unless bSilent is true.
        /// </summary>
        public static bool SetDWordValueForCurrentUserRegKey(string strRegKeyPath, string strDWordName, int iDWordValue, bool bSilent)
        {
            RegistryKey rkBKey = Registry.CurrentUser.CreateSubKey(strRegKeyPath);
            string strReturnMsg = "";
            if (rkBKey == null)
            {
                if (!bSilent)
                {
                    strReturnMsg = Translator.TM("|The| ") + strDWordName + Translator.TM(" |key could not be updated|");
                    MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
                }
                return false;
            }
            
            try
            {
                rkBKey.SetValue(strDWordName, iDWordValue, RegistryValueKind.DWord);
            }
            catch (Exception e)
            {
                if (!bSilent)
                {
                    strReturnMsg = strDWordName + Translator.TM(" |key could not be updated in|: ") + rkBKey.Name + Translator.TM(" |because|:\n\n") + e.Message;
                    MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes under &lt;product&gt;\Modules\&lt;module&gt;, the layout that GetModules and
        /// GetDateForZipModule read. The value name is the zip file name and the data is the
        /// normalized date string.
        /// </summary>
        public static bool SetZipFileDateForProductModule(string strProductName, string strModule, string strZipFile, string strValue, bool bSilent)
		{
			string strSubPath = LordaLioRegPath + @"\" + strProductName + @"\" + ModulesKeyName + @"\" + strModule;
			Registry.CurrentUser.CreateSubKey(strSubPath);
			DateTime newDT = DateManager.GetDateFromString(strValue, false);
			return SetKeyValue(strSubPath, strZipFile, DateManager.GetStringFromDate(newDT), bSilent);
		}

		/// <summary>
		/// set garvinix version + build
		/// </summary>
		/// <param name="strProductName"></param>
		/// <param name="productVersion"></param>
		/// <param name="bSilent"></param>
		/// <returns></returns>
		public static bool SetProductVersion(string strProductName, ProductVersion productVersion, bool bSilent)
		{
			// The version is stored as dotted text, for example Version 21, ServicePack 2, Build
			// 105 become "21.2.105". GetProductVersion splits this exact form back into three
			// integers.
			string strRegPath = LordaLioRegPath + @"\" + strProductName;
			Registry.CurrentUser.CreateSubKey(strRegPath);
			string strValue = productVersion.Version.ToString() + "." + productVersion.ServicePack.ToString() + "." + productVersion.Build.ToString();
			return SetKeyValue(strRegPath, ProductVersionKeyName, strValue, bSilent);
		}

		/// <summary>
		/// get installation path of garvinix from the Registry
		/// </summary>
		/// <returns></returns>
		public static string GetProductInstallationPath(string strProductName)
		{
			// The key is opened read-only and never created, so an absent product key gives an
			// empty string. GetCustomerProductsInstalled relies on that empty result to skip a
			// subkey.
			string strValueProductPath = LordaLioRegPath + @"\" + strProductName;
			RegistryKey rkProductKey = Registry.CurrentUser.OpenSubKey(strValueProductPath);
			
			if(rkProductKey == null)
				return "";

			object objGarviNixInstallationPath = rkProductKey.GetValue(GalvatecInstallationPathKeyName);

			if(objGarviNixInstallationPath == null)
				return "";
			
			return (string)objGarviNixInstallationPath;
		}

		/// <summary>
		/// Same read-only lookup as GetProductInstallationPath, but for the GALVATEC-LANG value; an
		/// empty result means there is no product key or no value.
		/// </summary>
		public static string GetProductLang(string strProductName)
		{
			string strValuePath = LordaLioRegPath + @"\" + strProductName;
			RegistryKey rkProductKey = Registry.CurrentUser.OpenSubKey(strValuePath);
			
			if(rkProductKey == null)
				return "";

			object objProductLang = rkProductKey.GetValue(GalvatecLangName);

			if(objProductLang == null)
				return "";
			
			return (string)objProductLang;
		}


		public static ProductVersion GetProductVersion(string strProductName)
		{
			string strProductPathKey = LordaLioRegPath + @"\" + strProductName;

			RegistryKey rkProductKey = Registry.CurrentUser.OpenSubKey(strProductPathKey);
			ProductVersion pv = new ProductVersion();
            if (rkProductKey == null)
            {
                return pv;
            }

			object objInstalledProductVersion = rkProductKey.GetValue(ProductVersionKeyName);
			
			if(objInstalledProductVersion == null)
            {
                return pv;
            }
			
			string[] arrVersionInfo = ((string)objInstalledProductVersion).Split('.');
			
			if(arrVersionInfo == null || arrVersionInfo.Length < 3)
            {
                return pv;
            }
			try
			{
				pv.Version = Convert.ToInt32(arrVersionInfo[0]);
				pv.ServicePack = Convert.ToInt32(arrVersionInfo[1]);
				pv.Build = Convert.ToInt32(arrVersionInfo[2]);
			}
			catch(Exception)
			{
				pv.Version = 0;
				pv.ServicePack = 0;
				pv.Build = 0;
			}
			
			return pv;
		}
		
		/// <summary>
		/// Builds a table keyed by module name from the subkeys of &lt;product&gt;\Modules. Each
		/// Module holds a table of ZipFile objects keyed by value name, one for each stored date.
		/// Null values and empty strings are skipped, and a missing Modules key gives an empty
		/// table, never null.
		/// </summary>
		public static Hashtable GetModules(string strProductName)
		{
			string strRegPath = LordaLioRegPath + @"\" + strProductName +@"\" + ModulesKeyName;
			RegistryKey rkModulesKey = Registry.CurrentUser.OpenSubKey(strRegPath);
			Hashtable htCustomerModules = new Hashtable();
			if(rkModulesKey == null)
				return htCustomerModules;
			
			string[] arrModuleNames = rkModulesKey.GetSubKeyNames();
			
			if(arrModuleNames == null)
				return htCustomerModules;

			foreach(string strCustomerModuleName in arrModuleNames)
			{
				strRegPath = LordaLioRegPath + @"\" + strProductName + @"\" + ModulesKeyName + @"\" + strCustomerModuleName;
				// The handle is opened again by full path, and rkModulesKey is reused for each
				// child, so the parent handle is not used after the subkey names have been read.
				rkModulesKey = Registry.CurrentUser.OpenSubKey(strRegPath);
				
				if(rkModulesKey != null)
				{
					string[] arrZipFileNames = rkModulesKey.GetValueNames();
					Hashtable htModulesZipFiles = new Hashtable();
					foreach(string strZipFileName in arrZipFileNames)
					{
						object objModuleValueDate = rkModulesKey.GetValue(strZipFileName);
						
						if(objModuleValueDate == null)
							continue;
						string strDateAsString = (string)objModuleValueDate;
						
						if(strDateAsString.Length == 0)
							continue;
						
						DateTime dt = DateManager.GetDateFromString(strDateAsString, false);
						// Only the name and the parsed date come from the registry; the first
						// argument and the trailing string are fixed as 0 and empty.
						ZipFile zip = new ZipFile(0, strZipFileName, dt, "");

						// Value names are unique within one registry key, so Add does not meet a
						// duplicate name from the same module.
						htModulesZipFiles.Add(strZipFileName, zip);
					}

					Module cm = new Module(strCustomerModuleName, htModulesZipFiles);
					htCustomerModules.Add(strCustomerModuleName, cm);
				}
			}

			return htCustomerModules;
		}

		/// <summary>
		/// Copies each module zip date into cpsv.ProductZipFilesUpdatingDates, keyed by zip name;
		/// when two modules list the same name the first one wins. The dates are read again through
		/// GetDateForZipModule instead of being taken from the ZipFile objects, and that helper
		/// creates the module key if it is absent.
		/// </summary>
		private static void FillModuleZipUpdatingDatesForProductInCPSV(string strProductName, Hashtable htModules, ref CPSubVersion cpsv)
		{
			if(htModules == null || htModules.Count == 0)
				return;

			foreach(DictionaryEntry deCustomerModule in htModules)
			{
				Module cm = (Module)deCustomerModule.Value;
				if(cm.ZipFiles == null || cm.ZipFiles.Count == 0)
					return;

				foreach(DictionaryEntry deModuleZip in cm.ZipFiles)
				{
					ZipFile mz = (ZipFile)deModuleZip.Value;
					if(mz != null && !cpsv.ProductZipFilesUpdatingDates.ContainsKey(mz.Name))
					{
						DateTime dt = DateManager.GetDateFromString(GalvatecIO.GetDateForZipModule(strProductName, cm.Name, mz.Name), false);
					    cpsv.ProductZipFilesUpdatingDates.Add(mz.Name, dt);
					}
				}
			}
		}

		/// <summary>
		/// Treats each subkey of LordaLioRegPath as a product. A subkey is kept only if its install
		/// path is non-empty and exists on disk and its version is not 0.0.0; for example, talneNex
		/// is skipped after FixTalneNexRegistrySettings writes an empty GALVATEC-INSTALL-PATH. Each
		/// product kept becomes a CustomerProduct with id -1 and a Release sub-version, with its
		/// modules and zip dates filled in.
		/// </summary>
		public static Hashtable GetCustomerProductsInstalled()
		{
			string strRegPath = LordaLioRegPath;
			RegistryKey rkProductsKey = Registry.CurrentUser.OpenSubKey(strRegPath);
			Hashtable htCustomerProducts = new Hashtable();

			if(rkProductsKey == null)
				return htCustomerProducts;
			
			string[] arrProductNames = rkProductsKey.GetSubKeyNames();

			if(arrProductNames == null)
				return htCustomerProducts;
			
			foreach(string strCustomerProductName in arrProductNames)
			{
				string strProductInstalationPath = GalvatecIO.GetProductInstallationPath(strCustomerProductName);
				if(strProductInstalationPath.Trim().Length == 0 || !Directory.Exists(strProductInstalationPath))
					continue;

				ProductVersion pvCustomerProductVersion = GalvatecIO.GetProductVersion(strCustomerProductName);
				if(pvCustomerProductVersion.Version==0 && pvCustomerProductVersion.ServicePack==0 && pvCustomerProductVersion.Build==0)
					continue;

				Hashtable htCustomerModules = GalvatecIO.GetModules(strCustomerProductName);

				CPSubVersion cpsv = new CPSubVersion(strProductInstalationPath, pvCustomerProductVersion, softVersionType.Release, strCustomerProductName);
                FillModuleZipUpdatingDatesForProductInCPSV(strCustomerProductName, htCustomerModules, ref cpsv);

				CustomerProduct cp = new CustomerProduct(-1,
                                            strCustomerProductName, strCustomerProductName,
                                            false, "",
                                            false,
                                            htCustomerModules, cpsv);

				if(!htCustomerProducts.ContainsKey(strCustomerProductName))
				    htCustomerProducts.Add(strCustomerProductName, cp);

			}

			return htCustomerProducts;
		}

		/// <summary>
		/// Returns the product only if a subkey with exactly this name passes the path and version
		/// filters; otherwise it returns null. Unlike GetCustomerProductsInstalled, it does not
		/// check that the folder exists on disk and does not fill zip dates, and it passes id 0 and
		/// true as the sixth argument.
		/// </summary>
		public static CustomerProduct GetCustomerProductInstalled(string strCustomerProductName)
		{
			RegistryKey rkProductsKey = Registry.CurrentUser.OpenSubKey(LordaLioRegPath);
			if(rkProductsKey == null)
				return null;

			string[] arrProductNames = rkProductsKey.GetSubKeyNames();

			if(arrProductNames == null)
				return null;
			
			CustomerProduct cp = null;
			foreach(string strKeyName in arrProductNames)
			{
				// CompareTo is culture-sensitive and case-sensitive, so a name with different
				// casing does not match here even though registry key names themselves ignore
				// case.
				if(strKeyName.CompareTo(strCustomerProductName) == 0)
				{
					string strProductInstalationPath = GalvatecIO.GetProductInstallationPath(strKeyName);
					// Subkey names are unique, so skipping the matching entry here leaves no other
					// candidate and the method returns null.
					if(strProductInstalationPath.Trim().Length == 0)
						continue;
					
					ProductVersion pvCustomerProductVersion = GalvatecIO.GetProductVersion(strKeyName);
					if(pvCustomerProductVersion.Version==0 && pvCustomerProductVersion.ServicePack==0 && pvCustomerProductVersion.Build==0)
						continue;
					
					Hashtable htCustomerModules = GalvatecIO.GetModules(strKeyName);
					
					CPSubVersion cpsv = new CPSubVersion(strProductInstalationPath, pvCustomerProductVersion, softVersionType.Release, strKeyName);
                    cp = new CustomerProduct(0, strKeyName, strKeyName, false, "", true, htCustomerModules, cpsv);
					break;
				}
			}

			return cp;
		}

		/// <summary>
		/// Uses CreateSubKey, so even a read of a date creates
		/// &lt;product&gt;\Modules\&lt;module&gt; and opens it with write access. There is no
		/// silent flag: a creation failure is always shown to the user, and null is returned.
		/// </summary>
		private static RegistryKey GetZipModuleForProductReg(string strProductName, string strModuleName)
		{
			string strRegPath = LordaLioRegPath + @"\"+ strProductName + @"\"+ ModulesKeyName +@"\" + strModuleName;
			RegistryKey rkModulesKey = null; 
			try
			{
				rkModulesKey = Registry.CurrentUser.CreateSubKey(strRegPath);
			}
			catch(Exception e)
			{
				string strReturnMsg = Translator.TM("|The Registry Key|: ") + strRegPath + Translator.TM(" |could not created because|:\n\n") + e.Message;
				MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
			}

			return rkModulesKey;
			
		}

		/// <summary>
		/// Returns the raw stored text via ToString, not a parsed date; callers pass it to
		/// DateManager.GetDateFromString. An empty result means there is no key or no value.
		/// </summary>
		public static string GetDateForZipModule(string strProductName, string strModuleName, string strZipFile)
		{	
			RegistryKey rkInstalledModulesKey = GetZipModuleForProductReg(strProductName, strModuleName); 

			if(rkInstalledModulesKey == null)
				return "";

			object objInstalledValueDate = rkInstalledModulesKey.GetValue(strZipFile);

			if(objInstalledValueDate == null)
				return "";

			return objInstalledValueDate.ToString();
		}

        /// <summary>
        /// Read counterpart of SetCustomerZipFileDateForProduct. Unlike GetDateForZipModule it only
        /// opens the key, so a missing Customer Files key is not created.
        /// </summary>
        public static string GetDateForCustomerFile(string strProductName, string strZipFile)
        {
            string strRegPath = LordaLioRegPath + @"\" + strProductName + @"\" + CustomerFiles;
            RegistryKey rkInstalledModulesKey = Registry.CurrentUser.OpenSubKey(strRegPath);

            if (rkInstalledModulesKey == null)
                return "";

            object objInstalledValueDate = rkInstalledModulesKey.GetValue(strZipFile);

            if (objInstalledValueDate == null)
                return "";

            return objInstalledValueDate.ToString();
        }

		#endregion
		
		/// <summary>
		/// Writes GALVATEC-COMPANY under LordaLioRegPath\GALVATEC-CAD. GetGalvatecCompany and
		/// SetGalvatecCompany use the GARVINIX key instead, so the two pairs keep separate values.
		/// </summary>
		public static bool SetCompanyPath(string strValue, bool bSilent)
		{
			return SetKeyValue(LordaLioRegPath + @"\" + GarviNixKeyName, GalvatecCompanyPathKeyName, strValue, bSilent);
		}
		
		/// <summary>
		/// Reads the value written by SetCompanyPath from the same GALVATEC-CAD key, opened
		/// read-only; a missing key or value gives an empty string.
		/// </summary>
		public static string GetCompanyPath()
		{
			string strValuePath = LordaLioRegPath + @"\" + GarviNixKeyName;
			RegistryKey rkGarviNixKey = Registry.CurrentUser.OpenSubKey(strValuePath);
			
			if(rkGarviNixKey == null)
				return "";

			object objGalvatecCompanyPath = rkGarviNixKey.GetValue(GalvatecCompanyPathKeyName);

			if(objGalvatecCompanyPath == null)
				return "";
			
			return (string)objGalvatecCompanyPath;
		}

		#region Set Key Values

		/// <summary>
		/// Shared string writer: creates or opens strRegPath writable under the current user and
		/// stores strValue. It returns false on a null key or any exception from SetValue and warns
		/// unless bSilent is true. Exceptions thrown by CreateSubKey itself, such as access denied,
		/// are outside the try and reach the caller.
		/// </summary>
		private static bool SetKeyValue(string strRegPath, string strKeyName, string strValue, bool bSilent)
		{
			RegistryKey rkBKey = Registry.CurrentUser.CreateSubKey(strRegPath);
			string strReturnMsg = "";
			if(rkBKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The| ") + strKeyName + Translator.TM(" |key could not be updated|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return false;
			}

			try
			{
				// SetValue with a string stores REG_SZ; a null strValue throws
				// ArgumentNullException and is reported as a failed update.
				rkBKey.SetValue(strKeyName, strValue);
			}
			catch(Exception e)
			{
				if(!bSilent)
				{
					strReturnMsg = strKeyName + Translator.TM(" |key could not be updated in|: ") + rkBKey.Name + Translator.TM(" |because|:\n\n") + e.Message;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Stores one string in &lt;product&gt;\Preferences, the key read by
		/// GetKeyValueFromProductPreferences.
		/// </summary>
		public static bool SetKeyValueForProductPreferences(string strProductName, string strKeyName, string strValue, bool bSilent)
		{
			return SetKeyValue(LordaLioRegPath + @"\" + strProductName + @"\" + PreferencesKeyName, strKeyName, strValue, bSilent);
		}

		/// <summary>
		/// Stores one string directly in the product's own key, next to GALVATEC-VERSION and
		/// GALVATEC-INSTALL-PATH.
		/// </summary>
		public static bool SetKeyValueForProduct(string strProductName, string strKeyName, string strValue, bool bSilent)
		{
			return SetKeyValue(LordaLioRegPath + @"\" + strProductName, strKeyName, strValue, bSilent);
		}

		/// <summary>
		/// Returns false only when the Preferences key is missing. A missing value or a failed
		/// delete is swallowed, and the method still returns true.
		/// </summary>
		public static bool DeleteKeyValueFromPreferences(string strProductName, string strKeyName)
		{
			string strPreferencesKeyPath = LordaLioRegPath + @"\" + strProductName + @"\" + PreferencesKeyName;
			RegistryKey rkPreferences = Registry.CurrentUser.OpenSubKey(strPreferencesKeyPath, true);

			if(rkPreferences == null)
				return false;
			try
			{
				rkPreferences.DeleteValue(strKeyName);
			}
			catch
			{
			}
			return true;
		}

		/// <summary>
		/// Removes the whole product subtree below GALVATEC-Soft through DeleteLordaLioRegKeys; it
		/// returns false when that subtree does not exist.
		/// </summary>
		public static bool DeleteProductRegKeys(string strProductName)
		{
			return DeleteLordaLioRegKeys(strProductName);
		}

		#endregion
		
		#region Get Key Values

		/// <summary>
		/// Opened read-only, so nothing is created. A non-string value makes the cast at the end
		/// throw.
		/// </summary>
		public static string GetKeyValueFromProductPreferences(string strProductName, string strKeyName)
		{
			string strPreferencesKeyPath = LordaLioRegPath + @"\" + strProductName + @"\" + PreferencesKeyName;
			RegistryKey rkPreferences = Registry.CurrentUser.OpenSubKey(strPreferencesKeyPath);

			if(rkPreferences == null)
				return "";
			
			object objValue = rkPreferences.GetValue(strKeyName);

			if(objValue == null)
				return "";

			return (string)objValue;
		}
		#endregion

		/// <summary>
		/// id removed in version 13 os this fix is needed
		/// </summary>
		/// <param name="strProductName"></param>
		/// <param name="strZipFile"></param>
		/// <returns></returns>
		private static DateTime GetDateFileOfOldReg(string strProductName, string strZipFile)
		{
			// The last two characters of the product name are taken as the old version number; for
			// example "garvinix21" gives "21" and the path Updater\v21\Modules. A name shorter
			// than two characters makes Substring throw. When nothing is stored the method returns
			// Convert.ToDateTime(null), which is DateTime.MinValue, and MoveZipFiles tests for
			// that value.
			string strNumb = strProductName.Substring(strProductName.Length-2, 2);
			string strRegPath = LordaLioRegPath + @"\Updater\v"+strNumb+@"\" + ModulesKeyName;
			RegistryKey rkModulesKey = Registry.CurrentUser.OpenSubKey(strRegPath);
			if(rkModulesKey == null)
				return Convert.ToDateTime(null);

			object objModuleValueDate = rkModulesKey.GetValue(strZipFile);

			if(objModuleValueDate == null)
				return Convert.ToDateTime(null);
			
			return DateManager.GetDateFromString((string)objModuleValueDate, false);
		}


		#region Fix Registry Settings

		/// <summary>
		/// Entry point of the migration. It does nothing when IsGalvatecRegistryFixed finds both
		/// talneNex Modules and Preferences keys. Otherwise FixGalvatecRegistrySettings runs first
		/// and fills pvGarviNix, then the old start menu folders are moved if requested. Any step
		/// that returns false stops the chain.
		/// </summary>
		public static bool FixLordaLioSettings(List<ProductLicenseReference> lstProductLicenseReferences, bool bFixGarviNixIcons)
		{
			if(IsGalvatecRegistryFixed)
			    return true;

			ProductVersion pvGarviNix = new ProductVersion();
			if(!FixGalvatecRegistrySettings(lstProductLicenseReferences, ref pvGarviNix))
				return false;

			if(bFixGarviNixIcons && !FixGarviNixIcons())
				return false;

			return true;
		}

		/// <summary>
		/// Walks strDirectoryPath and all its subfolders depth-first. It returns false only when
		/// the starting folder does not exist, and the results of the recursive calls are ignored.
		/// </summary>
		private static bool DeleteTalneNexIcons(string strDirectoryPath)
		{
			if(!Directory.Exists(strDirectoryPath))
				return false;

			DirectoryInfo di = new DirectoryInfo(strDirectoryPath);
			FileInfo[] fisTalneNexFiles = di.GetFiles("galvatec*.lnk");
			if(fisTalneNexFiles == null)
				return true;

			foreach(FileInfo fi in fisTalneNexFiles)
			{
				string strFileNameUpper = fi.Name.ToUpper(CultureInfo.InvariantCulture);
				string strUpdaterFileName = "TALNENEX";
				if(strFileNameUpper.Length >= strUpdaterFileName.Length && strFileNameUpper.IndexOf(strUpdaterFileName, 0, strUpdaterFileName.Length) >= 0)
				{
					File.Delete(fi.FullName);
				}
			}

			DirectoryInfo[] dis = di.GetDirectories();
			if(dis == null)
				return true;

			foreach(DirectoryInfo diSon in dis)
				DeleteTalneNexIcons(diSon.FullName);
			
			return true;
		}

		/// <summary>
		/// Copies Updater\v&lt;version&gt;\Preferences with all its subkeys into
		/// talneNex\Preferences, for example from Updater\v21\Preferences when pvGarviNix.Version
		/// is 21. Once this key exists, IsGalvatecRegistryFixed can report success. The copy is
		/// silent and returns false when the source key is missing.
		/// </summary>
		private static bool FixUpdaterPreferences(ProductVersion pvGarviNix)
		{
			string strFromPath = LordaLioRegPath + @"\Updater\v" + pvGarviNix.Version.ToString() + @"\" + GalvatecIO.PreferencesKeyName;
			
			string strToPath = LordaLioRegPath + @"\" + TalneNexProductName + @"\" + GalvatecIO.PreferencesKeyName;

			return CopyRegistryKeysInCurUser(strFromPath, strToPath, true);
		}
		
		/// <summary>
		/// Moves a start menu's Programs\garvinix folder to Programs\lordaLio in three steps: copy
		/// the whole tree, delete the garvinix 12 and garvinix 13 Utilities subfolders from the
		/// copy, then delete the source. A failed copy is reported but does not stop the deletion
		/// of the source. Once the source exists the method returns true.
		/// </summary>
		private static bool FixGarviNixStartMenuIcons(string strStartMenuPath)
		{
			string strGarviNixOldPath = strStartMenuPath + @"\Programs\garvinix";
			if(!Directory.Exists(strGarviNixOldPath))
				return true;

            string strToGarviNixMenuPath = strStartMenuPath + @"\Programs\lordaLio";

			if(!Directory.Exists(strToGarviNixMenuPath))
				Directory.CreateDirectory(strToGarviNixMenuPath);

			DirectoryInfo diFrom = new DirectoryInfo(strGarviNixOldPath);
			DirectoryInfo diTo = new DirectoryInfo(strToGarviNixMenuPath);

			string strErrorMsg = "";
			string strReturnMsg = "";
			if(!Utilities.CopyDirectory2(diFrom, diTo, ref strReturnMsg))
			{
				strErrorMsg = Translator.TM("|Fixing old garvinix menu structure has failed.|\n\n") + strReturnMsg;
				MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strErrorMsg);
			}

            string strGarviNixOldPathUninstallDir = diTo.FullName + "\\garvinix 12\\Utilities";
			if(Directory.Exists(strGarviNixOldPathUninstallDir))
				Utilities.DeleteDirectoryWithoutNotifications(strGarviNixOldPathUninstallDir);

			strGarviNixOldPathUninstallDir = diTo.FullName + "\\garvinix 13\\Utilities";
			if(Directory.Exists(strGarviNixOldPathUninstallDir))
				Utilities.DeleteDirectoryWithoutNotifications(strGarviNixOldPathUninstallDir);

			Utilities.DeleteDirectoryWithoutNotifications(strGarviNixOldPath);
			
			return true;
		}

		/// <summary>
		/// Applies the start menu move first to the current user's start menu and then to the
		/// all-users start menu read from Shell Folders.
		/// </summary>
		private static bool FixGarviNixIcons()
		{
			if(!FixGarviNixStartMenuIcons(System.Environment.GetFolderPath(System.Environment.SpecialFolder.StartMenu)))
			    return false;
			
			if(!FixGarviNixStartMenuIcons(GetAllUsersStartMenu(true)))
			    return false;

			return true;
		}
		
		/// <summary>
		/// Checks the fixed state again so that a direct call does not redo work. Settings are
		/// written before the preferences are copied; if the settings step fails, the preferences
		/// are not copied.
		/// </summary>
		private static bool FixTalneNexRegistry(ProductVersion pvGarviNix)
		{
			if(IsGalvatecRegistryFixed)
				return true;
			if(!FixTalneNexRegistrySettings())
				return false;
				
			return FixUpdaterPreferences(pvGarviNix);
		}
		
		/// <summary>
		/// Creates the talneNex key, named after the web product, with empty install-path and
		/// version values. For the first module key that does not exist yet, it copies a zip date
		/// from the first Updater\vNN\Modules key that holds a parseable date. It returns true as
		/// soon as one date is written or a module key is found to exist already, and false when
		/// neither happens.
		/// </summary>
		private static bool FixTalneNexRegistrySettings()
		{
			WebProduct wpUpdater = ProductManager.Instance.GetWebProduct(TalneNexProductName);
			if(wpUpdater == null)
				return false;
			
			string strRegPath = LordaLioRegPath + @"\" + wpUpdater.Name;
			// Fixing GALVATEC-Install-Path
			RegistryKey rkUpdaterKey = Registry.CurrentUser.CreateSubKey(strRegPath);
			if(rkUpdaterKey == null)
				return false;
			
			// With empty path and version values, GetCustomerProductsInstalled skips talneNex as
			// an installed product.
			rkUpdaterKey.SetValue("GALVATEC-INSTALL-PATH", "");
			rkUpdaterKey.SetValue("GALVATEC-VERSION", "");
			
			foreach(Module mUpdater in wpUpdater.Modules.Values)
			{
				if(mUpdater == null)
					continue;
				
				Hashtable htZipFiles = mUpdater.ZipFiles;
				strRegPath = LordaLioRegPath + @"\" + wpUpdater.Name + @"\" + GalvatecIO.ModulesKeyName + @"\" + mUpdater.Name;
				RegistryKey rkModuleKey = Registry.CurrentUser.OpenSubKey(strRegPath);
				if(rkModuleKey != null)
					return true;
				
				rkModuleKey = Registry.CurrentUser.CreateSubKey(strRegPath);
				if(rkModuleKey == null)
					continue;
				
				foreach(ZipFile zf in htZipFiles.Values)
				{
					if(zf == null)
						continue;
					
					// Searches every Updater version subkey in the order the registry lists them;
					// the first version holding a usable date for this zip name wins.
					strRegPath = LordaLioRegPath + @"\Updater";
					RegistryKey rkUpdaterVersionsKey = Registry.CurrentUser.OpenSubKey(strRegPath);
					if(rkUpdaterVersionsKey == null)
						continue;
					
					string[] arrVersionsKeys = rkUpdaterVersionsKey.GetSubKeyNames();
					if(arrVersionsKeys == null)
						continue;
					
					foreach(string strVersionKeys in arrVersionsKeys)
					{
						strRegPath = LordaLioRegPath + @"\Updater\" + strVersionKeys + @"\" + GalvatecIO.ModulesKeyName;
						rkUpdaterVersionsKey = Registry.CurrentUser.OpenSubKey(strRegPath);
						if(rkUpdaterVersionsKey == null)
							continue;
						
						object objZipFile = rkUpdaterVersionsKey.GetValue(zf.Name);
						if(objZipFile == null)
							continue;
						
						DateTime dtDate = DateManager.GetDateFromString((string)objZipFile, false);
						// A date equal to DateTime.MinValue is treated as missing, and the next
						// version key is tried.
						if(dtDate == Convert.ToDateTime(null))
							continue;
						
						string strDateInString = DateManager.GetStringFromDate(dtDate);
						rkModuleKey.SetValue(zf.Name, strDateInString);
						return true;
					}
				}
				
			}
			return false;
		}

		/// <summary>
		/// Both talneNex\Modules and talneNex\Preferences must exist for the migration to count as
		/// done. Each is opened read-only, so checking does not create them.
		/// </summary>
		private static bool IsGalvatecRegistryFixed
		{
			get
			{
				string strRegPath = LordaLioRegPath + @"\" + TalneNexProductName + @"\" + GalvatecIO.ModulesKeyName;
				RegistryKey rkModuleKey = Registry.CurrentUser.OpenSubKey(strRegPath);
				if(rkModuleKey==null)
					return false;
				strRegPath = LordaLioRegPath + @"\" + TalneNexProductName + @"\" + GalvatecIO.PreferencesKeyName;
				rkModuleKey = Registry.CurrentUser.OpenSubKey(strRegPath);
				if(rkModuleKey==null)
					return false;

				return true;
			}
		}

		/// <summary>
		/// For each module with zip files, creates &lt;product&gt;\Modules\&lt;module&gt; and
		/// copies each zip's date from the old layout chosen by the product name's last two digits
		/// (see GetDateFileOfOldReg). Zips with no old date are skipped, and a failed write warns
		/// and moves on to the next zip.
		/// </summary>
		private static void MoveZipFiles(Hashtable htModules, string strProductName)
		{
			if(htModules == null || htModules.Count == 0)
				return;
		
			foreach(Applications.Module m in htModules.Values)
			{
				Hashtable htZipFiles = m.ZipFiles;
				if(htZipFiles == null || htZipFiles.Count == 0)
					continue;
				
				string strRegPath = LordaLioRegPath + @"\" + strProductName + @"\" + ModulesKeyName + @"\" + m.Name;
				RegistryKey rkModule = Registry.CurrentUser.CreateSubKey(strRegPath);
				if(rkModule == null)
					continue;

				foreach(ZipFile mz in htZipFiles.Values)
				{
					if(mz == null)
						continue;
					
					// The old layout keeps all zip dates in one flat Modules key per version, so
					// the lookup uses the zip name only.
					DateTime dtDate = GetDateFileOfOldReg(strProductName, mz.Name);

					if(dtDate == Convert.ToDateTime(null))
						continue;
					
					string strDateInString = DateManager.GetStringFromDate(dtDate);
					try
					{
						rkModule.SetValue(mz.Name, strDateInString);
					}
					catch(Exception)
					{
						string strMsg = mz.Name + Translator.TM(" |key could not be updated in|: ") + rkModule.Name;
						MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strMsg);
					}
				}
			}
		}

		/// <summary>
		/// Offline migration path. It reads the local server folder from the PADMINPASS value of
		/// the old Updater\v&lt;version&gt;\Preferences key and fails if that value is missing,
		/// empty or not an existing folder. Each old local-server product has its zip dates moved,
		/// and talneNex also has its preferences copied. The results of those steps are not
		/// checked, so reaching the end returns true.
		/// </summary>
		private static bool FixGalvatecRegistryFromLocalServer(ProductVersion pvGarviNix)
		{
			string strRegPath = LordaLioRegPath + @"\Updater\v" + pvGarviNix.Version.ToString() + @"\" + GalvatecIO.PreferencesKeyName;
			RegistryKey rkUpdaterPreferences = Registry.CurrentUser.OpenSubKey(strRegPath);
			if(rkUpdaterPreferences == null)
				return false;
			object obj = rkUpdaterPreferences.GetValue("PADMINPASS");
			if(obj == null)
				return false;

			string strLocalServerPath = (string)obj;
			if(strLocalServerPath.Length <= 0)
				return false;

			if(!Directory.Exists(strLocalServerPath))
				return false;
			
			DirectoryInfo diLS = new DirectoryInfo(strLocalServerPath);
			Hashtable htOldProds = ProductManager.Instance.GetOldLocalServerProducts(diLS.FullName);
			foreach(LocalServerProduct lsp in htOldProds.Values)
			{
				if(lsp == null)
					continue;
				
				Hashtable htModules = lsp.Modules;
				if(htModules == null)
					continue;

                MoveZipFiles(htModules, lsp.Name);

				if(lsp.Name == TalneNexProductName)
				{
					FixUpdaterPreferences(pvGarviNix);
				}
			}

			return true;
			
		}

		/// <summary>
		/// The order matters: the GARVINIX step runs first because it sets pvGarviNix, and every
		/// Updater\v&lt;version&gt; path in the later steps depends on it. Without an internet
		/// connection only the local-server migration runs, and its result is returned. With a
		/// connection, talneNex is fixed first, then the zip dates of licensed products are moved.
		/// </summary>
		private static bool FixGalvatecRegistrySettings(List<ProductLicenseReference> lstProductLicenseReferences, ref ProductVersion pvGarviNix)
		{
			if(!FixGarviNixRegistrySettings(ref pvGarviNix))
				return false;

			if(!InternetConnectedState.IsConnected(true, false))
				return FixGalvatecRegistryFromLocalServer(pvGarviNix);
			
			if(!FixTalneNexRegistry(pvGarviNix))
				return false;
			
			return FixGarviNixRegisteredModules(lstProductLicenseReferences);	
		}
		
		/// <summary>
		/// Reads the install path from LordaLioRegPath\GARVINIX and asks GarviNixFilesManager which
		/// version is installed there. For every Updater subkey named with a letter and two digits,
		/// the GARVINIX key is copied into garvinix&lt;NN&gt;. For the installed version the key
		/// also gets the version and path; for any other version the user is asked, and a folder
		/// picker repeats until a folder with a nonzero detected version is chosen or the user
		/// declines.
		/// </summary>
		private static bool FixGarviNixRegistrySettings(ref ProductVersion pvGarviNix)
		{
			string strRegPath = LordaLioRegPath + @"\GARVINIX";
			RegistryKey rkGarviNixKey = Registry.CurrentUser.OpenSubKey(strRegPath);

			if(rkGarviNixKey == null)
				return false;
			
			object objPath = rkGarviNixKey.GetValue(GalvatecInstallationPathKeyName);
			if(objPath == null)
				return false;

			string strPath = (string)objPath;

			pvGarviNix = GarviNixFilesManager.Instance.GetGarviNixVersion(strPath);
			
			string strUpdaterRegPath = LordaLioRegPath + @"\Updater";
			RegistryKey rkUpdater = Registry.CurrentUser.OpenSubKey(strUpdaterRegPath);
			if(rkUpdater == null)
				return false;
			
			string[] arrUpdaterSubkeys = rkUpdater.GetSubKeyNames();
			foreach(string strUpdaterSubkey in arrUpdaterSubkeys)
			{
				// Only three-character names such as "v21" qualify; characters two and three give
				// 21, while "v7" or "v123" are skipped.
				if(strUpdaterSubkey.Length != 3)
					continue;
				string strNumber = strUpdaterSubkey.Substring(1,2);
				int iGarviNixVersion = 0;
				try
				{
					iGarviNixVersion = Convert.ToInt32(strNumber);
				}
				catch(Exception)
				{
					continue;
				}
				
				// Convert.ToInt32 drops leading zeros, so a subkey "v09" maps to the key
				// garvinix9.
				string strGarviNixVersionRegPath = LordaLioRegPath + @"\garvinix" + iGarviNixVersion.ToString();
				// All GARVINIX values and subkeys are copied before the version check, so the
				// installed-version branch and the user-selected branch both start from the same
				// values.
				GalvatecIO.CopyRegistryKeysInCurUser(strRegPath, strGarviNixVersionRegPath, true);
				
				if(iGarviNixVersion == pvGarviNix.Version)
				{
					rkUpdater = Registry.CurrentUser.CreateSubKey(strGarviNixVersionRegPath);
					rkUpdater.SetValue(ProductVersionKeyName, pvGarviNix.FullVersion);
					rkUpdater.SetValue(GalvatecInstallationPathKeyName, strPath);
					continue;
				}

				string strMsg = Translator.TM("|Do you continue using garvinix| ") + iGarviNixVersion.ToString() + Translator.TM("|?|");
				if(MessageManager.ShowMessage(Application.ProductName, messageType.Question, strMsg) == DialogResult.No)
					continue;

				strMsg = Translator.TM("|You must select the folder where garvinix| ") + iGarviNixVersion.ToString() + Translator.TM(" |is installed|");
				MessageManager.ShowMessage(Application.ProductName, messageType.Information, strMsg);
				
				bool bOk = false;
				// The loop ends on a folder whose detected version is not zero, or when the user
				// answers No after cancelling the picker; choosing a wrong folder always loops
				// again.
				while(!bOk)
				{
					FolderBrowserDialog fbdKeyPath = new FolderBrowserDialog();
					
					if(fbdKeyPath.ShowDialog() == DialogResult.OK)
					{
						string strSelectedPath = fbdKeyPath.SelectedPath;
						ProductVersion pvGarviNixSon = GarviNixFilesManager.Instance.GetGarviNixVersion(strSelectedPath);
						if(pvGarviNixSon.Version != 0)
						{
							rkUpdater = Registry.CurrentUser.CreateSubKey(strGarviNixVersionRegPath);
							rkUpdater.SetValue(ProductVersionKeyName, pvGarviNixSon.FullVersion);
							rkUpdater.SetValue(GalvatecInstallationPathKeyName, strSelectedPath);
							bOk = true;
						}
						else
	                    {
							strMsg = Translator.TM("|You selected a wrong folder. Please select the correct folder.| ");
							MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strMsg);
	                    }

					}
					else
					{
						strMsg = Translator.TM("|If you do not select a folder the garvinix| ") + iGarviNixVersion.ToString() + Translator.TM(" |product, It does not work correctly|.\n\n") +
                            Translator.TM(" |Would you like to select the folder?|.");
						
						if(MessageManager.ShowMessage(Application.ProductName, messageType.Question, strMsg) == DialogResult.No)
							break;
					}
					
				}
				
			}
			
			return true;
			
		}
		
		/// <summary>
		/// Gets the licensed customer products from ProductManager, looks up each one's web product
		/// and moves its zip dates into the per-product Modules layout. It always returns true, and
		/// an empty product list means there is nothing to move.
		/// </summary>
		private static bool FixGarviNixRegisteredModules(List<ProductLicenseReference> lstProductLicenseReferences)
		{
			Hashtable htCustomerProducts = ProductManager.Instance.GetCustomerProductsBasedOnHsbWebSite(lstProductLicenseReferences, false);
			if(htCustomerProducts == null || htCustomerProducts.Count == 0)
				return true;
			
			foreach(CustomerProduct cp in htCustomerProducts.Values)
			{
				if(cp == null)
					continue;

                WebProduct wp = ProductManager.Instance.GetWebProduct(cp.Name);
                if (wp != null)
                {
                    MoveZipFiles(wp.Modules, wp.Name);
                }
			}
			
			return true;
		}
		
		#endregion
		
		#region garviNixAppName HKEY_CURRENT_USER - HKEY_LOCAL_MACHINE

		/// <summary>
		/// Defaults to "en" when the GARVINIX key cannot be created or has no GALVATEC-LANG value.
		/// A non-string value is returned through ToString.
		/// </summary>
		public static string GetGalvatecLanguage()
		{
			RegistryKey rkGarviNixKey = GarviNixRegKey;
			if(rkGarviNixKey == null)
				return "en";
			
			object objGalvatecLanguage = rkGarviNixKey.GetValue("GALVATEC-LANG");
			if(objGalvatecLanguage == null)
				return "en";
			
			return objGalvatecLanguage.ToString();
		}
		
		/// <summary>
		/// Writes GALVATEC-LANG into the GARVINIX key, which GetGalvatecLanguage reads. It returns
		/// false when the key cannot be created or the write throws.
		/// </summary>
		public static bool SetGalvatecLanguage(string strGalvatecLanguage, bool bSilent)
		{
			RegistryKey rkGarviNixKey = GarviNixRegKey;
			string strReturnMsg = "";
			if(rkGarviNixKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The GALVATEC-LANG key could not be updated|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return false;
			}

			try
			{
				rkGarviNixKey.SetValue("GALVATEC-LANG", strGalvatecLanguage);
			}
			catch(Exception e)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The GALVATEC-LANG key could not be updated in|: ") + rkGarviNixKey.Name + Translator.TM(" |because|:\n\n") + e.Message;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Writes GALVATEC-INSTALL-ENV into the GARVINIX key, which GarviNixRegKey creates on
		/// access.
		/// </summary>
		public static bool SetGalvatecInstallEnvironment(string strGalvatecInstallEnvironment, bool bSilent)
		{
			RegistryKey rkGarviNixKey = GarviNixRegKey;
			string strReturnMsg = "";
			if(rkGarviNixKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The GALVATEC-INSTALL-ENV key could not be updated|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return false;
			}

			try
			{
				rkGarviNixKey.SetValue("GALVATEC-INSTALL-ENV", strGalvatecInstallEnvironment);
			}
			catch(Exception e)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The GALVATEC-INSTALL-ENV key could not be updated in|: ") + rkGarviNixKey.Name + Translator.TM(" |because|:\n\n") + e.Message;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Reads a zip date as raw text from Updater\v&lt;version&gt;\Modules. Versions below 12
		/// give an empty string because the helper returns null for them; from 12 up, the key is
		/// created if it is absent.
		/// </summary>
		public static string GetLastUpdatedDateForZipFileFromVer(string strZipFile, int iGarviNixVersion)
		{
			RegistryKey rkZipDate = GalvatecIO.GetTalneNexModulesRegKeyFromVer(iGarviNixVersion);
			if(rkZipDate == null)
				return "";

			object objZipDate = rkZipDate.GetValue(strZipFile);

			if(objZipDate == null)
				return "";

			return objZipDate.ToString();
		}

		/// <summary>
		/// deletes the needed subkeys in a path
		/// if it returns false strReturnMsg cotains the exception content
		/// </summary>
		/// <param name="strReturnMsg"></param>
		/// <returns></returns>
		public static bool DeleteTalneNexRegKeyInCurrentUserSoftware(ref string strReturnMsg)
		{
			// The literal path is LordaLioRegPath followed by TalneNexProductName, so changing
			// either property also requires changing this string. A missing key counts as success.
			// On failure strReturnMsg collects the message, the stack trace, the source and any
			// inner exception message.
			strReturnMsg = "";
			
			string strKeyPath = @"Software\GALVATEC-Soft\talneNex";

			try
			{
				RegistryKey rkTalneNexKey = Registry.CurrentUser.OpenSubKey(strKeyPath);
				if(rkTalneNexKey == null)
					return true;
				rkTalneNexKey.Close();

				Registry.CurrentUser.DeleteSubKeyTree(strKeyPath);

				return true;
			}
			catch(Exception e)
			{
				strReturnMsg = "Exception = " + e.Message;
				strReturnMsg += "\n\nStack Trace = " + e.StackTrace;
				strReturnMsg += "\n\nSource = " + e.Source;

				if(e.InnerException != null)
					strReturnMsg += "\n\nInner Exception = " + e.InnerException.Message;

				return false;
			}
		}
		
		/// <summary>
		/// Versions below 12 return null without touching the registry. From 12 up,
		/// Updater\v&lt;version&gt;\Modules is created if missing, so even a read can create it. A
		/// creation failure is always shown to the user, whatever the caller's silent flag is.
		/// </summary>
		private static RegistryKey GetTalneNexModulesRegKeyFromVer(int iGarviNixVersion)
		{
			if(iGarviNixVersion<12)
				return null;

			string strRegPath = @"Software\GALVATEC-Soft\Updater\v" + iGarviNixVersion.ToString() + @"\Modules";
			RegistryKey rkUpdaterKey = null;
			try
			{
				rkUpdaterKey = Registry.CurrentUser.CreateSubKey(strRegPath);
			}
			catch(Exception e)
			{
				string strReturnMsg = Translator.TM("|The Registry Key|: ") + strRegPath + Translator.TM(" |could not created because|:\n\n") + e.Message;
				MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
			}

			return rkUpdaterKey;
		}
		
		/// <summary>
		/// Reads GALVATEC-COMPANY from the GARVINIX key, not from the GALVATEC-CAD key used by
		/// GetCompanyPath; the value is returned through ToString.
		/// </summary>
		public static string GetGalvatecCompany(bool bSilent)
		{
			RegistryKey rkGarviNixKey = GarviNixRegKey;
			string strReturnMsg = "";
			if(rkGarviNixKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The GALVATEC-COMPANY key could not be read|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			
			object objInstallationPath = rkGarviNixKey.GetValue("GALVATEC-COMPANY");
			if(objInstallationPath == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The GALVATEC-COMPANY key could not be read from|: ") + rkGarviNixKey.Name;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			return objInstallationPath.ToString();
		}

		/// <summary>
		/// Writes GALVATEC-COMPANY into the GARVINIX key, the counterpart of GetGalvatecCompany.
		/// </summary>
		public static bool SetGalvatecCompany(string strGalvatecCompany, bool bSilent)
		{
			RegistryKey rkGarviNixKey = GarviNixRegKey;
			string strReturnMsg = "";
			if(rkGarviNixKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The GALVATEC-COMPANY key could not be updated|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return false;
			}

			try
			{
				rkGarviNixKey.SetValue("GALVATEC-COMPANY", strGalvatecCompany);
			}
			catch(Exception e)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The GALVATEC-COMPANY key could not be updated in|: ") + rkGarviNixKey.Name + Translator.TM(" |because|:\n\n") + e.Message;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// A missing key counts as success. Any exception from the delete, for example access
		/// denied, returns false without a message.
		/// </summary>
		public static bool RemoveKeyFromCurrentUser(string strKeyPath)
		{
			string strRegPath = strKeyPath;

			RegistryKey rkKey = Registry.CurrentUser.OpenSubKey(strRegPath);
			if(rkKey == null)
				return true;
			rkKey.Close();

			try
			{
				Registry.CurrentUser.DeleteSubKeyTree(strRegPath);
				return true;
			}
			catch(Exception e)
			{
				e.Message.ToString();
				return false;
			}
		}
		
		/// <summary>
		/// Each access calls CreateSubKey, so every read or write through this property creates the
		/// Name key if needed and opens a new writable handle.
		/// </summary>
		private static RegistryKey GarviNixAppNameRegKeyForCurUser
		{
			get
			{
				string strRegPath = "Software\\GALVATEC-Soft\\Application\\GALVATEC-CAD\\Name";
				return Registry.CurrentUser.CreateSubKey(strRegPath);
			}
		}
		
		/// <summary>
		/// Creating a key in the local-machine hive needs write rights there; without them
		/// CreateSubKey throws UnauthorizedAccessException to whoever reads this property.
		/// </summary>
		private static RegistryKey GarviNixAppNameRegKeyForLocMac
		{
			get
			{
				string strRegPath = "Software\\GALVATEC-Soft\\Application\\GALVATEC-CAD\\Name";
				return Registry.LocalMachine.CreateSubKey(strRegPath);
			}
		}

		private static RegistryKey GarviNixAppInstallPathRegKeyForLocMac
		{
			get
			{
				string strRegPath = "Software\\GALVATEC-Soft\\Application\\GALVATEC-CAD\\Name";
				return Registry.LocalMachine.CreateSubKey(strRegPath);
			}
		}

		/// <summary>
		/// Writes Galvatec_loader to the Name key first in the current-user hive and then in the
		/// local-machine hive. A failure in the first write does not stop the second attempt. The
		/// method always returns true, so failures show only as warnings.
		/// </summary>
		public static bool SetGarviNixLoaderName(string strGarviNixLoaderName, bool bSilent)
		{
			string strReturnMsg = "";
			RegistryKey rkGarviNixKey = GarviNixAppNameRegKeyForCurUser;
			if(rkGarviNixKey == null)
			{				
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The Galvatec_loader key could not be updated|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
			}
			else
			{
				try
				{
					rkGarviNixKey.SetValue("Galvatec_loader", strGarviNixLoaderName);
				}
				catch(Exception e)
				{
					if(!bSilent)
					{
						strReturnMsg = Translator.TM("|The Galvatec_loader key could not be updated in|: ") + rkGarviNixKey.Name + Translator.TM(" |because|:\n\n") + e.Message;
						MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
					}
				}
			}

			rkGarviNixKey = GarviNixAppNameRegKeyForLocMac;
			if(rkGarviNixKey == null&&!bSilent)
			{
				strReturnMsg = Translator.TM("|The Galvatec_loader key could not be updated|");
				MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
			}

			try
			{
				rkGarviNixKey.SetValue("Galvatec_loader", strGarviNixLoaderName);
			}
			catch(Exception e)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The Galvatec_loader key could not be updated in|: ") + rkGarviNixKey.Name + Translator.TM(" |because|:\n\n") + e.Message;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
			}
			return true;
		}

		/// <summary>
		/// Writes the path twice: as GALVATEC-INSTALL-PATH in the current user's GARVINIX key and
		/// as InstallPath in the local-machine key. Both writes are always attempted, and bRet
		/// becomes false if either one fails.
		/// </summary>
		public static bool SetGarviNixInstalationPath(string strGarviNixInstallPath, bool bSilent)
		{
			string strReturnMsg = "";
			bool bRet = true;
			RegistryKey rkGarviNixKey = GarviNixRegKey;
			if(rkGarviNixKey == null)
			{				
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The GALVATEC-INSTALL-PATH key could not be updated|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				bRet = false;
			}
			else
			{
				try
				{
					rkGarviNixKey.SetValue("GALVATEC-INSTALL-PATH", strGarviNixInstallPath);
				}
				catch(Exception e)
				{
					if(!bSilent)
					{
						strReturnMsg = Translator.TM("|The GALVATEC-INSTALL-PATH key could not be updated in|: ") + rkGarviNixKey.Name + Translator.TM(" |because|:\n\n") + e.Message;
						MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
					}
					bRet = false;
				}
			}

			rkGarviNixKey = GarviNixAppInstallPathRegKeyForLocMac;
			if(rkGarviNixKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The InstallPath key could not be updated|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				bRet = false;
			}
			else
			{
				try
				{
					rkGarviNixKey.SetValue("InstallPath", strGarviNixInstallPath);
				}
				catch(Exception e)
				{
					if(!bSilent)
					{
						strReturnMsg = Translator.TM("|The InstallPath key could not be updated in|: ") + rkGarviNixKey.Name + Translator.TM(" |because|:\n\n") + e.Message;
						MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
					}
					bRet = false;
				}
			}

			return bRet;
		}

		/// <summary>
		/// Reads the HSBID string from Updater\v&lt;version&gt;\Preferences. Versions below 12 or a
		/// missing value give an empty string.
		/// </summary>
		public static string GetGalvatecStaffLocalKeyFromVer(int iGarviNixVersion)
		{
			RegistryKey rkUpdaterPref = GetTalneNexPreferencesRegKeyFromVer(iGarviNixVersion);
			if(rkUpdaterPref==null)
				return "";

			object objStaffKey = rkUpdaterPref.GetValue("HSBID");
			if(objStaffKey==null)
				return "";

			return (string)objStaffKey;
		}

		/// <summary>
		/// Same lookup as GetGalvatecStaffLocalKeyFromVer, but for the ENGBETAID value.
		/// </summary>
		public static string GetBetaUserLocalKeyFromVer(int iGarviNixVersion)
		{
			RegistryKey rkUpdaterPref = GetTalneNexPreferencesRegKeyFromVer(iGarviNixVersion);
			if(rkUpdaterPref==null)
				return "";

			object objStaffKey = rkUpdaterPref.GetValue("ENGBETAID");
			if(objStaffKey==null)
				return "";

			return (string)objStaffKey;
		}

		/// <summary>
		/// Convert.ToBoolean accepts "True" and "False" in any case, and also a numeric DWORD,
		/// where any nonzero value is true. A string such as "1" throws FormatException, which is
		/// not caught here.
		/// </summary>
		public static bool GetGalvatecStaffOptionEnabledFromVer(int iGarviNixVersion)
		{
			RegistryKey rkUpdaterPref = GetTalneNexPreferencesRegKeyFromVer(iGarviNixVersion);
			if(rkUpdaterPref==null)
				return false;

			object objStaffOption = rkUpdaterPref.GetValue("CHSBID");
			if(objStaffOption==null)
				return false;

			return Convert.ToBoolean(objStaffOption);
		}
		
		/// <summary>
		/// Formats dt with DateManager and stores it under the zip name in
		/// Updater\v&lt;version&gt;\Modules, where GetLastUpdatedDateForZipFileFromVer reads it
		/// back. Versions below 12 return false without a message, because the helper gives no key
		/// for them.
		/// </summary>
		public static bool SetLastUpdatedDateForZipFileFromVer(string strZipFile, int iGarviNixVersion, DateTime dt, bool bSilent)
		{
			RegistryKey rkZipDate = GetTalneNexModulesRegKeyFromVer(iGarviNixVersion);
			if(rkZipDate==null)
				return false;
		
			string strVal = "";
			string strMsg = "";
			
			try
			{
				strVal = DateManager.GetStringFromDate(dt);
			}
			catch(Exception e)
			{
				if(!bSilent)
				{
					strMsg = Translator.TM("|The zip file|: ") + strZipFile + 
						Translator.TM(" |has not been registered as updated in the registry because|:\n\n") + e.Message;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strMsg);
				}
				return false;
			}
			
			try
			{
				rkZipDate.SetValue(strZipFile,strVal);
			}
			catch(Exception e)
			{
				if(!bSilent)
				{
					strMsg = Translator.TM("|The zip file|: ") + strZipFile + 
						Translator.TM(" |has not been registered as updated in the registry because|:\n\n") + e.Message;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strMsg);
				}
				return false;
			}

			return true;
		}

		/// <summary>
		/// Registers a file association in HKEY_CLASSES_ROOT. The extension points to the ProgID
		/// "garvinix" plus the extension, so ".abc" maps to "garvinix.abc". The ProgID gets the
		/// description, a DefaultIcon and a shell\open\command. Writing to this hive generally
		/// needs elevation; any exception is logged and returns false.
		/// </summary>
		public static bool RegisterGarviNixFileType(string strGarviNixInstallDir, string strFileExtension, string strDescription, string strIcon, string strViewerLoc)
		{
			string strGarviNixFileRegName = "garvinix" + strFileExtension;
			try
			{
				RegistryKey rk = Registry.ClassesRoot.CreateSubKey(strFileExtension);
				if(rk!=null)
					rk.SetValue(null, strGarviNixFileRegName);

				
				rk = Registry.ClassesRoot.CreateSubKey(strGarviNixFileRegName);
				if(rk!=null)
				{
					rk.SetValue(null, strDescription);
				
					rk = Registry.ClassesRoot.CreateSubKey(strGarviNixFileRegName + @"\DefaultIcon");
					if(rk!=null)
					{
						// The ",0" suffix selects the first icon resource inside the file,
						// following the shell's DefaultIcon convention.
						string strIconPath = strGarviNixInstallDir + @"\Startmenu\" + strIcon + ",0";
						rk.SetValue(null, strIconPath);
					}
				}

				string strOpenCommand = strGarviNixFileRegName + @"\shell\open\command";
				string strShellCommand = strViewerLoc;
				// When strViewerLoc is not an existing file path it is treated as relative to the
				// install folder. In both cases the executable and %1, the file being opened, are
				// quoted so that paths with spaces survive.
				if(!File.Exists(strViewerLoc))
				{
					strShellCommand = "\"" + strGarviNixInstallDir + @"\" + strViewerLoc + "\" \"%1\"";
				}
				else
				{
					strShellCommand = "\"" + strShellCommand + "\" \"%1\"";
				}

				rk = Registry.ClassesRoot.CreateSubKey(strOpenCommand);
				if(rk!=null)
					rk.SetValue(null, strShellCommand);
			}
			catch(Exception e)
			{
				ExceptionHandler.Log(e, true);
				return false;
			}

			return true;
		}

		#endregion

		#region LocalServer

		/// <summary>
		/// The local server folder is kept in the PADMINPASS value of talneNex\Preferences; an
		/// empty string means no local server is configured.
		/// </summary>
		public static string GetLocalServerPath()
		{
			return GetKeyValueFromProductPreferences(TalneNexProductName, "PADMINPASS");
		}

		public static void SetLocalServerPath(string strLocalServerPath, bool bSilent)
		{
			SetKeyValueForProductPreferences(TalneNexProductName, "PADMINPASS", strLocalServerPath, bSilent);
		}

		/// <summary>
		/// True exactly when the stored local server path is non-empty; the folder itself is not
		/// checked for existence.
		/// </summary>
		public static bool LocalServerUsed()
		{
			if(GetLocalServerPath().Length > 0)
				return true;

			return false;
		}

		#endregion

		#region AutoCAD Information

		/// <summary>
		/// Lists the version subkeys under the local-machine Acad key in the registry view selected
		/// by regPlatform, through RegistryAccess.
		/// </summary>
		public static string[] GetAcadVersions(RegistryPlatform regPlatform)
		{
			return RegistryAccess.GetSubKeyNamesFromLocalMachine(@"Software\Autodesk\AutoCAD", regPlatform);
		}

		/// <summary>
		/// Reads CurVer from the current user's Acad key, opened read-only. A non-string value
		/// makes the final cast throw.
		/// </summary>
		public static string GetAcadCurrentVersion(bool bSilent)
		{
			RegistryKey rkAcadAppKey = GetAcadRegKeyForCurUser;
			string strReturnMsg = "";
			if(rkAcadAppKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The CurVer key could not be read|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			
			object objCurVer = rkAcadAppKey.GetValue("CurVer");
			if(objCurVer == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The CurVer key could not be read from|: ") + rkAcadAppKey.Name;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			return (string)objCurVer;
		}

		/// <summary>
		/// Sorts the release subkeys of one Acad version with the default string comparer and walks
		/// them from last to first. It returns the first AcadLocation found and leaves
		/// strAcadRegPath pointing at that subkey; for example, with subkeys R1 and R2, R2 is
		/// checked first. When none has a location, strAcadRegPath keeps the last path probed.
		/// </summary>
		public static string GetAcadInstallLocation(string strAcadVer, ref string strAcadRegPath, bool bSilent)
		{
			RegistryKey rkAcadAppKey = GetAcadRegKeyFromVer(strAcadVer);
			string strReturnMsg = "";
			if(rkAcadAppKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The AcadLocation key could not be read|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			string[] arSubKeys = rkAcadAppKey.GetSubKeyNames();
			
			Array.Sort(arSubKeys);
			for(int i=arSubKeys.Length-1;i>=0;i--)
			{
				strAcadRegPath = @"Software\Autodesk\AutoCAD\" + strAcadVer + @"\" + arSubKeys[i];
				rkAcadAppKey = Registry.LocalMachine.OpenSubKey(strAcadRegPath);
				object objAcadLocation = rkAcadAppKey.GetValue("AcadLocation");
			
				if(objAcadLocation != null)
					return objAcadLocation.ToString();
			}
			
			return "";
		}

		/// <summary>
		/// Same walk from last to first as GetAcadInstallLocation, but it collects every
		/// AcadLocation and maps each path to its registry key path. Hashtable.Add throws if two
		/// subkeys share the same location.
		/// </summary>
		public static ArrayList GetAcadProductsInstallPaths(string strAcadVer, ref Hashtable htAcadProductsRegPaths, bool bSilent)
		{
			ArrayList arAcadProductsInstallPaths = new ArrayList();
			htAcadProductsRegPaths = new Hashtable();
			RegistryKey rkAcadAppKey = GetAcadRegKeyFromVer(strAcadVer);
			string strReturnMsg = "";
			if(rkAcadAppKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The AcadLocation key could not be read|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return arAcadProductsInstallPaths;
			}

			string[] arSubKeys = rkAcadAppKey.GetSubKeyNames();
			string strAcadRegPath = "";
			
			Array.Sort(arSubKeys);
			for(int i=arSubKeys.Length-1;i>=0;i--)
			{
				strAcadRegPath = @"Software\Autodesk\AutoCAD\" + strAcadVer + @"\" + arSubKeys[i];
				rkAcadAppKey = Registry.LocalMachine.OpenSubKey(strAcadRegPath);
				if(rkAcadAppKey != null)
				{
					object objAcadLocation = rkAcadAppKey.GetValue("AcadLocation");
			
					if(objAcadLocation != null)
					{
						arAcadProductsInstallPaths.Add(objAcadLocation.ToString());
						htAcadProductsRegPaths.Add(objAcadLocation.ToString(), strAcadRegPath);
					}
			
				}
			}
			
			return arAcadProductsInstallPaths;
		}

		/// <summary>
		/// Returns the profile subkey names under &lt;strCurAcadReg&gt;\Profiles, dropping names
		/// that start with "&lt;&lt;". A missing key returns a one-element array holding an empty
		/// string, not an empty array, so callers see Length 1.
		/// </summary>
		public static string[] GetAcadProfileNames(string strCurAcadReg,bool bSilent)
		{
			RegistryKey rkAcadProfilesKey = Registry.CurrentUser.OpenSubKey(strCurAcadReg + @"\Profiles");
			string strReturnMsg = "";
			string[] strEmptyArray = new string[1]{""};
			if(rkAcadProfilesKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The Acad Profiles key could not be read|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return strEmptyArray;
			}
			
			if(rkAcadProfilesKey.GetSubKeyNames() == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The Acad Profiles key could not be read from|: ") + rkAcadProfilesKey.Name;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return strEmptyArray;
			}
			
			string[] arSubKeys = rkAcadProfilesKey.GetSubKeyNames();
			
			ArrayList arRet = new ArrayList();
			
			foreach(string strSubkey in arSubKeys)
			{
				if(!strSubkey.ToUpper(CultureInfo.InvariantCulture).StartsWith("<<"))
					arRet.Add(strSubkey);
			}
			
			return (string[])arRet.ToArray(typeof(string));
		}
		#endregion

		// strLoader = \\garvinix.dll
		
		public static bool WriteLoadCtrls(string strRegKey, string strLoader, bool bSilent, RegistryPlatform regPlatform)
		{
			// Switches the thread culture to the global culture so that the number in dLoadCtrls
			// is written in a locale-independent form. The finally block restores LocalCultureInfo
			// on every exit, including exceptions.
			Thread.CurrentThread.CurrentCulture = Culture.GlobalCultureInfo;
			try
			{
				string strReturnMsg = "";
				// The same value is written twice: as string text in the local-machine key and as
				// a double in the current-user key. SetValue stores a double as its string form,
				// which is why the culture switch above affects both writes.
				double dLoadCtrls = 0x0002 + 0x0000;

				// Register Loader
				bool bSuccessful = true;
				// All three local-machine writes are attempted even when one fails; bSuccessful
				// records any failure.
				if(!RegistryAccess.SetValueToLocalMachine(strRegKey, "DESCRIPTION", "garvinix Application", regPlatform, RegistryValueKind.String))
					bSuccessful = false;
				if(!RegistryAccess.SetValueToLocalMachine(strRegKey, "LOADER", strLoader, regPlatform, RegistryValueKind.String))
					bSuccessful = false;
				if(!RegistryAccess.SetValueToLocalMachine(strRegKey, "LOADCTRLS", dLoadCtrls.ToString(), regPlatform, RegistryValueKind.String))
					bSuccessful = false;

				if(!bSuccessful && !bSilent)
				{
					strReturnMsg = Translator.TM("|The load control settings could not be set successfully in|: ") + strRegKey;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				
				RegistryKey rk = Registry.CurrentUser.CreateSubKey(strRegKey);

				if (rk != null)
				{
					// The stored text begins with two backslashes, followed by the full
					// local-machine key path of the application.
					rk.SetValue("REGPATH","\\\\" + @"HKEY_LOCAL_MACHINE\SOFTWARE\GALVATEC-Soft\Application\GALVATEC-CAD");
					rk.SetValue("LOADCTRLS",dLoadCtrls);
				}
				else
				{	
					if(!bSilent)
					{
						strReturnMsg = Translator.TM("|The registry key|: ") + strRegKey + Translator.TM(" |could not be read in CurrentUser|");
						MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
					}

					bSuccessful = false;
				}

				return bSuccessful;
			}
			catch(Exception e)
			{
				ExceptionHandler.Log(e, true);
				return false;
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = Culture.LocalCultureInfo;
			}

		}
		
		#region Update Settings
		
		/// <summary>
		/// The update settings live in GARVINIX\Update Settings, which GetUpdateSettingsRegKey
		/// creates on every access. A missing value gives an empty string, and a non-string value
		/// makes the cast throw.
		/// </summary>
		public static string GetUpdateFrecuency(bool bSilent)
		{
			RegistryKey rkUpdateSettingsKey = GetUpdateSettingsRegKey;
			string strReturnMsg = "";
			if(rkUpdateSettingsKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The UpdateFrequency key could not be read|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			
			object objFrequency = rkUpdateSettingsKey.GetValue("UpdateFrequency");
			if(objFrequency == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The UpdateFrequency key could not be read from|: ") + rkUpdateSettingsKey.Name;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			return (string)objFrequency;
		}

		/// <summary>
		/// Writes UpdateFrequency as a string into the same Update Settings key read by
		/// GetUpdateFrecuency.
		/// </summary>
		public static bool SetUpdateFrecuency(string strUpdateFrecuency, bool bSilent)
		{
			RegistryKey rkUpdateSettingsKey = GetUpdateSettingsRegKey;
			string strReturnMsg = "";
			if(rkUpdateSettingsKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The UpdateFrequency key could not be updated|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return false;
			}

			try
			{
				rkUpdateSettingsKey.SetValue("UpdateFrequency", strUpdateFrecuency);
			}
			catch(Exception e)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The UpdateFrequency key could not be updated in|: ") + rkUpdateSettingsKey.Name + Translator.TM(" |because|:\n\n") + e.Message;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads LastCheckDate as raw text; no date parsing happens here.
		/// </summary>
		public static string GetLastCheckDateForUpdateFrecuency(bool bSilent)
		{
			RegistryKey rkUpdateSettingsKey = GetUpdateSettingsRegKey;
			string strReturnMsg = "";
			if(rkUpdateSettingsKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The LastCheckDate key could not be read|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			
			object objLastCheckDate = rkUpdateSettingsKey.GetValue("LastCheckDate");
			if(objLastCheckDate == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The LastCheckDate key could not be read from|: ") + rkUpdateSettingsKey.Name;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			return (string)objLastCheckDate;
		}

		/// <summary>
		/// Stores the caller's text unchanged, so the caller decides the date format that
		/// GetLastCheckDateForUpdateFrecuency later returns.
		/// </summary>
		public static bool SetLastCheckDateForUpdateFrecuency(string strLastCheckDateForUpdateFrecuency, bool bSilent)
		{
			RegistryKey rkUpdateSettingsKey = GetUpdateSettingsRegKey;
			string strReturnMsg = "";
			if(rkUpdateSettingsKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The LastCheckDate key could not be updated|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return false;
			}

			try
			{
				rkUpdateSettingsKey.SetValue("LastCheckDate", strLastCheckDateForUpdateFrecuency);
			}
			catch(Exception e)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The LastCheckDate key could not be updated in|: ") + rkUpdateSettingsKey.Name + Translator.TM(" |because|:\n\n") + e.Message;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Opens the .msi read-only through the Windows Installer COM automation object and runs a
		/// parameterized query on its Property table, binding the ? placeholder to strPropertyName
		/// through record field 1. It returns an empty string when the file is missing, is not an
		/// .msi, has no such property, or when any COM call throws.
		/// </summary>
		public static string GetMsiPropertyValue(string strMsiFilePath, string strPropertyName)
		{
			try
			{
				if(!File.Exists(strMsiFilePath))
					return "";
			
				FileInfo fi = new FileInfo(strMsiFilePath);
				if(fi.Extension.ToUpper(CultureInfo.InvariantCulture) != ".MSI")
					return "";
			
				object installerObject = Activator.CreateInstance(Type.GetTypeFromProgID("WindowsInstaller.Installer"));
				WindowsInstaller.Installer installerInstance = installerObject as WindowsInstaller.Installer;
				WindowsInstaller.Database database = installerInstance.OpenDatabase(fi.FullName, WindowsInstaller.MsiOpenDatabaseMode.msiOpenDatabaseModeReadOnly);
			
				// get the requested value
				string strSQL = "SELECT `Value` FROM `Property` WHERE Property = ?";
				WindowsInstaller.View productView = database.OpenView(strSQL);
				WindowsInstaller.Record paramRecord = installerInstance.CreateRecord(1);
				paramRecord.set_StringData(1, strPropertyName);
				productView.Execute(paramRecord);
			
				WindowsInstaller.Record productRecord = productView.Fetch();
				string strMsiPropertyValue = string.Empty;
				if(productRecord != null)
				{
					strMsiPropertyValue = productRecord.get_StringData(1);
				}

				return strMsiPropertyValue;
			}
			catch(Exception e)
			{
				string str = e.Message;
				str.ToString();
				return string.Empty;
			}
		}
		
		/// <summary>
		/// Scans the Uninstall subkeys in the given registry view and returns DisplayVersion from
		/// the first one whose DisplayName equals strMsiDisplayName, ignoring case. An empty result
		/// means there is no match; enumeration order decides between duplicates.
		/// </summary>
		public static string GetMsiDisplayVersionByMsiDisplayName(string strMsiDisplayName, RegistryPlatform regPlatform)
		{
			if(strMsiDisplayName.Trim().Length == 0)
				return "";

			string strKeyPath = m_strProductUninstallRegKeyPath;
			string[] arSubkeys = RegistryAccess.GetSubKeyNamesFromLocalMachine(strKeyPath, regPlatform);

			if(arSubkeys == null || arSubkeys.Length == 0)
				return "";

			string strSubkey = "";

			foreach(string s in arSubkeys)
			{
				strSubkey = strKeyPath + "\\" + s;
				if(RegistryAccess.GetRegValueFromLocalMachine(strSubkey, m_strDisplayNameRegValueName, regPlatform).ToUpper(CultureInfo.InvariantCulture) != strMsiDisplayName.ToUpper(CultureInfo.InvariantCulture))
					continue;

				return RegistryAccess.GetRegValueFromLocalMachine(strSubkey, m_strDisplayVersionRegValueName, regPlatform);
			}
			
			return "";
		}

		/// <summary>
		/// Like GetMsiDisplayVersionByMsiDisplayName, but matches DisplayName by a case-insensitive
		/// prefix and returns InstallLocation. For example, the prefix "abc" matches "ABC Tools 2".
		/// </summary>
		public static string GetMsiInstallLocationByMsiDisplayNamePrefix(string strMsiDisplayNamePrefix, RegistryPlatform regPlatform)
		{
			if(string.IsNullOrEmpty(strMsiDisplayNamePrefix))
				return "";

			string strKeyPath = m_strProductUninstallRegKeyPath;
			string[] arSubkeys = RegistryAccess.GetSubKeyNamesFromLocalMachine(strKeyPath, regPlatform);

			if(arSubkeys == null || arSubkeys.Length == 0)
				return "";

			string strSubkey = "";

			foreach(string s in arSubkeys)
			{
				strSubkey = strKeyPath + "\\" + s;
				if(RegistryAccess.GetRegValueFromLocalMachine(strSubkey, m_strDisplayNameRegValueName, regPlatform).ToUpperInvariant().StartsWith(strMsiDisplayNamePrefix.ToUpperInvariant()) == false)
					continue;

				return RegistryAccess.GetRegValueFromLocalMachine(strSubkey, m_strInstallLocationRegValueName, regPlatform);
			}
			
			return "";
		}

		/// <summary>
		/// An empty version string makes the version check accept any version, so this checks the
		/// name only.
		/// </summary>
		public static bool IsMsiInstalledByDisplayName(string strMsiProductName, RegistryPlatform regPlatform)
		{
			return IsMsiInstalledByDisplayNameAndVersion(strMsiProductName, "", regPlatform);
		}

		/// <summary>
		/// Matches an Uninstall entry by DisplayName, ignoring case. An empty strMsiDisplayVersion
		/// accepts any version. Otherwise DisplayVersion must equal it, ignoring case, or, when
		/// bAllowEqualOrMajorVersions is set, the decision goes to
		/// ProductVersion.IsProductVersion1MajorOrEqualToVersion2 with the found version as the
		/// first argument.
		/// </summary>
		public static bool IsMsiInstalledByDisplayNameAndVersion(string strMsiProductName, string strMsiDisplayVersion, RegistryPlatform regPlatform, bool bAllowEqualOrMajorVersions = false)
		{
			if(strMsiProductName.Trim().Length == 0)
				return false;

			string strKeyPath = m_strProductUninstallRegKeyPath;
			bool bCheckX64NodeIfx64PlatformFlag = false;
			bool bCheckX64NodeIfx64PlatformFlagAlreadyChecked = false;
			int iPassCount = 0;
			if(regPlatform == RegistryPlatform.x64)
                bCheckX64NodeIfx64PlatformFlag = true;

			do
			{
                iPassCount++;
				string[] arSubkeys = RegistryAccess.GetSubKeyNamesFromLocalMachine(strKeyPath, regPlatform);
				if(arSubkeys == null || arSubkeys.Length == 0)
					return false;

				string strSubkey = "";
				string strMsiPath = "";

				foreach(string s in arSubkeys)
				{
					strSubkey = strKeyPath + "\\" + s;

					strMsiPath = RegistryAccess.GetRegValueFromLocalMachine(strSubkey, m_strDisplayNameRegValueName, regPlatform);
					// Some entries keep their DisplayName only in an InstallProperties child key,
					// so that key is read when the entry's own value is empty.
					if(string.IsNullOrEmpty(strMsiPath))
					    strMsiPath = RegistryAccess.GetRegValueFromLocalMachine(strSubkey + @"\" + "InstallProperties", m_strDisplayNameRegValueName, regPlatform);

					if(strMsiPath.ToUpper(CultureInfo.InvariantCulture) != strMsiProductName.ToUpper(CultureInfo.InvariantCulture))
						continue;

					if(strMsiDisplayVersion.Trim().Length == 0)
						return true;

					strMsiPath = RegistryAccess.GetRegValueFromLocalMachine(strSubkey, m_strDisplayVersionRegValueName, regPlatform);

					if(bAllowEqualOrMajorVersions)
					{
						ProductVersion pv1 = ProductVersion.GetProdVerFromStringVer(strMsiPath); // Found version
						ProductVersion pv2 = ProductVersion.GetProdVerFromStringVer(strMsiDisplayVersion);  // Wanted version

						if(ProductVersion.IsProductVersion1MajorOrEqualToVersion2(pv1, pv2))
							return true;

						continue;
					}
					else if(strMsiPath.ToUpper(CultureInfo.InvariantCulture) != strMsiDisplayVersion.ToUpper(CultureInfo.InvariantCulture))
						continue;

					return true;
				}
				if((bCheckX64NodeIfx64PlatformFlag && !bCheckX64NodeIfx64PlatformFlagAlreadyChecked))
				{
					strKeyPath = m_strProductUninstallRegKeyPath;
				}
			}
			while(bCheckX64NodeIfx64PlatformFlag && !bCheckX64NodeIfx64PlatformFlagAlreadyChecked && iPassCount < 2);

            return false;
		}

        /// <summary>
        /// Reads each Uninstall entry's ModifyPath, removes an "MsiExec.exe /I" or "MsiExec.exe /X"
        /// prefix, and compares what remains to strMsiProductCode exactly. For example,
        /// "MsiExec.exe /I{ABC}" reduces to "{ABC}". Both Replace and the final comparison are
        /// case-sensitive, so a differently cased prefix or code does not match.
        /// </summary>
        public static bool IsMsiInstalledByProductCode(string strMsiProductCode, RegistryPlatform regPlatform)
        {
            if (strMsiProductCode.Trim().Length == 0)
            {
                return false;
            }

            string strKeyPath = m_strProductUninstallRegKeyPath;
            string[] arSubkeys = RegistryAccess.GetSubKeyNamesFromLocalMachine(strKeyPath, regPlatform);
            if (arSubkeys == null)
            {
                return false;
            }

            if (arSubkeys.Length == 0)
            {
                return false;
            }

            string strKeyPathSubKey = "";
            string strMsiCode = "";
            foreach (string s in arSubkeys)
            {
                strKeyPathSubKey = strKeyPath + "\\" + s;

                strMsiCode = RegistryAccess.GetRegValueFromLocalMachine(strKeyPathSubKey, "ModifyPath", regPlatform);

                if (strMsiCode.Trim().Length != 0)
                {
                    if (strMsiCode.IndexOf("MsiExec.exe /I") >= 0)
                    {
                        strMsiCode = strMsiCode.Replace("MsiExec.exe /I", "");
                    }

                    if (strMsiCode.IndexOf("MsiExec.exe /X") >= 0)
                    {
                        strMsiCode = strMsiCode.Replace("MsiExec.exe /X", "");
                    }

                    if (strMsiCode == strMsiProductCode)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion

        #region All User Profile key

        /// <summary>
        /// Reads the Personal folder from the local-machine Shell Folders key, opened read-only; a
        /// missing key or value gives an empty string.
        /// </summary>
        public static string GetAllUsersPersonal(bool bSilent)
		{
			RegistryKey rkAllUserProfileKey = GetAllUserProfileRegKey;
			string strReturnMsg = "";
			if(rkAllUserProfileKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The Personal Menu key of AllUsers profile could not be read|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			
			object objPersonalFolder = rkAllUserProfileKey.GetValue("Personal");
			if(objPersonalFolder == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The Personal key of AllUsers profile could not be read from|: ") + rkAllUserProfileKey.Name;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			return objPersonalFolder.ToString();
		}

		/// <summary>
		/// Reads the Common Desktop folder path from the same Shell Folders key.
		/// </summary>
		public static string GetAllUsersDesktop(bool bSilent)
		{
			RegistryKey rkAllUserProfileKey = GetAllUserProfileRegKey;
			string strReturnMsg = "";
			if(rkAllUserProfileKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The Common Desktop key of AllUsers profile could not be read|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			
			object objCommonDesktopFolder = rkAllUserProfileKey.GetValue("Common Desktop");
			if(objCommonDesktopFolder == null)
			{
				strReturnMsg = Translator.TM("|The Common Desktop key of AllUsers profile could not be read from|: ") + rkAllUserProfileKey.Name;
				MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				return "";
			}
			return objCommonDesktopFolder.ToString();
		}

		/// <summary>
		/// Reads the Common Start Menu folder path; FixGarviNixIcons calls this silently to find
		/// the all-users start menu.
		/// </summary>
		public static string GetAllUsersStartMenu(bool bSilent)
		{
			RegistryKey rkAllUserProfileKey = GetAllUserProfileRegKey;
			string strReturnMsg = "";
			
			if(rkAllUserProfileKey == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The Common Start Menu key of AllUsers profile could not be read|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			
			object objCommonStartMenuFolder = rkAllUserProfileKey.GetValue("Common Start Menu");
			if(objCommonStartMenuFolder == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The Common StartMenu key of AllUsers profile could not be read from|: ") + rkAllUserProfileKey.Name;
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return "";
			}
			return objCommonStartMenuFolder.ToString();
		}

        #endregion

        #region Copy In CurrentUser

        /// <summary>
        /// Checks the key in the hive chosen by GetLoggedInUserRegistryKey. When this process runs
        /// under a different account from the interactive user, that hive is the other user's hive
        /// under HKEY_USERS, not the current user's.
        /// </summary>
        public static bool ExistsKeyInCurUser(string strKeyPath)
		{
            if (GetLoggedInUserRegistryKey(strKeyPath) == null)
                return false;

			return true;
		}

		/// <summary>
		/// Recursively copies every value and subkey from strFrom to strTo within the current-user
		/// hive and creates the destination keys. Null values are skipped. Recursive calls always
		/// run silent and their results are ignored, so only a missing top-level source or an
		/// exception at this level is reported. SetValue picks the value kind from the object type,
		/// and GetValue expands REG_EXPAND_SZ data, so such values arrive as plain strings.
		/// </summary>
		public static bool CopyRegistryKeysInCurUser(string strFrom, string strTo, bool bSilent)
		{
			RegistryKey rkFrom = Registry.CurrentUser.OpenSubKey(strFrom);
			string strReturnMsg = "";
			if(rkFrom == null)
			{
				if(!bSilent)
				{
					strReturnMsg = Translator.TM("|The source registry key|: ") + strFrom + Translator.TM(" |could not be read|");
					MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
				}
				return false;
			}

			try
			{
				RegistryKey rkTo = Registry.CurrentUser.CreateSubKey(strTo);
				
				string[] strValueNames = rkFrom.GetValueNames();
				for(int i=0;i<strValueNames.Length;i++)
				{
					object objValue = rkFrom.GetValue(strValueNames[i]);
					if(objValue != null)
						rkTo.SetValue(strValueNames[i], objValue);
				}

				string[] strSubkeyNames = rkFrom.GetSubKeyNames();
				for(int j=0;j<strSubkeyNames.Length;j++)
					CopyRegistryKeysInCurUser(strFrom + @"\" + strSubkeyNames[j], strTo + @"\" + strSubkeyNames[j], true);
			}
			catch(ArgumentException)
			{
				// nothing to copy because this subkey is empty...
			}
			catch(Exception e)
			{
				ExceptionHandler.Log(e, true);
				return false;
			}
			return true;
		}

        /// <summary>
        /// The source and the destination may each be the logged-in user's hive or the local
        /// machine; any other hive returns false with a message. A current-user destination is
        /// created through GetLoggedInUserRegistryKey, whose diagnostic text is put before any
        /// later failure text. Recursive calls share strReturnMsg, so a nested message can replace
        /// the outer one, and their return values are ignored.
        /// </summary>
        public static bool CopyRegistryKeys(Microsoft.Win32.RegistryHive regHiveFrom, string strFromRegPath, Microsoft.Win32.RegistryHive regHiveTo, string strToRegPath, ref string strReturnMsg)
        {
            strReturnMsg = "";
            RegistryKey rkHK_LM_From = null;
            RegistryKey rkHK_LM_To = null;

            if (regHiveFrom == RegistryHive.CurrentUser)
            {
                rkHK_LM_From = GetLoggedInUserRegistryKey(strFromRegPath);
            }
            else if (regHiveFrom == RegistryHive.LocalMachine)
            {
                rkHK_LM_From = Registry.LocalMachine.OpenSubKey(strFromRegPath);
            }
            else
            {
                strReturnMsg = Translator.TM("|The from registry hive is not supported.|");
                return false;
            }

            if (rkHK_LM_From == null)
            {
                strReturnMsg = Translator.TM("|The source registry key: " + strFromRegPath + " could not be read.|");
                return false;
            }

            try
            {
                if (regHiveTo == RegistryHive.CurrentUser)
                {
                    rkHK_LM_To = GetLoggedInUserRegistryKey(strToRegPath, ref strReturnMsg, true);
                }
                else if (regHiveTo == RegistryHive.LocalMachine)
                {
                    rkHK_LM_To = Registry.LocalMachine.CreateSubKey(strToRegPath);
                }
                else
                {
                    strReturnMsg = Translator.TM("|The to registry hive is not supported.|");
                    return false;
                }

                if (rkHK_LM_To == null)
                {
                    strReturnMsg = (!string.IsNullOrEmpty(strReturnMsg) ? strReturnMsg + "\n\n" : "") + Translator.TM("|The to registry key could not be created.|");
                    return false;
                }

                #region Copy Value Names

                string[] strArValueNames = rkHK_LM_From.GetValueNames();
                if (strArValueNames != null && strArValueNames.Length != 0)
                {
                    for (int i = 0; i < strArValueNames.Length; i++)
                    {
                        object objValue = rkHK_LM_From.GetValue(strArValueNames[i]);
                        if (objValue != null)
                        {
                            rkHK_LM_To.SetValue(strArValueNames[i], objValue);
                        }
                    }
                }

                #endregion

                string[] strArSubkeys = rkHK_LM_From.GetSubKeyNames();
                if (strArSubkeys == null || strArSubkeys.Length == 0)
                {
                    return true;
                }
                for (int j = 0; j < strArSubkeys.Length; j++)
                {
                    CopyRegistryKeys(regHiveFrom, strFromRegPath + @"\" + strArSubkeys[j], regHiveTo, strToRegPath + @"\" + strArSubkeys[j], ref strReturnMsg);
                }
            }
            catch (ArgumentException)
            {
            }
            catch (Exception e)
            {
                strReturnMsg = Translator.TM($"|There is an error to copy registry entries from {strFromRegPath} to {strToRegPath}|") + "\n\n" + e.ToString();
                return false;
            }
            return true;
        }

		/// <summary>
		/// Opens or creates the key writable in the logged-in user's hive and overwrites strEntry
		/// only when it already exists. A missing entry leaves the key unchanged and still returns
		/// true.
		/// </summary>
		public static bool ChangeRegistryEntryValueInCurUser(string strRegKey, string strEntry, object objNewValue)
		{
			RegistryKey rkEntry = GetLoggedInUserRegistryKey(strRegKey, true);

			if(rkEntry == null)
				return false;

			bool bSuccess = true;
			
			try
			{
				if(rkEntry.GetValue(strEntry) != null)
					rkEntry.SetValue(strEntry, objNewValue);
			}
			catch(Exception e)
			{
				bSuccess = false;

				string strMsg = e.Message;
				strMsg.ToString();
			}
			
			return bSuccess;
		}

		/// <summary>
		/// Local-machine form of ChangeRegistryEntryValueInCurUser. CreateSubKey is outside the
		/// try, so a lack of write rights throws to the caller instead of returning false.
		/// </summary>
		public static bool ChangeRegistryEntryValueInLocMachine(string strRegKey, string strEntry, object objNewValue)
		{
			RegistryKey rkEntry = Registry.LocalMachine.CreateSubKey(strRegKey);

			if(rkEntry == null)
				return false;

			bool bSuccess = true;
			
			try
			{
				if(rkEntry.GetValue(strEntry) != null)
					rkEntry.SetValue(strEntry, objNewValue);
			}
			catch(Exception e)
			{
				bSuccess = false;

				string strMsg = e.Message;
				strMsg.ToString();
			}
			
			return bSuccess;
		}

        // Warning
        // If the object value is string type and the regValueKind parameter is of binary, dword or QWord types then 
        // the call of 'SetRegistryValue" method has to set another value type instead of string kind.

		public static bool CreateOrUpdateRegistryEntryValueInCurUser(string strRegKey, string strEntry, RegistryValueKind regValueKind, object objNewValue)
		{
			// Unlike ChangeRegistryEntryValueInCurUser, this writes even when the entry does not
			// exist yet, using the exact kind given in regValueKind. A conversion SetValue cannot
			// make makes it throw, and that is caught as a false result.
			RegistryKey rkEntry = GetLoggedInUserRegistryKey(strRegKey, true);

			if(rkEntry == null)
				return false;

			bool bSuccess = true;
			
			try
			{
				rkEntry.SetValue(strEntry, objNewValue, regValueKind);
			}
			catch(Exception e)
			{
				bSuccess = false;

				string strMsg = e.Message;
				strMsg.ToString();
			}
			
			return bSuccess;
		}

        // Warning
        // If the object value is string type and the regValueKind parameter is of binary, dword or QWord types then 
        // the call of 'SetRegistryValue" method has to set another value type instead of string kind.

		public static bool CreateOrUpdateRegistryEntryValueInLocMachine(string strRegKey, string strEntry, RegistryValueKind regValueKind, object objNewValue)
		{
			// Same as the current-user version, but for the local-machine hive. CreateSubKey is
			// outside the try and needs write rights there.
			RegistryKey rkEntry = Registry.LocalMachine.CreateSubKey(strRegKey);

			if(rkEntry == null)
				return false;

			bool bSuccess = true;
			
			try
			{
				rkEntry.SetValue(strEntry, objNewValue, regValueKind);
			}
			catch(Exception e)
			{
				bSuccess = false;

				string strMsg = e.Message;
				strMsg.ToString();
			}
			
			return bSuccess;
		}
		
		/// <summary>
		/// Deletes strKey with its whole subtree under the current user's GALVATEC-Soft key.
		/// DeleteSubKeyTree throws when the subkey does not exist, so a missing product also
		/// returns false.
		/// </summary>
		public static bool DeleteLordaLioRegKeys(string strKey)
		{
			RegistryKey rkAppInLocMac = LordaLioRegKey;
			if(rkAppInLocMac==null)
				return false;
			bool bSucc = true;
			try
			{
				rkAppInLocMac.DeleteSubKeyTree(strKey);
			}
			catch(Exception)
			{
				bSucc = false;
			}
			
			return bSucc;
		}
		#endregion		
			
		#region Registry Paths
		
		/// <summary>
		/// The literal equals LordaLioRegPath; CreateSubKey makes sure the root exists and returns
		/// a writable handle.
		/// </summary>
		private static RegistryKey LordaLioRegKey
		{
			get
			{
				string strRegPath = @"Software\GALVATEC-Soft";
				return Registry.CurrentUser.CreateSubKey(strRegPath);
			}
		}

		/// <summary>
		/// Created on every access, so getters that use it see a missing key only when creation
		/// fails, and any read leaves the GARVINIX key in place afterwards.
		/// </summary>
		private static RegistryKey GarviNixRegKey
		{
			get
			{
				string strRegPath = LordaLioRegPath + @"\GARVINIX";
				return Registry.CurrentUser.CreateSubKey(strRegPath);
			}
		}
		
		/// <summary>
		/// Read-only handle to the current user's Acad key; null when it is absent.
		/// </summary>
		public static RegistryKey GetAcadRegKeyForCurUser
		{
			get
			{
				return Registry.CurrentUser.OpenSubKey(@"Software\Autodesk\AutoCAD");
			}
		}
		
		private static RegistryKey GetAcadRegKeyForLocMac
		{
			get
			{
				return Registry.LocalMachine.OpenSubKey(@"Software\Autodesk\AutoCAD");
			}
		}

		/// <summary>
		/// Read-only handle to one version key in the local-machine Acad tree; null when that
		/// version is not present.
		/// </summary>
		private static RegistryKey GetAcadRegKeyFromVer(string strAcadVer)
		{
			return Registry.LocalMachine.OpenSubKey(@"Software\Autodesk\AutoCAD\" + strAcadVer);
		}
		
		/// <summary>
		/// Creates GARVINIX\Update Settings on each access and returns it writable, so the update
		/// getters and setters share one key.
		/// </summary>
		private static RegistryKey GetUpdateSettingsRegKey
		{
			get
			{
				return Registry.CurrentUser.CreateSubKey(LordaLioRegPath + @"\GARVINIX\Update Settings");
			}
		}
		
		/// <summary>
		/// Creates GARVINIX\ProxySettings on each access; all proxy readers and writers go through
		/// it.
		/// </summary>
		private static RegistryKey GetProxySettingsRegKey
		{
			get
			{
				return Registry.CurrentUser.CreateSubKey(LordaLioRegPath + @"\GARVINIX\ProxySettings");
			}
		}
		
		/// <summary>
		/// Opened read-only from the local-machine hive; the folder paths stored there are read as
		/// plain strings.
		/// </summary>
		private static RegistryKey GetAllUserProfileRegKey
		{
			get
			{
				return Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders");
			}
		}
		
		/// <summary>
		/// Same version rule as GetTalneNexModulesRegKeyFromVer: below 12 gives null, otherwise
		/// Updater\v&lt;version&gt;\Preferences is created if needed, and a failure is always
		/// shown.
		/// </summary>
		private static RegistryKey GetTalneNexPreferencesRegKeyFromVer(int iGarviNixVersion)
		{
			if(iGarviNixVersion<12)
				return null;

			string strRegPath = @"Software\GALVATEC-Soft\Updater\v" + iGarviNixVersion.ToString() + @"\Preferences";
			RegistryKey rkUpdaterKey = null;
			try
			{
				rkUpdaterKey = Registry.CurrentUser.CreateSubKey(strRegPath);
			}
			catch(Exception e)
			{
				string strReturnMsg = Translator.TM("|The Registry Key|: ") + strRegPath + Translator.TM(" |could not created because|:\n\n") + e.Message;
				MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
			}

			return rkUpdaterKey;
		}
		
		#endregion

		#region Registry Permissions

        #region Registry Values Control

        /// <summary>
        /// Generic form of the Uninstall prefix search. Among the subkeys of regSearchKeyPath, the
        /// first whose regSearchValueName value starts with regSearchValueData (ignoring case)
        /// supplies the value named regValueNameToGetValueData. For example, a DisplayName search
        /// for "abc" matches "ABC Tools" and returns that entry's requested value.
        /// </summary>
        public static string GetLocalMachineRegistryValue(RegistryPlatform regPlatform, string regSearchKeyPath, string regSearchValueName, string regSearchValueData, string regValueNameToGetValueData)
        {
            if (string.IsNullOrEmpty(regSearchValueData))
                return "";

            string[] arSubKeyNames = RegistryAccess.GetSubKeyNamesFromLocalMachine(regSearchKeyPath, regPlatform);
            if (arSubKeyNames == null || arSubKeyNames.Length == 0)
                return "";

            string strProductKeyPath = "";
            foreach (string s in arSubKeyNames)
            {
                strProductKeyPath = regSearchKeyPath + "\\" + s;
                if (RegistryAccess.GetRegValueFromLocalMachine(strProductKeyPath, regSearchValueName, regPlatform).ToUpperInvariant().StartsWith(regSearchValueData.ToUpperInvariant()) == false)
                    continue;

                return RegistryAccess.GetRegValueFromLocalMachine(strProductKeyPath, regValueNameToGetValueData, regPlatform);
            }

            return "";
        }

        /// <summary>
        /// Only the local-machine and current-user hives are supported; any other hive, a missing
        /// key or a missing value gives an empty string.
        /// </summary>
        public static string GetRegistryEntryValue(RegistryHive regHive, string regSearchKeyPath, string regSearchValueName)
        {
            RegistryKey regKey = null;
            if (regHive == RegistryHive.LocalMachine)
            {
                regKey = Registry.LocalMachine.OpenSubKey(regSearchKeyPath);
            }
            else if (regHive == RegistryHive.CurrentUser)
            {
                regKey = Registry.CurrentUser.OpenSubKey(regSearchKeyPath);
            }

            if (regKey == null)
                return "";

            object objVerStr = regKey.GetValue(regSearchValueName);
            if (objVerStr == null)
                return "";

            return objVerStr.ToString();
        }

        #endregion

        /// <summary>
        /// Serializes regOperation into a uniquely named XML file under the temp folder's
        /// &lt;GarviNixDirectoryName&gt;\Registry folder, then runs strMibeZaFilePath with that
        /// file path, quoted, as its only argument. It blocks until the child process exits and
        /// treats exit code 0 as success. The finally block always deletes the XML file, and a
        /// start failure returns false.
        /// </summary>
        public static bool RunRegistryOperation(RegistryOperation regOperation, string strMibeZaFilePath)
        {
            if (regOperation == null || !File.Exists(strMibeZaFilePath))
                return false;

            // Path.GetTempPath ends with a separator, so plain concatenation forms a valid path
            // here.
            string strTempDirPath = Path.GetTempPath() + ProductManager.Instance.GarviNixDirectoryName + @"\" + m_RegistryDirName;
            if (!System.IO.Directory.Exists(strTempDirPath))
                System.IO.Directory.CreateDirectory(strTempDirPath);

            string strFilePath = strTempDirPath + @"\" + RegistryManager.Instance.RegistryOperationXmlFileName;

            string strFileName = Path.GetFileNameWithoutExtension(strFilePath);
            // Only the base name of RegistryOperationXmlFileName is kept, and a GUID is added to
            // it, so "Name.xml" becomes "Name_<guid>.xml"; repeated or concurrent runs therefore
            // never share a file.
            strFilePath = strTempDirPath + @"\" + strFileName + "_" + Guid.NewGuid().ToString() + ".xml";

            if (!RegistryOperation.SerializeRegistryOperation(regOperation, strFilePath))
                return false;

            if (!File.Exists(strFilePath))
                return false;

            string strArgs = "\"" + strFilePath + "\"";

            Process proRegistryExec = null;
            int iExitCode = -1;

            try
            {
                proRegistryExec = new Process();
                ProcessStartInfo psiRegistryApp = new ProcessStartInfo(strMibeZaFilePath, strArgs);
                proRegistryExec.StartInfo = psiRegistryApp;
                proRegistryExec.Start();
                proRegistryExec.WaitForExit();
                iExitCode = proRegistryExec.ExitCode;
            }
            catch (Exception e)
            {
                string strMsg = e.Message;
                strMsg.ToString();
                return false;
            }
            finally
            {
                if (proRegistryExec != null)
                    proRegistryExec.Close();

                if (File.Exists(strFilePath))
                    File.Delete(strFilePath);
            }

            if (iExitCode == 0)     // Exit with 0 code if the process has been ok.
                return true;

            return false;
        }

        /// <summary>
        /// Depth-first walk over the subkeys of regKeyRoot. A child whose name equals
        /// strSearchKeyToDelete is deleted with its whole tree and not searched further; every
        /// other child is opened writable and searched recursively. Keys that cannot be opened or
        /// deleted are skipped without a message, so the result is best-effort.
        /// </summary>
        public static void SearchAndDeleteSubKeys(RegistryKey regKeyRoot, string strSearchKeyToDelete)
        {
            if (regKeyRoot == null || string.IsNullOrEmpty(strSearchKeyToDelete))
                return;

            string[] arSubKeys = regKeyRoot.GetSubKeyNames();
            if (arSubKeys == null || arSubKeys.Length == 0)
                return;

            foreach (string s in arSubKeys)
            {
                if (string.IsNullOrEmpty(s))
                    continue;

                try
                {
                    using (RegistryKey rkSon = regKeyRoot.OpenSubKey(s, true))
                    {
                        if (rkSon == null)
                            continue;

                        // Registry names ignore case but this comparison does not, so only a child
                        // with exactly the same casing is deleted.
                        if (string.Compare(s, strSearchKeyToDelete) == 0)
                        {
                            try
                            {
                                regKeyRoot.DeleteSubKeyTree(strSearchKeyToDelete);
                                continue;
                            }
                            catch (System.Exception )
                            {
                            }
                        }

                        SearchAndDeleteSubKeys(rkSon, strSearchKeyToDelete);
                    }
                }
                catch (System.Security.SecurityException )
                {
                }
                catch (System.Exception )
                {
                }
            }
        }

        /// <summary>
        /// The root is opened writable because the deletions below go through handles derived from
        /// it.
        /// </summary>
        public static void Delete_HSBBEAM_KeysBelowCurrentUser()
        {
            // Search and delete the GALVATEC-BEAM key below the Autodesk key of the Current User
            RegistryKey rkSoftKey = Registry.CurrentUser.OpenSubKey(AutodeskRegPath, true);
            if (rkSoftKey == null)  // In Terminal Server It does not exists, so very important
                return;

            SearchAndDeleteSubKeys(rkSoftKey, m_strHSBBEAM_RegKeyName);
        }

        #endregion


        #region Copy Frome LM to CurrentUser

        #region LordaLio User Profile

        /// <summary>
        /// Read-only handle to LordaLioRegPath\GALVATEC-CAD, the key written by SetCompanyPath and
        /// CreateOrOpenGarviNixRegKey; it differs from the GARVINIX key.
        /// </summary>
        private static RegistryKey GetGarviNixRegKey
		{
			get
			{
				return Registry.CurrentUser.OpenSubKey(@"Software\GALVATEC-Soft\GALVATEC-CAD");
			}
		}

		/// <summary>
		/// Writable handle to the same GALVATEC-CAD key as GetGarviNixRegKey, created if needed.
		/// </summary>
		private static RegistryKey CreateOrOpenGarviNixRegKey
		{
			get
			{
				return Registry.CurrentUser.CreateSubKey(@"Software\GALVATEC-Soft\GALVATEC-CAD");
			}
		}


        #endregion
        #region Logged In User & Sid

        private static string GetUserLoggedIn()
        {
            string strAccountUser = "";
            string strInfoUser = "";

            if (string.IsNullOrEmpty(strInfoUser))
            {
                strInfoUser = ProcessesManager.Instance.GetUserNameRunningExplorerExe();
            }

            if (string.IsNullOrEmpty(strInfoUser))
                return "";

            char[] c = { '\\' };
            string[] arInfo = strInfoUser.Split(c);
            if (arInfo.Length > 1)
                strAccountUser = arInfo[1];
            else
                strAccountUser = arInfo[0];

            return strAccountUser;
        }

        /// <summary>
        /// Resolves the bare account name to its SID text through NTAccount.Translate. A name that
        /// cannot be mapped throws, the error is written to the console, and the result is an empty
        /// string.
        /// </summary>
        private static string GetUserSid(string strUser)
        {
            if (string.IsNullOrEmpty(strUser))
                return "";

            NTAccount ntAccount = new NTAccount(strUser);
            if (ntAccount == null)
                return "";

            SecurityIdentifier sid = null;
            try
            {
                sid = (SecurityIdentifier)ntAccount.Translate(typeof(SecurityIdentifier));
            }
            catch (System.Exception objError)
            {
                sid = null;
                Console.WriteLine(objError.ToString());
            }
            if (sid == null)
                return "";
            return sid.ToString();
        }

        /// <summary>
        /// Chooses the hive for strInternalKeyPath. The current-user hive is used when no
        /// interactive user is found, when that user equals Environment.UserName (ignoring case),
        /// or when the SID cannot be resolved. Otherwise the path is
        /// HKEY_USERS\&lt;SID&gt;\&lt;path&gt;, which exists only while that user's hive is loaded.
        /// bCreateIfNotExists selects a writable CreateSubKey over a read-only OpenSubKey, and
        /// strReturnMsg always states which branch was taken.
        /// </summary>
        public static RegistryKey GetLoggedInUserRegistryKey(string strInternalKeyPath, ref string strReturnMsg, bool bCreateIfNotExists = false)
        {
            RegistryKey rkHklmUserRegister = null;
            string strUser = GetUserLoggedIn();

            if (string.IsNullOrEmpty(strUser))
            {
                strReturnMsg = "The name of the user logged in could not be recovered, so the registry key will be checked in the Current User path.";
                if (bCreateIfNotExists)
                    rkHklmUserRegister = Registry.CurrentUser.CreateSubKey(strInternalKeyPath, true);
                else
                    rkHklmUserRegister = Registry.CurrentUser.OpenSubKey(strInternalKeyPath);

                return rkHklmUserRegister;
            }

            if (string.Compare(strUser, Environment.UserName, true) == 0)
            {
                strReturnMsg = "The registry key path: '" + strInternalKeyPath + "' was used from the Current User path.";
                if (bCreateIfNotExists)
                    rkHklmUserRegister = Registry.CurrentUser.CreateSubKey(strInternalKeyPath, true);
                else
                    rkHklmUserRegister = Registry.CurrentUser.OpenSubKey(strInternalKeyPath);

                return rkHklmUserRegister;
            }

            string strSID = GetUserSid(strUser);
            if (string.IsNullOrEmpty(strSID))
            {
                strReturnMsg = "The sid of the '" + strUser + "' user logged in could not be recovered, so the registry key will be checked in the Current User path.";
                if (bCreateIfNotExists)
                    rkHklmUserRegister = Registry.CurrentUser.CreateSubKey(strInternalKeyPath, true);
                else
                    rkHklmUserRegister = Registry.CurrentUser.OpenSubKey(strInternalKeyPath);

                return rkHklmUserRegister;
            }

			strReturnMsg = $"The registry key path: '{strInternalKeyPath}' has been checked for: User = {strUser} & Sid = {strSID}";
			string strSidPathToSoftGalvatec = strSID + @"\" + strInternalKeyPath;

            if (bCreateIfNotExists)
                rkHklmUserRegister = Registry.Users.CreateSubKey(strSidPathToSoftGalvatec, true);
            else
                rkHklmUserRegister = Registry.Users.OpenSubKey(strSidPathToSoftGalvatec);

            return rkHklmUserRegister;
        }

        /// <summary>
        /// Convenience overload that discards the explanatory message.
        /// </summary>
        public static RegistryKey GetLoggedInUserRegistryKey(string strInternalKeyPath, bool bCreateIfNotExists = false)
        {
            string strMsg = "";
            return GetLoggedInUserRegistryKey(strInternalKeyPath, ref strMsg, bCreateIfNotExists);
        }

        #endregion

        #endregion

        #region Program And Features

        /// <summary>
        /// Only the creation of the Uninstall key goes through the external executable. The value
        /// writes that follow call RegistryAccess directly and their results are ignored, so once
        /// the key exists the method returns true even if some values fail. InstallLocation,
        /// DisplayIcon and InstallSource are written only when their path exists, and EstimatedSize
        /// only when it is positive.
        /// </summary>
        public static bool RegisterAppInProgramAndFeatures(ProductSetupInfo proSetupInfo, string strMibeZaFilePath)
		{
			// This method uses a process to execute sometings in the Registry because this method has been developing to be executed in Administrator Mode or in x64 process.

			if(proSetupInfo == null || !File.Exists(strMibeZaFilePath))
				return false;

			// Step 1 - Create the entry in the Registry Software\Microsoft\Windows\CurrentVersion\Uninstall\ProgramName

            RegistryPlatform regPlatform = RegistryPlatform.Win32;
            // The registry view follows the process bitness, so a 64-bit process writes the 64-bit
            // Uninstall view and a 32-bit one writes the 32-bit view.
            if (ProcessPlatform.Is64Bit()) regPlatform = RegistryPlatform.x64;

			RegistrySubKeyData rsk1 = new RegistrySubKeyData(m_strProductUninstallRegKeyPath + "\\", proSetupInfo.ProductName, regPlatform);
			RegistryOperation ro1 = new RegistryOperation(RegistryOperationOption.CreateSubKeyInLocalMachine, rsk1);
			if(!RunRegistryOperation(ro1, strMibeZaFilePath))
				return false;

			RegistryAccess.SetValueToLocalMachine(m_strProductUninstallRegKeyPath + "\\" + proSetupInfo.ProductName, m_strDisplayNameRegValueName, proSetupInfo.ProductDisplayName, regPlatform, RegistryValueKind.String);

            if (!string.IsNullOrEmpty(proSetupInfo.ProductUninstallerCommandToTriggerAtUninstallTime))
            {
				RegistryAccess.SetValueToLocalMachine(m_strProductUninstallRegKeyPath + "\\" + proSetupInfo.ProductName, m_strUninstallStringDateRegValueName, proSetupInfo.ProductUninstallerCommandToTriggerAtUninstallTime, regPlatform, RegistryValueKind.String);
            }
			
			if(System.IO.Directory.Exists(proSetupInfo.ProductInstallPath))
                RegistryAccess.SetValueToLocalMachine(m_strProductUninstallRegKeyPath + "\\" + proSetupInfo.ProductName, m_strInstallLocationRegValueName, proSetupInfo.ProductInstallPath, regPlatform, RegistryValueKind.String);
			
			if(System.IO.File.Exists(proSetupInfo.ProductIconFilePath))
				RegistryAccess.SetValueToLocalMachine(m_strProductUninstallRegKeyPath + "\\" + proSetupInfo.ProductName, m_strDisplayIconRegValueName, proSetupInfo.ProductIconFilePath, regPlatform, RegistryValueKind.String);

			RegistryAccess.SetValueToLocalMachine(m_strProductUninstallRegKeyPath + "\\" + proSetupInfo.ProductName, m_strPublisherRegValueName, proSetupInfo.PublisherCompanyName, regPlatform, RegistryValueKind.String);

			if(System.IO.Directory.Exists(proSetupInfo.ProductSetupDirPath))
				RegistryAccess.SetValueToLocalMachine(m_strProductUninstallRegKeyPath + "\\" + proSetupInfo.ProductName, m_strInstallSourceRegValueName, proSetupInfo.ProductSetupDirPath, regPlatform, RegistryValueKind.String);

			RegistryAccess.SetValueToLocalMachine(m_strProductUninstallRegKeyPath + "\\" + proSetupInfo.ProductName, m_strRegOwnerRegValueName, proSetupInfo.OwnerCompanyName, regPlatform, RegistryValueKind.String);
			RegistryAccess.SetValueToLocalMachine(m_strProductUninstallRegKeyPath + "\\" + proSetupInfo.ProductName, m_strRegCompanyRegValueName, proSetupInfo.CompanyName, regPlatform, RegistryValueKind.String);

			// Http Links
			RegistryAccess.SetValueToLocalMachine(m_strProductUninstallRegKeyPath + "\\" + proSetupInfo.ProductName, m_strHelpLinkRegValueName, proSetupInfo.HelpHttpLink, regPlatform, RegistryValueKind.String);
			RegistryAccess.SetValueToLocalMachine(m_strProductUninstallRegKeyPath + "\\" + proSetupInfo.ProductName, m_strURLInfoAboutRegValueName, proSetupInfo.URLInfoAbout, regPlatform, RegistryValueKind.String);

			// Versionning
			RegistryAccess.SetValueToLocalMachine(m_strProductUninstallRegKeyPath + "\\" + proSetupInfo.ProductName, m_strDisplayVersionRegValueName, proSetupInfo.DisplayVersion, regPlatform, RegistryValueKind.String);
			RegistryAccess.SetValueToLocalMachine(m_strProductUninstallRegKeyPath + "\\" + proSetupInfo.ProductName, m_strVersionMajorRegValueName, proSetupInfo.VersionMajor, regPlatform, RegistryValueKind.String);

			// Other requirements
			RegistryAccess.SetValueToLocalMachine(m_strProductUninstallRegKeyPath + "\\" + proSetupInfo.ProductName, m_strNoModifyRegValueName, Convert.ToInt32(proSetupInfo.NoModify), regPlatform, RegistryValueKind.DWord);
			// Convert.ToInt32 turns the boolean flags into 1 or 0 for the DWORD values.
			RegistryAccess.SetValueToLocalMachine(m_strProductUninstallRegKeyPath + "\\" + proSetupInfo.ProductName, m_strNoRepairRegValueName, Convert.ToInt32(proSetupInfo.NoRepair), regPlatform, RegistryValueKind.DWord);

			// Estimated Size
			if(proSetupInfo.ProductInstallDirectorySizeInKB > 0)
                RegistryAccess.SetValueToLocalMachine(m_strProductUninstallRegKeyPath + "\\" + proSetupInfo.ProductName, m_strEstimatedSizeRegValueName, proSetupInfo.ProductInstallDirectorySizeInKB, regPlatform, RegistryValueKind.DWord);

			// Comments & Instalation Date: yyyyMMdd
			RegistryAccess.SetValueToLocalMachine(m_strProductUninstallRegKeyPath + "\\" + proSetupInfo.ProductName, m_strCommentsRegValueName, proSetupInfo.Comments, regPlatform, RegistryValueKind.String);
			// The format must stay yyyyMMdd, because GetProductInstallationDateFromRegistry parses
			// exactly this pattern.
			RegistryAccess.SetValueToLocalMachine(m_strProductUninstallRegKeyPath + "\\" + proSetupInfo.ProductName, m_strInstallDateRegValueName, DateTime.Now.ToString("yyyyMMdd"), regPlatform, RegistryValueKind.String);

			return true;
		}

		/// <summary>
		/// Reads DisplayVersion from the product's Uninstall entry in the view matching the process
		/// bitness; an empty name gives an empty string.
		/// </summary>
		public static string GetProductVersionFromRegistry(string strProductName)
		{
			if(string.IsNullOrEmpty(strProductName))
				return "";

            RegistryPlatform regPlatform = RegistryPlatform.Win32;
            if (ProcessPlatform.Is64Bit()) regPlatform = RegistryPlatform.x64;

			return RegistryAccess.GetRegValueFromLocalMachine(m_strProductUninstallRegKeyPath + "\\" + strProductName, m_strDisplayVersionRegValueName, regPlatform);
		}

		/// <summary>
		/// Returns DateTime.MinValue for an empty name or a missing value. ParseExact with a null
		/// provider uses the current culture and throws FormatException for any value not in the
		/// eight-digit yyyyMMdd shape, such as one with separators.
		/// </summary>
		public static DateTime GetProductInstallationDateFromRegistry(string strProductName)
		{
			DateTime dtRet = Convert.ToDateTime(null);
			if(string.IsNullOrEmpty(strProductName))
				return dtRet;

            RegistryPlatform regPlatform = RegistryPlatform.Win32;
            if (ProcessPlatform.Is64Bit()) regPlatform = RegistryPlatform.x64;

			string strDateInString = RegistryAccess.GetRegValueFromLocalMachine(m_strProductUninstallRegKeyPath + "\\" + strProductName, m_strInstallDateRegValueName, regPlatform);
			if(string.IsNullOrEmpty(strDateInString))
				return dtRet;

			dtRet = DateTime.ParseExact(strDateInString, @"yyyyMMdd", null);

			return dtRet;
		}

		/// <summary>
		/// Deleting the Uninstall key is done entirely by the external executable; the result is
		/// its exit-code check.
		/// </summary>
		public static bool UnregisterAppFromProgramAndFeatures(string strProductName, string strMibeZaFilePath)
		{
			if(string.IsNullOrEmpty(strProductName))
				return false;

			// Step 1 - Delete the entry in the Registry Software\Microsoft\Windows\CurrentVersion\Uninstall\ProgramName
            RegistryPlatform regPlatform = RegistryPlatform.Win32;
            if (ProcessPlatform.Is64Bit()) regPlatform = RegistryPlatform.x64;

			RegistrySubKeyData rsk1 = new RegistrySubKeyData(m_strProductUninstallRegKeyPath + "\\", strProductName, regPlatform);
			RegistryOperation ro1 = new RegistryOperation(RegistryOperationOption.DeleteKeyFromLocalMachine, rsk1);
            if (!RunRegistryOperation(ro1, strMibeZaFilePath))
				return false;

			return true;
		}

		#endregion

		#region Proxy Control

		/// <summary>
		/// SetShowProxyConfigMessage stores a bool, which SetValue writes as the text "True" or
		/// "False", so the string cast here succeeds and Convert.ToBoolean parses it. Any value
		/// that cannot be cast or parsed gives false.
		/// </summary>
		public static bool GetShowProxyConfigurationMessage()
		{
			RegistryKey rkProxySettingsKey = GetProxySettingsRegKey;
			if(rkProxySettingsKey == null)
				return false;
			
			object objValue = null;
			
			objValue = rkProxySettingsKey.GetValue("SHOW_PROXY_CONFIGURATION_MESSAGE");
			bool bRet;
			if(objValue != null)
			{		
				try
				{
					bRet = Convert.ToBoolean((string)objValue);
				}
				catch(Exception)
				{
					bRet = false;
				}
			}
			else
				return false;

			return bRet;
		}

		/// <summary>
		/// Proxy getters read from GARVINIX\ProxySettings, which is created on access; a missing
		/// value gives an empty string, and a non-string value makes the cast throw.
		/// </summary>
		public static string GetProxyDomain()
		{
			RegistryKey rkProxySettingsKey = GetProxySettingsRegKey;
			if(rkProxySettingsKey == null)
				return "";
			
			object objValue = null;
			
			objValue = rkProxySettingsKey.GetValue("DOMAIN");
				
			if(objValue == null)
				return "";

			return (string)objValue;
		}

		/// <summary>
		/// Returns PASSWORD exactly as SetProxySettingsInReg stored it; no transformation is
		/// applied in either direction.
		/// </summary>
		public static string GetProxyPassword()
		{
			RegistryKey rkProxySettingsKey = GetProxySettingsRegKey;
			if(rkProxySettingsKey == null)
				return "";
			
			object objValue = null;
			
			objValue = rkProxySettingsKey.GetValue("PASSWORD");
				
			if(objValue == null)
				return "";

			return (string)objValue;
		}

		public static string GetProxyUserName()
		{
			RegistryKey rkProxySettingsKey = GetProxySettingsRegKey;
			if(rkProxySettingsKey == null)
				return "";
			
			object objValue = null;
			
			objValue = rkProxySettingsKey.GetValue("USERNAME");
				
			if(objValue == null)
				return "";

			return (string)objValue;
		}

		/// <summary>
		/// USE_ANONYMOUS_USER is stored as bool text; ToString followed by Convert.ToBoolean gives
		/// false for a missing value or text that cannot be parsed.
		/// </summary>
		public static bool ProxyUseAnonymousUser()
		{
			RegistryKey rkProxySettingsKey = GetProxySettingsRegKey;
			if(rkProxySettingsKey == null)
				return false;
			
			object objValue = null;
			
			objValue = rkProxySettingsKey.GetValue("USE_ANONYMOUS_USER");
					
			if(objValue == null)
				return false;

			try
			{
				return Convert.ToBoolean(objValue.ToString());
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// PORT is stored as the string passed to SetProxySettingsInReg. Non-numeric text, a value
		/// outside the int range, or a missing value all give 0.
		/// </summary>
		public static int GetProxyPort()
		{
			RegistryKey rkProxySettingsKey = GetProxySettingsRegKey;
			if(rkProxySettingsKey == null)
				return 0;
			
			object objValue = null;
			
			objValue = rkProxySettingsKey.GetValue("PORT");
					
			if(objValue == null)
				return 0;

			try
			{
				return Convert.ToInt32((string)objValue);
			}
			catch(Exception)
			{
				return 0;
			}
		}

		/// <summary>
		/// Returns HOST as stored; an empty string means no host has been saved.
		/// </summary>
		public static string GetProxyHost()
		{
			RegistryKey rkProxySettingsKey = GetProxySettingsRegKey;
			if(rkProxySettingsKey == null)
				return "";
			
			object objValue = null;
			
			objValue = rkProxySettingsKey.GetValue("HOST");
				
			if(objValue == null)
				return "";

			return (string)objValue;
		}

		/// <summary>
		/// PROXY_SETTINGS_ENABLED is written from a bool and so reads back as "True" or "False";
		/// every failure path returns false.
		/// </summary>
		public static bool GetPxoxySettingsEnabled()
		{
			RegistryKey rkProxySettingsKey = GetProxySettingsRegKey;
			if(rkProxySettingsKey == null)
				return false;
			
			object objValue = null;
			
			try
			{
				objValue = rkProxySettingsKey.GetValue("PROXY_SETTINGS_ENABLED");
			}
			catch(Exception)
			{
				return false;
			}
			
			if(objValue == null)
				return false;

			try
			{
				return Convert.ToBoolean((string)objValue);
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Shorter overload that always stores false for USE_ANONYMOUS_USER.
		/// </summary>
		public static bool SetProxySettingsInReg(bool bEnableProxy, string strProxyHost, string strProxyPort, string strProxyUserName, string strProxyPassword, string strProxyDomain)
		{
			return SetProxySettingsInReg(bEnableProxy, strProxyHost, strProxyPort, false, strProxyUserName, strProxyPassword, strProxyDomain);
		}

		/// <summary>
		/// Writes all the settings unconditionally and updates Proxy.ProxyEnable in memory right
		/// after the enabled flag. SetValue throws ArgumentNullException for any null string
		/// argument, after the earlier values have already been written.
		/// </summary>
		public static bool SetProxySettingsInReg(bool bEnableProxy, string strProxyHost, string strProxyPort, bool bUseAnnonymousUser, string strProxyUserName, string strProxyPassword, string strProxyDomain)
		{
			RegistryKey rkProxySettingsKey = GetProxySettingsRegKey;
			if(rkProxySettingsKey == null)
				return false;
			
			rkProxySettingsKey.SetValue("PROXY_SETTINGS_ENABLED", bEnableProxy);
			Proxy.ProxyEnable = bEnableProxy;

			rkProxySettingsKey.SetValue("HOST", strProxyHost);
			rkProxySettingsKey.SetValue("PORT", strProxyPort);
			rkProxySettingsKey.SetValue("USE_ANONYMOUS_USER", bUseAnnonymousUser.ToString());
			rkProxySettingsKey.SetValue("USERNAME", strProxyUserName);
			rkProxySettingsKey.SetValue("PASSWORD", strProxyPassword);
			rkProxySettingsKey.SetValue("DOMAIN", strProxyDomain);

			return true;
		}

		/// <summary>
		/// The bool is stored as "True" or "False" text, which GetShowProxyConfigurationMessage
		/// parses back.
		/// </summary>
		public static bool SetShowProxyConfigMessage(bool bShowProxyConfigMessage)
		{
			RegistryKey rkProxySettingsKey = GetProxySettingsRegKey;
			if(rkProxySettingsKey == null)
				return false;
			
			rkProxySettingsKey.SetValue("SHOW_PROXY_CONFIGURATION_MESSAGE", bShowProxyConfigMessage);

			return true;
		}

		#endregion

		#region Reading and Storing Info in Registry
		
		//reading old values of registry for update

		#region TslShare

		private static string TslShareCurrentUserRegistryPath { get { return "Software\\GALVATEC-SOFT\\GALVATEC-CAD\\BelviTorShare"; } }

		/// <summary>
		/// Read-only handle to the BelviTorShare key. The path spells GALVATEC-SOFT in upper case,
		/// but registry names ignore case, so it lies in the same tree as LordaLioRegPath.
		/// </summary>
		private static RegistryKey GetTslShareCurrentUserRegKey
		{
			get
			{
				return Registry.CurrentUser.OpenSubKey(TslShareCurrentUserRegistryPath);
			}
		}

        /// <summary>
        /// Fills only the ref arguments whose values exist; the others keep the caller's values.
        /// The password is read only when the remember flag is true, whether that flag was read
        /// from the key or came in from the caller because AuthorRememberPass is missing. Returns
        /// false only when the key is absent.
        /// </summary>
        public static bool GetAuthorLoginInformation(ref string strLogin, ref string strPassword, ref bool bolRememberPassword)
		{
			RegistryKey rkGarviNixRegKey = GetTslShareCurrentUserRegKey;
			if(rkGarviNixRegKey == null)
				return false;
			
			object objAuthor = rkGarviNixRegKey.GetValue("AuthorLogin");
			if(objAuthor != null)
				strLogin = objAuthor.ToString();

			object objRememberPass = rkGarviNixRegKey.GetValue("AuthorRememberPass");
			if(objRememberPass != null)
				bolRememberPassword = Convert.ToBoolean(objRememberPass.ToString());

			if(bolRememberPassword)
			{
				object objPassword = rkGarviNixRegKey.GetValue("AuthorPass");
				if(objPassword != null)
					strPassword = objPassword.ToString();
			}
			return true;
		}
		
		#region Information to save
		
		/// <summary>
		/// When bRememberPassword is false, an empty AuthorPass is written so that a password
		/// stored earlier is replaced. The remember flag is stored as bool text, which
		/// GetAuthorLoginInformation parses with Convert.ToBoolean.
		/// </summary>
		public static void SaveAuthorLoginInformation(string strAlias, string strPassword, bool bRememberPassword, bool bSilent)
		{
			try
			{
				RegistryKey rkGarviNixTslShareKey = Registry.CurrentUser.CreateSubKey(TslShareCurrentUserRegistryPath);
				if(rkGarviNixTslShareKey == null)
				{
					if(!bSilent)
					{
						string strReturnMsg = Translator.TM("|The AuthorInformation keys could not be updated|");
						MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
					}
					return;
				}
				rkGarviNixTslShareKey.SetValue("AuthorLogin", strAlias);
				rkGarviNixTslShareKey.SetValue("AuthorRememberPass", bRememberPassword);

				if(!bRememberPassword)
					strPassword = "";
                rkGarviNixTslShareKey.SetValue("AuthorPass", strPassword);
            }
			catch(Exception e)
			{
				ExceptionHandler.Log(e, true);
			}
		}
		
		/// <summary>
		/// Compares with ==, so the match is case-sensitive even though registry value names are
		/// not.
		/// </summary>
		private static bool ExistValueRegistry(RegistryKey regPath, string strRegistryValueName)
		{
			foreach(string strRegistryValueNames in regPath.GetValueNames())
			{
				if(strRegistryValueNames == strRegistryValueName)
					return true;
			}

			return false;
		}
		
		/// <summary>
		/// Uses DownloadPathTslFiles when it is present; bError set to true marks that a stored
		/// path was found. Otherwise the path falls back to MyDocuments\belviTor share, which also
		/// happens when the key is missing and GetValue on a null handle throws. The chosen folder
		/// is created if needed, and creation errors are logged.
		/// </summary>
		public static void GetDownloadPath(ref string strDownloadPath)
		{
			bool bError = false;
			try
			{
				RegistryKey rkGarviNixDownloadPath = GetTslShareCurrentUserRegKey;
				object objDownloadPath = rkGarviNixDownloadPath.GetValue("DownloadPathTslFiles");
				if(objDownloadPath != null)
				{
					strDownloadPath = objDownloadPath.ToString();
					bError = true;
				}
			}
			catch(Exception)
			{
				// nothing to do
				bError = false;
			}

			if(!bError)
			{
				strDownloadPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
				strDownloadPath = strDownloadPath + @"\belviTor share";
			}

			try
			{
				if(!System.IO.Directory.Exists(strDownloadPath))
					System.IO.Directory.CreateDirectory(strDownloadPath);
			}
			catch(Exception e)
			{
				ExceptionHandler.Log(e, true);
			}
		}
		
		/// <summary>
		/// The values are read back through ToString and Convert.ToInt32; a missing key or value
		/// throws inside the try and sets both sizes to 0.
		/// </summary>
		public static void GetSizeMain(ref int iMainWith, ref int iMainHeight)
		{
			try
			{
				RegistryKey rkGarviNixRegKey = GetTslShareCurrentUserRegKey;
				iMainWith = Convert.ToInt32(rkGarviNixRegKey.GetValue("FormMainWidth").ToString());
				iMainHeight = Convert.ToInt32(rkGarviNixRegKey.GetValue("FormMainHeight").ToString());
			}
			catch(Exception)
			{
				iMainWith = 0;
				iMainHeight = 0;
			}
		}

		/// <summary>
		/// Reads GALVATEC-LANG from the GALVATEC-CAD key, while GetGalvatecLanguage reads the value
		/// of the same name from the GARVINIX key.
		/// </summary>
		public static bool GetGarviNixLanguage(ref string strLanguage)
		{
			strLanguage = "";
			RegistryKey rkGarviNixRegKey = GetGarviNixRegKey;
			if(rkGarviNixRegKey == null)
				return false;

			object objLanguage = rkGarviNixRegKey.GetValue("GALVATEC-LANG");
			if(objLanguage == null)
				return false;

			strLanguage = objLanguage.ToString();
			return true;
		}

		/// <summary>
		/// Writes into GALVATEC-CAD, the key GetGarviNixLanguage reads; errors are logged, not
		/// returned.
		/// </summary>
		public static void SetGarviNixLanguage(string strLanguage, bool bSilent)
		{
			try
			{
				RegistryKey rkGarviNixTslShareKey = CreateOrOpenGarviNixRegKey;
				if(rkGarviNixTslShareKey == null)
				{
					if(!bSilent)
					{
						string strReturnMsg = Translator.TM("|The Language key could not be updated|");
						MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
					}
					return;
				}
				rkGarviNixTslShareKey.SetValue("GALVATEC-LANG", strLanguage);
			}
			catch(Exception e)
			{
				ExceptionHandler.Log(e, true);
			}
		}

		/// <summary>
		/// Stores the path read by GetDownloadPath; nothing checks here that the folder exists.
		/// </summary>
		public static void SetDownloadPath(string strPath, bool bSilent)
		{
			try
			{
				RegistryKey rkGarviNixTslShareKey = Registry.CurrentUser.CreateSubKey(TslShareCurrentUserRegistryPath);
				if(rkGarviNixTslShareKey == null)
				{
					if(!bSilent)
					{
						string strReturnMsg = Translator.TM("|The DownloadPathTslFiles key could not be updated|");
						MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
					}
					return;
				}
				rkGarviNixTslShareKey.SetValue("DownloadPathTslFiles", strPath);
			}
			catch(Exception e)
			{
				ExceptionHandler.Log(e, true);
			}
		}
		
		/// <summary>
		/// The sizes are stored as DWORDs, because SetValue infers that kind from int; GetSizeMain
		/// converts them back through their text form.
		/// </summary>
		public static void SetSizeMain(int iMainWith, int iMainHeight, bool bSilent)
		{
            try
			{
				RegistryKey rkGarviNixTslShareKey = Registry.CurrentUser.CreateSubKey(TslShareCurrentUserRegistryPath);
				if(rkGarviNixTslShareKey == null)
				{
					if(!bSilent)
					{
						string strReturnMsg = Translator.TM("|The FormMainWidth and FormMainHeight key could not be updated|");
						MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
					}
					return;
				}
				rkGarviNixTslShareKey.SetValue("FormMainWidth", iMainWith);
				rkGarviNixTslShareKey.SetValue("FormMainHeight", iMainHeight);
			}
			catch(Exception e)
			{
				ExceptionHandler.Log(e, true);
			}
		}

		/// <summary>
		/// Writes the Language value of the BelviTorShare key, separate from the GALVATEC-LANG
		/// values elsewhere.
		/// </summary>
		public static void SetLanguage(string strValue, bool bSilent)
		{
            try
			{
				RegistryKey rkGarviNixTslShareKey = Registry.CurrentUser.CreateSubKey(TslShareCurrentUserRegistryPath);
				if(rkGarviNixTslShareKey == null)
				{
					if(!bSilent)
					{
						string strReturnMsg = Translator.TM("|The Language key could not be updated|");
						MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
					}
					return;
				}
				rkGarviNixTslShareKey.SetValue("Language", strValue);
			}
			catch(Exception e)
			{
				ExceptionHandler.Log(e, true);
			}
		}
		
		/// <summary>
		/// Reads the Language value from the BelviTorShare key; a missing key or value leaves
		/// strLanguage empty.
		/// </summary>
		public static void GetLanguage(string strRegistryPath, ref string strLanguage)
		{
			strLanguage = "";
			RegistryKey rkGarviNixRegKey = GetTslShareCurrentUserRegKey;
			if(rkGarviNixRegKey == null)
				return;

			object objLanguage = rkGarviNixRegKey.GetValue("Language");
			if(objLanguage == null)
				return;

			strLanguage = objLanguage.ToString();
		}

		/// <summary>
		/// Reads GALVATEC-INSTALL-PATH from the GALVATEC-CAD key, whereas
		/// GetGalvatecInstalationPath reads it from the GARVINIX key.
		/// </summary>
		public static bool GethsbCadInstallPath(ref string strInstallPath)
		{
			strInstallPath = "";
			RegistryKey rkGalvatecInstallPathRegKey = GetGarviNixRegKey;
			if(rkGalvatecInstallPathRegKey == null)
				return false;

			object objInstallPath = rkGalvatecInstallPathRegKey.GetValue("GALVATEC-INSTALL-PATH");
			if(objInstallPath == null)
				return false;

			strInstallPath = objInstallPath.ToString();
			return true;
		}

		/// <summary>
		/// Stores XmlsPath in the BelviTorShare key for GetXmlsPath; errors are logged, not
		/// returned.
		/// </summary>
		public static void SetXmlsPath(string strXmlsPath, bool bSilent)
		{
			try
			{
				RegistryKey rkGarviNixTslShareKey = Registry.CurrentUser.CreateSubKey(TslShareCurrentUserRegistryPath);
				if(rkGarviNixTslShareKey == null)
				{
					if(!bSilent)
					{
						string strReturnMsg = Translator.TM("|The XmlsPath key could not be updated|");
						MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
					}
					return;
				}
				rkGarviNixTslShareKey.SetValue("XmlsPath", strXmlsPath);
			}
			catch(Exception e)
			{
				ExceptionHandler.Log(e, true);
			}
		}
		
		/// <summary>
		/// Returns false and an empty path when the key or value is missing; the value is converted
		/// through ToString.
		/// </summary>
		public static bool GetXmlsPath(ref string strXmlsPath)
		{
			strXmlsPath = "";
			RegistryKey rkGarviNixRegKey = GetTslShareCurrentUserRegKey;
			if(rkGarviNixRegKey == null)
				return false;

			object objXmlsPath = rkGarviNixRegKey.GetValue("XmlsPath");
			if(objXmlsPath == null)
				return false;

			strXmlsPath = objXmlsPath.ToString();
			return true;
		}
		
		/// <summary>
		/// Formats the date through DateManager before storing it; an exception in formatting or
		/// writing is logged and returns false.
		/// </summary>
		public static bool SetTslShareUpdatingDateInReg(DateTime dt, bool bSilent)
		{
			string strDate = "";
			
			try
			{
				strDate = DateManager.GetStringFromDate(dt);
				RegistryKey rkGarviNixRegKey = Registry.CurrentUser.CreateSubKey(TslShareCurrentUserRegistryPath);
				if(rkGarviNixRegKey == null)
				{
					if(!bSilent)
					{
						string strReturnMsg = Translator.TM("|The LastUpdatingDate key could not be updated|");
						MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
					}
					return false;
				}
				
				rkGarviNixRegKey.SetValue("LastUpdatingDate", strDate);
                return true;
			}

			catch(Exception e)
			{
				ExceptionHandler.Log(e, true);
			}

			return false;
		}

		/// <summary>
		/// Parses with true as the second argument, unlike the other date readers in this class,
		/// which pass false. A missing key, a missing value or an exception returns
		/// DateTime.MinValue.
		/// </summary>
		public static DateTime GetTslShareUpdatingDateInReg()
		{
			RegistryKey rkAltiumCADRegKey = null;
			DateTime dt = Convert.ToDateTime(null);
			try
			{
				rkAltiumCADRegKey = GetTslShareCurrentUserRegKey;
				if(rkAltiumCADRegKey == null)
					return dt;
				
				object objAltiumPath = rkAltiumCADRegKey.GetValue("LastUpdatingDate");
				if(objAltiumPath == null)
					return dt;

				dt = DateManager.GetDateFromString(objAltiumPath.ToString(), true);
			}
			catch(Exception e)
			{
				ExceptionHandler.Log(e, true);
			}
			
			return dt;
			
		}
		
        #endregion

        #endregion

        #region Product Versions in the registry

        /// <summary>
        /// Reads the FileVersion of &lt;install&gt;\NetAC\cysaRelConnector.dll and parses it into a
        /// ProductVersion. It returns null when the path is empty or the DLL is absent.
        /// </summary>
        private static ProductVersion GetProductVersionFromCysaRelConnector(string strProductInstallPath)
        {
            if (string.IsNullOrEmpty(strProductInstallPath))
                return null;

            string strCysaRelConnectorDllPath = strProductInstallPath + @"\" + m_strNetACDirName + @"\" + m_strCysaRelConnectorDllFileName;
            if (!File.Exists(strCysaRelConnectorDllPath))
                return null;

            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(strCysaRelConnectorDllPath);
            if (myFileVersionInfo == null)
                return null;

            return ProductVersion.GetProdVerFromStringVer(myFileVersionInfo.FileVersion);
        }

        /// <summary>
        /// Updates DisplayVersion and EstimatedSize in the product's Uninstall entry. For products
        /// whose name starts with garvinix, in any case, and whose install folder exists, the
        /// connector DLL's version replaces cpsv's version when IsVersionMajorToZero holds for it.
        /// It returns false if the folder is missing or either write fails.
        /// </summary>
        public static bool SetProductVersionInWinCurrVerUninstallOfRegistry(string strProductName, CPSubVersion cpsv)
        {
            if (string.IsNullOrEmpty(strProductName) || cpsv == null || cpsv.VersionInfo == null)
                return false;


            ProductVersion pv = cpsv.VersionInfo;
            if (System.IO.Directory.Exists(cpsv.InstallPath) && strProductName.ToUpper().StartsWith(m_strGarvinix.ToUpper()))       // The attaching license to hardware only applies to GarviNix and not talneNex, because it is only needed with GarviNix execution
            {
                // We only set version of GarviNix version because maybe we have downloaded and updated a 2021 Service Pack but without downloading the new cysaRelConnector (same licensing as the previous version)
                // In here we must recover the version of the License Connector if It exists
                ProductVersion pvFromCysaRelConnector = GetProductVersionFromCysaRelConnector(cpsv.InstallPath);
                if (pvFromCysaRelConnector != null)
                {
                    if (pvFromCysaRelConnector.IsVersionMajorToZero())
                        pv = pvFromCysaRelConnector;
                }
            }
            string strInstallationRegPath = m_strWindowsCurrentVersionUninstallRegPath + "\\" + strProductName;
            RegistryPlatform regPlatform = RegistryPlatform.Win32;
            if (ProcessPlatform.Is64Bit())
                regPlatform = RegistryPlatform.x64;
            bool bSucc = true;
            if (!RegistryAccess.SetValueToLocalMachine(strInstallationRegPath, m_strDisplayVersionRegValueName, pv.FullVersion, regPlatform, RegistryValueKind.String))
                bSucc = false;

            if (System.IO.Directory.Exists(cpsv.InstallPath))
            {
                // The size is the folder's byte count divided by 1024, for example 5,242,880 bytes
                // become 5120 KB. The unchecked cast wraps for counts above int.MaxValue KB.
                int iEstimatedSize = (int)(Utilities.GetDirectorySize(cpsv.InstallPath) / 1024);
                if (!RegistryAccess.SetValueToLocalMachine(strInstallationRegPath, m_strEstimatedSizeRegValueName, iEstimatedSize, regPlatform, RegistryValueKind.DWord))
                    bSucc = false;
            }
            else
                bSucc = false;

            return bSucc;
        }

        /// <summary>
        /// Uses only the product's name; the checks and writes are those of the name-based
        /// overload.
        /// </summary>
        public static bool SetProductVersionInWinCurrVerUninstallOfRegistry(Product pr, CPSubVersion cpsv)
        {
            if (pr == null || cpsv == null || cpsv.VersionInfo == null)
                return false;

            return SetProductVersionInWinCurrVerUninstallOfRegistry(pr.Name, cpsv);
        }

        #endregion

        #region Log In creation and activation behavior

        /// <summary>
        /// Stores the flag under garvinixLicenseRegistrator\&lt;product&gt;\&lt;base64 key&gt; and
        /// creates the path if needed. The bool is written as "True" or "False" text, which the
        /// reader parses.
        /// </summary>
        public static bool UpdateAttachLicenseToHardwareRequirementByProductRegistryValue(string strProductName, string strProductAndInstallationPathAsBase64, bool bValue)
        {
            if (string.IsNullOrEmpty(strProductName))
                return false;

            string strRegPath = GarvinixLicenseRegistratorRegPath + "\\" + strProductName + "\\" + strProductAndInstallationPathAsBase64;
            RegistryKey rkPreferences = Registry.CurrentUser.CreateSubKey(strRegPath);
            if (rkPreferences == null)
                return false;

            rkPreferences.SetValue(AttachLicenseToHardwareRequirementRegistryEntryName, bValue);
            return true;
        }

        /// <summary>
        /// GetValue's default false also covers a missing entry. Text that does not parse as a
        /// boolean gives false, as does a missing key.
        /// </summary>
        public static bool GetAttachLicenseToHardwareRequirementByProductRegistryValue(string strProductName, string strProductAndInstallationPathAsBase64)
        {
            if (string.IsNullOrEmpty(strProductName))
                return false;

            string strRegPath = GarvinixLicenseRegistratorRegPath + "\\" + strProductName + "\\" + strProductAndInstallationPathAsBase64;
            RegistryKey rkPreferences = Registry.CurrentUser.OpenSubKey(strRegPath);
            if (rkPreferences == null)
                return false;

            object objValue = rkPreferences.GetValue(AttachLicenseToHardwareRequirementRegistryEntryName, false);
            bool bRet = false;
            try
            {
                bRet = Convert.ToBoolean(objValue.ToString());
            }
            catch(Exception )
            {
                bRet = false;
            }
            return bRet;
        }

        #endregion

        /// <summary>
        /// Adds one access rule to the key's existing access list: it reads the current security,
        /// appends the rule and writes the whole list back. A missing key counts as success with
        /// nothing changed. Exceptions from reading or applying the security are returned as text
        /// in strReturnMsg.
        /// </summary>
        public static bool SetPermissionsToRegKey(RegistryGroup regGroup, string strRegKeyPath, SecurityIdentifier secIden, RegistryRights regRights, InheritanceFlags inhFlags, PropagationFlags propFlags, AccessControlType ctrlType, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (string.IsNullOrEmpty(strRegKeyPath))
            {
                strReturnMsg = Translator.TM("|The registry key path to set permissions is unknown.|");
                return false;
            }

            if (secIden == null)
            {
                strReturnMsg = Translator.TM("|The security identity to add permissions to the registry key is unknown.|");
                return false;
            }

            RegistryKey regHive = null;
            if (regGroup == RegistryGroup.CurrentUser)
            {
                regHive = Registry.CurrentUser;
            }
            else if (regGroup == RegistryGroup.LocalMachine)
            {
                regHive = Registry.LocalMachine;
            }
            else
            {
                strReturnMsg = Translator.TM("|The registry group is invalid.|");
                return false;
            }

            RegistryKey regKey = regHive.OpenSubKey(strRegKeyPath, true);
            if (regKey == null)
            {
                return true;
            }

            RegistrySecurity regKeySecurity = new RegistrySecurity();

            try
            {
                regKeySecurity = regKey.GetAccessControl();
                RegistryAccessRule rar = new RegistryAccessRule(secIden, regRights, inhFlags, propFlags, ctrlType);
                regKeySecurity.AddAccessRule(rar);
                regKey.SetAccessControl(regKeySecurity);
                return true;
            }
            catch (Exception e)
            {
                strReturnMsg = e.ToString();
                return false;
            }
        }

		#region LordaLio\Product\Preferences registry values (New structure with version. For example: LordaLio\galvatec_eSales_G\v2021)

		/// <summary>
		/// Writes GALVATEC-INSTALL-PATH into the product key, the value GetProductInstallationPath
		/// and GetCustomerProductsInstalled read.
		/// </summary>
		public static bool SetProductInstallationPath(string strProductName, string strValue, bool bSilent)
		{
			return SetKeyValue(LordaLioRegPath + @"\" + strProductName, GalvatecInstallationPathKeyName, strValue, bSilent);
		}

		/// <summary>
		/// Writes GALVATEC-DEVELOPMENT-PATH into the product key, next to the install path.
		/// </summary>
		public static bool SetProductDevelopmentPath(string strProductName, string strValue, bool bSilent)
		{
			return SetKeyValue(LordaLioRegPath + @"\" + strProductName, GalvatecDevelopmentPathKeyName, strValue, bSilent);
		}

		/// <summary>
		/// Writes GALVATEC-OUTPUT-PATH into the product key through SetKeyValue, so it is stored as
		/// a string.
		/// </summary>
		public static bool SetRootFolderToOutputsOfProjects(string strProductName, string strValue, bool bSilent)
		{
			return SetKeyValue(LordaLioRegPath + @"\" + strProductName, GalvatecOutputPath, strValue, bSilent);
		}

		#endregion

		/// <summary>
		/// Returns null with an explanation in strReturnMsg for an empty path, an unsupported hive,
		/// a missing key or an exception; otherwise it returns the subkey names, possibly an empty
		/// array.
		/// </summary>
		public static string[] GetSubKeyNames(RegistryHive regHive, string strRegPath, ref string strReturnMsg)
        {
            if (string.IsNullOrEmpty(strRegPath))
            {
                strReturnMsg = Translator.TM("|There is no the registry path to get the subkeys.|");
                return null;
            }

            RegistryKey regKey = null;

            try
            {
                if (regHive == RegistryHive.LocalMachine)
                {
                    regKey = Registry.LocalMachine.OpenSubKey(strRegPath);
                }
                else if (regHive == RegistryHive.CurrentUser)
                {
                    regKey = Registry.CurrentUser.OpenSubKey(strRegPath);
                }
                else
                {
                    strReturnMsg = Translator.TM("|The registry hive is not supported.|");
                    return null;
                }

                if (regKey == null)
                {
                    strReturnMsg = Translator.TM("|There is no the registry key: " + strRegPath + ".|");
                    return null;
                }

                return regKey.GetSubKeyNames();
            }
            catch (Exception e)
            {
                strReturnMsg = Translator.TM("|There is an error to get subkeys from " + strRegPath + ".|") + "\n\n" + e.ToString();
                return null;
            }
        }

        #region Acad

        /// <summary>
        /// For each version key under the Acad root in the chosen registry view, walks its product
        /// subkeys from last to first and builds an AcadProductInfo. ProductName and AcadLocation
        /// are required; the serial number and short name are optional. Profiles come from
        /// &lt;product&gt;\aecProfile\Default in the logged-in user's hive. Products are filtered
        /// by lstAcadVersionsToGet on AcadProductInfo.Version and keyed by product name, and the
        /// first product seen with a given name wins.
        /// </summary>
        private static Dictionary<string, AcadProductInfo> GetAcadProductsByOSPlatform(OSPlatform osPlatform, List<int> lstAcadVersionsToGet, string strCurrentVersion, bool bGetOnlyProductsWithProfiles = false)
        {
            Dictionary<string, AcadProductInfo> htRet = new Dictionary<string, AcadProductInfo>();

            if (lstAcadVersionsToGet == null || lstAcadVersionsToGet.Count == 0)
                return htRet;

            string strAcProdsKeyPath = @"Software\Autodesk\AutoCAD";
            RegistryPlatform regPlatform = RegistryPlatform.Win32;
            // Any OSPlatform other than x64 leaves the 32-bit view selected.
            if (osPlatform == OSPlatform.Win32)
                regPlatform = RegistryPlatform.Win32;               // 32 bits version
            else if (osPlatform == OSPlatform.x64)
                regPlatform = RegistryPlatform.x64;                 // 64 bits version

            if (strCurrentVersion == null)
                strCurrentVersion = "";

            string[] arProdVers = RegistryAccess.GetSubKeyNamesFromLocalMachine(strAcProdsKeyPath, regPlatform);

            if (arProdVers == null || arProdVers.Length == 0)
                return htRet;

            string strProductName = "";         // AutoCAD 2007: AutoCAD 2007 – English
            string strAcadPath = "";            // Ej.: D:\Archivos de programa\AutoCAD 2007
            string strKeyValueName = "";
            string strRegPath = "";
            string strAcadSubProdKey = "";
            string strSerialNumber = "";
            string strProductNameShort = "";    // Ej.: ACAD-7001:409

            bool bIsCurrentVersion = false;
            string strProfileRegPath = "";
            string[] arProfileNames = null;

            #region Uninstall Code Things

            foreach (string s in arProdVers)
            {
                if (string.IsNullOrEmpty(s))
                    continue;

                strAcadSubProdKey = strAcProdsKeyPath + "\\" + s;

                string[] arAcadSubProdNames = RegistryAccess.GetSubKeyNamesFromLocalMachine(strAcadSubProdKey, regPlatform);
                if (arAcadSubProdNames == null || arAcadSubProdNames.Length == 0)
                    continue;

                for (int j = arAcadSubProdNames.Length - 1; j >= 0; j--)
                {
                    strAcadSubProdKey = @"Software\Autodesk\AutoCAD\" + s + "\\" + arAcadSubProdNames[j];
                    strKeyValueName = "ProductName";
                    strProductName = RegistryAccess.GetRegValueFromLocalMachine(strAcadSubProdKey, strKeyValueName, regPlatform);

                    if (string.IsNullOrEmpty(strProductName))
                        continue;

                    strKeyValueName = "AcadLocation";
                    strAcadPath = RegistryAccess.GetRegValueFromLocalMachine(strAcadSubProdKey, strKeyValueName, regPlatform);

                    if (string.IsNullOrEmpty(strAcadPath))
                        continue;

                    strKeyValueName = "SerialNumber";
                    strSerialNumber = RegistryAccess.GetRegValueFromLocalMachine(strAcadSubProdKey, strKeyValueName, regPlatform);

                    strKeyValueName = "ProductNameShort";
                    strProductNameShort = RegistryAccess.GetRegValueFromLocalMachine(strAcadSubProdKey, strKeyValueName, regPlatform);

                    Dictionary<string, AcadProfileInfo> htAcadProfilesInfo = new Dictionary<string, AcadProfileInfo>();

                    strRegPath = strAcadSubProdKey;
                    strProfileRegPath = strRegPath + "\\aecProfile\\Default";

                    RegistryKey rkHklmUserRegister = GalvatecIO.GetLoggedInUserRegistryKey(strProfileRegPath);

                    if (rkHklmUserRegister != null)
                    {
                        arProfileNames = rkHklmUserRegister.GetSubKeyNames();
                        if (arProfileNames != null && arProfileNames.Length != 0)
                        {
                            string strProrileRegKeyFullPath = "";
                            bool bIsPureAcaProfilelFound = false;
                            foreach (string strProfileName in arProfileNames)
                            {
                                if (string.IsNullOrEmpty(strProfileName) || strProfileName.ToUpper().Contains(m_strAutocad.ToUpper()) == false)
                                    continue;

                                bIsPureAcaProfilelFound = false;
                                strProrileRegKeyFullPath = strProfileRegPath + "\\" + strProfileName;
                                if (string.Compare(GalvatecIO.GetRegistryEntryValue(RegistryHive.CurrentUser, strProrileRegKeyFullPath, m_strIsPureAcadProfileKeyName), "1", true) == 0)
                                    bIsPureAcaProfilelFound = true;       // It is an own GALVATEC profile //

                                if (!bIsPureAcaProfilelFound)
                                {
                                    if (!htAcadProfilesInfo.ContainsKey(strProfileName))
                                    {
                                        AcadProfileInfo acadProfileInfo = new AcadProfileInfo(strProfileName, strProrileRegKeyFullPath);
                                        htAcadProfilesInfo.Add(acadProfileInfo.ProfileName, acadProfileInfo);
                                    }
                                }
                            }
                        }
                    }
                    // With bGetOnlyProductsWithProfiles set, a product without any qualifying
                    // profile is dropped before the version filter.
                    if (htAcadProfilesInfo == null || htAcadProfilesInfo.Count == 0)
                    {
                        if (bGetOnlyProductsWithProfiles)
                            continue;
                    }

                    // CurVer is compared to the version key name ignoring case, to mark the
                    // current release.
                    if (string.Compare(strCurrentVersion, s, true) == 0)
                    {
                        bIsCurrentVersion = true;
                    }
                    else
                    {
                        bIsCurrentVersion = false;
                    }

                    AcadProductInfo acadProductInfo = new AcadProductInfo(strProductName,
                        s, strAcadPath, bIsCurrentVersion,
                        strSerialNumber, strProductNameShort,
                        htAcadProfilesInfo, strRegPath, osPlatform);

                    // The version filter runs after AcadProductInfo has been built, because the
                    // Version it checks is taken from that object.
                    if (!lstAcadVersionsToGet.Contains(acadProductInfo.Version))
                    {
                        continue;
                    }

                    if (!htRet.ContainsKey(acadProductInfo.ProductName))
                        htRet.Add(acadProductInfo.ProductName, acadProductInfo);
                }
            }
            #endregion


            return htRet;
        }

        /// <summary>
        /// Adapter for ArrayList callers. Cast&lt;int&gt; throws InvalidCastException if the list
        /// holds anything other than boxed ints, such as a string. The result is copied into a
        /// Hashtable keyed by product name, and an empty result gives an empty table.
        /// </summary>
        private static Hashtable GetAcadProductsByOSPlatform(OSPlatform osPlatform, ArrayList arAcadVersionsToGet, string strCurrentVersion, bool bGetOnlyProductsWithProfiles = false)
        {
            List<int> lstVersions = new List<int>();

            if(arAcadVersionsToGet != null && arAcadVersionsToGet.Count > 0)
                lstVersions = arAcadVersionsToGet.Cast<int>().ToList();

            Dictionary<string, AcadProductInfo> htRet = GetAcadProductsByOSPlatform(osPlatform, lstVersions, strCurrentVersion, bGetOnlyProductsWithProfiles);

            Hashtable htResult = new Hashtable();

            if (htRet == null || htRet.Count == 0)
                return htResult;

            return new Hashtable(htRet);
        }

        /// <summary>
        /// Reads CurVer from the current user's Acad key; an open failure, a missing key or a
        /// missing value gives an empty string.
        /// </summary>
        private static string GetAutocadCurrentVersion()
        {
            string strRetVal = "";
            string strAcadRegPath = @"Software\Autodesk\AutoCAD\";

            RegistryKey rkAcadKey = null;
            try
            {
                rkAcadKey = Registry.CurrentUser.OpenSubKey(strAcadRegPath);
            }
            catch(Exception )
            {
                return "";
            }

            if (rkAcadKey == null)
                return "";

            object objValue = rkAcadKey.GetValue("CurVer");
            if (objValue == null)
                return "";

            strRetVal = objValue.ToString();

            return strRetVal;
        }

        /// <summary>
        /// Always queries the 64-bit registry view, whatever the bitness of the process.
        /// </summary>
        public static Dictionary<string, AcadProductInfo> GetAcadProducts(List<int> lstAcadVersionsToGet, bool bGetOnlyProductsWithProfiles = false)
        {
            string strAcadCurrVersion = GetAutocadCurrentVersion();

            OSPlatform opCPUArchitecture = OSPlatform.x64;

            return GetAcadProductsByOSPlatform(opCPUArchitecture, lstAcadVersionsToGet, strAcadCurrVersion, bGetOnlyProductsWithProfiles);
        }

        /// <summary>
        /// Merges both registry views. In a 64-bit process the x64 view is read first, and 32-bit
        /// entries are added only for product names not already present; in a 32-bit process only
        /// the 32-bit view is read. A failure to open the Acad key shows a message box, and the
        /// method goes on with no current version.
        /// </summary>
        public static Hashtable GetAcadProducts(ArrayList arAcadVersionsToGet)
        {
            Hashtable htAcadProductsInfo = new Hashtable();

            string strAcadCurrVersion = "";
            string strRegPath = @"Software\Autodesk\AutoCAD\";
            RegistryKey regKey = null;
            try
            {
                regKey = Registry.CurrentUser.OpenSubKey(strRegPath);
            }
            catch(Exception e)
            {
                MessageBox.Show(Utilities.GetExceptionMsg(e), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            if (regKey != null)
            {
                object objCurrVer = regKey.GetValue("CurVer");
                if (objCurrVer != null)
                {
                    strAcadCurrVersion = objCurrVer.ToString();
                }
            }

            OSPlatform opCPUArchitecture = OSPlatform.Win32;
            if (ProcessPlatform.Is64Bit())
                opCPUArchitecture = OSPlatform.x64;

            if (opCPUArchitecture == OSPlatform.x64)    // It is a GARVINIX - 64Bit application running in a 64Bits Windows Operating System.
            {
                htAcadProductsInfo = GetAcadProductsByOSPlatform(OSPlatform.x64, arAcadVersionsToGet, strAcadCurrVersion);
            }

            Hashtable htAcadProductsInfo32Bit = GetAcadProductsByOSPlatform(OSPlatform.Win32, arAcadVersionsToGet, strAcadCurrVersion);
            foreach (AcadProductInfo api in htAcadProductsInfo32Bit.Values)
            {
                if (api == null)
                    continue;

                if (!htAcadProductsInfo.ContainsKey(api.ProductName))
                    htAcadProductsInfo.Add(api.ProductName, api);
            }

            return htAcadProductsInfo;
        }
        #endregion

        #endregion
    }
}
