/*
 * Models shared project data for local use. A ShareNode wraps one ShareNodeData record and tags it
 * as MongoDB-backed (the record has an "_id") or EFS-backed (a "path"/"data" entry). For MongoDB
 * records, the node type is rebuilt from the itemtype string and typed truck data is attached.
 * ShareProject holds a project's identity, team and user fields, plus a list of ShareModelSets.
 * Each set refers back to its project and keeps its own lists of ShareModels and ShareNodes.
 * GetPath turns either storage form into a slash-separated path, and FormatJSonOutput is a
 * standalone JSON pretty-printer.
 */
namespace garviNix.IO.telbeNix
{
     
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using MongoDB.Bson;
    using MongoDB.Bson.Serialization;
    using Newtonsoft.Json.Linq;
    using garviNix.telbeNix;

    // internal ShareNode DataBase -Model 
    public class ShareNode
    {
        /// <summary>
        /// Default only; both constructors overwrite it.
        /// </summary>
        StorageType _nodeStorageType = StorageType.MongoDB;

        /// <summary>
        /// Full file path of an EFS node, as set through the path property.
        /// </summary>
        string _path;
        /// <summary>
        /// For EFS nodes, the directory of _path with forward slashes; for MongoDB nodes, the
        /// document id.
        /// </summary>
        string _pathid;

        public StorageType NodeStorageType
        {
            get 
            {
                 return _nodeStorageType;
            }
            set
            {
                _nodeStorageType = value;
            }
        }

        public string path
        {
            get
            { 
                return _path; 
            
            }
            set
            {
                // The value must have a directory part: a null value or a bare root makes
                // GetDirectoryName return null, and the Replace call below then throws.
                _path = value;
                var directory = Path.GetDirectoryName(path);
                // Example: "D:\data\p1\nodes\n.json" gives pathid "D:/data/p1/nodes". Any later
                // path assignment overwrites a pathid that was set directly.
                _pathid = directory.Replace("\\", "/");
            }
        }

        public string pathid
        {
            get
            {
                return _pathid;
            }
            set
            {
                _pathid = value;
            }
        }

