using zenraVio.Hardware;

namespace zenraVio.Acad
{
    public class AutocadVersion2016 : AutocadVersion
    {
        public AutocadVersion2016(OSPlatform osPlatform) : base(osPlatform) { }

        public override AcadVersion GetVersion()
        {
            // Only x64 maps to the _x64 member; every other platform gives the plain one.
            if (this.OperatingSystemPlatform == OSPlatform.x64)
                return AcadVersion.k2016_x64;

            return AcadVersion.k2016;
        }
    }
}
