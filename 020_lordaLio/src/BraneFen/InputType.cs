/*
 * Input sources, where Parameter is 0 and therefore the default.
 */
namespace lordaLio.BraneFen {
	public enum InputType {
		Parameter = 0,
		HsbDetails = 1,
		DDTDetails = 2
	}
}
