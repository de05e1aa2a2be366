/*
 * Keeps the per-install record of one product build: install path, version, release type,
 * language, proprietary name and the build dates of five groups of zip files. All of these live in
 * a PropertyBag, which is the only field SOAP serialization writes. Every property reads and
 * writes that bag, with non-serialized fields acting as caches and fallbacks, so a record saved by
 * SerializeCPSubVersion keeps its values when read back by DeserializeCPSubVersion. Licence expiry
 * is worked out on demand from a fingerprint file under the install path or from a crypt key. It
 * uses fingerprint data and a status that LoadFingerPrintData must cache first.
 */
using System;
using System.IO;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Soap;
using zenraVio.Persistence;
using zenraVio.Licensing;
using lordaLio.galvatecFPWrapper;
using PrileVik;


namespace zenraVio.Applications
{
    #region CPSubVersion class


    /////////////////////////////////////////////////////////////////////////////
    // CPSubVersion

    [Serializable]
	public class CPSubVersion
	{
        #region Properties

		/// <summary>
		/// Gets/sets the CompanyZipFilesUpdatingDates associated with the CPSubVersion.
		/// </summary>
        public Hashtable CompanyZipFilesUpdatingDates
		{
			// Reads through to the bag and never returns null. A null cache is first replaced by
			// an empty table; this happens after SOAP deserialization, which runs no field
			// initializers for non-serialized fields. When the bag holds a Hashtable, that same
			// instance is cached and returned, so callers that change it change the stored table
			// in place. When the entry is missing or holds another type, the cached table is
			// returned but is not written into the bag.
			get
			{
                if (m_htCompanyZipFilesUpdatingDates == null)
                {
                    m_htCompanyZipFilesUpdatingDates = new System.Collections.Hashtable();
                }

                if (this.Properties.ContainsProperty("Company ZipFiles UpdatingDates"))
				{
                    if (!(this.Properties["Company ZipFiles UpdatingDates"].Value is System.Collections.Hashtable))
                    {
                        return m_htCompanyZipFilesUpdatingDates;
                    }

                    m_htCompanyZipFilesUpdatingDates = this.Properties["Company ZipFiles UpdatingDates"].Value as System.Collections.Hashtable;
				}

                return m_htCompanyZipFilesUpdatingDates;
			}

  			// Updates both the cache and the bag entry. Assigning null stores null in both, so
  			// later reads return a fresh empty table that is never put into the bag.
  			set
			{
                m_htCompanyZipFilesUpdatingDates = value;
                this.Properties["Company ZipFiles UpdatingDates"].Value = m_htCompanyZipFilesUpdatingDates;
			}
		}


        /// <summary>
        /// Gets/sets the CustomerZipFilesUpdatingDates associated with the CPSubVersion.
        /// </summary>
        public System.Collections.Hashtable CustomerZipFilesUpdatingDates
		{
			// Same read-through as CompanyZipFilesUpdatingDates, on the "Customer ZipFiles
			// UpdatingDates" entry; it never returns null.
			get
			{
                if (m_htCusZipFilesUpdatingDates == null)
                {
                    m_htCusZipFilesUpdatingDates = new System.Collections.Hashtable();
                }

                if (this.Properties.ContainsProperty("Customer ZipFiles UpdatingDates"))
				{
                    if (!(this.Properties["Customer ZipFiles UpdatingDates"].Value is System.Collections.Hashtable))
                    {
                        return m_htCusZipFilesUpdatingDates;
                    }

                    m_htCusZipFilesUpdatingDates = this.Properties["Customer ZipFiles UpdatingDates"].Value as System.Collections.Hashtable;
                }
 
                return m_htCusZipFilesUpdatingDates;
			}

  			set
			{
                m_htCusZipFilesUpdatingDates = value;
                this.Properties["Customer ZipFiles UpdatingDates"].Value = m_htCusZipFilesUpdatingDates;
			}
		}


        /// <summary>
        /// Gets/sets the TslZipFilesUpdatingDates associated with the CPSubVersion.
        /// </summary>
        public System.Collections.Hashtable TslZipFilesUpdatingDates
        {
            // Same read-through as CompanyZipFilesUpdatingDates, on the "Tsl ZipFiles
            // UpdatingDates" entry; it never returns null.
            get
            {
                if (m_htTslZipFilesUpdatingDates == null)
                {
                    m_htTslZipFilesUpdatingDates = new System.Collections.Hashtable();
                }

                if (this.Properties.ContainsProperty("Tsl ZipFiles UpdatingDates"))
                {
                    if (!(this.Properties["Tsl ZipFiles UpdatingDates"].Value is System.Collections.Hashtable))
                    {
                        return m_htTslZipFilesUpdatingDates;
                    }

                    m_htTslZipFilesUpdatingDates = this.Properties["Tsl ZipFiles UpdatingDates"].Value as System.Collections.Hashtable;
                }
 
                return m_htTslZipFilesUpdatingDates;
            }

            set
            {
                m_htTslZipFilesUpdatingDates = value;
                this.Properties["Tsl ZipFiles UpdatingDates"].Value = m_htTslZipFilesUpdatingDates;
            }
        }


