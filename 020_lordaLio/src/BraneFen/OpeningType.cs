/*
 * Opening kinds coded 0 to 4, with None as the zero default.
 */
namespace lordaLio.BraneFen {
	public enum OpeningType {
		None = 0,
		Opening = 1,
		Window = 2,
		Door = 3,
		Assembly = 4
	}
}
