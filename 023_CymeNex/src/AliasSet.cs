/*
 * Holds an ordered list of Alias entries and returns the text of the first entry whose expression
 * matches a value, or null when none does. The set is loaded from and saved to an HsbMap whose
 * child maps, tagged "Alias", each hold one entry.
 */
using System.Collections.Generic;
using lordaLio.Collections;
using lordaLio.Formatters;

namespace CymeNex
{
    public class AliasSet
    {
        public string Name { get; internal set; }

        public string AliasSetSource { get; internal set; }

        private List<Alias> aliases = new List<Alias>();

        public IList<Alias> Aliases { get { return aliases; } }

        public AliasSet()
        {
        }

        public AliasSet(string strName)
        {
            Name = strName;
        }

        /// <summary>
        /// The first match wins, so an early "*" entry hides every later one.
        /// </summary>
        public string Match(object value)
        {
            foreach (Alias alias in this.aliases)
            {
                string aliasText = alias.Match(value);
                if (aliasText != null)
                {
                    return aliasText;
                }
            }
            return null;
        }

        internal void LoadFromMap(HsbMap map)
        {
            // Each child map becomes a new Alias appended after any existing entries, so loading
            // twice into the same set duplicates them.
            foreach (HsbMap aliasMap in map.GetEntries<HsbMap>("Alias"))
            {
                var alias = new Alias();
                alias.LoadFromMap(aliasMap);
                Aliases.Add(alias);
            }
        }

        internal HsbMap SaveToMap()
        {
            // Name and AliasSetSource are not written here; the file store takes the name from the
            // file name instead.
            HsbMap hsbMap = new HsbMap();
            foreach (Alias alias in this.Aliases)
            {
                hsbMap.Add((HsbMapEntry)alias.SaveToMap());
            }
            return hsbMap;
        }
    }
}
