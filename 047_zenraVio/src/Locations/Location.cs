/*
 * Defines a read-only location record: an id, its company type, a name and a description, all
 * fixed by the constructor. ToString returns the name, so anything that formats a Location as text
 * shows that name.
 */
using zenraVio.Companies;

namespace zenraVio.Locations
{
    public class Location
    {
        #region Attributes

        /// <summary>
        /// The -1 default is always replaced, because the only constructor assigns the id.
        /// </summary>
        private int m_iId = -1;

        private CompanyType m_CompanyType = null;

        private string m_strLocationName = "";

        private string m_strDescription = "";

        #endregion Attributes

        #region Properties

        public int Id
        {
            get { return m_iId; }
        }

        public CompanyType CompanyTypeAssociated
        {
            get { return m_CompanyType; }
        }

        public string LocationName
        {
            get { return m_strLocationName; }
        }

        public string Description
        {
            get { return m_strDescription; }
        }
        #endregion Properties

        #region Constructor

        public Location(int iId, CompanyType companyType, string strLocationName,
            string strDescription)
        {
            m_iId = iId;
            m_CompanyType = companyType;
            m_strLocationName = strLocationName;
            m_strDescription = strDescription;
        }

        #endregion Constructor

        #region Public Methods

        public override string ToString()
        {
            // This returns null if the constructor received a null name.
            return m_strLocationName;
        }

        #endregion Public Methods
    }
}
