/*
 * Extension helpers for share nodes: they filter a node sequence by item type and by one
 * property's value, collect the path ids of nodes stored in MongoDB, and convert between the
 * NodeDataType enum and its dotted string form. The two conversion switches hold the same fifteen
 * pairs in opposite directions, so converting a type to its string and back gives the same value.
 * Values or strings outside those pairs fall back to an empty string or to notDefined.
 */
using System.Collections.Generic;
using garviNix.IO.telbeNix;
using System.Linq;

namespace garviNix.telbeNix
{
	public static class ShareModelExtensions
	{

		/// <summary>
		/// Find a share node based on nodetype, fieldname and fieldvalue properties - fx. element.name = "Monteret tremmereol"
		/// </summary>
		/// <param name="itemType">The share item type fx. "element"</param>
		/// <param name="fieldName">the fieldname of the property fx. "name"</param>
		/// <param name="fieldValue">the fieldvalue of the property fx "Monteret tremmereol"</param>
		public static IEnumerable<ShareNode>FindNodes(this IEnumerable<ShareNode> nodes, string itemType, string fieldName, string fieldValue)
		{
			// Both the item type and the property value's ToString form must match exactly, with
			// case, so a numeric value 3 matches only "3". A node qualifies when any one of its
			// properties matches. The result is a new list built at once, not a deferred query.
			return nodes.ToList().FindAll(e => e.Nodedata.itemtype == itemType && e.Nodedata.properties.Find(f => f.fieldname == fieldName && f.value.ToString() == fieldValue) != null);
		}

		public static IEnumerable<string> NodeIds(this IEnumerable<ShareNode> nodes)
		{
			List<string> nodeIds = new List<string>();
			foreach (ShareNode node in nodes)
			{
				// Nodes with any other storage type are skipped, so the result can be shorter than
				// the input. Duplicate ids are kept, and an empty input gives an empty list.
				if (node.NodeStorageType == StorageType.MongoDB)
					nodeIds.Add(node.pathid);

			}
			return nodeIds;
		}

		public static string GetNodeDataTypeString(this ShareNodeData.NodeDataType nodeType)
		{
			// Any enum value with no case below, such as notDefined, returns this empty string.
			string type = string.Empty;

			switch (nodeType)
			{
				case ShareNodeData.NodeDataType.telbeNixProjectModel:
					type = "telbenix.projectmodel";
					break;
				case ShareNodeData.NodeDataType.telbeNixDocument:
					type = "telbenix.document";
					break;
				case ShareNodeData.NodeDataType.telbeNixGeomReference:
					type = "telbenix.geomreference";
					break;
				case ShareNodeData.NodeDataType.telbeNixIfcImport:
					type = "telbenix.ifcimport";
					break;
				case ShareNodeData.NodeDataType.telbeNixImportSet:
					type = "telbenix.importset";
					break;
				case ShareNodeData.NodeDataType.hsbMakeOrder:
					type = "hsbmake.order";
					break;
				case ShareNodeData.NodeDataType.hsbMakeOrderItem:
					type = "hsbmake.orderitem";
					break;
				case ShareNodeData.NodeDataType.hsbMakeBatch:
					type = "hsbmake.batch";
					break;
				case ShareNodeData.NodeDataType.hsbMakeBatchItem:
					type = "hsbmake.batchitem";
					break;
				case ShareNodeData.NodeDataType.hsbMakeFactory:
					type = "hsbmake.factory";
					break;
				case ShareNodeData.NodeDataType.hsbMakeProductionDemand:
					// Keep this casing: SetNodeDataType compares strings with case, and this is
					// the only entry that has an uppercase letter.
					type = "hsbmake.productionDemand";
					break;
				case ShareNodeData.NodeDataType.telbeNixTruck:
					type = "telbenix.truck";
					break;
				case ShareNodeData.NodeDataType.telbeNixTruckLoad:
					type = "telbenix.truckload";
					break;
				case ShareNodeData.NodeDataType.telbeNixTruckPackage:
					type = "telbenix.truckpackage";
					break;
				case ShareNodeData.NodeDataType.telbeNixPanel:
					type = "telbenix.panel";
					break;

			}

			return type;
		}

		public static ShareNodeData.NodeDataType SetNodeDataType(this string nodeType)
		{
			// A null, unknown or differently cased string matches no case and keeps this default;
			// for example, "Telbenix.panel" gives notDefined.
			ShareNodeData.NodeDataType type = ShareNodeData.NodeDataType.notDefined;
			// Each case must mirror its pair in GetNodeDataTypeString, or the round trip between
			// enum and string breaks for that type.
			switch (nodeType)
			{
				case "telbenix.projectmodel":
					type = ShareNodeData.NodeDataType.telbeNixProjectModel;
					break;
				case "telbenix.document":
					type = ShareNodeData.NodeDataType.telbeNixDocument;
					break;
				case "telbenix.geomreference":
					type = ShareNodeData.NodeDataType.telbeNixGeomReference;
					break;
				case "telbenix.ifcimport":
					type = ShareNodeData.NodeDataType.telbeNixIfcImport;
					break;
				case "telbenix.importset":
					type = ShareNodeData.NodeDataType.telbeNixImportSet;
					break;
				case "hsbmake.order":
					type = ShareNodeData.NodeDataType.hsbMakeOrder;
					break;
				case "hsbmake.orderitem":
					type = ShareNodeData.NodeDataType.hsbMakeOrderItem;
					break;
				case "hsbmake.batch":
					type = ShareNodeData.NodeDataType.hsbMakeBatch;
					break;
				case "hsbmake.batchitem":
					type = ShareNodeData.NodeDataType.hsbMakeBatchItem;
					break;
				case "hsbmake.factory":
					type = ShareNodeData.NodeDataType.hsbMakeFactory;
					break;
				case "hsbmake.productionDemand":
					type = ShareNodeData.NodeDataType.hsbMakeProductionDemand;
					break;
				case "telbenix.truck":
					type = ShareNodeData.NodeDataType.telbeNixTruck;
					break;
				case "telbenix.truckload":
					type = ShareNodeData.NodeDataType.telbeNixTruckLoad;
					break;
				case "telbenix.truckpackage":
					type = ShareNodeData.NodeDataType.telbeNixTruckPackage;
					break;
				case "telbenix.panel":
					type = ShareNodeData.NodeDataType.telbeNixPanel;
					break;

			}
			return type;
		}

	}
}
