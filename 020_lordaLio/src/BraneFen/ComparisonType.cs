/*
 * Operator codes 0 to 6, with the order running GT, LT, LE, GE.
 */
namespace lordaLio.BraneFen {
	public enum ComparisonType {
		EQ = 0,
		NE = 1,
		GT = 2,
		LT = 3,
		LE = 4,
		GE = 5,
		IN = 6
	}
}
