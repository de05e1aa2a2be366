using System;

namespace zenraVio.Cryptography
{
    /// <summary>
    /// Hash settings of the developer login. The salt is not part of this source tree: it is
    /// declared here without a value, so no developer login can be checked.
    /// </summary>
    public class HashSettings
    {
        private static readonly HashSettings m_Instance = new HashSettings();

        private readonly string m_strBshEdoc = null;

        public static HashSettings Instance { get { return m_Instance; } }

        private HashSettings() { }

        /// <summary>
        /// The salt of the developer login hashes; throws while no salt is set.
        /// </summary>
        public string GetBshEdoc()
        {
            if (m_strBshEdoc == null)
                throw new InvalidOperationException("The developer login salt is not set.");

            return m_strBshEdoc;
        }
    }
}
