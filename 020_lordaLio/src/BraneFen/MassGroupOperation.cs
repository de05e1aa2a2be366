/*
 * Group operations where None is -1, so the zero default is Additive.
 */
namespace lordaLio.BraneFen {
	public enum MassGroupOperation {
		None = -1,
		Additive = 0,
		Subtractive = 1,
		Intersect = 2,
		Combine = 3
	}
}
