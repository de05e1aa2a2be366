/*
 * Text orientation modes, where Model is 0 and therefore the default.
 */
namespace lordaLio.BraneFen {
	public enum TextOrientationMode {
		Model = 0,
		Device = 1,
		DeviceX = 2
	}
}
