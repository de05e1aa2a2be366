/*
 * Records one login attempt: the credentials entered, the customer they were checked against, and
 * whether the attempt succeeded. CustomerLoginTryManager.AddUserLoginTry turns such a record into
 * a table row. That method needs CredentialsAssociated with a non-empty user name, and it reads
 * CustomerAssociated.CustomerId.
 */
using zenraVio.DataBase;

namespace zenraVio.Users
{
    public class CustomerLoginTry
    {
        #region Variables 
        
        private Credentials m_Credentials = null;
        private Customer m_Customer = null;
        private bool m_bIsSuccess = false;

        /// <summary>
        /// Stays -1 unless set through the property, since the constructor does not take it. The
        /// insert query computes its own row id and does not read this value.
        /// </summary>
        private int m_iId = -1;
        #endregion


        #region Properties
        public int Id
        {
            get
            {
                return m_iId;
            }
            set
            {
                m_iId = value;
            }
        }

        public Credentials CredentialsAssociated
        {
            get
            {
                return m_Credentials;
            }
            set
            {
                m_Credentials = value;
            }
        }

        public Customer CustomerAssociated
        {
            get
            {
                return m_Customer;
            }
            set
            {
                m_Customer = value;
            }
        }

        public bool IsSuccess
        {
            get
            {
                return m_bIsSuccess;
            }
            set
            {
                m_bIsSuccess = value;
            }
        }
        #endregion


        public CustomerLoginTry(Customer customer, Credentials credentials, bool bIsSuccess)
        {
            m_Customer = customer;
            m_Credentials = credentials;
            m_bIsSuccess = bIsSuccess;
        }
    }
}
