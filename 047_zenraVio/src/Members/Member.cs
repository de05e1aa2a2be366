/*
 * Holds a member's data: id, member type, associated customer, names, email address, password and
 * activation flag. All of it is exposed through plain read-write properties with no checks or
 * database access. The password is stored and returned as the string it was given.
 */
namespace zenraVio.Members
{
    public class Member
    {
        #region Internal properties

            #region Main information
                private int					m_iId					= -1;
                /// <summary>
                /// May be null. Neither the constructor nor the setter rejects null, and the same
                /// holds for the customer below.
                /// </summary>
                private MemberType			m_MemberType			= null;
                private Users.Customer		m_Customer				= null;
                private string				m_strFirstName			= "";
                private string				m_strLastName			= "";
                /// <summary>
                /// The constructor doesn't take an email address, so it stays "" until EmailAddress
                /// is set.
                /// </summary>
                private string				m_strEmailAddress		= "";
                private string				m_strPassword			= "";
                /// <summary>
                /// False after construction. Only the IsActivated setter changes it.
                /// </summary>
                private bool				m_bIsActivated			= false;
            #endregion	// Main information

            #region External properties

                public int Id
                {
                    get { return m_iId; }
                    set { m_iId = value; }
                }
                public MemberType MemberTypeAssociated
                {
                    get { return m_MemberType; }
                    set { m_MemberType = value; }
                }
                public zenraVio.Users.Customer CustomerAssociated
                {
                    get { return m_Customer; }
                    set { m_Customer = value; }
                }
                public string FirstName
                {
                    get { return m_strFirstName; }
                    set { m_strFirstName = value; }
                }
                public string LastName
                {
                    get { return m_strLastName; }
                    set { m_strLastName = value; }
                }
                public string EmailAddress
                {
                    get { return m_strEmailAddress; }
                    set { m_strEmailAddress = value; }
                }
                public string Password
                {
                    get { return m_strPassword; }
                    set { m_strPassword = value; }
                }
                public bool IsActivated
                {
                    get { return m_bIsActivated; }
                    set { m_bIsActivated = value; }
                }

            #endregion	// External properties

        #endregion	// Internal properties

        #region Constructors

        /// <summary>
        /// Copies the arguments directly into the fields, with no checks. The email address and
        /// activation flag keep their defaults of "" and false.
        /// </summary>
        public Member(int iId, MemberType memberType, zenraVio.Users.Customer customer, string strFirstName, string strLastName, string strPassword)
        {
            m_iId					= iId;
            m_MemberType			= memberType;
            m_Customer				= customer;
            m_strFirstName			= strFirstName;
            m_strLastName			= strLastName;
            m_strPassword			= strPassword;
        }

        #endregion	// Constructors
    }
}
