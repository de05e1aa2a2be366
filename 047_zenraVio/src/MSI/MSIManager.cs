using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using zenraVio.Applications;

namespace zenraVio.MSI
{
    /// <summary>
    /// Reads properties of .msi files and of installed MSI products (Windows Installer, msi.dll),
    /// and installs the .msi files of a folder that are newer than what is installed.
    /// </summary>
    public class MSIManager
    {
        private static readonly MSIManager m_Instance = new MSIManager();

        public static MSIManager Instance { get { return m_Instance; } }

        private MSIManager() { }

        #region msi.dll

        private const int ERROR_SUCCESS = 0;
        /// <summary>
        /// The buffer was too small. The size argument then holds the needed length in characters,
        /// without the terminating null.
        /// </summary>
        private const int ERROR_MORE_DATA = 234;
        private const int MSIDBOPEN_READONLY = 0;

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiOpenDatabase(string szDatabasePath, IntPtr phPersist, out IntPtr phDatabase);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiDatabaseOpenView(IntPtr hDatabase, string szQuery, out IntPtr phView);

        [DllImport("msi.dll")]
        private static extern int MsiViewExecute(IntPtr hView, IntPtr hRecord);

        [DllImport("msi.dll")]
        private static extern IntPtr MsiCreateRecord(uint cParams);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiRecordSetString(IntPtr hRecord, int iField, string szValue);

        [DllImport("msi.dll")]
        private static extern int MsiViewFetch(IntPtr hView, out IntPtr phRecord);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiRecordGetString(IntPtr hRecord, int iField, StringBuilder szValueBuf, ref int pcchValueBuf);

        [DllImport("msi.dll")]
        private static extern int MsiCloseHandle(IntPtr hAny);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiEnumRelatedProducts(string lpUpgradeCode, int dwReserved, int iProductIndex, StringBuilder lpProductBuf);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiGetProductInfo(string szProduct, string szProperty, StringBuilder lpValueBuf, ref int pcchValueBuf);

        #endregion

        /// <summary>
        /// A property of the Property table of the .msi file, or "" (the reason in strReturnMsg).
        /// </summary>
        public string GetPropertyValueFromMsiFile(string strMsiFilePath, string strPropertyName, ref string strReturnMsg)
        {
            IntPtr hDatabase = IntPtr.Zero, hView = IntPtr.Zero, hParams = IntPtr.Zero, hRecord = IntPtr.Zero;
            try
            {
                // The || chain stops at the first failure, so later handles stay IntPtr.Zero and
                // finally closes only those that were opened. The property name goes in as
                // parameter 1 for the "?", not into the query text. A property absent from the
                // table makes MsiViewFetch fail and gives the message below.
                if (MsiOpenDatabase(strMsiFilePath, new IntPtr(MSIDBOPEN_READONLY), out hDatabase) != ERROR_SUCCESS
                    || MsiDatabaseOpenView(hDatabase, "SELECT `Value` FROM `Property` WHERE `Property` = ?", out hView) != ERROR_SUCCESS
                    || (hParams = MsiCreateRecord(1)) == IntPtr.Zero
                    || MsiRecordSetString(hParams, 1, strPropertyName) != ERROR_SUCCESS
                    || MsiViewExecute(hView, hParams) != ERROR_SUCCESS
                    || MsiViewFetch(hView, out hRecord) != ERROR_SUCCESS)
                {
                    strReturnMsg = string.Format(Translator.TM("|The '{0}' property could not be read from the '{1}' MSI File.|"), strPropertyName, strMsiFilePath);
                    return "";
                }

                // iSize is counted in characters and includes the terminating null on input. After
                // ERROR_MORE_DATA it excludes the null, hence ++iSize. A 300-character value
                // returns 234 with iSize 300, and is then read with a 301-character buffer.
                int iSize = 256;
                StringBuilder sb = new StringBuilder(iSize);
                int iResult = MsiRecordGetString(hRecord, 1, sb, ref iSize);
                if (iResult == ERROR_MORE_DATA)
                {
                    sb = new StringBuilder(++iSize);
                    iResult = MsiRecordGetString(hRecord, 1, sb, ref iSize);
                }
                // Any other error code gives "" and leaves strReturnMsg unchanged.
                return iResult == ERROR_SUCCESS ? sb.ToString() : "";
            }
            catch (Exception e)
            {
                strReturnMsg = Utilities.GetExceptionMsg(e);
                return "";
            }
            finally
            {
                // Handles are closed in reverse order of opening, and CloseHandle skips the ones
                // never obtained.
                CloseHandle(hRecord);
                CloseHandle(hParams);
                CloseHandle(hView);
                CloseHandle(hDatabase);
            }
        }

        private static void CloseHandle(IntPtr handle)
        {
            if (handle != IntPtr.Zero)
                MsiCloseHandle(handle);
        }

        public string GetUpgradeCodeFromMsiFile(string strMsiFilePath, ref string strReturnMsg)
        {
            return GetPropertyValueFromMsiFile(strMsiFilePath, "UpgradeCode", ref strReturnMsg);
        }

        public string GetProductCodeFromMsiFile(string strMsiFilePath, ref string strReturnMsg)
        {
            return GetPropertyValueFromMsiFile(strMsiFilePath, "ProductCode", ref strReturnMsg);
        }

