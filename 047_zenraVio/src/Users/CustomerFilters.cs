/*
 * Carries the criteria for a customer search: an id and a name, each paired with a flag that says
 * whether to match on it, plus user type, country, city and office names, a license id and a
 * site-license state. The constructor sets every field, and each property can be changed
 * afterward. No member checks, validates or combines the values; how each criterion is applied is
 * left entirely to the code that reads this object.
 */
using zenraVio.Licensing;

namespace zenraVio.Users
{
    public class CustomerFilters
    {
        #region Variables

        /// <summary>
        /// These initial values (-1 ids, empty strings, Unassigned) last only until the constructor
        /// body runs, since the only constructor overwrites every one of them.
        /// </summary>
        private int m_iCustomerId = -1;
        private bool m_bMatchCustomerId = false;
        private string m_strCustomerName = "";
        private bool m_bMatchCustomerName = false;
        private string m_strUserType = "";

        private string m_strCountryName = "";
        private string m_strCityName = "";
        private string m_strOfficeName = "";

        private int m_iLicenseId = -1;
        private SiteLicenseStateFilter m_SiteLicStateFilter = SiteLicenseStateFilter.Unassigned;
        #endregion


        #region Properties
        public int CustomerId
        {
            get
            {
                return m_iCustomerId;
            }
            set
            {
                m_iCustomerId = value;
            }
        }

        /// <summary>
        /// Kept separate from CustomerId, so an id can be stored while matching on it is switched
        /// off.
        /// </summary>
        public bool MatchCustomerId
        {
            get
            {
                return m_bMatchCustomerId;
            }
            set
            {
                m_bMatchCustomerId = value;
            }
        }

        public string CustomerName
        {
            get
            {
                return m_strCustomerName;
            }
            set
            {
                m_strCustomerName = value;
            }
        }

        /// <summary>
        /// Kept separate from CustomerName, in the same way the id has its own flag.
        /// </summary>
        public bool MatchCustomerName
        {
            get
            {
                return m_bMatchCustomerName;
            }
            set
            {
                m_bMatchCustomerName = value;
            }
        }

        public string UserType
        {
            get
            {
                return m_strUserType;
            }
            set
            {
                m_strUserType = value;
            }
        }

        public string CountryName
        {
            get
            {
                return m_strCountryName;
            }
            set
            {
                m_strCountryName = value;
            }
        }

        public string CityName
        {
            get
            {
                return m_strCityName;
            }
            set
            {
                m_strCityName = value;
            }
        }

        public string OfficeName
        {
            get
            {
                return m_strOfficeName;
            }
            set
            {
                m_strOfficeName = value;
            }
        }

        public int LicenseId
        {
            get
            {
                return m_iLicenseId;
            }
            set
            {
                m_iLicenseId = value;
            }
        }

        public SiteLicenseStateFilter SiteLicenseStateFilterAssociated
        {
            get
            {
                return m_SiteLicStateFilter;
            }
            set
            {
                m_SiteLicStateFilter = value;
            }
        }
        #endregion


        #region Constructor & Destructors
        /// <summary>
        /// No parameterless constructor exists, so every caller must supply all ten criteria. The
        /// arguments are stored as given, with no range or null checks.
        /// </summary>
        public CustomerFilters(int iCustomerId, bool bMatchCustomerId, string strCustomerName, bool bMatchCustomerName, string strUserType, string strCountryName, string strCityName, string strOfficeName, int iLicenseId, SiteLicenseStateFilter siteLicStateFilter)
        {
            m_iCustomerId = iCustomerId;
            m_bMatchCustomerId = bMatchCustomerId;
            m_strCustomerName = strCustomerName;
            m_bMatchCustomerName = bMatchCustomerName;
            m_strUserType = strUserType;

            m_strCountryName = strCountryName;
            m_strCityName = strCityName;
            m_strOfficeName = strOfficeName;

            m_iLicenseId = iLicenseId;
            m_SiteLicStateFilter = siteLicStateFilter;
        }
        #endregion
    }
}
