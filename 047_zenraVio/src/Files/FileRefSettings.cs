/*
 * Holds the inputs used to build a FileRef: file type, web product, local file path, an overwrite
 * flag, a description and DowLocName. All values are fixed in the constructor and exposed
 * read-only. IsInfoCompleted checks only that the required values are present. ExistsLocalFilePath
 * checks the disk. FileRef.LoadFileRefSettingsToFileRef needs the type, product and an existing
 * local file, so a settings object can be complete and still fail to load.
 */
using zenraVio.Applications;
using System;

namespace zenraVio.Files
{
    /// <summary>
    /// Summary description for FileRefSettings.
    /// </summary>
    public class FileRefSettings
    {
        private FileType m_FileType = null;
        private WebProduct m_WebProduct = null;
        private string m_strDowLocName = "";
        private string m_strLocalFilePath = "";
        private bool m_bAllowOverwrite = false;
        private string m_strDescription = "";

        public FileType FileTypeAssociated
        {
            get { return m_FileType; }
        }

        public WebProduct WebProductAssociated
        {
            get { return m_WebProduct; }
        }

        public string DowLocName
        {
            get { return m_strDowLocName; }
        }

        public string LocalFilePath
        {
            get { return m_strLocalFilePath; }
        }

        public bool AllowOverwrite
        {
            get { return m_bAllowOverwrite; }
        }

        public string Description
        {
            get { return m_strDescription; }
        }

        public bool IsInfoCompleted
        {
            get
            {
                if (m_FileType == null)
                    return false;
                if (m_WebProduct == null)
                    return false;
                // The path must not be null, since Trim is called on it; a blank or
                // whitespace-only path counts as incomplete.
                if (m_strLocalFilePath.Trim().Length == 0)
                    return false;

                return true;
            }
        }

        public bool ExistsLocalFilePath
        {
            get
            {
                // File.Exists returns false rather than throwing for empty or invalid paths, and
                // also when the file cannot be accessed.
                bool bExist = System.IO.File.Exists(m_strLocalFilePath);

                return bExist;
            }
        }

        public FileRefSettings(FileType fileType, WebProduct wp, string strDowLocName, string strLocalFilePath,
            bool bAllowOverwrite, string strDescription)
        {
            m_FileType = fileType;
            m_WebProduct = wp;
            m_strDowLocName = strDowLocName;
            m_strLocalFilePath = strLocalFilePath;
            m_bAllowOverwrite = bAllowOverwrite;
            m_strDescription = strDescription;
        }
    }
}
