/*
 * Turns a security passport and application info into a license verdict plus read-only data for
 * callers. The constructor runs its checks in order: application info present, passport present,
 * passport expiry and allowed version, then hardware. The first failure stores a translated reason
 * and returns. A failed permit keeps IsValid false and holds empty dictionaries. Only after every
 * check passes does the constructor copy module counts, device counts and user info from the
 * passport. It also adds environment facts, the license status and application details. The
 * parameterless constructor builds an empty, invalid permit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net;

namespace garviNix.cysaRel
{
    public sealed class SecurityPermit
    {
        #region USER DATA IN LICENSE CLIENT ARCHITECTURE
        // FOR TRIAL: USER DATA MUST ALWAYS (IN TRIAL VERSION AND IN LICENSED VERSION)
        // CONTAIN CLIENT INFORMATION SINCE CUSTOMERS CAN BUY LICENSES 
        // IF USER DATA IS EMPTY, ONLY TRIAL VERSION WILL RUN.

        // THUS, USER DATA ARE ALWAYS REQUIRED
        // IF MISSING, BAD FINGERPRINT IS ASSUMED
        // ====================
        #endregion

        public IReadOnlyDictionary<string, int> ModuleCounts { get; }

        /// <summary>
        /// Holds only modules with a positive count, as returned by the passport's AllowedModules.
        /// </summary>
        public IReadOnlyList<string> AllowedModules { get; }

        public IReadOnlyDictionary<PlatformType, int> NumOfDevicesByPLatform { get; }

        public IReadOnlyDictionary<string, string> UserInfo { get; }

        public IReadOnlyDictionary<string, string> ApplicationInfo { get; }

        public DateTime ValidUntil { get; }
        public bool IsValid { get; }

        /// <summary>
        /// Always false here; it is written into UserInfo["IsTrial"] as "False".
        /// </summary>
        public bool IsTrial => false; 

        /// <summary>
        /// ApplicationInfo receives the "IsFingerprintBased" key only on the success path, so an
        /// invalid permit reports false. The value is compared in lower case, so the "True"
        /// produced by bool.ToString matches.
        /// </summary>
        public bool IsFingerprintBased => ApplicationInfo.ContainsKey("IsFingerprintBased") && ApplicationInfo["IsFingerprintBased"].ToLower().Equals("true");

        public string IsInvalidReason { get; }

        /// <summary>
        /// Leaves NumOfDevicesByPLatform null; GetNumOfDevicesPerPlatform returns 0 in that case.
        /// </summary>
        internal SecurityPermit()
        {
            IsValid = false;
            ModuleCounts = new ReadOnlyDictionary<string, int>(new Dictionary<string, int>());
            AllowedModules = new ReadOnlyCollection<string>(new List<string>());
            UserInfo = new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());
            ApplicationInfo = new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());
            IsInvalidReason = string.Format(garviNix.Localisation.Localisation.Translate("|Empty security permit.|"));
            // A fixed past date, so any check of the form ValidUntil < DateTime.Now treats this
            // permit as expired.
            ValidUntil = new DateTime(1970, 1, 1);
        }

        internal SecurityPermit(ISecurityPassport passport, AppInfo appinfo)
        {
            // Defaults come first so that every early return leaves IsValid false and non-null,
            // empty collections.
            IsValid = false;
            ModuleCounts = new ReadOnlyDictionary<string, int>(new Dictionary<string, int>());
            AllowedModules = new ReadOnlyCollection<string>(new List<string>());
            NumOfDevicesByPLatform = new ReadOnlyDictionary<PlatformType, int>(new Dictionary<PlatformType, int>());
            UserInfo = new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());
            ApplicationInfo = new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());

            // QUICK RETURN
            // ============
            if (appinfo == null)
            {
                IsInvalidReason = string.Format(garviNix.Localisation.Localisation.Translate("|Invalid application information.|"));
                ValidUntil = new DateTime(1970, 1, 1);
                return;
            }
            // Application info is checked first, so when both arguments are null the
            // application-info reason is reported.
            if (passport == null)
            {
                IsInvalidReason = string.Format(garviNix.Localisation.Localisation.Translate("|User not logged in or no security passport provided.|"));
                ValidUntil = new DateTime(1970, 1, 1);
                return;
            }

            // CREATE APP INFO
            // ===============
            var runningPlatformVersion = new PlatformVersion(appinfo.PlatformCode, AppInfo.MajorVersion.ToString(), AppInfo.ReleaseState);
            string reason;
            // PassPortValidUntil returns either the passport's expiry or a fixed past date for a
            // disallowed version. One comparison therefore rejects both an expired passport and a
            // wrong version, and ValidUntil still records the date used.
            ValidUntil = PassPortValidUntil(passport, runningPlatformVersion, out reason);
            if (ValidUntil < DateTime.Now)
            {
                IsInvalidReason = reason;
                return;
            }

            PlatformType platfType = LicenseClient.GetPlatformTypeByCode(appinfo.PlatformCode);
            // The hardware check runs only after the date and version checks pass; on failure
            // ValidUntil keeps the passport's future date although IsValid stays false.
            if (!CheckHardware(passport, platfType))
            {
                IsInvalidReason = string.Format(garviNix.Localisation.Localisation.Translate("|Not authorized to run {0}.|"), runningPlatformVersion);
                return;
            }

            // Set before the data is copied. The "Authorized to run." text becomes
            // UserInfo["LicenseStatus"] below.
            IsValid = true;
            IsInvalidReason = string.Format(garviNix.Localisation.Localisation.Translate("|Authorized to run.|"));
            
            // MODULES
            // ============
            var dict = new Dictionary<string, int>();
            // Module counts come from KnownModules, so modules with a count of 0 appear here but
            // not in AllowedModules.
            passport.KnownModules().ToList().ForEach(k => { dict[k] = passport.GetCountForModule(k); });
            ModuleCounts = new ReadOnlyDictionary<string, int>(dict);
            AllowedModules = new ReadOnlyCollection<string>(passport.AllowedModules().ToList());
            // NUM OF DEVICES BY PLATFORM
            // ==========================
            NumOfDevicesByPLatform = passport.GetNumOfDevicesByPlatform();

            // USER INFO
            // ==========
            var dictUserInfo = new Dictionary<string, string>();
            // Passport entries are written first. AddPassportIndependentInfo and the three status
            // keys then overwrite any same-named entry; for example, a passport "UserName" is
            // replaced by Environment.UserName.
            passport.KnownUserInfo().ToList().ForEach(k => { dictUserInfo[k] = passport.GetUserInfo(k); });
            // ADD PASSPORT INDEPENDENT USER INFO - IF THIS IS NOT PRESENT, PASSPORT IS INVALID...
            // ==========
            AddPassportIndependentInfo(dictUserInfo);
            dictUserInfo["LicenseStatus"] = IsInvalidReason;
            dictUserInfo["IsTrial"] = IsTrial.ToString();
            // "D" is the long date pattern of the current culture, so the text depends on the
            // machine's locale.
            dictUserInfo["ValidUntil"] = ValidUntil.ToString("D");

            UserInfo = new ReadOnlyDictionary<string, string>(dictUserInfo);

            // APPLICATION INFO
            // ==========
            var dictAppInfo = new Dictionary<string, string>();
            // The passport's fingerprint flag is stored as text here, and the IsFingerprintBased
            // property reads it back.
            AddApplicationInfo(appinfo, runningPlatformVersion, passport.IsFingerprintBased, dictAppInfo);
            ApplicationInfo = new ReadOnlyDictionary<string, string>(dictAppInfo);
        }

        public int GetNumOfDevicesPerPlatform(PlatformType platfType)
        {
            // A null map (parameterless constructor) or an empty one, and any platform without an
            // entry, all give 0.
            if (NumOfDevicesByPLatform == null || NumOfDevicesByPLatform.Count == 0)
                return 0;
            if (!NumOfDevicesByPLatform.ContainsKey(platfType))
                return 0;

            return NumOfDevicesByPLatform[platfType];
        }


        private void AddApplicationInfo(AppInfo appinfo, PlatformVersion plfvers, bool isFpBased, Dictionary<string, string> dict)
        {
            dict["PlatformVersion"] = plfvers.ToString();
            dict["InstallFolder"] = AppInfo.InstallFolder;
            dict["BuildDate"] = AppInfo.BuildDate;
            dict["LanguageCode"] = appinfo.LanguageCode;
            dict["PlatformCode"] = appinfo.PlatformCode;
            dict["ProductDescription"] = appinfo.ProductDescription;
            // RunningOn is omitted entirely when it is null or empty, so readers must check for
            // the key.
            if (!string.IsNullOrEmpty(appinfo.RunningOn))
                dict["RunningOn"] = appinfo.RunningOn;
            dict["IsFingerprintBased"] = isFpBased.ToString();
        }

        private void AddPassportIndependentInfo(Dictionary<string, string> dict)
        {
            dict["UserName"] = Environment.UserName;
            dict["ComputerName"] = Environment.MachineName;
            dict["ComputerOS"] = Environment.OSVersion.ToString();
            dict["FQDName"] = GetFQDN();
        }


        private static string GetFQDN()
        {
            // The DNS domain suffix is appended to the host name only when the host name does not
            // already end with it. For example, host "srv" with domain "corp.local" gives
            // "srv.corp.local", while "srv.corp.local" stays unchanged.
            string domainName = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().DomainName;

            string dn = Dns.GetHostName();

            domainName = "." + domainName;
            if (!dn.EndsWith(domainName))
                dn += domainName;

            return dn;
        }

        /// <summary>
        /// Returns the value as text, or an empty string when the key is missing, the value is null
        /// or any exception is thrown.
        /// </summary>
        private static string GetRegValue(string strPath, string strKey )
        {
            try
            {
                using ( var regkey = zenraVio.GalvatecIO.GetLoggedInUserRegistryKey(strPath, false))
                {
                    object value = regkey?.GetValue(strKey);
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        private void LogInfo( string strInfo)
        {
            // Writes the text to the Windows "Application" event log under the source named on the
            // next line.
            EventLog log = new EventLog("Application");
            log.Source = "galvatecServerLicensing";
            log.WriteEntry(strInfo);
        }

        /// <summary>
        /// Decides in order. A blank passport "Hardware" value fails. A value containing ':' goes
        /// to the fingerprint matcher. A WebApp with a client settings file passes. Otherwise the
        /// value must equal the stored refresh token, read from the token file for WebApp and from
        /// the registry otherwise.
        /// </summary>
        private bool CheckHardware(ISecurityPassport passport, PlatformType platfType)
        {
            if (passport == null)
                return false;

            // The galvatecServerLM count is passed to the fingerprint matcher, which is only used
            // when the hardware string contains ':'.
            int nOccur = passport.GetCountForModule("galvatecServerLM");

            string strHardware = passport.GetUserInfo("Hardware");
            if ( string.IsNullOrWhiteSpace(strHardware))
                return false;

            if (strHardware.Contains(':'))
            {
                return lordaLio.galvatecFPWrapper.FPSingletonWrapper.TheOnly.HardwareMatches(nOccur, strHardware);
            }

            if (platfType == PlatformType.WebApp &&
                LicenseDataManager.Instance.ExistsHsbMakeClientSettingsFile())
            {
                // we are running in docker/webapp scenario
                // we cannot control hardware within webapp
                // in any case, this is not the right place to check the client's hardware
                // webapp hardware is validated with the jwt token that is passed between api and webapp
                return true;
            }

            string strStoredHardware = "";
            if (platfType == PlatformType.WebApp)
            {
                // we are running in webapp scenario
                // we cannot use registry, thus will determine hardware-related value from token file
                strStoredHardware = LicenseDataManager.Instance.GetRefreshToken();
            } else {
                 strStoredHardware = GetRegValue(RegistryPaths.Credentials, RegistryPaths.RefreshToken);
            }

            // Uses exact, case-sensitive string equality. An empty stored value never matches,
            // because strHardware was already required to be non-blank.
            return strHardware == strStoredHardware;
        }

        /// <summary>
        /// Expiry is checked before the version; the reason is empty only when both checks pass.
        /// </summary>
        private DateTime PassPortValidUntil(ISecurityPassport passport, PlatformVersion runningPlatformVersion, out string reason)
        {
            if (passport.ValidUntil < DateTime.Now)
            {
                reason = garviNix.Localisation.Localisation.Translate("|Security passport (aka fingerprint) expired|");
                // Returns the passport's own past date, so the permit's ValidUntil shows when the
                // passport expired.
                return passport.ValidUntil;

            }
            if (!passport.AllowsRunningVersion(runningPlatformVersion))
            {
                reason = string.Format(garviNix.Localisation.Localisation.Translate("|Version is not allowed for {0}|"), runningPlatformVersion);
                // A disallowed version gives the fixed past date even when the passport itself has
                // not expired.
                return new DateTime(1970, 1, 1);
            }

            reason = string.Empty;
            return passport.ValidUntil;
        }
    }
}
