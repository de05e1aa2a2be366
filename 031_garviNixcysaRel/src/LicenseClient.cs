using System;
using System.Net;
using garviNix.IO.telbeNix;
using RestSharp;

namespace garviNix.cysaRel
{
    /// <summary>
    /// Client of the licence service for one platform: the logged-in user's credentials and the
    /// security passport check.
    /// </summary>
    public partial class LicenseClient
    {
        private readonly bool m_bLocalServer;

        public LicenseClient(bool localServer, PlatformType platformType)
        {
            m_bLocalServer = localServer;
            Platform = platformType;
        }

        public PlatformType Platform { get; }

        public Credentials Credentials { get; set; } = new Credentials();

        private ShareRequests m_ShareRequests;

        /// <summary>
        /// The requests to the licence and share services (the local server or the online one).
        /// </summary>
        public ShareRequests ShareRequests
        {
            get { return m_ShareRequests ?? (m_ShareRequests = new ShareRequests(m_bLocalServer)); }
        }

        /// <summary>
        /// The passport check: asks the licence service for the security passport of this machine
        /// (its name and the stored hardware key) for the application's platform and version, and
        /// evaluates it into a permit. A refused request gives the permit of no passport.
        /// </summary>
        public SecurityPermit GetSecurityPermit(AppInfo appInfo)
        {
            return new SecurityPermit(RequestSecurityPassport(appInfo), appInfo);
        }

        private ISecurityPassport RequestSecurityPassport(AppInfo appInfo)
        {
            if (appInfo == null)
                return null;
            RestResponse response = ShareRequests.SharerestClient.Execute(ShareRequests.GetSecurityPassportForUser(Credentials.Token ?? "",
                Environment.MachineName, Credentials.RefreshToken ?? "", appInfo.PlatformCode, AppInfo.MajorVersion.ToString()));
            if (response.StatusCode != HttpStatusCode.OK || string.IsNullOrEmpty(response.Content))
                return null;
            // The passport that a granting service returns has a format this tree does not hold,
            // so there is no reader for it here: it gives no passport either.
            return null;
        }

        /// <summary>
        /// The platform of a platform code ("ACA", "RVT", ...); ANY for an unknown code.
        /// </summary>
        public static PlatformType GetPlatformTypeByCode(string strPlatformCode)
        {
            PlatformType platformType;
            if (!string.IsNullOrEmpty(strPlatformCode) && Enum.TryParse(strPlatformCode, true, out platformType)
                && Enum.IsDefined(typeof(PlatformType), platformType))
                return platformType;
            return PlatformType.ANY;
        }
    }
}
