using System;
using lordaLio.galvatecFPWrapper;

namespace zenraVio.Licensing
{
    /// <summary>
    /// Expiry of a product's licence: the expiration date and the fingerprint status it came with.
    /// DaysToExpire is negative once the date has passed.
    /// </summary>
    public class ExpirationInfo
    {
        public ExpirationInfo(DateTime dtExpirationDate, FPSingletonWrapper.FPStatus licenseStatus)
        {
            ExpirationDate = dtExpirationDate;
            LicenseStatus = licenseStatus;
        }

        public DateTime ExpirationDate { get; }

        public FPSingletonWrapper.FPStatus LicenseStatus { get; }

        public int DaysToExpire { get { return (ExpirationDate.Date - DateTime.Today).Days; } }

        public bool IsProductExpired { get { return DaysToExpire < 0; } }
    }
}
