namespace zenraVio.Applications
{
    /// <summary>
    /// A version folder of a product on a local server: its version and its version type.
    /// </summary>
    public class LSPSubVersion
    {
        public LSPSubVersion(ProductVersion pv, softVersionType svt)
        {
            VersionInfo = pv;
            SoftVersionType = svt;
        }

        public ProductVersion VersionInfo { get; set; }

        public softVersionType SoftVersionType { get; set; }

        /// <summary>
        /// The download-location name of the version (e.g. "v2952.12", "vu2950.233").
        /// </summary>
        public string GetDownLocName(bool bIncludeComment)
        {
            return CDownloadLocation.GetCDownLocNameFromVerNumber(VersionInfo.GetVersionAndServicePack(), SoftVersionType, bIncludeComment);
        }
    }
}
