/*
 * Represents one download folder entry. It holds a directory path relative to an FTP root, a
 * version-style name, a display name, a release kind, a source, an optional product version and a
 * last-modified date. The constructors all chain into the four-argument one, and those taking a
 * version pass through ConfigureVersion, which may replace the version and display name from the
 * validation service. ToString builds the label shown to users from the display name, a
 * release-kind tag, a modified date fetched lazily from the web service and cached in
 * m_dtLastUpdating, and a current-version marker. Static helpers build and check names such as
 * "v2952.12", "vu2950.233", "vb12.3" or "vd2950".
 */
using System;

using System.Net;
using System.Xml.Serialization;
using System.Globalization;

using zenraVio;
using zenraVio.Applications;
using zenraVio.WebServices;
using zenraVio.Settings;

namespace zenraVio
{
    [Serializable()]
    public class CDownloadLocation
    {

        /// <summary>
        /// Path relative to the FTP download root; its first "/"-separated segment is read as the
        /// product folder.
        /// </summary>
        private string m_strDirectoryPath = "";
        private string m_strName = "";
        private string m_strDisplayName = "";
        private downloadSource m_eDownloadSource = downloadSource.Unknow;
        private softVersionType m_eSoftVersionType;
        private zenraVio.Applications.ProductVersion m_Version;
        /// <summary>
        /// Convert.ToDateTime with a null string gives DateTime.MinValue, which the class uses
        /// throughout as the "date not known yet" marker.
        /// </summary>
        private DateTime m_dtLastUpdating = Convert.ToDateTime(null);


        public string DirectoryPath
        {
            get { return m_strDirectoryPath; }
            set { m_strDirectoryPath = value; }
        }

        public string FTPDownloadRootFolder
        {
            get
            {
                // Wraps the configured internal FTP path in slashes, so a configured "pub" yields
                // "/pub/".
                return "/" + ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalFTPPath + "/";
            }
        }


        /// <summary>
        /// Returns the folder name to the current product
        /// </summary>
        public string ProductFolderName
        {
            get
            {
                string strProductFolderName = "";

                // For "prod/v2952.12" the index is 4 and the product folder is "prod"; a path with
                // no "/" yields an empty string, and a path starting with "/" also yields an empty
                // string.
                int iNextBarIndex = m_strDirectoryPath.IndexOf("/");
                if (iNextBarIndex < 0)
                    return strProductFolderName;

                try
                {
                    strProductFolderName = m_strDirectoryPath.Substring(0, iNextBarIndex);
                }
                catch (Exception e)
                {
                    strProductFolderName = "";
                }
                return strProductFolderName;

            }
        }

        /// <summary>
        /// Returns the full ftp path to the product folder
        /// </summary>
        public string ProductFTPRootFolderPath
        {
            get
            {
                // Joins the root folder and the product folder with a "/" between them and after
                // them, without checking whether either part already has one.
                return FTPDownloadRootFolder + "/" + ProductFolderName + "/";
            }
        }


        /// <summary>
        /// Returns the full ftp path to the folder
        /// </summary>
        public string FTPDirectoryPath
        {
            get
            {
                // Uses the manager's root folder, not this class's FTPDownloadRootFolder, and
                // appends the relative directory path directly with no separator added.
                return CDownloadLocationManager.Instance.FTPDownloadRootFolder + m_strDirectoryPath;
            }
        }


        public softVersionType SoftVersionType
        {
            get { return m_eSoftVersionType; }
            set { m_eSoftVersionType = value; }
        }

        public bool ContainsVersion
        {
            get
            {
                // A version number of zero or less counts as no version being present.
                if (FullVersion.Version > 0)
                    return true;
                else
                    return false;
            }
        }


        public zenraVio.Applications.ProductVersion FullVersion
        {
            get { return m_Version; }
            set { m_Version = value; }
        }

        public DateTime LastUpdatingDate
        {
            get { return m_dtLastUpdating; }
            set { m_dtLastUpdating = value; }
        }
        public string GalvatecDownloadFolder
        {
            get { return ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath; }
        }

        public string Name
        {
            get
            {
                return m_strName;
            }
            set
            {
                m_strName = value;
            }
        }

