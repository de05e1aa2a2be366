/*
 * Holds a user's per-platform app permissions and caches them in one process-wide manager
 * instance. GetUserAppsPermissions returns the cached object unless a reload is asked for or
 * nothing is cached yet, and then fetches a new one from the licensing manager.
 * ReadUserAppsPermissions runs that fetch, sorts the outcome into a ReadUserAppsPermsResult, and
 * calls the optional callback only when the outcome is success.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace calvaTra.Applications
{
    public class UserAppsPermissions
    {
        public string email { get; set; }

        public string accountName { get; set; }

        public List<userPlatformPermission> userPlatformPermissions { get; set; }
    }

    public class UserAppsPermsManager
    {
        /// <summary>
        /// The static constructor creates the single instance before first use, and the private
        /// constructor stops any other code from creating more.
        /// </summary>
        static UserAppsPermsManager()
        {
            m_Instance = new UserAppsPermsManager();
        }

        public UserAppsPermissions UserAppsPermissionsAssociated
        {
            get { return m_userAppsPermissions; }
        }

        public static UserAppsPermsManager Instance
        {
            get { return m_Instance; }
        }

        private UserAppsPermsManager()
        {
            
        }

        /// <summary>
        /// This turns true after a fetch stores a non-null object, and turns false again if a later
        /// fetch stores null.
        /// </summary>
        public bool IsUserAppsPermissionsInUse()
        {
            if (m_userAppsPermissions != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// When bReload is false and an object is cached, the licensing manager is not called;
        /// otherwise the cache is overwritten, even with a null result.
        /// </summary>
        public async Task<UserAppsPermissions> GetUserAppsPermissions(bool bReload)
        {
            if (m_userAppsPermissions != null && bReload == false)
            {
                return m_userAppsPermissions;
            }

            m_userAppsPermissions = await Licensing.LicensingManager.Instance.GetUserAppsPermissions();
            
            return m_userAppsPermissions;
        }

        public async Task<ReadUserAppsPermsResult> ReadUserAppsPermissions(bool bReload, AsyncCallback callback = null)
        {
            m_userAppsPermissions = await GetUserAppsPermissions(bReload);
            if (m_userAppsPermissions == null)
            {
                return ReadUserAppsPermsResult.UserAccountNotValidated;
            }

            // A null list and an empty list both count as having no platform permissions.
            if (m_userAppsPermissions.userPlatformPermissions == null || m_userAppsPermissions.userPlatformPermissions.Count == 0)
            {
                return ReadUserAppsPermsResult.NoUserPlatformPermissions;
            }

            // The callback is reached only after both checks pass, and it receives a newly created
            // zenraVio.AsyncResult.
            if (callback != null)
            {
                zenraVio.AsyncResult asyncResult = new zenraVio.AsyncResult();
                callback(asyncResult);
            }

            return ReadUserAppsPermsResult.Success;
        }

        private static UserAppsPermsManager m_Instance;

        private UserAppsPermissions m_userAppsPermissions;
    }

    public class userPlatformPermission
    {
        public platform platform { get; set; }
    
        public List<module> modules { get; set; }

        public List<productPermission> productPermissions { get; set; }
    }

    public enum ReadUserAppsPermsResult
    {
        Unknown = -1,
        Success = 0,
        UserAccountNotValidated = 1,
        NoUserPlatformPermissions = 2,
    }

    public enum LicensingSystem
    {
        Fingerprint = 0,
        SecurityPassport = 1
    }
}
