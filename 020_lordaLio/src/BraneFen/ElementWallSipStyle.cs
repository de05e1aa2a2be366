using System.Linq;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Detailed information about a SIP wall style
	/// </summary>
	public class ElementWallSipStyle : DictionaryObject
	{

		#region Members (1)

		// Public Members (1) 

		/// <summary>
		/// Returns or sets the style description
		/// </summary>
		public string Description
		{
			get;
			set;
		}

		/// <summary>
		/// The construction plugins for a style
		/// </summary>
		public ConstructionPluginCollection ConstructionPlugins
		{
			get
			{
				return this.constructionPlugins;
			}
		}
		private ConstructionPluginCollection constructionPlugins =
				new ConstructionPluginCollection();

		#endregion Members


		/// <summary>
		/// Constructor
		/// </summary>
		private ElementWallSipStyle()
		{
			this.InitialiseDefinition();
		}

		/// <summary>
		/// Initialise a new instance of the object
		/// </summary>
		private void InitialiseDefinition()
		{
			this.Description = string.Empty;
		}

		/// <summary>
		/// Constructor with a defined name
		/// </summary>
		public ElementWallSipStyle(string name)
		{
			this.InitialiseDefinition();
			this.Name = name;
		}

		/// <summary>
		/// Construct from a map
		/// </summary>
		public ElementWallSipStyle(HsbMap map, Project parentProject)
			: base(map.GetMap("DictObject"))
		{
			LoadElementWallSipStyleFromMap(map, this);
		}

		/// <summary>
		/// Common map loading fn
		/// </summary>
		private static void LoadElementWallSipStyleFromMap(HsbMap map,
			ElementWallSipStyle style)
		{
			style.Description = map.Get<string>("Description", "");

			// Clear first so that reloading through FromMap replaces the plugins rather than
			// appending to them. A map without "Plugin[]" leaves the style with no plugins.
			style.constructionPlugins.Clear();
			if (map.ContainsKey("Plugin[]"))
			{
				foreach (HsbMap pluginMap in
						map.GetMap("Plugin[]").GetEntries<HsbMap>("Plugin"))
				{
					ConstructionPlugin plugin = new ConstructionPlugin();
					plugin.LoadFromMap(pluginMap);
					style.constructionPlugins.Add(plugin);
				}
			}
		}

		/// <summary>
		/// Initialise from a map
		/// </summary>
		protected override void FromMap(HsbMap map)
		{
			// The base data sits in the nested "DictObject" map that ToMap writes, not at the top
			// level.
			base.FromMap(map.GetMap("DictObject"));
			LoadElementWallSipStyleFromMap(map, this);
		}

		/// <summary>
		/// Save fields to map
		/// </summary>
		public override HsbMap ToMap()
		{
			HsbMap map = new HsbMap("ElementWallSipStyle", MapType.Object);
			map.UnitSystem = this.UnitSystem;
			// Version markers written with every save.
			map.Add("MAV", 1);
			map.Add("MIV", 1);

			// add the base class items
			map.Add("DictObject", base.ToMap());

			map.Add("Description", this.Description);

			// construction plugins
			ExportAction action = ExportAction.Include;
			// Without a usable parent project, plugins are always included. A project that exists
			// but reports IsNull counts as absent.
			if ((ParentProject != null) && (!ParentProject.IsNull))
			{
				action = ParentProject.ExportConfiguration.GetExportAction(
					ExportContent.ElementPlugins);
			}
			// Plugins are written when the action is Include, or when it is ExcludeEmpty and at
			// least one plugin exists. Any other action leaves out "Plugin[]" entirely, and
			// loading then yields an empty list.
			if ((action == ExportAction.Include) ||
				((action == ExportAction.ExcludeEmpty) &&
				(constructionPlugins.Count > 0)))
			{
				HsbMap pluginsMap = new HsbMap("Plugin[]");
				foreach (ConstructionPlugin plugin in this.constructionPlugins)
				{
					pluginsMap.Add(plugin.SaveToMap());
				}
				map.Add(pluginsMap);
			}

			return map;
		}

		/// <summary>
		/// Make a copy of all members to another instance, which needs to have been initialised first
		/// </summary>
		protected void CopyMembersTo(ElementWallSipStyle copy)
		{
			if (copy == null)
			{
				return;
			}

			// call the base class
			base.CopyMembersTo(copy);

			copy.Description = this.Description;

			// Each plugin is cloned, so the copy never shares plugin instances with the source.
			// Null entries are dropped, so the copy can hold fewer plugins than the original.
			copy.constructionPlugins.Clear();
			foreach (ConstructionPlugin plugin in this.constructionPlugins)
			{
				if (plugin != null)
				{
					copy.constructionPlugins.Add(plugin.Clone() as ConstructionPlugin);
				}
			}
		}

		/// <summary>
		/// Create a clone of the wall style
		/// </summary>
		public override object Clone()
		{
			// The private constructor leaves Name unset; it is expected to come from the base
			// copy.
			ElementWallSipStyle clone =
				new ElementWallSipStyle();
			this.CopyMembersTo(clone);

			return (object)clone;
		}
	}
}
