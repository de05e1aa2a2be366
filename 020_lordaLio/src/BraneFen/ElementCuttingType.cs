/*
 * Cutting side choice, where Both is 0 and therefore the default.
 */
namespace lordaLio.BraneFen {
	public enum ElementCuttingType {
		Both = 0,
		Front = 1,
		Back = 2
	}
}
