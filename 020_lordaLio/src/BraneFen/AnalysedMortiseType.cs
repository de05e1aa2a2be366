/*
 * Mortise kinds coded 0 to 14, with None at 0 as the default. Both Twisted variants come last, at
 * 13 and 14, after the Tenon group.
 */
namespace lordaLio.BraneFen {
	public enum AnalysedMortiseType {
		None = 0,
		Perpendicular = 1,
		Rotated = 2,
		Tilted = 3,
		Axis5 = 4,
		HeadPerpendicular = 5,
		HeadSimpleAngled = 6,
		HeadSimpleBeveled = 7,
		HeadCompound = 8,
		TenonPerpendicular = 9,
		TenonSimpleAngled = 10,
		TenonSimpleBeveled = 11,
		TenonCompound = 12,
		HeadSimpleAngledTwisted = 13,
		TenonSimpleAngledTwisted = 14
	}
}
