namespace zenraVio.Licensing
{
    /// <summary>
    /// The LicenseAuthorizationManagerSettings.
    /// </summary>
    public class LicenseAuthorizationManagerSettings
    {
        /// <summary>
        /// Defaults to 1 day, but the only constructor always overwrites it.
        /// </summary>
        private int m_iMaxNumOfDaysToCheckExpiredLicenses = 1;
        /// <summary>
        /// The property that stablishes/gets the number of days to check back a fingerprint in case it has expired.
        /// 
        /// View Help|Remarks for more info
        /// </summary>
        /// <remarks>
        /// By default its value is 1 (so yesterday's license is valid if it has expired).
        /// This value is intended for a method validating a user authorization for a given day calling another method asking
        /// for the users fingerprint to be registered. We do this because the fingerprint registrer method is an async call and
        /// we want to take in mind that even if the fingerprint was computed as expired (if, acording to the calling method the fingerprint
        /// expiration date is inferior to today because its registration was not performed yet on the server), it could be treated as a valid 
        /// valid fingerprint because the calling method knows that the user/machine is valid because it has a registered fingerprint for 
        /// yesterday. If that's the case the method could check back the last valid fingerprint for that day.
        /// 
        /// Waiting for the registration of the fingerprint to happend could imply a longer time of awaiting for the authorized answer, and that's
        /// why this is an alternative that can be used. I strongly recommend doing this only when validating that a license is expired for the
        /// current day, but has yet to be updated from the Fingerprint registering method.
        /// </remarks>
        public int MaximunNumberOfDaysToCheckExpiredLicenses
        {
            get
            {
                return m_iMaxNumOfDaysToCheckExpiredLicenses;
            }
            set
            {
                // No range check is made, so zero or negative day counts are stored as given.
                m_iMaxNumOfDaysToCheckExpiredLicenses = value;
            }
        }
        /// <summary>
        /// This is the only constructor, so every instance carries the caller's value and the
        /// field's default of 1 never survives construction.
        /// </summary>
        public LicenseAuthorizationManagerSettings(int iMaxNumOfDaysToCheckExpiredLicenses)
        {
            m_iMaxNumOfDaysToCheckExpiredLicenses = iMaxNumOfDaysToCheckExpiredLicenses;
        }
    }
}