        public ShareNodeData Nodedata
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a new node: it sets the enum type, its itemtype string (from the
        /// GetNodeDataTypeString extension) and the project id. Only MongoDB storage gets a
        /// generated _id here; other storage types go without one, so GetPath later uses the
        /// file-path branch.
        /// </summary>
        public ShareNode(ShareNodeData.NodeDataType dataType, string projectId, StorageType storageType = StorageType.MongoDB)
        {
            Nodedata = new ShareNodeData();
            Nodedata.NodeType = dataType;
            Nodedata.itemtype = dataType.GetNodeDataTypeString();
            Nodedata.projectId = projectId;
            NodeStorageType = storageType;

            if (storageType == StorageType.MongoDB)
            {
                // Produces a fresh ObjectId that embeds the current local time, stored as its
                // hexadecimal string form.
                Nodedata._id = BsonObjectId.Create(ObjectId.GenerateNewId(DateTime.Now)).ToString();
            }
        }

        /// <summary>
        /// Rebuilds a node from a dynamic record, which must cast to IDictionary&lt;string,
        /// object&gt; or the cast throws. The presence of an "_id" key alone decides between
        /// MongoDB and EFS.
        /// </summary>
        public ShareNode(dynamic node)
        {
            if (((IDictionary<string, object>)node).ContainsKey("_id") == false)
            {
                NodeStorageType = StorageType.EFS;
                // Only the "path" and "data" keys are used and all others are ignored. If "data"
                // is absent, Nodedata stays null.
                foreach (var d in node)
                {
                    if (d.Key == "path")     // EFS-Sever Node pathes as a KeyValuePair
                        path = d.Value;
                    else
                        if (d.Key == "data")
                        this.Nodedata = new ShareNodeData(d.Value);
                }
            }
            else
            {
                NodeStorageType = StorageType.MongoDB;
                // A MongoDB record is itself the node data, so the whole dictionary is passed in
                // rather than a nested "data" entry.
                this.Nodedata = new ShareNodeData(node);
                // Restores the enum from the stored itemtype string, the reverse of what the first
                // constructor does.
                this.Nodedata.NodeType = this.Nodedata.itemtype.SetNodeDataType();
#pragma warning disable 618
                this.AddIShareData(this.Nodedata);
#pragma warning restore 618



                // MongoDB nodes have no file path, so pathid carries the document id instead.
                this.pathid = Nodedata._id;
            }
        }

        
        // add exteension:
        #pragma warning disable 618
        void AddIShareData(ShareNodeData nodedata)
        {
            try
            {
                if (Nodedata.itemtype == "telbenix.truckload")
                {
                    nodedata.ShareData = TruckLoad.FromObject(nodedata);  
                }
                else if (Nodedata.itemtype == "telbenix.truckpackage")
                {
                    nodedata.ShareData = TruckPackage.FromObject(nodedata);  
                }
            }
            catch (Exception)
            {
            }
        }
        #pragma warning restore 618




        /// <summary>
        /// Returns a slash-separated location for the node, chosen by whether the data has an _id.
        /// </summary>
        public string GetPath(ShareProject shareProject)
        {
            if (!string.IsNullOrEmpty(Nodedata._id))
            {
                // Example: project "p1" with _id "abc" gives "/projectData/p1/abc".
                return "/projectData/" + shareProject.ProjectID + "/" + Nodedata._id;
            }

            // With backslash separators, "D:\root\projects\p1\models\a.json" becomes directory
            // "D:\root\projects\p1\models", then "D:\root\models" once "\projects\p1" is removed.
            // If that segment is not present, the directory is kept whole.
            var reletive_in_project_path = Path.GetDirectoryName(path).Replace("\\projects\\" + shareProject.ProjectID, "");
            return reletive_in_project_path.Replace("\\", "/");
        }

        public dynamic ToDynamic()
        {
            // Serialisation is left entirely to ShareNodeData.
            return Nodedata.ToDynamic();
        }


        /// <summary>
        /// Pretty-prints JSON in a single pass, tracking three pieces of state: whether the
        /// previous character was a backslash, whether the scan is inside a quoted string, and the
        /// current indent depth. Structural characters inside strings are copied unchanged.
        /// Whitespace already in the input is kept, so compact input gives the cleanest result.
        /// </summary>
        public static string FormatJSonOutput(string jsonString)
        {
            var stringBuilder = new StringBuilder();

            bool escaping = false;
            bool inQuotes = false;
            int indentation = 0;

            foreach (char character in jsonString)
            {
                // The character after a backslash is copied verbatim, so an escaped quote never
                // toggles inQuotes.
                if (escaping)
                {
                    escaping = false;
                    stringBuilder.Append(character);
                }
                else
                {
                    if (character == '\\')
                    {
                        escaping = true;
                        stringBuilder.Append(character);
                    }
                    else if (character == '\"')
                    {
                        inQuotes = !inQuotes;
                        stringBuilder.Append(character);
                    }
                    else if (!inQuotes)
                    {
                        // Outside strings: a comma adds a line break at the current depth, and an
                        // opening bracket breaks and indents one level deeper.
                        if (character == ',')
                        {
                            stringBuilder.Append(character);
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append('\t', indentation);
                        }
                        else if (character == '[' || character == '{')
                        {
                            stringBuilder.Append(character);
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append('\t', ++indentation);
                        }
                        else if (character == ']' || character == '}')
                        {
                            // A closing bracket moves to a new line one level shallower before
                            // being written. More closers than openers drives the depth below
                            // zero, and Append then throws. An empty object "{}" becomes "{",
                            // CRLF, tab, CRLF, "}".
                            stringBuilder.Append("\r\n");
                            stringBuilder.Append('\t', --indentation);
                            stringBuilder.Append(character);
                        }
                        else if (character == ':')
                        {
                            // Example: {"a":[1,2]} becomes {, then tab "a": tab [, then two tabs
                            // 1, then two tabs 2, then tab ], then }, with each part on its own
                            // line.
                            stringBuilder.Append(character);
                            stringBuilder.Append('\t');
                        }
                        else
                        {
                            stringBuilder.Append(character);
                        }
                    }
                    else
                    {
                        stringBuilder.Append(character);
                    }
                }
            }

            return stringBuilder.ToString();
        }
    }

    /// <summary>
    /// Descriptive project metadata carried as plain settable values, with no logic.
    /// </summary>
    public class ProjectInfo
    {
        public string ItemType { get; set; }

        public string Group { get; set; }

        public string ExternalRef { get; set; }

        public string ID { get; set; }

        public string ThumbnailDataUrl { get; set; }

        public NodeUser Created { get; set; }

        public NodeUser Edited { get; set; }
    }

    /// <summary>
    /// A project with its model sets.
    /// </summary>
    public class ShareProject
    {
        public bool LMVType
        {
            get { return _lmvtype; }
            set { _lmvtype = value; }
        }

        public StorageType NodeStorageType
        {
            get { return _nodeStorageType; }
            set { _nodeStorageType = value; }
        }

        public DateTime LastAccessDate
        {
            get { return _lastAccessDate; }
            set { _lastAccessDate = value; }
        }

        public ProjectInfo ProjectInfo
        {
            get { return _projectInfo; }
            set { _projectInfo = value; }
        }

        public string ActiveModel
        {
            get
            {
                return _activeModel;
            }

            set
            {
                _activeModel = value;
            }
        }

        public string ModelId
        {
            get 
            {
                return _modelId;
            }

            set
            {
                _modelId = value;
            }
        }

        public string Teamname
        {
            get
            { 
                return _teamname;
            }

            set
            {
                _teamname = value;
            }
        }

        public string TeamID
        {
            get
            {
                return _teamID;
            }

            set
            {
                _teamID = value;
            }
        }

        public string UserName
        {
            get
            {
                return _username;
            }

            set
            {
                _username = value;
            }
        }

