/*
 * Inventory entry with unique id, name and InventoryItemType, offering typed key lookup with a
 * default.
 */
using System;

namespace garviNix.BraneFen.ProjectInventory
{
	public interface IInventoryItem : ICloneable
	{
		InventoryItemType ItemType { get; }
		String UniqueId { get; }
		String InventoryName { get; }
		T Get<T>(String key, T defaultValue);
	}

	public enum InventoryItemType
	{
		Unkown,
		Beam,
		Sheet,
		Sip,
		TslInstance
	}
}
