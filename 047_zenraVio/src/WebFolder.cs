/*
 * Describes a remote folder by its FTP and HTTP paths plus a folder name and a display name, and
 * derives display and relative paths from them. FTPDisplayPath is built from display names and
 * recurses through WebFolderOwner for nested folders, while the non-display variants work on the
 * stored FTPPath. The relative paths drop everything up to the first "/InternalFTPPath/" segment
 * from ConnectionSettingsManager. The root, parent and without-root properties then split that
 * relative path on "/". XmlInclude lets XmlSerializer accept galvatecWebFolder instances where a
 * WebFolder is expected.
 */
using System;
using zenraVio.Settings;

namespace zenraVio
{
    [Serializable()]
    [System.Xml.Serialization.XmlInclude(typeof(galvatecWebFolder))]
    public class WebFolder
    {
        /// <summary>
        /// When set, FTPDisplayPath is built from the owner's display path instead of from FTPPath.
        /// </summary>
        private WebFolder m_wfOwner = null;
        public WebFolder WebFolderOwner
        {
            get { return m_wfOwner; }
            set { m_wfOwner = value; }
        }

        private string m_strFTPPath = "";
        public string FTPPath
        {
            get { return m_strFTPPath; }
            set { m_strFTPPath = value; }
        }

        public string FTPDisplayPath
        {
            get
            {
                if (m_wfOwner != null)
                    return m_wfOwner.FTPDisplayPath + m_strFolderDisplayName + "/";

                string strRetVal = m_strFTPPath;
                if (strRetVal.EndsWith("/"))
                    strRetVal = strRetVal.Substring(0, strRetVal.Length - 1);
                int nPos = strRetVal.LastIndexOf("/");
                if (nPos < 0)
                    return m_strFTPPath;
                strRetVal = strRetVal.Substring(0, nPos + 1);
                return strRetVal + m_strFolderDisplayName + "/";
            }
        }

        private string m_strHTTPPath = "";
        public string HTTPPath
        {
            get { return m_strHTTPPath; }
            set { m_strHTTPPath = value; }
        }

        private string m_strFolderName = "";
        public string FolderName
        {
            get { return m_strFolderName; }
            set { m_strFolderName = value; }
        }

        private string m_strFolderDisplayName = "";
        public string FolderDisplayName
        {
            get { return m_strFolderDisplayName; }
            set { m_strFolderDisplayName = value; }
        }

        public string FolderDisplayPathWithoutProtocolAndDomain
        {
            get
            {
                string strFtpPath = FTPDisplayPath;

                string strPattern = "/" + ConnectionSettingsManager.Instance.GarvinixConnectionSettings.InternalFTPPath + "/";
                int nPos = strFtpPath.IndexOf(strPattern);
                if (nPos < 0)
                    return "";

                if (strFtpPath.Length <= (nPos + strPattern.Length))
                    return "";

                strFtpPath = strFtpPath.Substring(nPos + strPattern.Length);

                if (strFtpPath.EndsWith("/"))
                    strFtpPath = strFtpPath.Substring(0, strFtpPath.Length - 1);

                return strFtpPath;
            }
        }

        public string FolderPathWithoutProtocolAndDomain
        {
            get
            {
                // Makes the same cut as the display variant but on the stored FTPPath, so folder
                // names appear instead of display names.
                string strFtpPath = m_strFTPPath;

                string strPattern = "/" + ConnectionSettingsManager.Instance.GarvinixConnectionSettings.InternalFTPPath + "/";
                int nPos = strFtpPath.IndexOf(strPattern);
                if (nPos < 0)
                    return "";

                if (strFtpPath.Length <= (nPos + strPattern.Length))
                    return "";

                strFtpPath = strFtpPath.Substring(nPos + strPattern.Length);

                if (strFtpPath.EndsWith("/"))
                    strFtpPath = strFtpPath.Substring(0, strFtpPath.Length - 1);

                return strFtpPath;
            }
        }

