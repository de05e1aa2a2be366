using calvaTra.Applications;
using garviNix.cysaRel;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Net;
using System.Threading.Tasks;

namespace calvaTra.Licensing
{
    /// <summary>
    /// Client of the passport licensing for the updater and the support tools: whether this is a
    /// user version (a valid security passport on this machine) and the user's application
    /// permissions, both asked of the licence service through the licence client.
    /// </summary>
    public class LicensingManager
    {
        public delegate void LoginFinishedDel(bool bResult);

        public event EventHandler LoginStarted;
        public event LoginFinishedDel LoginFinished;

        public static LicensingManager Instance { get; } = new LicensingManager();

        private readonly LicenseClient m_LicenseClient = new LicenseClient(false, PlatformType.UPD);

        private LicensingManager() { }

        /// <summary>
        /// True only with a passport key on this machine and a valid permit for it.
        /// </summary>
        public bool IsUserVersion()
        {
            if (!SecurityPortal.IsPassportKeyCreated())
                return false;

            return m_LicenseClient.GetSecurityPermit(new AppInfo { PlatformCode = m_LicenseClient.Platform.ToString() }).IsValid;
        }

        /// <summary>
        /// The permissions of the logged-in user; null without a login or when the service refuses.
        /// </summary>
        public async Task<UserAppsPermissions> GetUserAppsPermissions()
        {
            LoginStarted?.Invoke(this, EventArgs.Empty);
            bool bResult = false;
            try
            {
                RestRequest request = m_LicenseClient.ShareRequests.GetUserAppsPermissions(m_LicenseClient.Credentials.Token ?? "", m_LicenseClient.Credentials.Email);
                if (request == null)
                    return null;

                RestResponse response = await m_LicenseClient.ShareRequests.SharerestClient.ExecuteAsync(request);
                if (response.StatusCode != HttpStatusCode.OK || string.IsNullOrEmpty(response.Content))
                    return null;

                UserAppsPermissions userAppsPermissions = JsonConvert.DeserializeObject<UserAppsPermissions>(response.Content);
                bResult = userAppsPermissions != null;
                return userAppsPermissions;
            }
            finally
            {
                LoginFinished?.Invoke(bResult);
            }
        }
    }
}
