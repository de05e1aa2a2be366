/*
 * Dimension orientation codes: None 0, Parellel 1, Perpendicular 2.
 */
namespace lordaLio.BraneFen {
	public enum TslDimOrientation {
		None = 0,
		Parellel = 1,
		Perpendicular = 2
	}
}
