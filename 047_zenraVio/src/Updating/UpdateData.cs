using zenraVio.Applications;

namespace zenraVio.Updating
{
    /// <summary>
    /// What an update of a product needs: the product, the licence and the version installed.
    /// </summary>
    public class UpdateData
    {
        public UpdateData() { }

        public UpdateData(string strProductName, int iLicenseId, ProductVersion pvCurrent)
        {
            ProductName = strProductName;
            LicenseId = iLicenseId;
            CurrentProductVersion = pvCurrent;
        }

        public string ProductName { get; set; }

        /// <summary>
        /// -1 marks a licence not set; IsDataValid needs 0 or more.
        /// </summary>
        public int LicenseId { get; set; } = -1;

        public ProductVersion CurrentProductVersion { get; set; }

        public bool IsDataValid
        {
            // An empty ProductName, a negative LicenseId or a null version makes the data invalid.
            get { return !string.IsNullOrEmpty(ProductName) && LicenseId >= 0 && CurrentProductVersion != null; }
        }

        public string GetValues()
        {
            // For logs. A null version prints as an empty value, e.g. "...\nCurrentProductVersion:
            // ".
            return "ProductName: " + ProductName + "\nLicenseId: " + LicenseId
                + "\nCurrentProductVersion: " + (CurrentProductVersion == null ? "" : CurrentProductVersion.FullVersion);
        }
    }
}
