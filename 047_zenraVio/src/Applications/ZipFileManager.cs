using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;

namespace zenraVio.Applications
{
    /// <summary>
    /// Names and kinds of the product zip files ("galvatec_&lt;dir&gt;_&lt;subdir&gt;.zip" unpacks into
    /// &lt;dir&gt;\&lt;subdir&gt;), and the SQL that reads them from the GALVATEC_ZIP tables.
    /// </summary>
    public static class ZipFileManager
    {
        public static string GalvatecZipFilePrefixName { get { return "galvatec_"; } }

        public static string ZipFileNameExtension { get { return ".zip"; } }

        public static string CustomDirName { get { return "Custom"; } }

        /// <summary>
        /// Folder of the panel driver component (galvatec_PanelDriver.zip).
        /// </summary>
        public static string HardwareKeyDriversName { get { return "HardwareKeyDrivers"; } }

        public static string GalvatecPanelDriverZipFileName
        {
            // The component name sits between the prefix and the extension, so renaming the
            // component renames the zip.
            get { return GalvatecZipFilePrefixName + ProductComponentManager.Instance.GalvatecPanelDriverComponentName + ZipFileNameExtension; }
        }

        public static string GalvatecServerLicensingZipFileName
        {
            get { return GalvatecZipFilePrefixName + "ServerLicensing" + ZipFileNameExtension; }
        }

        public static string CustomizedSetupDllsZipFileName { get { return "CustomizedSetupDlls" + ZipFileNameExtension; } }

        #region Names

