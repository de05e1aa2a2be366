/*
 * Holds the data for one product activation request: the product, an optional sub-version or
 * explicit product version, customer contact strings, the office and a license id. The two longer
 * constructors chain to the basic one and then store either a CPSubVersion or a ProductVersion.
 * ProductVersionAssociated decides which of the two to report. Reading any of the four customer
 * string properties also fills in its translated display name and the shared 'Customer' category
 * through the inherited custom property attribute lookup.
 */
using zenraVio.Locations;
using zenraVio.Property;
using zenraVio.Applications;

namespace zenraVio.Registration
{
    public class ActivationRequest : galvatecCustomizeProperties
    {
        private Product m_Product;
        /// <summary>
        /// Set only by the CPSubVersion constructor; when it is non-null, ProductVersionAssociated
        /// reports its VersionInfo instead of m_ProductVersion.
        /// </summary>
        private CPSubVersion m_cpsv;
        /// <summary>
        /// Set only by the ProductVersion constructor, and reported only while m_cpsv is null.
        /// </summary>
        private ProductVersion m_ProductVersion;
        private string m_strCustomerName = "";
        private string m_strCustomerMailAddress = "";
        private string m_strContact = "";
        private string m_strPhoneNumbers = "";
        private GalvatecOffice m_Office;
        /// <summary>
        /// Every constructor overwrites this from its iLicenseId argument, either directly or
        /// through chaining.
        /// </summary>
        private int m_iLicenseId = -1;

        /// <summary>
        /// Product associated
        /// </summary>
        public Product ProductAssociated
        {
            get { return m_Product; }
        }

        /// <summary>
        /// Returns product version associated
        /// </summary>
        public ProductVersion ProductVersionAssociated
        {
            get
            {
                // Example: built with the CPSubVersion constructor, this returns that
                // sub-version's VersionInfo. Built with the ProductVersion constructor, m_cpsv is
                // null, so pv is returned. Built with the basic constructor, both fields are null,
                // so the result is null.
                if (m_cpsv != null)
                {
                    return m_cpsv.VersionInfo ;
                }
                return m_ProductVersion ;
            }
        }

        /// <summary>
        /// Product-version info
        /// </summary>
        public CPSubVersion CPSubVersionAssociated
        {
            get { return m_cpsv; }
        }

        /// <summary>
        /// Customer name
        /// </summary>
        public string CustomerName
        {
            get 
            {
                //get custom property attributes
                CustomPropertyAttributes customPropAttrs = GetCustomPropertyAttributes("CustomerName");
                // Each read rewrites the attribute entry keyed by this property's own name, so the
                // translated label and category are applied again every time the getter runs.
                customPropAttrs.Translate = true;
                customPropAttrs.DisplayName = Translator.TM("|Company or Customer Name|");
                customPropAttrs.Category = Translator.TM("|Customer|");

                return m_strCustomerName; 
            }
            // The setter only stores the value and leaves the attribute entry untouched.
            set { m_strCustomerName = value; }
        }

        /// <summary>
        /// Customer mail address
        /// </summary>
        public string CustomerMailAddress
        {
            get 
            {
                //get custom property attributes
                CustomPropertyAttributes customPropAttrs = GetCustomPropertyAttributes("CustomerMailAddress");
                // Same pattern as CustomerName: its own translated label and the shared 'Customer'
                // category.
                customPropAttrs.Translate = true;
                customPropAttrs.DisplayName = Translator.TM("|Email Address|");
                customPropAttrs.Category = Translator.TM("|Customer|");

                return m_strCustomerMailAddress; 
            }
            set { m_strCustomerMailAddress = value; }
        }

        /// <summary>
        /// Customer contact info
        /// </summary>
        public string Contact
        {
            get 
            {
                //get custom property attributes
                CustomPropertyAttributes customPropAttrs = GetCustomPropertyAttributes("Contact");
                customPropAttrs.Translate = true;
                customPropAttrs.DisplayName = Translator.TM("|Contact Info|");
                customPropAttrs.Category = Translator.TM("|Customer|");

                return m_strContact; 
            }
            set { m_strContact = value; }
        }

        /// <summary>
        /// Customer phone numbers
        /// </summary>
        public string PhoneNumbers
        {
            get 
            {
                //get custom property attributes
                CustomPropertyAttributes customPropAttrs = GetCustomPropertyAttributes("PhoneNumbers");
                customPropAttrs.Translate = true;
                customPropAttrs.DisplayName = Translator.TM("|Phone Numbers|");
                customPropAttrs.Category = Translator.TM("|Customer|");

                return m_strPhoneNumbers; 
            }
            set { m_strPhoneNumbers = value; }
        }

        /// <summary>
        /// Company office
        /// </summary>
        public GalvatecOffice Office
        {
            get { return m_Office; }
        }

        /// <summary>
        /// License Id
        /// </summary>
        public int LicenseId
        {
            get { return m_iLicenseId; }
        }

        /// <summary>
        /// Basic constructor: stores every shared field and leaves both version fields null. The
        /// other two constructors call it first.
        /// </summary>
        public ActivationRequest(Product pr, string strCustomerName, string strCustomerMailAddress, string strContact, string strPhoneNumbers, zenraVio.Locations.GalvatecOffice office, int iLicenseId)
        {
            m_Product = pr;
            m_strCustomerName = strCustomerName;
            m_strCustomerMailAddress = strCustomerMailAddress;
            m_strContact = strContact;
            m_strPhoneNumbers = strPhoneNumbers;
            m_Office = office;
            m_iLicenseId = iLicenseId;
        }

        /// <summary>
        /// Chains to the basic constructor, then records the sub-version, which
        /// ProductVersionAssociated prefers.
        /// </summary>
        public ActivationRequest(Product pr, CPSubVersion cpsv, string strCustomerName, string strCustomerMailAddress, string strContact, string strPhoneNumbers, zenraVio.Locations.GalvatecOffice office, int iLicenseId)
            : this(pr, strCustomerName, strCustomerMailAddress, strContact, strPhoneNumbers, office, iLicenseId)
        {
            m_cpsv = cpsv ;
        }

        /// <summary>
        /// Chains to the basic constructor, then records an explicit version, which is reported
        /// while no sub-version is set.
        /// </summary>
        public ActivationRequest(Product pr, ProductVersion pv, string strCustomerName, string strCustomerMailAddress, string strContact, string strPhoneNumbers, zenraVio.Locations.GalvatecOffice office, int iLicenseId)
            : this(pr, strCustomerName, strCustomerMailAddress, strContact, strPhoneNumbers, office, iLicenseId)
        {
            m_ProductVersion = pv ;
        }
    }
}
