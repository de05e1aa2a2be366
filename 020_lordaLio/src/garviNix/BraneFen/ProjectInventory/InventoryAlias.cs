/*
 * An alias overlays its own value map on an inventory item in a project, and finds that item
 * lazily by its stored unique id. Get reads the alias's own values first, then the item's values.
 * InventoryAliases keeps aliases keyed by name and writes them into a parent map under
 * "InventoryAlias[]", storing each key as the child map's name. It reads them back the same way.
 * When an owning object moves to another project, OnObjectAddedToProject re-points each alias at
 * that project.
 */
using System;
using System.Collections.Generic;
using lordaLio.BraneFen;
using lordaLio.Collections;

namespace garviNix.BraneFen.ProjectInventory
{
	public class InventoryAlias : IInventoryAlias, ICloneable, IMapObject
	{
		public static readonly string MemberMapKey = "Map";

		public static readonly string InventoryUniqueIdMapKey = "InventoryUniqueId";

		private IInventoryItem m_inventoryItem;

		public Project Project { get; internal set; }

		public HsbMap Map { get; } = new HsbMap();

		private string m_inventoryUniqueId = "";

		public IInventoryItem InventoryItem
		{
			get
			{
				// The resolved item is cached only when the lookup returns an item. If Project is
				// null or the id is not found, the lookup is retried on every access.
				return m_inventoryItem ?? (m_inventoryItem = Project?.InventoryItemByHandle(m_inventoryUniqueId));
			}
			set
			{
				m_inventoryItem = value;
			}
		}

		public InventoryAlias(Project project)
		{
			Project = project;
		}

		internal void OnObjectAddedToProject(Project project)
		{
			if (Project != project)
			{
				// The item is read before Project changes, so it still resolves against the old
				// project. A dictionary item is then re-resolved in the new project; any other
				// item stays cached as it is.
				IInventoryItem inventoryItem = InventoryItem;
				Project = project;
				if (inventoryItem is InventoryDictItem dictItem && project != null)
				{
					m_inventoryItem = project.ResolveDictionaryObject(dictItem);
				}
			}
		}

		public object Clone()
		{
			InventoryAlias inventoryAlias = new InventoryAlias(Project);
			// Going through ToMap and FromMap gives the copy its own cloned member entries. The
			// item reference and the stored id are then copied directly. This overwrites the id
			// that FromMap took from the live item.
			inventoryAlias.FromMap(ToMap());
			inventoryAlias.m_inventoryItem = m_inventoryItem;
			inventoryAlias.m_inventoryUniqueId = m_inventoryUniqueId;
			return inventoryAlias;
		}

		public virtual HsbMap ToMap()
		{
			HsbMap hsbMap = new HsbMap();
			if (Map.Count > 0)
			{
				// The member map is written only when it is non-empty. It is cloned so that later
				// edits to Map don't change the returned map.
				HsbMap memberMap = ((HsbMapEntry)Map).Clone() as HsbMap;
				hsbMap.Add(MemberMapKey, memberMap);
			}
			// The live item's id is preferred. If there is no item, the stored id is used, which
			// defaults to "".
			string inventoryUniqueId = InventoryItem?.UniqueId ?? m_inventoryUniqueId;
			hsbMap.Add(InventoryUniqueIdMapKey, inventoryUniqueId, true);
			return hsbMap;
		}

		public void FromMap(HsbMap map)
		{
			// Existing values are dropped first. A missing member map leaves Map empty, and a
			// missing id becomes "".
			Map.Clear();
			Map.UnitSystem = map.UnitSystem.Clone();
			map.GetMap(MemberMapKey)?.ForEach(delegate(HsbMapEntry e)
			{
				Map.Add(e.Clone() as HsbMapEntry);
			});
			m_inventoryUniqueId = map.Get(InventoryUniqueIdMapKey, "");
		}

		/// <summary>
		/// A key in the alias's own Map overrides the item's value. Without a local value or an
		/// item, defaultValue is returned.
		/// </summary>
		public T Get<T>(string key, T defaultValue)
		{
			if (Map.ContainsKey(key))
			{
				return Map.Get(key, defaultValue);
			}
			IInventoryItem inventoryItem = InventoryItem;
			if (inventoryItem == null)
			{
				return defaultValue;
			}
			return inventoryItem.Get(key, defaultValue);
		}
	}
	public class InventoryAliases : Dictionary<string, IInventoryAlias>
	{
		public static readonly string InventoryAliasesMapKey = "InventoryAlias[]";

		public InventoryAliases()
		{
		}

		internal void OnObjectAddedToProject(Project project)
		{
			foreach (IInventoryAlias value in base.Values)
			{
				if (value is InventoryAlias inventoryAlias)
				{
					inventoryAlias.OnObjectAddedToProject(project);
				}
			}
		}

		public void LoadAliasesFromMap(HsbMap map, Project project)
		{
			// Existing aliases are discarded before loading. Each entry is keyed by its map name,
			// so two entries with the same name make Dictionary.Add throw.
			Clear();
			HsbMap map2 = map.GetMap(InventoryAliasesMapKey);
			if (!(map2 == null))
			{
				foreach (HsbMap entry in map2.GetEntries<HsbMap>())
				{
					InventoryAlias inventoryAlias = new InventoryAlias(project);
					if (inventoryAlias != null)
					{
						inventoryAlias.FromMap(entry);
						string mapName = entry.GetMapName();
						Add(mapName, inventoryAlias);
					}
				}
			}
		}

		public void AddToMap(HsbMap mapParent)
		{
			// An empty collection writes nothing, and LoadAliasesFromMap then finds no map and
			// leaves the dictionary empty.
			if (base.Count != 0)
			{
				HsbMap hsbMap = new HsbMap
				{
					UnitSystem = mapParent.UnitSystem
				};
				foreach (KeyValuePair<string, IInventoryAlias> item in this)
				{
					IInventoryAlias value = item.Value;
					HsbMap hsbMap2 = value.ToMap();
					hsbMap2.SetMapName(item.Key);
					// The child key is only the runtime type name. The alias's own key travels as
					// the child map's name.
					hsbMap.Add(value.GetType().Name, hsbMap2);
				}
				mapParent.Add(InventoryAliasesMapKey, hsbMap);
			}
		}

		public void CopyMembersTo(InventoryAliases copy)
		{
			if (copy != null)
			{
				copy.Clear();
				foreach (KeyValuePair<string, IInventoryAlias> item in this)
				{
					// Every value must implement ICloneable, or the cast throws.
					copy.Add(item.Key, ((ICloneable)item.Value).Clone() as IInventoryAlias);
				}
			}
		}
	}
}
