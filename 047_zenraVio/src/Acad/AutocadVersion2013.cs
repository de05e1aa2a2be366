using zenraVio.Hardware;

namespace zenraVio.Acad
{
    public class AutocadVersion2013 : AutocadVersion
    {
        public AutocadVersion2013(OSPlatform osPlatform) : base(osPlatform) { }

        public override AcadVersion GetVersion()
        {
            // Only x64 maps to the _x64 member; every other platform gives the plain one.
            if (this.OperatingSystemPlatform == OSPlatform.x64)
                return AcadVersion.k2013_x64;

            return AcadVersion.k2013;
        }
    }
}
