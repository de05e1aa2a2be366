/*
 * Holds one software version row: its id, its version text and whether approval is required. These
 * are set by the constructor and read-only afterwards.
 */
using System;

namespace zenraVio.Applications
{
    [Serializable]
    public class SoftwareVersion
    {
        private int m_iId = -1;
        public int Id { get { return m_iId; } }

        private string m_strVersion = "";
        public string Version { get { return m_strVersion; } }

        private bool m_bRequireApproval = false;
        public bool RequireApproval { get { return m_bRequireApproval; } }

        public SoftwareVersion(int iId, string strVersion, bool bRequireApproval)
        {
            m_iId = iId;
            m_strVersion = strVersion;
            m_bRequireApproval = bRequireApproval;
        }
    }
}
