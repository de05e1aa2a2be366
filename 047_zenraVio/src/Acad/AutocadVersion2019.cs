using zenraVio.Hardware;

namespace zenraVio.Acad
{
    public class AutocadVersion2019 : AutocadVersion
    {
        public AutocadVersion2019(OSPlatform osPlatform) : base(osPlatform) { }

        public override AcadVersion GetVersion()
        {
            // Always the x64 member, whatever platform was passed in.
            return AcadVersion.k2019_x64;
        }
    }
}
