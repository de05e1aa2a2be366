using lordaLio.Collections;

namespace lordaLio.BraneFen {
	/// <summary>
	/// Defines conversion behaviour for an object that can have different mapping based on unit.
	/// </summary>
	public interface IConvertable {
		/// <summary>
		/// Converts unit-dependent values to the specified unit system using the current unit system
		/// as an implied basis for the conversion.
		/// </summary>
		/// <param name="toUnitSystem">The target unit system to convert values to.</param>
		void Convert(UnitSystem toUnitSystem);
	}
}
