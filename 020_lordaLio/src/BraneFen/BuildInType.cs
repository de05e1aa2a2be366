/*
 * Build-in item kinds coded 0 to 7, with Bolt at 0 as the default.
 */
namespace lordaLio.BraneFen {
	public enum BuildInType {
		Bolt = 0,
		LagBolt = 1,
		Nut = 2,
		Washer = 3,
		ShearPlate = 4,
		Screw = 5,
		SplitRing = 6,
		WoodPeg = 7
	}
}
