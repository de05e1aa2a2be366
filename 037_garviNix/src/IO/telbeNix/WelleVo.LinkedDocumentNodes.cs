/*
 * Links a set of uploaded files to a drawing entity as a document node in a shared project model.
 * It stores the node either in the MongoDB store or in EFS. The public entry point picks a path
 * from the project's NodeStorageType. The DB path uploads the files first, then creates the
 * document node and a geometry reference node in one request. The EFS path creates the node first
 * and uploads the files next to the file path the server returns. The DB path uses
 * shareProject.NodeModel, which CreateNodeModel fills.
 */
using System;
using System.Collections.Generic;
using lordaLio.BraneFen;
using garviNix;
using RestSharp;
using RestSharpEx;
using garviNix.cysaRel;
using System.IO;
using System.Threading.Tasks;

namespace garviNix.IO.telbeNix
{
	public partial class WelleVo : LicenseClient
	{
        /// <summary>
        /// Any storage type other than MongoDB goes to the EFS variant.
        /// </summary>
        public async Task<bool> AddLinkedDocumentModelNode(ShareProject shareProject, string documentKey, Entity galvatecEntity, Dictionary<string, byte[]> files)
        {
            if (shareProject.NodeStorageType == StorageType.MongoDB)
            {
                return await AddLinkedDocumentModelNodeDB(shareProject, documentKey, galvatecEntity, files);
            }
            return await AddLinkedDocumentModelNodeEFS(shareProject, documentKey, galvatecEntity, files);
        }
        public async Task<bool> AddLinkedDocumentModelNodeDB(ShareProject shareProject, string documentKey, Entity galvatecEntity, Dictionary<string, byte[]> files)
        {
            // Without an active model nothing is sent, and the result is false rather than an
            // exception.
            if (String.IsNullOrEmpty(shareProject.ActiveModel))
                return false;

            // Needs shareProject.NodeModel to be loaded already. This call is outside the try, so
            // a failure here reaches the caller unwrapped.
            ShareNode refNode = shareProject.NodeModel.CreateGeomReferenceNode(shareProject.ProjectID, "referenceId", galvatecEntity.Handle.ToString(), shareProject.ModelId);
            
            ShareNode node = new ShareNode(ShareNodeData.NodeDataType.telbeNixDocument, shareProject.ProjectID, StorageType.MongoDB);
            node.Nodedata.properties.Add(new NodePropertyData("name", documentKey));
            // The document node points to the reference node by its _id, so both are created
            // together further down.
            node.Nodedata.dbreferences.Add(refNode.Nodedata._id);

            string path = node.GetPath(shareProject);
            try
            {
                foreach (var file in files)
                {
                    // Each file must return OK with that exact body text. Otherwise the method
                    // returns false at once: the node is never created, and files already uploaded
                    // are left in place.
                    RestResponse restResponse = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareAddFile(this.Credentials.Token, shareProject.ProjectID, path, file.Key, file.Value));

                    if (restResponse.StatusCode != System.Net.HttpStatusCode.OK || restResponse.Content != "successfully wrote file data.")
                    {
                        return false;
                    }

                    NodeDocument doc = new NodeDocument();
                    // The recorded document path is the node path plus the dictionary key. For
                    // example, path "x" and key "a.pdf" give "x/a.pdf".
                    doc.path = path + "/" + file.Key;
                    doc.provider = "telbeNix";
                    node.Nodedata.documents.Add(doc);
                }
                // create node based on NodeData.node
                List<dynamic> arrNodes = new List<dynamic>();
                // The document node comes first and its reference node second, both in the one
                // array sent to the server.
                arrNodes.Add(node.ToDynamic());
                arrNodes.Add(refNode.ToDynamic());

                dynamic data = new System.Dynamic.ExpandoObject();
                // The ExpandoObject is replaced straight away, so what gets serialized is the
                // two-element list.
                data = arrNodes;
                string jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(data);

                RestResponse responseModel = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareCreateModelNodeDB(this.Credentials.Token, shareProject.ProjectID, jsonData));
                if (responseModel.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    throw new Exception(garviNix.Localisation.Localisation.Translate("Error creating Model in telbeNix | "));
                }
            }
            catch (Exception)
            {
                // Every exception inside the try, including upload transport errors and the non-OK
                // case above, is turned into this one translated message.
                throw new Exception(garviNix.Localisation.Localisation.Translate("Error creating Model in telbeNix | "));
            }

