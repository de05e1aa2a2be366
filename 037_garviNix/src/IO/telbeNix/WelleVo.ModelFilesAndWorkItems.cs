/*
 * Creates, removes and fetches project model data over two REST clients: a share service that
 * holds model nodes and files, and a second service for tokens, signed URLs and work items.
 * AddModelProjectEFS posts a model node, uploads translation files into that node's folder, then
 * reloads the project sets to return the new model. The removal methods delete folder-stored (EFS)
 * nodes by deleting their directory, and delete database nodes in one batched request. The other
 * methods each send one request and turn a non-OK status or an exception into null, an empty
 * string or false. The work-item methods take an access token as an argument, such as the one
 * GetADSKToken returns.
 */
using System.IO;
using garviNix.cysaRel;
using garviNix.telbeNixTranslator;
using Newtonsoft.Json;
using RestSharp;
using RestSharpEx;
using garviNix.telbeNix;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace garviNix.IO.telbeNix
{
    public partial class WelleVo : LicenseClient
    {
        /// <summary>
        /// Creates the translation files, posts a node for the model, uploads each file beside the
        /// node, and returns the matching model after a reload. It returns null if the node gets no
        /// path, and throws on the first failed upload; files already written stay in place.
        /// </summary>
        public async Task<ShareModel> AddModelProjectEFS(Translator telbenixtranslator, ShareProject telbeNixProject, String newModelName, String revision, Guid modelId)
        {
            // The translation files are created before the node is posted, so they exist even if
            // the method returns null at the path check.
            var filesCreated = telbenixtranslator.CreateHsbMapTranslationFiles();
            var filesProcessed = new List<String>();

            // The caller's project object is changed here, and later steps match the reloaded
            // models against this id.
            telbeNixProject.ModelId = modelId.ToString();
            var shareNode = new ShareNode(ShareNodeData.NodeDataType.telbeNixProjectModel, "", StorageType.EFS);
            shareNode.Nodedata.properties.Add(new NodePropertyData("modelId", telbeNixProject.ModelId));
            shareNode.Nodedata.properties.Add(new NodePropertyData("revision", revision));
            shareNode.Nodedata.properties.Add(new NodePropertyData("active", true));
            shareNode.Nodedata.properties.Add(new NodePropertyData("modelName", newModelName));
            await AddShareNodesEFS(telbeNixProject, new List<ShareNode> { shareNode });
            // AddShareNodesEFS is expected to fill in the node's path; an empty path means the
            // node was not stored, so nothing is uploaded.
            if (String.IsNullOrEmpty(shareNode.path))
                return null;
            // Every file goes into the folder that holds the node, with backslashes turned into
            // forward slashes for the service. For example, a path of "a\\b\\node" gives "a/b".
            var modelDirectory = Path.GetDirectoryName(shareNode.path);
            modelDirectory = modelDirectory.Replace("\\", "/");
            foreach (var file in filesCreated)
            {
                var restResponse = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareAddModelFileHsb(Credentials.Token, telbeNixProject.ProjectID, modelDirectory, file));

                // Success needs both an OK status and this exact response text. An OK status with
                // any other body still counts as a failure and throws.
                if (restResponse.StatusCode == HttpStatusCode.OK && restResponse.Content == "successfully wrote file data.")
                {
                    var fileName = Path.GetFileName(file);
                    filesProcessed.Add(fileName);
                }
                else
                {
                    // Throwing stops the loop, so later files are not uploaded and the method
                    // never reaches the reload.
                    throw new Exception(garviNix.Localisation.Localisation.Translate("Error creating Model in telbeNix | "));
                }
            }

            // The project sets are reloaded so that the new model is in the project's sets before
            // the search.
            await LoadProjectSets(telbeNixProject);
            var modelNode = telbeNixProject.Sets.SelectMany(e => e.Models).Where(f => f.ModelId == telbeNixProject.ModelId).FirstOrDefault();
            // If no model has the id as its own ModelId, a second search matches the modelId
            // stored in each model's node data.
            if (modelNode == null)
                modelNode = telbeNixProject.Sets.SelectMany(e => e.Models).Where(f => f.ShareNode.Nodedata.modelId == telbeNixProject.ModelId).FirstOrDefault();

            return modelNode;
        }

        public async Task<bool> RemoveExistingModels(List<ShareModel> existingModels)
        {
            foreach (var shareModel in existingModels)
            {
                // A node without a database id is deleted by its folder. A failed delete returns
                // false; otherwise the next model in the list is handled.
                if (String.IsNullOrEmpty(shareModel.ShareNode.Nodedata._id))
                {
                    // The folder is taken from the node's pathid, not its path, and is given
                    // forward slashes before the delete request.
                    var dir = Path.GetDirectoryName(shareModel.ShareNode.pathid);
                    dir = dir.Replace("\\","/");
                    var dirResponse = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareRequestDeleteItem(Credentials.Token, dir));

                    if (dirResponse.StatusCode != HttpStatusCode.OK)
                        return false;
                    continue;
                }
                var response = await RemoveExistingShareNodes(new List<ShareNode> { shareModel.ShareNode });
                if (response == false) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// EFS nodes are deleted one at a time by their folder. All other nodes are collected and
        /// deleted together in one database request. An empty sequence returns true without sending
        /// any request.
        /// </summary>
        public async Task<bool> RemoveExistingShareNodes(IEnumerable<ShareNode> existingNodes)
        {
            var dbNodes = new List<ShareNode>();
            foreach (var node in existingNodes)
            {
                if (node.NodeStorageType == StorageType.EFS)
                {
                    var dir = Path.GetDirectoryName(node.path);
                    dir = dir.Replace("\\", "/");
                    var dirResponse = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareRequestDeleteItem(Credentials.Token, dir));
                    if (dirResponse.StatusCode == HttpStatusCode.OK)
                        continue;
                    // A failed folder delete returns false at once, so the database nodes
                    // collected so far are never deleted.
                    return false;
                }
                dbNodes.Add(node);
            }
            // The database delete is sent only when at least one non-EFS node was found. Its OK
            // status decides the result.
            if (dbNodes.Count > 0)
            {
                var restResponse = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareRequestDeleteNodeDB(Credentials.Token, dbNodes.NodeIds()));
                return restResponse.StatusCode == HttpStatusCode.OK;
            }

            return true;
        }

        /// <summary>
        /// An EFS project is cleared by deleting its whole modelnodes folder in one request. Any
        /// other project hands all the nodes in its node model to RemoveExistingShareNodes.
        /// </summary>
        public async Task<bool> RemoveAllShareNodes(ShareProject shareProject)
        {
            if (shareProject.NodeStorageType == StorageType.EFS)
            {
                // For example, a ProjectID of "42" gives "projects/42/modelnodes".
                var dir = "projects/" + shareProject.ProjectID + "/modelnodes";
                var dirResponse = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareRequestDeleteItem(Credentials.Token, dir));
                if (dirResponse.StatusCode != HttpStatusCode.OK)
                {
                    return false;
                }

            }
            else
            {
                return await RemoveExistingShareNodes(shareProject.NodeModel.Nodes);
            }

            return true;
        }

        /// <summary>
        /// Returns the file bytes in memory. It returns null for an empty path, for a non-OK
        /// status, or when the request throws.
        /// </summary>
        public async Task<MemoryStream> GetFile(string sharePath)
        {
            if (string.IsNullOrEmpty(sharePath))
            {
                return null;
            }
            try
            {
                var restResponse = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareGetFile(Credentials.Token, sharePath));

                if (restResponse.StatusCode == HttpStatusCode.OK)
                {
                    var read = new MemoryStream();
                    // After Write, the stream's position is at the end, so a caller must seek back
                    // to 0 before reading the content.
                    read.Write(restResponse.RawBytes, 0, restResponse.RawBytes.Length);
                    return read;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the object as JSON built by Newtonsoft. It returns true only for an OK status, and
        /// false for null input, another status, or an exception, including an exception while
        /// parsing the response.
        /// </summary>
        public async Task<bool> AddQRGuidData(dynamic guidData)
        {
            if (guidData == null)
            {
                return false;
            }
            try
            {
                string jsonData = JsonConvert.SerializeObject(guidData);

                var restResponse = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareAddGuidData(Credentials.Token, jsonData));
                if (restResponse.StatusCode == HttpStatusCode.OK)
                {
                    var Result = SimpleJson.DeserializeObject(restResponse.Content);
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the access_token field of the response body, or an empty string when the status
        /// is not OK or anything throws.
        /// </summary>
        public async Task<string> GetADSKToken()
        {
            try
            {
                var restResponse = await ADSKShareRequests.SharerestClient.GetResponseAsync(ADSKShareRequests.GetToken());
                if (restResponse.StatusCode == HttpStatusCode.OK)
                {
                    // The body is parsed dynamically, so a missing or differently typed field
                    // shows up only at run time and ends in the catch block.
                    dynamic Result = SimpleJson.DeserializeObject(restResponse.Content);
                    string accessToken = Result.access_token;
                    return accessToken;
                }
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }
        /// <summary>
        /// Uploads the file at filePath using the given token. The result is true only for an OK
        /// status whose body also parses.
        /// </summary>
        public async Task<bool> UploadFileToBucket(string accessToken, string filePath)
        {
            try
            {
                var restResponse = await ADSKShareRequests.SharerestClient.GetResponseAsync(ADSKShareRequests.UploadFileToBucket(accessToken, filePath));
                if (restResponse.StatusCode == HttpStatusCode.OK)
                {
                    dynamic Result = SimpleJson.DeserializeObject(restResponse.Content);
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Reads the signedUrl field from the response. Any failure gives an empty string, which
        /// the caller has to check before using the URL.
        /// </summary>
        public async Task<string> GetDownloadURL(string accessToken)
        {
            try
            {
                var restResponse = await ADSKShareRequests.SharerestClient.GetResponseAsync(ADSKShareRequests.GetDownloadURL(accessToken));
                if (restResponse.StatusCode == HttpStatusCode.OK)
                {
                    dynamic Result = SimpleJson.DeserializeObject(restResponse.Content);
                    string downloadurl = Result.signedUrl;
                    return downloadurl;
                }
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }
        /// <summary>
        /// Same pattern as GetDownloadURL, but for the upload request; the signedUrl field becomes
        /// the upload target.
        /// </summary>
        public async Task<string> GetUploadURL(string accessToken)
        {
            try
            {
                var restResponse = await ADSKShareRequests.SharerestClient.GetResponseAsync(ADSKShareRequests.GetUploadURL(accessToken));
                if (restResponse.StatusCode == HttpStatusCode.OK)
                {
                    dynamic Result = SimpleJson.DeserializeObject(restResponse.Content);
                    string uploadurl = Result.signedUrl;
                    return uploadurl;
                }
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Sends the file name and both signed URLs with the token, and returns the new work item's
        /// id field. An empty string means the work item was not created or its id could not be
        /// read.
        /// </summary>
        public async Task<string> CreateWorkItem(string accessToken, string fileName, string downloadURL, string uploadURL)
        {
            try
            {
                var restResponse = await ADSKShareRequests.SharerestClient.GetResponseAsync(ADSKShareRequests.CreateWorkItem(accessToken, fileName, downloadURL, uploadURL));
                if (restResponse.StatusCode == HttpStatusCode.OK)
                {
                    dynamic Result = SimpleJson.DeserializeObject(restResponse.Content);
                    string workitemid = Result.id;
                    return workitemid;
                }
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the status field for the given work item. An empty string stands for both a
        /// failed request and a failed parse, so polling callers cannot tell these apart.
        /// </summary>
        public async Task<string> GetWorkItemStatus(string accessToken, string workItemId)
        {
            try
            {
                var restResponse = await ADSKShareRequests.SharerestClient.GetResponseAsync(ADSKShareRequests.GetWorkItemStatus(accessToken, workItemId));
                if (restResponse.StatusCode == HttpStatusCode.OK)
                {
                    dynamic Result = SimpleJson.DeserializeObject(restResponse.Content);
                    string status = Result.status;
                    return status;
                }
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Downloads from the given URL into memory, in the same way as GetFile. The returned
        /// stream is positioned at its end, and null means a non-OK status or an exception.
        /// </summary>
        public async Task<MemoryStream> GetWorkItemResultFileStream(string url)
        {
            try
            {
                var restResponse = await ADSKShareRequests.SharerestClient.GetResponseAsync(ADSKShareRequests.GetWorkItemResult(url));

                if (restResponse.StatusCode == HttpStatusCode.OK)
                {
                    var read = new MemoryStream();
                    read.Write(restResponse.RawBytes, 0, restResponse.RawBytes.Length);
                    return read;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
