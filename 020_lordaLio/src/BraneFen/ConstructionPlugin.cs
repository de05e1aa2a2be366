namespace lordaLio.BraneFen
{
    using lordaLio.Collections;
    using System;

    /// <summary>
    /// Describes a plugin call: its name, what to execute, its catalogue entry and an argument map,
    /// with a map round trip and cloning.
    /// </summary>
    public class ConstructionPlugin
    {
        public string Name { get; set; }
        public string ExecuteKey { get; set; }
        public string CatalogueEntry { get; set; }
        HsbMap mapArg;
        public HsbMap MapArg 
        {
            get 
            {
                // Created on first read, so the getter never returns null, even after null was
                // assigned.
                if (mapArg == null)
                {
                    mapArg = new HsbMap();
                }
                return mapArg; 
            }
            set { mapArg = value; } 
        }

        public void LoadFromMap(HsbMap map)
        {
            Name = map.GetString("Name");
            ExecuteKey = map.GetString("ExecuteKey");
            // Both loading and saving use the key CatalogEntry, while the property is spelled
            // CatalogueEntry.
            CatalogueEntry = map.GetString("CatalogEntry");
            MapArg = map.GetMap("MapArg");
        }

        public HsbMap SaveToMap()
        {
            return new HsbMap("Plugin")
            {
                { "Name", Name },
                { "ExecuteKey", ExecuteKey },
                { "CatalogEntry", CatalogueEntry },
                { "MapArg", MapArg },
            };
        }

        public object Clone()
        {
            return new ConstructionPlugin()
            {
                CatalogueEntry = CatalogueEntry,
                ExecuteKey = ExecuteKey,
                MapArg = MapArg == null ? null : (MapArg as ICloneable).Clone() as HsbMap,
                Name = Name,
            };
        }
    }
}
