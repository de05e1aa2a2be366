/*
 * Defines a fastener assembly as a description, an optional list component, and head and tail
 * lists of simple components. It is stored in an HsbMap keyed "FastenerAssemblyDef", with the base
 * dictionary data under "DictObject". Loading clears both lists and refills them from
 * "SimpleComponent[]" sub-maps, routed by map name. ToMap writes the lists back under the names
 * "headComponents" and "tailComponents", so both directions agree. Cloning goes through ToMap and
 * the map constructor and takes a new handle from the parent project.
 */
using System;
using CymeNex;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Replacement for AcDbFastenerAssemblyDefinition
	/// </summary>
	public class FastenerAssemblyDefinition : DictionaryObject
	{
		/// <summary>
		/// The collections are created before loading, because the loader calls Clear on them.
		/// </summary>
		public FastenerAssemblyDefinition(HsbMap fastenerAssemblyDefinitionMap, Project parentProject)
			: base(fastenerAssemblyDefinitionMap.GetMap("DictObject"))
		{
			InitialiseDefinition();
			FastenerAssemblyDefinitionFromMap(fastenerAssemblyDefinitionMap, this, parentProject);
		}

		private void InitialiseDefinition()
		{
			Description = string.Empty;
			HeadComponents = new SimpleComponentCollection();
			TailComponents = new SimpleComponentCollection();
		}

		public FastenerAssemblyDefinition(string name)
		{
			InitialiseDefinition();
			Name = name;
		}

		public ListComponent ListComponent { get; set; }
		public SimpleComponentCollection HeadComponents { get; private set; }
		public SimpleComponentCollection TailComponents { get; private set; }

		public string Description { get; set; }

		protected override void FromMap(HsbMap map)
		{
			base.FromMap(map.GetMap("DictObject"));
			FastenerAssemblyDefinitionFromMap(map, this, ParentProject);
		}

		/// <summary>
		/// Group names are compared ignoring case, and groups with any other name are skipped.
		/// ListComponent is replaced only when the map has that key; otherwise the previous value
		/// stays.
		/// </summary>
		private static void FastenerAssemblyDefinitionFromMap(HsbMap fastenerAssemblyDefinitionMap, FastenerAssemblyDefinition fastenerAssemblyDefinition, Project parentProject)
		{
			fastenerAssemblyDefinition.Description = fastenerAssemblyDefinitionMap.Get("Description", string.Empty);
			if (fastenerAssemblyDefinitionMap.ContainsKey("ListComponent"))
			{
				var listComponent = new ListComponent();
				listComponent.FromMap(fastenerAssemblyDefinitionMap.GetMap("ListComponent"));
				fastenerAssemblyDefinition.ListComponent = listComponent;
			}
			fastenerAssemblyDefinition.HeadComponents.Clear();
			fastenerAssemblyDefinition.TailComponents.Clear();
			var simpleComponents = fastenerAssemblyDefinitionMap.GetEntries<HsbMap>("SimpleComponent[]");
			foreach (var simpleComponent in simpleComponents)
			{
				var mapName = simpleComponent.GetMapName();
				var components = simpleComponent.GetEntries<HsbMap>("SimpleComponent");
				foreach (var component in components)
				{
					var simpleComponentDetails = new SimpleComponent();
					simpleComponentDetails.FromMap(component);
					if (mapName.Equals("headComponents", StringComparison.OrdinalIgnoreCase))
					{
						fastenerAssemblyDefinition.HeadComponents.Add(simpleComponentDetails);
					}
					else if (mapName.Equals("tailComponents", StringComparison.OrdinalIgnoreCase))
					{
						fastenerAssemblyDefinition.TailComponents.Add(simpleComponentDetails);
					}
				}
			}
		}


		/// <summary>
		/// Falls back to Name when Description is null or empty, then replaces both placeholders
		/// with the article description. For example, Name "Bolt &lt;DESC&gt;" with article
		/// description "M12" gives "Bolt M12". articeData is dereferenced, so it must not be null.
		/// </summary>
		public string GetDescriptionForAssembly(ArticleData articeData)
		{
			string description = Description;
			if (string.IsNullOrEmpty(description))
			{
				description = Name;
			}
			string artDesc = "???";
			artDesc = articeData.Description;
			description = description.Replace("<DESC>", artDesc);
			description = description.Replace("@(Description)", artDesc);
			return description;
		}

		public override HsbMap ToMap()
		{
			var result = new HsbMap(MapType.Object).WithKey("FastenerAssemblyDef");
			result.UnitSystem = this.UnitSystem;
			result.Add("MAV", 1);
			result.Add("DictObject", base.ToMap());
			result.Add("Description", Description);
			// The assembler id is always written as -1.
			result.Add("AssemblerId", -1);

			if (ListComponent != null)
			{
				var mapListComponent = ListComponent.ToMap();
				// Each child map gets this object's unit system, so the whole tree converts
				// consistently.
				mapListComponent.UnitSystem = this.UnitSystem;
				result.Add(mapListComponent);
			}

			var mapHeadComponent = new HsbMap("SimpleComponent[]").WithName("headComponents");
			foreach (SimpleComponent hComp in HeadComponents)
			{
				var mapHeadComp = hComp.ToMap();
				mapHeadComp.UnitSystem = this.UnitSystem;
				mapHeadComponent.Add(mapHeadComp);
			}
			result.Add(mapHeadComponent);

			var mapTailComponent = new HsbMap("SimpleComponent[]").WithName("tailComponents");
			foreach (SimpleComponent tComp in TailComponents)
			{
				var mapTailComp = tComp.ToMap();
				mapTailComp.UnitSystem = this.UnitSystem;
				mapTailComponent.Add(mapTailComp);
			}
			result.Add(mapTailComponent);

			return result;
		}

		public override object Clone()
		{
			// Needs a ParentProject for both the map constructor and the new handle.
			return new FastenerAssemblyDefinition(ToMap(), ParentProject) { Handle = ParentProject.NewHandle() };
		}
	}
}
