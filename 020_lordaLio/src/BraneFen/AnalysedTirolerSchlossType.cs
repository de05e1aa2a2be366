/*
 * TirolerSchloss kinds coded 0 to 3, with None as the zero default.
 */
namespace lordaLio.BraneFen {
	public enum AnalysedTirolerSchlossType {
		None = 0,
		Perpendicular = 1,
		Rotated = 2,
		Axis5 = 3
	}
}
