/*
 * Represents the logged-in account as one of two kinds. Each constructor sets
 * AccountTypeListAssociated to CUSTOMER or DEVELOPER and fills only the matching reference,
 * leaving the other null. Callers should therefore check the account type before reading
 * CustomerAssociated or DeveloperAssociated.
 */
using System;

namespace zenraVio.Users
{
    [Serializable]
    public class LoggedUser
    {
        #region Fields
        private AccountTypeList m_AccountTypeList;
        private Customer m_Customer = null;
        private Developer m_Developer = null;
        #endregion


        #region Attributes
        public AccountTypeList AccountTypeListAssociated
        {
            get
            {
                return m_AccountTypeList;
            }
        }

        public Customer CustomerAssociated
        {
            get
            {
                return m_Customer;
            }
        }

        public Developer DeveloperAssociated
        {
            get
            {
                return m_Developer;
            }
        }
        #endregion


        #region Constructors/Destructors
        public LoggedUser(Customer customer)
        {
            m_AccountTypeList = AccountTypeList.CUSTOMER;
            m_Customer = customer;
        }

        public LoggedUser(Developer developer)
        {
            m_AccountTypeList = AccountTypeList.DEVELOPER;
            m_Developer = developer;
        }
        #endregion
    }
}
