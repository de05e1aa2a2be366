/*
 * Beam length adjustment, where Normal is 0 and so the default.
 */
namespace lordaLio.BraneFen {
	public enum BeamLengthCorrection {
		Normal = 0,
		Shorter = 1,
		Longer = 2
	}
}
