/*
 * Rabbet kinds coded 0 to 2, with None as the zero default.
 */
namespace lordaLio.BraneFen {
	public enum AnalysedRabbetType {
		None = 0,
		Perpendicular = 1,
		Axis5 = 2
	}
}
