using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;

namespace zenraVio
{
    /// <summary>
    /// General helpers shared by the suite: exception texts, string token lists, directory copy
    /// and delete operations, and the .NET Framework installer names.
    /// </summary>
    public static partial class Utilities
    {
        private const string CustomerProductXmlFilesPathValueName = "CustomerProductXmlFilesPath";

        #region Exceptions and strings

        /// <summary>
        /// The message of the exception followed by the messages of its inner exceptions.
        /// </summary>
        public static string GetExceptionMsg(Exception e)
        {
            if (e == null)
                return "";

            string strMsg = e.Message;
            Exception inner = e.InnerException;
            while (inner != null)
            {
                strMsg += "\n" + inner.Message;
                inner = inner.InnerException;
            }
            return strMsg;
        }

        public static bool IsValidFilePath(string strFilePath)
        {
            if (string.IsNullOrWhiteSpace(strFilePath))
                return false;

            try
            {
                if (strFilePath.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                    return false;

                string strFileName = Path.GetFileName(strFilePath);
                if (string.IsNullOrEmpty(strFileName) || strFileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                    return false;

                Path.GetFullPath(strFilePath);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool IsValidEmailAddress(string strEmailAddress)
        {
            if (string.IsNullOrWhiteSpace(strEmailAddress))
                return false;

            return Regex.IsMatch(strEmailAddress.Trim(), @"^[^@\s;,]+@[^@\s;,]+\.[^@\s;,]+$");
        }

        public static string GetStringFromObject(object obj)
        {
            if (obj == null || obj == DBNull.Value)
                return "";

            return obj.ToString();
        }

        public static string GetStringTokensSeparatedBySeparatorFromList<T>(List<T> lstTokens, string strSeparator)
        {
            if (lstTokens == null)
                return "";

            return string.Join(strSeparator, lstTokens.Select(t => Convert.ToString(t, CultureInfo.InvariantCulture)));
        }

        public static string GetStringTokensSeparatedBySemicolonFromList<T>(List<T> lstTokens)
        {
            return GetStringTokensSeparatedBySeparatorFromList(lstTokens, ";");
        }

        public static string GetStringTokensSeparatedByCommaFromStringList<T>(List<T> lstTokens)
        {
            return GetStringTokensSeparatedBySeparatorFromList(lstTokens, ",");
        }

        public static List<string> GetListFromStringTokensSplittedBySeparator(string strTokens, char cSeparator)
        {
            List<string> lstTokens = new List<string>();
            if (string.IsNullOrEmpty(strTokens))
                return lstTokens;

            foreach (string strToken in strTokens.Split(cSeparator))
            {
                if (strToken.Trim().Length > 0)
                    lstTokens.Add(strToken.Trim());
            }
            return lstTokens;
        }

        public static List<string> CreateStringListFromStringArray(string[] arStrings)
        {
            if (arStrings == null)
                return new List<string>();

            return new List<string>(arStrings);
        }

        public static ObservableCollection<T> ConvertListToObservableCollection<T>(List<T> lst)
        {
            if (lst == null)
                return new ObservableCollection<T>();

            return new ObservableCollection<T>(lst);
        }

        /// <summary>
        /// The entries of both tables in a new one; on equal keys the first table's entry stays.
        /// </summary>
        public static Hashtable JoinHashTables(Hashtable ht1, Hashtable ht2)
        {
            Hashtable htJoined = ht1 == null ? new Hashtable() : new Hashtable(ht1);
            if (ht2 == null)
                return htJoined;

            foreach (DictionaryEntry de in ht2)
            {
                if (!htJoined.ContainsKey(de.Key))
                    htJoined.Add(de.Key, de.Value);
            }
            return htJoined;
        }

        #endregion

        #region Directories

        /// <summary>
        /// Copies the files and subdirectories of the source into the destiny, overwriting files.
        /// </summary>
        public static void CopyDirectory(DirectoryInfo diSource, DirectoryInfo diDestiny)
        {
            CopyDirectory(diSource, diDestiny, true);
        }

        public static void CopyDirectory(DirectoryInfo diSource, DirectoryInfo diDestiny, bool bOverwrite)
        {
            if (!diDestiny.Exists)
                diDestiny.Create();

            foreach (FileInfo fi in diSource.GetFiles())
            {
                string strDestinyFilePath = Path.Combine(diDestiny.FullName, fi.Name);
                if (!bOverwrite && File.Exists(strDestinyFilePath))
                    continue;

                if (File.Exists(strDestinyFilePath))
                    File.SetAttributes(strDestinyFilePath, FileAttributes.Normal);

                fi.CopyTo(strDestinyFilePath, true);
            }

            foreach (DirectoryInfo diSubDir in diSource.GetDirectories())
            {
                CopyDirectory(diSubDir, new DirectoryInfo(Path.Combine(diDestiny.FullName, diSubDir.Name)), bOverwrite);
            }
        }

        public static bool CopyDirectory2(DirectoryInfo diSource, DirectoryInfo diDestiny, bool bOverwrite)
        {
            string strMsg = "";
            return CopyDirectory2(diSource, diDestiny, bOverwrite, true, ref strMsg);
        }

        public static bool CopyDirectory2(DirectoryInfo diSource, DirectoryInfo diDestiny, ref string strReturnMsg)
        {
            return CopyDirectory2(diSource, diDestiny, true, true, ref strReturnMsg);
        }

        /// <summary>
        /// Copies the directory like CopyDirectory; the error is returned instead of thrown.
        /// </summary>
        public static bool CopyDirectory2(DirectoryInfo diSource, DirectoryInfo diDestiny, bool bOverwrite, bool bRecursive, ref string strReturnMsg)
        {
            try
            {
                if (!diSource.Exists)
                {
                    strReturnMsg = Translator.TM("|The directory does not exist|: ") + diSource.FullName;
                    return false;
                }

                if (bRecursive)
                {
                    CopyDirectory(diSource, diDestiny, bOverwrite);
                    return true;
                }

                if (!diDestiny.Exists)
                    diDestiny.Create();

                foreach (FileInfo fi in diSource.GetFiles())
                {
                    string strDestinyFilePath = Path.Combine(diDestiny.FullName, fi.Name);
                    if (bOverwrite || !File.Exists(strDestinyFilePath))
                        fi.CopyTo(strDestinyFilePath, true);
                }
            }
            catch (Exception e)
            {
                strReturnMsg = GetExceptionMsg(e);
                return false;
            }
            return true;
        }

        public static bool DeleteDirectory(string strDirPath)
        {
            return DeleteDirectoryWithoutNotifications(strDirPath);
        }

        /// <summary>
        /// Deletes the directory; a failure is shown to the user.
        /// </summary>
        public static bool DeleteDirectoryWithNotifications(string strDirPath)
        {
            return DeleteDirectoryWithNotifications(strDirPath, DeleteFileMode.DeleteFileIfItIsPossible);
        }

        public static bool DeleteDirectoryWithNotifications(string strDirPath, DeleteFileMode deleteFileMode)
        {
            string strMsg = "";
            if (DeleteDirectory(strDirPath, deleteFileMode, ref strMsg))
                return true;

            MessageManager.ShowMessage(Application.ProductName, messageType.Warning,
                Translator.TM("|The directory could not be deleted|: ") + strDirPath + "\n\n" + strMsg);
            return false;
        }

        /// <summary>
        /// Deletes the directory; a failure is only reported by the result.
        /// </summary>
        public static bool DeleteDirectoryWithoutNotifications(string strDirPath)
        {
            string strMsg = "";
            return DeleteDirectory(strDirPath, DeleteFileMode.ForceToDeleteFileInAnyCase, ref strMsg);
        }

        /// <summary>
        /// Deletes the files and subdirectories of the directory and, when asked, the directory.
        /// </summary>
        public static bool DeleteDirectoryFolderContentWithoutNotifications(string strDirPath, bool bDeleteRootDirectory)
        {
            if (bDeleteRootDirectory)
                return DeleteDirectoryWithoutNotifications(strDirPath);

            return DeleteDirectoryContent(strDirPath, false, DeleteFileMode.ForceToDeleteFileInAnyCase, new List<string>(), null);
        }

        /// <summary>
        /// Deletes the content of the directory except the subdirectories whose names are listed.
        /// The files named in the last list (when given) are the only files deleted.
        /// </summary>
        public static bool DeleteDirectoryContent(string strDirPath, bool bShowNotifications, DeleteFileMode deleteFileMode,
            List<string> lstDirectoryNamesToNotDelete, List<string> lstFileNamesToDelete)
        {
            if (!Directory.Exists(strDirPath))
                return true;

            bool bOk = true;
            string strMsg = "";
            DirectoryInfo di = new DirectoryInfo(strDirPath);
            foreach (FileInfo fi in di.GetFiles())
            {
                if (lstFileNamesToDelete != null && !lstFileNamesToDelete.Any(n => string.Compare(n, fi.Name, true) == 0))
                    continue;

                if (!DeleteFile(fi, deleteFileMode, ref strMsg))
                    bOk = false;
            }

            foreach (DirectoryInfo diSubDir in di.GetDirectories())
            {
                if (lstDirectoryNamesToNotDelete != null && lstDirectoryNamesToNotDelete.Any(n => string.Compare(n, diSubDir.Name, true) == 0))
                    continue;

                if (!DeleteDirectory(diSubDir.FullName, deleteFileMode, ref strMsg))
                    bOk = false;
            }

            if (!bOk && bShowNotifications)
            {
                MessageManager.ShowMessage(Application.ProductName, messageType.Warning,
                    Translator.TM("|The directory content could not be deleted|: ") + strDirPath + "\n\n" + strMsg);
            }
            return bOk;
        }

        public static bool DeleteDirectoryIfItIsEmpty(string strDirPath)
        {
            if (!Directory.Exists(strDirPath))
                return false;

            if (IsThereAnyFileOrDirectoryBelowDirectory(strDirPath))
                return false;

            try
            {
                Directory.Delete(strDirPath);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool IsThereAnyFileOrDirectoryBelowDirectory(string strDirPath)
        {
            if (!Directory.Exists(strDirPath))
                return false;

            return Directory.EnumerateFileSystemEntries(strDirPath).Any();
        }

        private static bool DeleteDirectory(string strDirPath, DeleteFileMode deleteFileMode, ref string strReturnMsg)
        {
            if (!Directory.Exists(strDirPath))
                return true;

            bool bOk = true;
            DirectoryInfo di = new DirectoryInfo(strDirPath);
            foreach (FileInfo fi in di.GetFiles())
            {
                if (!DeleteFile(fi, deleteFileMode, ref strReturnMsg))
                    bOk = false;
            }
            foreach (DirectoryInfo diSubDir in di.GetDirectories())
            {
                if (!DeleteDirectory(diSubDir.FullName, deleteFileMode, ref strReturnMsg))
                    bOk = false;
            }
            if (!bOk)
                return false;

            try
            {
                if (deleteFileMode == DeleteFileMode.ForceToDeleteFileInAnyCase)
                    di.Attributes = FileAttributes.Normal | FileAttributes.Directory;

                di.Delete();
            }
            catch (Exception e)
            {
                strReturnMsg = GetExceptionMsg(e);
                return false;
            }
            return true;
        }

        private static bool DeleteFile(FileInfo fi, DeleteFileMode deleteFileMode, ref string strReturnMsg)
        {
            try
            {
                if (deleteFileMode == DeleteFileMode.ForceToDeleteFileInAnyCase)
                    fi.Attributes = FileAttributes.Normal;

                fi.Delete();
            }
            catch (Exception e)
            {
                strReturnMsg = GetExceptionMsg(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Size in bytes of the files of the directory and its subdirectories.
        /// </summary>
        public static long GetDirectorySize(string strDirPath)
        {
            if (!Directory.Exists(strDirPath))
                return 0;

            return new DirectoryInfo(strDirPath).GetFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
        }

        public static FileInfo GetNewestFileInfo(FileInfo[] arFi)
        {
            if (arFi == null || arFi.Length == 0)
                return null;

            return arFi.OrderByDescending(fi => fi.LastWriteTime).First();
        }

        public static DateTime GetDateOfLastFileUpdatedInFolder(string strFolderPath)
        {
            return GetDateOfLastFileUpdatedInFolder(strFolderPath, false);
        }

        /// <summary>
        /// The newest write time of the files of the folder (and of its subfolders when asked);
        /// DateTime.MinValue when there is none.
        /// </summary>
        public static DateTime GetDateOfLastFileUpdatedInFolder(string strFolderPath, bool bIncludeSubFolders)
        {
            if (!Directory.Exists(strFolderPath))
                return DateTime.MinValue;

            FileInfo fiNewest = GetNewestFileInfo(new DirectoryInfo(strFolderPath).GetFiles("*",
                bIncludeSubFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
            if (fiNewest == null)
                return DateTime.MinValue;

            return fiNewest.LastWriteTime;
        }

        public static List<string> GetZipFileNames(DirectoryInfo di, SearchOption searchOption)
        {
            List<string> lstZipFileNames = new List<string>();
            if (di == null || !di.Exists)
                return lstZipFileNames;

            foreach (FileInfo fi in di.GetFiles("*.zip", searchOption))
                lstZipFileNames.Add(fi.Name);

            return lstZipFileNames;
        }

        /// <summary>
        /// Searches the directory and its parents for a directory of the given name directly
        /// below one of them; the path found, or "".
        /// </summary>
        public static string GetFirstDirPathOfADirNameFromParentDirectoryLevels(string strDirPath, string strDirName)
        {
            DirectoryInfo di = string.IsNullOrEmpty(strDirPath) ? null : new DirectoryInfo(strDirPath);
            while (di != null)
            {
                string strCandidate = Path.Combine(di.FullName, strDirName);
                if (Directory.Exists(strCandidate))
                    return strCandidate;

                di = di.Parent;
            }
            return "";
        }

        /// <summary>
        /// The path of the nearest directory named strParentDirName among the directory and its
        /// parents, or "".
        /// </summary>
        public static string GetDirPathOfSpecificParentDirName(string strDirPath, string strParentDirName)
        {
            DirectoryInfo di = string.IsNullOrEmpty(strDirPath) ? null : new DirectoryInfo(strDirPath);
            while (di != null)
            {
                if (string.Compare(di.Name, strParentDirName, true) == 0)
                    return di.FullName;

                di = di.Parent;
            }
            return "";
        }

        #endregion

        #region Customer product xml files path

        public static string GetCustomerProductXmlFilesPath()
        {
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(GalvatecIO.LordaLioRegPath + @"\GARVINIX"))
            {
                if (rk == null)
                    return "";

                return GetStringFromObject(rk.GetValue(CustomerProductXmlFilesPathValueName));
            }
        }

        public static bool SetCustomerProductXmlFilesPath(string strPath)
        {
            return GalvatecIO.SetStringValueForCurrentUserRegKey(GalvatecIO.LordaLioRegPath + @"\GARVINIX",
                CustomerProductXmlFilesPathValueName, strPath, true);
        }

        #endregion

        #region .NET Framework

        public static string DotNetFrameworkInstallerPrefixName { get { return "dotNetFx"; } }

        public static string DotNetFramework3_5InstallerName { get { return "dotNetFx35setup.exe"; } }

        public static string DotNetFramework4InstallerName { get { return "dotNetFx40_Full_setup.exe"; } }

        public static NetFrameworkVersions GetNetFrameworkVersionFromString(string strVersion)
        {
            switch ((strVersion ?? "").Trim().TrimStart('v', 'V'))
            {
                case "1.0": return NetFrameworkVersions.V_1_0;
                case "1.1": return NetFrameworkVersions.V_1_1;
                case "2.0": return NetFrameworkVersions.V_2_0;
                case "3.0": return NetFrameworkVersions.V_3_0;
                case "3.5": return NetFrameworkVersions.V_3_5;
                case "4":
                case "4.0": return NetFrameworkVersions.V_4;
                default: return NetFrameworkVersions.Unknown;
            }
        }

        /// <summary>
        /// Reads the NDP keys that the framework setups write under HKLM.
        /// </summary>
        public static bool IsNetFrameworkVersionInstalled(NetFrameworkVersions nfv)
        {
            string strKeyPath;
            switch (nfv)
            {
                case NetFrameworkVersions.V_1_0: strKeyPath = @"SOFTWARE\Microsoft\.NETFramework\Policy\v1.0"; break;
                case NetFrameworkVersions.V_1_1: strKeyPath = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v1.1.4322"; break;
                case NetFrameworkVersions.V_2_0: strKeyPath = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v2.0.50727"; break;
                case NetFrameworkVersions.V_3_0: strKeyPath = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.0"; break;
                case NetFrameworkVersions.V_3_5: strKeyPath = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5"; break;
                case NetFrameworkVersions.V_4: strKeyPath = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"; break;
                default: return false;
            }

            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(strKeyPath))
            {
                if (rk == null)
                    return false;

                object objInstall = rk.GetValue("Install");
                return objInstall == null || Convert.ToInt32(objInstall) == 1;
            }
        }

        public static bool MustDotNetFrameworkBeInstalled(NetFrameworkVersions nfv)
        {
            if (nfv == NetFrameworkVersions.Unknown)
                return false;

            return !IsNetFrameworkVersionInstalled(nfv);
        }

        #endregion
    }
}
