/*
 * Single-letter codes E, G, O, S, T and X mapped in order to 0 through 5.
 */
namespace lordaLio.BraneFen {
	public enum TslType {
		E = 0,
		G = 1,
		O = 2,
		S = 3,
		T = 4,
		X = 5
	}
}
