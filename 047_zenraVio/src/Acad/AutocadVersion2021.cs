using zenraVio.Hardware;

namespace zenraVio.Acad
{
    public class AutocadVersion2021 : AutocadVersion
    {
        public AutocadVersion2021(OSPlatform osPlatform) : base(osPlatform) { }

        public override AcadVersion GetVersion()
        {
            // Always the x64 member, whatever platform was passed in.
            return AcadVersion.k2021_x64;
        }
    }
}
