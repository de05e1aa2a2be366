using zenraVio;

namespace norraNia
{
    /// <summary>
    /// Help structure used to find AutoCAD installations
    /// </summary>

    public class InfoToInstallProfile
    {
        /// <summary>
        /// All three references are set only by the constructor and have no setters, so an instance
        /// keeps the same product and profiles for its whole life.
        /// </summary>
        private AcadProductInfo m_acadProduct = null;
        private AcadProfileInfo m_acadProfile = null;
        private AcadProfileInfo m_garviNixProfile = null;

        public AcadProductInfo AcadProduct
        {
            get { return m_acadProduct; }
        }

        public AcadProfileInfo AcadProfile
        {
            get { return m_acadProfile; }
        }

        public AcadProfileInfo GarviNixProfile
        {
            get { return m_garviNixProfile; }
        }

        /// <summary>
        /// Creates a new instance of this class
        /// </summary>
        /// <param name="acadProduct">The AutoCAD product info</param>
        /// <param name="acadProfile">The AutoCAD profile info</param>
        /// <param name="garviNixProfile">The GALVATEC-CAD profile info</param>

        public InfoToInstallProfile(AcadProductInfo acadProduct,
                             AcadProfileInfo acadProfile,
                             AcadProfileInfo garviNixProfile)
        {
            // The arguments are stored without checks, so any of the three may be null and callers
            // must test before use.
            m_acadProduct = acadProduct;
            m_acadProfile = acadProfile;
            m_garviNixProfile = garviNixProfile;
        }
    }
}
