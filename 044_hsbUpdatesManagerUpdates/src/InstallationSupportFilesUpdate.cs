// InstallationSupportFilesUpdate.cs - Update Information related with the
// creation of the Installation Support Files by the Customer Product

using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;
using System.Net;
using System.Threading;

using zenraVio;
using zenraVio.Packing;
using zenraVio.Applications;
using zenraVio.Settings;

using norraNia;

namespace hsbUpdatesManager.Updates
{
	/// <summary>
	/// Runs one update pass over the installation support files of each installed customer product
	/// sub version that is due. It takes its setup files from the web or from a local server
	/// directory, chosen by the runtime type of the wrapped Update. Execute is the only public
	/// entry point.
	/// </summary>
	public class InstallationSupportFilesUpdate : IUpdate
	{
		// Members
		private Update m_Update = null;
		/// <summary>
		/// Lowest setup file version that is accepted. In MustInstallationFileBeUpdated the file's
		/// major part is compared with Version, its minor part with ServicePack and its build part
		/// with Build.
		/// </summary>
		private ProductVersion m_MinimunAllowedSetupVersion = new ProductVersion(1, 7, 53);

		// Properties
		public Update UppdateAssociated { get { return m_Update; } }
		/// <summary>
		/// Null unless the wrapped update is a LocalUpdate, so callers use it only after an "is
		/// LocalUpdate" check.
		/// </summary>
		private LocalUpdate LocalUpdateAssociated { get { if (!(m_Update is LocalUpdate)) return null; return (LocalUpdate)m_Update; } }

		// Constructor
		public InstallationSupportFilesUpdate(Update update)
		{
			m_Update = update;
		}

		// CPSubVersions
		private Dictionary<string, CPSubVersion> GetCPSubVersionsInstalled()
		{
			// Keys are the product name plus the download location display name, so the first sub
			// version found for a pair wins and later ones with the same key are dropped.
			Dictionary<string, CPSubVersion> dicCPSubVersions = new Dictionary<string, CPSubVersion>();

			Hashtable htCustomerProductsInstalled = CustomerProduct.GetCustomerProductsInstalled;
			if ((htCustomerProductsInstalled == null) || (htCustomerProductsInstalled.Count == 0)) return dicCPSubVersions;
			// The product named TalneNexProductName is removed from the table before the scan, so
			// its sub versions are never collected or updated.
			if (htCustomerProductsInstalled.ContainsKey(ProductManager.Instance.TalneNexProductName))
				htCustomerProductsInstalled.Remove(ProductManager.Instance.TalneNexProductName);
			if (htCustomerProductsInstalled.Count == 0) return dicCPSubVersions;

			foreach (CustomerProduct cp in htCustomerProductsInstalled.Values)
			{
				if (cp == null) continue;
				Hashtable htCPSubVersions = cp.GetCPSubVersions;
				if ((htCPSubVersions == null) || (htCPSubVersions.Count == 0)) continue;

				string strKey = "";
				foreach (CPSubVersion cpSubVersion in htCPSubVersions.Values)
				{
					if (cpSubVersion == null) continue;
					if (!Directory.Exists(cpSubVersion.InstallPath)) continue;
					// The GarvinixName prefix is matched case-insensitively through ToUpper. Such
					// a product is skipped once its version is 23 or higher, while version 22 is
					// still collected. A sub version without VersionInfo is always collected.
					if ((cp.Name.ToUpper().StartsWith(ProductManager.Instance.GarvinixName.ToUpper())) &&
						(cpSubVersion.VersionInfo != null) &&
						(cpSubVersion.VersionInfo.Version >= 23))
						continue;
					strKey = cp.Name + " " + cpSubVersion.DownLocDsiplayName;
					if (dicCPSubVersions.ContainsKey(strKey)) continue;
					dicCPSubVersions.Add(strKey, cpSubVersion);
				}
			}

			return dicCPSubVersions;
		}

		private bool MustInstallationFileBeUpdated(string strInstallationFilePath)
		{
			// A missing file, or one with no version information, counts as out of date.
			if (!File.Exists(strInstallationFilePath)) return true;
			FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(strInstallationFilePath);
			if (fileVersionInfo == null) return true;

			// Compared field by field from the most significant part. With the 1.7.53 minimum, a
			// file at 2.0.0 is current, 1.6.99 is due because 6 < 7, 1.7.60 is current because 60
			// >= 53, and 1.7.52 is due.
			if (fileVersionInfo.FileMajorPart > m_MinimunAllowedSetupVersion.Version) return false;
			if (fileVersionInfo.FileMajorPart < m_MinimunAllowedSetupVersion.Version) return true;

			if (fileVersionInfo.FileMinorPart > m_MinimunAllowedSetupVersion.ServicePack) return false;
			if (fileVersionInfo.FileMinorPart < m_MinimunAllowedSetupVersion.ServicePack) return true;

			if (fileVersionInfo.FileBuildPart >= m_MinimunAllowedSetupVersion.Build) return false;

			return true;
		}

