/*
 * Classifies an analysed drilling; None is zero, the default value.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedDrillType
	{
		None,
		Perpendicular,
		Rotated,
		Tilted,
		Head,
		Axis5
	}
}