        /// <summary>
        /// Gets/sets the CustomZipFilesUpdatingDates associated with the CPSubVersion.
        /// </summary>
        public System.Collections.Hashtable CustomZipFilesUpdatingDates
        {
            // Same read-through as CompanyZipFilesUpdatingDates, on the "Custom ZipFiles
            // UpdatingDates" entry; it never returns null.
            get
            {
                if (m_htCustomZipFilesUpdatingDates == null)
                {
                    m_htCustomZipFilesUpdatingDates = new System.Collections.Hashtable();
                }

                if (this.Properties.ContainsProperty("Custom ZipFiles UpdatingDates"))
                {
                    if (!(this.Properties["Custom ZipFiles UpdatingDates"].Value is System.Collections.Hashtable))
                    {
                        return m_htCustomZipFilesUpdatingDates;
                    }

                    m_htCustomZipFilesUpdatingDates = this.Properties["Custom ZipFiles UpdatingDates"].Value as System.Collections.Hashtable;
                }
 
                return m_htCustomZipFilesUpdatingDates;
            }

            set
            {
                m_htCustomZipFilesUpdatingDates = value;
                this.Properties["Custom ZipFiles UpdatingDates"].Value = m_htCustomZipFilesUpdatingDates;
            }
        }


        /// <summary>
        /// Gets the DownLocName associated with the CPSubVersion.
        /// </summary>
        public string DownLocName
        {
            // Worked out again on every read from the version-and-service-pack string and the
            // release type. SerializedXmlFilePath builds on this name, so changing VersionInfo or
            // VersionType changes the file the record maps to.
            get { return CDownloadLocation.GetCDownLocNameFromVerNumber(this.VersionInfo.GetVersionAndServicePack(), this.VersionType, false); }
        }


        /// <summary>
        /// Gets the DownLocDsiplayName associated with the CPSubVersion.
        /// </summary>
        public string DownLocDsiplayName
        {
            get
            {
                // For a Beta build the result is "(build " + FullVersion + ") [Beta]". Unknow, and
                // any release type not tested below, keeps only the "(build …)" part.
                string strDownLocDsiplayName = "(build " + this.VersionInfo.FullVersion + ")";
                if (this.VersionType == softVersionType.Development)
                {
                    strDownLocDsiplayName = strDownLocDsiplayName + " [Development]";
                }
                else if (this.VersionType == softVersionType.Beta)
                {
                    strDownLocDsiplayName = strDownLocDsiplayName + " [Beta]";
                }
                else if (this.VersionType == softVersionType.UntestedServiceRelease)
                {
                    strDownLocDsiplayName = strDownLocDsiplayName + " [Service Release]";
                }

                return strDownLocDsiplayName;
            }
        }


        /// <summary>
        /// Gets/sets the InstallPath associated with the CPSubVersion.
        /// </summary>
        public string InstallPath
        {
            get
            {
                // A missing entry gives an empty string. An entry whose value is not a string
                // gives null through the as-cast.
                if (!this.Properties.ContainsProperty("Product InstallPath"))
                {
                    return "";
                }

                m_strInstallPath = this.Properties["Product InstallPath"].Value as string;

                return m_strInstallPath; 
            }

            set
            {
                m_strInstallPath = value;
                this.Properties["Product InstallPath"].Value = m_strInstallPath;
            }
        }


        /// <summary>
        /// Gets /sets the InstallPathParentFolder associated with the CPSubVersion.
        /// </summary>
        public string InstallPathParentFolder
        {
            get
            {
                // Cuts at the last backslash. For example, "C:\Prog\App" gives "C:\Prog",
                // "C:\Prog\App\" gives "C:\Prog\App", and a path with no backslash, including the
                // empty one, gives "".
                int nLastIndexOfBackSlashInInstallPath = this.InstallPath.LastIndexOf("\\");
                if (nLastIndexOfBackSlashInInstallPath < 0)
                {
                    return "";
                }

                return this.InstallPath.Substring(0, nLastIndexOfBackSlashInInstallPath);
             }
        }


		/// <summary>
		/// Gets/sets the ProductZipFilesUpdatingDates associated with the CPSubVersion.
		/// </summary>
        public Hashtable ProductZipFilesUpdatingDates
		{
			// Same read-through as CompanyZipFilesUpdatingDates, on the "Product ZipFiles
			// UpdatingDates" entry; it never returns null.
			get
			{
                if (m_htProZipFilesUpdatingDates == null)
                {
                    m_htProZipFilesUpdatingDates = new System.Collections.Hashtable();
                }
                
                if (this.Properties.ContainsProperty("Product ZipFiles UpdatingDates"))
				{
                    if (!(this.Properties["Product ZipFiles UpdatingDates"].Value is System.Collections.Hashtable))
                    {
                        return m_htProZipFilesUpdatingDates;
                    }

                    m_htProZipFilesUpdatingDates = this.Properties["Product ZipFiles UpdatingDates"].Value as System.Collections.Hashtable;
				}

                return m_htProZipFilesUpdatingDates;
			}

  			set
			{
                m_htProZipFilesUpdatingDates = value;
                this.Properties["Product ZipFiles UpdatingDates"].Value = m_htProZipFilesUpdatingDates;
			}
		}


