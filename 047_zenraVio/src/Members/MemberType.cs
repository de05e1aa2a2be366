/*
 * Holds a member type as an id, a type string and a description, all set by the constructor and
 * changeable through plain properties.
 */
using System;

namespace zenraVio.Members
{
    public class MemberType
    {
        #region Internal properties

            #region Main information
                private int					m_iId					= -1;
                private string				m_strType				= "";
                private string				m_strDescription		= "";
            #endregion	// Main information

            #region External properties
                public int Id
                {
                    get { return m_iId; }
                    set { m_iId = value; }
                }
                public string Type
                {
                    get { return m_strType; }
                    set { m_strType = value; }
                }
                public string Description
                {
                    get { return m_strDescription; }
                    set { m_strDescription = value; }
                }
            #endregion	// External properties

        #endregion	// Internal properties

        #region Constructors

        /// <summary>
        /// Stores the three values as given, so null strings are kept as null rather than the ""
        /// defaults.
        /// </summary>
        public MemberType(int iId, string strType, string strDescription)
        {
            m_iId				    = iId;
            m_strType				= strType;
            m_strDescription		= strDescription;
        }

        #endregion	// Constructors
    }
}
