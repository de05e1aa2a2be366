namespace calvaTra.Applications
{
    /// <summary>
    /// This class represents the permission on a product version
    /// </summary>
    public class productPermission
    {
        /// <summary>
        /// Both members may be null; callers above skip entries whose productVersion is null only
        /// in some paths.
        /// </summary>
        public productVersion? productVersion { get; set; }
        public string? versionAllowed { get; set; }


        public productPermission() { }
    }
}
