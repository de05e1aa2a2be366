/*
 * Represents a product version of up to four numbers (Version, ServicePack, Build, Update) and
 * offers static parsing, comparison and increment helpers. Each number is kept twice: in a private
 * int field and in a PropertyBag entry under its own key. Setters write both, and getters prefer a
 * value-type bag entry, copying it back into the field. The int fields are excluded from
 * serialization, so a serialized copy carries the numbers only through the bag field. Within this
 * class, Update is read only by the four-part string and by the flagged major comparison.
 */
using System;
using System.IO;
using System.Windows.Forms;

using System.ComponentModel;

using System.Drawing.Design;

using System.Drawing.Drawing2D;

using zenraVio;
using zenraVio.Persistence;

namespace zenraVio.Applications
{
    [Serializable]
    public class ProductVersion
    {
        // Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public ProductVersion()
        {
            // Every constructor chains here, so the bag exists before any property setter writes
            // to it.
            m_PropertyBag = new PropertyBag(this);
        }

        public ProductVersion(int iVersion, int iServicePack, int iBuild) : this()
        {
            Version = iVersion;
            ServicePack = iServicePack;
            Build = iBuild;
        }

        /// <summary>
        /// Copies Version, ServicePack and Build only; Update stays 0, and a null pv throws.
        /// </summary>
        public ProductVersion(ProductVersion pv) : this()
        {
            Version = pv.Version;
            ServicePack = pv.ServicePack;
            Build = pv.Build; 
        }

        #region VARIABLES

        [NonSerialized]
        private int m_iVersion = 0;
        [NonSerialized]
        private int m_iServicePack = 0;
        [NonSerialized]
        private int m_iBuild = 0;
        [NonSerialized]
        private int m_iUpdate = 0;
        private PropertyBag m_PropertyBag;
        /// <summary>
        /// Shared 0.0.0 instance that IsProductVersionEmpty compares against. It is mutable, so
        /// changing it, for example by passing it to IncreaseProductVersionByVersionType, changes
        /// what counts as empty.
        /// </summary>
        private static ProductVersion m_pvEmpty = new ProductVersion(0, 0, 0); 

        #endregion

        #region PROPERTIES

        public static ProductVersion EmptyProductVersion { get { return m_pvEmpty; } } 

        
        [NotifyParentPropertyAttribute(true)]
        public int Version
        {
            // Without a bag, or with no _Version entry, the field value is returned. A value-type
            // entry is unboxed to int and cached in the field, so the entry must hold a boxed int;
            // any other value type fails the cast. The other three numbers follow the same pattern
            // under their own keys.
            get
            {
                if (m_PropertyBag == null)
                {
                    return m_iVersion;
                }

                if (!Properties.ContainsProperty("_Version"))
                {
                    return m_iVersion;
                }
                if (Properties["_Version"].Value is ValueType)
                {
                    m_iVersion = (int)Properties["_Version"].Value;
                    return m_iVersion;
                }
                else
                {
                    return m_iVersion;
                }
            }
            set
            {
                m_iVersion = value;
                Properties["_Version"].Value = m_iVersion;
            }
        }

        [NotifyParentPropertyAttribute(true)]
        public int ServicePack
        {
            get
            {
                if (m_PropertyBag == null)
                {
                    return m_iServicePack;
                }

                // This number's bag key is Service Pack, with a space and no underscore, unlike
                // the other three keys.
                if (!Properties.ContainsProperty("Service Pack"))
                {
                    return m_iServicePack;
                }
                if (Properties["Service Pack"].Value is ValueType)
                {
                    m_iServicePack = (int)Properties["Service Pack"].Value;
                    return m_iServicePack;
                }
                else
                {
                    return m_iServicePack;
                }
            }
            set
            {
                m_iServicePack = value;
                Properties["Service Pack"].Value = m_iServicePack;
            }
        }

        [NotifyParentPropertyAttribute(true)]
        public int Build
        {
            get
            {
                if (m_PropertyBag == null)
                {
                    return m_iBuild;
                }

                if (!Properties.ContainsProperty("_Build"))
                {
                    return m_iBuild;
                }
                if (Properties["_Build"].Value is ValueType)
                {
                    m_iBuild = (int)Properties["_Build"].Value;
                    return m_iBuild;
                }
                else
                {
                    return m_iBuild;
                }
            }
            set
            {
                m_iBuild = value;
                Properties["_Build"].Value = m_iBuild;
            }
        }

        [NotifyParentPropertyAttribute(true)]
        public int Update
        {
            get
            {
                if (m_PropertyBag == null)
                {
                    return m_iUpdate;
                }

                if (!Properties.ContainsProperty("_Update"))
                {
                    return m_iUpdate;
                }
                if (Properties["_Update"].Value is ValueType)
                {
                    m_iUpdate = (int)Properties["_Update"].Value;
                    return m_iUpdate;
                }
                else
                {
                    return m_iUpdate;
                }
            }
            set
            {
                m_iUpdate = value;
                Properties["_Update"].Value = m_iUpdate;
            }
        }

