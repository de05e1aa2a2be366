using System;
using lordaLio.galvatecFPWrapper;

namespace zenraVio.Licensing
{
    /// <summary>
    /// Expiry date and licence state of a product version; days are counted from today.
    /// </summary>
    public class ExpirationInfo
    {
        public ExpirationInfo(DateTime dtExpirationDate, FPSingletonWrapper.FPStatus licenseStatus)
        {
            ExpirationDate = dtExpirationDate;
            LicenseStatus = licenseStatus;
        }

        public DateTime ExpirationDate { get; private set; }

        public FPSingletonWrapper.FPStatus LicenseStatus { get; private set; }

        /// <summary>
        /// Days from today to the expiry date; negative once it has passed.
        /// </summary>
        public int DaysToExpire
        {
            get { return (int)(ExpirationDate.Date - DateTime.Today).TotalDays; }
        }

        public bool IsProductExpired
        {
            get { return DaysToExpire < 0; }
        }
    }
}
