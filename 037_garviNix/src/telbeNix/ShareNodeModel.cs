/*
 * Keeps an in-memory list of share nodes and a file list, and answers lookups over the nodes by
 * item type, pathid, property value and chains of references. Typed overloads turn a NodeDataType
 * into its string with GetNodeDataTypeString and call the string versions, so the filtering is
 * done there. Reference lookups resolve each pathid with FindNode, going from a node's
 * dbreferences to a geometry-reference node and then to the node that one points at.
 * CreateGeomReferenceNode uses these searches to reuse or build a geometry-reference node for a
 * project model.
 */
using garviNix.IO.telbeNix;
using System;
using System.Collections.Generic;
using System.Linq;

namespace garviNix.telbeNix
{
    public class ShareNodeModel
    {
        /// <summary>
        /// Both lists are handed out by reference through their properties, so callers fill and
        /// change them directly.
        /// </summary>
        private List<ShareNode> _nodeModel = new List<ShareNode>();

        public List<ShareNode> Nodes
        {
            get { return _nodeModel; }
        }

        private List<ShareFileData> _fileList = new List<ShareFileData>();

        public List<ShareFileData> FileList
        {
            get { return _fileList; }
        }

        public IEnumerable<ShareNode> FindNodes(string itemType)
        {
            // Deferred LINQ query: Nodes is read when the result is enumerated, not when this is
            // called.
            return Nodes.Where(e => e.Nodedata.itemtype == itemType);
        }

        public IEnumerable<ShareNode> FindNodes(ShareNodeData.NodeDataType dataType)
        {
            return FindNodes(dataType.GetNodeDataTypeString());
        }

        public ShareNode FindNode(string pathid)
        {
            // Returns the first node in list order with this pathid, or null; later nodes with the
            // same pathid are never returned.
            return Nodes.Where(e => e.pathid == pathid).FirstOrDefault();
        }

        public IEnumerable<ShareNode> FindNodes(string itemType, string fieldName, string fieldValue)
        {
            // A node qualifies when it has the item type and at least one property with that field
            // name whose value, as given by ToString, equals fieldValue exactly.
            return Nodes.FindAll(e => e.Nodedata.itemtype == itemType && e.Nodedata.properties.Find(f => f.fieldname == fieldName && f.value.ToString() ==
                      fieldValue) != null);
        }

        public IEnumerable<ShareNode> FindNodes(ShareNodeData.NodeDataType dataType, string fieldName, string fieldValue)
        {
            return FindNodes(dataType.GetNodeDataTypeString(), fieldName, fieldValue);
        }

