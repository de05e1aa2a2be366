/*
 * Floors carried: negative codes mark NotUsed and NonLoadBearing, and the other values equal the
 * count.
 */
namespace lordaLio.BraneFen {
	public enum NumberOfFloorsToCarry {
		NotUsed = -2,
		NonLoadBearing = -1,
		Zero = 0,
		One = 1,
		Two = 2,
		Three = 3,
		Four = 4,
		Five = 5
	}
}