        /// <summary>
        /// Prefix and extension are matched ignoring case, so GALVATEC_X.ZIP counts. A path in
        /// front of the name makes the prefix test fail.
        /// </summary>
        public static bool IsProductGalvatecZipFileName(string strZipFileName)
        {
            return !string.IsNullOrEmpty(strZipFileName)
                && strZipFileName.StartsWith(GalvatecZipFilePrefixName, StringComparison.OrdinalIgnoreCase)
                && strZipFileName.EndsWith(ZipFileNameExtension, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The name without path, "galvatec_" prefix and extension: galvatec_2008.zip gives 2008.
        /// </summary>
        public static string GetFolderNameFromZipFileName(string strZipFileName)
        {
            // Null or empty gives an empty string.
            if (string.IsNullOrEmpty(strZipFileName))
                return "";

            // Any path and the extension are dropped first. The prefix is removed only when
            // present, so "other.zip" gives "other".
            string strName = Path.GetFileNameWithoutExtension(strZipFileName);
            if (strName.StartsWith(GalvatecZipFilePrefixName, StringComparison.OrdinalIgnoreCase))
                strName = strName.Substring(GalvatecZipFilePrefixName.Length);
            return strName;
        }

        /// <summary>
        /// The folder the zip unpacks into: galvatec_acrobatWrap_2008.zip gives acrobatWrap\2008;
        /// the panel driver goes to the hardware key drivers folder.
        /// </summary>
        public static string GetInternalDirPathFromGalvatecZipFileName(string strZipFileName)
        {
            if (string.IsNullOrEmpty(strZipFileName))
                return "";

            string strDirName = GetFolderNameFromZipFileName(strZipFileName);
            // The panel driver is matched after the prefix is removed, ignoring case, and its name
            // is not split at underscores.
            if (string.Compare(strDirName, ProductComponentManager.Instance.GalvatecPanelDriverComponentName, true) == 0)
                strDirName = HardwareKeyDriversName;
            else
                strDirName = strDirName.Replace("_", "\\");

            // Both "_" and "^" separate folders, so galvatec_a_b^c.zip gives a\b\c. "^" is
            // replaced in the panel driver folder name too.
            return strDirName.Replace("^", "\\");
        }

        public static string GetZipTypeFilePrefixNameFromZipTypeFolder(ZipTypeFolder zipTypeFolder)
        {
            // None maps to an empty prefix, which StartsWith never matches.
            if (zipTypeFolder == ZipTypeFolder.None)
                return "";

            // The enum member's name is the prefix, so renaming a member changes which files
            // match.
            return zipTypeFolder.ToString();
        }

        public static bool IsCompanyZipFileName(string strZipFileName)
        {
            // Matches only the Companies prefix, ignoring case, without checking for the galvatec_
            // prefix or the extension.
            return StartsWith(strZipFileName, GetZipTypeFilePrefixNameFromZipTypeFolder(ZipTypeFolder.Companies));
        }

        public static bool IsImageZipFileName(string strZipFileName)
        {
            // A file is told apart by the images folder name at the start of its name, ignoring
            // case.
            return StartsWith(strZipFileName, CDownloadLocationManager.Instance.ImagesDirectoryName);
        }

        public static bool IsCustomizedSetupDllsZipFileName(string strZipFileName)
        {
            // Compares only the file name, ignoring case and any path; null never matches.
            return string.Compare(Path.GetFileName(strZipFileName ?? ""), CustomizedSetupDllsZipFileName, true) == 0;
        }

        public static bool IsHelpZipFile(string strZipFileName)
        {
            // The folder name after the prefix must start with Help, ignoring case:
            // galvatec_HelpEn.zip counts, while help_galvatec.zip does not.
            return IsProductGalvatecZipFileName(strZipFileName) && StartsWith(GetFolderNameFromZipFileName(strZipFileName), "Help");
        }

        public static bool IsNetACZipFile(string strZipFileName)
        {
            return IsProductGalvatecZipFileName(strZipFileName) && StartsWith(GetFolderNameFromZipFileName(strZipFileName), ProductManager.Instance.NetACDirectoryName);
        }

        private static bool StartsWith(string strText, string strPrefix)
        {
            // An empty text or prefix never matches, so an empty prefix does not match every text.
            return !string.IsNullOrEmpty(strText) && !string.IsNullOrEmpty(strPrefix)
                && strText.StartsWith(strPrefix, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The zip type of a customer file of the given file type id.
        /// </summary>
        public static ZipType GetZipFileType(int iFileTypeId)
        {
            // Ids outside the four customer kinds, undefined values included, give Unknown; the
            // cast itself never fails.
            switch ((ZipType)iFileTypeId)
            {
                case ZipType.CustomerFile:
                case ZipType.CustomFile:
                case ZipType.TslFile:
                case ZipType.CompanyFile:
                    return (ZipType)iFileTypeId;
                default:
                    return ZipType.Unknown;
            }
        }

        /// <summary>
        /// The programs named by the zips (galvatec_&lt;program&gt;.zip) that are running now: their
        /// files cannot be replaced while they run.
        /// </summary>
        public static List<ProcessInfo> GetRequiredClosedProcessInfoFromZipFileNames(List<string> lstZipFileNames)
        {
            // Always returns a list, which is empty for null input.
            List<ProcessInfo> lstProcessInfos = new List<ProcessInfo>();
            if (lstZipFileNames == null)
                return lstProcessInfos;

            foreach (string strZipFileName in lstZipFileNames)
            {
                string strProgramName = GetFolderNameFromZipFileName(strZipFileName);
                // Each program is listed once, with names compared ignoring case; names that
                // reduce to nothing are skipped.
                if (strProgramName.Length == 0 || lstProcessInfos.Any(pi => string.Compare(pi.ProcessName, strProgramName, true) == 0))
                    continue;

                // Only programs running at the moment of the call are listed, and the same name is
                // passed for both ProcessInfo arguments.
                if (ProcessesManager.Instance.GetFirstProcessByName(strProgramName) != null)
                    lstProcessInfos.Add(new ProcessInfo(strProgramName, strProgramName));
            }
            return lstProcessInfos;
        }

        #endregion

        #region Data tables

        public static ZipFile GetZipFileById(Hashtable htZipFiles, int iZipId)
        {
            if (htZipFiles == null)
                return null;

            // A linear search over all values that skips entries which aren't ZipFile. When ids
            // repeat, which match is returned depends on the hashtable's order.
            foreach (object obj in htZipFiles.Values)
            {
                ZipFile zipFile = obj as ZipFile;
                if (zipFile != null && zipFile.ZipFileId == iZipId)
                    return zipFile;
            }
            return null;
        }

        public static List<int> GetZipIdsFromZipIdsDataTable(DataTable dtZipIds)
        {
            List<int> lstIds = new List<int>();
            // Without a ZIP_ID column the list is empty.
            if (dtZipIds == null || !dtZipIds.Columns.Contains("ZIP_ID"))
                return lstIds;

            foreach (DataRow dr in dtZipIds.Rows)
            {
                int iId;
                // Ids that don't parse are skipped, and repeated ids are kept once, in the order
                // first seen.
                if (int.TryParse(dr["ZIP_ID"].ToString(), out iId) && !lstIds.Contains(iId))
                    lstIds.Add(iId);
            }
            return lstIds;
        }

        /// <summary>
        /// ZipFile objects by name from rows of GALVATEC_ZIP.
        /// </summary>
        public static Hashtable GetZipFilesFromDataTable(DataTable dtZipFiles, ZipType zipType)
        {
            Hashtable htZipFiles = new Hashtable();
            if (dtZipFiles == null)
                return htZipFiles;

            foreach (DataRow dr in dtZipFiles.Rows)
            {
                string strName = GetString(dr, "ZIP_FILE_NAME");
                // Rows without a name are skipped, and when a name repeats the first row wins.
                // Keys are compared case-sensitively, so "A.zip" and "a.zip" both stay.
                if (strName.Length == 0 || htZipFiles.ContainsKey(strName))
                    continue;

                int iZipId;
                // A missing or unparsable id leaves 0, and an unknown ZFT_ID leaves the type null.
                int.TryParse(GetString(dr, "ZIP_ID"), out iZipId);
                int iZipFileTypeId;
                ZipFileType zipFileType = null;
                if (int.TryParse(GetString(dr, "ZFT_ID"), out iZipFileTypeId) && ZipFileType.ZipFileTypes.ContainsKey(iZipFileTypeId))
                    zipFileType = ZipFileType.ZipFileTypes[iZipFileTypeId];
                bool bIncludeFilesToInstall;
                // Only "true" or "false" text parses, ignoring case; anything else, such as "1",
                // gives false.
                bool.TryParse(GetString(dr, "ZIP_INCLUDE_FILES_TO_INSTALL"), out bIncludeFilesToInstall);

                // Convert.ToDateTime(null) gives DateTime.MinValue, and the long argument is
                // always 0 here.
                htZipFiles.Add(strName, new ZipFile(iZipId, strName, Convert.ToDateTime(null), GetString(dr, "ZIP_AUTOCAD"), zipType, 0L,
                    zipFileType, bIncludeFilesToInstall, GetString(dr, "ZIP_DIRECTORY_NAME")));
            }
            return htZipFiles;
        }

        private static string GetString(DataRow dr, string strColumn)
        {
            // A missing column and a database null both read as empty.
            if (!dr.Table.Columns.Contains(strColumn) || dr[strColumn] == DBNull.Value)
                return "";
            return dr[strColumn].ToString();
        }

        #endregion

        #region Sql sentences

        private static string Quote(string strValue)
        {
            // Doubles every single quote inside the value, so it's becomes 'it''s', and null
            // becomes ''.
            return "'" + (strValue ?? "").Replace("'", "''") + "'";
        }

        public static string GetAllZipFilesSqlSentence()
        {
            return " SELECT * FROM GALVATEC_ZIP";
        }

        public static string GetAllZipFilesByProductSqlSentence(string strProductName)
        {
            // DISTINCT drops the repeats that appear when a zip belongs to several modules of the
            // product.
            return " SELECT DISTINCT ZIP0.* FROM GALVATEC_ZIP AS ZIP0, GALVATEC_MODULE_ZIP AS MZIP0, GALVATEC_PRODUCT_MODULE AS PMOD0, GALVATEC_PRODUCT AS PRODU0"
                + " WHERE ZIP0.ZIP_ID = MZIP0.ZIP_ID AND MZIP0.MOD_ID = PMOD0.MOD_ID AND PMOD0.PRO_ID = PRODU0.PRO_ID AND PRODU0.PRO_NAME = " + Quote(strProductName);
        }

        public static string GetIncludeFilesToInstallFromZipFileNameSqlSentence(string strZipFileName)
        {
            return " SELECT ZIP_INCLUDE_FILES_TO_INSTALL FROM GALVATEC_ZIP WHERE ZIP_FILE_NAME = " + Quote(strZipFileName);
        }

        public static string GetZipFileNameFromZipDirectoryNameSqlSentence(string strZipDirectoryName)
        {
            return " SELECT ZIP_FILE_NAME FROM GALVATEC_ZIP WHERE ZIP_DIRECTORY_NAME = " + Quote(strZipDirectoryName);
        }

        public static string GetZipFilesFromZipFileIdsSqlSentence(List<int> lstZipIds)
        {
            // Empty input gives an empty string rather than IN (), which would not be valid SQL.
            if (lstZipIds == null || lstZipIds.Count == 0)
                return "";

            // Ids are written with the invariant culture, so the output doesn't depend on machine
            // settings: 1 and 22 give IN (1,22).
            return " SELECT * FROM GALVATEC_ZIP WHERE ZIP_ID IN (" + string.Join(",", lstZipIds.Select(i => i.ToString(CultureInfo.InvariantCulture))) + ")";
        }

        public static string GetZipFilesFromZipFileNamesSqlSentence(List<string> lstZipFileNames)
        {
            if (lstZipFileNames == null || lstZipFileNames.Count == 0)
                return "";

            // Each name is quoted through Quote, so quotes inside names are doubled.
            return " SELECT * FROM GALVATEC_ZIP WHERE ZIP_FILE_NAME IN (" + string.Join(",", lstZipFileNames.Select(Quote)) + ")";
        }

        /// <summary>
        /// Zips with their module, in the columns ProductManager.FillZipFilesInHashTable reads.
        /// </summary>
        public static string GetZipFilesWithModuleInfoSqlSentence()
        {
            // The aliases ZIP, AUTOCAD and MODULE are the column names the reader expects, so
            // renaming one breaks it.
            return " SELECT ZIP0.ZIP_ID, ZIP0.ZFT_ID, ZIP0.ZIP_FILE_NAME AS ZIP, ZIP0.ZIP_AUTOCAD AS AUTOCAD, ZIP0.ZIP_INCLUDE_FILES_TO_INSTALL, ZIP0.ZIP_DIRECTORY_NAME, MODU0.MOD_ID, MODU0.MOD_MODULE AS MODULE"
                + " FROM GALVATEC_ZIP AS ZIP0, GALVATEC_MODULE_ZIP AS MZIP0, GALVATEC_MODULE AS MODU0 WHERE ZIP0.ZIP_ID = MZIP0.ZIP_ID AND MZIP0.MOD_ID = MODU0.MOD_ID";
        }

        #endregion
    }
}