        /// <summary>
        /// Takes the nodes FindNodes matches on type and field, then keeps those that point at
        /// pathid, either directly through references or indirectly through a geometry-reference
        /// node.
        /// </summary>
        public IEnumerable<ShareNode> FindNodesWithReference(string itemType, string fieldName, string fieldValue, string pathid, string modelname = "")
        {
            var nodes = FindNodes(itemType, fieldName, fieldValue).ToList();
            var geomRefNodes = FindNodes("telbenix.geomreference").ToList();
            return nodes.FindAll(node =>
            {
                // A non-null references list decides the result alone, and a non-empty modelname
                // must equal the reference's model; dbreferences are checked only when references
                // is null.
                if (node.Nodedata.references != null)
                    return node.Nodedata.references.Find(f => f.pathid == pathid && (string.IsNullOrEmpty(modelname) || f.model == modelname)) != null;
                else if (node.Nodedata.dbreferences != null)
                {
                    // Picks the first dbreference that is the pathid of a geometry-reference node,
                    // then loads that node.
                    var geomRef = node.Nodedata.dbreferences.Find(f => geomRefNodes.Exists(e => e.pathid == f));
                    var projModel = FindNode(geomRef);
                    if (projModel != null)
                    {
                        // value is dynamic, so a string value is compared as a string, by its content.
                        if (projModel.Nodedata.properties.Any(p => p.fieldname == "referenceId" && p.value == pathid))
                        {
                            // From a geometry-reference node whose referenceId equals pathid,
                            // follows its first dbreference that names a node in Nodes.
                            var dbRef = projModel.Nodedata.dbreferences.Find(f => Nodes.Exists(e => e.pathid == f));
                            var modelGeom = FindNode(dbRef);
                            if (modelGeom != null)
                            {
                                // Contains is a substring test, so "A" matches "ModelA", and an
                                // empty modelname matches any modelName value.
                                if (modelGeom.Nodedata.properties.Any(p => p.fieldname== "modelName" && ((string)p.value).Contains(modelname)))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                        
                }
                return false;
            });
        }

        public IEnumerable<ShareNode> FindNodesWithReference(ShareNodeData.NodeDataType dataType, string fieldName, string fieldValue, string pathid, string modelname = "")
        {
            return FindNodesWithReference(dataType.GetNodeDataTypeString(), fieldName, fieldValue, pathid, modelname);
        }

        public IEnumerable<ShareNode> FindGeomReferenceNode(string itemType, string fieldName, string fieldValue, string modelId)
        {
            // Searches geometry-reference nodes by fieldName and fieldValue, keeping each whose
            // first dbreference that resolves leads to a node whose modelId contains modelId, so
            // "12" also matches "123".
            return FindNodes(ShareNodeData.NodeDataType.telbeNixGeomReference, fieldName, fieldValue).ToList()
                .FindAll(geomRefNode =>
            {
                var node = geomRefNode.Nodedata.dbreferences.Find(f => Nodes.Exists(e => e.pathid == f));
                var projModel = FindNode(node);
                return projModel != null && projModel.Nodedata.properties.Any(p => p.fieldname == "modelId" && ((string)p.value).Contains(modelId));

            });
        }

        public IEnumerable<ShareNode> FindGeomReferenceNode(ShareNodeData.NodeDataType dataType, string fieldName, string fieldValue, string modelId)
        {
            return FindGeomReferenceNode(dataType.GetNodeDataTypeString(), fieldName, fieldValue, modelId);
        }
        public IEnumerable<ShareNode> FindGeomReferenceProjectModelNodes(ShareNode node)
        {
            var nodes = new List<ShareNode>();
            // Null, not an empty list, is returned for a null node or missing dbreferences.
            if (node == null || node.Nodedata.dbreferences == null)
                return null;
            foreach (var dbref in node.Nodedata.dbreferences)
            {
                var projModelNode = FindNode(dbref);
                // Only dbreferences that resolve to geometry-reference nodes with their own
                // dbreferences are followed.
                if (projModelNode != null && projModelNode.Nodedata.NodeType == ShareNodeData.NodeDataType.telbeNixGeomReference && projModelNode.Nodedata.dbreferences != null)
                {
                    var dbRef = projModelNode.Nodedata.dbreferences.FirstOrDefault();

                    if (dbRef != null)
                    {
                        var nodeRef = FindNode(dbRef);
                        // A target reached through several geometry-reference nodes is added once.
                        if (nodeRef != null)
                            if (!nodes.Contains(nodeRef))
                                nodes.Add(nodeRef);
                    }

                }
            }

            return nodes;
        }


        /// <summary>
        /// Walks the same chain as FindGeomReferenceProjectModelNodes but collects the
        /// geometry-reference nodes themselves, keeping one only when its first dbreference
        /// resolves; a dbreference listed twice yields that node twice.
        /// </summary>
        public IEnumerable<ShareNode> FindGeomReferenceNodes(ShareNode node)
        {
            var nodes = new List<ShareNode>();
            if (node == null || node.Nodedata.dbreferences == null)
                return null;
            foreach (var dbref in node.Nodedata.dbreferences)
            {
                var projModelNode = FindNode(dbref);
                if (projModelNode != null && projModelNode.Nodedata.NodeType == ShareNodeData.NodeDataType.telbeNixGeomReference && projModelNode.Nodedata.dbreferences != null)
                {
                    var dbRef = projModelNode.Nodedata.dbreferences.FirstOrDefault();

                    if (dbRef != null)
                    {
                        var nodeRef = FindNode(dbRef);
                        if (nodeRef != null)
                        {
                            nodes.Add(projModelNode);
                        }
                    }

                }
            }

            return nodes;
        }

        public ShareNode CreateGeomReferenceNode(string projectId, string fieldName, string fieldValue, string modelId)
        {
            // The project model is matched exactly on modelId; with no such model nothing is built
            // and null is returned.
            var modelRefNode = FindNodes(ShareNodeData.NodeDataType.telbeNixProjectModel, "modelId", modelId).FirstOrDefault();
            if (modelRefNode == null)
                return null;
            // An existing geometry-reference node for this field value and model is reused instead
            // of building another.
            var geomReferenceNode = FindGeomReferenceNode(ShareNodeData.NodeDataType.telbeNixGeomReference, fieldName, fieldValue, modelId).FirstOrDefault();
            if (geomReferenceNode == null)
            {
                // The new node stores fieldValue as referenceId and points at the project model's
                // pathid; it is returned to the caller, and this method does not add it to Nodes.
                geomReferenceNode = new ShareNode(ShareNodeData.NodeDataType.telbeNixGeomReference, projectId, StorageType.MongoDB);
                geomReferenceNode.Nodedata.properties.Add(new NodePropertyData("referenceId", fieldValue));
                geomReferenceNode.Nodedata.dbreferences.Add(modelRefNode.pathid);
            }
            return geomReferenceNode;

        }



    }
}
