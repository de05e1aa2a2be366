/*
 * WebSetupInfo describes an installer published for download: either a setup (a zip plus an exe)
 * or a bundle exe. It also holds the web paths of those files, the product-version and wait pages,
 * and two internal folder paths. The installer kind is not stored; it is derived from which exe
 * name is filled in, and the setup name wins over the bundle name. The properties WebExeFileName
 * and IsInformationValid both rely on that kind. ZipFileInfoToDownload extends the download
 * description with its zenraVio.Applications.ZipFile.
 */
using zenraVio.Diagnostics;
using zenraVio.Setup;
using System;

namespace zenraVio.Files
{
    public class WebSetupInfo
    {
        #region WaitWebFileName
        /// <summary>
        /// Static and read-only, so every instance shares this name and ResetData does not clear
        /// it.
        /// </summary>
        private static string m_strWaitWebFileName = @"wait.html";
        public static string WaitWebFileName
        {
            get { return m_strWaitWebFileName; }
        }
        #endregion

        #region SetupZipFileName
        /// <summary>
        /// The setters accept null. Every check in this class uses IsNullOrEmpty, so null counts
        /// the same as "".
        /// </summary>
        private string m_strSetupZipFileName = "";
        public string SetupZipFileName
        {
            get { return m_strSetupZipFileName; }
            set { m_strSetupZipFileName = value; }
        }
        #endregion SetupZipFileName

        #region BundleExeFileName
        private string m_strBundleExeFileName = "";
        public string BundleExeFileName
        {
            get { return m_strBundleExeFileName; }
            set { m_strBundleExeFileName = value; }
        }
        #endregion BundleExeFileName

        #region SetupExeFileName
        private string m_strSetupExeFileName = "";
        public string SetupExeFileName
        {
            get { return m_strSetupExeFileName; }
            set { m_strSetupExeFileName = value; }
        }
        #endregion SetupExeFileName

        #region SetupWebZipFilePath
        private string m_strSetupWebZipFilePath = "";
        public string SetupWebZipFilePath
        {
            get { return m_strSetupWebZipFilePath; }
            set { m_strSetupWebZipFilePath = value; }
        }
        #endregion SetupWebZipFilePath

        #region SetupWebExeFilePath
        private string m_strSetupWebExeFilePath = "";
        public string SetupWebExeFilePath
        {
            get { return m_strSetupWebExeFilePath; }
            set { m_strSetupWebExeFilePath = value; }
        }
        #endregion SetupWebExeFilePath

        #region BundleWebExeFilePath
        private string m_strBundleWebExeFilePath = "";
        public string BundleWebExeFilePath
        {
            get { return m_strBundleWebExeFilePath; }
            set { m_strBundleWebExeFilePath = value; }
        }
        #endregion BundleWebExeFilePath

        #region ProductVersionWebFilePath
        private string m_strProductVersionWebFilePath = "";
        public string ProductVersionWebFilePath
        {
            get { return m_strProductVersionWebFilePath; }
            set { m_strProductVersionWebFilePath = value; }
        }
        #endregion ProductVersionWebFilePath

        #region WaitWebFilePath
        private string m_strWaitWebFilePath = "";
        public string WaitWebFilePath
        {
            get { return m_strWaitWebFilePath; }
            set { m_strWaitWebFilePath = value; }
        }
        #endregion WaitWebFilePath

        #region ProductSetupFolderInternalPath
        private string m_strProductSetupFolderInternalPath = "";
        public string ProductSetupFolderInternalPath
        {
            get { return m_strProductSetupFolderInternalPath; }
            set { m_strProductSetupFolderInternalPath = value; }
        }
        #endregion ProductSetupFolderInternalPath

        #region SetupFolderInternalPath
        private string m_strSetupFolderInternalPath = "";
        public string SetupFolderInternalPath
        {
            get { return m_strSetupFolderInternalPath; }
            set { m_strSetupFolderInternalPath = value; }
        }
        #endregion SetupFolderInternalPath

        #region InstallerTypeAssociated
        /// <summary>
        /// The setup exe name takes precedence, so with both exe names set the kind is Setup and
        /// the bundle fields are ignored. With neither set it is Unknown.
        /// </summary>
        public InstallerType InstallerTypeAssociated
        {
            get
            {
                if (!String.IsNullOrEmpty(m_strSetupExeFileName))
                    return InstallerType.Setup;

                if (!String.IsNullOrEmpty(m_strBundleExeFileName))
                    return InstallerType.Bundle;

                return InstallerType.Unknown;
            }
        }
        #endregion InstallerTypeAssociated

        #region WebExeFileName
        /// <summary>
        /// Follows InstallerTypeAssociated, so the result is the setup name, the bundle name or ""
        /// for Unknown.
        /// </summary>
        public string WebExeFileName
        {
            get
            {
                if (InstallerTypeAssociated == InstallerType.Setup)
                    return m_strSetupExeFileName;

                if (InstallerTypeAssociated == InstallerType.Bundle)
                    return m_strBundleExeFileName;

                return "";
            }
        }
        #endregion WebExeFileName

        #region WebExeFileNameWithoutExt
        public string WebExeFileNameWithoutExt
        {
            get
            {
                string strWebExeFileName = WebExeFileName;

                if (String.IsNullOrEmpty(strWebExeFileName))
                    return "";

                // The name is cut at the last dot, so "setup.v2.exe" gives "setup.v2". No dot, or
                // a dot only at index 0 as in ".exe", gives "".
                int iPosLastDot = strWebExeFileName.LastIndexOf(".");

                if (iPosLastDot <= 0)
                    return "";

                string strWebExeFileNameWihoutExt = strWebExeFileName.Substring(0, iPosLastDot);

                return strWebExeFileNameWihoutExt;
            }
        }
        #endregion

