using zenraVio.Hardware;

namespace zenraVio.Acad
{
    public class AutocadVersion2005 : AutocadVersion
    {
        public AutocadVersion2005(OSPlatform osPlatform) : base(osPlatform) { }

        /// <summary>
        /// The same value on every platform; the platform passed in is not used.
        /// </summary>
        public override AcadVersion GetVersion()
        {
            return AcadVersion.k2005;
        }
    }
}
