/*
 * Clonable, map-serialisable alias of an inventory item with defaulted typed lookups.
 */
using lordaLio.Collections;
using System;

namespace garviNix.BraneFen.ProjectInventory
{
	public interface IInventoryAlias : ICloneable, IMapObject
	{
		IInventoryItem InventoryItem { get; }
		T Get<T>(String key, T defaultValue);
	}
}