        public bool Show
        {
            get { return _show; }
            set { _show = value; }
        }


        /// <summary>
        /// Name, project id and the team, user, model and active-model strings start as empty
        /// strings, not null.
        /// </summary>
        string _name = string.Empty;
        /// <summary>
        /// Starts empty, so a project from either constructor has a usable Sets list.
        /// </summary>
        List<ShareModelSet> _sets = new List<ShareModelSet>();
        string _projectID = string.Empty;

        string _teamname = string.Empty;
        string _username = string.Empty;
        string _teamID = string.Empty;
        string _modelId = string.Empty;
        bool _show = true;
        string _activeModel = string.Empty;
        /// <summary>
        /// ProjectInfo and NodeModel are created eagerly, so both are non-null until a caller
        /// assigns null.
        /// </summary>
        ProjectInfo _projectInfo = new ProjectInfo();
        ShareNodeModel _nodeModel = new ShareNodeModel();
        bool _lmvtype;
        /// <summary>
        /// Stays Any unless a caller sets NodeStorageType; neither constructor picks a concrete
        /// store.
        /// </summary>
        StorageType _nodeStorageType = StorageType.Any;
        /// <summary>
        /// Defaults to the moment the project object is created.
        /// </summary>
        DateTime _lastAccessDate = DateTime.Now;

        public ShareProject()
        {

        }

        /// <summary>
        /// lastAccessDate is parsed with DateTime.Parse under the current culture, so a malformed
        /// string throws FormatException. An empty string keeps the construction time.
        /// </summary>
        public ShareProject(string name, string projectID, string teamname, string teamID, string username, string lastAccessDate = "")
        {
            _name = name;
            _projectID = projectID;
            _teamname = teamname;
            _username = username;
            _teamID = teamID;
            _nodeStorageType = StorageType.Any;
            if (!string.IsNullOrEmpty(lastAccessDate))
            {
                _lastAccessDate = DateTime.Parse(lastAccessDate);
            }
        }

        public string Name 
        { 
            get
            {
                return _name;
            }
            
            set
            {
                _name = value;
            }
        }

        public string ProjectID
        {
            get
            {
                return _projectID;
            }

            set
            {
                _projectID = value;
            }

        }

        public List<ShareModelSet> Sets
        {
            get
            {
                return _sets;
            }

            // Replaces the whole list; the Parent of each incoming set is not updated here.
            set
            {
                _sets = value;
            }
        }

        public ShareNodeModel NodeModel
        {
            get
            {
                return _nodeModel;
            }

            set
            {
                _nodeModel = value;
            }
        }
    }


    /// <summary>
    /// One named group of models inside a project, linked back to the project through Parent.
    /// </summary>
    public class ShareModelSet
    {
        ShareProject _parent;
        public ShareProject Parent
        {
            get
            {
                return _parent;
            }

            set
            {
                _parent = value;
            }
        }

        string _name = string.Empty;
        List<ShareModel> _models = new List<ShareModel>();

        /// <summary>
        /// Kept separately from _models, and nothing in this class keeps the two lists in step.
        /// </summary>
        List<ShareNode> _shareNodes = new List<ShareNode>();

        /// <summary>
        /// Only records the parent; it does not add this set to parent.Sets, so the caller has to
        /// do that.
        /// </summary>
        public ShareModelSet(string name, ShareProject parent)
        {
            _name = name; 
            _parent = parent;
        }

        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        public List<ShareModel> Models
        {
            get
            {
                return _models;
            }

            set
            {
                _models = value;
            }
        }

        public List<ShareNode> ModelNodes
        {
            get
            {
                return _shareNodes;
            }

            set
            {
                _shareNodes = value;
            }
        }
    }

    public class ShareModel
    {
        /// <summary>
        /// Stores the links to its set and node; it does not add itself to parentSet.Models.
        /// </summary>
        public ShareModel(string name, string urn, string modelId, string revision, ShareModelSet parentSet, ShareNode shareNode)
        {
            ShareNode = shareNode;
            ParentSet = parentSet;
            _name = name;
            _urn = urn;
            _modelId = modelId;
            _revision = revision;
        }

        public ShareNode ShareNode { get; set; }

        string _name = string.Empty;
        string _urn = string.Empty;
        string _modelId = string.Empty;
        string _revision = string.Empty;

        /// <summary>
        /// Picture bytes held by reference exactly as assigned; null until set.
        /// </summary>
        byte[] _stream;

        public ShareModelSet ParentSet { get; set; }

        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        public string ModelId
        {
            get
            {
                return _modelId;
            }

            set
            {
                _modelId = value;
            }
        }

        public string Revision
        {
            get
            {
                return _revision;
            }

            set
            {
                _revision = value;
            }
        }

        public string URN
        {
            get
            {
                return _urn;
            }

            set
            {
                _urn = value;
            }
        }

        public byte[] PictureStream
        {
            get
            {
                return _stream;
            }

            set
            {
                _stream = value;
            }
        }

    }
}
