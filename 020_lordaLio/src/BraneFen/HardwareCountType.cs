/*
 * Hardware count kinds: Amount 0 as the default, then Length, Area, Volume.
 */
namespace lordaLio.BraneFen {
	public enum HardwareCountType {
		Amount = 0,
		Length = 1,
		Area = 2,
		Volume = 3
	}
}
