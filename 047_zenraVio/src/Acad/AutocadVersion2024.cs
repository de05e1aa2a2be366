using zenraVio.Hardware;

namespace zenraVio.Acad
{
    public class AutocadVersion2024 : AutocadVersion
    {
        public AutocadVersion2024(OSPlatform osPlatform) : base(osPlatform) { }

        public override AcadVersion GetVersion()
        {
            // Always the x64 member, whatever platform was passed in.
            return AcadVersion.k2024_x64;
        }
    }
}
