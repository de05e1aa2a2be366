using System;
using System.Collections.Generic;

namespace garviNix.cysaRel
{
    /// <summary>
    /// A licence security passport as the licence client reads it: expiry, module counts, user
    /// information, allowed platform versions and devices per platform.
    /// </summary>
    public interface ISecurityPassport
    {
        DateTime ValidUntil { get; }
        bool IsFingerprintBased { get; }
        int GetCountForModule(string strModule);
        string GetUserInfo(string strUserKey);
        bool AllowsRunningVersion(PlatformVersion runningPlatformVersion);
        IReadOnlyDictionary<PlatformType, int> GetNumOfDevicesByPlatform();
        IEnumerable<string> KnownModules();
        IEnumerable<string> AllowedModules();
        IEnumerable<string> KnownUserInfo();
    }
}
