/*
 * Classifies an analysed Ari operation by orientation, including Head and Tenon variants; None is
 * zero.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedAriType
	{
		None,
		Perpendicular,
		Rotated,
		Tilted,
		Axis5,
		HeadPerpendicular,
		HeadSimpleAngled,
		HeadSimpleAngledTwisted,
		HeadSimpleBeveled,
		HeadCompound,
		TenonPerpendicular,
		TenonSimpleAngled,
		TenonSimpleAngledTwisted,
		TenonSimpleBeveled,
		TenonCompound
	}
}
