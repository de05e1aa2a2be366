/*
 * Hatch styles coded 0 to 4, with Off as the zero default.
 */
namespace lordaLio.BraneFen {
	public enum HatchType {
		Off = 0,
		Cross = 1,
		Hatch = 2,
		LeftHatch = 3,
		RightHatch = 4
	}
}
