using System;

namespace garviNix.cysaRel
{
    /// <summary>
    /// Release states in order from the most to the least stable; NotSet is a version without one.
    /// The names are those SoftwarePermission.GetSoftwarePermission accepts.
    /// </summary>
    public enum ReleaseState
    {
        NotSet,
        Release,
        ServiceRelease,
        Beta,
        Development
    }

    /// <summary>
    /// A platform, a major version and a release state, written "PLATFORM MAJOR STATE" (for
    /// example "ACA 26 Release").
    /// </summary>
    public class PlatformVersion
    {
        public PlatformVersion(string strPlatformCode, string strMajorVersion, ReleaseState releaseState)
        {
            PlatformCode = strPlatformCode ?? "";
            MajorVersion = strMajorVersion ?? "";
            ReleaseState = releaseState;
        }

        public string PlatformCode { get; }
        public string MajorVersion { get; }
        public ReleaseState ReleaseState { get; }

        /// <summary>
        /// An allowed version lets a running version of the same platform and major version run
        /// when the running release state is as stable as the allowed one or more.
        /// </summary>
        public bool AllowsRunningVersion(PlatformVersion runningPlatformVersion)
        {
            if (runningPlatformVersion == null)
                return false;
            return string.Equals(PlatformCode, runningPlatformVersion.PlatformCode, StringComparison.OrdinalIgnoreCase)
                && MajorVersion == runningPlatformVersion.MajorVersion
                && runningPlatformVersion.ReleaseState != ReleaseState.NotSet
                && runningPlatformVersion.ReleaseState <= ReleaseState;
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", PlatformCode, MajorVersion, ReleaseState);
        }

        /// <summary>
        /// The release state named last in a version-allowed text; NotSet when there is none.
        /// </summary>
        public static ReleaseState GetReleaseStateFromVersionAllowed(string strVersionAllowed)
        {
            if (string.IsNullOrWhiteSpace(strVersionAllowed))
                return ReleaseState.NotSet;
            string[] tokens = strVersionAllowed.Trim().Split(' ');
            ReleaseState state;
            if (Enum.TryParse(tokens[tokens.Length - 1], true, out state) && Enum.IsDefined(typeof(ReleaseState), state))
                return state;
            return ReleaseState.NotSet;
        }
    }
}
