using zenraVio.Hardware;

namespace zenraVio.Acad
{
    public class AutocadVersion2023 : AutocadVersion
    {
        public AutocadVersion2023(OSPlatform osPlatform) : base(osPlatform) { }

        public override AcadVersion GetVersion()
        {
            // Always the x64 member, whatever platform was passed in.
            return AcadVersion.k2023_x64;
        }
    }
}
