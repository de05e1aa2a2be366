/*
 * Converts between element tools and map entries. Reading takes the submap named by keyToolsList
 * and turns each map entry into a tool by its key. Each new tool is added through the collection,
 * which sets its target entity, while unknown keys are logged and skipped. Writing adds a list map
 * only when there is at least one tool.
 */
using System.Collections.Generic;
using System.Linq;
using lordaLio.Collections;
using NLog;

namespace lordaLio.BraneFen {
	
	internal class ElementToolFactory {
		private static readonly Logger logger = LogManager.GetCurrentClassLogger();
		
		internal static void FillElementToolsCollectionFromMap(HsbMap elementMap, string keyToolsList, ElementToolCollection tools, Entity targetEntity)
		{
			HsbMap toolsListMap = elementMap.GetMap(keyToolsList);
			// A missing list submap adds nothing to the collection.
			if (null == toolsListMap) {
				return;
			}

			foreach (HsbMapEntry toolEntry in toolsListMap) {
				HsbMap toolMap = toolEntry as HsbMap;
				// Entries that are not maps are skipped without a warning.
				if (null == toolMap) {
					continue;
				}
				ElementTool tool = GetToolFromMap(toolMap, targetEntity);
				if (null != tool) {
					tools.Add(tool);
				} else {
					logger.Warn("ElemTool {0} not recognized in {1}.", toolMap.Key, keyToolsList);
				}
			}
		}

		public static void AddToolsListToMap(IEnumerable<ElementTool> tools, HsbMap map, string keyToolsList)
		{
			// With no tools, no key is written, so a later read finds no list and adds nothing.
			if (!tools.Any())
			{
				return;
			}

			HsbMap toolsListMap = new HsbMap(MapType.List) {
				                                                 UnitSystem = map.UnitSystem
			                                                 };
			foreach (ElementTool tool in tools)
			{
				HsbMap m = tool.ToMap();
				// Each tool map takes the parent map's unit system so that its values are read in
				// the same units.
				m.UnitSystem = map.UnitSystem;
				toolsListMap.Add(m);
			}
			map.Add(keyToolsList, toolsListMap);
		}

		public static ElementTool GetToolFromMap(HsbMap toolMap, Entity targetEntity)
		{
			// The key is compared upper-cased, so "ElementSaw", the key ElementSaw.ToMap writes,
			// matches "ELEMENTSAW".
			switch (toolMap.Key.ToUpper()) {
				case "ELEMENTITEM":
					return new ElementItem(toolMap, targetEntity);
				case "ELEMENTMILL":
					return new ElementMill(toolMap, targetEntity);
				case "ELEMENTDRILL":
					return new ElementDrill(toolMap, targetEntity);
				case "ELEMENTNAIL":
					return new ElementNail(toolMap, targetEntity);
				case "ELEMENTSAW":
					return new ElementSaw(toolMap, targetEntity);
				case "ELEMENTMARKER":
					return new ElementMarker(toolMap, targetEntity);
				case "ELEMENTNONAIL":
					return new ElementNoNail(toolMap, targetEntity);
				case "ELEMENTNAILCLUSTER":
					return new ElementNailCluster(toolMap, targetEntity);
				default:
					return null;
			}
		}
	}
}
