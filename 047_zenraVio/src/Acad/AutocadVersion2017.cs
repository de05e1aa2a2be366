using zenraVio.Hardware;

namespace zenraVio.Acad
{
    public class AutocadVersion2017 : AutocadVersion
    {
        public AutocadVersion2017(OSPlatform osPlatform) : base(osPlatform) { }

        public override AcadVersion GetVersion()
        {
            // Only x64 maps to the _x64 member; every other platform gives the plain one.
            if (this.OperatingSystemPlatform == OSPlatform.x64)
                return AcadVersion.k2017_x64;

            return AcadVersion.k2017;
        }
    }
}