        public string ParentDisplayFolderPathWithoutProtocolAndDomain
        {
            get
            {
                // Drops the last segment: x/Y/z gives x/Y, and a single segment such as x gives an
                // empty string.
                string strFolderPath = FolderDisplayPathWithoutProtocolAndDomain;
                if (strFolderPath.EndsWith("/"))
                    strFolderPath = strFolderPath.Substring(0, strFolderPath.Length - 1);

                int nPos = strFolderPath.LastIndexOf("/");
                if (nPos < 0)
                    return "";

                if (strFolderPath.EndsWith("/"))
                    return "";

                strFolderPath = strFolderPath.Substring(0, nPos);

                return strFolderPath;
            }
        }

        public string ParentFolderPathWithoutProtocolAndDomain
        {
            get
            {
                string strFolderPath = FolderPathWithoutProtocolAndDomain;
                if (strFolderPath.EndsWith("/"))
                    strFolderPath = strFolderPath.Substring(0, strFolderPath.Length - 1);

                int nPos = strFolderPath.LastIndexOf("/");
                if (nPos < 0)
                    return "";

                if (strFolderPath.EndsWith("/"))
                    return "";

                strFolderPath = strFolderPath.Substring(0, nPos);

                return strFolderPath;
            }
        }

        public string RootDisplayFolderPathWithoutProtocolAndDomain
        {
            get
            {
                // Returns the first segment: x/Y/z gives x, and a path without slashes is returned
                // whole.
                string strFolderDisplayPath = FolderDisplayPathWithoutProtocolAndDomain;
                int nPos = strFolderDisplayPath.IndexOf("/");
                if (nPos < 0)
                    return strFolderDisplayPath;

                strFolderDisplayPath = strFolderDisplayPath.Substring(0, nPos);
                return strFolderDisplayPath;
            }
        }

        public string RootFolderPathWithoutProtocolAndDomain
        {
            get
            {
                string strFolderPath = FolderPathWithoutProtocolAndDomain;
                int nPos = strFolderPath.IndexOf("/");
                if (nPos < 0)
                    return strFolderPath;

                strFolderPath = strFolderPath.Substring(0, nPos);
                return strFolderPath;
            }
        }

        public string FolderDisplayPathWithoutProtocol_DomainAndRootFolder
        {
            get
            {
                // Strips the root segment and its slash: x/Y/z gives Y/z, while x alone gives an
                // empty string because its length does not exceed the root length plus one.
                string strFolderPath = FolderDisplayPathWithoutProtocolAndDomain;
                string strRootFolder = RootDisplayFolderPathWithoutProtocolAndDomain;
                if (strFolderPath.Length <= (strRootFolder.Length + 1))
                    return "";

                strFolderPath = strFolderPath.Substring(strRootFolder.Length + 1);

                return strFolderPath;
            }
        }

        public string FolderPathWithoutProtocol_DomainAndRootFolder
        {
            get
            {
                string strFolderPath = FolderPathWithoutProtocolAndDomain;
                string strRootFolder = RootFolderPathWithoutProtocolAndDomain;
                if (strFolderPath.Length <= (strRootFolder.Length + 1))
                    return "";

                strFolderPath = strFolderPath.Substring(strRootFolder.Length + 1);

                return strFolderPath;
            }
        }

        public WebFolder()
            : base()
        {
        }

        /// <summary>
        /// The display name starts equal to the folder name, and no owner is set.
        /// </summary>
        public WebFolder(string strFTPPath, string strHTTPPath, string strFolderName)
            : this()
        {
            m_strFTPPath = strFTPPath;
            m_strHTTPPath = strHTTPPath;
            m_strFolderName = strFolderName;
            m_strFolderDisplayName = strFolderName;
        }

        /// <summary>
        /// After the three-argument constructor runs, this sets the owner and replaces the display
        /// name.
        /// </summary>
        public WebFolder(WebFolder wfOwner, string strFTPPath, string strHTTPPath, string strFolderName, string strFolderDisplayName)
            : this(strFTPPath, strHTTPPath, strFolderName)
        {
            m_wfOwner = wfOwner;
            m_strFolderDisplayName = strFolderDisplayName;
        }

        /// <summary>
        /// Returns FolderName, not the display name.
        /// </summary>
        public override string ToString()
        {
            return FolderName;
        }
    }
}
