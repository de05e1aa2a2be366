/*
 * Exposes an object's UnitSystem as a read-only property.
 */
using lordaLio.Collections;

namespace lordaLio.BraneFen {
	public interface IUnitSystemAware {
		UnitSystem UnitSystem { get; }
	}
}
