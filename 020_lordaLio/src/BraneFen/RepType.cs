/*
 * Representation sources coded 0 to 3, with User as the zero default.
 */
namespace lordaLio.BraneFen {
	public enum RepType {
		User = 0,
		BuildIn = 1,
		Block = 2,
		Tsl = 3
	}
}
