/*
 * Classifies an analysed cone drilling; None is zero, the default.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedConeDrillType
	{
		None,
		Perpendicular,
		Rotated,
		Tilted,
		Head,
		Axis5
	}
}
