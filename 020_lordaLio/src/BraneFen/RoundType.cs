/*
 * Rounding modes where Automatic is -1, so the zero default is None.
 */
namespace lordaLio.BraneFen {
	public enum RoundType {
		Automatic = -1,
		None = 0,
		Round = 1,
		Relief = 2,
		RoundSmall = 3,
		ReliefSmall = 4,
		Rounded = 5,
		ExplicitRadius = 6
	}
}
