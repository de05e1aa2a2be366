/*
 * Nine configurations numbered 0 to 8, in three groups of Diagonal, Convex and Concave.
 */
namespace lordaLio.BraneFen {
	public enum AnalysedTirolerSchlossConfigurationType {
		kCDiagonal = 0,
		kCConvex = 1,
		kCConcave = 2,
		kTIDiagonal = 3,
		kTIConvex = 4,
		kTIConcave = 5,
		kTEDiagonal = 6,
		kTEConvex = 7,
		kTEConcave = 8
	}
}
