/*
 * Profile shapes coded 0 to 14, with Rectangular as the default. Circle is appended at 14, after
 * Custom.
 */
namespace lordaLio.BraneFen {
	public enum ShapeType {
		Rectangular = 0,
		Round = 1,
		HalfRound = 2,
		QuarterRound = 3,
		Oval = 4,
		Arched = 5,
		Trapezoid = 6,
		Gothic = 7,
		IsocTriangle = 8,
		RightTriangle = 9,
		PeakPentagon = 10,
		Octagon = 11,
		Hexagon = 12,
		Custom = 13,
		Circle = 14
	}
}