		private bool MustCPSubVersionBeUpdated(CPSubVersion cpSubVersion)
		{
			if (cpSubVersion == null) return false;
			if (!Directory.Exists(cpSubVersion.InstallPath)) return false;

			// Setup file inside the sub version's installation support files folder. If neither
			// path exists, the sub version is due for update.
			string UNCPathInstallSetupFile = cpSubVersion.InstallPath + "\\" + ProductManager.Instance.InstallationSupportFilesDirectoryName +
																		  "\\" + SetupData.Instance.SetupFileName;

			string TSEPathInstallSetupFile = cpSubVersion.InstallPath + "\\" + ProductManager.Instance.InstallationSupportFilesDirectoryName +
																		  "\\" + SetupData.Instance.SetupFileName;
			if ((!File.Exists(UNCPathInstallSetupFile)) && (!File.Exists(TSEPathInstallSetupFile))) return true;
			if (File.Exists(UNCPathInstallSetupFile)) return MustInstallationFileBeUpdated(UNCPathInstallSetupFile);
			if (File.Exists(TSEPathInstallSetupFile)) return MustInstallationFileBeUpdated(TSEPathInstallSetupFile);

			return false;
		}

		private bool MustAnyCPSubVersionBeUpdated(Dictionary<string, CPSubVersion> dicCPSubVersions)
		{
			// Null or empty counts as due. UpdateInstallationSupportFiles returns earlier on an
			// empty dictionary, so it never reaches this case.
			if ((dicCPSubVersions == null) || (dicCPSubVersions.Count == 0)) return true;

			// Returns true at the first sub version that is due, without checking the rest.
			foreach (CPSubVersion cpSubVersion in dicCPSubVersions.Values)
			{
				if (cpSubVersion == null) continue;
				if (!MustCPSubVersionBeUpdated(cpSubVersion)) continue;
				return true;
			}

			return false;
		}

		// Update Files
		private bool IsNorraNiaFileBeingUpdated()
		{
			// The existence of the wait file at this URL is taken to mean the NorraNia package on
			// the server is in the middle of being replaced.
			WebPage webPage = new WebPage(CDownloadLocationManager.Instance.NorraNiaDevVerHttpWaitFilePath);
			return webPage.CheckIfWebPageExists();
		}

		private bool DownloadNorraNiaInstaller(string strNorraNiaLocalFilePath, ref string strReturnMsg)
		{
			strReturnMsg = "";
			// Any earlier local copy is deleted before the download writes to the same path.
			if (File.Exists(strNorraNiaLocalFilePath)) File.Delete(strNorraNiaLocalFilePath);

			WebClient wc = new WebClient();
			try
			{
				// Download exceptions are caught and turned into a translated message plus the
				// exception text, and the method returns false.
				wc.DownloadFile(CDownloadLocationManager.Instance.NorraNiaDevVerHttpFilePath, strNorraNiaLocalFilePath);
				return true;
			}
			catch (Exception e)
			{
				strReturnMsg = string.Format(Translator.TM("|The file {0} could not be downloaded from {1}|"), strNorraNiaLocalFilePath, CDownloadLocationManager.Instance.NorraNiaDevVerHttpFilePath);
				strReturnMsg += "\n\n" + Utilities.GetExceptionMsg(e);
				return false;
			}
		}

