using zenraVio.Applications;
using zenraVio.Locations;
using zenraVio.Property;
using zenraVio.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace zenraVio.Licensing
{
    /// <summary>
    /// Saved with XmlSerializer, which writes only public read/write properties. Product, version,
    /// ACAD version, install path, activation flag and the hardware list are not persisted. Only
    /// customer, office, code, Autodesk and hardware-name values round-trip.
    /// </summary>
    [Serializable]
    public class LicenseRegistration
    {
        #region Private Members

        Product m_Product;
        CPSubVersion m_cpsv;
        ProductAcadVersion m_ProductAcadVersion;
        string m_strProductVersionInstallationDirPath = "";
        GalvatecOffice m_Office;
        
        string m_strCustomerName = "";
        string m_strCustomerMailAddress = "";
        string m_strContact = "";
        string m_strPhoneNumbers = "";
        string m_strBaseCode = "";
        string m_strHardwareName = "";
        string m_strAutodeskProductSerialNumber = "";
        string m_strAutodeskRequestCode = "";

        List<string> m_lstHardwareNameAvailables = new List<string>();

        bool m_bIsActivated;

        #endregion

        #region Public Properties

        [GalvatecDisplayName("|Product|")]
        public Product ProductAssociated
        {
            get { return m_Product; }
        }

        [GalvatecDisplayName("|Product Version|")]
        public CPSubVersion CPSubVersionAssociated
        {
            get { return m_cpsv; }
        }

        [GalvatecDisplayName("|Product Version Installation Dir. Path|")]
        public string ProductVersionInstallationDirPath
        {
            // A version's install path always takes precedence. The explicitly set path is used
            // only while no version is associated.
            get 
            {
                if (m_cpsv != null)
                    return m_cpsv.InstallPath;
                return m_strProductVersionInstallationDirPath; 
            }
        }

        [GalvatecDisplayName("|Product Acad Version|")]
        public ProductAcadVersion ProductAcadVersionAssociated
        {
            get { return m_ProductAcadVersion; }
        }

        [GalvatecCategory("|Customer|")]
        [GalvatecDisplayName("|Company|")]
        public string CustomerName
        {
            get { return m_strCustomerName; }
            set { m_strCustomerName = value; }
        }

        [GalvatecCategory("|Customer|")]
        [GalvatecDisplayName("|Customer Email Address|")]
        public string CustomerMailAddress
        {
            get { return m_strCustomerMailAddress; }

            set
            {
                string strValue = value;

                // Surrounding spaces are trimmed off. A null value stays null.
                if (!string.IsNullOrEmpty(strValue))
                    strValue = strValue.Trim();

                m_strCustomerMailAddress = strValue;
            }
        }

        [GalvatecCategory("|Customer|")]
        [GalvatecDisplayName("|Contact Person|")]
        public string Contact
        {
            get { return m_strContact; }
            set { m_strContact = value; }
        }

        [GalvatecCategory("|Customer|")]
        [GalvatecDisplayName("|Phone Numbers|")]
        public string PhoneNumbers
        {
            get { return m_strPhoneNumbers; }
            set { m_strPhoneNumbers = value; }
        }

        [GalvatecCategory("|Customer|")]
        [GalvatecDisplayName("|Customer's Office|")]
        public GalvatecOffice Office
        {
            get { return m_Office; }
            set { m_Office = value; }
        }

        [GalvatecCategory("|License|")]
        [GalvatecDisplayName("|Activation Code received|")]
        public string BaseCode
        {
            get { return m_strBaseCode; }
            set { m_strBaseCode = value; }
        }

        [GalvatecCategory("|License|")]
        [GalvatecDisplayName("|Autodesk Product Serial Number (Only for OEM)|")]
        public string AutodeskProductSerialNumber
        {
            get { return m_strAutodeskProductSerialNumber; }
            set { m_strAutodeskProductSerialNumber = value; }
        }

        [GalvatecCategory("|License|")]
        [GalvatecDisplayName("|Autodesk Request Code (Only for OEM)|")]
        public string AutodeskRequestCode
        {
            get { return m_strAutodeskRequestCode; }
            set { m_strAutodeskRequestCode = value; }
        }

        [GalvatecCategory("|License|")]
        [GalvatecDisplayName("|Hardware Name to Attach To|")]
        [TypeConverter(typeof(HardwareNameList))]
        public string HardwareName
        {
            get { return m_strHardwareName; }

            set
            {
                // Null or empty input is ignored, so this setter can never clear the name.
                // SetHardwareNameAvailables clears it through the field instead.
                if (string.IsNullOrEmpty(value))
                    return;

                m_strHardwareName = value; 
            }
        }

        [GalvatecDisplayName("|Is License Registration Online Used|")]
        public bool IsActivated
        {
            get { return m_bIsActivated; }
        }

        #endregion
        #region Public Static properties

        static string m_strLicenseRegistrationXmlFileName = "LicenseRegistration.xml";
        public static string LicenseRegistrationXmlFileName
        {
            get { return m_strLicenseRegistrationXmlFileName; }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Parameterless constructor needed by XmlSerializer when loading a file.
        /// </summary>
        public LicenseRegistration()
        {
        }

        public LicenseRegistration(string strCustomerName,
                                   string strCustomerMailAddress, 
                                   string strContact,
                                   string strPhoneNumbers,
                                   GalvatecOffice office,
                                   string strBaseCode,
                                   List<string> lstHardwareNameAvailables)
            : this()
        {
            // Values go through the setters so the email trimming and hardware-name rules apply.
            CustomerName = strCustomerName;
            CustomerMailAddress = strCustomerMailAddress;
            Contact = strContact;
            PhoneNumbers = strPhoneNumbers;
            Office = office;
            BaseCode = strBaseCode;

            m_lstHardwareNameAvailables = lstHardwareNameAvailables;
            // HardwareNames is static and receives this same list reference, so the last instance
            // constructed or updated defines the choices for every instance.
            HardwareNameList.HardwareNames = m_lstHardwareNameAvailables;
        }

        public LicenseRegistration(Product product, CPSubVersion cpsv,
                                   string strCustomerName,
                                   string strCustomerMailAddress,
                                   string strContact,
                                   string strPhoneNumbers,
                                   GalvatecOffice office,
                                   string strBaseCode,
                                   List<string> lstHardwareNameAvailables,
                                   string strHardwareName)
            : this(strCustomerName, strCustomerMailAddress, strContact, strPhoneNumbers, office, strBaseCode, lstHardwareNameAvailables)
        {
            m_Product = product;
            m_cpsv = cpsv;
            // Through the setter, a null or empty name leaves HardwareName at "".
            HardwareName = strHardwareName;
        }

        public LicenseRegistration(Product product, CPSubVersion cpsv, ProductAcadVersion pav, 
                                   string strCustomerName, 
                                   string strCustomerMailAddress, 
                                   string strContact,
                                   string strPhoneNumbers,
                                   GalvatecOffice office,
                                   string strBaseCode,
                                   string strAutodeskProductSerialNumber,
                                   string strAutodeskRequestCode,
                                   List<string> lstHardwareNameAvailables,
                                   string strHardwareName)
            : this(product, cpsv, strCustomerName, strCustomerMailAddress, strContact, strPhoneNumbers, office, strBaseCode,
                   lstHardwareNameAvailables, strHardwareName)
        {
            m_ProductAcadVersion = pav;
            AutodeskProductSerialNumber = strAutodeskProductSerialNumber;
            AutodeskRequestCode = strAutodeskRequestCode;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Auto-selects only when exactly one name is available. With zero or several names, the
        /// current choice stays.
        /// </summary>
        public void SetHardwareNameIfThereIsAUniqueOne()
        {
            if (HardwareNameList.HardwareNames == null)
                return;

            if (HardwareNameList.HardwareNames.Count != 1)
                return;

            HardwareName = HardwareNameList.HardwareNames[0];
        }

        public void SetProductAssociated(Product pr)
        {
            m_Product = pr;
        }

        public void SetCPSubVersionAssociated(CPSubVersion cpsv)
        {
            m_cpsv = cpsv;
        }

        public void SetProductVersionInstallationDirPath(string strProductVersionInstallationDirPath)
        {
            m_strProductVersionInstallationDirPath = strProductVersionInstallationDirPath;
        }

        public void SetProductAcadVersionAssociated(ProductAcadVersion pav)
        {
            m_ProductAcadVersion = pav;
        }

        public void SetIsActivated(bool bValue)
        {
            m_bIsActivated = bValue;
        }

        /// <summary>
        /// Builds a translated list of missing fields, one "- item\n\n" entry each, and returns
        /// false if any are found. The hardware name is not checked. The office is checked only
        /// when bRequireCustomerOffice is true.
        /// </summary>
        public bool IsDataCompleted(bool bRequireCustomerOffice, ref string strIncompletedInfo)
        {
            strIncompletedInfo = "";

            if (m_strCustomerName.Trim().Length == 0)
                strIncompletedInfo = strIncompletedInfo + Translator.TM("- |Company Name or Customer Name|\n\n");

            // An empty address is reported as missing. Only a non-empty address has its format
            // checked.
            if (m_strCustomerMailAddress.Trim().Length == 0)
                strIncompletedInfo = strIncompletedInfo + Translator.TM("- |Email Address|\n\n");
            else if (!Utilities.IsValidEmailAddress(m_strCustomerMailAddress))
                strIncompletedInfo = strIncompletedInfo + Translator.TM("- |Email Address is wrong|\n\n");

            if (m_strContact.Trim().Length == 0)
                strIncompletedInfo = strIncompletedInfo + Translator.TM("- |Contact|\n\n");

            if (m_strPhoneNumbers.Trim().Length == 0)
                strIncompletedInfo = strIncompletedInfo + Translator.TM("- |Phone Numbers|\n\n");

            if (bRequireCustomerOffice && m_Office == null)
                strIncompletedInfo = strIncompletedInfo + Translator.TM("- |garvinix Support Office|\n\n");

            if (m_strBaseCode.Trim().Length == 0)
                strIncompletedInfo = strIncompletedInfo + Translator.TM("- |Activation Code|\n\n");

            if (strIncompletedInfo.Trim().Length > 0)
            {
                // Removes the trailing "\n\n" from the last entry. For example, "- Contact\n\n"
                // becomes "- Contact".
                if (strIncompletedInfo.Trim().Length > 2)
                    strIncompletedInfo = strIncompletedInfo.Substring(0, strIncompletedInfo.Length - 2);

                return false;
            }

            return true;
        }

        public List<string> GetHardwareNameAvailables()
        {
            return m_lstHardwareNameAvailables;
        }

        public void SetHardwareNameAvailables(List<string> lstHardwareNameAvailables)
        {
            m_lstHardwareNameAvailables = lstHardwareNameAvailables;

            // The current name survives only if the new list contains it. A null list always
            // clears it.
            if (lstHardwareNameAvailables == null)
                m_strHardwareName = "";
            else if (!lstHardwareNameAvailables.Contains(m_strHardwareName))
                m_strHardwareName = "";

            // Clearing comes before auto-selection, so a single-entry list replaces a stale name.
            HardwareNameList.HardwareNames = m_lstHardwareNameAvailables;

            SetHardwareNameIfThereIsAUniqueOne();
        }

        #endregion
        #region Public static methods

        /// <summary>
        /// Writes licReg to an .xml file and returns false with a message in strReturnMsg instead
        /// of throwing for the checked cases.
        /// </summary>
        public static bool SerializeLicenseRegistration(LicenseRegistration licReg, string strSerializedXmlFilePath, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (licReg == null)
            {
                strReturnMsg = Translator.TM("|The License Registration Object is null.|");
                return false;
            }

            string strLicenseRegDirPath = LicenseRegistrationManager.Instance.GetLicenseRegistrationsDirPath();
            
            // Creates the manager's registrations directory, not necessarily the folder of
            // strSerializedXmlFilePath.
            if (!Directory.Exists(strLicenseRegDirPath))
            {
                Directory.CreateDirectory(strLicenseRegDirPath);
                Thread.Sleep(1);
            }

            if (!Utilities.IsValidFilePath(strSerializedXmlFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The {0} File Path to Serialize the License Registration Object is invalid.|"), 
                                             strSerializedXmlFilePath);
                return false;
            }

            // Case-insensitive check, so "a.xml" and "A.Xml" both pass.
            if (!strSerializedXmlFilePath.ToUpper().EndsWith(".XML"))
            {
                strReturnMsg = string.Format(Translator.TM("|The {0} File Path to Serialize the License Registration Object is not a valid Xml File Path.|"), 
                                             strSerializedXmlFilePath);
                return false;
            }

            XmlWriter xmlWriter = null;

            try
            {
                // The runtime type sets the root element, but loading always expects
                // LicenseRegistration itself.
                XmlSerializer serializer = new XmlSerializer(licReg.GetType());
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                // The file has no <?xml ...?> header line.
                settings.OmitXmlDeclaration = true;
            
                // An existing file at this path is overwritten.
                xmlWriter = XmlWriter.Create(strSerializedXmlFilePath, settings);
                serializer.Serialize( xmlWriter, licReg );

                return true;
            }
            catch (System.Exception e)
            {
                // A file partly written before the exception can remain on disk.
                strReturnMsg = Translator.TM("|The License Registration Object could not be Serialized.|") + "\n\n" + Utilities.GetExceptionMsg(e);
                return false;
            }
            finally
            {
                // Closing flushes the writer, so the file is complete only once this runs.
                if (xmlWriter != null)
                {
                    xmlWriter.Close();
                    xmlWriter = null;
                }
            }
        }

        /// <summary>
        /// Returns null on failure. strReturnMsg is set only on failure, and on success it keeps
        /// whatever the caller passed in.
        /// </summary>
        public static LicenseRegistration DeserializeLicenseRegistration(string strSerializedXmlFilePath, ref string strReturnMsg)
        {
            if (!File.Exists(strSerializedXmlFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The {0} File Path to Deserialize the License Registration Object does not exist.|"), 
                                             strSerializedXmlFilePath);
                return null;
            }

            FileStream fs = null;
            LicenseRegistration licenseReg = null;

            try
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(LicenseRegistration));

                // Only the publicly settable properties are restored. Product, version, activation
                // and hardware list keep their defaults.
                using (fs = new FileStream(strSerializedXmlFilePath,
                                           FileMode.Open, FileAccess.Read))
                    licenseReg = (LicenseRegistration)deserializer.Deserialize(fs);

                return licenseReg;
            }
            catch (Exception e)
            {
                strReturnMsg = "The License Registration could not be deserialized.\n\n" + Utilities.GetExceptionMsg(e);
                return null;
            }
        }

        #endregion
    }
}
