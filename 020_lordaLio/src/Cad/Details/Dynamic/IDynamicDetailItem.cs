/*
 * Obsolete contract for an item that updates itself from a DetailContext.
 */
using System;

namespace lordaLio.Cad.Details.Dynamic
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public interface IDynamicDetailItem
	{
		void Update(DetailContext context);
	}
}
