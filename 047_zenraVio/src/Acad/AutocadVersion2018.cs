using zenraVio.Hardware;

namespace zenraVio.Acad
{
    public class AutocadVersion2018 : AutocadVersion
    {
        public AutocadVersion2018(OSPlatform osPlatform) : base(osPlatform) { }

        public override AcadVersion GetVersion()
        {
            // Always the x64 member, whatever platform was passed in.
            return AcadVersion.k2018_x64;
        }
    }
}
