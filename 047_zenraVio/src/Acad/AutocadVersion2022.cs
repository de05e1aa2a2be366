using zenraVio.Hardware;

namespace zenraVio.Acad
{
    public class AutocadVersion2022 : AutocadVersion
    {
        public AutocadVersion2022(OSPlatform osPlatform) : base(osPlatform) { }

        public override AcadVersion GetVersion()
        {
            // Always the x64 member, whatever platform was passed in.
            return AcadVersion.k2022_x64;
        }
    }
}
