using System;

namespace zenraVio.Licensing
{
    /// <summary>
    /// Contains data uses by License Registration.
    /// </summary>
    public class LicensesMaintenanceData
    {
        #region Properties

        /// <summary>
        /// Convert.ToDateTime(null) gives DateTime.MinValue, which stands for a date not yet set.
        /// </summary>
        private DateTime m_dtUpdatingDate = Convert.ToDateTime(null);
        /// <summary>
        /// Returns the Last Date that HSB_LICENSE_ACTIVATION Table was consulted.
        /// </summary>
        public DateTime UpdatingDate
        {
            get { return m_dtUpdatingDate; }
        }

        private DateTime m_dtExpirationDate = Convert.ToDateTime(null);
        /// <summary>
        /// Returns or sets the End Date of the Licenses Registration, because of the Subscription Model (Autorenew), this date is re-calculated when it expires.
        /// </summary>
        public DateTime ExpirationDate
        {
            get { return m_dtExpirationDate; }
            set
            {
                // Setting an equal value has no effect.
                if (m_dtExpirationDate == value)
                    return;

                m_dtExpirationDate = value;
            }
        }

        #endregion Properties


        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dtUpdatingDate"></param>
        /// <param name="dtExpirationDate"></param>
        public LicensesMaintenanceData(DateTime dtUpdatingDate, DateTime dtExpirationDate)
        {
            m_dtUpdatingDate = dtUpdatingDate;
            m_dtExpirationDate = dtExpirationDate;
        }


        #endregion Constructor
    }
}
