/*
 * Plain data holder for one license registration: customer, office, license id, product and
 * version, registration type and time, the computer and its user, and the generating user. It is
 * filled through the empty constructor plus setters or through the full constructor; no member
 * checks or transforms a value.
 */
using System;
using zenraVio.Locations;
using zenraVio.Registration;

namespace zenraVio.Licensing
{
    public class LicenseRegistrationTrace
    {
        public string CustomerName { get; set; }

        public GalvatecOffice GalvatecOfficeAssociated { get; set; }

        /// <summary>
        /// Has no sentinel default; a trace made with the empty constructor holds 0.
        /// </summary>
        public int LicenseId { get; set; }

        public string ProductName { get; set; }

        public RegistrationType RegistrationTypeAssociated { get; set; }

        public string HsbVersion { get; set; } 

        /// <summary>
        /// Registration Date and time.
        /// </summary>
        public DateTime RegistrationDate { get; set; }


        /// <summary>
        /// Computer Name.
        /// </summary>
        public string ComputerName { get; set; }

        /// <summary>
        /// User of the Computer.
        /// </summary>
        public string ComputerUserName { get; set; }


        /// <summary>
        /// User Generator.
        /// </summary>
        public string UserGenerator { get; set; }


        #region Empty Constructor
        public LicenseRegistrationTrace()
        {
        
        }
        #endregion Empty Constructor


        /// <summary>
        /// Copies each argument unchanged into its property, with hsbOffice going to
        /// GalvatecOfficeAssociated and registrationType to RegistrationTypeAssociated; nulls are
        /// stored as given.
        /// </summary>
        public LicenseRegistrationTrace(string strCustomerName, GalvatecOffice hsbOffice, int iLicenseId, string strProductName, RegistrationType registrationType, string strHsbVersion, DateTime registrationDate, string strComputerName, string strComputerUserName, string strUserGenerator)
        {
            this.CustomerName = strCustomerName;
            this.GalvatecOfficeAssociated = hsbOffice;
            this.LicenseId = iLicenseId;
            this.ProductName = strProductName;
            this.RegistrationTypeAssociated = registrationType;
            this.HsbVersion = strHsbVersion;
            this.RegistrationDate = registrationDate;
            this.ComputerName = strComputerName;
            this.ComputerUserName = strComputerUserName;
            this.UserGenerator = strUserGenerator;
        }
    }//End class
}