		/// <summary>
        /// Gets and Sets the PropietaryProductName associated with the CPSubVersion.
		/// </summary>
        public string PropietaryProductName
        {
            get
            {
                // Like InstallPath, a missing entry gives "" and a non-string value gives null.
                if (!this.Properties.ContainsProperty("Propietary Product Name"))
                {
                    return "";
                }

                m_strPropietaryProductName = this.Properties["Propietary Product Name"].Value as string;

                return m_strPropietaryProductName;
            }

            set
            {
                m_strPropietaryProductName = value;
                this.Properties["Propietary Product Name"].Value = m_strPropietaryProductName;
            }
        }


        /// <summary>
        /// Gets the Path of the Xml File associated with the CPSubVersion.
        /// </summary>
        public string SerializedXmlFilePath
        {
            // Joins the install folder and the name from GetXmFileNameToCPSubVersion. With
            // InstallPath "C:\App" and DownLocName "X", the result is "C:\App\Data_X.xml". An
            // empty InstallPath gives a path that starts with a backslash.
            get { return this.InstallPath + "\\" + CPSubVersion.GetXmFileNameToCPSubVersion(this.DownLocName); }
        }


        /// <summary>
        /// Gets and sets the TwoLetterISOLanguageName associated with the CPSubVersion
        /// </summary>
        public string TwoLetterISOLanguageName
        {
            get
            {
                // The field starts as "en", but that default never shows here: when the entry is
                // missing, the getter returns "".
                if (!this.Properties.ContainsProperty("TwoLetterISO LanguageName"))
                {
                    return "";
                }

                m_strTwoLetterISOLanguageName = this.Properties["TwoLetterISO LanguageName"].Value as string;

                return m_strTwoLetterISOLanguageName;
                
                
            }

            set
            {
                // Only values of exactly two characters are stored. Any other length is ignored
                // silently, so the stored value and the cache stay as they were. The value must
                // not be null, because its Length is read.
                if (value.Length == 2)
                {
                    m_strTwoLetterISOLanguageName = value;
                    this.Properties["TwoLetterISO LanguageName"].Value = m_strTwoLetterISOLanguageName;
                }
            }
        }


		/// <summary>
		/// Gets and Sets the VersionInfo associated with the CPSubVersion.
		/// </summary>
        public ProductVersion VersionInfo
        {
            get
            {
                // Never returns null. Without a ProductVersion in the bag it returns the cached
                // instance, which is a new, empty ProductVersion after deserialization. Use
                // IsProductVersionValid to tell a stored version from this fallback.
                if (m_ProductVersion == null)
                {
                    m_ProductVersion = new ProductVersion();
                }

                if (this.Properties.ContainsProperty("Version Info"))
                {
                    if (!(this.Properties["Version Info"].Value is ProductVersion))
                    {
                        return m_ProductVersion;
                    }

                    m_ProductVersion = this.Properties["Version Info"].Value as ProductVersion;
                }

                return m_ProductVersion;
            }

            set
            {
                m_ProductVersion = value;
                this.Properties["Version Info"].Value = m_ProductVersion;
            }
        }


		/// <summary>
		/// Gets and Sets the VersionType associated with the CPSubVersion.
		/// </summary>
        [NonSerializedAttribute]
        private softVersionType m_softVersionType;   
        public softVersionType VersionType
		{
			get
			{
                // The type is kept in the bag as the enum's name, as the setter shows. A missing
                // entry maps to Unknow.
                if (!this.Properties.ContainsProperty("Version Type"))
                {
                    return softVersionType.Unknow;
                }

                // Enum.Parse is called with ignoreCase true, so "beta" and "BETA" both parse to
                // Beta.
                object objSoftVersionType = Enum.Parse(typeof(softVersionType), this.Properties["Version Type"].Value as string, true);
                if (!(objSoftVersionType is softVersionType))
                {
                    return softVersionType.Unknow;
                }

                m_softVersionType = (softVersionType)objSoftVersionType;
                return m_softVersionType;
			}

			set
			{
                m_softVersionType = value;
                // Stores the name string, not the enum value. The getter relies on this format to
                // parse it back.
                this.Properties["Version Type"].Value = m_softVersionType.ToString();
            }
        }


        /// <summary>
        /// Gets the XmFileNamePrefixToCPSubVersion associated with the CPSubVersion.
        /// </summary>
        public static string XmFileNamePrefixToCPSubVersion
        {
            // A fixed prefix, exposed for callers. GetXmFileNameToCPSubVersion builds its names
            // from "Data_" instead.
            get { return "Data_v"; }
        }


        /// <summary>
        /// Gets and Sets the LastProductInfoShowDate associated with the CPSubVersion.
        /// </summary>
        [NonSerializedAttribute]
        private DateTime m_dtLastProductInfoShowDate = Convert.ToDateTime(null);
        /// <summary>
        /// Convert.ToDateTime(null) is DateTime.MinValue. The getter returns MinValue when the
        /// entry is missing or does not hold a DateTime, and MinValue stands for "never shown".
        /// </summary>
        public DateTime LastProductInfoShowDate
        {
            get
            {
                if (!this.Properties.ContainsProperty("Last ProductInfo ShowDate"))
                {
                    m_dtLastProductInfoShowDate = Convert.ToDateTime(null);
                }
                else if (!(this.Properties["Last ProductInfo ShowDate"].Value is DateTime))
                {
                    m_dtLastProductInfoShowDate = Convert.ToDateTime(null);
                }
                else
                {
                    m_dtLastProductInfoShowDate = (DateTime)this.Properties["Last ProductInfo ShowDate"].Value;
                }

                return m_dtLastProductInfoShowDate;
            }

            set
            {
                m_dtLastProductInfoShowDate = value;

                this.Properties["Last ProductInfo ShowDate"].Value = m_dtLastProductInfoShowDate;
            }
        }


