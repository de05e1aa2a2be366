/*
 * Like AnalysedDoveType but with Simple inserted at 9, so each later member is one higher.
 */
namespace lordaLio.BraneFen
{
	public enum AnalysedHouseType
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
		Simple,
		TenonPerpendicular,
		TenonSimpleAngled,
		TenonSimpleBeveled,
		TenonCompound,
		HeadSimpleAngledTwisted,
		TenonSimpleAngledTwisted
	}
}