		private bool DownloadCustomizedSetupDlls(CPSubVersion cpSubVersion, string strCustomizedSetupDllsLocalFilePath, ref string strReturnMsg)
		{
			strReturnMsg = "";
			if (cpSubVersion == null)
			{
				strReturnMsg = Translator.TM("|The Customer Product Sub Version Information is null|");
				return false;
			}
			if (File.Exists(strCustomizedSetupDllsLocalFilePath)) File.Delete(strCustomizedSetupDllsLocalFilePath);

			// Composed as HttpPath/PropietaryProductName/D/D.zip, where D is
			// CustomizedSetupDllsDirectoryName, so each proprietary product has its own archive on
			// the download server.
			string HttpFileToCopyPath = ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.HttpPath + "/" +
										cpSubVersion.PropietaryProductName + "/" +
										CDownloadLocationManager.Instance.CustomizedSetupDllsDirectoryName + "/" +
										CDownloadLocationManager.Instance.CustomizedSetupDllsDirectoryName + ".zip";
			WebClient wc = new WebClient();
			wc.Credentials = new NetworkCredential(Build.getName(), Build.getBuild());
			try
			{
				wc.DownloadFile(HttpFileToCopyPath, strCustomizedSetupDllsLocalFilePath);
				return true;
			}
			catch (Exception e)
			{
				strReturnMsg = string.Format(Translator.TM("|The file {0} could not be downloaded to {1}|"), HttpFileToCopyPath, strCustomizedSetupDllsLocalFilePath);
				strReturnMsg += "\n\n" + Utilities.GetExceptionMsg(e);
				return false;
			}
		}

		private bool UnzipNorraNiaZipFile(string strNorraNiaLocalZipFilePath, ref string strNorraNiaLocalDirPath, ref string strReturnMsg)
		{
			strNorraNiaLocalDirPath = "";
			strReturnMsg = "";
			if (!File.Exists(strNorraNiaLocalZipFilePath))
			{
				strReturnMsg = string.Format(Translator.TM("|The Zip file {0} is not found|"), strNorraNiaLocalZipFilePath);
				return false;
			}

			FileInfo fileInfo = new FileInfo(strNorraNiaLocalZipFilePath);
			// The archive is extracted into a folder named after the NorraNia product, next to the
			// zip. Any existing folder is deleted first, with a one second pause before it is
			// recreated empty.
			strNorraNiaLocalDirPath = fileInfo.Directory.FullName + "\\" + ProductManager.Instance.NorraNiaProductName;
			if (Directory.Exists(strNorraNiaLocalDirPath))
			{
				Utilities.DeleteDirectoryWithNotifications(strNorraNiaLocalDirPath, DeleteFileMode.DeleteFileIfItIsPossible);
				Thread.Sleep(1000);
			}
			Directory.CreateDirectory(strNorraNiaLocalDirPath);

			if (!ZipManager.Instance.UnzipFile(strNorraNiaLocalZipFilePath, strNorraNiaLocalDirPath))
			{
				strReturnMsg = string.Format(Translator.TM("|The {0} Zip file could not be unzipped to {1}|"), strNorraNiaLocalZipFilePath, strNorraNiaLocalDirPath);
				return false;
			}

			return true;
		}

		private bool UnzipCustomizedSetupDllsZipFile(string strCustomizedSetupDllsLocalZipFilePath, ref string strCustomizedSetupDllsLocalDirPath, ref string strReturnMsg)
		{
			strCustomizedSetupDllsLocalDirPath = "";
			strReturnMsg = "";
			if (!File.Exists(strCustomizedSetupDllsLocalZipFilePath))
			{
				strReturnMsg = string.Format(Translator.TM("|The {0} Zip File is not found|"), strCustomizedSetupDllsLocalZipFilePath);
				return false;
			}

			FileInfo fileInfo = new FileInfo(strCustomizedSetupDllsLocalZipFilePath);
			strCustomizedSetupDllsLocalDirPath = fileInfo.Directory.FullName + "\\" + CDownloadLocationManager.Instance.CustomizedSetupDllsDirectoryName;
			if (Directory.Exists(strCustomizedSetupDllsLocalDirPath))
			{
				Utilities.DeleteDirectoryWithNotifications(strCustomizedSetupDllsLocalDirPath, DeleteFileMode.DeleteFileIfItIsPossible);
				Thread.Sleep(1000);
			}

			// Extracts into the zip's own directory rather than the target folder. The archive
			// must therefore contain a top-level folder named CustomizedSetupDllsDirectoryName,
			// and the check below fails the step if that folder did not appear.
			if (!ZipManager.Instance.UnzipFile(strCustomizedSetupDllsLocalZipFilePath, fileInfo.Directory.FullName))
			{
				strReturnMsg = string.Format(Translator.TM("|The {0} Zip File could not be Unzipped to {1}|"), strCustomizedSetupDllsLocalZipFilePath, strCustomizedSetupDllsLocalDirPath);
				return false;
			}

			if (!Directory.Exists(strCustomizedSetupDllsLocalDirPath))
			{
				strReturnMsg = string.Format(Translator.TM("|The {0} Directory was not found after the Zip File {1} was Unzipped|"),
													strCustomizedSetupDllsLocalDirPath, strCustomizedSetupDllsLocalZipFilePath);
				return false;
			}

			return true;
		}

