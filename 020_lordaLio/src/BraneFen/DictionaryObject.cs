using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Entries are saved to and loaded from HsbMap objects. Property sets and application maps
    /// (MapX) are kept in separate case-insensitive dictionaries keyed by map name.
    /// </summary>
    public abstract class DictionaryObject : HandledObject, IMapX, ICloneable
    {
        /// <summary>
        /// The owning collection sets this so that a rename to a name already in that collection is
        /// refused. It is null while the object belongs to no collection.
        /// </summary>
        internal Func<string, bool> NameExists;
        private string name;
        public Boolean IsInUse { get; set; }
        /// <summary>
        /// Keys compare ignoring case, so "Wall" and "WALL" are the same property set.
        /// </summary>
        private readonly Dictionary<string, HsbMap> propertySets = new Dictionary<string, HsbMap>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, HsbMap> applicationMaps = new Dictionary<string, HsbMap>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Loads a DictionaryObject from an HsbMap
        /// </summary>
        /// <param name="objectMap">object used to create the <see cref="DictionaryObject"></see> object></param>
        protected DictionaryObject(HsbMap objectMap)
        {
            LoadDictionaryObjectFromMap(objectMap, this);
        }

        /// <summary>
        /// Used while loading. An unnamed map is skipped silently, and a second set with the same
        /// name throws instead of replacing the first.
        /// </summary>
        internal void AddPropertySet(HsbMap propertySetMap)
        {
            string sName = propertySetMap.GetMapName();
            if (sName == string.Empty)
            {
                return;
            }

            // Don't allow duplicates
            if (propertySets.ContainsKey(sName))
            {
                throw new ArgumentException("The property set is already attached to this Entity.");
            }

            propertySets[sName] = propertySetMap;
        }

        ///<summary>
        /// Add a new property set to this DictionaryObject
        /// </summary>
        /// <param name="name">name of the property set</param>
        /// <param name="propertySetMap">map containing the property set</param>
        public void SetPropertySet(string name, HsbMap propertySetMap)
        {
            // The map is renamed to match the key, and any existing set of that name is replaced.
            propertySetMap.SetMapName(name);
            propertySets[name] = propertySetMap;
        }

        /// <summary>
        /// A null map or object leaves everything unchanged. Each list is cleared only when the map
        /// has the matching key, so a map without "PropSet[]" keeps the current property sets.
        /// </summary>
        private static void LoadDictionaryObjectFromMap(HsbMap objectMap, DictionaryObject dictObject)
        {
            if ((objectMap == null) || dictObject == null)
            {
                return;
            }

            dictObject.Handle = new Handle(objectMap.GetHandle("Handle"));
            dictObject.HostId = objectMap.Get("HostId", "");
            // Assigning through the Name property runs the NameExists check, so a load can throw
            // if another entry already has this name.
            dictObject.Name = objectMap.GetString("EntryName");
            dictObject.IsInUse = objectMap.Get("bIsInUse", false);
            dictObject.UnitSystem = objectMap.UnitSystem;

            if (objectMap.ContainsKey("MapX[]"))
            {
                dictObject.applicationMaps.Clear();
                foreach (HsbMap subMap in objectMap.GetMap("MapX[]").GetEntries<HsbMap>("MapX"))
                {
                    dictObject.SetSubMapX(subMap.GetMapName(), subMap);
                }
            }

            if (objectMap.ContainsKey("PropSet[]"))
            {
                dictObject.propertySets.Clear();
                foreach (HsbMap propertySet in objectMap.GetMap("PropSet[]").GetEntries<HsbMap>("PropSet"))
                {
                    dictObject.AddPropertySet(propertySet);
                }
            }
        }

        /// <summary>
        /// Defines whether this DictionaryObject is an internal GarviNix DictinaryObject.
        /// By GarviNix convention a DictionaryObject is an internal object if its name start with an asterisk.
        /// </summary>
        public Boolean IsInternal { get { return Name.StartsWith("*"); } }

        /// <summary>
        /// Setting the current value again is a no-op, so it never conflicts with itself.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (name == value) return;
                if (NameExists != null && NameExists(value))
                {
                    throw new ArgumentException(
                        "An entry with the same name already exists in the Dictionary.", "item");
                }
                name = value;
            }
        }

        /// <summary>
        /// Default constructor to create an empty DictionaryObject.
        /// </summary>
        protected DictionaryObject()
        {
        }

        /// <summary>
        /// Loads a DictionaryObject from a Handle
        /// </summary>
        /// <param name="handle">handle associated with this dictionary object</param>
        protected DictionaryObject(Handle handle) : base(handle)
        {
            name = string.Empty;
        }

        /// <param name="name">name of the dictionary object</param>
        protected DictionaryObject(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Returns a HsbMap representing this dictionary object
        /// </summary>
        /// <returns>HsbMap object representing this dictionary object</returns>
        public override HsbMap ToMap()
        {
            // The saved map carries this object's unit system so it can be converted later.
            HsbMap map = new HsbMap(MapType.Object) {UnitSystem = this.UnitSystem};
            map.Add("MAV", 1);
            map.Add("MIV", 2);
            map.Add("Handle", Handle.HandlePath, true);
            if (!string.IsNullOrEmpty(HostId))
            {
                map.Add("HostId", HostId, false);
            }
            map.Add("EntryName", name, false);
            map.Add("bIsInUse", IsInUse);
            if (propertySets.Count > 0)
            {
                HsbMap propertySetsMap = new HsbMap("PropSet[]", MapType.List) { UnitSystem = this.UnitSystem };
                foreach (KeyValuePair<string, HsbMap> pair in propertySets)
                {
                    // Clones are written so that later edits to the returned map never reach the
                    // stored sets.
                    propertySetsMap.Add("PropSet", pair.Value.Clone() as HsbMap);
                }
                map.Add(propertySetsMap);
            }
            if (applicationMaps.Count > 0)
            {
                HsbMap appMaps = new HsbMap("MapX[]", MapType.List) { UnitSystem = this.UnitSystem };
                foreach (KeyValuePair<string, HsbMap> pair in applicationMaps)
                {
                    appMaps.Add("MapX", pair.Value.Clone() as HsbMap);
                }
                map.Add(appMaps);
            }
            
            return map;
        }
        
        /// <summary>
        /// Returns a clone of the {HsbMap}, that is named by <paramref name="name"/>.
        /// Or throws a <see cref="KeyNotFoundException"/> when there is no map with <paramref name="name"/>.
        /// </summary>
        /// <param name="name">The name of the map.</param>
        /// <returns>The map of the requested map.</returns>
        public HsbMap GetPropertySet(string name)
        {
            HsbMap resultMap;
            // The dictionary already ignores case, so upper-casing changes nothing. A null name
            // throws NullReferenceException.
            if (!propertySets.TryGetValue(name.ToUpper(), out resultMap))
            {
                throw new KeyNotFoundException("Property set name not found.");
            }
            return resultMap.Clone() as HsbMap;
        }

        /// <summary>
        /// Returns true if this DictionaryObject contains the propertySet identified by the given name.
        /// </summary>
        /// <param name="name">The name of the propertySet.</param>
        public Boolean ContainsPropertySet(string name)
        {
            if (name == null) return false;
            return propertySets.ContainsKey(name.ToUpper());
        }

        /// <summary>
        /// Gets an array with all keys defined in this garviNix dictionary object
        /// </summary>
        /// <returns>The array of keys.</returns>
        public string[] SubMapXKeys()
        {
            // Names come from each map itself rather than from the dictionary keys, sorted
            // ordinally by default string order.
            return (from n in applicationMaps.Values select new {name = n.GetMapName(), v = n}).OrderBy(a => a.name).Select(a => a.name).ToArray();
        }

        /// <summary>
        /// Gets a indicator if this garviNix dictionary object contains the a MapX with this key.
        /// </summary>
        /// <param name="key">The key of the application map.</param>
        /// <returns>True if the key exists in this garviNix dictionary object, otherwise false.</returns>
        public Boolean ContainsMapX(string key)
        {
            return applicationMaps.ContainsKey(key.ToUpper());
        }

        /// <summary>
        /// Gets the MapX stored with the given key.
        /// </summary>
        /// <param name="key">The key of the application map.</param>
        /// <returns>The MapX stored for this key.</returns>
        public HsbMap SubMapX(string key)
        {
            HsbMap resultMap;
            if (!applicationMaps.TryGetValue(key.ToUpper(), out resultMap))
            {
                throw new KeyNotFoundException("Property set name not found.");
            }

            // The stored map is returned, not a clone, so edits through it change this object.
            return resultMap;
        }

        /// <summary>
        /// Sets or add a new MapX to this garviNix dictionary object
        /// </summary>
        /// <param name="key">The key of the application map</param>
        /// <param name="subMap">The <see cref="HsbMap"/> object representing the MapX based on the given key</param>
        public void SetSubMapX(string key, HsbMap subMap)
        {
            var mapName = subMap.GetMapName();
            // The key wins: a map whose own name differs from the key, ignoring case, is renamed
            // to the key.
            if (mapName == null || !mapName.Equals(key, StringComparison.CurrentCultureIgnoreCase))
            {
                subMap.SetMapName(key);
            }
            applicationMaps[key.ToUpper()] = subMap;
        }

        /// <summary>
        /// Remove the given key MapX
        /// </summary>
        /// <param name="key">The key of the application map</param>
        /// <returns>True if the key exists in this garviNix dictionary object, otherwise false.</returns>
        public Boolean RemoveSubMapX(string key)
        {
            return applicationMaps.Remove(key.ToUpper());
        }

        /// <summary>
        /// Creates a new <see cref="HsbMap"/> representing this dictionary object that can be sent directly back
        /// to the workspace for updating this dictionary object.
        /// </summary>
        /// <returns>A <see cref="HsbMap"/> object that can be used to update an existing dictionary object</returns>
        public override HsbMap ToUpdateMap()
        {
            return ToMap();
        }

        /// <summary>
        /// Gets all defined property sets for this dictionary object.
        /// </summary>
        /// <returns>An array of string names.</returns>
        public string[] AvailablePropertySetNames()
        {
            return (from n in propertySets.Keys select n).OrderBy(n => n).ToArray();    
        }

        protected void CopyMembersTo(DictionaryObject copy)
        {
            if (copy == null)
            {
                return;
            }

            copy.Name = this.Name;
        }
        
        public override String ToString()
        {
            return Name;
        }

        protected override void FromMap(HsbMap map)
        {
            LoadDictionaryObjectFromMap(map, this);
        }

        /// <summary>
        /// The conversion is done by saving to a map, converting the map, then reloading. This
        /// means every value stored in the map, including property sets and MapX, is converted.
        /// </summary>
        public override void Convert(UnitSystem toUnitSystem)
        {
            HsbMap map = this.ToMap();
            map.Convert(toUnitSystem);
            // The unit system is set before reloading, although FromMap then takes the unit system
            // from the map.
            this.UnitSystem = toUnitSystem;
            this.FromMap(map);
        }

        public virtual object Clone()
        {
            return null;
        }
        
    }

}
