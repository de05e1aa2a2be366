/*
 * Choices for how far a unit system change reaches, plus angle units.
 */
namespace lordaLio.Collections
{
  public enum ApplyUnitSystem
  {
    OnlyToCurrentMap,
    ToAllMaps,
    ToAllMapsAndConvertContents
  }
		public enum AngleUnit
		{
			Degrees,
			Radians,
			Unknown,
		}
}
