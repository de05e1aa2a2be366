using garviNix.cysaRel;

namespace calvaTra.Licensing
{
    /// <summary>
    /// The product whose licence the support tools show.
    /// </summary>
    public class AppLicensingData
    {
        public AppInfo AppInfo { get; set; }

        public AppLicensingData(AppInfo appInfo)
        {
            AppInfo = appInfo;
        }
    }
}
