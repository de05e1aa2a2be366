/*
 * Holds one license restriction type as an id, a type text and a description; the constructor sets
 * all three, and only Type can be changed afterwards.
 */
namespace zenraVio.Licensing
{
    public class LicenseRestrictionType
    {
        #region Properties

        /// <summary>
        /// The -1 default is always replaced, since the only constructor sets the id.
        /// </summary>
        private int m_iId = -1;
        public int Id
        {
            get { return m_iId; }
        }

        private string m_strType = "";
        public string Type
        {
            get { return m_strType; }
            set { m_strType = value; }
        }

        private string m_strDescription = "";
        public string Description
        {
            get { return m_strDescription; }
        }

        #endregion Properties


        #region Constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="iId"></param>
        /// <param name="strType"></param>
        /// <param name="strDescription"></param>
        public LicenseRestrictionType(int iId, string strType, string strDescription)
        {
            this.m_iId = iId;
            this.m_strType = strType;
            this.m_strDescription = strDescription;
        }
        #endregion Constructor

        /// <summary>
        /// Returns only Type, so a list bound to these objects shows the type text, not the
        /// description.
        /// </summary>
        public override string ToString()
        {
            return m_strType;
        }

    }
}
