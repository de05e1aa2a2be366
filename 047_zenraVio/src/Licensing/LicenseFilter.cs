using zenraVio.Locations;

namespace zenraVio.Licensing
{
    /// <summary>
    /// Search criteria for licences. Office, mode and restriction type are fixed at construction.
    /// Only the inactive flag and the day limit can change afterwards.
    /// </summary>
    public class LicenseFilter
    {
        private GalvatecOffice m_GalvatecOffice;
        private LicenseMode m_LicenseMode;
        private LicenseRestrictionType m_LicenseRestrictionType;

        private bool m_bCheckInactiveLicenses;
        private int m_iMaxNumOfDaysToCheckExpiredLicenses;

        #region Public properties

        public GalvatecOffice Office
        {
            get { return m_GalvatecOffice; }
        }

        public LicenseMode LicenseModeAssociated
        {
            get { return m_LicenseMode; }
        }

        public LicenseRestrictionType LicenseRestrictionTypeAssociated
        {
            get { return m_LicenseRestrictionType; }
        }

        public bool CheckInactiveLicenses
        {
            get { return m_bCheckInactiveLicenses; }
            set { m_bCheckInactiveLicenses = value; }
        }

        /// <summary>
        /// Stored as given, with no range check, so zero or negative values pass through unchanged.
        /// </summary>
        public int MaximunNumberOfDaysToCheckExpiredLicenses
        {
            get { return m_iMaxNumOfDaysToCheckExpiredLicenses; }
            set { m_iMaxNumOfDaysToCheckExpiredLicenses = value; }
        }

        #endregion

        public LicenseFilter(GalvatecOffice office, LicenseMode licenseMode, LicenseRestrictionType licenseRestrictionType, bool bCheckInactiveLicenses, int iMaxNumberOfDaysToCheckExpiredLicenses)
        {
            m_GalvatecOffice = office;
            m_LicenseMode = licenseMode;
            m_LicenseRestrictionType = licenseRestrictionType;
            m_bCheckInactiveLicenses = bCheckInactiveLicenses;
            m_iMaxNumOfDaysToCheckExpiredLicenses = iMaxNumberOfDaysToCheckExpiredLicenses;
        }
    }
}
