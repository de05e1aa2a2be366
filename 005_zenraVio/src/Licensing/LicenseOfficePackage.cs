using System.Windows.Forms.VisualStyles;
using zenraVio.DataBase;

namespace zenraVio.Licensing
{
    /// <summary>
    /// The class that represents the relationship entity between a license and an office package.
    /// </summary>
    public class LicenseOfficePackage
    {
        /// <summary>
        /// Both ends may be null. The default constructor leaves them null, and the setters accept
        /// any value.
        /// </summary>
        private License m_License = null;
        /// <summary>
        /// The License
        /// </summary>
        public License LicenseAssociated
        {
            get
            {
                return m_License;
            }
            set
            {
                m_License = value;
            }
        }

        private OfficePackage m_OfficePackage = null;
        /// <summary>
        /// The Office Package
        /// </summary>
        public OfficePackage OfficePackageAssociated
        {
            get
            {
                return m_OfficePackage;
            }
            set
            {
                m_OfficePackage = value;
            }
        }
        /// <summary>
        /// The default constructor.
        /// </summary>
        public LicenseOfficePackage()
        {

        }

        /// <summary>
        /// The constructor. 
        /// Links the given License with the given Office Package.
        /// </summary>
        /// <param name="license">The License.</param>
        /// <param name="officePackage">The Office Package.</param>
        public LicenseOfficePackage(License license, OfficePackage officePackage)
        {
            // No null checks are made; the given objects are stored as they are.
            m_License = license;
            m_OfficePackage = officePackage;
        }


    }
}