        /// <summary>
        /// The ProductVersion of the .msi file, or null.
        /// </summary>
        public ProductVersion GetProductVersionFromMsiFile(string strMsiFilePath, ref int iMsiFileValue, ref string strReturnMsg)
        {
            string strVersion = GetPropertyValueFromMsiFile(strMsiFilePath, "ProductVersion", ref strReturnMsg);
            // An unreadable or absent ProductVersion gives null. strReturnMsg then holds the
            // reason.
            if (strVersion.Length == 0)
                return null;

            return ProductVersion.GetProdVerFromStringVer(strVersion);
        }

        public ProductVersion GetProductVersionFromJREMsiFile(string strMsiFilePath, ref string strReturnMsg)
        {
            int iMsiFileValue = 0;
            return GetProductVersionFromMsiFile(strMsiFilePath, ref iMsiFileValue, ref strReturnMsg);
        }

        /// <summary>
        /// The product code of the installed product of that upgrade code, or "".
        /// </summary>
        private string GetInstalledProductCode(string strUpgradeCode, ref string strReturnMsg)
        {
            try
            {
                // 39 characters: a braced product-code GUID is 38 characters, plus the terminating
                // null that MsiEnumRelatedProducts requires.
                StringBuilder sbProductCode = new StringBuilder(39);
                // Index 0 only: when several installed products share the upgrade code, only the
                // first one enumerated is used.
                if (MsiEnumRelatedProducts(strUpgradeCode, 0, 0, sbProductCode) == ERROR_SUCCESS)
                    return sbProductCode.ToString();
            }
            catch (Exception e)
            {
                strReturnMsg = Utilities.GetExceptionMsg(e);
                return "";
            }
            strReturnMsg = string.Format(Translator.TM("|There is no product installed with the '{0}' upgrade code.|"), strUpgradeCode);
            return "";
        }

        /// <summary>
        /// A property of the installed product of that upgrade code ("ProductCode", or a
        /// MsiGetProductInfo property such as "VersionString"), or "".
        /// </summary>
        public string GetPropertyValueFromMsiInstalled(string strUpgradeCode, string strPropertyName, ref string strReturnMsg)
        {
            string strProductCode = GetInstalledProductCode(strUpgradeCode, ref strReturnMsg);
            // "ProductCode" is answered from the enumeration without calling MsiGetProductInfo. An
            // empty code means not installed, and strReturnMsg then holds the reason.
            if (strProductCode.Length == 0 || strPropertyName == "ProductCode")
                return strProductCode;

            try
            {
                int iSize = 256;
                StringBuilder sb = new StringBuilder(iSize);
                // This uses the same buffer protocol as MsiRecordGetString: on ERROR_MORE_DATA
                // iSize holds the length without the null.
                int iResult = MsiGetProductInfo(strProductCode, strPropertyName, sb, ref iSize);
                if (iResult == ERROR_MORE_DATA)
                {
                    sb = new StringBuilder(++iSize);
                    iResult = MsiGetProductInfo(strProductCode, strPropertyName, sb, ref iSize);
                }
                return iResult == ERROR_SUCCESS ? sb.ToString() : "";
            }
            catch (Exception e)
            {
                strReturnMsg = Utilities.GetExceptionMsg(e);
                return "";
            }
        }

        public ProductVersion GetProductVersionFromMsiInstalled(string strUpgradeCode, ref string strReturnMsg)
        {
            // VersionString is the installed version as text, such as "1.2.3".
            string strVersion = GetPropertyValueFromMsiInstalled(strUpgradeCode, "VersionString", ref strReturnMsg);
            if (strVersion.Length == 0)
                return null;

            return ProductVersion.GetProdVerFromStringVer(strVersion);
        }

        /// <summary>
        /// Installs (msiexec /i, quiet) each .msi file of the folder whose version is higher than the
        /// one installed, or that is not installed.
        /// </summary>
        public bool RunUpdatedMsiFilesOfDirectory(string strDirectoryPath, ref string strReturnMsg)
        {
            // A missing folder counts as success, with nothing to install.
            if (!Directory.Exists(strDirectoryPath))
                return true;

            // Files are taken in the order the file system returns them.
            foreach (FileInfo fi in new DirectoryInfo(strDirectoryPath).GetFiles("*.msi"))
            {
                MSIInfo msiInfo = new MSIInfo(fi.FullName);
                bool? bIsNewer = msiInfo.IsMSIFileVersionMajorToLocalVersionInstalled(ref strReturnMsg);
                // Only true installs: false, and null (version undetermined), both skip the file.
                if (bIsNewer != true)
                    continue;

                try
                {
                    // The path is quoted so that spaces survive. /quiet shows no installer UI, and
                    // each install is awaited before the next starts.
                    using (Process pro = Process.Start(new ProcessStartInfo("msiexec", "/i \"" + fi.FullName + "\" /quiet") { UseShellExecute = false }))
                    {
                        pro.WaitForExit();
                        // Any non-zero exit code stops the loop; files after this one are not
                        // tried.
                        if (pro.ExitCode != 0)
                        {
                            strReturnMsg = string.Format(Translator.TM("|The '{0}' MSI File could not be installed.|"), fi.FullName);
                            return false;
                        }
                    }
                }
                catch (Exception e)
                {
                    strReturnMsg = Utilities.GetExceptionMsg(e);
                    return false;
                }
            }
            return true;
        }
    }
}
