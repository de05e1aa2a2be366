using zenraVio.Hardware;

namespace zenraVio.Acad
{
    public class AutocadVersion2000 : AutocadVersion
    {
        public AutocadVersion2000(OSPlatform osPlatform) : base(osPlatform) { }

        /// <summary>
        /// The same value on every platform; the platform passed in is not used.
        /// </summary>
        public override AcadVersion GetVersion()
        {
            return AcadVersion.k2000;
        }
    }
}