		// File and folder copy
		private bool CopyFile(string strSourceFilePath, string strDestinyFilePath, ref string strReturnMsg)
		{
			strReturnMsg = "";
			if (!File.Exists(strSourceFilePath))
			{
				strReturnMsg = string.Format(Translator.TM("|The {0} File could not be backuped beacuse it was not found|"), strSourceFilePath);
				return false;
			}

			try
			{
				// Overwrites an existing destination file.
				File.Copy(strSourceFilePath, strDestinyFilePath, true);
			}
			catch (Exception e)
			{
				strReturnMsg = string.Format(Translator.TM("|The {0} File could not be copied and backuped|"), strSourceFilePath);
				strReturnMsg += "\n\n" + Translator.TM("|Additional Information| =") + "\n\n" + Utilities.GetExceptionMsg(e);
				return false;
			}

			return true;
		}

		private bool CopyDirectory(string strSourceDirPath, string strDestinyDirPath, bool bReplaceDestinyDirectory, ref string strReturnMsg)
		{
			strReturnMsg = "";
			if (!Directory.Exists(strSourceDirPath))
			{
				strReturnMsg = string.Format(Translator.TM("|The source {0} directory was not found|"), strSourceDirPath);
				return false;
			}

			try
			{
				// Only when replacement is requested is the old destination deleted first, so
				// files missing from the source do not remain afterwards.
				if (bReplaceDestinyDirectory && Directory.Exists(strDestinyDirPath))
				{
					Utilities.DeleteDirectoryWithNotifications(strDestinyDirPath, DeleteFileMode.DeleteFileIfItIsPossible);
					Thread.Sleep(1000);
				}
				Utilities.CopyDirectory(new DirectoryInfo(strSourceDirPath), new DirectoryInfo(strDestinyDirPath));
				return true;
			}
			catch (Exception e)
			{
				strReturnMsg = string.Format(Translator.TM("|The {0} Source directory could not copied to the {1} Destiny directory|"), strSourceDirPath, strDestinyDirPath);
				strReturnMsg += "\n\n" + Translator.TM("|Additional Information| =") + "\n\n" + Utilities.GetExceptionMsg(e);
				return false;
			}
		}

