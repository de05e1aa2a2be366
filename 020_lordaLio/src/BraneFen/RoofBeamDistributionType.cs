/*
 * Roof beam distribution sides, with Unknown as the zero default.
 */
namespace lordaLio.BraneFen {
	public enum RoofBeamDistributionType {
		Unknown = 0,
		Left = 1,
		Right = 2,
		Middle = 3
	}
}
