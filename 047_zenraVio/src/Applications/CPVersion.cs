namespace zenraVio.Applications
{
    #region CPVersion class


    /////////////////////////////////////////////////////////////////////////////
    // CPVersion

    public class CPVersion
    {
        #region Private Fields

        /// <summary>
        /// Holds a CustomerProduct and a CPSubVersion together. Both are stored as given, null
        /// included, and no setters exist, so the pair is fixed after construction.
        /// </summary>
        private CustomerProduct m_cp;
        private CPSubVersion m_cpsv;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the CustomerProduct associated with the zenraVio.Applications.CPVersion.
        /// </summary>
        public CustomerProduct GetCustomerProduct
        {
            get { return m_cp; }
        }


        /// <summary>
        /// Gets the CPSubVersion associated with the zenraVio.Applications.CPVersion.
        /// </summary>
        public CPSubVersion GetCPSubVersion
        {
            get { return m_cpsv; }
        }


        #endregion

        #region Constructors

        /// <summary>
        /// Construct a zenraVio.Applications.CPVersion.
        /// </summary>
        public CPVersion(CustomerProduct cp, CPSubVersion cpsv)
        {
            m_cp = cp;
            m_cpsv = cpsv;
        }


        #endregion
    }


    #endregion
}
