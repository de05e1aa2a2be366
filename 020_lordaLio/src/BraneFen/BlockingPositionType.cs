/*
 * Blocking placement codes: Front 0 as the default, Back 1, Both 2.
 */
namespace lordaLio.BraneFen {
	public enum BlockingPositionType {
		Front = 0,
		Back = 1,
		Both = 2
	}
}
