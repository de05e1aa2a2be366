using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using zenraVio.DataBase;

namespace zenraVio.Applications
{
    /// <summary>
    /// A product as found on disk under the local update server. Each valid download-location
    /// subfolder of SourcePath holding a readable product version file becomes one LSPSubVersion.
    /// </summary>
    public class LocalServerProduct : Product
    {
        private string m_strSourcePath = "";
        public string LocalServerPath
        {
            get
            {
                // The local server root is taken as the parent of the product's source folder. An
                // empty string means the source folder does not exist.
                if (!Directory.Exists(m_strSourcePath))
                    return "";
                DirectoryInfo di = new DirectoryInfo(m_strSourcePath);
                return di.Parent.FullName;
            }
        }

        public string SourcePath
        {
            get
            {
                return m_strSourcePath;
            }
        }

        private Hashtable m_htLSPSubVersions = new Hashtable();

        public Hashtable LSPSubVersions
        {
            get
            {
                return m_htLSPSubVersions;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="iProductId">Product id.</param>
        /// <param name="strName">Name of the product..</param>
        /// <param name="strDisplayName">Display name of the product.</param>
        /// <param name="bRestricted">Determines whether the product is restricted or not.</param>
        /// <param name="strDescription">Description of the product.</param>
        /// <param name="bReleased">Determines whether the product is released or not yet.</param>
        /// <param name="strSourcePath">The path to the downloaded files in the local server.</param>
        public LocalServerProduct(int iProductId,
           string strName, string strDisplayName, bool bRestricted, string strDescription,
           bool bReleased, string strSourcePath) :
            base(iProductId, strName, strDisplayName, bRestricted,
            strDescription, bReleased, new Hashtable())
        {
            // The source path must be set before LoadLSPSubVersions, which reads it. Modules are
            // then taken only from the newest sub-version. If none was found, the empty table
            // passed to the base stays in place.
            m_strSourcePath = strSourcePath;
            LoadLSPSubVersions();
            LSPSubVersion lspsv = GetMajorLSPSubVersion();
            if (lspsv != null)
                SetModules = GetModules(lspsv);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="iProductId">Product id.</param>
        /// <param name="strName">Name of the product..</param>
        /// <param name="strDisplayName">Display name of the product.</param>
        /// <param name="bRestricted">Determines whether the product is restricted or not.</param>
        /// <param name="strDescription">Description of the product.</param>
        /// <param name="bReleased">Determines whether the product is released or not yet.</param>
        /// <param name="strSourcePath">The path to the downloaded files in the local server.</param>
        public LocalServerProduct(int iProductId,
           string strName, string strDisplayName, bool bRestricted, string strDescription,
           bool bReleased, string strSourcePath, Hashtable htModules) :
            base(iProductId, strName, strDisplayName, bRestricted,
            strDescription, bReleased, htModules)
        {
            // This overload keeps the modules it is given, and only loads the sub-versions from
            // disk.
            m_strSourcePath = strSourcePath;
            LoadLSPSubVersions();
        }

        private ProductVersion GetProductVersionFromFile(string strProVerFilePath)
        {
            ProductVersion pv = new ProductVersion();
            // A missing file gives a default ProductVersion. LoadLSPSubVersions reads that as
            // 0.0.0 and skips the folder.
            if (!File.Exists(strProVerFilePath))
                return pv;
            StreamReader sr = new StreamReader(strProVerFilePath);
            string strToConvert = sr.ReadToEnd();
            sr.Close();
            pv = ProductVersion.GetProdVerFromStringVer(strToConvert);
            return pv;
        }

        public void LoadLSPSubVersions()
        {
            if (!Directory.Exists(m_strSourcePath))
                return;
            DirectoryInfo diSource = new DirectoryInfo(m_strSourcePath);
            DirectoryInfo[] arrSubFolders = diSource.GetDirectories();
            if (arrSubFolders == null)
                return;
            string strProductVersionFile = "";
            foreach (DirectoryInfo sub in arrSubFolders)
            {
                if (!CDownloadLocation.ValidateDownLocName(sub.Name))
                    continue;
                strProductVersionFile = sub.FullName + "\\" + ProductManager.Instance.ProductVersionFileName;
                ProductVersion pv = GetProductVersionFromFile(strProductVersionFile);
                // A version of 0.0.0 marks a folder with no usable version file, so that folder is
                // not listed.
                if ((pv.Version == 0) && (pv.ServicePack == 0) && (pv.Build == 0))
                    continue;
                softVersionType svt = CDownloadLocationManager.Instance.GetSoftVersionTypeFromName(sub.Name);
                LSPSubVersion sv = new LSPSubVersion(pv, svt);
                // Keyed by download location name. If two folders produce the same name, the first
                // one enumerated is kept.
                if (!m_htLSPSubVersions.ContainsKey(sv.GetDownLocName(false)))
                {
                    m_htLSPSubVersions.Add(sv.GetDownLocName(false), sv);
                }
            }
        }

        public LSPSubVersion GetLSPSubVersion(string strDownLocName)
        {
            if (m_htLSPSubVersions == null)
                return null;
            if (!m_htLSPSubVersions.ContainsKey(strDownLocName))
                return null;
            if (!(m_htLSPSubVersions[strDownLocName] is LSPSubVersion))
                return null;
            return (LSPSubVersion)m_htLSPSubVersions[strDownLocName];
        }

        /// <summary>
        /// Returns null when no sub-versions are loaded. The comparison is strict, so among equal
        /// versions the first one enumerated is kept, in hashtable order.
        /// </summary>
        public LSPSubVersion GetMajorLSPSubVersion()
        {
            ProductVersion pv = new ProductVersion();
            LSPSubVersion major = null;
            foreach (LSPSubVersion lspsv in m_htLSPSubVersions.Values)
            {
                if (major == null)
                {
                    major = lspsv;
                    pv = major.VersionInfo;
                }
                else if (ProductVersion.IsProductVersion1MajorToVersion2(lspsv.VersionInfo, pv))
                {
                    major = lspsv;
                    pv = major.VersionInfo;
                }                
            }
            return major;
        }

        private Hashtable GetModules(LSPSubVersion lspsv)
        {
            Hashtable htModules = new Hashtable();
            if (lspsv == null)
                return htModules;
            string strFolderToGetModulesFrom = m_strSourcePath + "\\" + lspsv.GetDownLocName(false);
            if (!Directory.Exists(strFolderToGetModulesFrom))
                return htModules;
            // Only zip files directly in the sub-version folder are considered, not those in
            // nested folders.
            List<string> lstZipFileNames= Utilities.GetZipFileNames(new DirectoryInfo(strFolderToGetModulesFrom),SearchOption.TopDirectoryOnly);
            if (lstZipFileNames == null)
                lstZipFileNames = new List<string>();
            htModules = GALVATECUserFPLocal.Instance.GetModulesFromZipFileNames(lstZipFileNames);
            return htModules;
        }

        public string GetPathOfMajorSoftwareVersion(softVersionType versionType)
        {
            if (!Directory.Exists(m_strSourcePath))
                return "";
            DirectoryInfo di = new DirectoryInfo(m_strSourcePath);
            DirectoryInfo[] arrSubDirectories = di.GetDirectories();
            if (arrSubDirectories == null)
                return "";            
            DirectoryInfo diMajor = null;
            // The search starts from a default version and only strictly greater versions replace
            // it. A folder whose name parses to that default therefore never qualifies. Returns an
            // empty string when no folder has the requested type.
            ProductVersion pvMajor = new ProductVersion();
            foreach (DirectoryInfo subdi in arrSubDirectories)
            {
                if (!CDownloadLocation.ValidateDownLocName(subdi.Name))
                    continue;
                
                if (CDownloadLocationManager.Instance.GetSoftVersionTypeFromName(subdi.Name) != versionType)
                    continue;
                
                ProductVersion pv = CDownloadLocationManager.Instance.GetProductVersionFromDLName(subdi.Name);
                if (ProductVersion.IsProductVersion1MajorToVersion2(pv, pvMajor))
                {
                    diMajor = subdi;
                    pvMajor = pv;
                }
            }
            if (diMajor == null)
                return "";
            return diMajor.FullName;
        }

        private void AddLSPSubVersion(LSPSubVersion lspsv)
        {
            if (m_htLSPSubVersions == null)
                return;
            if (m_htLSPSubVersions.ContainsKey(lspsv.GetDownLocName(false)))
                return;
            m_htLSPSubVersions.Add(lspsv.GetDownLocName(false), lspsv);
        }

        /// <summary>
        /// Returns a hashtable with the download locations in the local server whose software
        /// should be getting the updates of the given CP version.
        /// </summary>
        /// <param name="lsp">The Local Server Product to get the folders from.</param>
        /// <param name="cpsv">The CP version to find the Software that should be getting the updates.</param>
        /// <param name="bReviewOnlyMajor">Determines whether just the software with major major version
        /// should be updatd or all software with majo version greater than or equal to the CP version.</param>
        /// <returns></returns>
        public static Hashtable GetLSDownLocsToUpdateCPSV(LocalServerProduct lsp, CPSubVersion cpsv, bool bReviewOnlyMajor)
        {
            Hashtable htLSPSubversions = lsp.LSPSubVersions;
            Hashtable htToReturn = new Hashtable();

            if (htLSPSubversions == null)
                return htToReturn;
            foreach (LSPSubVersion subVersion in htLSPSubversions.Values)
            {
                // When true, only builds strictly newer than the CP version are returned. When
                // false, equal builds are returned too. For a CP at 5.1.10, a local 5.1.10 is
                // included only when bReviewOnlyMajor is false.
                if (bReviewOnlyMajor)
                {
                    if (!ProductVersion.IsProductVersion1MajorToVersion2(subVersion.VersionInfo, cpsv.VersionInfo))
                        continue;
                }
                else
                {
                    if (!ProductVersion.IsProductVersion1MajorOrEqualToVersion2(subVersion.VersionInfo,cpsv.VersionInfo))
                        continue;
                }
                //Each folder is going to be a new download location
                string strLocation = lsp.SourcePath + "\\" + subVersion.GetDownLocName(false);
                DateTime dtLastDate = Convert.ToDateTime(null);
                if (Directory.Exists(strLocation))
                {
                    dtLastDate = Utilities.GetDateOfLastFileUpdatedInFolder(strLocation, true);
                }
                // For a FullVersion of "5.1.10" the text is "(build 5.1.10)".
                string strVersion = "(build " + subVersion.VersionInfo.FullVersion + ")";
                CDownloadLocation dl = new CDownloadLocation(strLocation, subVersion.GetDownLocName(false), strVersion,
                    subVersion.SoftVersionType, downloadSource.LocalServer, subVersion.VersionInfo,dtLastDate);                
                // Add throws if two download locations end up with the same Name.
                htToReturn.Add(dl.Name, dl);
            }
            return htToReturn;
        }

        public static Hashtable GetLSDownLocsToUpdateCPSV(LocalServerProduct lsp, CPSubVersion cpsv)
        {
            return GetLSDownLocsToUpdateCPSV(lsp, cpsv, false);
        }

        /// <summary>
        /// Gets all those Software in the Local Server that are newer than the pv received as parameter.
        /// This is to update all those versions of softwares with the latest version that has been updated
        /// in the CP.
        /// </summary>
        /// <param name="pv">This is the product version of the CP to compare the versions of the softwares in the
        /// Local Server to verify which ones are newer than the CP to update them with the latest CP version.</param>
        /// <returns></returns>
        public Hashtable GetNewerLSPSubVersions(ProductVersion pv)
        {
            // Returns null, not an empty table, when no sub-version table exists. Otherwise it
            // keeps builds strictly newer than pv, comparing Version, then ServicePack, then
            // Build. For pv 5.2.3: 6.0.0, 5.3.0 and 5.2.4 are kept, while 5.2.3 and 5.1.9 are not.
            if (m_htLSPSubVersions == null)
                return null;
            Hashtable htToReturn = new Hashtable();
            foreach (LSPSubVersion lspsv in m_htLSPSubVersions.Values)
            {
                if (lspsv.VersionInfo.Version >= pv.Version)
                {
                    //If the versions are the greater the equal
                    if (lspsv.VersionInfo.Version > pv.Version)
                    {
                        htToReturn.Add(lspsv.GetDownLocName(false), lspsv);
                    }
                    //If the versions are the same
                    else
                    {
                        //if the servicepack version is greater
                        if (lspsv.VersionInfo.ServicePack >= pv.ServicePack)
                        {
                            if (lspsv.VersionInfo.ServicePack > pv.ServicePack)
                            {
                                htToReturn.Add(lspsv.GetDownLocName(false), lspsv);
                            }
                            else
                            {
                                if ((lspsv.VersionInfo.Build > pv.Build) && (lspsv.VersionInfo.Build > pv.Build))
                                {
                                    htToReturn.Add(lspsv.GetDownLocName(false), lspsv);
                                }
                            }

                        }
                    }

                }
            }
            return htToReturn;
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
