using zenraVio;
using zenraVio.Hardware;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace valriTix
{
    /// <summary>
    /// Represents an update file.
    /// </summary>
    public class UpdateFile
    {
        #region Fields

        /// <summary>
        /// The name of the update file.
        /// </summary>
        private string m_strName = "";

        /// <summary>
        /// The HTTP path of the update file.
        /// </summary>
        private string m_strHTTPPath = "";
        /// <summary>
        /// The list of supported OS platforms for this update file.
        /// </summary>
        private List<OSPlatform> m_lstOSPlatforms = new List<OSPlatform>();
        /// <summary>
        /// The file information of the update file.
        /// </summary>
        private FileInfo m_fi;
        /// <summary>
        /// The display name of the update file in MSI format.
        /// </summary>
        private string m_strMsiDisplayName = "";
        /// <summary>
        /// The display version of the update file in MSI format.
        /// </summary>
        private string m_strMsiDisplayVersion = "";
        /// <summary>
        /// The list of supported versions for this update file.
        /// </summary>
        private List<string> m_lstSupportedVersions = new List<string>();
        /// <summary>
        /// The arguments to be used when installing the update file.
        /// </summary>
        private string m_strArgumentsToInstall = "";
        /// <summary>
        /// The associated web page object.
        /// </summary>
        private WebPage m_WebPage;
        #endregion //Fields

        #region Properties
        /// <summary>
        /// Gets the name of the update file.
        /// </summary>
        public string Name
        {
            get
            {
                return m_strName;
            }
        }

        /// <summary>
        /// Gets the HTTP path of the update file.
        /// </summary>
        public string HTTPPath
        {
            get
            {
                return m_strHTTPPath;
            }
        }

        /// <summary>
        /// Gets the list of supported OS platforms for this update file.
        /// </summary>
        public List<OSPlatform> OperatingSystemPlatforms
        {
            get
            { 
                // The same list instance is returned, so changes made by callers alter this file's
                // platform checks. It is null when the constructor received null.
                return m_lstOSPlatforms;
            }
        }

        /// <summary>
        /// Gets or sets the file information of the update file.
        /// </summary>
        public FileInfo File
        {
            get
            {
                return m_fi;
            }
            set
            {
                // This is null until set by a caller; the constructor never assigns it.
                m_fi = value;
            }
        }

        /// <summary>
        /// Gets the display name of the update file in MSI format.
        /// </summary>
        public string MsiDisplayName
        {
            get
            { 
                return m_strMsiDisplayName;
            }
        }
        
        /// <summary>
        /// Gets the display version of the update file in MSI format.
        /// </summary>
        public string MsiDisplayVersion
        {
            get
            {
                return m_strMsiDisplayVersion;
            }
        }

        /// <summary>
        /// Gets the list of supported versions for this update file.
        /// </summary>
        public List<string> SupportedVersions
        {
            get
            { 
                // This is never null, because the constructor replaces a null argument with an
                // empty list.
                return m_lstSupportedVersions;
            }
        }
        
        /// <summary>
        /// Gets the UpdateFileType associated with this update file.
        /// </summary>
        public UpdateFileType UpdateFileTypeAssociated
        {
            get
            { 
                return GetUpdateFileType();
            }
        }
        /// <summary>
        /// Gets a value indicating whether the update file supports the Win32 platform.
        /// </summary>
        public bool SupportWin32Platform
        {
            get
            {
                return OSPlatformListContainsOSPlatform(OSPlatform.Win32);
            }
        }
        /// <summary>
        /// Gets a value indicating whether the update file supports the x64 platform.
        /// </summary>
        public bool SupportX64Platform
        {
            get
            {
                return OSPlatformListContainsOSPlatform(OSPlatform.x64);
            }
        }
        /// <summary>
        /// Gets a value indicating whether the update file supports both Win32 and x64 platforms.
        /// </summary>
        public bool SupportWin32AndX64Platforms
        {
            get
            { 
                // Both platforms must be listed. An empty or null list gives false.
                if (!SupportWin32Platform)
                    return false;
                if (!SupportX64Platform)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Gets a value indicating whether the update file supports only the Win32 platform.
        /// </summary>
        public bool SupportOnlyWin32Platform
        {
            get
            { 
                // This is true only when Win32 is listed and x64 is not. For example, {Win32, x64}
                // gives false and {Win32} gives true.
                if (SupportX64Platform)
                    return false;
                if (SupportWin32Platform)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Gets a value indicating whether the update file supports only the x64 platform.
        /// </summary>
        public bool SupportOnlyX64Platform
        {
            get
            { 
                // This is true only when x64 is listed and Win32 is not. An empty list gives
                // false.
                if (SupportWin32Platform)
                    return false;
                if (SupportX64Platform)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the update file supports any valid OS platform. 
        /// (If the OSPlatformList has values null or none will return false)
        /// </summary>
        public bool SupportAnyValidOSPlatform
        {
            get
            {
                return OSPlatformListContainsAnyValidOSPlatform();
            }
        }

        /// <summary>
        /// Accessor ArgumentsToInstall.
        /// </summary>
        public string ArgumentsToInstall
        {
            get
            {
                return m_strArgumentsToInstall;
            }
            set
            {
                m_strArgumentsToInstall = value;
            }
        }

        /// <summary>
        /// Gets the web page associated with the update file.
        /// </summary>
        public WebPage WebPageAssociated
        {
            get
            {
                // A single WebPage is created on first read and reused. Every read reassigns its
                // Uri from the HTTP path.
                if (m_WebPage == null)
                    m_WebPage = new WebPage(m_strHTTPPath);
                else
                    m_WebPage.Uri = m_strHTTPPath;
                return m_WebPage;
            }
        }

        #endregion //Properties

        #region Constructor
        /// <summary>
        /// Default Constructor.
        /// Create a new instance of the update file with the specified parameters.
        /// </summary>
        /// <param name="strName">The name of the update file.</param>
        /// <param name="strHTTPPath">The HTTP path of the update file.</param>
        /// <param name="lstOSPlatforms">The list of supported OS platforms.</param>
        /// <param name="strMsiDisplayName">The display name of the update file in MSI format.</param>
        /// <param name="strMsiDisplayVersion">The display version of the update file in MSI format.</param>
        /// <param name="lstSupportedVersions">The list of supported versions.</param>
        /// <param name="strArgumentsToInstall">The arguments to be used when installing the update file.</param>
        public UpdateFile(string strName, string strHTTPPath, List<OSPlatform> lstOSPlatforms,
             string strMsiDisplayName, string strMsiDisplayVersion, List<string> lstSupportedVersions, string strArgumentsToInstall)
        {
            m_strName = strName;
            m_strHTTPPath = strHTTPPath;
            // This list is stored as given and may be null. The platform helpers treat null as "no
            // platforms".
            m_lstOSPlatforms = lstOSPlatforms;
            m_strMsiDisplayName = strMsiDisplayName;
            m_strMsiDisplayVersion = strMsiDisplayVersion;
            if (lstSupportedVersions != null)
                m_lstSupportedVersions = lstSupportedVersions;
            else
                m_lstSupportedVersions = new List<string>();
            m_strArgumentsToInstall = strArgumentsToInstall;
        }
        #endregion //Constructor

        #region Helper methods

        /// <summary>
        /// Determines the type of the update file based on its name and other properties.
        /// </summary>
        /// <returns>An <see cref="UpdateFileType"/> enum value representing the type of the update file.</returns>
        private UpdateFileType GetUpdateFileType()
        {
            UpdateFileType UpdateFileTypeAssociated = UpdateFileType.Unknown;
            // Extensions are compared in upper case with the invariant culture, so "setup.msi" and
            // "SETUP.MSI" match alike.
            if (m_strName.ToUpper(CultureInfo.InvariantCulture).EndsWith(".MSI"))
                UpdateFileTypeAssociated = UpdateFileType.Msi;
            else
                if (m_strName.ToUpper(CultureInfo.InvariantCulture).EndsWith(".EXE"))
                {
                    // An .exe with a non-blank MSI display name is treated as Msi, not Exe. A name
                    // of only spaces counts as blank.
                    if (m_strMsiDisplayName.Trim().Length > 0)
                        UpdateFileTypeAssociated = UpdateFileType.Msi;
                    else
                        UpdateFileTypeAssociated = UpdateFileType.Exe;
                }
                else
                    if (m_strName.ToUpper(CultureInfo.InvariantCulture).EndsWith(".ZIP"))
                        UpdateFileTypeAssociated = UpdateFileType.Zip;
                    else
                        UpdateFileTypeAssociated = UpdateFileType.Unknown;
            return UpdateFileTypeAssociated;
        }
        #endregion //Helper methods
        
        #region Helper Methods
        /// <summary>
        /// Determines whether the OS platform list contains any valid OS platform.
        /// </summary>
        /// <returns><c>true</c> if the OS platform list contains any valid OS platform, <c>false</c> otherwise.</returns>
        private bool OSPlatformListContainsAnyValidOSPlatform()
        {
            // A list holding only None entries gives false, while a single entry other than None
            // gives true.
            if ((m_lstOSPlatforms == null) || (m_lstOSPlatforms.Count == 0))
                return false;
            foreach (OSPlatform osValue in m_lstOSPlatforms)
            {
                if (osValue != OSPlatform.Unknown)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Determines whether the OS platform list contains the specified OS platform.
        /// </summary>
        /// <param name="osPlatformToReview">The OS platform to review.</param>
        /// <returns><c>true</c> if the OS platform list contains the specified OS platform, <c>false</c> otherwise.</returns>
        private bool OSPlatformListContainsOSPlatform(OSPlatform osPlatformToReview)
        {
            if (m_lstOSPlatforms==null)
                return false;
            if (m_lstOSPlatforms.Count == 0)
                return false;
            foreach (OSPlatform osValue in m_lstOSPlatforms)
            {
                // Platforms are matched by enum name text, so a value matches when its name equals
                // the one asked for.
                if (osValue.ToString()==osPlatformToReview.ToString())
                    return true;
            }
            return false;
        }
        #endregion //Helper Methods
    }
}
