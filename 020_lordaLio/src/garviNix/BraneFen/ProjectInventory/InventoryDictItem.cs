/*
 * A project dictionary object that holds a free-form member map of inventory values. Its unique id
 * is its handle's text. The item type is kept as a string inside the same map. ToMap nests the
 * base object's map under "DictObject" and the members under "Map". FromMap and the map
 * constructor read both parts back through LoadInventoryDictItemFromMap.
 */
using System;
using lordaLio.BraneFen;
using lordaLio.Collections;

namespace garviNix.BraneFen.ProjectInventory
{
	[DictionaryObjectCollection]
	public class InventoryDictItem : DictionaryObject, IInventoryItem, ICloneable
	{
		public new static readonly string ItemTypeMapKey = "garvinix ItemType";

		public static readonly string MemberMapKey = "Map";

		public string UniqueId => Handle.ToString();

		public string InventoryName => base.Name;

		public HsbMap Map { get; } = new HsbMap();

		public InventoryDictItem()
			: this(Handle.NullHandle)
		{
		}

		public InventoryDictItem(Handle handle)
			: base(handle)
		{
		}

		public InventoryDictItem(HsbMap map, Project parentProject)
			: base(map.GetMap("DictObject"))
		{
			LoadInventoryDictItemFromMap(map, this);
		}

		public InventoryItemType ItemType
		{
			get
			{
				// The stored name is parsed ignoring case. A missing or unparsable value gives
				// Unkown.
				if (Enum.TryParse<InventoryItemType>(Map.Get(ItemTypeMapKey, InventoryItemType.Unkown.ToString()), ignoreCase: true, out var result))
				{
					return result;
				}
				return InventoryItemType.Unkown;
			}
			set
			{
				// The type is stored as its enum name, not its number, so ItemType reads it back
				// by name.
				Map.SetAddString(ItemTypeMapKey, value.ToString());
			}
		}

		public T Get<T>(string key, T defaultValue)
		{
			return Map.Get(key, defaultValue);
		}

		public override object Clone()
		{
			// The copy starts with a null handle, and CopyMembersTo carries over the base state.
			// Map entries are cloned one by one so the copy shares no entries with the original.
			InventoryDictItem copy = new InventoryDictItem();
			CopyMembersTo(copy);
			Map.ForEach(delegate(HsbMapEntry e)
			{
				copy.Map.Add(e.Clone() as HsbMapEntry);
			});
			return copy;
		}

		public override HsbMap ToMap()
		{
			HsbMap hsbMap = new HsbMap("InventoryDictItem", MapType.Object)
			{
				UnitSystem = UnitSystem
			};
			hsbMap.Add("MAV", 1);
			hsbMap.Add("MIV", 1);
			// The base map is nested under "DictObject", where FromMap and the map constructor
			// look for it.
			hsbMap.Add("DictObject", base.ToMap());
			HsbMap value = ((HsbMapEntry)Map).Clone() as HsbMap;
			hsbMap.Add(MemberMapKey, value);
			return hsbMap;
		}

		protected override void FromMap(HsbMap map)
		{
			base.FromMap(map.GetMap("DictObject"));
			LoadInventoryDictItemFromMap(map, this);
		}

		private static void LoadInventoryDictItemFromMap(HsbMap map, InventoryDictItem dictItem)
		{
			HsbMap map2 = map.GetMap(MemberMapKey);
			dictItem.Map.Clear();
			// Map is cleared and given the outer map's unit system even when no member map exists.
			// In that case the item ends up with no values.
			dictItem.Map.UnitSystem = map.UnitSystem.Clone();
			if (map2 != null)
			{
				map2.ForEach(delegate(HsbMapEntry e)
				{
					dictItem.Map.Add(e.Clone() as HsbMapEntry);
				});
			}
		}
	}
}
