/*
 * Plain data holder pairing customer, office, license id, product, computer and computer user with
 * a NumberOfRegistrations count; it has the same identifying fields as LicenseRegistrationTrace
 * but no type, version, date or generator.
 */
using zenraVio.Locations;

namespace zenraVio.Licensing
{
    public class LicenseRegistrationsByFilters
    {
        public string CustomerName { get; set; }

        public GalvatecOffice GalvatecOfficeAssociated { get; set; }

        public int LicenseId { get; set; }

        public string ProductName { get; set; }

        /// <summary>
        /// Computer Name.
        /// </summary>
        public string ComputerName { get; set; }

        /// <summary>
        /// User of the Computer.
        /// </summary>
        public string ComputerUserName { get; set; }

        public int NumberOfRegistrations { get; set; }
        
        #region Empty Constructor
        public LicenseRegistrationsByFilters()
        {
        
        }
        #endregion Empty Constructor


        /// <summary>
        /// Copies each argument unchanged into its property; nothing is validated, so null strings
        /// and negative counts are stored as given.
        /// </summary>
        public LicenseRegistrationsByFilters(string strCustomerName, GalvatecOffice hsbOffice, int iLicenseId,  string strProductName, string strComputerName, string strComputerUserName, int iNumberOfRegistrations)
        {
            this.CustomerName = strCustomerName;
            this.GalvatecOfficeAssociated = hsbOffice;
            this.LicenseId = iLicenseId;
            this.ProductName = strProductName;
            this.ComputerName = strComputerName;
            this.ComputerUserName = strComputerUserName;
            this.NumberOfRegistrations = iNumberOfRegistrations;
        }

    } //End class
}
