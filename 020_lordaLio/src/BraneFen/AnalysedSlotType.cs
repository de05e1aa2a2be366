/*
 * Slot kinds coded 0 to 4, with None as the zero default.
 */
namespace lordaLio.BraneFen {
	public enum AnalysedSlotType {
		None = 0,
		Perpendicular = 1,
		Rotated = 2,
		Tilted = 3,
		Axis5 = 4
	}
}