		// Update CPSubVersion
		private bool UpdateCPSubVersion(CPSubVersion cpSubVersion, string strNorraNiaLocalDirPath, string strCustomizedSetupDllsLocalDirPath, string strTempDirPath, ref string strReturnMsg)
		{
			strReturnMsg = "";

			if (cpSubVersion == null)
			{
				strReturnMsg = Translator.TM("|The Customer Product Sub Version Information does not exist|");
				return false;
			}
			if (!Directory.Exists(cpSubVersion.InstallPath))
			{
				strReturnMsg = string.Format(Translator.TM("|The {0} of a Customer Product Sub Version does not exist|"), cpSubVersion.InstallPath);
				return false;
			}

			if (!Directory.Exists(strNorraNiaLocalDirPath))
			{
				strReturnMsg = string.Format(Translator.TM("|The {0} NorraNia Local Directory does not exist|"), strNorraNiaLocalDirPath);
				return false;
			}
			// The customized setup dlls folder is required only for web updates, because only that
			// branch copies it.
			if ((m_Update is WebUpdate) && (!Directory.Exists(strCustomizedSetupDllsLocalDirPath)))
			{
				strReturnMsg = string.Format(Translator.TM("|The {0} Customized Setup Dlls Local Directory does not exist|"), strCustomizedSetupDllsLocalDirPath);
				return false;
			}
			if (!Directory.Exists(strTempDirPath))
			{
				strReturnMsg = string.Format(Translator.TM("|The {0} Temporal Directory does not exist|"), strTempDirPath);
				return false;
			}

			string strDirectoryToCopy = cpSubVersion.InstallPath + "\\" + ProductManager.Instance.InstallationSupportFilesDirectoryName;
			string strDllsDestinyDirPath = strDirectoryToCopy + "\\" +
										   SetupData.Instance.FilesFolderName + "\\" +
										   cpSubVersion.PropietaryProductName + "\\" +
										   CDownloadLocationManager.Instance.CustomizedSetupDllsDirectoryName;
			// On the first install the whole NorraNia folder is copied, plus the customized dlls
			// for web updates. An exception from this copy is not caught here, so it reaches the
			// caller's finally block and the catch in UpdatesManager.ExecuteUpdates.
			if (!Directory.Exists(strDirectoryToCopy))
			{
				Utilities.CopyDirectory(new DirectoryInfo(strNorraNiaLocalDirPath), new DirectoryInfo(strDirectoryToCopy));
				if (m_Update is WebUpdate)
				{
					strReturnMsg = "";
					if (!CopyDirectory(strCustomizedSetupDllsLocalDirPath, strDllsDestinyDirPath, true, ref strReturnMsg)) return false;
				}
				return true;
			}

			// When the folder already exists, only the setup file, the system setup folder, the
			// utils folder and, for web updates, the dlls are refreshed. Anything else already in
			// the folder is left in place.
			string strSourceFilePath = strNorraNiaLocalDirPath + "\\" + SetupData.Instance.SetupFileName;
			string strDestinyFilePath = strDirectoryToCopy + "\\" + SetupData.Instance.SetupFileName;
			strReturnMsg = "";
			if (!CopyFile(strSourceFilePath, strDestinyFilePath, ref strReturnMsg)) return false;

			string strSourceDirPath = strNorraNiaLocalDirPath + "\\" + SetupData.Instance.SystemSetupFolderName;
			string strDestinyDirPath = strDirectoryToCopy + "\\" + SetupData.Instance.SystemSetupFolderName;
			strSourceFilePath = strDestinyDirPath + "\\" + SetupData.Instance.SetupInfoXmlFileName;
			bool bCopySetupInfoXmlFile = false;
			if(File.Exists(strSourceFilePath)) bCopySetupInfoXmlFile = true;
			strDestinyFilePath = strTempDirPath + "\\" + SetupData.Instance.SetupInfoXmlFileName;
			strReturnMsg = "";
			if (bCopySetupInfoXmlFile && !CopyFile(strSourceFilePath, strDestinyFilePath, ref strReturnMsg)) return false;
			strReturnMsg = "";
			if (!CopyDirectory(strSourceDirPath, strDestinyDirPath, true, ref strReturnMsg)) return false;
			strReturnMsg = "";
			strSourceFilePath = strDestinyFilePath;
			strDestinyFilePath = strDestinyDirPath + "\\" + SetupData.Instance.SetupInfoXmlFileName;
			if (bCopySetupInfoXmlFile && !CopyFile(strSourceFilePath, strDestinyFilePath, ref strReturnMsg)) return false;

			strSourceDirPath = strNorraNiaLocalDirPath + "\\" + SetupData.Instance.UtilsFolderName;
			strDestinyDirPath = strDirectoryToCopy + "\\" + SetupData.Instance.UtilsFolderName;
			strReturnMsg = "";
			if (!CopyDirectory(strSourceDirPath, strDestinyDirPath, true, ref strReturnMsg)) return false;

			if (m_Update is WebUpdate)
			{
				strReturnMsg = "";
				if (!CopyDirectory(strCustomizedSetupDllsLocalDirPath, strDllsDestinyDirPath, true, ref strReturnMsg)) return false;
			}

			return true;
		}

