/*
 * Shoulder tenon kinds coded 0 to 8, with None as the zero default value.
 */
namespace lordaLio.BraneFen {
	public enum AnalysedShoulderTenonType {
		None = 0,
		Perpendicular = 1,
		Rotated = 2,
		Tilted = 3,
		Axis5 = 4,
		TenonPerpendicular = 5,
		TenonSimpleAngled = 6,
		TenonSimpleBeveled = 7,
		TenonCompound = 8
	}
}
