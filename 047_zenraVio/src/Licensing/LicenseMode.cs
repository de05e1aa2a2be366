namespace zenraVio.Licensing
{
    /// <summary>
    /// Lookup entry. Id and Description are fixed, while Mode can be renamed.
    /// </summary>
    public class LicenseMode
    {
        #region Private members

        private int m_iId = -1;
        private string m_strMode = "";
        private string m_strDescription = "";

        #endregion

        #region Constructors

        public LicenseMode(int iId, string strMode, string strDescription)
        {
            m_iId = iId;
            m_strMode = strMode;
            m_strDescription = strDescription;
        }

        #endregion

        #region Public properties

        public int Id
        {
            get { return m_iId; }
        }

        public string Mode
        {
            get { return m_strMode; }
            set { m_strMode = value; }
        }

        public string Description
        {
            get { return m_strDescription; }
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Mode is what appears wherever the object is turned into text, such as list controls.
        /// </summary>
        public override string ToString()
        {
            return m_strMode;
        }

        #endregion
    }
}
