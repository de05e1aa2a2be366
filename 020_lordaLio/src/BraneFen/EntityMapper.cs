/*
 * Maps entities of type T to content strings using rules read from an HsbMap. The constructor
 * records the type name and gathers T's string, number, boolean and enum properties through
 * reflection. Load then reads each rule as a set of property/value patterns plus a content string.
 * TryMapEntity checks the rules in order against an entity's property values, and ToMap writes the
 * rules back in the shape Load reads.
 */
using lordaLio.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Both case flags default to true in the constructor and are read each time a match runs, so
    /// changing them affects later calls.
    /// </summary>
    public class EntityMapper<T> where T:Entity
    {
        public bool IgnoreFieldCase { get; set; }
        public bool IgnoreValueCase { get; set; }
        private string[] fieldNames;
        private string entityElementName;
        List<EntityMappingEntry> mappingEntries = new List<EntityMappingEntry>();
        List<string> mappingValues = new List<string>();
        List<PropertyInfo> entityProperties = new List<PropertyInfo>();
        

        public EntityMapper()
        {
            entityElementName = typeof(T).Name;
            IgnoreFieldCase = true;
            IgnoreValueCase = true;
            GetFieldInfo();
        }

        /// <summary>
        /// Only public properties of type String, Double, Boolean or Int32, or of an enum type, go
        /// into entityProperties, so a rule naming any other property is never compared.
        /// </summary>
        private void GetFieldInfo()
        {
            var properties = typeof(T).GetProperties();
            List<string> names = new List<string>();
            foreach (PropertyInfo info in properties)
            {
                var propTypeName = info.PropertyType.Name;
                if(propTypeName=="String" || propTypeName=="Double" || propTypeName=="Boolean" || propTypeName=="Int32")
                {
                    names.Add(info.Name);
                    entityProperties.Add(info);
                }
                else if (info.PropertyType.IsSubclassOf(typeof(Enum)))
                {
                    names.Add(info.PropertyType.Name);
                    entityProperties.Add(info);
                }
            }
            fieldNames = names.ToArray();
        }


        /// <summary>
        /// Chaining to this() fills entityProperties before Load reads the rules.
        /// </summary>
        public EntityMapper(HsbMap mappingMap):this() 
        {
            
            Load(mappingMap);
        }

        public string MapEntity(T entity)
        {
            TryMapEntity(entity, out string mapping);
            return mapping;
        }

        /// <summary>
        /// Rules are tried in the order they were loaded, and the first whose patterns all match
        /// wins. A rule with no patterns, or whose fields name no known property, matches any
        /// entity. Returns false and a null mapping when nothing matches, which is also what
        /// MapEntity then returns.
        /// </summary>
        public bool TryMapEntity(T entity, out string mapping)
        {
            StringComparison valueComparison = IgnoreValueCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
            StringComparison fieldComparison = IgnoreFieldCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
            for (int i = 0; i < mappingEntries.Count; i++)
            {
                bool match = true;
                foreach (var kvp in mappingEntries[i])
                {
                    // A field name with no matching property is skipped and does not count against
                    // the rule.
                    PropertyInfo info = entityProperties.Find(p => p.Name.Equals(kvp.Key, fieldComparison));

                    if (info != null)
                    {
                        // A property that returns null counts as a mismatch.
                        string value = info.GetValue(entity)?.ToString();
                        if(value == null || !WildCardEquals(value,kvp.Value))
                        {
                            match = false;
                        }
                    }
                }
                if(match)
                {
                    mapping = mappingEntries[i].Content;
                    return true;
                }
            }
            mapping = null;
            return false;
        }

        /// <summary>
        /// A pattern with no asterisk must equal the whole value, using the IgnoreValueCase
        /// setting.
        /// </summary>
        private bool WildCardEquals(string searchIn, string searchFor)
        {
            RegexOptions ignoreCase = IgnoreValueCase ? RegexOptions.IgnoreCase : 0;
            if(searchFor.Contains("*"))
            {
                // Each asterisk becomes ".+" inside anchors, so it stands for one or more
                // characters. For example "Wall*" becomes "^Wall.+$", which matches "Wall01" but
                // not "Wall".
                string regexPart = string.Format("^{0}$", searchFor.Replace("*", ".+"));
                return Regex.IsMatch(searchIn, regexPart, ignoreCase);
            }
            else
            {
                return searchIn.Equals(searchFor,IgnoreValueCase? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture);   
            }
        }

        /// <summary>
        /// Appends to the existing rules, so calling Load twice keeps both sets. Child maps keyed
        /// with another entity type's name are ignored.
        /// </summary>
        public void Load(HsbMap mappingsMap)
        {
            foreach (HsbMap map in mappingsMap)
            {
                // The key is compared with T's class name, ignoring case, whatever IgnoreFieldCase
                // is set to.
                if (map.Key.Equals(this.entityElementName, StringComparison.CurrentCultureIgnoreCase))
                {
                    EntityMappingEntry entry = new EntityMappingEntry();
                    foreach (var mapping in map.GetMap("MAPPINGS"))
                    {
                        entry.Add(mapping.Key, mapping.Value.ToString());
                    }
                    entry.Content = map.GetString("CONTENT");
                    this.mappingEntries.Add(entry);
                }
            }
        }

        /// <summary>
        /// Every rule is written under the same key, T's class name, with its patterns in a
        /// MAPPINGS map and its text under CONTENT, so Load can read the result back.
        /// </summary>
        public HsbMap ToMap()
        {
            HsbMap map = new HsbMap(MapType.Object);
            foreach (var entry in this.mappingEntries)
            {
                HsbMap propertyMaps = new HsbMap(MapType.Object);
                HsbMap entryMap = new HsbMap(MapType.Object);
                foreach (var propertyValue in entry)
                {
                    entryMap.Add(propertyValue.Key, propertyValue.Value, false);
                }
                propertyMaps.Add("MAPPINGS", entryMap);
                propertyMaps.Add("CONTENT", entry.Content, false);
                map.Add(this.entityElementName, propertyMaps);
            }
            return map;
        }


        /// <summary>
        /// One rule: field names mapped to value patterns, plus the Content returned when all of
        /// them match.
        /// </summary>
        public class EntityMappingEntry: IEnumerable<KeyValuePair<string,string>>
        {
            public string Content { get; set; }
            Dictionary<string, string> mappings = new Dictionary<string, string>();
            public void Add(string field, string value)
            {
                // Uses the indexer, so adding a field a second time replaces its pattern and does
                // not throw.
                this.mappings[field] = value;
            }

            public void Remove(string field)
            {
                if (this.mappings.ContainsKey(field))
                {
                    this.mappings.Remove(field);
                }
            }

            public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
            {
                return (IEnumerator<KeyValuePair<string, string>>)this.mappings.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return (IEnumerator)this.mappings.GetEnumerator();
            }
        }


    }
}   
