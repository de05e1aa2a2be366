using System;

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