        /// <summary>
        /// Gets the ExpirationInfo associated with the CPSubVersion.
        /// </summary>
        public ExpirationInfo ExpirationInfoAssociated
        {
            // Not cached: every read runs GetExpirationInfo again, which reads the fingerprint
            // file and may return null.
            get { return GetExpirationInfo(); }
        }


        /// <summary>
        /// Gets the a value that indicates whether there is FingerPrintData associated with the CPSubVersion.
        /// </summary>
        public bool IsThereFingerPrintData
        {
            // The field starts as a new instance, so this is true on a constructed object until
            // LoadFingerPrintData stores a null result. After deserialization the non-serialized
            // field is null, so this is false until data is loaded.
            get { return m_FPData != null; }
        }


        /// <summary>
        /// Gets the PropertyBag associated with the CPSubVersion.
        /// </summary>
        public PropertyBag Properties
        {
            // The single store behind every persisted property. It is created in the constructor
            // with this object as its owner.
            get { return m_PropertyBag; }
        }
        

        #endregion
        #region Local Vars

        /// <summary>
        /// The fields from here to m_FPStatus are non-serialized caches that mirror bag entries or
        /// hold runtime licence state. After deserialization their initializers do not run, which
        /// is why the getters guard against null.
        /// </summary>
        [NonSerializedAttribute]
        private Hashtable m_htCompanyZipFilesUpdatingDates = new Hashtable();
        [NonSerializedAttribute]
        private System.Collections.Hashtable m_htCusZipFilesUpdatingDates = new System.Collections.Hashtable();
        [NonSerializedAttribute]
        private System.Collections.Hashtable m_htTslZipFilesUpdatingDates = new System.Collections.Hashtable();
        [NonSerializedAttribute]
        private System.Collections.Hashtable m_htCustomZipFilesUpdatingDates = new System.Collections.Hashtable();
        [NonSerializedAttribute]
        private System.Collections.Hashtable m_htProZipFilesUpdatingDates = new System.Collections.Hashtable();
        [NonSerializedAttribute]
        private ProductVersion m_ProductVersion = new ProductVersion();
        [NonSerializedAttribute]
        private string m_strInstallPath = "";
        [NonSerializedAttribute]
        private string m_strPropietaryProductName = "";
        [NonSerializedAttribute]
        private string m_strTwoLetterISOLanguageName = "en";
        [NonSerializedAttribute]
        private FingerPrintData m_FPData = new FingerPrintData();
        [NonSerializedAttribute]
        private FPSingletonWrapper.FPStatus m_FPStatus = FPSingletonWrapper.FPStatus.FPStatus_Unknown;
        /// <summary>
        /// The only serialized field. Anything that must survive
        /// SerializeCPSubVersion/DeserializeCPSubVersion has to go through it.
        /// </summary>
        private PropertyBag m_PropertyBag;

        #endregion
		#region Constructors

