/*
 * Keeps one file's identity, local path, HTTP and FTP locations and settings. Size and last-write
 * time come from the file on disk when it exists, otherwise from the attached HttpFileInfo's
 * FileInfoWrapperAssociated, and otherwise from a zero or default value. The folder paths and the
 * web folder name are computed on each read by cutting HttpPath or FTPPath at its last '/'.
 * LoadFileRefSettingsToFileRef fills an existing instance from a FileRefSettings and builds the
 * remote paths through FilesManager.Instance.
 */
using zenraVio.Applications;
using System;

namespace zenraVio.Files
{
    /// <summary>
    /// Summary description for FileRef.
    /// </summary>
    public class FileRef
    {
        private int m_iId = -1;
        private FileType m_FileType = null;
        private WebProduct m_WebProduct = null;
        private string m_strName = "";
        private string m_strLocalPath = "";
        private string m_strHttpPath = "";
        private string m_strHttpInternalFolderPath = "";
        private string m_strFTPPath = "";
        private string m_strFTPInternalFolderPath = "";
        private bool m_bAllowOverwrite = false;
        private string m_strDescription = "";

        private HttpFileInfo m_HttpFileInfo = null;
        private System.IO.FileInfo m_FileInfo = null;

        /// <summary>
        /// Read-only after construction: the loader from settings leaves it unchanged.
        /// </summary>
        public int Id
        {
            get { return m_iId; }
        }

        public FileType FileTypeAssociated
        {
            get 
            {
                return m_FileType; 
            }
            set 
            { 
                m_FileType = value; 
            }
        }

        public WebProduct WebProductAssociated
        {
            get { return m_WebProduct; }
            set { m_WebProduct = value; }
        }

        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        public string LocalPath
        {
            get { return m_strLocalPath; }
            set 
            { 
                m_strLocalPath = value; 

                if (System.IO.File.Exists(m_strLocalPath))
                {
                    m_FileInfo = new System.IO.FileInfo(m_strLocalPath);
                }
            }
        }

        public long SizeInBytes
        {
            get { return GetFileSizeInBytes(); }
        }

        /// <summary>
        /// Truncating division, so 1536 bytes gives 1 and 1023 bytes gives 0.
        /// </summary>
        public long SizeInKB
        {
            get { return (long)(SizeInBytes / 1024.0); }
        }

        /// <summary>
        /// Keeps the fraction, so 1536 bytes gives 1.5.
        /// </summary>
        public double SizeInKBAsDouble
        {
            get { return SizeInBytes / 1024.0; }
        }

        public DateTime LastWriteTimeUtc
        {
            get { return GetLastWriteTimeUtc(); }
        }

        /// <summary>
        /// Based on the same sources as LastWriteTimeUtc, including the fallback value when neither
        /// the local file nor the HTTP info is available.
        /// </summary>
        public DateTime LastWriteTime
        {
            get { return GetLastWriteTimeUtc().ToLocalTime(); }
        }

        public string HttpPath
        {
            get { return m_strHttpPath; }
            set { m_strHttpPath = value; }
        }

        /// <summary>
        /// Excludes the trailing slash: an HttpPath of "a/dl/file.zip" gives "a/dl".
        /// </summary>
        public string HttpFolderPath
        {
            get { return GetFolderPath(m_strHttpPath, bIncludeLastSlash: false); }
        }

        public string HttpInternalFolderPath
        {
            get { return m_strHttpInternalFolderPath; }
            set { m_strHttpInternalFolderPath = value; }
        }

        public string FTPPath
        {
            get { return m_strFTPPath; }
            set { m_strFTPPath = value; }
        }

        /// <summary>
        /// Unlike HttpFolderPath, keeps the slash: "a/dl/file.zip" gives "a/dl/".
        /// </summary>
        public string FTPFolderPath
        {
            get { return GetFolderPath(m_strFTPPath, bIncludeLastSlash: true); }
        }

        public string FTPInternalFolderPath
        {
            get { return m_strFTPInternalFolderPath; }
            set { m_strFTPInternalFolderPath = value; }
        }