            return true;
        }

        public async Task<bool> AddLinkedDocumentModelNodeEFS(ShareProject shareProject, string documentKey, Entity galvatecEntity, Dictionary<string, byte[]> files)
        {
            if (String.IsNullOrEmpty(shareProject.ActiveModel))
                return false;

            // The EFS node gets an empty project id. It refers to the entity by handle and model
            // id, not by a separate reference node.
            ShareNode node = new ShareNode(ShareNodeData.NodeDataType.telbeNixDocument, "", StorageType.EFS);
            node.Nodedata.properties.Add(new NodePropertyData("name", documentKey));

            NodeReference pathReference = new NodeReference();
            pathReference.pathid = galvatecEntity.Handle.ToString();
            pathReference.model = shareProject.ModelId;
            node.Nodedata.references.Add(pathReference);

            // Created and Edited both record the current user's email and local time.
            node.Nodedata.Created = new NodeUser(this.Credentials.Email, System.DateTime.Now);
            node.Nodedata.Edited = new NodeUser(this.Credentials.Email, System.DateTime.Now);

            dynamic data = node.ToDynamic();
            string jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(data);           

            // Only an OK response leads on to parsing and uploads; any other status returns false.
            RestResponse response = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareCreateModelNode(this.Credentials.Token, shareProject.ProjectID, jsonData));
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                string content = response.Content;
                try
                {                 
                    // This strips the "ino" member from the response before parsing. For example,
                    // in {"ino":5,"filePath":"a/b"}, "ino" is at index 2 and the next comma at 8.
                    // Remove(1, 8) deletes "ino":5, and leaves {"filePath":"a/b"}. A match at
                    // index 0 is ignored.
                    int findNode = content.IndexOf("ino");
                    if (findNode > 0)
                    {
                        int findEndNode = content.IndexOf(",", findNode);
                        if (findEndNode > 0)
                            content = content.Remove(findNode - 1, findEndNode - findNode+2);
                    }
                    dynamic jsonObj = RestSharp.SimpleJson.DeserializeObject(content);
                    IDictionary<string, object> toMap = jsonObj as IDictionary<string, object>;
                    // If the parsed result is not a dictionary, toMap is null. The resulting
                    // exception is caught and gives false.
                    if (toMap.ContainsKey("filePath"))
                        node.path = jsonObj["filePath"];

                    // With no filePath in the response, the node counts as created and true is
                    // returned without uploading any files.
                    if (!String.IsNullOrEmpty(node.path))
                    {
                        // Files go into a Docs folder beside the node file, so "p/m/node.json"
                        // becomes "p/m/Docs". Replace turns any backslashes from the Path calls
                        // into forward slashes.
                        String path = Path.GetDirectoryName(node.path);
                        path = Path.Combine(path, "Docs");
                        path = path.Replace("\\", "/");
                        foreach (var file in files)
                        {
                            RestResponse restResponse = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareAddFile(this.Credentials.Token, shareProject.ProjectID, path, file.Key, file.Value));

                            if (restResponse.StatusCode != System.Net.HttpStatusCode.OK || restResponse.Content != "successfully wrote file data.")
                            {
                                return false;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Unlike the DB variant, errors here give false rather than an exception.
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Always returns true; any failure in LoadNodeModel surfaces as an exception instead.
        /// </summary>
        public async Task<bool> CreateNodeModel(ShareProject shareProject)
        {
            shareProject.NodeModel = await LoadNodeModel(shareProject);
            return true;
        }
    }
}
