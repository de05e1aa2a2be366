/*
 * Production states where NotSet is 3, so the zero default is NotYetProduced.
 */
namespace lordaLio.BraneFen {
	public enum ProductionState {
		NotYetProduced = 0,
		AlreadyProduced = 1,
		DoNotProduce = 2,
		NotSet = 3
	}
}
