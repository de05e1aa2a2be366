using System;

namespace zenraVio.Users
{
    /// <summary>
    /// Plain mutable holder for a member type's id, short type name and description; the
    /// constructor sets all three, and each can be changed later through its property.
    /// </summary>
    public class MemberType
    {
        #region Fields
        /// <summary>
        /// The only declared constructor always replaces these -1 and empty-string defaults with
        /// its arguments.
        /// </summary>
        private int m_iId = -1;
        private string m_strType = "";
        private string m_strDescription = "";
        #endregion


        #region Attributes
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

        public string Type
        {
            get
            {
                return m_strType;
            }
            set
            {
                m_strType = value;
            }
        }

        public string Description
        {
            get
            {
                return m_strDescription;
            }
            set
            {
                m_strDescription = value;
            }
        }
        #endregion


        #region Constructors/Destructors
        public MemberType(int iId, string strType, string strDescription)
        {
            m_iId = iId;
            m_strType = strType;
            m_strDescription = strDescription;
        }
        #endregion
    }
}
