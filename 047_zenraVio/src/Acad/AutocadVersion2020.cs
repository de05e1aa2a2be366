using zenraVio.Hardware;

namespace zenraVio.Acad
{
    public class AutocadVersion2020 : AutocadVersion
    {
        public AutocadVersion2020(OSPlatform osPlatform) : base(osPlatform) { }

        public override AcadVersion GetVersion()
        {
            // Always the x64 member, whatever platform was passed in.
            return AcadVersion.k2020_x64;
        }
    }
}
