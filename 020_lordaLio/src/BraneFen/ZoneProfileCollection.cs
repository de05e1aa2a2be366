/*
 * An ordered, editable collection of zone profiles with no added behavior.
 */
using System.Collections.ObjectModel;
using lordaLio.Collections;

namespace lordaLio.BraneFen {
	class ZoneProfileCollection:Collection<ZoneProfile> {
		public ZoneProfileCollection() {
			
		}
	}
}