        public string FullVersion
        {
            get
            {
                // Three numbers only, for example 15.12.342; Update is left out.
                return this.Version.ToString() + "." + this.ServicePack.ToString() + "." + this.Build.ToString();
            }
        }

        public string FullVersionAndUpdateVersion
        {
            get 
            {                
                // Adds Update as a fourth part, for example 12.0.1.7.
                return this.Version.ToString() + "." + this.ServicePack.ToString() + "." + this.Build.ToString() + "." + this.Update.ToString(); 
            }
        }

        public double VersionAndServicePack
        {
            get 
            {
                // ServicePack is taken as tenths: version 12 with service pack 3 gives 12.3, and
                // version 15 with service pack 12 gives 16.2.
                return Convert.ToDouble(this.Version) + (Convert.ToDouble(this.ServicePack)/10);
            }
        }

        public PropertyBag Properties
        {
            get
            {
                return m_PropertyBag;
            }
        }

        public static string IsProductVersionUpdatedKey { get; } = "IsProductVersionUpdated"; 

        #endregion // PROPERTIES

        #region STATIC METHODS

        public static ProductVersion GetProdVerFromAssemblyVer(string strAssemblyVer)
        {
            string[] arVersionParts = strAssemblyVer.Split('.');

            if (arVersionParts.Length != 4)
            {
                return new ProductVersion();
            }

            ProductVersion pv = new ProductVersion();

            try
            {
                pv.Version = Convert.ToInt32(arVersionParts[0]);
                pv.ServicePack = Convert.ToInt32(arVersionParts[1]);
                pv.Build = Convert.ToInt32(arVersionParts[2]);
            }
            catch (Exception)
            {
                return new ProductVersion();
            }

            return pv;
        }

        /// <summary>
        /// Accepts three or more parts. A fourth part becomes Update and any further parts are
        /// ignored, so 12.0.1.7.9 gives 12.0.1 with Update 7. Convert.ToInt32 tolerates surrounding
        /// whitespace, so a trailing newline read from a file still parses, but an empty part, as
        /// in 1..3, fails and gives 0.0.0.
        /// </summary>
        public static ProductVersion GetProdVerFromStringVer(string strVersion)
        {
            string[] arVersionParts = strVersion.Split('.');

            if (arVersionParts.Length < 3)
            {
                return new ProductVersion();
            }

            ProductVersion pv = new ProductVersion();

            try
            {
                pv.Version = Convert.ToInt32(arVersionParts[0]);
                pv.ServicePack = Convert.ToInt32(arVersionParts[1]);
                pv.Build = Convert.ToInt32(arVersionParts[2]);

                if (arVersionParts.Length > 3)
                {
                    pv.Update = Convert.ToInt32(arVersionParts[3]);
                }
            }
            catch (Exception)
            {
                return new ProductVersion();
            }

            return pv;
        }

        public static ProductVersion GetProdVerFromTextFile(string strProdVerFilePath)
        {
            // A missing file gives null here, whereas GetProductVersionFromTxtFile returns a
            // zeroed version in the same case.
            if (!File.Exists(strProdVerFilePath))
            {
                return null;
            }

            ProductVersion pv =  GetProdVerFromStringVer(File.ReadAllText(strProdVerFilePath));

            return pv;
        }

