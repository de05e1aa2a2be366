/*
 * Read-only record of a mail recipient: a display name, an address, the company and user type it
 * belongs to, and whether it receives build error notifications. The constructor fixes every
 * value, and the class exposes them only through getters.
 */
using zenraVio.Companies;
using zenraVio.Properties;
using System;

namespace zenraVio.Users
{
    [Serializable]
    public class EmailAccount
    {
        #region Fields
        private string m_strName = "";
        private string m_strEmailAddress = "";
        private Company m_Company;
        private UserType m_UserType;
        private bool m_bReceiveBuildErrorNotifications;
        #endregion


        #region Attributes
        public string Name
        {
            get
            {
                return m_strName;
            }
        }

        public string EmailAddress
        {
            get
            {
                return m_strEmailAddress;
            }
        }

        public Company CompanyAssociated
        {
            get
            {
                return m_Company;
            }
        }

        public UserType UserType
        {
            get
            {
                return m_UserType;
            }
        }

        public bool ReceiveBuildErrorNotifications
        {
            get
            {
                return m_bReceiveBuildErrorNotifications;
            }
        }
        #endregion


        #region Constructors/Destructors
        /// <summary>
        /// Stores each argument exactly as given, without checks; a null name or address replaces
        /// the empty-string default with null.
        /// </summary>
        public EmailAccount(string strName, string strEmailAddress, Company company, UserType userType, bool bReceiveBuildErrorNotifications)
        {
            m_strName = strName;
            m_strEmailAddress = strEmailAddress;
            m_Company = company;
            m_UserType = userType;
            m_bReceiveBuildErrorNotifications = bReceiveBuildErrorNotifications;
        }
        #endregion
    }
}