        public string WebFolderName
        {
            get { return GetWebFolderName(); }
        }

        /// <summary>
        /// Both parts must be non-blank. An FTPPath such as "file.zip" or "/file.zip" has an empty
        /// folder part, so it counts as invalid even though FTPPath itself is set.
        /// </summary>
        public bool IsFTPInfoValid
        {
            get
            {
                if (FTPPath.Trim().Length == 0 || FTPFolderPath.Trim().Length == 0)
                {
                    return false;
                }

                return true;
            }
        }

        public bool AllowOverwrite
        {
            get { return m_bAllowOverwrite; }
            set { m_bAllowOverwrite = value; }
        }

        public string Description
        {
            get { return m_strDescription; }
            set { m_strDescription = value; }
        }

        public HttpFileInfo HttpFileInfoAssociated
        {
            get { return m_HttpFileInfo; }
            set { m_HttpFileInfo = value; }
        }

        /// <summary>
        /// Creates a new FileInfo on every read, so size and time reflect the disk at that moment;
        /// returns null when the local file is missing.
        /// </summary>
        private System.IO.FileInfo FileInfoAssociated
        {
            get
            {
                if (!System.IO.File.Exists(m_strLocalPath))
                    return null;

                return new System.IO.FileInfo(m_strLocalPath);
            }
        }

