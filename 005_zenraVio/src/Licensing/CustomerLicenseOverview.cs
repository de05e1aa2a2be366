namespace zenraVio.Licensing
{
    /// <summary>
    /// Overview of one licence of a customer: its status as read from its fingerprints.
    /// </summary>
    public class CustomerLicenseOverview
    {
        public LicenseStatusByFP LicenseStatusByFPAssociated { get; set; }
    }
}
