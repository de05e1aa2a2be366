/*
 * An ordered list of ConstructionPlugin items that persists itself to and from an HsbMap.
 */
namespace lordaLio.BraneFen
{
    using lordaLio.Collections;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;

    [Catalogue(GarviNixFolder.WallDetail, EntryKey = "PluginListCat")]
    public class ConstructionPluginCollection : Collection<ConstructionPlugin>, IMapPersistable
    {
        public ConstructionPluginCollection()
        {
        }

        public ConstructionPluginCollection(IList<ConstructionPlugin> plugins)
            : base(plugins)
        { }

        public void LoadFromMap(HsbMap map)
        {
            // Clearing first makes loading replace the list rather than append to it.
            Clear();
            foreach(HsbMap pluginMap in map.GetEntries<HsbMap>("Plugin", true))
            {
                ConstructionPlugin plugin = new ConstructionPlugin();
                plugin.LoadFromMap(pluginMap);
                Add(plugin);
            }
        }

        public HsbMap SaveToMap()
        {
            HsbMap map = new HsbMap("Plugin[]");
            foreach (ConstructionPlugin plugin in this)
            {
                map.Add("Plugin", plugin.SaveToMap());
            }
            // The Plugin[] map, holding one Plugin entry per item in list order, is returned
            // wrapped inside an outer unnamed map rather than directly.
            return new HsbMap {
                map
            };
        }
    }
}
