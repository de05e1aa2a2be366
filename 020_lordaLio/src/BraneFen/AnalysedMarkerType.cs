/*
 * Marker kinds with explicit codes 0 to 3, so the zero default is None.
 */
namespace lordaLio.BraneFen {
	public enum AnalysedMarkerType {
		None = 0,
		Visible = 1,
		Shadow = 2,
		InVisible = 3
	}
}
