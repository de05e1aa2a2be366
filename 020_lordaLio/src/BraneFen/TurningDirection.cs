/*
 * Turning directions coded 0 to 2, with None as the zero default.
 */
namespace lordaLio.BraneFen {
	public enum TurningDirection {
		None = 0,
		WithCourse = 1,
		AgainstCourse = 2
	}
}
