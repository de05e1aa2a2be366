/*
 * Window kinds coded 0 to 16, with None as the default and Custom at 1. Both Uneven variants are
 * appended at 15 and 16.
 */
namespace lordaLio.BraneFen {
	public enum WindowType {
		None = 0,
		Custom = 1,
		Picture = 2,
		SingleHung = 3,
		DoubleHung = 4,
		Awning = 5,
		Casement = 6,
		Glider = 7,
		Transom = 8,
		PassThrough = 9,
		SingleCasement = 10,
		SingleHopper = 11,
		SingleAwning = 12,
		VerticalPivot = 13,
		HorizontalPivot = 14,
		UnevenSingleHung = 15,
		UnevenDoubleHung = 16
	}
}
