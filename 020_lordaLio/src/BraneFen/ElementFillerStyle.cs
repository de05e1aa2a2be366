/*
 * Holds a style made of a description, an element code, a free-form map, two plugin lists and
 * inventory aliases, and converts it to and from an HsbMap. The base DictionaryObject state
 * travels in a "DictObject" sub-map. Loading, through either the map constructor or FromMap,
 * splits the "Plugin[]" entries into typed construction plugins and raw maps. ToMap writes both
 * lists back into a single "Plugin[]" entry. Clone builds a blank instance through the private
 * constructor and deep-copies these members into it.
 */
using garviNix.BraneFen.ProjectInventory;
using lordaLio.BraneFen;
using lordaLio.Collections;
using System.Collections.Generic;

namespace lordaLio.BraneFen
{
    public class ElementFillerStyle : DictionaryObject
    {
        public string Description { get; set; }
        public string ElementCode { get; set; }
        public HsbMap Map { get; set; }
        public ConstructionPluginCollection ConstructionPlugins { get { return constructionPlugins;} }
        public InventoryAliases InventoryAliases { get; } = new InventoryAliases();

        /// <summary>
        /// Once the base class has done its own handling, the owning project is passed on to the
        /// inventory aliases.
        /// </summary>
        protected override void OnObjectAddedToProject()
        {
            base.OnObjectAddedToProject();
            InventoryAliases.OnObjectAddedToProject(ParentProject);
        }

        // Must have at least one empty constructor otherwise serializing
        // using DataContractSerializer causes an exception.
        private ElementFillerStyle()
        {
            InitialiseDefinition();
        }

        /// <summary>
        /// Sets the empty defaults used by the private and named constructors. The map constructor
        /// does not call it because the loader sets each of these values itself.
        /// </summary>
        private void InitialiseDefinition()
        {
            Description = string.Empty;
            ElementCode = string.Empty;
            Map = new HsbMap();
        }

        public ElementFillerStyle(string name)
		{
            InitialiseDefinition();
            Name = name;
		}

        /// <summary>
        /// Base state is read from the "DictObject" sub-map before the style's own keys.
        /// parentProject is used only by the inventory aliases during loading.
        /// </summary>
        public ElementFillerStyle(HsbMap map, Project parentProject) : base(map.GetMap("DictObject"))
        {
            LoadElementFillerStyleFromMap(map, this, parentProject);
        }

        private static void LoadElementFillerStyleFromMap(HsbMap map, ElementFillerStyle style, Project parentProject)
        {
            style.Description = map.Get<string>("Description", "");
            style.ElementCode = map.Get<string>("ElementCode", "");
            style.Map = map.Get<HsbMap>("map", new HsbMap());
            // The held map's key is cleared in memory. ToMap gives a clone the key "map" instead,
            // so the held instance is never renamed.
            style.Map.Key = "";

            // Both lists are emptied first, so FromMap on an existing object replaces its plugins
            // instead of appending to them. If there is no "Plugin[]" entry, both lists stay
            // empty.
            style.constructionPlugins.Clear();
            style.Plugins.Clear();

            if (map.ContainsKey("Plugin[]")) 
            {
                foreach (HsbMap p in map.GetMap("Plugin[]").GetEntries<HsbMap>("Plugin"))
                {
                    // An entry carrying "ExecuteKey" becomes a typed ConstructionPlugin. Any other
                    // entry is kept as a raw map, and ToMap adds that same map object back.
                    if (p.ContainsKey("ExecuteKey"))
                    {
                        var plugin = new ConstructionPlugin();
                        plugin.LoadFromMap(p);
                        style.constructionPlugins.Add(plugin);
                    }
                    else
                    {
                        style.Plugins.Add(p);
                    }
                }
            }

            style.InventoryAliases.LoadAliasesFromMap(map, parentProject);
        }

        protected override void FromMap(HsbMap map)
        {
            // Unlike the constructor, this takes the project for the inventory aliases from the
            // base object's current ParentProject.
            base.FromMap(map.GetMap("DictObject"));
            LoadElementFillerStyleFromMap(map, this, base.ParentProject);
        }

        public override HsbMap ToMap()
        {
            HsbMap map = new HsbMap("ElementFillerStyle", MapType.Object)
            {
                UnitSystem = UnitSystem
            };
            map.Add("MAV", 1); //Minimum Application Version
            map.Add("MIV", 1); //Minimum Interface Version
            map.Add("DictObject", base.ToMap());

            map.Add("Description", Description);
            map.Add("ElementCode", ElementCode);
            // A clone is stored, so setting its key to "map" leaves the in-memory Map untouched.
            var mapCopy = Map.Clone() as HsbMap;
            mapCopy.Key = "map";
            map.Add("map", mapCopy);

            // With no parent project, or one whose IsNull is true, construction plugins are
            // included. Otherwise the project's export setting decides: Include writes them all,
            // ExcludeEmpty writes them only when there are any, and any other action writes none.
            ExportAction exportPlugins = ExportAction.Include;
            HsbMap plugins = new HsbMap("Plugin[]");
            if (ParentProject != null &&  ! ParentProject.IsNull)
            {
                exportPlugins = ParentProject.ExportConfiguration.GetExportAction(ExportContent.ElementPlugins);
            }
            if (exportPlugins == ExportAction.Include || (exportPlugins == ExportAction.ExcludeEmpty && constructionPlugins.Count > 0))
            {
                foreach (ConstructionPlugin cp in constructionPlugins)
                {
                    plugins.Add(cp.SaveToMap());
                }
            }
            // Raw plugin maps are written whatever the export setting says.
            foreach (HsbMap p in Plugins)
            {
                plugins.Add(p);
            }
            // No "Plugin[]" entry is written when both lists are empty, and loading treats its
            // absence as no plugins.
            if (plugins.Count > 0)
                {
                    map.Add(plugins);
                }
      
            InventoryAliases.AddToMap(map);
            return map;
        }

        /// <summary>
        /// Deep copy: the map and each non-null plugin are cloned, so later edits to the copy do
        /// not reach this object. Null plugin entries are dropped, and a null target is ignored.
        /// </summary>
        protected void CopyMembersTo(ElementFillerStyle copy)
        {
            if (copy == null)
            {
                return;
            }
            base.CopyMembersTo(copy);

            copy.Description = Description;
            copy.ElementCode = ElementCode;
            copy.Map = this.Map.Clone() as HsbMap;

            copy.constructionPlugins.Clear();
            foreach (ConstructionPlugin cp in constructionPlugins)
            {
                if (cp != null)
                {
                    copy.constructionPlugins.Add(cp.Clone() as ConstructionPlugin);
                }
            }

            copy.Plugins.Clear();
            foreach (HsbMap p in this.Plugins)
            {
                if (p != null)
                {
                    copy.Plugins.Add(p.Clone() as HsbMap);
                }
            }

            this.InventoryAliases.CopyMembersTo(copy.InventoryAliases);
        }

        public override object Clone()
        {
            // Starts from the private constructor's defaults, which CopyMembersTo then overwrites.
            ElementFillerStyle copy = new ElementFillerStyle();
            this.CopyMembersTo(copy);
            return copy;
        }

        public IList<HsbMap> Plugins = new List<HsbMap>();
        ConstructionPluginCollection constructionPlugins = new ConstructionPluginCollection();
    }
}
