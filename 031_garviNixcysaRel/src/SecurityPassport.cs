/*
 * Holds one license passport's data as read-only values: the expiry date, a count per module name,
 * user info keys with their values, the allowed platform versions, a device count per platform,
 * and whether the passport is fingerprint based. Everything is set once in the constructor and
 * only read afterwards. Each query falls back to a neutral answer when its collection is null or
 * the key is absent: 0, an empty string, false or an empty sequence. SecurityPermit reads the
 * passport through ISecurityPassport and copies its values into its own dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace garviNix.cysaRel
{
    internal sealed class SecurityPassport : ISecurityPassport
    {
        // FINGERPRINT 
        // relevant fingerprint info is collected in the structures passed to the ctor
        // ==========
        internal SecurityPassport(DateTime validUntil,
                                  ReadOnlyDictionary<string,int> moduleCounts,
                                  ReadOnlyDictionary<string, string> userInfo,
                                  ReadOnlyCollection<PlatformVersion> platformVersionsAllowed,
                                  ReadOnlyDictionary<PlatformType, int> numberOfDevicesByPlatform,
                                  bool isIsFingerprintBased)
        {
            ValidUntil = validUntil;
            ModuleCounts = moduleCounts;
            UserInfo = userInfo;
            PlatformVersionsAllowed = platformVersionsAllowed;
            NumberOfDevicesByPlatform = numberOfDevicesByPlatform;
            IsFingerprintBased = isIsFingerprintBased;
        }

        private IReadOnlyDictionary<string, int> ModuleCounts { get; }
        private IReadOnlyDictionary<string, string> UserInfo { get; }

        private IReadOnlyCollection<PlatformVersion> PlatformVersionsAllowed { get; }

        private IReadOnlyDictionary<PlatformType, int> NumberOfDevicesByPlatform { get; }

        public DateTime ValidUntil { get; }

        public bool IsFingerprintBased { get; }

        public int GetCountForModule(string strModule)
        {
            // A module missing from the map and a module stored with count 0 both return 0, so
            // callers cannot tell them apart.
            if (ModuleCounts == null || !ModuleCounts.ContainsKey(strModule))
                return 0;

            return ModuleCounts[strModule];
        }

        public string GetUserInfo(string strUserKey)
        {
            // A missing key gives an empty string rather than null; CheckHardware in
            // SecurityPermit treats a blank "Hardware" value as a failed check.
            if (UserInfo == null || !UserInfo.ContainsKey(strUserKey))
                return "";

            return UserInfo[strUserKey];
        }

        public bool AllowsRunningVersion(PlatformVersion runningPlatformVersion)
        {
            // With no list, no version is allowed. Otherwise one entry accepting the running
            // version is enough.
            if (PlatformVersionsAllowed == null)
                return false;

            return PlatformVersionsAllowed.Any( pv => pv.AllowsRunningVersion(runningPlatformVersion));
        }

        public IReadOnlyDictionary<PlatformType, int> GetNumOfDevicesByPlatform()
        {
            // Returns the stored dictionary itself, which may be null;
            // SecurityPermit.GetNumOfDevicesPerPlatform handles the null case.
            return NumberOfDevicesByPlatform;
        }

        public IEnumerable<string> KnownModules()
        {
            if (ModuleCounts == null)
                return Enumerable.Empty<string>();

            // Known modules include those with a count of zero or less. For {A:2, B:0},
            // KnownModules gives A and B, while AllowedModules gives only A.
            return ModuleCounts.Keys;
        }

        public IEnumerable<string> AllowedModules()
        {
            if (ModuleCounts == null || ModuleCounts.Count == 0)
                return new List<string>();

            // Only strictly positive counts qualify, and the result is built into a list at call
            // time.
            return ModuleCounts.Where(entry => entry.Value > 0).Select(entry => entry.Key).ToList();
        }

        public IEnumerable<string> KnownUserInfo()
        {
            if (UserInfo == null)
                return Enumerable.Empty<string>();

            return UserInfo.Keys;
        }
    }
}
