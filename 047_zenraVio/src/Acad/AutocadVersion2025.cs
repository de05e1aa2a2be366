/*
 * Reports the AcadVersion for AutoCAD 2025, with the OSPlatform stored by the base AutocadVersion
 * constructor.
 */
using zenraVio.Hardware;

namespace zenraVio.Acad
{
    public class AutocadVersion2025 : AutocadVersion
    {
        public AutocadVersion2025(OSPlatform osPlatform) : base(osPlatform) { }

        public override AcadVersion GetVersion()
        {
            OSPlatform osPlatform = this.OperatingSystemPlatform; // 86  OR 64;

            // Returns k2025_x64 whatever platform value was given.
            return AcadVersion.k2025_x64;
        }
    }
}