		// Update Installation Support Files
		private bool UpdateInstallationSupportFiles(ref string strReturnMsg)
		{
			if (m_Update == null)
			{
				strReturnMsg = Translator.TM("|There is no an Update Source defined|");
				return false;
			}
			strReturnMsg = "";

			// Get Customer Product Sub Versions Installed
			Dictionary<string, CPSubVersion> dicCPSubVersions = GetCPSubVersionsInstalled();
			// When there are no installed sub versions, there is nothing to do and the result is
			// success.
			if ((dicCPSubVersions == null) || (dicCPSubVersions.Count == 0)) return true;

			// Do any Customer Product Sub Versions need to be updated
			if (!MustAnyCPSubVersionBeUpdated(dicCPSubVersions)) return true;

			try
			{
				// If the source for the Update is from the Web
				if (m_Update is WebUpdate)
				{
					// Exit because the NorraNia is being updated
					if(IsNorraNiaFileBeingUpdated())
					{
						strReturnMsg = string.Format(Translator.TM("|The {0} File is being updated|"), ProductManager.Instance.NorraNiaProductName);
						return true;
					}
				}

				// If the source for the Update is from a local server
				if ((m_Update is LocalUpdate) && (!Directory.Exists(LocalUpdateAssociated.LocalServerDirPath)))
				{
					strReturnMsg = string.Format(Translator.TM("|The {0} Local Server Respository does not exist|"), LocalUpdateAssociated.LocalServerDirPath);
					return true;
				}

				// Create Temp Directory in local
				if (!Directory.Exists(SetupData.Instance.GetTempProductFolder())) Directory.CreateDirectory(SetupData.Instance.GetTempProductFolder());

				string strNorraNiaLocalDirPath = "";

				// If the source for the Update is from the Web
				if (m_Update is WebUpdate)
				{

					// Download and Unzip the NorraNia.zip File to the local temp directory
					string strNorraNiaLocalZipFilePath = SetupData.Instance.GetTempProductFolder() + "\\" + ProductManager.Instance.NorraNiaProductName + ".zip";
					strReturnMsg = "";
					if (!DownloadNorraNiaInstaller(strNorraNiaLocalZipFilePath, ref strReturnMsg))
						return false;
					strReturnMsg = "";
					if (!UnzipNorraNiaZipFile(strNorraNiaLocalZipFilePath, ref strNorraNiaLocalDirPath, ref strReturnMsg))
						return false;
				}

				string strCustomizedSetupDllsLocalZipFilePath = "";
				string strCustomizedSetupDllsToCopyDirPath = "";
				string strNorraNiaToCopyDirPath = "";
				// Each sub version is checked again, so only the ones still due are processed.
				foreach (CPSubVersion cpSubVersion in dicCPSubVersions.Values)
				{
					if (cpSubVersion == null) continue;
					if (!MustCPSubVersionBeUpdated(cpSubVersion)) continue;

					// If the source for the Update is from the Web
					if (m_Update is WebUpdate)
					{

						// Download and Unzip the CustomizedSetupDlls.zip File to the local temp directory
						strCustomizedSetupDllsLocalZipFilePath = SetupData.Instance.GetTempProductFolder() + "\\"
																 + CDownloadLocationManager.Instance.CustomizedSetupDllsDirectoryName + ".zip";
						strReturnMsg = "";
						if (!DownloadCustomizedSetupDlls(cpSubVersion, strCustomizedSetupDllsLocalZipFilePath, ref strReturnMsg)) return false;
						strReturnMsg = "";
						if (!UnzipCustomizedSetupDllsZipFile(strCustomizedSetupDllsLocalZipFilePath, ref strCustomizedSetupDllsToCopyDirPath, ref strReturnMsg)) return false;
					}
					else if (m_Update is LocalUpdate)
					{
						// For a local update, the server's folder for this product is copied into
						// the temp NorraNia folder, which then becomes the NorraNia source. If the
						// copy fails, this sub version is skipped and the run continues.
						strCustomizedSetupDllsToCopyDirPath = LocalUpdateAssociated.LocalServerDirPath + "\\" +
															  cpSubVersion.PropietaryProductName + "\\" +
															  ProductManager.Instance.InstallationSupportFilesDirectoryName;
						strNorraNiaToCopyDirPath = SetupData.Instance.GetTempProductFolder() + "\\" + ProductManager.Instance.NorraNiaProductName;
						strReturnMsg = "";
						if (!CopyDirectory(strCustomizedSetupDllsToCopyDirPath, strNorraNiaToCopyDirPath, true, ref strReturnMsg)) continue;
						strNorraNiaLocalDirPath = strNorraNiaToCopyDirPath;
					}

					// Update the Local Directory InstallationSupportFiles
					strReturnMsg = "";
					// The first sub version that fails stops the loop, and the remaining sub
					// versions are not processed.
					if (!UpdateCPSubVersion(cpSubVersion, strNorraNiaLocalDirPath, strCustomizedSetupDllsToCopyDirPath, SetupData.Instance.GetTempProductFolder(), ref strReturnMsg))
						return false;
				}

				return true;
			}
			finally
			{
				// Runs on success, failure and exception alike, so no temp files remain after a
				// pass.
				if (Directory.Exists(SetupData.Instance.GetTempProductFolder()))
				{
					Utilities.DeleteDirectoryWithoutNotifications(SetupData.Instance.GetTempProductFolder());
					Thread.Sleep(1000);
				}
			}
		}

		// Execute
		public bool Execute(ref string strReturnMsg)
		{
			// Clears the message so a caller's earlier text is not returned when a step succeeds
			// without setting one.
			strReturnMsg = "";
			return UpdateInstallationSupportFiles(ref strReturnMsg);
		}
	}
}
