/*
 * Unit notations coded 0 to 6, with Default as the zero value.
 */
namespace lordaLio.BraneFen {
	public enum UnitNotation {
		Default = 0,
		Scientific = 1,
		Decimal = 2,
		Engineering = 3,
		Architectural = 4,
		Fractional = 5,
		Truss = 6
	}
}
