/*
 * Defines a simple generic name and content pair, and the map-backed entry Catalogue uses. In that
 * entry, the name is also stored inside the map under Key, and Apply loads the map into a target
 * object.
 */
using lordaLio.Collections;
using System;
using System.Collections.Generic;
using System.Text;

namespace lordaLio.BraneFen
{
    public class CatalogueEntry<T>
    {
        public CatalogueEntry(string name, T content)
        {
            Name = name;
            Content = content;
        }
        public string Name { get; private set; }
        public T  Content { get; private set; }

    }
    public class CatalogueEntry : ICloneable
    {
        public CatalogueEntry(string name, HsbMap map)
        {
            Name = name;
            Map = map;
        }

        /// <summary>
        /// Set by Catalogue to its name key; SaveToMap and LoadFromMap read the name under this
        /// key.
        /// </summary>
        internal string Key { get; set; }
        public string Name { get; set; }
        public HsbMap Map { get; set; }

        internal void LoadFromMap(HsbMap map)
        {
            Name = map.GetString(Key);
            Map = map;
        }

        [Obsolete("Use IMapObject instead.")]
        public void Apply(IMapPersistable target)
        {
            // A null map leaves the target unchanged.
            if (Map == null)
                return;
            target.LoadFromMap(Map);
        }
        public void Apply(IMapObject target)
        {
            if (Map == null)
                return;
            target.FromMap(Map);
        }

        /// <summary>
        /// Works on a clone, removing any old name value and inserting the current name at position
        /// 0. Map must not be null; Catalogue.Save skips such entries.
        /// </summary>
        internal HsbMap SaveToMap()
        {
            HsbMap map = Map.Clone() as HsbMap;
            map.Remove(Key);
            map.Insert(0, Key, Name);
            return map;
        }

        /// <summary>
        /// The clone does not copy Key, so it is unset until Catalogue assigns it again.
        /// </summary>
        public object Clone()
        {
            return new CatalogueEntry(Name, Map.Clone() as HsbMap);
        }
    }
}
