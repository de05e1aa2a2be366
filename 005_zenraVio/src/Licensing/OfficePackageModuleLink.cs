namespace zenraVio.Licensing
{
    /// <summary>
    /// One module of one package assigned to one office.
    /// </summary>
    public class OfficePackageModuleLink
    {
        public int OfficeId { get; private set; }
        public int PackageId { get; private set; }
        public int ModuleId { get; private set; }

        public OfficePackageModuleLink(int iOfficeId, int iPackageId, int iModuleId)
        {
            OfficeId = iOfficeId;
            PackageId = iPackageId;
            ModuleId = iModuleId;
        }
    }
}