        private bool IsFileInfoValid
        {
            get
            {
                if (FileInfoAssociated == null || !FileInfoAssociated.Exists)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// All three objects must be present before the size and time fallbacks read
        /// FileInfoWrapperAssociated.
        /// </summary>
        public bool ExistsAllHttpFileInfo
        {
            get
            {
                if (m_HttpFileInfo == null)
                    return false;
                if (m_HttpFileInfo.FileInfoWrapperAssociated == null)
                    return false;
                if (m_HttpFileInfo.HttpFileWrapperAssociated == null)
                    return false;

                return true;
            }
        }

        public FileRef(int iId, FileType fileType,
            WebProduct webProduct, string strName, string strLocalPath, string strHttpPath,
            string strHttpInternalFolderPath, string strFTPPath, string strFTPInternalFolderPath, 
            bool bAllowOverwrite, string strDescription)
        {
            m_iId = iId;
            m_FileType = fileType;
            m_WebProduct = webProduct;
            m_strName = strName;
            // Goes through the LocalPath setter rather than the field, so the setter's existence
            // check runs.
            LocalPath = strLocalPath;
            m_strHttpPath = strHttpPath;
            m_strHttpInternalFolderPath = strHttpInternalFolderPath;
            m_strFTPPath = strFTPPath;
            m_strFTPInternalFolderPath = strFTPInternalFolderPath;
            m_bAllowOverwrite = bAllowOverwrite;
            m_strDescription = strDescription;
        }

        /// <summary>
        /// Expects a non-null string, since Trim is called on it. A last slash at index 0 or no
        /// slash at all gives "". Otherwise the text is cut before the slash, or just after it when
        /// bIncludeLastSlash is true.
        /// </summary>
        private string GetFolderPath(string strFilePath, bool bIncludeLastSlash)
        {
            if (strFilePath.Trim().Length == 0)
                return "";

            int iIndexLastSlash = strFilePath.LastIndexOf("/");

            if (iIndexLastSlash < 1)
                return "";

            // Convert.ToInt32 maps true to 1 and false to 0, which extends the substring by one
            // character to keep the slash.
            int iToInclude = Convert.ToInt32(bIncludeLastSlash);

            string strFolderPath = strFilePath.Substring(0, iIndexLastSlash + iToInclude);

            return strFolderPath;
        }

        /// <summary>
        /// Takes the last segment of HttpFolderPath: "a/dl/file.zip" gives folder "a/dl", then
        /// "dl". "a/file.zip" gives folder "a", which has no slash, so the result is "".
        /// </summary>
        private string GetWebFolderName()
        {
            string strHttpFolderPath = this.HttpFolderPath;

            if (strHttpFolderPath.Trim().Length == 0)
                return "";

            int iIndexLastSlash = strHttpFolderPath.LastIndexOf('/');

            // If less than zero, do nothing.
            if (iIndexLastSlash < 0)
                return "";

            // If is equal to the last indeex, do nothing.
            if (iIndexLastSlash >= strHttpFolderPath.Length - 1)
                return "";

            string strWebFolderName = strHttpFolderPath.Substring(iIndexLastSlash + 1);

            return strWebFolderName;
        }

        /// <summary>
        /// Unlike GetFileSizeInBytes, returns 0 without looking at the HTTP info when no local file
        /// exists.
        /// </summary>
        private long GetFileSizeInKB()
        {
            if (FileInfoAssociated == null)
            {
                return 0;
            }

            if (IsFileInfoValid)
                return (long)(FileInfoAssociated.Length / 1024.0);

            // Using the Http Info
            if (!ExistsAllHttpFileInfo)
                return 0;

            return m_HttpFileInfo.FileInfoWrapperAssociated.LengthInKB;
        }

        /// <summary>
        /// Prefers the local file's length; falls back to the HTTP info; returns 0 when neither is
        /// available.
        /// </summary>
        private long GetFileSizeInBytes()
        {
            if (IsFileInfoValid)
                return FileInfoAssociated.Length;

            // Using the Http Info
            if (!ExistsAllHttpFileInfo)
                return 0;

            return m_HttpFileInfo.FileInfoWrapperAssociated.LengthInBytes;
        }

        private DateTime GetLastWriteTimeUtc()
        {
            if (IsFileInfoValid)
                return FileInfoAssociated.LastWriteTimeUtc;

            // Using the Http Info
            if (!ExistsAllHttpFileInfo)
                return Convert.ToDateTime((string)null);

            return m_HttpFileInfo.FileInfoWrapperAssociated.LastWriteTimeUtc;
        }

        /// <summary>
        /// Returns Name, which is the bare file name when the instance was filled from settings.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Returns false and leaves fileRef untouched if any argument or required setting is null
        /// or the local file does not exist. On success it overwrites every field except Id and
        /// returns true.
        /// </summary>
        public static bool LoadFileRefSettingsToFileRef(FileRef fileRef, FileRefSettings fileRefSettings)
        {
            if (fileRef == null)
                return false;
            if (fileRefSettings == null)
                return false;
            if (fileRefSettings.FileTypeAssociated == null)
                return false;
            if (fileRefSettings.WebProductAssociated == null)
                return false;
            if (!System.IO.File.Exists(fileRefSettings.LocalFilePath))
                return false;

            System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileRefSettings.LocalFilePath);

            fileRef.FileTypeAssociated = fileRefSettings.FileTypeAssociated;
            fileRef.WebProductAssociated = fileRefSettings.WebProductAssociated;
            // Name is the file name part of the local path, for example "a.zip" from a full path
            // ending in "\a.zip", not a value from the settings.
            fileRef.Name = fileInfo.Name;
            fileRef.LocalPath = fileRefSettings.LocalFilePath;
            // The HTTP and FTP path helpers receive the bare file name plus the settings; the
            // internal-folder helpers receive only the settings.
            fileRef.HttpPath = FilesManager.Instance.GetGalvatecHttpPathFromLocalFile(fileInfo.Name, fileRefSettings);
            fileRef.HttpInternalFolderPath = FilesManager.Instance.GetGalvatecHttpInternalFolderPathFromLocalFile(fileRefSettings);
            fileRef.FTPPath = FilesManager.Instance.GetGalvatecFTPPathFromLocalFile(fileInfo.Name, fileRefSettings);
            fileRef.FTPInternalFolderPath = FilesManager.Instance.GetGalvatecFTPInternalFolderPathFromLocalFile(fileRefSettings);
            fileRef.AllowOverwrite = fileRefSettings.AllowOverwrite;
            fileRef.Description = fileRefSettings.Description;

            return true;
        }
    }
}
