/*
 * A named construction style with a description and an ordered list of construction plugins,
 * stored as a dictionary object. Loading passes the DictObject submap to the base class, then
 * reads the description and each Plugin entry under Plugin[]. Writing emits version 1.1, the
 * DictObject submap and the description. Whether the plugin list is written depends on the parent
 * project's export setting. Clone copies the base members and a clone of each non-null plugin.
 */
using System;
using lordaLio.Collections;

namespace lordaLio.BraneFen {
	/// <summary>
	/// Represents a sip construction style, and thus can be represented as a dictionary objects.
	/// </summary>
	/// <remarks>
	/// DICTOBJECT ENTRY
	///		ELEMENTROOFSIPSTYLE_
	///			DESCRIPTION [String]
	///			COMMENT [String]
	///			Plugin[]
	///				Plugin_
	///						MAP widgetfilled as before
	///						GRPLNAME
	///						SPECIFICNAME
	///    					BARCODENAME
	///    					INFO
	///    					MAP list of parameters
	/// </remarks>
	public class ElementRoofSipStyle : DictionaryObject {
		
		public string Description { get; set; }

		private ConstructionPluginCollection constructionPlugins = new ConstructionPluginCollection();
		
		public ConstructionPluginCollection ConstructionPlugins {
			get { return constructionPlugins; }
		}
		
		private ElementRoofSipStyle() : base() {
			InitialiseDefinition();
		}

		private void InitialiseDefinition()
		{
			Description = string.Empty;
		}

		public ElementRoofSipStyle(string name) : base() {
			InitialiseDefinition();
			Name = name;
		}
		
		/// <summary>
		/// The base class receives only the DictObject submap, and the remaining keys are read
		/// afterwards.
		/// </summary>
		public ElementRoofSipStyle(HsbMap map, Project parentProject) : base(map.GetMap("DictObject")) {
			LoadElementRoofSipStyleFromMap(map, this);
		}

		private static void LoadElementRoofSipStyleFromMap(HsbMap map, ElementRoofSipStyle style)
		{
			style.Description = map.Get<String>("Description", "");
			// Clearing first makes a reload through FromMap replace the plugins instead of
			// appending to them. A missing Plugin[] leaves the list empty.
			style.constructionPlugins.Clear();
			if (map.ContainsKey("Plugin[]")) {
				foreach (HsbMap pluginMap in map.GetMap("Plugin[]").GetEntries<HsbMap>("Plugin")) {
					ConstructionPlugin plugin = new ConstructionPlugin();
					plugin.LoadFromMap(pluginMap);
					style.constructionPlugins.Add(plugin);
				}
			}
		}

		protected override void FromMap(HsbMap map)
		{
			base.FromMap(map.GetMap("DictObject"));
			LoadElementRoofSipStyleFromMap(map, this);
		}

		public override HsbMap ToMap() {
			HsbMap map = new HsbMap("ElementRoofSipStyle", MapType.Object);
			map.UnitSystem = UnitSystem;
			
			map.Add("MAV", 1); // version major 1
			map.Add("MIV", 1); // version minor 1

			map.Add("DictObject", base.ToMap());
			map.Add("Description", Description);
			
			// Without a project, or with the null project, plugins are always included. Plugin[]
			// is written for Include, or for ExcludeEmpty when at least one plugin exists. For
			// example, ExcludeEmpty with zero plugins writes no Plugin[] key, and loading that map
			// still yields an empty list.
			ExportAction toolExportAction = ExportAction.Include;
			if (null != ParentProject &&
				!ParentProject.IsNull)
			{
				toolExportAction = ParentProject.ExportConfiguration.GetExportAction(ExportContent.ElementPlugins);
			}
			if (ExportAction.Include == toolExportAction || (ExportAction.ExcludeEmpty == toolExportAction && constructionPlugins.Count > 0)) {
				HsbMap constructionPluginsMap = new HsbMap("Plugin[]");
				foreach (ConstructionPlugin constructionPlugin in constructionPlugins) {
					constructionPluginsMap.Add(constructionPlugin.SaveToMap());
				}
				map.Add(constructionPluginsMap);
			}

			return map;
		}

		/// <summary>
		/// Copies all self-defined members to the copy.
		/// </summary>
		protected void CopyMembersTo(ElementRoofSipStyle copy)
		{
			if (null == copy)
			{
				return;
			}
			base.CopyMembersTo(copy);
			copy.Description = Description;
			
			// Each plugin is cloned so the copy and the original never share plugin objects; null
			// entries are dropped, so the copy can hold fewer plugins.
			copy.constructionPlugins.Clear();
			foreach( ConstructionPlugin plugin in constructionPlugins )
			{
				if( null != plugin )
				{
					copy.constructionPlugins.Add( plugin.Clone() as ConstructionPlugin );
				}
			}
		}

		public override object Clone()
		{
			ElementRoofSipStyle copy = new ElementRoofSipStyle();
			CopyMembersTo(copy);
			return copy;
		}
	}
}
