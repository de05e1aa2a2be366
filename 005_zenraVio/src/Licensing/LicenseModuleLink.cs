using System.Windows.Forms.VisualStyles;
using zenraVio.DataBase;

namespace zenraVio.Licensing
{
    /// <summary>
    /// Class to hold the link between a license and a module.
    /// </summary>
    public class LicenseModuleLink
    {
        /// <summary>
        /// The -1 defaults are always replaced by the only constructor. Both ids are read-only
        /// afterwards and are not checked.
        /// </summary>
        private int m_iLicenseId = -1;
        /// <summary>
        /// Property that gets license id.
        /// </summary>
        public int LicenseId
        {
            get
            {
                return m_iLicenseId;
            }
        }
        private int m_iModuleId = -1;
        /// <summary>
        /// Property that gets module id.
        /// </summary>
        public int ModuleId
        {
            get
            {
                return m_iModuleId;
            }
        }

        public LicenseModuleLink(int iLicenseId, int iModuleId)
        {
            m_iLicenseId = iLicenseId;
            m_iModuleId = iModuleId;
        }
    }
}
