/*
 * Holds a user name and password pair fixed at construction; CustomerLoginTry carries one, and the
 * login log built from it stores only the user name.
 */
namespace zenraVio.Users
{
    public class Credentials
    {
        #region Variables

        private string m_strUser = "";
        private string m_strPassword = "";
        #endregion


        #region Properties
        public string User
        {
            get
            {
                return m_strUser;
            }
        }

        public string Password
        {
            get
            {
                return m_strPassword;
            }
        }
        #endregion


        /// <summary>
        /// Values are stored exactly as given, so a null argument replaces the empty-string
        /// default.
        /// </summary>
        public Credentials(string strUser, string strPassword)
        {
            m_strUser = strUser;
            m_strPassword = strPassword;
        }
    }
}
