/*
 * Pairs a customer name with a license id; the constructor sets both and there are no setters, so
 * the null and -1 field defaults are never observed.
 */
namespace zenraVio.Licensing
{
    public class CustomerLicense
    {
        public CustomerLicense( string strCustomerName, int iLicenseId )
        {
            m_strCustomerName = strCustomerName;
            m_iLicenseId = iLicenseId;
        }

        public string CustomerName
        {
            get{ return m_strCustomerName; }
        }
        
        public int LicenseId
        {
            get{ return m_iLicenseId; }
        }
        
        private string m_strCustomerName = null;
        private int m_iLicenseId = -1;
    }
}
