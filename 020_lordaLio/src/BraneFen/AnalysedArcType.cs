/*
 * Classifies an analysed arc operation; None is zero, the default.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedArcType
	{
		None,
		Perpendicular,
		Rotated,
		Tilted,
		Axis5
	}
}
