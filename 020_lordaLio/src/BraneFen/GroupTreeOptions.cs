/*
 * Bit flags for group trees, so setting both options gives 1 | 2 = 3.
 */
using System;

namespace lordaLio.BraneFen {
	[Flags]
	public enum GroupTreeOptions {
		None                            = 0,
		IncludeNonDeliverableGroups     = 1 << 0,
		IncludeElementGroups            = 1 << 1
	}
}