        public string DisplayName
        {
            get
            {
                return m_strDisplayName;
            }
            set
            {
                m_strDisplayName = value;
            }
        }


        public string CustomName
        {
            get
            {
                // Names shorter than two characters are returned unchanged, which also keeps the
                // index and Substring calls below in range.
                if (m_strName.Length < 2)
                    return m_strName;

                // Release names drop only the "v": "v2952.12" becomes "Version 2952.12 [Release]".
                // Other kinds drop the kind letter too: "vu2950.233" becomes "Version 2950.233
                // [Service Release]". Names not starting with lowercase "v" are returned as they
                // are.
                if (m_strName[0].ToString() == "v")
                {
                    if (SoftVersionType == softVersionType.Release)
                        return "Version " + m_strName.Substring(1) + GetCommentToVersion(m_eSoftVersionType);
                    else
                        return "Version " + m_strName.Substring(2) + GetCommentToVersion(m_eSoftVersionType);
                }
                else
                    return m_strName;
            }
        }

        public downloadSource DownloadSource
        {
            get { return m_eDownloadSource; }
            set { m_eDownloadSource = value; }
        }

        /// <summary>
        /// Set through SetAsCurrentVersion and read by ToString, which appends " [Current Version]"
        /// when it is true.
        /// </summary>
        public bool IsCurrentVersion { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public CDownloadLocation()
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CDownloadLocation(string strDirectoryPath, string strName, softVersionType eSoftVersionType, downloadSource eDownloadSource)
        {
            // Base of the constructor chain; the display name defaults to the raw name until an
            // overload or ConfigureVersion changes it.
            m_strDirectoryPath = strDirectoryPath;
            m_strName = strName;
            m_strDisplayName = m_strName;
            m_eSoftVersionType = eSoftVersionType;
            m_eDownloadSource = eDownloadSource;
        }


        public CDownloadLocation(string strDirectoryPath, string strName, string strDisplayName, softVersionType eSoftVersionType, downloadSource eDownloadSource)
            : this(strDirectoryPath, strName, eSoftVersionType, eDownloadSource)
        {
            // Runs after the chained constructor, so it overrides the default display name copied
            // from the name.
            m_strDisplayName = strDisplayName;
        }

        public CDownloadLocation(string strDirectoryPath, string strName, softVersionType eSoftVersionType, downloadSource eDownloadSource, DateTime dtLastUpdating)
            : this(strDirectoryPath, strName, eSoftVersionType, eDownloadSource)
        {
            // Supplying a date here means the lazy web lookup in
            // GetCommentToVersionWithLastUpdatingFromGalvatecWebSite is skipped, unless the date
            // is DateTime.MinValue.
            m_dtLastUpdating = dtLastUpdating;
        }

        public CDownloadLocation(string strDirectoryPath, string strName, string strDisplayName, softVersionType eSoftVersionType, downloadSource eDownloadSource, DateTime dtLastUpdating)
            : this(strDirectoryPath, strName, strDisplayName, eSoftVersionType, eDownloadSource)
        {
            m_dtLastUpdating = dtLastUpdating;
        }

        /// <summary>
        /// When the source is Galvatec and the internet is reachable, the passed version is
        /// replaced by the one the validation service reads from the download folder. The display
        /// name is then overwritten with "(build &lt;full version&gt;)". Otherwise the passed
        /// version is kept as given.
        /// </summary>
        private void ConfigureVersion(downloadSource eDownloadSource, zenraVio.Applications.ProductVersion version)
        {
            // The passed version is kept unless the branch below replaces it.
            m_Version = version;
            //Take dynamically the version because this info could be found on WebService
            if (eDownloadSource == downloadSource.hsbWebSite && CDownloadLocationManager.IsInternetAvailable)
            {
                // The version is read by the validation service from this entry's directory path
                // and the product's version file name. The display name then becomes "(build "
                // plus the fetched full version plus ")", discarding whatever was set before.
                m_Version = ValidationService.Instance.GetProductVersionFromDownLocation(m_strDirectoryPath, ProductManager.Instance.ProductVersionFileName);
                m_strDisplayName = "(build " + m_Version.FullVersion +")";
            }
        }

        public CDownloadLocation(string strDirectoryPath, string strName, softVersionType eSoftVersionType, downloadSource eDownloadSource, zenraVio.Applications.ProductVersion version)
            : this(strDirectoryPath, strName, eSoftVersionType, eDownloadSource)
        {
            // Runs after the chained constructor, so the display name equals the name unless the
            // hsbWebSite branch replaces it.
            ConfigureVersion(eDownloadSource, version);
        }

        /// <summary>
        /// The display name is assigned before ConfigureVersion, so for a Galvatec source with
        /// internet access it is replaced by the build label.
        /// </summary>
        public CDownloadLocation(string strDirectoryPath, string strName, string strDisplayName, softVersionType eSoftVersionType, downloadSource eDownloadSource, zenraVio.Applications.ProductVersion version)
            : this(strDirectoryPath, strName, eSoftVersionType, eDownloadSource)
        {
            m_strDisplayName = strDisplayName;
            ConfigureVersion(eDownloadSource, version);
        }

        public CDownloadLocation(string strDirectoryPath, string strName, softVersionType eSoftVersionType, downloadSource eDownloadSource, zenraVio.Applications.ProductVersion version, DateTime dtLastUpdating)
            : this(strDirectoryPath, strName, eSoftVersionType, eDownloadSource, version)
        {
            // ConfigureVersion does not touch the date, so assigning it after the chained call
            // keeps it.
            m_dtLastUpdating = dtLastUpdating;
        }

        public CDownloadLocation(string strDirectoryPath, string strName, string strDisplayName, softVersionType eSoftVersionType, downloadSource eDownloadSource, zenraVio.Applications.ProductVersion version, DateTime dtLastUpdating)
            : this(strDirectoryPath, strName, strDisplayName, eSoftVersionType, eDownloadSource, version)
        {
            // Same pattern as the overload above, with an explicit display name that
            // ConfigureVersion may still replace.
            m_dtLastUpdating = dtLastUpdating;
        }

        public string GetDownloadSource()
        {
            // Gives the enum member name as text, for example "hsbWebSite".
            return m_eDownloadSource.ToString();
        }

        /// <summary>
        /// Return the display name that should be shown to the end user.
        /// For example, the SoftVersionType.UntestedServiceRelease value is 'Service Release'
        /// </summary>
        /// <param name="svt"></param>
        /// <returns></returns>
        public static string GetDispayNameBySoftVersionType(softVersionType svt)
        {
            // Release, Beta, Development and Unknow map to their own enum names; only
            // UntestedServiceRelease is reworded, and any other value gives an empty string.
            if (svt == softVersionType.Release)
                return softVersionType.Release.ToString();
            else if (svt == softVersionType.UntestedServiceRelease)
                return "Service Release";
            else if (svt == softVersionType.Beta)
                return softVersionType.Beta.ToString();
            else if (svt == softVersionType.Development)
                return softVersionType.Development.ToString();
            else if (svt == softVersionType.Unknow)
                return softVersionType.Unknow.ToString();
            else
                return "";
        }

        public string GetCommentToVersionWithLastUpdatingFromGalvatecWebSite(softVersionType svt)
        {

            // Receives error text from the web service through its ref parameter.
            string error = "";
            try
            {
                // The date is fetched lazily, only while it still holds the MinValue marker and a
                // web service instance exists. A fetched value is cached in the field, so later
                // calls, including every ToString, skip the request. A service result of MinValue
                // leaves the marker in place and triggers another request next time.
                if (m_dtLastUpdating == Convert.ToDateTime(null) && ValidationService.Instance.WebService != null)
                    m_dtLastUpdating = ValidationService.Instance.WebService.GetLastUpdatingDateToFolder(ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath, this.DirectoryPath, ref error);
            }
            catch (WebException wcErr)
            {
                // A WebException restores the marker so the next call retries. Other exceptions
                // propagate to the caller; ToString catches them.
                m_dtLastUpdating = Convert.ToDateTime(null);
            }

            // Release gives " modified <date>" or nothing. UntestedServiceRelease, Beta and
            // Development give " [Kind]" plus " - modified <date>" when a date is known. For
            // example, Beta with a date gives " [Beta] - modified " plus the date in the current
            // culture's format. Unknow and any other kind give an empty string even when a date is
            // known.
            if (svt == softVersionType.Release)
            {
                if (m_dtLastUpdating != Convert.ToDateTime(null))
                    return " modified " + m_dtLastUpdating.ToString();
                else
                    return "";
            }
            else if (svt == softVersionType.UntestedServiceRelease)
            {
                if (m_dtLastUpdating != Convert.ToDateTime(null))
                    return " [" + GetDispayNameBySoftVersionType(svt) + "]" + " - modified " + m_dtLastUpdating.ToString();
                else
                    return " [" + GetDispayNameBySoftVersionType(svt) + "]";
            }
            else if (svt == softVersionType.Beta)
            {
                if (m_dtLastUpdating != Convert.ToDateTime(null))
                    return " [" + GetDispayNameBySoftVersionType(svt) + "]" + " - modified " + m_dtLastUpdating.ToString();
                else
                    return " [" + GetDispayNameBySoftVersionType(svt) + "]";
            }
            else if (svt == softVersionType.Development)
            {
                if (m_dtLastUpdating != Convert.ToDateTime(null))
                    return " [" + GetDispayNameBySoftVersionType(svt) + "]" + " - modified " + m_dtLastUpdating.ToString();
                else
                    return " [" + GetDispayNameBySoftVersionType(svt) + "]";
            }
            else
                return "";
        }


        private static string GetCommentToVersion(softVersionType svt)
        {
            // Always adds the bracketed kind, so Beta gives " [Beta]" and an unlisted kind gives "
            // []".
            return " [" + GetDispayNameBySoftVersionType(svt) + "]";
        }


        public override string ToString()
        {
            try
            {
                // For example "(build X) [Beta] - modified <date> [Current Version]". Building the
                // label can trigger the lazy web lookup of the date.
                return m_strDisplayName + GetCommentToVersionWithLastUpdatingFromGalvatecWebSite(m_eSoftVersionType)
                    + (this.IsCurrentVersion ? " [Current Version]" : "");
            }
            catch (Exception e)
            {
                // Any failure while building the label, including from the date lookup, makes the
                // label an empty string.
                string error = e.Message;
                return "";
            }
        }

        /// <summary>
        /// This method compares the verison with the info in the passed Version struct
        /// </summary>
        /// <param name="verInfo"></param>
        /// <returns></returns>
        public bool CompareVersion(zenraVio.Applications.ProductVersion verInfo)
        {
            // Only Version and ServicePack are compared; other fields of the product version play
            // no part.
            if (m_Version.Version == verInfo.Version && m_Version.ServicePack == verInfo.ServicePack)
                return true;
            else
                return false;
        }

        public bool IsUpgradableVersion(zenraVio.Applications.ProductVersion verInfo)
        {
            // True when the main version matches and this location's service pack is at least the
            // given one. For example, a location with service pack 3 against service pack 2 gives
            // true, and a different Version gives false whatever the service packs are.
            if (m_Version.Version == verInfo.Version && m_Version.ServicePack >= verInfo.ServicePack)
                return true;
            else
                return false;
        }


        /// <summary>
        /// Return the Cdownloadlocation name from the number.
        /// Example: GetCDownLocNameFromVerNumber("2950.233", UntestedServiceRelease, false)
        /// <para>return vu2950.233</para>
        /// <para>GetCDownLocNameFromVerNumber("2952.12", Release, false)</para>
        /// <para>return v2952.12</para> 
        /// </summary>
        /// <returns></returns>
        public static string GetCDownLocNameFromVerNumber(string strVerNumber, softVersionType eSoftVersionType, bool bIncludeComment)
        {
            // Each kind adds its letter after "v". Development keeps only the part before the
            // first dot, so "2950.233" becomes "vd2950". Unknow or any unlisted kind leaves just
            // "v", without the version number.
            string strCDownLocName = "v";
            if (eSoftVersionType == softVersionType.UntestedServiceRelease)
            {
                strCDownLocName += "u";
                strCDownLocName += strVerNumber;
            }
            else if (eSoftVersionType == softVersionType.Beta)
            {
                strCDownLocName += "b";
                strCDownLocName += strVerNumber;
            }
            else if (eSoftVersionType == softVersionType.Development)
            {
                strCDownLocName += "d";
                int iNextSepIndex = strVerNumber.IndexOf(".");
                if (iNextSepIndex < 0)
                {
                    strCDownLocName += strVerNumber;
                }
                else
                {
                    strCDownLocName += strVerNumber.Substring(0, iNextSepIndex);
                }
            }
            else if (eSoftVersionType == softVersionType.Release)
            {
                strCDownLocName += strVerNumber;
            }

            if (bIncludeComment)
                return strCDownLocName + GetCommentToVersion(eSoftVersionType);
            else
                return strCDownLocName;
        }

        public static string GetCDownLocNameFromVerNumber(string strVerNumber, softVersionType eSoftVersionType)
        {
            // Always appends the kind tag, for example "v2952.12 [Release]".
            return GetCDownLocNameFromVerNumber(strVerNumber, eSoftVersionType, true);
        }

        /// <summary>
        /// Validate if string is a valide download name
        /// </summary>
        /// <param name="strCDownLocName"></param>
        /// <returns></returns>
        public static bool ValidateDownLocName(string strCDownLocName)
        {
            // A valid name needs at least a "v", a kind letter or digit, and one more character.
            if (string.IsNullOrEmpty(strCDownLocName) || strCDownLocName.Length < 3)
                return false;

            string strSoftVersionType = strCDownLocName.Substring(0, 2);

            // The leading "v" is matched case-insensitively with invariant culture, as is the kind
            // letter below.
            if (strSoftVersionType[0].ToString().ToLower(CultureInfo.InvariantCulture) != "v")
                return false;

            string strSecondCharType = strSoftVersionType[1].ToString().ToLower(CultureInfo.InvariantCulture);
            if (strSecondCharType == "u" || strSecondCharType == "b" || strSecondCharType == "d")
            {
                // Everything after the two-character prefix is split on dots; for "vu2950.233" the
                // parts are "2950" and "233".
                string[] arNameParts = strCDownLocName.Substring(2).Split('.');
                try
                {
                    // The first part must parse as Int32; an empty, non-numeric or overflowing
                    // part throws and gives false. Development names must have exactly one part,
                    // so "vd2950" is valid and "vd2950.1" is not. Service release and beta names
                    // must have exactly two parts.
                    Convert.ToInt32(arNameParts[0]);

                    if (strSecondCharType == "d" && arNameParts.Length == 1)
                        return true;
                    else if (strSecondCharType == "d" && arNameParts.Length > 1)
                        return false;
                    else if (strSecondCharType == "u" && arNameParts.Length != 2)
                        return false;
                    else if (strSecondCharType == "b" && arNameParts.Length != 2)
                        return false;
                }
                catch (Exception e)
                {
                    return false;
                }

                try
                {
                    // Reached only for "u" and "b" names with two parts. The second part must also
                    // parse, so "vb12.3" is valid and "vb12.x" is not.
                    Convert.ToInt32(arNameParts[1]);
                    return true;
                }
                catch (Exception e)
                {
                    return false;
                }
            }
            else
            {

                // Any other second character, including the digit of a release name, means
                // everything after the "v" must be exactly two dot-separated integers. For example
                // "v2952.12" is valid, while "vx1.2" fails on "x1".
                string[] arNameParts = strCDownLocName.Substring(1).Split('.');
                if (arNameParts.Length != 2)
                    return false;


                try
                {
                    Convert.ToInt32(arNameParts[0]);
                }
                catch (Exception e)
                {
                    return false;
                }

                try
                {
                    Convert.ToInt32(arNameParts[1]);
                    return true;
                }
                catch (Exception e)
                {
                    return false;
                }
            }


        }

        #region Methods of Package Class

        public void SetDirectoryPath(string strDirectoryPath)
        {
            // Same effect as the DirectoryPath setter; it changes the path that ProductFolderName
            // and FTPDirectoryPath derive from.
            m_strDirectoryPath = strDirectoryPath;

        }
        public void SetAsCurrentVersion()
        {
            // Only sets the flag to true; only the property setter can clear it.
            IsCurrentVersion = true;
        }

        #endregion
    }
}
