/*
 * Horizontal text alignment as signed codes: Left -1, Centre 0, Right 1.
 */
namespace lordaLio.BraneFen {
	public enum MarkTextAlignment {
		Left = -1,
		Centre = 0,
		Right = 1
	}
}
