/*
 * Edge recess kinds: NoEdgeRecess 0 as the default, Spline variants 1 to 7, then LetIn and
 * HeaderRecess.
 */
namespace lordaLio.BraneFen {
	public enum SipEdgeRecessType {
		NoEdgeRecess = 0,
		SplineDouble = 1,
		SplineIJoist = 2,
		Spline2xLumber = 3,
		SplineSingleLumber = 4,
		SplineSingleTopSkin = 5,
		SplineBlock = 6,
		SplineCustom = 7,
		LetIn = 8,
		HeaderRecess = 9
	}
}
