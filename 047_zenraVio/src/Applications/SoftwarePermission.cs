/*
 * Turns a release-state name into cumulative permission flags, where each state grants its own
 * flag plus the flags of the states before it. Release is always true, and the flags are read-only
 * outside this class, so only the constructors and GetSoftwarePermission set them.
 */
using zenraVio.Persistence;

namespace zenraVio.Applications
{
    public class SoftwarePermission
    {
        /// <summary>
        /// Matches the signature of GetSoftwarePermission: it takes a state name and returns a
        /// permission.
        /// </summary>
        public delegate SoftwarePermission delGetSoftwarePermission(string strVersionAllowed);

        private bool m_bRelease = true;
        public bool Release { get { return m_bRelease; } }

        private bool m_bUntestedServiceRelease = false;
        public bool UntestedServiceRelease { get { return m_bUntestedServiceRelease; } }

        private bool m_bBeta = false;
        public bool Beta { get { return m_bBeta; } }

        private bool m_bDevelopment = false;
        public bool Development { get { return m_bDevelopment; } }

        public SoftwarePermission()
        {
        }

        public SoftwarePermission(bool bUntestedServiceRelease, bool bBeta, bool bDevelopment)
        {
            m_bUntestedServiceRelease = bUntestedServiceRelease;
            m_bBeta = bBeta;
            m_bDevelopment = bDevelopment;
        }

        /// <summary>
        /// Passing false leaves all three optional flags false, the same as the parameterless
        /// constructor.
        /// </summary>
        public SoftwarePermission(bool bAddAll)
        {
            if (!bAddAll)
            {
                return;
            }
            m_bUntestedServiceRelease = bAddAll;
            m_bBeta = bAddAll;
            m_bDevelopment = bAddAll;
        }

        public static SoftwarePermission GetSoftwarePermission(string strReleaseState)
        {
            if (string.IsNullOrEmpty(strReleaseState) || string.Compare(strReleaseState, "NotSet", true) == 0)
            {
                return null;
            }

            SoftwarePermission sp = new SoftwarePermission();

            if (string.Compare(strReleaseState, "Release", true) == 0)
            {
                return sp;
            }

            // Flags are set before each compare, so states accumulate: ServiceRelease gives
            // UntestedServiceRelease, Beta adds Beta, and Development adds Development. Compares
            // ignore case. Any unknown name reaches the end and returns null, as do null, empty
            // and NotSet.
            sp.m_bUntestedServiceRelease = true;

            if (string.Compare(strReleaseState, "ServiceRelease", true) == 0)
            {
                return sp;
            }

            sp.m_bBeta = true;

            if (string.Compare(strReleaseState, "Beta", true) == 0)
            {
                return sp;
            }

            sp.m_bDevelopment = true;

            if (string.Compare(strReleaseState, "Development", true) == 0)
            {
                return sp;
            }

            return null;
        }
    }
}
