/*
 * Mark text orientation and a signed horizontal text position, Left -1.
 */
namespace lordaLio.BraneFen {

	public enum AnalysedMarkTextOrientation {
		XP,
		YP,
		XN,
		YN
	}

	public enum AnalysedMarkXPosText {
		Left = -1,
		Center,
		Right
	}
}