        /// <summary>
        /// Compares if ProductVersion 1 is developed in a more major 
        /// product version than ProductVersion 2. Formmat example 
        /// versions: 15.12.342 (One of Icarus), OR 12.0.1.7 (One 
        /// of Revit).
        /// </summary>
        /// <returns></returns>
        public static bool IsProductVersion1MajorToVersion2(ProductVersion pv1, ProductVersion pv2, bool bCheckUpdateVersion)
        {
            // Version
            if (pv1.Version > pv2.Version)
            {
                return true;
            }
            else if (pv1.Version < pv2.Version)
            {
                return false;
            }

            // Service Pack
            if (pv1.ServicePack > pv2.ServicePack)
            {
                return true;
            }
            else if (pv1.ServicePack < pv2.ServicePack)
            {
                return false;
            }

            // Build
            if (pv1.Build > pv2.Build)
            {
                return true;
            }
            else if (pv1.Build < pv2.Build)
            {
                return false;
            }

            if (bCheckUpdateVersion)
            {
                // Update
                if (pv1.Update > pv2.Update)
                {
                    return true;
                }

                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Compares if ProductVersion 1 is developed in a more major 
        /// product version than ProductVersion 2. Formmat example 
        /// versions: 15.12.342 (One of Icarus), OR 12.0.1.7 (One 
        /// of Revit).
        /// </summary>
        /// <returns></returns>
        public static bool IsProductVersion1MajorToVersion2(ProductVersion pv1, ProductVersion pv2)
        {
            return IsProductVersion1MajorToVersion2(pv1, pv2, false);
        }

        public static bool IsProductVersion1EqualToVersion2(ProductVersion pv1, ProductVersion pv2)
        {
            if (pv1.Version != pv2.Version)
            {
                return false;
            }
            if (pv1.ServicePack != pv2.ServicePack)
            {
                return false;
            }
            if (pv1.Build != pv2.Build)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Greater-or-equal on the first three numbers, compared in order; Update plays no part.
        /// </summary>
        public static bool IsProductVersion1MajorOrEqualToVersion2(ProductVersion pv1, ProductVersion pv2)
        {
            // Version
            if (pv1.Version > pv2.Version)
            {
                return true;
            }
            else if (pv1.Version < pv2.Version)
            {
                return false;
            }

            // Service Pack
            if (pv1.ServicePack > pv2.ServicePack)
            {
                return true;
            }
            else if (pv1.ServicePack < pv2.ServicePack)
            {
                return false;
            }

            // Build
            if (pv1.Build > pv2.Build)
            {
                return true;
            }

            if (pv1.Build == pv2.Build)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true if the product version 1 is a downgrade from 
        /// the product version 2.
        /// </summary>
        /// <param name="pvCurrent"></param>
        /// <param name="pvToUpdate"></param>
        /// <returns></returns>
        public static bool IsDowngradeProductVersion(ProductVersion pvCurrent, ProductVersion pvToUpdate)
        {
            // if major version of current is greater than major version 
            // of the version to update then it is a downgrade...
            // else if, with the same major version, the service pack of current is greater than service pack of the version to update then it is a downgrade...
            if (pvCurrent.Version > pvToUpdate.Version || (pvCurrent.Version == pvToUpdate.Version && pvCurrent.ServicePack > pvToUpdate.ServicePack))
            {
                // Build and Update are not compared, so moving from 15.12.342 to 15.12.100 is not
                // a downgrade, while moving from 15.12 to 15.11 is.
                return true;
            }
            return false;
        }

        public static bool IsProductVersionEmpty(ProductVersion pv)
        {
            if (pv == null)
            {
                return true;
            }

            // Only three numbers are compared, so 0.0.0 with any Update value still counts as
            // empty.
            if (IsProductVersion1EqualToVersion2(pv, m_pvEmpty))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Changes pv in place and returns the same object. Lower numbers reset to 0 and Update is
        /// untouched, so 15.12.342 raised by ServicePack becomes 15.13.0. Any other versionType
        /// value returns pv unchanged.
        /// </summary>
        public static ProductVersion IncreaseProductVersionByVersionType(ProductVersion pv, versionType vt)
        {
            if (pv == null)
            {
                return null;
            }

            // upgradeVersion
            if (vt == versionType.Version)
            {
                pv.Version += 1;
                pv.ServicePack = 0;
                pv.Build = 0;
            }
            // upgradeServicePack
            else if (vt == versionType.ServicePack)
            {
                pv.ServicePack += 1;
                pv.Build = 0;
            }
            // upgradeBuild
            else if (vt == versionType.Build)
            {
                pv.Build += 1;
            }
            return pv;
        }

        /// <summary>
        /// Like the copy constructor, this copies three numbers only; null input gives a fresh
        /// 0.0.0 rather than null.
        /// </summary>
        public static ProductVersion CopyProductVersionToNewProductVersion(ProductVersion pvToCopy)
        {
            ProductVersion pv = new ProductVersion();
            if (pvToCopy == null)
            {
                return pv;
            }
            pv.Version = pvToCopy.Version;
            pv.ServicePack = pvToCopy.ServicePack;
            pv.Build = pvToCopy.Build;
            return pv;
        }

        /// <summary>
        /// Returns 0.0.0 for a missing file and otherwise parses the whole file text the same way
        /// as GetProdVerFromStringVer.
        /// </summary>
        public static ProductVersion GetProductVersionFromTxtFile(string strProductVersionFilePath)
        {
            ProductVersion conn = new ProductVersion();

            if (!File.Exists(strProductVersionFilePath))
            {
                return conn;
            }

            using (StreamReader sr = new StreamReader(strProductVersionFilePath))
            {
                conn = GetProdVerFromStringVer(sr.ReadToEnd());
            }

            return conn;
        }

        #endregion // STATIC METHODS

        #region INSTANCE METHODS

        public string GetVersionAndServicePack()
        {
            // Returns two parts as text, for example 15.12, unlike the double from
            // VersionAndServicePack.
            return this.Version + "." + this.ServicePack; 
        }

        public bool IsVersionMajorToZero()
        {
            if (Version > 0)
            {
                return true;
            }
            if (ServicePack > 0)
            {
                return true;
            }
            if (Build > 0)
            {
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            return "";
        } 

        #endregion // INSTANCE METHODS
    }

}
