/*
 * Chamfer feed shapes and sides; None is zero for the side.
 */
namespace lordaLio.BraneFen {

	public enum AnalysedChamferFeedType {
		ChamferRound,
		Chamfer45,
		Chamfer90
	}

	public enum AnalysedChamferType {
		None,
		ExposedSide,
		OtherSide
	}
}
