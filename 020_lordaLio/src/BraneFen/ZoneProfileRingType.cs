/*
 * Profile ring roles: Contour 0 as the default, Opening 1, ElementConnection 2.
 */
namespace lordaLio.BraneFen {
	public enum ZoneProfileRingType {
		Contour = 0,
		Opening = 1,
		ElementConnection = 2
	}
}
