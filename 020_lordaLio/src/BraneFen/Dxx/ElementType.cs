/*
 * Element scope with implicit codes: All 0, Element 1, MultiElement 2.
 */
namespace lordaLio.BraneFen.Dxx {
	public enum ElementType {
		All,
		Element,
		MultiElement
	}
}
