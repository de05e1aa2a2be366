namespace zenraVio.Licensing
{
    /// <summary>
    /// A package found complete in a customer's licences, and how many times.
    /// </summary>
    public class PackageFromLicenses
    {
        public int PackageId { get; private set; }
        public int Amount { get; set; }

        public PackageFromLicenses(int iPackageId, int iAmount)
        {
            PackageId = iPackageId;
            Amount = iAmount;
        }
    }
}
