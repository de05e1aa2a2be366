/*
 * Special mill kinds coded 0 to 10. None is 0 and the default, and Simple takes 1.
 */
namespace lordaLio.BraneFen {
	public enum AnalysedSpecialMillType {
		None = 0,
		Simple = 1,
		Perpendicular = 2,
		Rotated = 3,
		Tilted = 4,
		Axis5 = 5,
		HeadPerpendicular = 6,
		HeadSimpleAngled = 7,
		HeadSimpleBeveled = 8,
		HeadSimpleAngledTwisted = 9,
		HeadCompound = 10
	}
}