		/// <summary>
        /// Construct a CPSubVersion.
		/// </summary>
        public CPSubVersion(string strInstallPath, ProductVersion version, softVersionType versionType, string strPropietaryProductName)
        {
            // The bag must exist before the setters below run, because each of them writes through
            // Properties. VersionType is stored as the name string and the others as the given
            // objects.
            this.m_PropertyBag = new PropertyBag(this);
            this.InstallPath = strInstallPath;
            this.VersionInfo = version;
            this.VersionType = versionType;
            this.PropietaryProductName = strPropietaryProductName;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets an instance of CPSubVersion from the given File Path with Xml Format.
        /// </summary>
        public static CPSubVersion DeserializeCPSubVersion(string strXmlFilePathOfCPSV)
        {
            // Every failure path returns null rather than throwing, so callers only need to check
            // for null.
            if (!File.Exists(strXmlFilePathOfCPSV))
            {
                return null;
            }

            FileInfo fi = new FileInfo(strXmlFilePathOfCPSV);
            // The extension check ignores case, so ".Xml" and ".XML" both pass. Any other
            // extension is rejected before the file is opened.
            if (fi.Extension.ToUpper(System.Globalization.CultureInfo.InvariantCulture) != ".XML")
            {
                return null;
            }

            FileStream fs = null;
            SoapFormatter sf = new SoapFormatter();

            try
            {
                fs = new FileStream(fi.FullName, FileMode.Open, FileAccess.Read);
                // SoapFormatter rebuilds the object graph without calling the constructor. Only
                // m_PropertyBag comes back filled; the cache fields start null or default.
                object objDeserialized = sf.Deserialize(fs);
                if (!(objDeserialized is CPSubVersion))
                {
                    // The file may hold some other serialized type, and that also gives null.
                    return null;
                }

                return (CPSubVersion)objDeserialized;
            }
            catch (Exception)
            {
                // Any read or format error is swallowed and reported as null.
                return null;
            }
            finally
            {
                if (fs != null)
                {
                    // Runs on every path, including the early return for a wrong type, so the file
                    // handle is always released.
                    fs.Close();
                }
            }
        }


        /// <summary>
        /// Gets the DateTime of Build in the DevCenter 
        /// for the given Company ZipFileName = "strZipFileName"   
        /// associated with the CPSubVersion.
        /// </summary>
        public DateTime GetDateForCompanyZipFile(string strZipFileName)
        {
			// Returns DateTime.MinValue when the file name has no entry or the entry is not a
			// DateTime. The name must be non-null, because Hashtable rejects null keys.
			if (this.CompanyZipFilesUpdatingDates != null)
			{
                if (!this.CompanyZipFilesUpdatingDates.ContainsKey(strZipFileName))
                {
                    return Convert.ToDateTime(null);
                }

                if (this.CompanyZipFilesUpdatingDates[strZipFileName] is DateTime)
                {
                    return (DateTime)this.CompanyZipFilesUpdatingDates[strZipFileName];
                }
			}

			return Convert.ToDateTime(null);
        }


        /// <summary>
        /// Gets the DateTime of Build in the DevCenter 
        /// for the given Customer ZipFileName = "strZipFileName"   
        /// associated with the CPSubVersion.
        /// </summary>
        public DateTime GetDateForCustomerZipFile(string strZipFileName)
		{
			// Same lookup as GetDateForCompanyZipFile, on the customer table.
			if (this.CustomerZipFilesUpdatingDates != null)
			{
                if (!this.CustomerZipFilesUpdatingDates.ContainsKey(strZipFileName))
                {
                    return Convert.ToDateTime(null);
                }

				if (this.CustomerZipFilesUpdatingDates[strZipFileName] is DateTime)
				{
                    return (DateTime)this.CustomerZipFilesUpdatingDates[strZipFileName];
				}
			}

            return Convert.ToDateTime(null);
		}


        /// <summary>
        /// Gets the DateTime in English format of Build in the DevCenter 
        /// for the given Company ZipFileName = "strZipFileName" 
        /// associated with the CPSubVersion.
        /// </summary>
        public string GetDateForCompanyZipFileInEnglishFormat(string strZipFileName)
        {
            // Formats the DateTime lookup through DateManager. A missing entry reaches it as
            // DateTime.MinValue.
            return DateManager.GetStringFromDate(this.GetDateForCompanyZipFile(strZipFileName));
        }


        /// <summary>
        /// Gets the DateTime in English format of Build in the DevCenter 
        /// for the given Customer ZipFileName = "strZipFileName" 
        /// associated with the CPSubVersion.
        /// </summary>
        public string GetDateForCustomerZipFileInEnglishFormat(string strZipFileName)
        {
            // Formats the customer-table date, which is DateTime.MinValue when missing, through
            // DateManager.
            return DateManager.GetStringFromDate(this.GetDateForCustomerZipFile(strZipFileName));
        }


        /// <summary>
        /// Gets the DateTime of Build in the DevCenter 
        /// for the given Tsl ZipFileName = "strZipFileName"   
        /// associated with the CPSubVersion.
        /// </summary>
        public DateTime GetDateForTslZipFile(string strZipFileName)
        {
            // Same lookup as GetDateForCompanyZipFile, on the Tsl table.
            if (this.TslZipFilesUpdatingDates != null)
            {
                if (!this.TslZipFilesUpdatingDates.ContainsKey(strZipFileName))
                {
                    return Convert.ToDateTime(null);
                }

                if (this.TslZipFilesUpdatingDates[strZipFileName] is DateTime)
                {
                    return (DateTime)this.TslZipFilesUpdatingDates[strZipFileName];
                }
            }

            return Convert.ToDateTime(null);
        }


        /// <summary>
        /// Gets the DateTime in English format of Build in the DevCenter 
        /// for the given Tsl ZipFileName = "strZipFileName" 
        /// associated with the CPSubVersion.
        /// </summary>
        public string GetDateForTslZipFileInEnglishFormat(string strZipFileName)
        {
            // Formats the Tsl-table date, which is DateTime.MinValue when missing, through
            // DateManager.
            return DateManager.GetStringFromDate(this.GetDateForTslZipFile(strZipFileName));
        }


        /// <summary>
        /// Gets the DateTime of Build in the DevCenter 
        /// for the given Custom ZipFileName = "strZipFileName"   
        /// associated with the CPSubVersion.
        /// </summary>
        public DateTime GetDateForCustomZipFile(string strZipFileName)
        {
            // Same lookup as GetDateForCompanyZipFile, on the custom table.
            if (this.CustomZipFilesUpdatingDates != null)
            {
                if (!this.CustomZipFilesUpdatingDates.ContainsKey(strZipFileName))
                {
                    return Convert.ToDateTime(null);
                }

                if (this.CustomZipFilesUpdatingDates[strZipFileName] is DateTime)
                {
                    return (DateTime)this.CustomZipFilesUpdatingDates[strZipFileName];
                }
            }

            return Convert.ToDateTime(null);
        }


        /// <summary>
        /// Gets the DateTime in English format of Build in the DevCenter 
        /// for the given Custom ZipFileName = "strZipFileName" 
        /// associated with the CPSubVersion.
        /// </summary>
        public string GetDateForCustomZipFileInEnglishFormat(string strZipFileName)
        {
            // Formats the custom-table date, which is DateTime.MinValue when missing, through
            // DateManager.
            return DateManager.GetStringFromDate(this.GetDateForCustomZipFile(strZipFileName));
        }


        /// <summary>
        /// Gets the DateTime of Build in the DevCenter 
        /// for the given Product ZipFileName = "strZipFileName"   
        /// associated with the CPSubVersion.
        /// </summary>
        public DateTime GetDateForProductZipFile(string strZipFileName)
		{
			// Same lookup as GetDateForCompanyZipFile, on the product table.
			if (this.ProductZipFilesUpdatingDates != null)
			{
                if (!this.ProductZipFilesUpdatingDates.ContainsKey(strZipFileName))
                {
                    return Convert.ToDateTime(null);
                }

				if (this.ProductZipFilesUpdatingDates[strZipFileName] is DateTime)
				{
                    return (DateTime)this.ProductZipFilesUpdatingDates[strZipFileName];
				}
			}

            return Convert.ToDateTime(null);
        }


        /// <summary>
        /// Gets the DateTime in English format of Build in the DevCenter 
        /// for the given Product ZipFileName = "strZipFileName" 
        /// associated with the CPSubVersion.
        /// </summary>
        public string GetDateForProductZipFileInEnglishFormat(string strZipFileName)
        {
            // Formats the product-table date, which is DateTime.MinValue when missing, through
            // DateManager.
            return DateManager.GetStringFromDate(this.GetDateForProductZipFile(strZipFileName));
        }


		/// <summary>
        /// Gets the Xml File Name of the given DownLocName.
		/// </summary>
        public static string GetXmFileNameToCPSubVersion(string strDownLocName)
		{
            // For example, "X" gives "Data_X.xml". SerializedXmlFilePath uses the same rule, so
            // both sides agree on the file name.
            return "Data_" + strDownLocName + ".xml";
		}


        /// <summary>
        /// Sets and installs specific "CPSubVersion" instance
        /// with the given Info.
        /// </summary>
        public static bool SerializeCPSubVersion(CPSubVersion cpsv, string strXmlFilePathOfCPSV)
        {
            bool bReturn = false;

            // The attributes are cleared first so that File.Delete is not refused for a read-only
            // file. Exceptions from deleting or from opening the new file reach the caller,
            // because they happen outside the try block.
            if (File.Exists(strXmlFilePathOfCPSV))
            {
                File.SetAttributes(strXmlFilePathOfCPSV, FileAttributes.Normal);
                File.Delete(strXmlFilePathOfCPSV);
            }

            // FileMode.Create makes the file, or truncates it, before anything is written.
            FileStream fs = new FileStream(strXmlFilePathOfCPSV, FileMode.Create);

            SoapFormatter sf = new SoapFormatter();

            try
            {
                // Writes the whole object graph reachable from cpsv. Only its PropertyBag carries
                // data, because every other field is non-serialized.
                sf.Serialize(fs, cpsv);
                bReturn = true;
            }
            catch (Exception e)
            {
                // Serialization errors are logged through ExceptionHandler and turned into a false
                // result instead of being rethrown.
                ExceptionHandler.Log(e, true);
                bReturn = false;
            }
            finally
            {
                fs.Close();
            }

            return bReturn;
        }


        /// <summary>
        /// Sets the DateTime of Build in the DevCenter 
        /// for the given Company ZipFileName = "strZipFileName"   
        /// associated with the CPSubVersion.
        /// </summary>
        public bool SetDateForCompanyZipFile(string strZipFileName, DateTime dtUpdating)
        {
            // The getter hands back the table stored in the bag when there is one. Updating it
            // below therefore changes the stored table directly.
            Hashtable htCompanyZipFilesUpdatingDates = this.CompanyZipFilesUpdatingDates;
            if (htCompanyZipFilesUpdatingDates == null)
            {
                return false;
            }

            // Overwrites the date for an existing file name and adds an entry for a new one. A
            // null name throws, because Hashtable rejects null keys.
            if (htCompanyZipFilesUpdatingDates.ContainsKey(strZipFileName))
            {
                htCompanyZipFilesUpdatingDates[strZipFileName] = dtUpdating;
            }
            else
            {
                htCompanyZipFilesUpdatingDates.Add(strZipFileName, dtUpdating);
            }

            // Writing the table back is needed when the bag had no Hashtable entry. In that case
            // the getter returned only the cache, and without this step the new date would not be
            // saved.
            this.CompanyZipFilesUpdatingDates = htCompanyZipFilesUpdatingDates;

            return true;
        }


        /// <summary>
        /// Sets the DateTime of Build in the DevCenter 
        /// for the given Customer ZipFileName = "strZipFileName"   
        /// associated with the CPSubVersion.
        /// </summary>
        public bool SetDateForCustomerZipFile(string strZipFileName, DateTime dtUpdating)
        {
            // Same add-or-replace and write-back as SetDateForCompanyZipFile, on the customer
            // table.
            Hashtable htCustomerZipFilesUpdatingDates = this.CustomerZipFilesUpdatingDates;
            if ( htCustomerZipFilesUpdatingDates == null)
            {
                return false;
            }

            if (htCustomerZipFilesUpdatingDates.ContainsKey(strZipFileName))
            {
                htCustomerZipFilesUpdatingDates[strZipFileName] = dtUpdating;
            }
            else
            {
                htCustomerZipFilesUpdatingDates.Add(strZipFileName, dtUpdating);
            }

            this.CustomerZipFilesUpdatingDates = htCustomerZipFilesUpdatingDates;

            return true;
        }


        /// <summary>
        /// Sets the DateTime of Build in the DevCenter 
        /// for the given Tsl ZipFileName = "strZipFileName"   
        /// associated with the CPSubVersion.
        /// </summary>
        public bool SetDateForTslZipFile(string strZipFileName, DateTime dtUpdating)
        {
            // Same add-or-replace and write-back as SetDateForCompanyZipFile, on the Tsl table.
            Hashtable htTslZipFilesUpdatingDates = this.TslZipFilesUpdatingDates;
            if (htTslZipFilesUpdatingDates == null)
            {
                return false;
            }

            if (htTslZipFilesUpdatingDates.ContainsKey(strZipFileName))
            {
                htTslZipFilesUpdatingDates[strZipFileName] = dtUpdating;
            }
            else
            {
                htTslZipFilesUpdatingDates.Add(strZipFileName, dtUpdating);
            }

            this.TslZipFilesUpdatingDates = htTslZipFilesUpdatingDates;

            return true;
        }


        /// <summary>
        /// Sets the DateTime of Build in the DevCenter 
        /// for the given Custom ZipFileName = "strZipFileName"   
        /// associated with the CPSubVersion.
        /// </summary>
        public bool SetDateForCustomZipFile(string strZipFileName, DateTime dtUpdating)
        {
            // Same add-or-replace and write-back as SetDateForCompanyZipFile, on the custom table.
            Hashtable htCustomZipFilesUpdatingDates = this.CustomZipFilesUpdatingDates;
            if (htCustomZipFilesUpdatingDates == null)
            {
                return false;
            }

            if (htCustomZipFilesUpdatingDates.ContainsKey(strZipFileName))
            {
                htCustomZipFilesUpdatingDates[strZipFileName] = dtUpdating;
            }
            else
            {
                htCustomZipFilesUpdatingDates.Add(strZipFileName, dtUpdating);
            }

            this.CustomZipFilesUpdatingDates = htCustomZipFilesUpdatingDates;

            return true;
        }


        /// <summary>
        /// Sets the DateTime of Build in the DevCenter 
        /// for the given Product ZipFileName = "strZipFileName"   
        /// associated with the CPSubVersion.
        /// </summary>
        public bool SetDateForProductZipFile(string strZipFileName, DateTime dtUpdating)
        {
            // Same add-or-replace and write-back as SetDateForCompanyZipFile, on the product
            // table. Here a null table is replaced by a new one instead of returning false.
            Hashtable htProductZipFilesUpdatingDates = this.ProductZipFilesUpdatingDates;

            if (htProductZipFilesUpdatingDates == null)
            {
                htProductZipFilesUpdatingDates = new Hashtable();
            }

            if (htProductZipFilesUpdatingDates.ContainsKey(strZipFileName))
            {
                htProductZipFilesUpdatingDates[strZipFileName] = dtUpdating;
            }
            else
            {
                htProductZipFilesUpdatingDates.Add(strZipFileName, dtUpdating);
            }

            this.ProductZipFilesUpdatingDates = htProductZipFilesUpdatingDates;

            return true;
        }


        /// <summary>
        /// Gets the FingerPrintData associated with the CPSubVersion.
        /// </summary>
        public FingerPrintData GetFingerPrintData()
        {
            // Returns the cached reference itself. It is null after deserialization until
            // LoadFingerPrintData runs.
            return m_FPData;
        }

   
        /// <summary>
        /// Loads the FingerPrintData associated with the CPSubVersion.
        /// </summary> 
        public bool LoadFingerPrintData(ProductSecurityChecker psc, ref string strReturnMsg)
        {
            // Returns before strReturnMsg is reset, so the caller's message is left unchanged when
            // psc is null.
            if (psc == null)
            {	
                return false;
            }

            strReturnMsg = "";
            try
            {
                // When Initialize reports failure, the cached fingerprint data and status stay as
                // they were.
                if (!psc.Initialize(ref strReturnMsg))
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // When Initialize throws, the message is shown to the user and the method carries
                // on to read the singleton's data anyway.
                System.Windows.Forms.MessageBox.Show(Utilities.GetExceptionMsg(e));
            }
            
            // Caches the data and licence status from the shared FPSingletonWrapper instance.
            // GetExpirationInfo later depends on both, so this call has to come first for the
            // status to be anything other than its initial value.
            m_FPData = FPSingletonWrapper.TheOnly.GetData();
            m_FPStatus = FPSingletonWrapper.TheOnly.LicenceStatus();

            // The status is already stored even when the data is null. IsThereFingerPrintData then
            // reports false.
            if (m_FPData == null)
            {	
                return false;
            }

            return true;
        }


        /// <summary>
        /// Gets DataTime from the given FingerPrintData.
        /// Return value is null if there is any problem.
        /// </summary>
        private DateTime GetExpirationDateFromFPData(FingerPrintData fpData)
        {
            // DateTime.MinValue is the "no date" result for null data as well as for an expiry
            // string that does not parse.
            if (fpData == null)
            {
                return Convert.ToDateTime(null);
            }

            DateTime dtRet = Convert.ToDateTime(null);

            try
            {
                // The expiry string must match DateManager's fingerprint format exactly under the
                // invariant culture. Any mismatch or null string lands in the catch and gives
                // MinValue.
                dtRet = DateTime.ParseExact(fpData.ExpiryTime, DateManager.FPExpriryTimeStringDateFormat, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                dtRet = Convert.ToDateTime(null);
            }

            return dtRet;
        }


        /// <summary>
        /// Gets the ExpirationInfo associated with the CPSubVersion.
        /// </summary>
        private ExpirationInfo GetExpirationInfo()
        {
            // To Get FPFile
            string strErr = "";
            // The fingerprint file is looked up under InstallPath. Without it, no expiry can be
            // worked out and the result is null.
            FileInfo fiFingerPrintFile = FpDllLink.GetFingerPrintFile(this.InstallPath, ref strErr);
            if (fiFingerPrintFile == null)
            {		
                return null;
            }


            // To Get HardwareKey
            strErr = "";
            // The error text from this call and from the expiry lookups below is collected but not
            // used. Only a MinValue date signals failure.
            string strHardwareKey = FpDllLink.GerHardwareKey(fiFingerPrintFile, ref strErr);

            // To Get ExpirationDate
            DateTime dtExpirationDate = Convert.ToDateTime(null);

            strErr = "";
            // A hardware key recognised as a crypt key code takes its expiry from the
            // CryptKeySecSystemManager singleton rather than from the fingerprint file.
            if (CryptKeySecSystemManager.Instance.IsCryptKeyCode(strHardwareKey))
            {
                dtExpirationDate = CryptKeySecSystemManager.Instance.GetExpirationDate(ref strErr);
            }
            else
            {
                bool bNeedToGetDateFromFPFile = true;
                // Only fingerprint data cached by LoadFingerPrintData with the Overdate status
                // supplies the date from its expiry string. Any other status, or no data, falls
                // back to reading the file.
                if (m_FPData != null && m_FPStatus == FPSingletonWrapper.FPStatus.FPStatus_Overdate)
                {
                    dtExpirationDate = this.GetExpirationDateFromFPData(m_FPData);
                    bNeedToGetDateFromFPFile = false;
                }

                if (bNeedToGetDateFromFPFile)
                {
                    // Reads the expiry date straight from the fingerprint file found above.
                    dtExpirationDate = FpDllLink.GetExpirationDate(fiFingerPrintFile, ref strErr);
                }
            }

            // A MinValue date from any of the three sources means no usable expiry, so null is
            // returned instead of an ExpirationInfo.
            if (dtExpirationDate == Convert.ToDateTime(null))
            {
                return null;
            }

            // Pairs the date with the status cached by LoadFingerPrintData, even when the date
            // itself came from the file or the crypt key.
            return new ExpirationInfo(dtExpirationDate, m_FPStatus);
        }


        /// <summary>
        /// Gets a value indicates whether the product version associated with
        /// the CPSubVersion is valid or not.
        /// </summary>
        public bool IsProductVersionValid()
        {
            // Checks the bag directly rather than VersionInfo, because that getter always returns
            // an object, even when no version was ever stored.
            if (!this.Properties.ContainsProperty("Version Info") || !(this.Properties["Version Info"].Value is ProductVersion))
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Gets a string representing the current DownLocDsiplayName.
        /// </summary>
        public override string ToString()
        {
            // So lists and combo boxes show the "(build …)" display text.
            return this.DownLocDsiplayName;
        }


        /// <summary>
        /// Gets a value indicates whether the given
        /// the CPSubVersion1 has a product version which is greater than or equal to
        /// the product version of the CPSubVersion2
        /// </summary>
        public static bool IsCPSubVersion1MajorOrEqualToCPSubVersion2(CPSubVersion cpsv1, CPSubVersion cpsv2)
        {
            // A missing first record never counts as greater or equal. With both arguments null
            // the result is false.
            if (cpsv1 == null || cpsv1.VersionInfo == null)
            {
                return false;
            }

            // Any record with a version counts as greater than or equal to a missing one.
            if (cpsv2 == null || cpsv2.VersionInfo == null)
            {
                return true;
            }
            
            // The actual ordering is left to
            // ProductVersion.IsProductVersion1MajorOrEqualToVersion2 on the two VersionInfo
            // values.
            if (ProductVersion.IsProductVersion1MajorOrEqualToVersion2(cpsv1.VersionInfo, cpsv2.VersionInfo))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Gets a value indicates whether the given list of CPSubVersions
        /// ContainsAnyValidProductVersion or not.
        /// </summary>
        public static bool HasAnyCPSubVersionAValidProductVersion(List<CPSubVersion> lstCPSubVersions)
        {
            // A null or empty list gives false without any iteration.
            if (lstCPSubVersions == null || lstCPSubVersions.Count == 0)
            {
                return false;
            }

            foreach (CPSubVersion cpsv in lstCPSubVersions)
            {
                // Null entries are skipped, and the loop stops at the first record whose bag holds
                // a ProductVersion.
                if (cpsv != null && cpsv.IsProductVersionValid())
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
	}


	#endregion
}
