/*
 * Runs prerequisite installers and writes a small configuration file. ExecuteRequirementFile first
 * decides by file type whether an install is needed. It checks .NET installers by recognised name
 * and a framework check, VC++ redistributables by comparing a registry version with the file
 * version, and .msi packages by product codes and versions queried through MSIManager. It then
 * builds a ProcessStartInfo, launches it, waits, and maps the exit code to a bool plus a
 * translated message. A true result covers both a finished install and a deliberate skip.
 * CreateSecurityPortalCfgFile writes a fixed two-line file.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.IO;
using zenraVio.MSI;
using zenraVio.Applications;
using zenraVio.galvatecRegistry;
using System.Threading;

namespace zenraVio.Setup
{
	public static class SetupManager
	{
		private static readonly string strSecurityPortalCfgFileName = "SecurityPortal.cfg";

		/// <summary>
		/// Returns false with strReturnMsg set when the file is null, missing or not .exe/.msi,
		/// when msiexec is not found, or when the installer exits with an unaccepted code. If
		/// starting or waiting on the process throws, it returns false without setting a message of
		/// its own.
		/// </summary>
		public static bool ExecuteRequirementFile(FileInfo fi
			, string strArgsToExeFile
			, bool bSilent
			, ref string strReturnMsg)
		{
			strReturnMsg = "";

			if (fi == null)
			{
				strReturnMsg = Translator.TM("|The requirement file was not found.|");
				return false;
			}

			if (!fi.Exists)
			{
				strReturnMsg = string.Format(Translator.TM("|The file: '{0}' was not found.|"), fi.FullName);
				return false;
			}

			System.Diagnostics.ProcessStartInfo psi = null;

			if (string.Compare(fi.Extension, ".exe", true,  System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
				string strArgs = "";
				//Microsoft .Net Framework 3.5 SP1; .NET 3.5 SP1 x86
				if (fi.Name.StartsWith(Utilities.DotNetFrameworkInstallerPrefixName
					, true, System.Globalization.CultureInfo.InvariantCulture))
				{
					NetFrameworkVersions nfv = NetFrameworkVersions.Unknown;

					if (string.Compare(fi.Name, Utilities.DotNetFramework3_5InstallerName
						, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					{
						nfv = NetFrameworkVersions.V_3_5;
					}
					else if (string.Compare(fi.Name, Utilities.DotNetFramework4InstallerName
						, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					{
						nfv = NetFrameworkVersions.V_4;
					}
					else 
					{
						// An unrecognised .NET installer name is shown as a warning and then
						// counted as success, so the caller carries on.
						string strMsg = string.Format(Translator.TM("|The {0}" + 
							" Requirement file is an old version of a .Net Framework. It will not be installed.|"), fi.FullName);

						MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strMsg, true);

						return true;
					}

					// Returns true without installing when the framework check says this version
					// need not be installed.
					if (!Utilities.MustDotNetFrameworkBeInstalled(nfv))
						return true;


					strArgs = "/q /norestart";
					psi = new System.Diagnostics.ProcessStartInfo(fi.FullName, strArgs);
				}
				else //other EXEs.
				{
					if (string.Compare(fi.Name, "SSCERuntime_x64-ENU.exe", true) == 0)
						strArgs = "/y";

					//If the files VC_redist.x64.exe or VC_redist.x86.exe are sent, 
					//first of all, the registry will be checked to see if the product 
					//has already been installed with the highest or equal version;
					//in that case, this program wont be installed. 
					string strVCredist_x64 = "VC_redist.x64.exe";
					string strVCredist_x86 = "VC_redist.x86.exe";
					if (string.Compare(fi.Name, strVCredist_x64, true) == 0 || string.Compare(fi.Name, strVCredist_x86, true) == 0)
					{
						string sInstalledVersion = "";

						if (string.Compare(fi.Name, strVCredist_x64, true) == 0)
						{
							sInstalledVersion = GalvatecIO.GetLocalMachineRegistryValue(RegistryPlatform.x64,
								@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall", "DisplayName"
								, "Microsoft Visual C++ 2015-2022 Redistributable (x64)", "DisplayVersion"
								);

						}
						else if (string.Compare(fi.Name, strVCredist_x86, true) == 0)
						{
							sInstalledVersion = GalvatecIO.GetLocalMachineRegistryValue(RegistryPlatform.x64,
								@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall", "DisplayName"
								, "Microsoft Visual C++ 2015-2022 Redistributable (x86)", "DisplayVersion");
						}

						if (!string.IsNullOrEmpty(sInstalledVersion))
						{
							System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(fi.FullName);

							ProductVersion pvOther = new ProductVersion();

							if (fileVersionInfo != null)
								pvOther = ProductVersion.GetProdVerFromStringVer(fileVersionInfo.FileMajorPart + "." + fileVersionInfo.FileMinorPart + "." + fileVersionInfo.FileBuildPart);

							// Skips the install, returning true, when ProductVersion reports the
							// installed version as major or equal to the file's Major.Minor.Build.
							// If the file has no version info, pvOther stays a default
							// ProductVersion.
							if (ProductVersion.IsProductVersion1MajorOrEqualToVersion2(ProductVersion.GetProdVerFromStringVer(sInstalledVersion), pvOther))
								return true;
						}
						// These arguments replace the earlier value and are used even when the
						// registry lookup found nothing.
						strArgs = "/install /passive /norestart";
					}

					psi = new System.Diagnostics.ProcessStartInfo(fi.FullName, strArgs);
				}
			}
			else if (string.Compare(fi.Extension, ".msi", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
				// Each MSI query starts from an empty message, so one query's failure text is
				// overwritten by the next rather than piling up. None of these queries stops the
				// method.
				strReturnMsg = "";
				string strUpgradeCode = MSIManager.Instance.GetUpgradeCodeFromMsiFile(fi.FullName, ref strReturnMsg);

				strReturnMsg = "";
				string strMSIProductCodeRequired = MSIManager.Instance.GetProductCodeFromMsiFile(fi.FullName, ref strReturnMsg);

				strReturnMsg = "";
				int iBuildNumber = 0;
				ProductVersion pvMSIRequired = MSIManager.Instance.GetProductVersionFromMsiFile(fi.FullName
					, ref iBuildNumber, ref strReturnMsg);

				strReturnMsg = "";
				string strMSIProductCodeInstalled = MSIManager.Instance.GetPropertyValueFromMsiInstalled(strUpgradeCode
					, "ProductCode", ref strReturnMsg);

				strReturnMsg = "";
				ProductVersion pvMSIInstalled = MSIManager.Instance.GetProductVersionFromMsiInstalled(strUpgradeCode, ref strReturnMsg);

				bool bMSIProdCodeReqVersionIsHigher = false;
				// An install is needed when nothing with this upgrade code is installed. An
				// identical product code means the same package is present, so it is skipped.
				// Otherwise it installs only when the required version is reported as major to the
				// installed one; any other case returns true without installing.
				if (string.IsNullOrEmpty(strMSIProductCodeInstalled)) //if not installed.
				{
					bMSIProdCodeReqVersionIsHigher = true;
				}
				else if (string.Compare(strMSIProductCodeRequired, strMSIProductCodeInstalled) == 0)
				{
					bMSIProdCodeReqVersionIsHigher = false;
				}
				else if (ProductVersion.IsProductVersion1MajorToVersion2(pvMSIRequired, pvMSIInstalled))
				{
					bMSIProdCodeReqVersionIsHigher = true;
				}

				if (!bMSIProdCodeReqVersionIsHigher)
					return true;


				// msiexec.exe is expected directly in the folder returned for
				// SpecialFolder.System.
				string strProgFilesPath = Environment.GetFolderPath(System.Environment.SpecialFolder.System);
				string strSystemMsiPath = strProgFilesPath + @"\msiexec.exe";

				if (!System.IO.File.Exists(strSystemMsiPath))
				{
					strReturnMsg = Translator.TM("|The file msiexec.exe used to run .msi requirement files could not be found in:| ") + strSystemMsiPath;
					return false;
				}

				psi = new System.Diagnostics.ProcessStartInfo(strSystemMsiPath);
				psi.Arguments = " /i \"" + fi.FullName + "\" /norestart";   //params: - /i : install (prog. is not installed yet).
			}
			else
			{
				strReturnMsg = string.Format(Translator.TM("|The file: '{0}' is not a msi or an exe file.|"), fi.FullName);
				return false;
			}

			psi.CreateNoWindow = false;

			// Silent mode adds /qb-! to .msi runs and appends the caller's trimmed extra arguments
			// to .exe runs, with one separating space only when they are non-empty. For example, "
			// /s " turns a VC++ redistributable's arguments into "/install /passive /norestart
			// /s". Non-silent runs ignore strArgsToExeFile.
			if (bSilent)
			{
				if (string.Compare(fi.Extension, ".msi", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					psi.Arguments += " /qb-!";  // params: - /i : install (prog. is not installed yet), /qb-!: simple ui
				}
				else if (string.Compare(fi.Extension, ".exe", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					strArgsToExeFile = strArgsToExeFile.Trim();

					if (strArgsToExeFile.Length > 0)
						strArgsToExeFile = " " + strArgsToExeFile;

					psi.Arguments += strArgsToExeFile;
				}
			}
			else
			{
				psi.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
			}

			psi.UseShellExecute = false;

			try
			{
				System.Diagnostics.Process procSetup = new System.Diagnostics.Process();
				procSetup.StartInfo = psi;
				procSetup.Start();
				procSetup.WaitForExit();

				// WaitForExit and the one-second pause both block the calling thread before the
				// exit code is read.
				Thread.Sleep(1000);

				// Exit code 0 means success, and 3010 is the Windows Installer code for success
				// that needs a reboot; both count as installed.
				int iRes = procSetup.ExitCode;
				procSetup.Close();

				//DWORD codes: check its error codes here: https://msdn.microsoft.com/en-us/library/aa376931%28v=vs.85%29.aspx

				if (iRes == 0 || iRes == 3010)
					return true;

				// For SSCERuntime_x64-ENU.exe any other exit code is still returned as success,
				// with no message.
				bool bShowErrorMsg = true;
				if (string.Compare(fi.Name, "SSCERuntime_x64-ENU.exe", true) == 0)
					bShowErrorMsg = false;

				if (bShowErrorMsg)
				{
					strReturnMsg = string.Format(Translator.TM("|The requirement file:| '{0}' failed to be installed with code: '{1}'"), fi.FullName, iRes.ToString());
					return false;
				}

				return true;
			}
			catch (Exception ex)
			{
				ex.ToString();    //just to be able to execute a breakpoint
				return false;
			}
			finally
			{
			}
		}

		public static string SecurityPortalCfgFileName
		{
			get { return strSecurityPortalCfgFileName; }
		}


		/// <summary>
		/// Returns false for a null or empty path. Missing parent folders are created outside the
		/// try, so a failure there comes back as an exception rather than false. An existing file
		/// is overwritten.
		/// </summary>
		public static bool CreateSecurityPortalCfgFile(string strSecPorCfgFilePath, ref string strReturnMsg
			)
		{
			strReturnMsg = "";

			if (string.IsNullOrEmpty(strSecPorCfgFilePath))
			{
				strReturnMsg = "The Security Portal Cfg file path is unknown.";
				return false;
			}

			FileInfo fi = new FileInfo(strSecPorCfgFilePath);

			if (!fi.Directory.Exists)
			{
				fi.Directory.Create();
			}


			StringBuilder sb = new StringBuilder();

			sb.AppendLine("UseFingerPrint:0".Trim());
			sb.AppendLine("LogFile:\"\"".Trim());
			

			try
			{
				System.IO.File.WriteAllText(fi.FullName, sb.ToString());
				return true;
			}
			catch (Exception ex)
			{
				strReturnMsg = "The '" + strSecPorCfgFilePath + "' file could not be created.\n\n" + ex.ToString();
				return false;
			}
		}
	}
}
