/*
 * Holds one shared node's data (identifiers, flags, properties, references, documents and a camera
 * view) and converts it in both directions between a loosely typed key/value object and this
 * class. The dynamic constructor walks incoming key/value pairs and keeps child entries only when
 * their own IsValid check accepts them. ToDynamic builds an ExpandoObject that leaves out null
 * identifiers and empty lists. GetFieldValue reads a single property by its fieldname. The
 * parameterless constructor starts with empty lists, but the dynamic one leaves absent lists null,
 * which is why the reading methods check for null.
 */
using garviNix.telbeNix;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace garviNix.IO.telbeNix
{
    public class ShareNodeData
    {
        public enum NodeDataType
        {
            notDefined = 0,
            telbeNixGeomReference = 1,
            telbeNixProjectReference = 2,
            telbeNixDocument = 3,
            telbeNixProjectModel = 4,
            telbeNixIfcImport = 5,
            telbeNixImportSet = 6, 
            //hsbMake
            telbeNixTruck = 7, 
            telbeNixTruckLoad = 8,
            telbeNixTruckPackage = 9,
            telbeNixPanel = 10,
            hsbMakeOrder = 11,
            hsbMakeOrderItem = 12,
            hsbMakeBatch = 13, 
            hsbMakeBatchItem = 14,
            hsbMakeFactory = 15,
            hsbMakeProductionDemand = 16
        }

        public string modelId { get; set; }
        public string modelname { get; set; }
        public string setname { get; set; }
        public bool active { get; set; }
        public string itemtype { get; set; }
        public string _id { get; set; }

        public string projectId { get; set; }


        public NodeDataType NodeType { get; set; }
        public List<NodeDocument> documents { get; set; } //"documents":[{},{}]
        public List<NodeReference> references { get; set; }
        public List<string>dbreferences { get; set; }

        public List<NodePropertyData> properties { get; set; }

        public NodeUser Created { get; set; }
        public NodeUser Edited { get; set; }

        public IShareData ShareData { get; set; }

        public CameraView CameraView { get; set; }

        /// <summary>
        /// Starts every collection empty so callers can add to them straight away; the dynamic
        /// constructor below does not chain to this one.
        /// </summary>
        public ShareNodeData()
        {
            this.properties = new List<NodePropertyData>();
            this.references = new List<NodeReference>();
            this.dbreferences = new List<string>();
            this.documents = new List<NodeDocument>();
        }

        /// <summary>
        /// Builds the outgoing shape: itemtype is always set even when null, _id and projectId only
        /// when not null, and each list only when it has entries. modelId, modelname, setname,
        /// active, Created, Edited, ShareData, NodeType and CameraView are not written at all.
        /// </summary>
        public dynamic ToDynamic()
        {
            dynamic nodeData = new System.Dynamic.ExpandoObject();
            nodeData.itemtype = itemtype;
            if (_id != null)
            {
                nodeData._id = _id;
            }

            if (projectId != null)
                nodeData.projectId = projectId;

            if (references != null)
            {
                if (references.Count > 0)
                {
                    nodeData.references = new object[references.Count];
                    for (int i = 0; i < references.Count; i++)
                    {
                        nodeData.references[i] = references[i].ToDynamic();
                    }
                }
            }

            if (dbreferences != null)
            {
                if (dbreferences.Count > 0)
                {
                    nodeData.references = new object[dbreferences.Count];
                    for (int i = 0; i < dbreferences.Count; i++)
                    {
                        nodeData.references[i] = dbreferences[i];
                    }
                }
            }

            if (documents != null)
            {
                if (documents.Count > 0)
                {
                    nodeData.documents = new object[documents.Count];
                    for (int i = 0; i < documents.Count; i++)
                    {
                        nodeData.documents[i] = documents[i].ToDynamic();
                    }
                }
            }

            if (properties != null)
            {
                if (properties.Count > 0)
                {
                    // Properties are written as one object keyed by fieldname rather than as an
                    // array; if two properties share a fieldname, the later one's value replaces
                    // the earlier one.
                    nodeData.properties = new System.Dynamic.ExpandoObject();
                    for (int i = 0; i < properties.Count; i++)
                    {
                        ((IDictionary<string, object>)nodeData.properties)[properties[i].fieldname] = properties[i].ToDynamic();
                    }
                }
            }
            return nodeData;
        }

        /// <summary>
        /// Returns the value of the first property whose fieldname matches exactly
        /// (case-sensitive), or an empty string when properties is null or nothing matches.
        /// </summary>
        public string GetFieldValue(string fieldName)
        {
            var data = properties?.FirstOrDefault(aa => aa.fieldname == fieldName);
            if (data != null)
            {
                return (string)data.value;
            }
            return string.Empty;
        }

        /// <summary>
        /// Expects an enumerable of entries exposing Key and Value, such as the pairs of a JSON
        /// object. Keys are matched case-sensitively and unknown keys are ignored. When a scalar
        /// key repeats, the later value wins, and lists not named in the input stay null.
        /// </summary>
        public ShareNodeData(dynamic data)
        {
            foreach (dynamic r in ((System.Collections.IEnumerable)data))
            {
                // Both itemtype and nodetype fill the same field; if both are present, whichever
                // comes later in the input is kept.
                if (r.Key == "itemtype" || r.Key == "nodetype") itemtype = r.Value;
                else if (r.Key == "modelname") modelname = r.Value;
                else if (r.Key == "setname") setname = r.Value;
                else if (r.Key == "modelId") modelId = r.Value;
                else if (r.Key == "projectId") projectId = r.Value;
                else if (r.Key == "active") active = r.Value;
                else if (r.Key == "data")
                {
                    // The data entry is only searched for a camera view, and nothing else in it is
                    // stored.
                    this.LoadCameraView(r.Value);
                }
                else if (r.Key == "_id") _id = r.Value;
                else if (r.Key == "properties")
                {
                    // The list is replaced, not appended to, so a second properties key drops the
                    // entries read from the first one.
                    properties = new List<NodePropertyData>();
                    foreach (dynamic prop in r.Value)
                    {
                        // JObject entries are skipped; any other entry is wrapped in
                        // NodePropertyData and kept only when IsValid accepts it.
                        if (!(prop is JObject))
                        {
                            NodePropertyData nodePropertyData = new NodePropertyData(prop);
                            if (nodePropertyData.IsValid())
                            {
                                properties.Add(nodePropertyData);
                            }
                        }
                    }
                }
                else if (r.Key == "references")
                {
                    // Plain strings go to dbreferences and every other entry is parsed as a
                    // NodeReference. Both lists are created on first use, so unlike properties and
                    // documents, a repeated references key appends to what is already there.
                    foreach (dynamic reference in r.Value)
                    {
                        if (reference is string)
                        {
                            if (dbreferences == null)
                            {
                                dbreferences = new List<string>();
                            }
                            dbreferences.Add(reference);
                        }
                        else
                        {
                            NodeReference nodeReference = new NodeReference(reference);
                            if (nodeReference.IsValid())
                            {
                                if (references == null)
                                {
                                    references = new List<NodeReference>();
                                }

                                references.Add(nodeReference);
                            }
                        }
                    }
                }
                else if (r.Key == "documents")
                {
                    // As with properties, a second documents key replaces the list, and only
                    // documents passing IsValid are kept.
                    documents = new List<NodeDocument>();
                    foreach (dynamic doc in r.Value)
                    {
                        NodeDocument nodeDocument = new NodeDocument(doc);
                        if (nodeDocument.IsValid())
                        {
                            documents.Add(nodeDocument);
                        }
                    }
                }
            }

            
        }


        /// <summary>
        /// The data value must cast to IDictionary&lt;string, object&gt;, for example an
        /// ExpandoObject. Any exception, whether from that cast, the lookup or
        /// CameraView.FromObject, is discarded and leaves CameraView as it was.
        /// </summary>
        private void LoadCameraView(dynamic data)
        {
            try
            {
                dynamic cameraView = null;
                if (((IDictionary<string, object>)data).ContainsKey("cameraView"))
                {
                    cameraView = data["cameraView"];
                }

                // A missing cameraView key and a null value under that key are treated the same
                // way, and both leave CameraView untouched.
                if (cameraView != null)
                {
                    this.CameraView = CameraView.FromObject(cameraView);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
