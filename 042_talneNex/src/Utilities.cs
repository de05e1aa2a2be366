/*
 * Collects static helpers for the updater around installed products and their zip packages. One
 * group builds paths from the running assembly's folder and from fixed names held in the static
 * fields at the end of the class. A backup path copies an installed module folder's chain into a
 * temp folder, zips it, and stores the zip in the install's Backup folder with a recorded date.
 * Files are marked for removal by appending .del and are deleted in a later pass. Other members
 * build ZipFile lists from server directory listings, start helper executables, pick language,
 * help and release-notes files, and keep a text record of downloaded URLs. A progress dialog
 * stored in m_FrmProcessRunning is shared between a dialog thread and the caller, and they
 * coordinate through a private static event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using garviNix.cysaRel;
using hsbUpdatesManager.Updates;
using zenraVio;
using zenraVio.Acad;
using zenraVio.Applications;
using zenraVio.DataBase;
using zenraVio.Files;
using zenraVio.Fixing;
using zenraVio.FP;
using zenraVio.Http;
using zenraVio.Hardware;
using zenraVio.Licensing;
using zenraVio.MSI;
using zenraVio.Packing;
using zenraVio.Settings;
using zenraVio.Updating;
using zenraVio.WebServices;
using Application = System.Windows.Forms.Application;
using MessageBox = System.Windows.MessageBox;
using MessageBoxOptions = System.Windows.MessageBoxOptions;
using Module = zenraVio.Applications.Module;


namespace talneNex
{
    /// <summary>
    /// to handle all the utilities that we use.
    /// </summary>
    public static class Utilities
    {

        #region Properties...

        public static string EvmeDexDirName
        {
            get
            {
                return "evmeDex";
            }
        }
        public static string UpdaterFixInfoXmlFileName
        {
            get
            {
                return m_strUpdaterFixInfoXmlFileName;
            }
        }
        /// <summary>
        /// Returns the folder of the executing assembly's file, or an empty string when the
        /// assembly, its file on disk or its directory can't be found. Several properties below
        /// append a name to this value, so an empty result turns them into paths that start with a
        /// bare backslash, such as "\syvoNia.exe".
        /// </summary>
        public static string CurrentDllDirectoryPath
        {
            get
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                if (asm == null)
                {
                    return "";
                }
                if (!File.Exists(asm.Location))
                {
                    return "";
                }
                FileInfo fi = new FileInfo(asm.Location);
                if (fi.Directory == null)
                {
                    return "";
                }
                return fi.Directory.FullName;
            }
        }
        /// <summary>
        /// Path.GetTempPath already ends with a directory separator, so the fixed subpath is
        /// appended without one. This folder differs from the random temp folders built by
        /// GetTempDirPath and by the backup code, which use another subpath.
        /// </summary>
        public static string TalneNexTempFolderPath
        {
            get
            {
                return Path.GetTempPath() + "CYNEZA\\talneNex";
            }
        }
        public static string SyvoNiaApplicationName
        {
            get
            {
                return m_strSyvoNiaApplicationName;
            }
        }
        /// <summary>
        /// The fixer executable is expected next to this assembly. TriggerSyvoNia checks that it
        /// exists, copies its whole folder to a temp location and starts the copy.
        /// </summary>
        public static string SyvoNiaFilePath
        {
            get
            {
                return CurrentDllDirectoryPath + "\\" + SyvoNiaApplicationName;
            }
        }
        public static string ZenleToApplicationName
        {
            get
            {
                return m_strZenleToApplicationName;
            }
        }
        public static string ZenleToFileName
        {
            get
            {
                return m_strZenleToFileName;
            }
        }
        /// <summary>
        /// Looks for the database first in the DataBase folder under this assembly's folder. If it
        /// isn't there, it looks under the "Updater2" folder returned by
        /// GetFirstDirPathOfADirNameFromParentDirectoryLevels. Returns an empty string when neither
        /// file exists, so callers must test for it before opening the database.
        /// </summary>
        public static string GalvatecUserFPSQLiteDBFilePath
        {
            get
            {
                string strPath = CurrentDllDirectoryPath + "\\" + m_strDataBaseDirName + "\\" + GALVATECUserFPLocal.Instance.GalvatecUserFPDataBaseName;
                if (File.Exists(strPath))
                {
                    return strPath;
                }
                string strUpdaterFolder = zenraVio.Utilities.GetFirstDirPathOfADirNameFromParentDirectoryLevels(CurrentDllDirectoryPath, "Updater2");
                strPath = strUpdaterFolder + "\\" + m_strDataBaseDirName + "\\" + GALVATECUserFPLocal.Instance.GalvatecUserFPDataBaseName;
                if (File.Exists(strPath))
                {
                    return strPath;
                }
                return "";
            }
        }
        public static string TalneNexReleaseNotesFileName
        {
            get
            {
                return m_strTalneNexReleaseNotesFileName;
            }
        }
        [Obsolete("Use ProductManager.Instance.UpdaterProductZipFileName")]
        public static string TalneNexZipFileName
        {
            get
            {
                return "Galvatec_Updater.zip";
            }
        }
        /// <summary>
        /// This name and the next two are read from ProductManager on every call rather than stored
        /// here, so they follow whatever ProductManager currently holds.
        /// </summary>
        public static string ConstructionDirectoryName
        {
            get
            {
                return ProductManager.Instance.ConstructionDirectoryName;
            }
        }
        public static string NetACDirectoryName
        {
            get
            {
                return ProductManager.Instance.NetACDirectoryName;
            }
        }
        public static string UtilitiesDirectoryName
        {
            get
            {
                return ProductManager.Instance.UpdaterUtilitiesFolderName;
            }
        }
        /// <summary>
        /// One of the two folder names accepted by IsAnyUpdaterDirectoryName and returned by
        /// GetUpdaterDirectoryNameBelowTalneNexDirectoryPath. The other is
        /// m_strTalneNexDirectoryName.
        /// </summary>
        public static string UpdaterDirectoryName
        {
            get
            {
                return m_strUpdaterDirectoryName;
            }
        }


        #endregion


        #region Events...


        public delegate void NotifyProcessRunningFinishedEventHandler(Object sender, EventArgs args);
        /// <summary>
        /// Raised only by TriggerZenleToFinished. ShowZenleToInfoRunning subscribes
        /// CloseFrmProcessRunning on each run and nothing unsubscribes it, so after several runs
        /// every earlier subscription fires again. Each of them acts only on the dialog currently
        /// held in m_FrmProcessRunning.
        /// </summary>
        private static event NotifyProcessRunningFinishedEventHandler NotifyProcessRunningFinished;





        #endregion


        /// <summary>
        /// to get the License Description  from the id.
        /// </summary>
        /// <param name="pr"></param>
        /// <param name="iLicenseId"></param>
        /// <returns></returns>
        public static string GetModuleIdsAndNameForLicense(Product pr, int iLicenseId, string strUserPassword, ref License license, ref string strModuleNames)
        {
            // Sets license to null first, so the caller sees null whenever the lookup below
            // throws. The module ids and names come from ProductManager whatever happens to the
            // license lookup.
            license = null;
            string strModuleIds = ProductManager.Instance.GetModulesIdAndNameForLicense(pr, iLicenseId, strUserPassword, ref strModuleNames);
            try
            {
                // An exception here is swallowed. The module id string is still returned, and
                // license stays null.
                license = LicensesManager.Instance.GetLicenseFromLicenseId(iLicenseId);
            }
            catch (Exception except)
            {
	            string strExceptionMsg = except.Message;
                license = null;
            }
            return strModuleIds;
        }

        /// <summary>
        /// to get the autocad versions.
        /// </summary>
        /// <param name="lstAutocadVersions"></param>
        /// <returns></returns>
        public static List<zenraVio.Acad.AcadVersion> GetAcadVersionsAsList(List<AutocadVersion> lstAutocadVersions)
        {
            // Maps each AutocadVersion to its GetVersion value in list order. A null or empty
            // input gives a new empty list, never null.
            List<zenraVio.Acad.AcadVersion> lstAutocadVersionRes = new List<zenraVio.Acad.AcadVersion>();
            if (lstAutocadVersions == null || lstAutocadVersions.Count == 0)
            {
                return lstAutocadVersionRes;
            }

            // The query is deferred. Count() at the check below runs GetVersion over every item
            // once, and ToList runs it over every item again.
            IEnumerable<zenraVio.Acad.AcadVersion> keys = from autocadVersion in lstAutocadVersions
                                            select autocadVersion.GetVersion();
            if (keys == null)
            {
                return lstAutocadVersionRes;
            }
            if (keys.Count() == 0)
            {
                return lstAutocadVersionRes;
            }

            lstAutocadVersionRes = keys.ToList();
            return lstAutocadVersionRes;
        }
        /// <summary>
        /// to get the autocad versions.
        /// </summary>
        /// <param name="lstAutocadVersions"></param>
        /// <returns></returns>
        public static List<string> GetAcadVersionsAsStringList(List<AutocadVersion> lstAutocadVersions)
        {
            // Gives the text of Convert.ToInt32 applied to each GetVersion value.
            // GetZipFileVersionsAsStringList uses these strings as the version part of zip file
            // names. A null or empty input gives an empty list.
            List<string> lstAutocadVersionsStr = new List<string>();
            if (lstAutocadVersions == null)
            {
                return lstAutocadVersionsStr;
            }
            if (lstAutocadVersions.Count == 0)
            {
                return lstAutocadVersionsStr;
            }

            // Deferred like the query above, so Count() and ToList each evaluate the conversion
            // for every item.
            IEnumerable<string> keys = from autocadVersion in lstAutocadVersions
                                      select Convert.ToInt32(autocadVersion.GetVersion()).ToString();
            if (keys == null)
            {
                return lstAutocadVersionsStr;
            }
            if (keys.Count() == 0)
            {
                return lstAutocadVersionsStr;
            }
            
            lstAutocadVersionsStr = keys.ToList();
            return lstAutocadVersionsStr;
        }
        /// <summary>
        /// to get the autocad versions.
        /// </summary>
        /// <param name="lstAutocadVersions"></param>
        /// <returns></returns>
        public static string GetAcadVersionsAsString(List<AutocadVersion> lstAutocadVersions)
        {
            // Joins the same integer forms with commas by adding a comma after each number and
            // then cutting the last one. For example, versions converting to 18 and 19 build
            // "18,19," and return "18,19". A null or empty list gives "".
            if (lstAutocadVersions == null)
            {
                return "";
            }
            if (lstAutocadVersions.Count == 0)
            {
                return "";
            }
            string strAcadVersions = "";
            foreach (AutocadVersion autocadVersion in lstAutocadVersions)
            {
                int iAcadVersion = Convert.ToInt32(autocadVersion.GetVersion());
                strAcadVersions = strAcadVersions + iAcadVersion.ToString() + ",";
            }
            // Never false here, because at least one number and comma were added, but it keeps the
            // Substring away from a length of zero.
            if (strAcadVersions.Length > 0)
            {
                strAcadVersions = strAcadVersions.Substring(0, strAcadVersions.Length - 1);
            }
            return strAcadVersions;
        }
        /// <summary>
        /// to get the list of zip files version. I.E. 2005 / 0 / 64
        /// </summary>
        /// <returns></returns>
        public static List<string> GetZipFileVersionsAsStringList()
        {
            // Returns the integer names of the Acad versions to update, then "0", then "64" when
            // ProcessPlatform.Is64Bit reports true. For example, versions 18 and 19 in a 64-bit
            // process give ["18","19","0","64"].
            List<string> lstZipFileVersion = null;
            List<AutocadVersion> lstAcadVersions = AutocadVersionManager.GetAutocadVersionsToUpdate();
            if (lstAcadVersions != null)
            {
                lstZipFileVersion = Utilities.GetAcadVersionsAsStringList(lstAcadVersions);
            }
            if (lstZipFileVersion == null)
            {
                lstZipFileVersion = new List<string>();
            }
            // "0" is added in every case, so the result is never empty even when no Acad versions
            // are found.
            lstZipFileVersion.Add("0");
            if (ProcessPlatform.Is64Bit())
            {
                lstZipFileVersion.Add("64");
            }
            return lstZipFileVersion;
        }
        /// <summary>
        /// to get the directory internal path from a file internal path.
        /// </summary>
        /// <param name="strFileInternalPath"></param>
        /// <returns></returns>
        public static string GetDirInternalPathFromFileInternalPath(string strFileInternalPath)
        {
            // Turns backslashes into slashes and cuts at the last slash. For example, "a\b/c.txt"
            // gives "a/b". A path with no separator gives "", and a null argument throws at the
            // Length check.
            if (strFileInternalPath.Length == 0)
            {
                return "";
            }
            string strDirInternalPath = strFileInternalPath;
            strDirInternalPath = strDirInternalPath.Replace('\\', '/');
            int index = strDirInternalPath.LastIndexOf('/');
            if (index < 0)
            {
                return "";
            }
            strDirInternalPath = strDirInternalPath.Substring(0, index);
            return strDirInternalPath;
        }

        /// <summary>
        /// Returns the part after the last '/', recognising forward slashes only, unlike the method
        /// above. "a/b" gives "b", "ab" gives "ab", and a trailing slash as in "a/b/" gives "".
        /// </summary>
        public static string GetFolderNameFromDirInternalPath(string strDirInternalPath)
        {
            if (strDirInternalPath.Length == 0)
            {
                return "";
            }
            int index = strDirInternalPath.LastIndexOf("/");
            if (index < 0)
            {
                return strDirInternalPath;
            }
            if (index == strDirInternalPath.Length - 1)
            {
                return "";
            }
            strDirInternalPath = strDirInternalPath.Substring(index + 1);
            return strDirInternalPath;
        }


        /// <summary>
        /// Delete a file.
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <returns></returns>
        private static bool DeleteFile(string strFilePath, bool bSilent)
        {
            // Returns true when the file is absent or was deleted. Attributes are reset to Normal
            // first so that a read-only file can still be deleted. When not silent, every failure
            // shows a message and the loop tries again, so the call blocks until the user frees
            // the file. When silent, the first failure returns false.
            if (!File.Exists(strFilePath))
            {
                return true;
            }
            bool bDeleted = false;
            do
            {
                try
                {
                    File.SetAttributes(strFilePath, FileAttributes.Normal);
                    File.Delete(strFilePath);
                    bDeleted = true;
                }
                catch (Exception)
                {
                    if (!bSilent)
                    {
                        MessageBox.Show(string.Format(zenraVio.Translator.TM("|Please close this file: {0} in order to continue the process.{1}Click Ok after you close this file.|"), strFilePath, "\n\n"), Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                    }
                    else
                    {
                        return false;
                    }
                }
            } while (!bDeleted);

            return true;
        }
        /// <summary>
        /// This method prepares the dir that we must backup.It takes all subdirectories, and files from the parent that we call strSourceRootDirPath until strSubDirPathToBackup.
        /// </summary>
        /// <param name="strSourceRootDirPath"></param>
        /// <param name="strSubDirPathToBackup"></param>
        /// <returns></returns>
        private static DirectoryInfo PrepareProductModuleFolderToBackup(string strSourceRootDirPath, string strSubDirPathToBackup)
        {
            // Copies only the chain of folders from the root down to the target into a new random
            // temp folder, so the target keeps its relative location. Each intermediate folder is
            // created empty, and only the last one receives the full contents. Returns the first
            // folder of that chain in the temp copy. Returns null when either folder is missing,
            // the target is not longer than and prefixed by the root, or a folder on the way is
            // missing.
            if (!Directory.Exists(strSourceRootDirPath) || !Directory.Exists(strSubDirPathToBackup))
            {
                return null;
            }
            if (!strSubDirPathToBackup.ToUpper().StartsWith(strSourceRootDirPath.ToUpper()))
            {
                return null;
            }
            if (strSubDirPathToBackup.Length <= strSourceRootDirPath.Length)
            {
                return null;
            }

            // Skips the root and the separator after it. For example, root "C:\P" and target
            // "C:\P\A\B" give the names ["A","B"].
            string[] lstSubDirNames = strSubDirPathToBackup.Substring(strSourceRootDirPath.Length + 1).Split('\\');
            if (lstSubDirNames == null || lstSubDirNames.Length == 0)
            {
                return null;
            }

            string strSourceSubDirPath = strSourceRootDirPath;
            // A new random name for each call, so two backups never share a destination root.
            string strDestinyRootPath = Path.GetTempPath() + "lordaLio\\talneNex\\" + Path.GetRandomFileName();

            string strDestinySubDirPath = strDestinyRootPath;
            // Builds the source and destination paths one level per name. For ["A","B"], the first
            // pass creates temp\A, and the second pass creates temp\A\B and copies all of C:\P\A\B
            // into it.
            for (int i = 1; i <= lstSubDirNames.Length; i++)
            {
                strSourceSubDirPath = strSourceSubDirPath + "\\" + lstSubDirNames[i - 1];
                strDestinySubDirPath = strDestinySubDirPath + "\\" + lstSubDirNames[i - 1];
                if (!Directory.Exists(strSourceSubDirPath))
                {
                    return null;
                }
                if (Directory.Exists(strDestinySubDirPath))
                {
                    zenraVio.Utilities.DeleteDirectoryWithNotifications(strDestinySubDirPath, DeleteFileMode.DeleteFileIfItIsPossible);
                }
                Directory.CreateDirectory(strDestinySubDirPath);

                if (i == lstSubDirNames.Length)
                {
                    DirectoryInfo diSource = new DirectoryInfo(strSourceSubDirPath);
                    DirectoryInfo diDestiny = new DirectoryInfo(strDestinySubDirPath);
                    string strMsg = "";
                    zenraVio.Utilities.CopyDirectory2(diSource, diDestiny, ref strMsg);
                    // A copy message is shown to the user but doesn't stop the method. Whatever
                    // was copied is still returned.
                    if (strMsg.Length > 0)
                    {
                        MessageBox.Show(strMsg, Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                    }
                }
            }

            // Returns the top folder of the chain (temp\A in the example), so a zip made from it
            // holds A's subtree rather than only B's contents.
            string strDestinyPath = strDestinyRootPath + "\\" + lstSubDirNames[0];
            if (!Directory.Exists(strDestinyPath))
            {
                return null;
            }

            return new DirectoryInfo(strDestinyPath);
        }
        /// <summary>
        /// Method to be called from NorraNia.UpdateDataFile
        /// </summary>
        public static DirectoryInfo GetPreparedProductModuleFolderToBackup(string strSourceRootDirPath, string strFileNameWithoutExt)
        {
            // Asks ProductUpdatesManager which subfolder of the root belongs to the given zip
            // name, then stages it with PrepareProductModuleFolderToBackup. Returns null when the
            // root is missing, the name is blank or the resolved folder doesn't exist.
            if (!Directory.Exists(strSourceRootDirPath))
            {
                return null;
            }

            if (strFileNameWithoutExt.Trim().Length == 0)
            {
                return null;
            }

            string strSubDirPathToBackup = ProductUpdatesManager.Instance.GetPathOfLastFolderForGalvatecProductZipFileName(strSourceRootDirPath, strFileNameWithoutExt);
            if (!Directory.Exists(strSubDirPathToBackup))
            {
                return null;
            }

            return PrepareProductModuleFolderToBackup(strSourceRootDirPath, strSubDirPathToBackup);
        }

        /// <summary>
        /// Compares the name with both updater folder names, ignoring case.
        /// </summary>
        private static bool IsAnyUpdaterDirectoryName(string strDirectoryName)
        {
            if (string.Compare(strDirectoryName, m_strUpdaterDirectoryName, true) == 0)
            {
                return true;
            }
            if (string.Compare(strDirectoryName, m_strTalneNexDirectoryName, true ) == 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Both updater folder names map to the zip name registered for m_strUpdaterDirectoryName,
        /// so either folder is backed up under that one zip name.
        /// </summary>
        private static string GetZipFileNameForAnyUpdaterFolder()
        {
            return GALVATECUserFPLocal.Instance.GetZipFileNameFromZipFileDirectoryName(m_strUpdaterDirectoryName);
        }

        /// <summary>
        /// Draws random folder names under the temp path until one doesn't exist. The folder is not
        /// created here, so callers create it themselves, as BackupProductModuleFolderAsZipFile
        /// does.
        /// </summary>
        public static string GetTempDirPath()
        {
            string strTempPath = "";
            do
            {
                strTempPath = Path.GetTempPath() + "lordaLio\\talneNex\\" + Path.GetRandomFileName();
            }
            while (Directory.Exists(strTempPath));
            return strTempPath;
        }
        /// <summary>
        /// To copy a special directory to the temp path.
        /// </summary>
        /// <param name="strSpecialSourceDirPath"></param>
        /// <param name="strTempDirPath"></param>
        /// <returns></returns>
        public static bool CopySpecialDirToTempPath(string strSpecialSourceDirPath, string strTempDirPath)
        {
            // Copies the source folder into strTempDirPath as a child with the same name, removing
            // an older copy first. For example, source "C:\P\Scripts" and temp "T" give
            // "T\Scripts". Returns false for null or empty arguments, a missing source or a failed
            // copy. The copy's message text is discarded.
            if (string.IsNullOrEmpty(strSpecialSourceDirPath) || string.IsNullOrEmpty(strTempDirPath))
            {
                return false;
            }

            if (!Directory.Exists(strSpecialSourceDirPath))
            {
                return false;
            }
            DirectoryInfo diSource = new DirectoryInfo(strSpecialSourceDirPath);

            string strTempProductDirectoryPath = strTempDirPath + "\\" + diSource.Name;
            if (Directory.Exists(strTempProductDirectoryPath))
            {
                zenraVio.Utilities.DeleteDirectoryWithNotifications(strTempProductDirectoryPath, DeleteFileMode.DeleteFileIfItIsPossible);
            }

            DirectoryInfo diDest = new DirectoryInfo(strTempProductDirectoryPath);
            string strMsg = "";
            if (!zenraVio.Utilities.CopyDirectory2(diSource, diDest, ref strMsg))
            {
                return false;
            }
            return true;

        }
        /// <summary>
        /// to backup the installed product module zip file.
        /// </summary>
        /// <param name="cp"></param>
        /// <param name="cpsv"></param>
        /// <param name="strFileNameWithoutExt"></param>
        /// <returns></returns>
        public static bool BackupProductModuleFolderAsZipFile(CustomerProduct cp, CPSubVersion cpsv, 
                                               string strFileNameWithoutExt, ZipType zipType, ZipFileTypeList zipFileType,
                                               ref string strTempDirPathToPrepareDirsToBackup,
                                               bool bSilent)
        {
            // Backs up one installed module folder as a zip in the install's Backup folder. For
            // script, color pattern and image packs, it first stages the module's top folder in a
            // shared temp folder and takes the module from there; other types are taken straight
            // from the install path. The zip is built in the temp path, copied over the backup,
            // and the temp files removed. The backup's write time is then set to the module's
            // recorded date, or to the fixed default built below when no date is set.
            if (cp == null || cpsv == null)
            {
                return false;
            }

            if (strFileNameWithoutExt.Trim().Length == 0)
            {
                return false;
            }

            string strProductFolderPath = cpsv.InstallPath;
            string strTempDirPath = strProductFolderPath;
            // These three pack types are staged in the temp folder passed by ref. The caller keeps
            // that path between calls, so later files of the same pack reuse one staged copy
            // instead of copying the top folder again.
            if (zipFileType == ZipFileTypeList.CodeScriptsPackZipFile ||
                zipFileType == ZipFileTypeList.ExtraAssemblyColorPatternFilesPackZipFile ||
                zipFileType == ZipFileTypeList.ImagesZipFile)
            {
                // The mutex guards only the staging step, so two threads sharing one temp path
                // don't both create it or copy into it. It is unnamed, so it only orders threads
                // in this process.
                if (m_BackupContentFolderMutex == null)
                {
                    m_BackupContentFolderMutex = new Mutex();
                }

                m_BackupContentFolderMutex.WaitOne();
                if (string.IsNullOrEmpty(strTempDirPathToPrepareDirsToBackup))
                {
                    strTempDirPathToPrepareDirsToBackup = GetTempDirPath();
                }
                if (!Directory.Exists(strTempDirPathToPrepareDirsToBackup))
                {
                    Directory.CreateDirectory(strTempDirPathToPrepareDirsToBackup);
                }
                // GetFirstDirNameOfHsbFileName gives the top folder of the module path, so the
                // whole top folder is copied. The check that the destination is absent is what
                // skips the copy on later calls for the same pack.
                string strSpecialProductSourceDirPath = strProductFolderPath + "\\" + ZipManager.Instance.GetFirstDirNameOfHsbFileName(strFileNameWithoutExt);
                string strSpecialProductDestinyDirPath = strTempDirPathToPrepareDirsToBackup + "\\" + ZipManager.Instance.GetFirstDirNameOfHsbFileName(strFileNameWithoutExt);
                if (Directory.Exists(strSpecialProductSourceDirPath) && !Directory.Exists(strSpecialProductDestinyDirPath))
                {
                    Utilities.CopySpecialDirToTempPath(strSpecialProductSourceDirPath, strTempDirPathToPrepareDirsToBackup);
                }
                // From here on, the staged copy, not the install folder, is the root that the
                // module folder is taken from.
                strTempDirPath = strTempDirPathToPrepareDirsToBackup;
                m_BackupContentFolderMutex.ReleaseMutex();
            }

            // Despite its name, strSourcePath is the Backup folder inside the install path, and
            // the finished zip is written there.
            string strSourcePath = strProductFolderPath + "\\Backup";
            if (!Directory.Exists(strSourcePath))
            {
                Directory.CreateDirectory(strSourcePath);
            }

            string strUpdaterDirectoryPath = strProductFolderPath + "\\" + ProductManager.Instance.UpdaterFolderName;
            bool bUpdaterDirectoryPathExists = false;
            if (Directory.Exists(strUpdaterDirectoryPath))
            {
                bUpdaterDirectoryPathExists = true;
            }

            // An updater folder name is replaced by whichever of the two updater folders exists
            // below the talneNex folder. Whether the product has its own updater folder decides
            // how GetTalneNexDirectoryPath finds that folder.
            if (IsAnyUpdaterDirectoryName(strFileNameWithoutExt))
            {
                strFileNameWithoutExt = GetUpdaterDirectoryNameBelowTalneNexDirectoryPath(GetTalneNexDirectoryPath(bUpdaterDirectoryPathExists));
            }

            // Null means the module folder, or a folder on the way to it, is missing, and the
            // backup ends with false.
            DirectoryInfo di = GetPreparedProductModuleFolderToBackup(strTempDirPath, strFileNameWithoutExt);
            if (di == null)
            {
                return false;
            }

            // Zip naming rule: updater folders use the shared updater zip name, script zips add
            // ".zip" to the folder name, and every other type asks GALVATECUserFPLocal for the zip
            // name registered for that folder.
            string strFileName = "";
            if (IsAnyUpdaterDirectoryName(strFileNameWithoutExt))
            {
                strFileName = GetZipFileNameForAnyUpdaterFolder();
            }
            else
            {
                if (zipType == ZipType.CodeScriptsZip)
                {
                    strFileName = strFileNameWithoutExt + ".zip";
                }
                else
                {
                    strFileName = GALVATECUserFPLocal.Instance.GetZipFileNameFromZipFileDirectoryName(strFileNameWithoutExt);
                }
            }
            string strDestinyPath = strSourcePath + "\\" + strFileName;
            string strTempPath = Path.GetTempPath() + "lordaLio\\talneNex\\" + strFileName;
            // Both old files are removed first. With bSilent false, DeleteFile keeps prompting
            // until the user closes whatever holds them.
            DeleteFile(strDestinyPath, bSilent);
            DeleteFile(strTempPath, bSilent);

            // GetDirectorySize is asked about the destination zip path. A result above 500 times
            // FileTools.Mb ends the method with false before anything is zipped.
            long lSize = zenraVio.Utilities.GetDirectorySize(strDestinyPath);
            if (lSize > 500 * zenraVio.Files.FileTools.Mb)
            {
                return false;
            }

            bool bZiped= false;
            // Script zips use System.IO.Compression.ZipFile.CreateFromDirectory, which throws if
            // the target file already exists; the target was deleted above. Other types go through
            // ZipManager, which reports failure by returning false.
            if (zipType == ZipType.CodeScriptsZip)
            {
                System.IO.Compression.ZipFile.CreateFromDirectory(di.FullName, strTempPath);
                bZiped= true;
            }
            else
            {
                bZiped= ZipManager.Instance.ZipDirectory(di.FullName, strTempPath);
            }
            // On failure, the partial temp zip is deleted after a short pause. An error from that
            // delete is caught, so the method still returns false.
            if (!bZiped)
            {
                string strMsgEx = "The directory " + di.FullName + " could not be zipped.";
                try
                {
                    Thread.Sleep(100);
                    File.Delete(strTempPath);
                }
                catch (Exception exSec)
                {
                    strMsgEx = "The directory " + di.FullName + " could not be deleted because: " + exSec.Message;
                }
                return false;
            }
            Thread.Sleep(10);
            File.Copy(strTempPath, strDestinyPath, true);
            Thread.Sleep(10);
            // The temp zip is removed silently, so a locked temp file is left behind rather than
            // prompting the user.
            DeleteFile(strTempPath, true);

            // Deletes the staged chain that was just zipped.
            if (Directory.Exists(di.FullName))
            {
                zenraVio.Utilities.DeleteDirectory(di.FullName);
            }

            if (!File.Exists(strDestinyPath))
                return false;


            FileInfo fi = new FileInfo(strDestinyPath);
            // Only the first module found for this zip name is used to look up the date. With no
            // module, the method returns false even though the backup zip has already been
            // written.
            Hashtable htModules = ProductManager.Instance.GetModulesForZipFromProduct(cp, strFileName);
            if (htModules.Count == 0)
            {
                return false;
            }
            Module m = null;
            foreach (object objModule in htModules.Values)
            {
                m = (Module)objModule;
                break;
            }
            // Date choice: without customer product xml files, the date comes from GalvatecIO.
            // With them, the sub version provides it only for special zips. Any other case keeps
            // this default.
            DateTime dtLastModifyDate = new DateTime(2000, 1, 1);
            if (!ProductManager.Instance.ExistCustomerProductsXmlFiles())
            {
                dtLastModifyDate = DateManager.GetDateFromString(GalvatecIO.GetDateForZipModule(cp.Name, m.Name, strFileName), false);
            }
            else if (zipType == ZipType.SpecialZip)
            {
                dtLastModifyDate = DateManager.GetDateFromString(cp.GetDateForModuleZip(cpsv, m.Name, strFileName), false);
            }
            // Convert.ToDateTime(null) is DateTime.MinValue, the value an unparsed or unset date
            // has. In that case the fixed default is written instead.
            if (dtLastModifyDate != System.Convert.ToDateTime(null))
            {
                fi.LastWriteTime = dtLastModifyDate;
            }
            else
            {
                fi.LastWriteTime = new DateTime(2000, 1, 1);
            }

            return true;
        }

        /// <summary>
        /// Reads key/value pairs from a list file beside the executable and reports whether any key
        /// equals the zip name, after trimming and ignoring case. Values are ignored. A missing or
        /// unreadable list file means false. The zip name passed in is not trimmed.
        /// </summary>
        public static bool IsNecessaryThatAllZipFileContentBeReplaced(string strZipFileName)
        {
            string strPathZipFileList = Application.StartupPath + "\\" + m_strZipFilesToBeReplacedFileName;
            if (!File.Exists(strPathZipFileList))
            {
                return false;
            }
            string strErrorMsg = "";
            Hashtable htZipFilesToBeReplaced = ConfigurationFileManager.Instance.ReadKeysAndValues(strPathZipFileList, ref strErrorMsg);
            if (htZipFilesToBeReplaced == null)
            {
                return false;
            }
            foreach (object objKey in htZipFilesToBeReplaced.Keys)
            {
                string strZipFileNameToTotallyReplace = ((string)objKey).Trim().ToUpper(CultureInfo.InvariantCulture);
                if (strZipFileNameToTotallyReplace == strZipFileName.ToUpper(CultureInfo.InvariantCulture))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the product's system\AdeskShared folder into the matching shared folder under the
        /// common program files. It does nothing unless both folders exist, and the copy's message
        /// is discarded.
        /// </summary>
        public static void CopyFilesOfSystemToAutodeskShared(string strGalvatecDestinationFolder)
        {
            string strLocalAutodeskSharedPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + "\\" + "Autodesk Shared";
            string strGarmeVikPath = strGalvatecDestinationFolder + "\\" + "system" + "\\" + "AdeskShared";
            string strMsg = "";
            if (!Directory.Exists(strGarmeVikPath) || !Directory.Exists(strLocalAutodeskSharedPath))
            {
                return;
            }
            DirectoryInfo diSource = new DirectoryInfo(strGarmeVikPath);
            DirectoryInfo diDest = new DirectoryInfo(strLocalAutodeskSharedPath);
            zenraVio.Utilities.CopyDirectory2(diSource, diDest, ref strMsg);

        }

        /// <summary>
        /// Appends ".del" to each file in the folder. It skips names in the exclusion list
        /// (compared in upper case, so the list must hold upper-case names), files already ending
        /// in .del, and files whose .del counterpart exists. A failed rename shows a warning and
        /// retries until it succeeds, whatever bSilent says. bSilent only hides the logging of
        /// other exceptions. With bRecursive, subfolders are processed too and their results are
        /// ignored.
        /// </summary>
        private static bool RenameFilesWithDelExtension(string strFolderPath, bool bRecursive, ArrayList arStrFileNamesNotReviewed, bool bSilent)
        {
            try
            {
                if (!Directory.Exists(strFolderPath))
                {
                    return false;
                }

                DirectoryInfo di = new DirectoryInfo(strFolderPath);
                FileInfo[] arFiles = di.GetFiles();
                if (arFiles != null)
                {
                    bool bIsRenamed = false;
                    foreach (FileInfo fiFile in arFiles)
                    {
                        bIsRenamed = false;
	                    if (arStrFileNamesNotReviewed.Contains(fiFile.Name.ToUpper(CultureInfo.InvariantCulture)))
	                    {
	                        continue;
	                    }
                        if (fiFile.Extension.ToUpper(CultureInfo.InvariantCulture) == ".DEL")
                        {
                            continue;
                        }
                        // File.MoveTo throws when the target exists, so a file whose .del name is
                        // taken is left under its current name.
                        if (File.Exists(fiFile.FullName + ".del"))
                        {
                            continue;
                        }
                        do
                        {
                            try
                            {
                                fiFile.MoveTo(fiFile.FullName + ".del");
                                bIsRenamed = true;
                            }
                            catch (Exception exc)
                            {
                                bIsRenamed = false;
                                MessageBox.Show(string.Format(zenraVio.Translator.TM("|The file: {0} is probably being used.{1}{2}{1}Please close the file as the first step and click OK after that to Continue.|"), fiFile.FullName, "\n\n", zenraVio.Utilities.GetExceptionMsg(exc)), Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                            }
                        } while (!bIsRenamed);
                    }
                }
                if (bRecursive)
                {
                    DirectoryInfo[] arSubFolders = di.GetDirectories();
                    if (arSubFolders == null)
                    {
                        return true;
                    }
                    foreach (DirectoryInfo diSub in arSubFolders)
                    {
                        RenameFilesWithDelExtension(diSub.FullName, bRecursive, arStrFileNamesNotReviewed, bSilent);
                    }
                }
                return true;
            }
            catch (Exception exc)
            {
                if (!bSilent)
                {
                    zenraVio.ExceptionHandler.Log(exc, true);
                }
                return false;
            }
        }
        /// <summary>
        /// Marks the updater's own files with .del in the Updater folder and in five fixed
        /// subfolders below it, one level each. DeleteOldFiles later removes the marked files.
        /// Returns false only when cpsvTalneNex is null. A missing folder makes its call return
        /// false, and that result is ignored.
        /// </summary>
        public static bool RenameTalneNexFilesWithDelExtension(CPSubVersion cpsvTalneNex)
        {
            if (cpsvTalneNex == null)
            {
                return false;
            }

            // Upper case because RenameFilesWithDelExtension upper-cases each file name before the
            // lookup. Files with these names keep their names.
            ArrayList arFilesNotToBeReviewed = new ArrayList();
            arFilesNotToBeReviewed.Add("FINGERPRINT.BMP");
            arFilesNotToBeReviewed.Add("HSBUPDATE.DLL");
            arFilesNotToBeReviewed.Add("MFC70.DLL");
            arFilesNotToBeReviewed.Add("MSVCR70.DLL");
            string strDirectoryPath = "";
            strDirectoryPath = cpsvTalneNex.InstallPath + "\\Updater";
            RenameFilesWithDelExtension(strDirectoryPath, false, arFilesNotToBeReviewed, true);
            strDirectoryPath = cpsvTalneNex.InstallPath + "\\Updater\\Lang";
            RenameFilesWithDelExtension(strDirectoryPath, false, arFilesNotToBeReviewed, true);
            strDirectoryPath = cpsvTalneNex.InstallPath + "\\Updater\\DataBase";
            RenameFilesWithDelExtension(strDirectoryPath, false, arFilesNotToBeReviewed, true);
            strDirectoryPath = cpsvTalneNex.InstallPath + "\\Updater\\DataBase" + "\\SQLite";
            RenameFilesWithDelExtension(strDirectoryPath, false, arFilesNotToBeReviewed, true);
            strDirectoryPath = cpsvTalneNex.InstallPath + "\\Updater\\DataBase" + "\\SQLite" + "\\x64";
            RenameFilesWithDelExtension(strDirectoryPath, false, arFilesNotToBeReviewed, true);
            strDirectoryPath = cpsvTalneNex.InstallPath + "\\Updater\\DataBase" + "\\SQLite" + "\\x86";
            RenameFilesWithDelExtension(strDirectoryPath, false, arFilesNotToBeReviewed, true);

            return true;
        }

        /// <summary>
        /// Method to delete all the *.del from a path.
        /// </summary>
        /// <param name="strDirectoryPath"></param>
        public static bool DeleteOldFiles(string strDirectoryPath, bool bSilent, bool bIsRecursive)
        {
            // Deletes files whose extension is .del, in any case, in the folder and, with
            // bIsRecursive, in all subfolders. A failed delete is retried once after resetting
            // attributes. If that also fails, the user is told (unless silent), the startup folder
            // is opened in the shell, and the file is skipped without making the result false.
            // Returns false for a missing folder, a failing subfolder or any other exception.
            try
            {
                if (!Directory.Exists(strDirectoryPath))
                {
                    return false;
                }

                DirectoryInfo di = new DirectoryInfo(strDirectoryPath);
                FileInfo[] arFiles = di.GetFiles();
                if (arFiles != null && arFiles.Length > 0)
                {
	                foreach (FileInfo fiFile in arFiles)
	                {
	                    if (fiFile == null)
	                    {
	                        continue;
	                    }
	                    if (!fiFile.Exists)
	                    {
	                        continue;
	                    }
	                    if (fiFile.Extension.ToUpper(CultureInfo.InvariantCulture) != ".DEL")
	                    {
	                        continue;
	                    }
	
	                    try
	                    {
	                        fiFile.Delete();
	                    }
	                    catch (Exception)
	                    {

                            try
                            {
                                File.SetAttributes(fiFile.FullName, System.IO.FileAttributes.Normal);
	                            fiFile.Delete();
	                        }
	                        catch (Exception exc)
	                        {
	                            string strErrorMsg = string.Format(zenraVio.Translator.TM("|The file '{0}' with extension [*.del] could not be deleted.|"), fiFile.FullName);
	                            strErrorMsg = strErrorMsg + "\n\n" + zenraVio.Translator.TM("|You must delete it manually.|") + "\n\n" + zenraVio.Utilities.GetExceptionMsg(exc);
	                            if (!bSilent)
	                            {
	                                MessageBox.Show(strErrorMsg, Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                                    Process.Start(Application.StartupPath);
	                            }
	                            continue;
	                        }
	                    }
	                }
                }

                if (!bIsRecursive)
                {
                    return true;
                }

                DirectoryInfo[] arSubDir = di.GetDirectories();
                if (arSubDir == null)
                {
                    return true;
                }
                if (arSubDir.Length == 0)
                {
                    return true;
                }
                bool bResult = true;
                foreach (DirectoryInfo fiDir in arSubDir)
                {
                    if (fiDir == null)
                    {
                        continue;
                    }
                    if (!fiDir.Exists)
                    {
                        continue;
                    }
                    // A failing subfolder marks the result false but the loop carries on, so every
                    // subfolder is still processed.
                    if (!DeleteOldFiles(fiDir.FullName, bSilent, bIsRecursive))
                    {
                        bResult = false;
                    }
                }

                return bResult;
            }
            catch (Exception exc)
            {
                if (bSilent)
                {
                    return false;
                }
                MessageBox.Show(zenraVio.Utilities.GetExceptionMsg(exc), Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                return false;
            }
        }
        /// <summary>
        /// Deletes .del files at the top level of the folder only, then recursively in its Lang and
        /// DataBase subfolders when they exist. These are the subfolder names
        /// RenameTalneNexFilesWithDelExtension marks below Updater. A missing top folder returns
        /// false before the subfolders are tried.
        /// </summary>
        public static bool DeleteTalneNexOldFiles(string strDirectoryPath, bool bSilent)
        {
            if (!DeleteOldFiles(strDirectoryPath, bSilent, false))
            {
                return false;
            }
            string strNewPath = strDirectoryPath + "\\Lang";
            bool bResult = true;
            if (Directory.Exists(strNewPath) && !DeleteOldFiles(strNewPath, bSilent, true))
            {
                bResult = false;
            }
            strNewPath = strDirectoryPath + "\\DataBase";
            if (Directory.Exists(strNewPath) && !DeleteOldFiles(strNewPath, bSilent, true))
            {
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// To Review if the directory must exist before an ZipFile is Removed if we wish to update it.
        /// </summary>
        /// <param name="zipFile"></param>
        /// <returns></returns>
        public static bool MustBeReviewedIfDirectoryForZipFileExits(ZipFile zipFile)
        {
            // True only for special zips. Any other type, or a null zip, gives false.
            if (zipFile == null)
            {
                return false;
            }
            if (zipFile.ZipTypeAssociated == ZipType.SpecialZip)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// To know if the directory for an specific ZipFile exist.
        /// </summary>
        /// <param name="cp"></param>
        /// <param name="cpsv"></param>
        /// <param name="zipFile"></param>
        /// <param name="strDestinyDirectoryPath">ref parameter: the directory path that was reviewed for the zip file</param>
        /// <returns></returns>
        public static bool ExistDirectoryForZipFile(CustomerProduct cp, CPSubVersion cpsv, ZipFile zipFile, ref string strDestinyDirectoryPath)
        {
            // Works out the folder a zip unpacks to and reports whether it exists. The path is
            // left in strDestinyDirectoryPath even when the answer is false, so callers can report
            // it. The base folder depends on the zip type. Then the zip name, without its prefix
            // and extension, is appended with '^' read as a path separator, and '_' as well for
            // special zips.
            strDestinyDirectoryPath = "";

            if (cp == null)
            {
                return false;
            }

            if (cpsv == null)
            {
                return false;
            }

            if (!Directory.Exists(cpsv.InstallPath))
            {
                return false;
            }

            if (zipFile == null)
            {
                return false;
            }

            if (zipFile.ZipTypeAssociated == ZipType.SpecialZip)
            {
                strDestinyDirectoryPath = cpsv.InstallPath;
                // The panel driver zip is checked against the drivers folder under the install
                // path and never reaches the name-based check below.
                if (zipFile.Name.ToUpper(CultureInfo.InvariantCulture) == ZipFileManager.GalvatecPanelDriverZipFileName.ToUpper(CultureInfo.InvariantCulture))
                {
                    strDestinyDirectoryPath = strDestinyDirectoryPath + "\\" + ZipFileManager.HardwareKeyDriversName;

                    if (Directory.Exists(strDestinyDirectoryPath))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

            }
            else if (zipFile.ZipTypeAssociated == ZipType.CompanyFile)
            {
                strDestinyDirectoryPath = GalvatecIO.GetCompanyPath();
            }
            else if (zipFile.ZipTypeAssociated == ZipType.CodeScriptsZip)
            {
                strDestinyDirectoryPath = cpsv.InstallPath + "\\" + ZipFileManager.GetZipTypeFilePrefixNameFromZipTypeFolder(ZipTypeFolder.CodeScriptsPackZip);
            }
            else if (zipFile.ZipTypeAssociated == ZipType.ExtraAssemblyColorPatternFilesZip)
            {
                strDestinyDirectoryPath = GalvatecIO.GetCompanyPath() + "\\" + ZipFileManager.GetZipTypeFilePrefixNameFromZipTypeFolder(ZipTypeFolder.ExtraAssemblyColorPatternFilesPackZip);
            }
            else
            {
                return false;
            }
            // A missing base folder returns false here, before the zip name is appended.
            if (!Directory.Exists(strDestinyDirectoryPath))
            {
                return false;
            }
            string strFileNameWithoutZipExt = ProductUpdatesManager.Instance.GetFileNameWithoutGalvatecPrefixAndExt(zipFile.Name);

            if (zipFile.ZipTypeAssociated == ZipType.SpecialZip)
            {
                // For example, a special zip whose stripped name is "Content_Scripts" is looked
                // for at InstallPath\Content\Scripts. For other types only '^' is turned into a
                // separator.
                strFileNameWithoutZipExt = strFileNameWithoutZipExt.Replace('_', '\\');
            }
            strFileNameWithoutZipExt = strFileNameWithoutZipExt.Replace('^', '\\');

            strDestinyDirectoryPath = strDestinyDirectoryPath + "\\" + strFileNameWithoutZipExt;
            if (Directory.Exists(strDestinyDirectoryPath))
            {
                return true;
            }
            // If the stripped name equals the updater folder name, ignoring case, the folder named
            // after the talneNex product under the install path is tried instead.
            if (string.Compare(strFileNameWithoutZipExt, ProductManager.Instance.UpdaterFolderName, true) == 0)
            {
                strDestinyDirectoryPath = cpsv.InstallPath + "\\" + ProductManager.Instance.TalneNexProductName;
            }
            if (Directory.Exists(strDestinyDirectoryPath))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same check when the caller doesn't need the path.
        /// </summary>
        public static bool ExistDirectoryForZipFile(CustomerProduct cp, CPSubVersion cpsv, ZipFile zipFile)
        {
            string strDestinyDirectoryPath = "";
            return Utilities.ExistDirectoryForZipFile(cp, cpsv, zipFile, ref strDestinyDirectoryPath);
        }

        /// <summary>
        /// To Set a [.del] extension to a File Path to be deleted later.
        /// </summary>
        /// <param name="strFilePath"></param>
        public static void SetDelExtensionToFile(string strFilePath)
        {

            // Renames the file to its name plus ".del" unless that name is already taken, in which
            // case the file stays as it is. A missing file is ignored, and a failed rename throws
            // to the caller.
            if (!File.Exists(strFilePath))
            {
                return;
            }
            FileInfo fiFile = new FileInfo(strFilePath);
            if (!File.Exists(fiFile.FullName + ".del"))
            {
                fiFile.MoveTo(fiFile.FullName + ".del");
            }
        }

        /// <summary>
        /// Copies the zip to InstallPath\&lt;files folder&gt;\&lt;type folder&gt;, overwriting an
        /// older copy. The type folder is the ZipTypeFolder member with the same numeric value as
        /// zipType, so the two enums must keep matching values. A value with no ZipTypeFolder name
        /// would give a folder named after the number.
        /// </summary>
        public static bool CopyZipFileToFilesDirectory(CPSubVersion cpsv, ZipType zipType, FileInfo fiZipToCopy)
        {
            if (cpsv == null)
            {
                return false;
            }
            if (!Directory.Exists(cpsv.InstallPath))
            {
                return false;
            }

            if (zipType == ZipType.Unknown)
            {
                return false;
            }
            if (fiZipToCopy == null)
            {
                return false;
            }
            if (!fiZipToCopy.Exists)
            {
                return false;
            }

            ZipTypeFolder eZipTypeFolder = (ZipTypeFolder)zipType;
            if (eZipTypeFolder == ZipTypeFolder.None)
            {
                return false;
            }
            string strFilesPath = cpsv.InstallPath + "\\" + FilesManager.Instance.FilesFolderName + "\\" + eZipTypeFolder.ToString();
            if (!Directory.Exists(strFilesPath))
            {
                Directory.CreateDirectory(strFilesPath);
            }
            string strFilePath = new DirectoryInfo(strFilesPath).FullName + "\\" + fiZipToCopy.Name;
            File.Copy(fiZipToCopy.FullName, strFilePath, true);
            return true;
        }

        /// <summary>
        /// Runs on whichever thread raises the finished event and asks the current dialog, if any,
        /// to close.
        /// </summary>
        private static void CloseFrmProcessRunning(Object sender, EventArgs args)
        {
	        if (m_FrmProcessRunning != null)
	        {
                m_FrmProcessRunning.CloseDialog();
	        }
        }
        /// <summary>
        /// Runs on the STA thread started by TriggerZenleToWithNotificationThread. It stores the
        /// new dialog in m_FrmProcessRunning so that the caller's wait loop can see it, then blocks
        /// in ShowDialog until the dialog closes. The subscription must stay before ShowDialog,
        /// because the caller stops waiting as soon as ShowDialog creates the handle.
        /// </summary>
        private static void ShowZenleToInfoRunning()
        {
            m_FrmProcessRunning = new zenraVio.FrmProcessRunning(zenraVio.Translator.TM("|Checking Special Updates before talneNex be closed. It could take some minutes. You can continue working on other applications while it is running.|"));
            Utilities.NotifyProcessRunningFinished += Utilities.CloseFrmProcessRunning;
            m_FrmProcessRunning.BackColor = System.Drawing.Color.WhiteSmoke;
	        m_FrmProcessRunning.ShowDialog();
        }
        /// <summary>
        /// Raises the finished event with a null sender. With no subscribers, nothing happens.
        /// </summary>
        private static void TriggerZenleToFinished()
        {
            if (Utilities.NotifyProcessRunningFinished != null)
            {
	            Utilities.NotifyProcessRunningFinished.Invoke(null, new EventArgs());
            }
        }

        /// <summary>
        /// Shows a progress dialog on its own thread while the zenleTo helper runs on the calling
        /// thread, then closes the dialog through the finished event. Returns the helper's result,
        /// or false with the exception text if starting the thread or running the helper throws.
        /// </summary>
        public static bool TriggerZenleToWithNotificationThread(Update update, ref string strReturnMsg)
        {
            strReturnMsg = "";
            try
            {
                System.Threading.Thread thr = new Thread(new ThreadStart(Utilities.ShowZenleToInfoRunning));
                // Windows Forms dialogs need a single-threaded apartment thread.
                thr.ApartmentState = ApartmentState.STA;
                // Cleared before the thread starts, so the wait loop below can't mistake a dialog
                // from an earlier run for the new one.
                m_FrmProcessRunning = null;
                thr.Start();
                // Polls every 10 ms until the new dialog has a window handle. It stops early if
                // the thread has ended, for example because creating the dialog threw.
                while (thr.IsAlive && (m_FrmProcessRunning == null || !m_FrmProcessRunning.IsHandleCreated))
                {
                    Thread.Sleep(10);
                }
                return Utilities.TriggerZenleTo(update, ref strReturnMsg);
            }
            catch (Exception exc)
            {
                strReturnMsg = zenraVio.Utilities.GetExceptionMsg(exc);
                return false;
            }
            finally
            {
                // The finished event closes the dialog whether the helper succeeded or failed. The
                // call above waits until the dialog thread has subscribed and the dialog exists.
                TriggerZenleToFinished();
            }
        }

        /// <summary>
        /// Writes the update to Update.xml in the setup temp folder, starts the zenleTo executable
        /// from the startup folder with that file's quoted path as its only argument, and blocks
        /// with no timeout until the process exits. Exit code 0 means success. Any other code is
        /// reported in strReturnMsg; for example, exit code 3 gives the failure text with 3 in it.
        /// </summary>
        public static bool TriggerZenleTo(Update update, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (update == null)
            {
                strReturnMsg = zenraVio.Translator.TM("|The Update Object information is null|");
                return false;
            }

            string strUpdateFilePath = norraNia.SetupData.Instance.GetTempProductFolder() + "\\" + "Update.xml";
            if (!Update.SerializeUpdate(strUpdateFilePath, update, ref strReturnMsg))
            {
                return false;
            }
            string strGhostUpdaterFilePath = Application.StartupPath + "\\" + Utilities.ZenleToFileName;
            if (!File.Exists(strGhostUpdaterFilePath))
            {
                strReturnMsg = string.Format(zenraVio.Translator.TM("|The {0} Application which is used to check Specific Updates is not found|"), strGhostUpdaterFilePath);
                return false;
            }

            Process prExec = new Process();
            // The quotes keep a path containing spaces together as one argument.
            string strParameter = "\"" + strUpdateFilePath + "\"";
            ProcessStartInfo psiExec = new ProcessStartInfo(strGhostUpdaterFilePath, strParameter);   
            
            prExec.StartInfo = psiExec;
            prExec.Start();
   
            prExec.WaitForExit();

            int iExitCode = prExec.ExitCode;
            if (iExitCode == 0)
            {
	            return true;
            }

            strReturnMsg = string.Format(zenraVio.Translator.TM("|Process to Install Special Updates failed with Exit Code: {0}|"), iExitCode);
            return false;
        }

        /// <summary>
        /// Looks for the release notes in Lang\&lt;two-letter culture code&gt;, then in Lang. For
        /// example, under a Spanish culture it tries Lang\es first. It finally falls back to the
        /// startup folder path without checking that the file exists, so the result is never empty
        /// but may point to nothing. ShowNewUpdatings checks it before use.
        /// </summary>
        public static string GetReleaseNotesFilePath()
        {
            string strReleaseNotesFilePath = "";

            //Review if the file is in the Lang\LangInitials\ActualDirectory
            string strLangDirPathBase = Application.StartupPath + "\\" + m_strLangDirectoryName;
            CultureInfo culture = CultureInfo.CurrentCulture;
            if (culture != null)
            {
                strReleaseNotesFilePath = strLangDirPathBase + "\\" + culture.TwoLetterISOLanguageName + "\\" + m_strTalneNexReleaseNotesFileName;
                if (File.Exists(strReleaseNotesFilePath))
                {
                    return strReleaseNotesFilePath;
                }
            }

            //Review if the file is in the Lang\ActualDirectory
            strReleaseNotesFilePath = strLangDirPathBase + "\\" + m_strTalneNexReleaseNotesFileName;
            if (File.Exists(strReleaseNotesFilePath))
            {
                return strReleaseNotesFilePath;
            }

            strReleaseNotesFilePath = Application.StartupPath + "\\" + Utilities.TalneNexReleaseNotesFileName;

            return strReleaseNotesFilePath;
        }
        /// <summary>
        /// For the talneNex product itself, the startup folder is registered with ProductManager,
        /// together with its size in kilobytes and an icon saved to disk, and this branch returns
        /// true once that call finishes. For any other product, the version is written through
        /// GalvatecIO, and a failure returns false with a message.
        /// </summary>
        public static bool RegisterProductInstallationInfoInRegistry(Product pr, CPSubVersion cpsv, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (pr == null)
            {
                strReturnMsg = zenraVio.Translator.TM("|There is no Product Information.|");
                return false;
            }
            if (cpsv == null)
            {
                strReturnMsg = zenraVio.Translator.TM("|There is no Customer Product Sub Version Information.|");
                return false;
            }

            if (pr.Name.ToUpperInvariant() == ProductManager.Instance.TalneNexProductName.ToUpperInvariant())
            {
                if (!Directory.Exists(Application.StartupPath))
                {
                    strReturnMsg = string.Format(zenraVio.Translator.TM("|The {0} Startup Directory does not exist.|"), Application.StartupPath);
                    return false;
                }
                DirectoryInfo di = new DirectoryInfo(Application.StartupPath);
                if (di == null)
                {
                    strReturnMsg = zenraVio.Translator.TM("|There is no a valid TalneNex Directory.|");
                    return false;
                }
                if (!di.Exists)
                {
                    strReturnMsg = string.Format(zenraVio.Translator.TM("|The {0} TalneNex Directory does not exist.|"), di.FullName);
                    return false;
                }
                // Bytes are divided by 1024 with the remainder dropped; for example, 1,536,000
                // bytes give 1500. The int cast holds folders below about 2 TB.
                long lSizeInKB = zenraVio.Utilities.GetDirectorySize(di.FullName) / 1024;
                string strAppIconFilePath = zenraVio.Utilities.SaveTalneNexIconToDiskAndGetPath(Assembly.GetExecutingAssembly());
                ProductManager.Instance.RegisterTalneNexInProgramAndFeatures(di.FullName, strAppIconFilePath, (int)lSizeInKB);
            }
            else if (!GalvatecIO.SetProductVersionInWinCurrVerUninstallOfRegistry(pr, cpsv))
            {
                strReturnMsg = zenraVio.Translator.TM(" - |The Customer Product Sub Version could not be updated in the Registry.|");
                return false;
            }
            return true;
        }
        /// <summary>
        /// The result and message come straight from MSIManager running the updated msi files found
        /// in the folder.
        /// </summary>
        public static bool InstallFilesFromDirectory(string strDirectoryPath, ref string strReturnMsg)
        {

            strReturnMsg = "";

            if (!MSIManager.Instance.RunUpdatedMsiFilesOfDirectory(strDirectoryPath, ref strReturnMsg))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the current culture's two-letter code. If that is empty, it uses the language
        /// stored for talneNex: from GalvatecIO when there are no customer product xml files,
        /// otherwise from the major installed sub version. If it is still empty, it uses "en". The
        /// translator is then pointed at the Lang folder under the startup path.
        /// </summary>
        private static void LoadLanguage()
        {
            string strLangPath = Application.StartupPath + "\\Lang";
            string strApplicationName = ProductManager.Instance.TalneNexProductName;
            string strLang = "";
            if (CultureInfo.CurrentCulture != null)
            {
                strLang = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            }
            if (string.IsNullOrEmpty(strLang))
            {
                if (!ProductManager.Instance.ExistCustomerProductsXmlFiles())
                {
                    strLang = GalvatecIO.GetProductLang(ProductManager.Instance.TalneNexProductName);
                }
                else
                {
                    CustomerProduct cpUpdater = null;
                    if (CustomerProduct.GetCustomerProductsInstalled.ContainsKey(ProductManager.Instance.TalneNexProductName))
                    {
                        cpUpdater = (CustomerProduct)CustomerProduct.GetCustomerProductsInstalled[ProductManager.Instance.TalneNexProductName];
                    }
                    if (cpUpdater != null)
                    {
                        CPSubVersion cpsv = CustomerProduct.GetMajorCPSubVer(cpUpdater);
                        if (cpsv != null)
                        {
                            strLang = cpsv.TwoLetterISOLanguageName;
                        }
                        else
                        {
                            strLang = "";
                        }
                    }
                    else
                    {
                        strLang = "";
                    }
                }
            }
            if (string.IsNullOrEmpty(strLang))
            {
                strLang = "en";
            }
            Galvatec_Translater.SetLanguage(strLangPath, strApplicationName, strLang);
        }


        public static void InitializeTranslationMechanism()
        {
            zenraVio.TranslatorForSupportTool.Instance.InitializeTranslator();

            LoadLanguage();
        }
        public static void TranlsateForm(Form form)
        {
            if (form == null)
            {
                return;
            }
            Galvatec_Translater.RegisterFormForTranslation(form);
            Galvatec_Translater.TranslateForm(form);
        }
        /// <summary>
        /// True only when the proxy dialog is closed with OK.
        /// </summary>
        public static bool ConfigureProxySettings()
        {
            FrmProxy FProxy = new FrmProxy();
            if (FProxy.ShowDialog() == DialogResult.OK)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Asks, after no connection was found, whether a proxy is in use. True only for Yes.
        /// </summary>
        public static bool ProxyNeedsToBeConfigured()
        {
            string strMsgQuestion = zenraVio.Translator.TM("|No Internet Connection is available.|") + "\n\n" + zenraVio.Translator.TM("Do you use a Proxy server in your network to access to Internet?") + "\n\n" + zenraVio.Translator.TM("|If you use a proxy, click Yes and configure it.|") + "\n\n" + zenraVio.Translator.TM("|Else, click No to continue.|");
            DialogResult result = MessageManager.ShowMessage(Application.ProductName, messageType.Question, strMsgQuestion);
            if (result != DialogResult.Yes)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Lets ProductManager fix or move the talneNex folder, enabling the old-path fix only when
        /// the app did not start from the newest path. After that succeeds,
        /// strOldTalneNexBasicDataZipFilePath is always set. When the folder was moved, the old
        /// basic data zip must exist, and the new location is registered with its size in KB. A
        /// failure in any of these steps returns false.
        /// </summary>
        public static bool FixTalneNexProductDirectory(string strNewTalneNexProductLocalPath, string strOldTalneNexProductLocalPath, 
                                                         bool bTalneNexStartsFromNewestLocalPath, UpdaterPathFixMode updaterPathFixMode,
                                                         ref string strOldTalneNexBasicDataZipFilePath, ref bool bTalneNexProductFolderWasMoved)
        {
            strOldTalneNexBasicDataZipFilePath = "";
            bTalneNexProductFolderWasMoved = false;

            bool bOldTalneNexLocalPathFixEnabled = !bTalneNexStartsFromNewestLocalPath;
            if (!ProductManager.Instance.FixTalneNexProductDirectory(strNewTalneNexProductLocalPath, 
                                                                       strOldTalneNexProductLocalPath, 
                                                                       bOldTalneNexLocalPathFixEnabled, 
                                                                       updaterPathFixMode, 
                                                                       ref bTalneNexProductFolderWasMoved))
            {
                return false;
            }

            strOldTalneNexBasicDataZipFilePath = Application.StartupPath + "\\" + UtilitiesDirectoryName + "\\" + ProductManager.Instance.OldTalneNexBasicDataZipFileName;
            if (!bTalneNexProductFolderWasMoved)
            {
                return true;
            }

            if (!File.Exists(strOldTalneNexBasicDataZipFilePath))
            {
                return false;
            }

            long lSize = 0;
            if (Directory.Exists(ProductManager.Instance.UpdaterProductLocalPath))
            {
                lSize = zenraVio.Utilities.GetDirectorySize(ProductManager.Instance.UpdaterProductLocalPath) / 1024;
            }
            string strAppIconFilePath = zenraVio.Utilities.SaveTalneNexIconToDiskAndGetPath(Assembly.GetExecutingAssembly());
            if (!ProductManager.Instance.RegisterTalneNexInProgramAndFeatures(ProductManager.Instance.UpdaterProductLocalPath, strAppIconFilePath, (int)lSize))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the whole folder holding the fixer executable into a subfolder of the fix info's
        /// temp directory and starts the copy, passing the serialised fix info xml as a quoted
        /// argument. The xml goes to TalneNexTempFolderPath, not to the folder the executable was
        /// copied to. The method waits the configured delay first but doesn't wait for the process
        /// to finish, so true only means the process was started.
        /// </summary>
        public static bool TriggerSyvoNia(UpdaterFixInfo updateFixInfo, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (updateFixInfo == null)
            {
                strReturnMsg = zenraVio.Translator.TM("|There is no the Updater Fix Info.|");
                return false;
            }

            if (!File.Exists(SyvoNiaFilePath))
            {
                strReturnMsg = string.Format(zenraVio.Translator.TM("|There is no the '{0}' Galvatec Updater Fixer Application|"), SyvoNiaFilePath);
                return false;
            }

            if (!Directory.Exists(updateFixInfo.TempDirectoryPath))
            {
                Directory.CreateDirectory(updateFixInfo.TempDirectoryPath);
            }
            FileInfo fi = new FileInfo(SyvoNiaFilePath);
            // The subfolder takes the name of the folder the fixer lives in; for example, a fixer
            // in C:\App\Bin is copied to <temp>\Bin.
            string strTempSyvoNiaProductPath = new DirectoryInfo(updateFixInfo.TempDirectoryPath).FullName + "\\" + fi.Directory.Name;
            if (!Directory.Exists(strTempSyvoNiaProductPath))
            {
                Directory.CreateDirectory(strTempSyvoNiaProductPath);
            }
            DirectoryInfo diTempSyvoNiaProductPathDest = new DirectoryInfo(strTempSyvoNiaProductPath);
            zenraVio.Utilities.CopyDirectory(fi.Directory, diTempSyvoNiaProductPathDest);

            string strTempSyvoNiaFilePath = diTempSyvoNiaProductPathDest.FullName + "\\" + SyvoNiaApplicationName;
            if (!File.Exists(strTempSyvoNiaFilePath))
            {
                strReturnMsg = string.Format(zenraVio.Translator.TM("|The '{0}' Galvatec Updater Fixer Application was not found.|"), strTempSyvoNiaFilePath);
                return false;
            }

            string strUpdaterFixInfoFilePath = TalneNexTempFolderPath + "\\" + UpdaterFixInfoXmlFileName;
            strReturnMsg = "";
            if (!UpdaterFixInfo.SerializeUpdateFixInfoInXmlFile(updateFixInfo, strUpdaterFixInfoFilePath, ref strReturnMsg))
            {
                return false;
            }
            if (!File.Exists(strUpdaterFixInfoFilePath))
            {
                strReturnMsg = string.Format(zenraVio.Translator.TM("|The '{0}' Updater Fix Info Xml File could not be created.|"), strUpdaterFixInfoFilePath);
                return false;
            }

            Process prExec = new Process();
            ProcessStartInfo psiExec = new ProcessStartInfo(strTempSyvoNiaFilePath, "\"" + strUpdaterFixInfoFilePath + "\"");

            prExec.StartInfo = psiExec;

            // The delay blocks the calling thread. A value of zero or less starts the process at
            // once.
            if (updateFixInfo.DelayToStartFixProcessInMilliseconds > 0)
            {
                Thread.Sleep((int)updateFixInfo.DelayToStartFixProcessInMilliseconds);
            }

            prExec.Start();
   
            return true;
        }
        /// <summary>
        /// Returns true without doing anything when no internet connection is available. Otherwise
        /// it starts valriTix.exe from the startup folder with the argument "r", waits for it to
        /// exit, and returns true whatever its exit code. A missing executable or a failed start
        /// returns false.
        /// </summary>
        public static bool RunValriTixApp()
        {
            if (!CDownloadLocationManager.IsInternetAvailable)
                return true;

            string strApp = Application.StartupPath + "\\valriTix.exe";
            if (!File.Exists(strApp))
                return false;

            Process proc = null;

            try
            {
                proc = new Process();
                proc.StartInfo = new ProcessStartInfo(strApp, "r");
                proc.Start();
                proc.WaitForExit();

                return true;
            }
            catch (System.Exception exc)
            {
                string strExceptionMsg = exc.Message;
                return false;
            }
            finally
            {
                // Close only releases the Process object's resources; it doesn't stop the program.
                if (proc != null)
                    proc.Close();
            }
        }
        /// <summary>
        /// Asks for the running names among the exe and its vshost variant. Returns true only when
        /// the helper returns two or more entries; null or fewer entries mean false.
        /// </summary>
        public static bool IsTalneNexAlreadyRunning()
        {
            //it means that the two executables are running.
            string strTalneNexExeName = ProductManager.Instance.TalneNexProductName + ".exe";
            string strTalneNexVsHostExeName = ProductManager.Instance.TalneNexProductName + ".vshost" + ".exe";
            List<string> lstStrAppsRunning = zenraVio.Utilities.GetApplicationNamesRunningFromList(new List<string> { strTalneNexExeName, strTalneNexVsHostExeName });
            if (lstStrAppsRunning == null)
                return false;

            if (lstStrAppsRunning.Count < 2)
                return false;

            return true;
        }



        /// <summary>
        /// Builds ZipFile entries for the requirement files in a server folder, the x86 folder or
        /// its x64 subfolder depending on osPlatform. Any other platform value leaves both paths
        /// empty. The file names arrive as one ';'-separated string, and dates and sizes are
        /// requested for that same string, so position i in each array belongs to one file. A
        /// missing array, or dates and sizes of different lengths, gives an empty list.
        /// </summary>
        public static List<ZipFile> GetRequirementZipFiles(WebProduct wp, OSPlatform osPlatform)
        {
            List<ZipFile> lstZipFiles = new List<ZipFile>();
            if (wp == null)
            {
                return lstZipFiles;
            }
            string strFilesToExclude = "";
            string strFTPDownloadDirFilesPath = "";
            if (osPlatform == OSPlatform.Win32)
            {
                strFTPDownloadDirFilesPath = ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath + "\\" + wp.WebFolder.FolderName + "\\" + CDownloadLocationManager.Instance.RequirementDirectoryName;
            }
            else if (osPlatform == OSPlatform.x64)
            {
                strFTPDownloadDirFilesPath = ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath + "\\" + wp.WebFolder.FolderName + "\\" + CDownloadLocationManager.Instance.RequirementDirectoryName + "\\x64";
            }
            // Despite its name, strFilesToExclude receives the folder's file names separated by
            // ';', and that string is then passed on as the list of files to query.
            ValidationService.Instance.GetAllFilesOfDirectory(strFTPDownloadDirFilesPath, "", ref strFilesToExclude);
            
            string strDirName = "";
            if (osPlatform == OSPlatform.Win32)
            {
                strDirName = wp.WebFolder.FolderName + "\\" + CDownloadLocationManager.Instance.RequirementDirectoryName;
            }
            else if (osPlatform == OSPlatform.x64)
            {
                strDirName = wp.WebFolder.FolderName + "\\" + CDownloadLocationManager.Instance.RequirementDirectoryName + "\\x64";
            }
            DateTime[] arDates = ValidationService.Instance.GetLastModifyDate(strDirName, strFilesToExclude);
            if (arDates == null)
            {
                return lstZipFiles;
            }
            if (arDates.Length == 0)
            {
                return lstZipFiles;
            }
            // Sizes are queried with m_strFTPDownloadDirName, which holds InternalHttpPath as read
            // when the class was first used, not as read just above.
            long[] arLongs = ValidationService.Instance.GetFilesSizeInBytes(m_strFTPDownloadDirName, strDirName, strFilesToExclude);
            if (arLongs == null)
            {
                return lstZipFiles;
            }
            if (arDates.Length != arLongs.Length)
            {
                return lstZipFiles;
            }

            // A trailing ';' yields an empty last name. Empty names are skipped in the loop before
            // the date and size arrays are indexed.
            string[] arZipFileNames = strFilesToExclude.Split(';');
            if (arZipFileNames == null)
            {
                return lstZipFiles;
            }

            // Zip file type 1 from ZipFileType.ZipFileTypes is attached to every entry, or null
            // when the table lacks it.
            ZipFileType zft = null;
            if (ZipFileType.ZipFileTypes != null)
            {
                if (ZipFileType.ZipFileTypes.ContainsKey(1))
                {
                    zft = (ZipFileType)ZipFileType.ZipFileTypes[1];
                }
            }
            string strModuleName = "";
            for (int i = 0; i < arZipFileNames.Length; i++)
            {
                strModuleName = "";
                if (arZipFileNames[i].Trim().Length == 0)
                {
                    continue;
                }
                // Entries whose date is DateTime.MinValue, which is what Convert.ToDateTime(null)
                // gives, are left out.
                if (arDates[i] == System.Convert.ToDateTime(null))
                {
                    continue;
                }

                ZipType eZipType = ZipType.Requirement_x86;
                if (osPlatform == OSPlatform.x64)
                {
                    eZipType = ZipType.Requirement_x64;
                }
                // The module name is the file name with ".zip" removed; for example, "Req.zip"
                // gives "Req". Replace removes every occurrence, not only the ending, and is
                // case-sensitive, so "Req.ZIP" keeps its extension.
                strModuleName = arZipFileNames[i].Replace(".zip", "");
                ZipFile zf = new ZipFile(-1, arZipFileNames[i], arDates[i], "0", eZipType, arLongs[i], zft, false, strModuleName);
                lstZipFiles.Add(zf);
            }
            return lstZipFiles;
        }
        /// <summary>
        /// Same steps as GetRequirementZipFiles for the images folder, with every entry typed
        /// ZipType.Image and the same checks on array lengths.
        /// </summary>
        public static List<ZipFile> GetImageZipFiles(WebProduct wp)
        {
            List<ZipFile> lstZipFiles = new List<ZipFile>();
            if (wp == null)
            {
                return lstZipFiles;
            }
            string strFilesToExclude = "";
            string strFTPDownloadDirFilesPath = ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath + "\\" + wp.WebFolder.FolderName + "\\" + CDownloadLocationManager.Instance.ImagesDirectoryName;
            ValidationService.Instance.GetAllFilesOfDirectory(strFTPDownloadDirFilesPath, "", ref strFilesToExclude);
            DateTime[] arDates = ValidationService.Instance.GetLastModifyDate(wp.WebFolder.FolderName + "\\" + CDownloadLocationManager.Instance.ImagesDirectoryName, strFilesToExclude);
            if (arDates == null)
            {
                return lstZipFiles;
            }
            if (arDates.Length == 0)
            {
                return lstZipFiles;
            }
            long[] arLongs = ValidationService.Instance.GetFilesSizeInBytes(m_strFTPDownloadDirName, wp.WebFolder.FolderName + "\\" + CDownloadLocationManager.Instance.ImagesDirectoryName, strFilesToExclude);
            if (arLongs == null)
            {
                return lstZipFiles;
            }
            if (arDates.Length != arLongs.Length)
            {
                return lstZipFiles;
            }
            string[] arZipFileNames = strFilesToExclude.Split(';');
            if (arZipFileNames == null)
            {
                return lstZipFiles;
            }
            ZipFileType zft = null;
            if (ZipFileType.ZipFileTypes != null)
            {
                if (ZipFileType.ZipFileTypes.ContainsKey(1))
                {
                    zft = (ZipFileType)ZipFileType.ZipFileTypes[1];
                }
            }
            string strModuleName = "";
            for (int i = 0; i < arZipFileNames.Length; i++)
            {
                strModuleName = "";
                if (arZipFileNames[i].Trim().Length == 0)
                {
                    continue;
                }
                if (arDates[i] == System.Convert.ToDateTime(null))
                {
                    continue;
                }

                strModuleName = arZipFileNames[i].Replace(".zip", "");
	            ZipFile zf = new ZipFile(-1, arZipFileNames[i], arDates[i], "0", ZipType.Image, arLongs[i], zft, false, strModuleName);
	            lstZipFiles.Add(zf);
            }
            return lstZipFiles;
        } 
        /// <summary>
        /// Same steps for the CustomizedSetupDlls folder, with these differences: sizes come from
        /// GetFilesSize as doubles and are not compared with the number of dates; names are tested
        /// for emptiness without trimming, so a name made of spaces is kept; and the file type is
        /// set through the property after construction.
        /// </summary>
        public static List<ZipFile> GetCustomizedSetupDllsZipFiles(WebProduct wp)
        {
            List<ZipFile> lstZipFiles = new List<ZipFile>();
            if (wp == null)
            {
                return lstZipFiles;
            }

            string strFilesToExclude = "";
            string strFTPDownloadDirFilesPath = ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath + "\\" + wp.WebFolder.FolderName + "\\" + "CustomizedSetupDlls";
            ValidationService.Instance.GetAllFilesOfDirectory(strFTPDownloadDirFilesPath, "", ref strFilesToExclude);
            DateTime[] arDates = ValidationService.Instance.GetLastModifyDate(wp.WebFolder.FolderName + "\\" + "CustomizedSetupDlls", strFilesToExclude);
            if (arDates == null)
            {
                return lstZipFiles;
            }
            double[] arDoubles = ValidationService.Instance.GetFilesSize(m_strFTPDownloadDirName, wp.WebFolder.FolderName + "\\" + "CustomizedSetupDlls", strFilesToExclude);
            if (arDoubles == null)
            {
                return lstZipFiles;
            }
            string[] arZipFileNames = strFilesToExclude.Split(';');
            if (arZipFileNames == null)
            {
                return lstZipFiles;
            }

            ZipFileType zft = null;
            if (ZipFileType.ZipFileTypes != null)
            {
                if (ZipFileType.ZipFileTypes.ContainsKey(1))
                {
                    zft = (ZipFileType)ZipFileType.ZipFileTypes[1];
                }
            }
            string strModuleName = "";
            for (int i = 0; i < arZipFileNames.Length; i++)
            {
                strModuleName = "";
                if (arZipFileNames[i].Length == 0)
                {
                    continue;
                }
                if (arDates[i] == System.Convert.ToDateTime(null))
                {
                    continue;
                }
                strModuleName = arZipFileNames[i].Replace(".zip", "");
                ZipFile zf = new ZipFile(-1, arZipFileNames[i], arDates[i], "0", ZipType.CustomizedSetupDlls, arDoubles[i], false, strModuleName);
                zf.ZipFileTypeAssociated = zft;
                lstZipFiles.Add(zf);
            }
            return lstZipFiles;
        }
        /// <summary>
        /// When a passport key exists and user permissions are loaded, files are looked up by
        /// account name and download location. Otherwise they are looked up by license id, and an
        /// id below 1 gives an empty dictionary. A null wp or dl also gives an empty dictionary.
        /// </summary>
        public static Dictionary<int, CustomerFile> GetCustomerFiles(WebProduct wp, CDownloadLocation dl, int iLicId)
        {
            Dictionary<int, CustomerFile> htFilesToDownload = new Dictionary<int, CustomerFile>();
            if (wp == null || dl == null)
            {
                return htFilesToDownload;
            }
            if (SecurityPortal.IsPassportKeyCreated() && calvaTra.Applications.UserAppsPermsManager.Instance.UserAppsPermissionsAssociated != null)
            {
	            htFilesToDownload = FilesManager.Instance.GetCustomerFilesByProduct(calvaTra.Applications.UserAppsPermsManager.Instance.UserAppsPermissionsAssociated.accountName, wp, dl);
            }
            else
            {
                if (iLicId < 1)
                {
                    return htFilesToDownload;
                }
                htFilesToDownload = FilesManager.Instance.GetCustomerFilesByProduct(iLicId, wp);
            }
            return htFilesToDownload;
        }
        /// <summary>
        /// To return the Customer Zip Files that the customer can download.
        /// </summary>
        /// <param name="wp"></param>
        /// <param name="iLicId"></param>
        /// <param name="delNotifyMsg"></param>
        /// <returns></returns>
        public static List<CustomerZipFile> GetCustomerZipFiles(WebProduct wp, CDownloadLocation dl, int iLicId, StringDel delNotifyMsg)
        {
            // Sends a status text through delNotifyMsg at the start and an empty text in the
            // finally block, so the status is cleared on every exit path, including exceptions.
            // Each customer file with a known zip type becomes a CustomerZipFile with id -1,
            // version "0", its size in KB and zip file type 1.
            List<CustomerZipFile> lstCustomerZipFiles = new List<CustomerZipFile>();
            if (delNotifyMsg != null)
	        {
	            delNotifyMsg.Invoke(zenraVio.Translator.TM("|Checking Customer Files on GALVATEC Server|"));
            }
            try
            {
                Dictionary<int, CustomerFile> htCustomerFiles = GetCustomerFiles(wp, dl, iLicId);
                if (htCustomerFiles == null || htCustomerFiles.Count == 0)
                {
                    return lstCustomerZipFiles;
                }

                ZipType zipType = ZipType.Unknown;
                ZipFileType zft = null;
                if (ZipFileType.ZipFileTypes != null)
                {
                    if (ZipFileType.ZipFileTypes.ContainsKey(1))
                    {
                        zft = (ZipFileType)ZipFileType.ZipFileTypes[1];
                    }
                }

                foreach (Object objCustomerFile in htCustomerFiles.Values)
                {
                    CustomerFile cf = (CustomerFile)objCustomerFile;
                    // Files missing their reference or file type are skipped, as are files of
                    // unknown zip type, and a constructor that throws drops only that one file.
                    if (cf == null || cf.FileRefAssociated == null || cf.FileRefAssociated.FileTypeAssociated == null)
                    {
                        continue;
                    }

                    zipType = ZipFileManager.GetZipFileType(cf.FileRefAssociated.FileTypeAssociated.Id);
                    if (zipType == ZipType.Unknown)
                    {
                        continue;
                    }
                    try
                    {
                        CustomerZipFile cz = 
                        new CustomerZipFile(cf, -1, cf.FileRefAssociated.Name, cf.FileRefAssociated.LastWriteTime, "0", zipType, cf.FileRefAssociated.SizeInKBAsDouble, zft, "");
                        lstCustomerZipFiles.Add(cz);
                    }
                    catch (Exception exc)
                    {
	                    string strExceptionMessage = exc.Message;
                    }
                }
                return lstCustomerZipFiles;
            }
            finally
            {
                if (delNotifyMsg != null)
                {
                    delNotifyMsg.Invoke("");
                }
            }
        }

        /// <summary>
        /// To return the size of the downloaded files.
        /// </summary>
        /// <param name="htDownloadedFiles"></param>
        /// <param name="iAttemptToDownload"></param>
        /// <returns></returns>
        public static long GetSizeOfDownloadedFiles(Hashtable htDownloadedFiles, int iAttemptToDownload)
        {
            // Sums the byte lengths of downloaded files that still exist locally and whose attempt
            // count equals iAttemptToDownload. It iterates a copy of the table, so changes to the
            // original during the loop don't break the enumeration. Each length goes through
            // Convert.ToInt32, which throws OverflowException for a single file over 2 GB.
            Hashtable htDownloadedFilesClone = new Hashtable(htDownloadedFiles);
            long distance = 0;

            foreach (DownloadedFile df in htDownloadedFilesClone.Values)
            {
                if (File.Exists(df.LocalFilePath) && df.AttemptsToDownload == iAttemptToDownload)
                {
                    FileInfo fi = new FileInfo(df.LocalFilePath);
                    distance = distance + Convert.ToInt32(fi.Length);
                }
            }
            return distance;
        }
        /// <summary>
        /// To remove a notification file if it still exists.
        /// </summary>
        public static void DeleteDownloadNotifFile()
        {
            // Deletes the downloaded-files record in local application data, the file
            // RegisterZipFileDownloaded appends to. Like DeleteFile, it keeps prompting until the
            // delete succeeds, and it has no silent option.
            string strUserPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            strUserPath = strUserPath + "\\" + "LordaLio" + "\\" + "talneNex" + "\\" + "galvatecDownloadedFiles.txt";

            if (File.Exists(strUserPath))
            {
                bool bSr = false;
                do
                {
                    try
                    {
                        File.SetAttributes(strUserPath, FileAttributes.Normal);
                        File.Delete(strUserPath);
                        bSr = true;
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(string.Format(zenraVio.Translator.TM("|Please close this file: {0} in order to continue the process.{1}Click Ok after you close this file.|"), strUserPath, "\n\n"), Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                    }
                } while (!bSr);
            }
        }
        /// <summary>
        /// To register the zip file that we downloaded.
        /// </summary>
        /// <param name="strFileUrl"></param>
        public static bool RegisterZipFileDownloaded(string strFileUrl)
        {
            // Appends the URL as one line to the record file, creating its folder first. Returns
            // true unless writing throws; in that case the writer is closed and the exception
            // reaches the caller.
            string strUserPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            strUserPath = strUserPath + "\\" + "LordaLio" + "\\" + "talneNex";
            if (!Directory.Exists(strUserPath))
            {
                Directory.CreateDirectory(strUserPath);
            }
            string strPath = strUserPath + "\\" + "galvatecDownloadedFiles.txt";

            StreamWriter sw = null;
            try
            {
                sw = TextManager.GetStreamWriterWithDefEncoding(strPath, true);
                sw.WriteLine(strFileUrl);
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
            return true;
        }
        /// <summary>
        /// To register if the zip file of the site was been downloaded before.
        /// </summary>
        /// <param name="strSiteZipFile"></param>
        /// <returns></returns>
        public static bool IsZipFileDownloaded(string strSiteZipFile)
        {
            // Scans the record line by line for an exact, case-sensitive match. A missing record
            // means the file wasn't downloaded.
            string strUserPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            strUserPath = strUserPath + "\\" + "LordaLio" + "\\" + "talneNex" + "\\" + "galvatecDownloadedFiles.txt";
            if (!File.Exists(strUserPath))
            {
                return false;
            }

            StreamReader sr = null;
            try
            {
                sr = TextManager.GetStreamReaderWithDefEncoding(strUserPath);
                string strLine = "";
                while ((strLine = sr.ReadLine()) != null)
                {
                    if (strSiteZipFile == strLine)
                    {
                        return true;
                    }
                }
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }
            return false;
        }

        /// <summary>
        /// Uses ProductManager's UpdaterProductLocalPath when this assembly runs from a folder
        /// named Updater (unless the updater folder is a product component), from one named
        /// Updater2, or from one whose parent is named bin. Otherwise it uses the parent of this
        /// assembly's folder. Returns "" when the assembly folder is unknown.
        /// </summary>
        public static string GetTalneNexDirectoryPath(bool bIsUpdaterDirAProductComponent)
        {
            string strTalneNexDirectoryPath = "";
            string strCurrentDirectoryPath = CurrentDllDirectoryPath;
            if (Directory.Exists(strCurrentDirectoryPath))
            {
                DirectoryInfo diCurrent = new DirectoryInfo(strCurrentDirectoryPath);
                if (((string.Compare(diCurrent.Name, "Updater", true) == 0 && !bIsUpdaterDirAProductComponent) || 
                     string.Compare(diCurrent.Name, "Updater2", true ) == 0) ||
                     string.Compare(diCurrent.Parent.Name, "bin", true) == 0)
                {
                    strTalneNexDirectoryPath = ProductManager.Instance.UpdaterProductLocalPath;
                }
                else
                {
                    strTalneNexDirectoryPath = diCurrent.Parent.FullName;
                }
            }
            return strTalneNexDirectoryPath;
        }
        /// <summary>
        /// Returns the field's spelling for the first subfolder, in GetDirectories order, whose
        /// name matches either updater name ignoring case; for example, a subfolder "UPDATER" gives
        /// "Updater". Returns an empty string when the path is missing or has no such subfolder.
        /// </summary>
        public static string GetUpdaterDirectoryNameBelowTalneNexDirectoryPath(string strDirectoryPath)
        {
            if (string.IsNullOrEmpty(strDirectoryPath))
            {
                return "";
            }
            if (!Directory.Exists(strDirectoryPath))
            {
                return "";
            }
            DirectoryInfo di = new DirectoryInfo(strDirectoryPath);
            DirectoryInfo[] arSubDirs = di.GetDirectories();
            if (arSubDirs == null || arSubDirs.Count() == 0)
            {
                return "";
            }

            foreach (DirectoryInfo diSub in arSubDirs)
            {
                if (diSub == null || !diSub.Exists)
                {
                    continue;
                }
                if (string.Compare(diSub.Name, m_strUpdaterDirectoryName, true) == 0)
                {
                    return m_strUpdaterDirectoryName;
                }
                if (string.Compare(diSub.Name, m_strTalneNexDirectoryName, true) == 0)
                {
                    return m_strTalneNexDirectoryName;
                }
            }

            return "";
        }
        /// <summary>
        /// Compares names ignoring case and skips null entries. A null or empty list gives false.
        /// </summary>
        public static bool ZipFileListContainsFileName(List<ZipFile> lstZipFiles, string strNameToReview)
        {
            if (lstZipFiles == null || lstZipFiles.Count == 0)
            {
	            return false;
            }

            foreach (ZipFile zf in lstZipFiles)
            {
	            if (zf == null)
	            {
	                continue;
	            }
	            if (zf.Name.ToUpper(CultureInfo.InvariantCulture) == strNameToReview.ToUpper(CultureInfo.InvariantCulture))
	            {
                    return true;
	            }
            }
            return false;
        }
        /// <summary>
        /// Takes the zip type from the name of the folder holding the zip. Enum.Parse is
        /// case-sensitive here and also accepts numbers, so a folder named "3" parses as value 3.
        /// Any other name counts as a special zip, which unpacks into the install path. Other types
        /// get their target folder from ProductUpdatesManager. eZipType is set to Unknown first, so
        /// an early return leaves it Unknown.
        /// </summary>
        public static string GetDestinyPathForZipFile_Helper(CustomerProduct cp, CPSubVersion cpsv, FileInfo fiZip, ref ZipType eZipType)
        {
            //1 Review if the directory of the zip into Installed Folder exists.
            eZipType = ZipType.Unknown;
            if (!fiZip.Exists)
            {
                return "";
            }
            if (fiZip.Extension.ToUpper() != ".ZIP")
            {
                return "";
            }
            if (cp == null || cpsv == null)
            {
                return "";
            }

            string strFileNameDir = fiZip.Directory.Name;
            try
            {
                eZipType = (ZipType)Enum.Parse(typeof(ZipType), strFileNameDir);
            }
            catch (Exception)
            {
                eZipType = ZipType.SpecialZip;
            }
            if (eZipType == ZipType.SpecialZip)
            {
                return cpsv.InstallPath;
            }
            return ProductUpdatesManager.Instance.GetTargetPathForCustomerZipFile(fiZip.Name, eZipType, cpsv.InstallPath);
        }
        /// <summary>
        /// Checks the file name first. Company zips go to the configured company folder. Image and
        /// customized setup dll zips get their type but an empty path. Everything else is decided
        /// by the folder-name rule in the helper. Unlike the helper, this method leaves eZipType
        /// unchanged when the file is missing or is not a .zip.
        /// </summary>
        public static string GetDestinyPathForZipFile(CustomerProduct cp, CPSubVersion cpsv, FileInfo fiZip, ref ZipType eZipType)
        {
            //1 Review if the directory of the zip into Installed Folder exists.
            if (!fiZip.Exists)
            {
                return "";
            }
            if (fiZip.Extension.ToUpper() != ".ZIP")
            {
                return "";
            }

            string strCompanyFileName = fiZip.Name;
            //Review if it is a Company type zip file.
            if (ZipFileManager.IsCompanyZipFileName(strCompanyFileName))
            {
                eZipType = ZipType.CompanyFile;
                return TalneNexSettings.Instance.CompanyDirectoryPath;
            }
            //Review if it is a Image type zip file.
            if (ZipFileManager.IsImageZipFileName(strCompanyFileName))
            {
                eZipType = ZipType.Image;
                return "";
            }
            if (ZipFileManager.IsCustomizedSetupDllsZipFileName(strCompanyFileName))
            {
                eZipType = ZipType.CustomizedSetupDlls;
                return "";
            }

            return GetDestinyPathForZipFile_Helper(cp, cpsv, fiZip, ref eZipType);
        }

        /// <summary>
        /// Maps the stripped zip name to a folder under the install path, with '^' becoming a
        /// separator, and deletes that whole folder. For example, "Content^Scripts" deletes
        /// InstallPath\Content\Scripts. The path is reported through the ref argument even when the
        /// folder is missing or the delete fails, and both cases return false.
        /// </summary>
        public static bool RemoveLastDirectoryFromProductZipFileName(CPSubVersion cpsv, string strProductZipFileNameWithoutGalvatecPrefixAndExt, ref string strDirectoryPathToDelete)
        {
            strDirectoryPathToDelete = "";
            if (cpsv == null)
            {
                return false;
            }
            if (!Directory.Exists(cpsv.InstallPath))
            {
                return false;
            }

            if (strProductZipFileNameWithoutGalvatecPrefixAndExt.Trim().Length == 0)
            {
                return false;
            }

            string strProdZipFileNameWithoutExt = strProductZipFileNameWithoutGalvatecPrefixAndExt.Replace("^", "\\");
            string strProductFolderPath = cpsv.InstallPath + "\\" + strProdZipFileNameWithoutExt;
            strDirectoryPathToDelete = strProductFolderPath;
            if (!Directory.Exists(strProductFolderPath))
            {
                return false;
            }

            try
            {
                zenraVio.Utilities.DeleteDirectoryWithoutNotifications(strProductFolderPath);
                return true;
            }
            catch (Exception exc)
            {
                string strErrorMsg = exc.Message;
                return false;
            }
        }
        /// <summary>
        /// Writes the product's current full version string to Backup\&lt;version file name&gt;,
        /// replacing any earlier copy after resetting attributes across the Backup folder. Without
        /// customer product xml files, the version comes from GalvatecIO by product name; otherwise
        /// it comes from the sub version. GetProductVersionFromBackupFolder reads the file back.
        /// </summary>
        public static bool BackupPreviousProductVersionFile(CustomerProduct cp, CPSubVersion cpsv)
        {
            if (cp == null)
            {
                return false;
            }

            if (cpsv == null)
            {
                return false;
            }
            
            string strProductFolderPath = cpsv.InstallPath;
            string strBackupFolder = strProductFolderPath + "\\Backup\\";
            if (!Directory.Exists(strBackupFolder))
            {
                Directory.CreateDirectory(strBackupFolder);
            }
            zenraVio.Utilities.SetFileAttributesToDirectory(strBackupFolder, FileAttributes.Normal);

            string strProductVersionFilePath = strBackupFolder + ProductManager.Instance.ProductVersionFileName;
            if (File.Exists(strProductVersionFilePath))
            {
                File.Delete(strProductVersionFilePath);
            }

            using (StreamWriter sw = new StreamWriter(strProductVersionFilePath, false))
            {
                ProductVersion pv = new ProductVersion();

                if (!ProductManager.Instance.ExistCustomerProductsXmlFiles())
                {
                    pv = GalvatecIO.GetProductVersion(cp.Name);
                }
                else
                {
                    pv = cpsv.VersionInfo;
                }
                sw.Write(pv.FullVersion);
                sw.Close();
            }
            return true;
        }
        /// <summary>
        /// Writes the sub version's VersionType as text next to the product version file, for
        /// GetSoftVersionTypeFromBackupFolder to parse back.
        /// </summary>
        public static bool BackupPreviousSoftwareVersionFileType(CPSubVersion cpsv)
        {
            if (cpsv == null)
            {
                return false;
            }

            string strProductFolderPath = cpsv.InstallPath;
            string strBackupFolder = strProductFolderPath + "\\Backup\\";
            if (!Directory.Exists(strBackupFolder))
            {
                Directory.CreateDirectory(strBackupFolder);
            }
            zenraVio.Utilities.SetFileAttributesToDirectory(strBackupFolder, FileAttributes.Normal);

            string strSoftwareVersionTypeFilePath = strBackupFolder + CDownloadLocationManager.Instance.SoftwareVersionTypeFileName;
            if (File.Exists(strSoftwareVersionTypeFilePath))
            {
                File.Delete(strSoftwareVersionTypeFilePath);
            }

            using (StreamWriter sw = new StreamWriter(strSoftwareVersionTypeFilePath, false))
            {
                sw.Write(Convert.ToString(cpsv.VersionType));
                sw.Close();
            }
            return true;
        }
        /// <summary>
        /// Reads only the first line of the backed-up version file. Returns null when there is no
        /// file; a null cpsv throws.
        /// </summary>
        public static ProductVersion GetProductVersionFromBackupFolder(CPSubVersion cpsv)
        {
            string strBackupFolderProductVersionFilePath = cpsv.InstallPath + "\\Backup\\" + ProductManager.Instance.ProductVersionFileName;
            if (!File.Exists(strBackupFolderProductVersionFilePath))
            {
                return null;
            }
            StreamReader sr = new StreamReader(strBackupFolderProductVersionFilePath);
            string strPV = sr.ReadLine();
            sr.Close();
            return ProductVersion.GetProdVerFromStringVer(strPV);
        }
        /// <summary>
        /// Parses the first line as a softVersionType name, case-sensitively. A missing file, an
        /// empty file (where ReadLine gives null) and an unknown name all return the enum's
        /// default, so callers can't tell them apart from a stored default.
        /// </summary>
        public static softVersionType GetSoftVersionTypeFromBackupFolder(CPSubVersion cpsv)
        {
            string strBackupFolderSoftVerTypeFilePath = cpsv.InstallPath + "\\Backup\\" + CDownloadLocationManager.Instance.SoftwareVersionTypeFileName;
            if (!File.Exists(strBackupFolderSoftVerTypeFilePath))
            {
                return default(softVersionType);
            }
            StreamReader sr = new StreamReader(strBackupFolderSoftVerTypeFilePath);
            string strSoftVerType = sr.ReadLine();
            sr.Close();

            softVersionType svt = default(softVersionType);
            try
            {
                svt = (softVersionType)Enum.Parse(svt.GetType(),strSoftVerType,false);
            }
            catch(Exception)
            {
                svt = default(softVersionType);
            }
            return svt;
        }

        /// <summary>
        /// Starts the release notes displayer with the notes path and display options. Nothing
        /// happens when cpsv is null, the notes file is missing, the notes were last written more
        /// than 180 days ago (for example, 200 days), or the displayer executable is absent. The
        /// process is not waited for.
        /// </summary>
        public static void LaunchReleaseNotesFile(Product p, CPSubVersion cpsv)
        {
            if ((cpsv == null))
            {
                return;
            }
            string strFilePath = cpsv.InstallPath + "\\" + ProductManager.Instance.ReleaseNotesFileInternalPath;
            if (!File.Exists(strFilePath))
            {
                return;
            }

            DateTime dtWriteTime = File.GetLastWriteTimeUtc(strFilePath);

            if ((DateTime.UtcNow - dtWriteTime).TotalDays > 180)
            {
                return;
            }

            string strReleaseDisplayerAppFileName = Application.StartupPath + "\\" + m_strGalvatecReleaseNotesDisplayerExeName;
            if (!File.Exists(strReleaseDisplayerAppFileName))
            {
                return;
            }
            
            string strHtmlPageCaption = "garvinix";
            string strHtmlPageStateText = p.DisplayName + " updated successfully";
            bool bIsPanel = true;
            // Argument order is a leading space, three quoted values (caption, status text, notes
            // path), then "True" and "FixedDialog" as plain enum and bool text.
            string strParameters = " \"" + strHtmlPageCaption + "\" \"" + strHtmlPageStateText + "\" \"" + strFilePath + "\" " + bIsPanel.ToString() + " " + FormBorderStyle.FixedDialog.ToString();
            Process.Start(strReleaseDisplayerAppFileName, strParameters);
        }
        /// <summary>
        /// Opens the product's release notes page through the shell only when HttpManager reports
        /// that the link exists. Errors from starting it are ignored.
        /// </summary>
        public static void DisplayReleaseNotes(Product pr)
        {
            if (pr == null)
                return;

            string strReleaseNotesHttpPath = m_strGarvinixProductsWordPressHttpPath + "/" + pr.DisplayName + "/";
            if (!HttpManager.Instance.HttpLinkExists(strReleaseNotesHttpPath))
                return;

            try
            {
                Process.Start(strReleaseNotesHttpPath);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the latest date recorded for the updater zip across the major sub versions of
        /// the Hotfix, Beta, RC and Release types, skipping types that have no sub version. Returns
        /// DateTime.MinValue for a null product, a product not named talneNex (ignoring case), or
        /// when no date is found. For example, a Hotfix date earlier than the Release date gives
        /// the Release date.
        /// </summary>
        public static DateTime GetLastTalneNexUpdatingDate(CustomerProduct cp)
        {
            DateTime dtLastTalneNexUpdatingDate = System.Convert.ToDateTime(null);
            if (cp == null)
            {
	            return dtLastTalneNexUpdatingDate;
            }
            if (cp.Name.ToUpper(CultureInfo.InvariantCulture) != "TALNENEX")
            {
                return dtLastTalneNexUpdatingDate;
            }

            CPSubVersion cpsv = null;
            cpsv = CustomerProduct.GetMajorCPSubVerFromSoftVerType(cp, softVersionType.Hotfix);
            if (cpsv != null)
            {
                dtLastTalneNexUpdatingDate = DateManager.GetDateFromString(cp.GetDateForModuleZip(cpsv, "talneNex", "Galvatec_Updater.zip"), false);
            }
            DateTime dtActualTalneNexUpdatingDate = System.Convert.ToDateTime(null);
            cpsv = CustomerProduct.GetMajorCPSubVerFromSoftVerType(cp, softVersionType.Beta);
            if (cpsv != null)
            {
                dtActualTalneNexUpdatingDate = DateManager.GetDateFromString(cp.GetDateForModuleZip(cpsv, "talneNex", "Galvatec_Updater.zip"), false);
                if (dtLastTalneNexUpdatingDate < dtActualTalneNexUpdatingDate)
                {
                    dtLastTalneNexUpdatingDate = dtActualTalneNexUpdatingDate;
                }
            }
            cpsv = CustomerProduct.GetMajorCPSubVerFromSoftVerType(cp, softVersionType.RC);
            if (cpsv != null)
            {
                dtActualTalneNexUpdatingDate = DateManager.GetDateFromString(cp.GetDateForModuleZip(cpsv, "talneNex", "Galvatec_Updater.zip"), false);
                if (dtLastTalneNexUpdatingDate < dtActualTalneNexUpdatingDate)
                {
                    dtLastTalneNexUpdatingDate = dtActualTalneNexUpdatingDate;
                }
            }
            cpsv = CustomerProduct.GetMajorCPSubVerFromSoftVerType(cp, softVersionType.Release);
            if (cpsv != null)
            {
                dtActualTalneNexUpdatingDate = DateManager.GetDateFromString(cp.GetDateForModuleZip(cpsv, "talneNex", "Galvatec_Updater.zip"), false);
                if (dtLastTalneNexUpdatingDate < dtActualTalneNexUpdatingDate)
                {
                    dtLastTalneNexUpdatingDate = dtActualTalneNexUpdatingDate;
                }
            }
            return dtLastTalneNexUpdatingDate;
        }
        /// <summary>
        /// Shows the release notes dialog only when the updater zip was recorded within the last 60
        /// minutes. A date that was never found stays DateTime.MinValue, so the span is huge and
        /// nothing is shown. The path from GetReleaseNotesFilePath is checked here because that
        /// method may return a path that doesn't exist.
        /// </summary>
        public static void ShowNewUpdatings()
        {
            DateTime dtLastTalneNexUpdatingDate = System.Convert.ToDateTime(null);
            if (!ProductManager.Instance.ExistCustomerProductsXmlFiles())
            {
	            dtLastTalneNexUpdatingDate = DateManager.GetDateFromString(GalvatecIO.GetDateForZipModule("talneNex", "talneNex", "Galvatec_Updater.zip"), false);
            }
            else
            {
                CustomerProduct cpTalneNex = null;
                if (CustomerProduct.GetCustomerProductsInstalled.ContainsKey("talneNex"))
                {
                    cpTalneNex = (CustomerProduct)CustomerProduct.GetCustomerProductsInstalled["talneNex"];
                    if (cpTalneNex != null)
                    {
                        dtLastTalneNexUpdatingDate = GetLastTalneNexUpdatingDate(cpTalneNex);
                    }
                }
            }

            TimeSpan ts = DateTime.Now - dtLastTalneNexUpdatingDate;
            if (ts.TotalMinutes > 60)
                return;

            string strFilePath = GetReleaseNotesFilePath();
            if (!File.Exists(strFilePath))
            {
                return;
            }

            FrmReleaseNotes frmReleaseNotes = new FrmReleaseNotes(zenraVio.Translator.TM("|talneNex|"), "", strFilePath);
            frmReleaseNotes.ShowDialog();
        }

        /// <summary>
        /// Picks the Update kind from the download source setting, runs the helper behind the
        /// progress dialog and reports the outcome. On failure it shows a warning box and passes
        /// the error text; on success it passes a success text. Both texts go through delNotifyMsg
        /// when it is given. Any other download source leaves update null, and TriggerZenleTo then
        /// fails with its null-update message.
        /// </summary>
        public static void TriggerZenleToWithNotificationThread(StringDel delNotifyMsg)
        {
            //Creation of Ghost Process to Test and Check Updates that require to have the application that is being updated in (Update) state.
            Update update = null;
            if (TalneNexSettings.Instance.DownloadSourceAssociated == downloadSource.hsbWebSite)
            {
                update = new WebUpdate();
            }
            else if (TalneNexSettings.Instance.DownloadSourceAssociated == downloadSource.LocalServer)
            {
                update = new LocalUpdate(TalneNexSettings.Instance.DownloadLocalServerPath);
            }

            string strReturnMsg = "";
	        if (!Utilities.TriggerZenleToWithNotificationThread(update, ref strReturnMsg)) //ghost updater
	        {
                MessageBox.Show(strReturnMsg, Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                if (delNotifyMsg != null)
                {
	                delNotifyMsg.Invoke(strReturnMsg);
                }
	            return;
	        }
            string strReturnMsgInf = zenraVio.Translator.TM("|The Special Updates run successfully.|");
            if (delNotifyMsg != null)
            {
	            delNotifyMsg.Invoke(strReturnMsgInf);
            }
        }
        /// <summary>
        /// Looks for help PDFs in the Lang folder under the startup path, or else under the folder
        /// named UpdaterFolderName plus "2" found from the startup path. A file for the current
        /// culture is taken at once and ends the search. An English file is remembered and used
        /// only if no current-culture file turns up later. The chosen file is opened with its shell
        /// association, and a failure is shown as a message.
        /// </summary>
        public static void LoadHelpFile()
        {
            string strReturnMsg = zenraVio.Translator.TM("|The help file could not be found!|");
            string strFilePath = "";
            string strHelpDirPath = Application.StartupPath + "\\" + CDownloadLocationManager.Instance.LangDirectoryName;
            if (!Directory.Exists(strHelpDirPath))
            {
                string strUpdaterFolder = zenraVio.Utilities.GetFirstDirPathOfADirNameFromParentDirectoryLevels(Application.StartupPath, ProductManager.Instance.UpdaterFolderName + "2");
                if (!string.IsNullOrEmpty(strUpdaterFolder))
                {
                    strHelpDirPath = strUpdaterFolder + "\\" + CDownloadLocationManager.Instance.LangDirectoryName;
                }
            }
            if (!Directory.Exists(strHelpDirPath))
            {
                zenraVio.MessageManager.ShowMessage(Application.ProductName, messageType.Information, strReturnMsg);
                return;
            }
            DirectoryInfo di = new DirectoryInfo(strHelpDirPath);
            FileInfo[] arFiles = di.GetFiles();
            if (arFiles == null)
            {
                zenraVio.MessageManager.ShowMessage(Application.ProductName, messageType.Information, strReturnMsg);
                return;
            }
            string strLno = "";
            string strHelpFileNamePrefix = "TALNENEX ";
            string strHelpFileExt = ".PDF";
            foreach (FileInfo fi in arFiles)
            {
                if (fi == null)
                {
                    continue;
                }
                if (fi.Extension.ToUpper(CultureInfo.InvariantCulture) != strHelpFileExt.ToUpper(CultureInfo.InvariantCulture))
                {
                    continue;
                }
                if (!fi.Name.ToUpper(CultureInfo.InvariantCulture).StartsWith(strHelpFileNamePrefix.ToUpper(CultureInfo.InvariantCulture)))
                {
                    continue;
                }

                // Help files are named "<prefix><two-letter code>.PDF". For example, "TALNENEX
                // ES.PDF" leaves "ES.PDF" after the prefix and then "ES" once the extension is cut
                // off.
                strLno = fi.Name.Substring(strHelpFileNamePrefix.Length);
                if (strLno.Length <= strHelpFileExt.Length)
                {
                    continue;
                }

                strLno = strLno.Substring(0, strLno.Length - strHelpFileExt.Length);
                // Only a two-letter language code is accepted, so a name such as "TALNENEX
                // ES-MX.PDF" is skipped.
                if (strLno.Length != 2)
                {
                    continue;
                }
                if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToUpper(CultureInfo.InvariantCulture) == strLno.ToUpper(CultureInfo.InvariantCulture))
                {
                    strFilePath = strHelpDirPath + "\\" + fi.Name;
                    break;
                }
                if (new CultureInfo("en", false).TwoLetterISOLanguageName.ToUpper(CultureInfo.InvariantCulture) == strLno.ToUpper(CultureInfo.InvariantCulture))
                {
                    strFilePath = strHelpDirPath + "\\" + fi.Name;
                }
            }

            if (!File.Exists(strFilePath))
            {
                zenraVio.MessageManager.ShowMessage(Application.ProductName, messageType.Information, strReturnMsg);
                return;
            }
            try
            {
                Process pr = new Process();
                ProcessStartInfo proc = new ProcessStartInfo(strFilePath);
                pr.StartInfo = proc;
                pr.Start();
            }
            catch (Exception exc)
            {
                strReturnMsg = string.Format(zenraVio.Translator.TM("|The help file could not be loaded because: {0}{1}Please review that you have Acrobat Reader installed or any application to read .pdf files installed.|"), exc.Message, "\n\n");
                zenraVio.MessageManager.ShowMessage(Application.ProductName, messageType.Information, strReturnMsg);
            }
        }
        public static void OpenHelp()
        {
            Process.Start("https://academy.example/index.php/updater/updater");
        }

        public static DialogResult GetCPSVXmlFilePath(ref string strXmlFilePath)
        {
            DialogResult result = DialogResult.None;
            strXmlFilePath = "";

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "XMLfiles(*.xml)|*.xml";
            dlg.Multiselect = false;
            dlg.Title = zenraVio.Translator.TM("|Select the xml file located in the product root folder which starts with Data_|");
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                result = DialogResult.Cancel;
                return result;
            }

            result = DialogResult.OK;

            string strFile = dlg.FileName;
            if (!File.Exists(strFile))
            {
                return result;
            }

            FileInfo fi = new FileInfo(strFile);
            string strFileName = fi.Name;
            string strPrefix = zenraVio.Applications.CPSubVersion.XmFileNamePrefixToCPSubVersion.ToUpper(CultureInfo.InvariantCulture);
            if (!strFileName.ToUpper(CultureInfo.InvariantCulture).StartsWith(strPrefix))
            {
                return result;
            }
            // Requires at least four characters after the prefix for the extension. The Substring
            // below starts one character before the end of the prefix and stops four short of the
            // end; for example, with a 6-character prefix and an 11-character name, it takes 2
            // characters from index 5.
            if (strFileName.Length < strPrefix.Length + 4)
            {
                return result;
            }
            // The prefix has already been matched, so this takes the download location name (from
            // the prefix's final 'v' up to the extension) and checks it. The path is
            // returned only if that check passes. Whether or not it passes, a file the user picked
            // still returns OK, so callers must also test whether strXmlFilePath is empty.
            if (CDownloadLocation.ValidateDownLocName(strFileName.Substring(strPrefix.Length - 1, strFileName.Length - strPrefix.Length - 3)))
            {
                strXmlFilePath = fi.FullName;
            }
            return result;
        }

        /// <summary>
        /// Scans the FileInformation table for the info page, comparing InternalPath ignoring case.
        /// A row in the current culture's folder (for a Spanish culture, "ES/INDEX.HTML") decides
        /// the answer at once. A row for the page at the root only sets a flag, which a later root
        /// row can overwrite. A row counts when the show option is ShowAllways or the page changed
        /// at or after the sub version's last show date.
        /// </summary>
        public static bool IsThereAnyProductInfoFileToShow(CPSubVersion cpsv, DataSet dsFiles)
        {
            if (cpsv == null)
            {
                return false;
            }
            if (dsFiles == null)
            {
                return false;
            }
            if (dsFiles.Tables.Count == 0)
            {
                return false;
            }
            if (dsFiles.Tables["FileInformation"] == null)
            {
                return false;
            }

            string strPathDownloadFileName = m_strProductInfoFileName.ToUpper(CultureInfo.InvariantCulture);
            string strPathFile = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName + '/' + m_strProductInfoFileName;
            strPathFile = strPathFile.ToUpper(CultureInfo.InvariantCulture);
            bool bPathFileSearchedExists = false;
            foreach (DataRow dr in dsFiles.Tables["FileInformation"].Rows)
            {
                if (dr == null)
                {
                    continue;
                }
                if (dr["InternalPath"].ToString().ToUpper(CultureInfo.InvariantCulture) == strPathFile)
                {
                    // The server date is parsed and converted to local time before it is compared
                    // with LastProductInfoShowDate.
                    if (TalneNexSettings.Instance.ProductInfoShowOptionAssociated == ProductInfoShowOption.ShowAllways ||
                        cpsv.LastProductInfoShowDate <= DateManager.GetDateFromString(dr["LastModifyDate"].ToString(), false).ToLocalTime())
                    {
                        return true;
                    }
                    return false;
                }
                if (dr["InternalPath"].ToString().ToUpper(CultureInfo.InvariantCulture) == strPathDownloadFileName)
                {
                    if (TalneNexSettings.Instance.ProductInfoShowOptionAssociated == ProductInfoShowOption.ShowAllways ||
                        cpsv.LastProductInfoShowDate <= DateManager.GetDateFromString(dr["LastModifyDate"].ToString(), false).ToLocalTime())
                    {
                        bPathFileSearchedExists = true;
                    }
                    else
                    {
                        bPathFileSearchedExists = false;
                    }
                }
            }

            return bPathFileSearchedExists;
        }
        /// <summary>
        /// Only web products are checked, and only when an internet connection is available. The
        /// server tree searched is &lt;product&gt;\ProductInfo for the info page.
        /// </summary>
        public static bool ShouldProductInfoFromWebForProductBeShowed(Product p, CPSubVersion cpsv)
        {
            if (p == null)
            {
                return false;
            }
            if (cpsv == null)
            {
                return false;
            }
            if (!(p is WebProduct) ||
                !CDownloadLocationManager.IsInternetAvailable)
            {
                return false;
            }

            DataSet dsFiles = ValidationService.Instance.GetFilesOfDirectoryTree(ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath, 
                                                                                 p.Name + "\\" + m_strProductInfoFolderName
                                                                               , m_strProductInfoFileName);
            return IsThereAnyProductInfoFileToShow(cpsv, dsFiles);
        }
        /// <summary>
        /// Same check for &lt;product&gt;\&lt;location&gt;\ProductInfo. A null cpsv is not rejected
        /// here; the table check then returns false.
        /// </summary>
        public static bool ShouldProductInfoFromWebForProductVersionBeShowed(Product p, CPSubVersion cpsv, CDownloadLocation dl)
        {
            if (p == null || dl == null)
            {
                return false;
            }
            if (!(p is WebProduct) ||
                !CDownloadLocationManager.IsInternetAvailable)
            {
                return false;
            }

            DataSet dsFiles = ValidationService.Instance.GetFilesOfDirectoryTree(ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath, 
                                                                                 p.Name + "\\" + dl.Name + "\\" + m_strProductInfoFolderName
                                                                               , m_strProductInfoFileName);
            return IsThereAnyProductInfoFileToShow(cpsv, dsFiles);
        }
        /// <summary>
        /// Only sets the value on the in-memory sub version; nothing here saves it.
        /// </summary>
        private static void RegisterProductInfoShowDate(CPSubVersion cpsv, DateTime dtProductInfoShowed)
        {
            if (cpsv == null)
            {
                return;
            }

            cpsv.LastProductInfoShowDate = dtProductInfoShowed;
        }
        /// <summary>
        /// Tries the version-specific page first, then the product page. It opens at most one of
        /// them in the browser and records the current time as the last show date.
        /// </summary>
        public static void ShowProductVersionInformation(Product p, CPSubVersion cpsv, CDownloadLocation dl)
        {
            if (p == null)
            {
                return;
            }
            if (cpsv == null)
            {
                return;
            }
            if (dl == null)
            {
                return;
            }

            if (Utilities.ShouldProductInfoFromWebForProductVersionBeShowed(p, cpsv, dl))
            {
                Process.Start(m_strProductInfoWebLink + "?ProductName=" + p.Name + "&VersionWebFolderName=" + dl.Name);
                RegisterProductInfoShowDate(cpsv, DateTime.Now);
                return;
            }
            if (Utilities.ShouldProductInfoFromWebForProductBeShowed(p, cpsv))
            {
                Process.Start(m_strProductInfoWebLink + "?ProductName=" + p.Name);
                RegisterProductInfoShowDate(cpsv, DateTime.Now);
            }
        }
        /// <summary>
        /// Returns true when the name of the parent of this assembly's folder doesn't contain
        /// UpdaterFolderName, ignoring case. Returns false when it does, or when the assembly file
        /// can't be found. For example, if UpdaterFolderName is "Updater", an assembly in
        /// ...\Updater\bin gives false.
        /// </summary>
        public static bool IsUpdateEmbeededInProduct()
        {
            Assembly asmCurrent = Assembly.GetExecutingAssembly();
            if (asmCurrent == null || !File.Exists(asmCurrent.Location))
            {
                return false;
            }

            FileInfo fi = new FileInfo(asmCurrent.Location);
#pragma warning disable CS8602 // Dereference of a possibly null reference.
            if (fi.Directory.Parent.Name.ToUpper().Contains(ProductManager.Instance.UpdaterFolderName.ToUpper()))
#pragma warning restore CS8602 // Dereference of a possibly null reference.
            {
                return false;
            }
            return true;
        }

        private static void GetRequirementFilesInfoByProduct(Product p)
        {
            if (p == null)
                return;
            List<Requirement> reqsList = ProductManager.Instance.GetRequirementsByProduct(p);
            if (reqsList == null)
            {
                return;
            }
            int iCountReqs = reqsList.Count;
        }
        public static void ShowRequirementFilesByProduct(Product p)
        {
            Utilities.GetRequirementFilesInfoByProduct(p);
        }
        /// <summary>
        /// Downloads the product version file for the location into the install folder, replacing
        /// the local copy, and parses its whole content. No connection, a null argument, an empty
        /// file or any download error gives a new ProductVersion rather than null. Deleting the old
        /// copy loops with a prompt until it succeeds, so the call can block on a locked file.
        /// </summary>
        public static ProductVersion ReadProductVersionFromWeb(CustomerProduct cp, CPSubVersion cpsv, CDownloadLocation dl)
        {
            if (!InternetConnectedState.IsConnected(true, false))
            {
                return (new ProductVersion());
            }

            if (cp == null || cpsv == null || dl == null)
            {
                return new ProductVersion();
            }

            // When a proxy is enabled, it becomes the process-wide default proxy, which affects
            // later web requests too, not only this download.
            if (Proxy.ProxyEnable)
            {
                GlobalProxySelection.Select = Proxy.GetProxy();
            }
            WebClient wcDownLoad = new WebClient();

            string strHttp = ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.HttpPath + "/" + cp.Name + "/" + dl.Name + "/" + ProductManager.Instance.ProductVersionFileName;
            string strLocalFilePath = cpsv.InstallPath + "\\" + ProductManager.Instance.ProductVersionFileName;
            if (File.Exists(strLocalFilePath))
            {
                bool bDeleted = false;
                do
                {
                    try
                    {
                        File.SetAttributes(strLocalFilePath, FileAttributes.Normal);
                        File.Delete(strLocalFilePath);
                        bDeleted = true;
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(string.Format(zenraVio.Translator.TM("|Please close this file: {0} in order to continue the process. {1}Click Ok after you close this file.|"), strLocalFilePath, "\n\n"), Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                    }
                } while (!bDeleted);

            }

            wcDownLoad.Credentials = new NetworkCredential(Build.getName(), Build.getBuild());
            StreamReader sr = null;
            try
            {
                wcDownLoad.DownloadFile(strHttp, strLocalFilePath);
                if (!File.Exists(strLocalFilePath))
                {
                    return (new ProductVersion());
                }
                sr = new StreamReader(strLocalFilePath);
                string strVersion = sr.ReadToEnd();
                if (strVersion.Length == 0)
                {
                    return (new ProductVersion());
                }
                return ProductVersion.GetProdVerFromStringVer(strVersion);
            }
            catch (Exception exc)
            {
	            string strMsg = exc.Message;
                return (new ProductVersion());
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }
        }
        /// <summary>
        /// True only when the validation service reports the location's folder as being updated. An
        /// exception is passed as text to delNotify, when given, and counts as false.
        /// </summary>
        public static bool IsServerBeingUpdated(CDownloadLocation dl, StringDel delNotify)
        {
            try
            {
                if (dl == null)
                {
                    return false;
                }
                bool bResult = ValidationService.Instance.IsFolderBeenUpdater(dl.DirectoryPath);
                if (bResult)
                {
                    return true;
                }
            }
            catch (Exception exc)
            {
                if (delNotify != null)
                {
                    delNotify.Invoke(exc.Message);
                }
            }
            return false;
        }

        /// <summary>
        /// Has SetupOperations rewrite the setup info xml under &lt;support files&gt;\SystemSetup
        /// for uninstall. Returns false only for null arguments or a missing file, and true once
        /// the rewrite call returns.
        /// </summary>
        public static bool FixSetupInfoXmlFileDataForProductAndVersion(Product pr, CPSubVersion cpsv)
        {
            if (pr == null || cpsv == null)
            {
                return false;
            }
            string strSetupInfoXmlFilePath = cpsv.InstallPath + "\\" + ProductManager.Instance.InstallationSupportFilesDirectoryName + "\\SystemSetup\\" + norraNia.SetupData.Instance.SetupInfoXmlFileName;
            if (!File.Exists(strSetupInfoXmlFilePath))
            {
                return false;
            }
            norraNia.SetupOperations.Instance.ModifySetupInfoXmlFileToUninstall(strSetupInfoXmlFilePath, pr, cpsv.InstallPath, cpsv.VersionType);
            return true;
        }


        /// <summary>
        /// Starts the FP viewer with the quoted fingerprint path and returns without waiting.
        /// Returns false with a message when either file is missing or the start throws.
        /// </summary>
        public static bool DisplayFingerprintInFPViewer(string strFingerprintFilePath, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (!File.Exists(strFingerprintFilePath))
            {
                strReturnMsg = string.Format(zenraVio.Translator.TM("|The '{0}' Fingerprint File is not found.|"), strFingerprintFilePath);
                return false;
            }
            if (!File.Exists(zenraVio.FP.FPViewerManager.Instance.FPViewerFilePath))
            {
                strReturnMsg = string.Format(zenraVio.Translator.TM("|There is no the '{0}' FP Viewer Application to show the License Content in the '{1}' Fingerprint File.|"),
                    zenraVio.FP.FPViewerManager.Instance.FPViewerFilePath, strFingerprintFilePath);
                return false;
            }


            ProcessStartInfo psi = new ProcessStartInfo(zenraVio.FP.FPViewerManager.Instance.FPViewerFilePath, "\"" + strFingerprintFilePath + "\"");

            Process process = new Process();
            process.StartInfo = psi;
            try
            {
                process.Start();
                return true;
            }
            catch (Exception exc)
            {
                strReturnMsg = string.Format(zenraVio.Translator.TM("|The '{0}' FP Viewer Application did not run successfully to show the License Content in the '{1}' Fingerprint File.|"), zenraVio.FP.FPViewerManager.Instance.FPViewerFilePath, strFingerprintFilePath);
                strReturnMsg = strReturnMsg + "\n\n" + zenraVio.Utilities.GetExceptionMsg(exc);
                return false;
            }
        }


        /// <summary>
        /// Deletes the listed subfolders from the install path of a product that IsGarviNixProduct
        /// accepts. The result has three meanings: null when nothing applied (wrong product, no
        /// install folder, empty list or none of the folders present); false when any delete
        /// failed, even if others succeeded; true when at least one folder was removed and none
        /// failed. strReturnMsg gets one line for each folder found.
        /// </summary>
        public static bool? RemoveUnrequiredDirectories(Product pr, CPSubVersion cpsv, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (pr == null || !ProductManager.Instance.IsGarviNixProduct(pr) || cpsv == null || !Directory.Exists(cpsv.InstallPath))
	            return null;

            if (m_lstGarvinixDirectoriesNotRequired == null || m_lstGarvinixDirectoriesNotRequired.Count == 0)
	            return null;

            bool? bRes = null;
            bool bRemoved = false;
            string strDir = "";
            foreach (string strSubDir in m_lstGarvinixDirectoriesNotRequired)
            {
                if (string.IsNullOrEmpty(strSubDir))
                    continue;
                strDir = cpsv.InstallPath + "\\" + strSubDir;
                if (Directory.Exists(strDir))
                {
                    if (!string.IsNullOrEmpty(strReturnMsg))
                    {
                        strReturnMsg = strReturnMsg + "\n";
                    }
                    try
                    {
                        Directory.Delete(strDir, true);
                        bRemoved = true;
                        strReturnMsg = strReturnMsg + " - " + strSubDir + " removed";
                    }
                    catch (System.Exception except)
                    {
                        strReturnMsg = strReturnMsg + " - The "+ strSubDir + " could not be removed: " + except.ToString();
                        bRes = false;
                    }
                }
            }

            // bRes != false holds for both null and true, so one failure keeps false. For example,
            // two folders removed and one failed gives false.
            if (bRes != false && bRemoved)
                bRes = true;


            return bRes;
        }


        #region Member variables...

        private static object m_Sync = new object();
        /// <summary>
        /// The list file read from the startup folder by
        /// IsNecessaryThatAllZipFileContentBeReplaced.
        /// </summary>
        private static string m_strZipFilesToBeReplacedFileName = "ZipFilesListThatMustBeTotallyReplaced.xml";
        /// <summary>
        /// Created on first use by BackupProductModuleFolderAsZipFile. It is unnamed, so it only
        /// orders threads within this process.
        /// </summary>
        private static Mutex m_BackupContentFolderMutex = null;
        private static string m_strDataBaseDirName = "DataBase";
        private static string m_strZenleToApplicationName = "zenleTo";
        private static string m_strZenleToFileName = "zenleTo.exe";
        private static string m_strTalneNexReleaseNotesFileName = "talneNex_ReleaseNotes.txt";
        private static string m_strLangDirectoryName = "Lang";
        private static string m_strSyvoNiaApplicationName = "syvoNia.exe";
        private static string m_strUpdaterFixInfoXmlFileName = "UpdaterFixInfo.xml";
        /// <summary>
        /// Set by the dialog thread, polled and closed from the calling thread, and reset to null
        /// before each run of TriggerZenleToWithNotificationThread.
        /// </summary>
        private static FrmProcessRunning m_FrmProcessRunning = null;
        /// <summary>
        /// Static initialisers like this one read ConnectionSettingsManager once, when the class is
        /// first used, so later changes to the connection settings are not seen in this field.
        /// </summary>
        private static string m_strFTPDownloadDirName = ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath;
        private static string m_strGalvatecReleaseNotesDisplayerExeName = "galvatecReleaseNotesDisplayer.exe";
        private static string m_strProductInfoFolderName = "ProductInfo";
        private static string m_strProductInfoFileName = "index.html";
        /// <summary>
        /// Captured once at first use, like the field above, so a changed HttpPath is not seen
        /// here.
        /// </summary>
        private static string m_strProductInfoWebLink = ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.HttpPath + "/" + "ProductVersionInfo.aspx";
        private static string m_strGarvinixProductsWordPressHttpPath = "https://products.example/category/products";
        /// <summary>
        /// Spellings returned by GetUpdaterDirectoryNameBelowTalneNexDirectoryPath and compared,
        /// ignoring case, by IsAnyUpdaterDirectoryName.
        /// </summary>
        private static string m_strUpdaterDirectoryName = "Updater";
        private static string m_strTalneNexDirectoryName = "talneNex";
        /// <summary>
        /// Subfolders that RemoveUnrequiredDirectories deletes from a product install. The list is
        /// mutable static state shared by every caller.
        /// </summary>
        private static List<string> m_lstGarvinixDirectoriesNotRequired = new List<string> {"galvatecClient", "galvatecController", "galvatecMS"};

        #endregion
    }
}
