/*
 * Classifies an analysed half cut; None is zero, the default.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedHalfCutType
	{
		None,
		Perpendicular,
		Rotated,
		Tilted,
		Axis5
	}
}