        #region IsDataValid
        public Boolean IsDataValid
        {
            // Validation is recomputed on every read, so the property reflects later changes to
            // the setters.
            get { return IsInformationValid(); }
        }
        #endregion IsDataValid

        #region Constructors

        public WebSetupInfo() { }

        /// <summary>
        /// The setup constructor leaves the bundle fields "", so the kind is Setup whenever
        /// strSetupExeFileName is non-empty.
        /// </summary>
        public WebSetupInfo(string strSetupZipFileName,
                            string strSetupWebZipFilePath,
                            string strSetupExeFileName,
                            string strSetupWebExeFilePath,
                            string strProductVersionWebFilePath,
                            string strWaitWebFilePath,
                            string strProductSetupFolderInternalPath,
                            string strSetupFolderInternalPath)
        {
            m_strSetupZipFileName = strSetupZipFileName;
            m_strSetupWebZipFilePath = strSetupWebZipFilePath;
            m_strSetupExeFileName = strSetupExeFileName;
            m_strSetupWebExeFilePath = strSetupWebExeFilePath;
            m_strProductVersionWebFilePath = strProductVersionWebFilePath;
            m_strWaitWebFilePath = strWaitWebFilePath;
            m_strProductSetupFolderInternalPath = strProductSetupFolderInternalPath;
            m_strSetupFolderInternalPath = strSetupFolderInternalPath;
        }

        /// <summary>
        /// The bundle constructor leaves the setup fields "". The kind becomes Bundle if
        /// strBundleExeFileName is non-empty, and Unknown otherwise.
        /// </summary>
        public WebSetupInfo(string strBundleExeFileName,
                            string strBundleWebExeFilePath,
                            string strProductVersionWebFilePath,
                            string strWaitWebFilePath,
                            string strProductSetupFolderInternalPath,
                            string strSetupFolderInternalPath)
        {
            m_strBundleExeFileName = strBundleExeFileName;
            m_strBundleWebExeFilePath = strBundleWebExeFilePath;
            m_strProductVersionWebFilePath = strProductVersionWebFilePath;
            m_strWaitWebFilePath = strWaitWebFilePath;
            m_strProductSetupFolderInternalPath = strProductSetupFolderInternalPath;
            m_strSetupFolderInternalPath = strSetupFolderInternalPath;
        }

        #endregion Constructors

        #region ResetData
        /// <summary>
        /// Clearing both exe names makes the kind Unknown, and IsInformationValid then returns
        /// false until the shared fields are set again.
        /// </summary>
        public void ResetData()
        {
            m_strSetupZipFileName = "";
            m_strSetupWebZipFilePath = "";
            m_strSetupExeFileName = "";
            m_strSetupWebExeFilePath = "";
            m_strBundleExeFileName = "";
            m_strBundleWebExeFilePath = "";
            m_strProductVersionWebFilePath = "";
            m_strWaitWebFilePath = "";
            m_strProductSetupFolderInternalPath = "";
            m_strSetupFolderInternalPath = "";
        }
        #endregion ResetData

        #region IsInformationValid
        public Boolean IsInformationValid()
        {
            // Unknown skips both kind-specific blocks, so it passes when the three shared paths
            // are set. WaitWebFilePath is never checked.
            if (InstallerTypeAssociated == InstallerType.Setup)
            {
                //	SetupZipFileName
                if (String.IsNullOrEmpty(m_strSetupZipFileName))
                    return false;
                //	SetupWebZipFilePath
                if (String.IsNullOrEmpty(m_strSetupWebZipFilePath))
                    return false;
                //	SetupExeFileName
                if (String.IsNullOrEmpty(m_strSetupExeFileName))
                    return false;
                //	SetupWebExeFilePath
                if (String.IsNullOrEmpty(m_strSetupWebExeFilePath))
                    return false;
            }
            else if (InstallerTypeAssociated == InstallerType.Bundle)
            {
                //	BundleExeFileName
                if (String.IsNullOrEmpty(m_strBundleExeFileName))
                    return false;
                //	BundleWebExeFilePath
                if (String.IsNullOrEmpty(m_strBundleWebExeFilePath))
                    return false;
            }

            //	ProductVersionWebFilePath
            if (String.IsNullOrEmpty(m_strProductVersionWebFilePath))
                return false;

            //	ProductSetupFolderInternalPath
            if (String.IsNullOrEmpty(m_strProductSetupFolderInternalPath))
                return false;

            //	SetupFolderInternalPath
            if (String.IsNullOrEmpty(m_strSetupFolderInternalPath))
                return false;

            return true;
        }
        #endregion IsInformationValid
    }

    public class ZipFileInfoToDownload : FileInfoToDownload
    {
        #region ZipFile
        private zenraVio.Applications.ZipFile m_ZipFile = null;
        public zenraVio.Applications.ZipFile ZipFileAssociated
        {
            get { return m_ZipFile; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// The zip's Name is read inside the base-constructor call, so a null zipFile throws before
        /// this body runs.
        /// </summary>
        public ZipFileInfoToDownload(string strFileUrl,
                                     string strFileLocalPath,
                                     int iAttempToDownload,
                                     zenraVio.Applications.ZipFile zipFile) : base(strFileUrl, zipFile.Name, strFileLocalPath, iAttempToDownload)
        {
            m_ZipFile = zipFile;
        }

        #endregion Constructors
    }
}
