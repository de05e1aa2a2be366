/*
 * Classifies an analysed frame nail; None is zero, the default.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedFrameNailType
	{
		None,
		Perpendicular,
		Rotated,
		Tilted,
		Head,
		Axis5
	}
}
