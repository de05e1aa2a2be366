/*
 * Classifies an analysed dove operation; HeadSimpleAngledTwisted is 13 here but 7 in
 * AnalysedAriType.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedDoveType
	{
		None,
		Perpendicular,
		Rotated,
		Tilted,
		Axis5,
		HeadPerpendicular,
		HeadSimpleAngled,
		HeadSimpleBeveled,
		HeadCompound,
		TenonPerpendicular,
		TenonSimpleAngled,
		TenonSimpleBeveled,
		TenonCompound,
		HeadSimpleAngledTwisted,
		TenonSimpleAngledTwisted
	}
}
