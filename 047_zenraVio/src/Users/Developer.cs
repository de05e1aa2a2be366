/*
 * Pairs a developer id with the account id it belongs to and, optionally, the DBUser loaded for
 * that account. ToString shows the login when the DBUser is known and the developer id otherwise.
 */
using zenraVio.DataBase;
using System;

namespace zenraVio.Users
{
    [Serializable]
    public class Developer
    {
        #region Fields
        /// <summary>
        /// Both ids start at -1; DeveloperManager only treats ids of 1 or more as real.
        /// </summary>
        private int m_iDeveloperId = -1;
        private int m_iAccountId = -1;
        private DBUser m_DBUser = null;
        #endregion


        #region Attributes
        public int DeveloperId
        {
            get
            {
                return m_iDeveloperId;
            }
        }

        public int AccountId
        {
            get
            {
                return m_iAccountId;
            }
        }

        public DBUser DBUserAssociated
        {
            get
            {
                return m_DBUser;
            }
            // Internal, so only code in this assembly can attach a DBUser after construction.
            internal set
            {
                m_DBUser = value;
            }
        }
        #endregion


        #region Constructors/Destructors
        public Developer(int iDeveloperId, int iAccountId)
        {
            m_iDeveloperId = iDeveloperId;
            m_iAccountId = iAccountId;
        }

        public Developer(int iDeveloperId, int iAccountId, DBUser dbUser):
            this(iDeveloperId, iAccountId)
        {
            m_DBUser = dbUser;
        }
        #endregion


        #region Methods
        public override string ToString()
        {
            if (m_DBUser == null)
            {
                return m_iDeveloperId.ToString();
            }

            return m_DBUser.Login;
        }
        #endregion
    }
}
