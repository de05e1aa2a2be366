/*
 * Loads identity data for one MSI package path. At construction it checks the file, reads the
 * upgrade code and product version through MSIManager.Instance, and builds an MSILocalInfo from
 * the upgrade code. Loading stops at the first step that fails and leaves the later fields at
 * their defaults, so callers test ExistsMSIFileInfo, ExistsMSILocalInfo or the properties for null
 * before using them. IsMSIFileVersionMajorToLocalVersionInstalled then compares the package
 * version with the version held by that MSILocalInfo.
 */
using System;
using zenraVio.Applications;
using System.IO;
using System.Dynamic;

namespace zenraVio.MSI
{
    public class MSIInfo
	{
        public FileInfo FileInfoAssociated
        {
            get { return m_fiMsi; }            
        }

        public string UpgradeCode
        {
            get { return this.m_strUpgradeCode; }
        }

        
        public ProductVersion ProductVersionAssociated
        {
            get { return m_ProductVersion; }
        }

        public MSILocalInfo MSILocalInfoAssociated
        {
            get { return m_MSILocalInfo; }
        }

        /// <summary>
        /// True only when the path named an existing file at load time. FileInfo.Exists reports the
        /// state cached when it was first read, unless Refresh is called.
        /// </summary>
        public bool ExistsMSIFileInfo
        {
            get
            {
                if (m_fiMsi == null)
                {
                    return false;
                }

                if (!m_fiMsi.Exists)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// False when loading stopped early: the file was missing, no upgrade code was read, or no
        /// product version was read.
        /// </summary>
        public bool ExistsMSILocalInfo
        {
            get
            {
                if (m_MSILocalInfo == null)
                {
                    return false;
                }

                return true;
            }

        }

        string m_strMsiFilePath = "";
        FileInfo m_fiMsi;
        string m_strUpgradeCode = "";
        ProductVersion m_ProductVersion;
        MSILocalInfo m_MSILocalInfo;

        /// <summary>
        /// Loading runs here, but its message and result are discarded. A failure shows only
        /// through the Exists* properties and the null fields.
        /// </summary>
        public MSIInfo(string strMsiFilePath)
        {
            m_strMsiFilePath = strMsiFilePath;

            string strReturnMsg = "";

            LoadInformation(ref strReturnMsg);
        }

        /// <summary>
        /// Each step depends on the one before it. The FileInfo path feeds both MSIManager reads,
        /// and the upgrade code feeds MSILocalInfo. A blank upgrade code stops loading with
        /// m_ProductVersion and m_MSILocalInfo left null.
        /// </summary>
        private bool LoadInformation(ref string strReturnMsg)
        {
            strReturnMsg = "";
            
            if (!File.Exists(m_strMsiFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' MSI File does not exist.|"), m_strMsiFilePath);
                return false;
            }

            m_fiMsi = new FileInfo(m_strMsiFilePath);

            strReturnMsg = "";
            m_strUpgradeCode = MSIManager.Instance.GetUpgradeCodeFromMsiFile(m_fiMsi.FullName, ref strReturnMsg);
            if (m_strUpgradeCode.Trim().Length == 00)
            {
                return false;
            }

            strReturnMsg = "";
            // The call fills in the architecture value, but it is not kept.
            int iMSIFileMachineArchitecure = 0;
            m_ProductVersion = MSIManager.Instance.GetProductVersionFromMsiFile(m_fiMsi.FullName, ref iMSIFileMachineArchitecure, ref strReturnMsg);
            if (m_ProductVersion == null)
            {
                return false;
            }

            strReturnMsg = "";            
            m_MSILocalInfo = new MSILocalInfo(m_strUpgradeCode);

            return true;
        }


        /// <summary>
        /// Returns null when the file or its version is unavailable, true when the package is newer
        /// than the local install, and false otherwise. Fields are compared in the order Version,
        /// ServicePack, Build, and the first difference decides. With equal Version, a package
        /// ServicePack of 2 against a local 1 gives true without looking at Build.
        /// </summary>
        public bool? IsMSIFileVersionMajorToLocalVersionInstalled(ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (!ExistsMSIFileInfo)
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' MSI File does not exist.|"), m_strMsiFilePath);
                return null;
            }

            strReturnMsg = "";
            if (m_ProductVersion == null)
            {
                strReturnMsg = string.Format(Translator.TM("|There is no the Product Version Information of the '{0}' MSI File.|"), m_strMsiFilePath);
                return null;   
            }

            // When no local product version is recorded, the package counts as newer.
            if (m_MSILocalInfo == null || m_MSILocalInfo.ProductVersionAssociated == null)
            {
                return true;
            }

            if (m_ProductVersion.Version > m_MSILocalInfo.ProductVersionAssociated.Version)
            {
                return true;
            }
            else if (m_ProductVersion.Version < m_MSILocalInfo.ProductVersionAssociated.Version)
            {
                return false;
            }

            if (m_ProductVersion.ServicePack > m_MSILocalInfo.ProductVersionAssociated.ServicePack)
            {
                return true;
            }
            else if (m_ProductVersion.ServicePack < m_MSILocalInfo.ProductVersionAssociated.ServicePack)
            {
                return false;
            }

            if (m_ProductVersion.Build > m_MSILocalInfo.ProductVersionAssociated.Build)
            {
                return true;
            }
            else if (m_ProductVersion.Build < m_MSILocalInfo.ProductVersionAssociated.Build)
            {   
                return false;
            }

            // All three fields are equal, and an identical version is not newer.
            return false;
        }
	}
}
