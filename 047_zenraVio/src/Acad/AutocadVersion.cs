using zenraVio.Hardware;

namespace zenraVio.Acad
{
    /// <summary>
    /// An AutoCAD release on a platform, and whether its files are to be updated.
    /// </summary>
    public abstract class AutocadVersion
    {
        private readonly OSPlatform m_OperatingSystemPlatform;

        protected AutocadVersion(OSPlatform osPlatform)
        {
            m_OperatingSystemPlatform = osPlatform;
        }

        public OSPlatform OperatingSystemPlatform
        {
            get { return m_OperatingSystemPlatform; }
        }

        public bool Update { get; set; }

        public abstract AcadVersion GetVersion();
    }
}
