/*
 * Uploads building models to a sharing service for the signed-in user, and creates the projects
 * and model nodes that hold them. The AddModelProject overloads take either a loaded Project or an
 * IFC file path. They supply a fresh Guid when no model id is given and route to a DB or EFS path
 * by the project's storage type. Each DB and EFS overload wraps its input in a Translator. The DB
 * path uploads every translation file, posts one node that describes the model and its documents,
 * then reloads the project sets to return the matching ShareModel. Every request shown passes
 * Credentials.Token.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using lordaLio.BraneFen;
using garviNix.telbeNixTranslator;
using RestSharpEx;
using System.IO;
using RestSharp;

namespace garviNix.IO.telbeNix
{
    public partial class WelleVo : cysaRel.LicenseClient
    {
        #region API calls

        #region provider specific
        public async Task<bool> CreateModelNode(string projectId, string externalRef, string groupName)
        {
            // Only a 200 OK counts as success; any other status, even another 2xx code, yields
            // false rather than an exception.
            if ((await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareRequestAddProjectModelNode(Credentials.Token, groupName, projectId, externalRef, "projectinfo"))).StatusCode != HttpStatusCode.OK)
                return false;
            return true;
        }
        #endregion
        #region project

        // Create Project
        public async Task<ShareProject> CreateProject(string shareProjectName, Guid? projectGuid = null)
        {
            string ProjectGuidid = null;
            // A null projectGuid stays null, so the request is sent without an id; otherwise the
            // Guid's default hyphenated string form is sent.
            if (projectGuid != null)
                ProjectGuidid = projectGuid.ToString();
            var twresp = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareCreateProject(Credentials.Token, shareProjectName, Credentials.ActiveTeam.ID, Credentials.Email, ProjectGuidid));
            if (twresp.StatusCode == HttpStatusCode.OK)
            {
                // The body is parsed as loose JSON, and the result is built from its projectData
                // object by the CreateProject overload that takes that value; a non-OK status
                // returns null instead of throwing.
                dynamic resp = RestSharp.SimpleJson.DeserializeObject(twresp.Content as string);
                string shareProjectId = (string)resp["projectID"];
                var p = resp["projectData"];
                return CreateProject(p); 
            }
            return null;
        }
        #endregion

        #region model

        public async Task<ShareModel> AddModelProject(Project hsbProject, ShareProject telbeNixProject, string newModelName, string revision)
        {
            // Each call without a modelId gets a new random Guid, so two identical calls create
            // two distinct models.
            return await AddModelProject(hsbProject, telbeNixProject, newModelName, revision, Guid.NewGuid());
        }
        public async Task<ShareModel> AddModelProject(string IFCFileName, ShareProject telbeNixProject, string newModelName, string revision)
        {
            return await AddModelProject(IFCFileName, telbeNixProject, newModelName, revision, Guid.NewGuid());
        }
        public async Task<ShareModel> AddModelProject(Project hsbProject, ShareProject telbeNixProject, string newModelName, string revision, Guid modelId)
        {
            // A project whose storage type was never set (its default value) is treated like
            // MongoDB, so only a type that is neither default nor MongoDB reaches the EFS path.
            if( telbeNixProject.NodeStorageType == StorageType.MongoDB || telbeNixProject.NodeStorageType == default(StorageType))
                return await AddModelProjectDB(hsbProject, telbeNixProject, newModelName, revision, modelId);
            return await AddModelProjectEFS(hsbProject, telbeNixProject, newModelName, revision, modelId);
        }
        public async Task<ShareModel> AddModelProject(string IFCFileName, ShareProject telbeNixProject, string newModelName, string revision, Guid modelId)
        {
            // Same routing rule as the Project overload, applied to an IFC file path.
            if (telbeNixProject.NodeStorageType == StorageType.MongoDB || telbeNixProject.NodeStorageType == default(StorageType))
                return await AddModelProjectDB(IFCFileName, telbeNixProject, newModelName, revision, modelId);
            return await AddModelProjectEFS(IFCFileName, telbeNixProject, newModelName, revision, modelId);
        }
        #region DB
        public async Task<ShareModel> AddModelProjectDB(Project hsbProject, ShareProject telbeNixProject, string newModelName, string revision, Guid modelId)
        {
            Translator translator = new Translator();
            translator.LoadModel(hsbProject);
            return await AddModelProjectDB(translator, telbeNixProject, newModelName, revision, modelId);
        }
        public async Task<ShareModel> AddModelProjectDB(string IFCFilePath, ShareProject telbeNixProject, string newModelName, string revision, Guid modelId)
        {
            Translator translator = new Translator();
            translator.LoadModel(IFCFilePath);
            return await AddModelProjectDB(translator, telbeNixProject, newModelName, revision, modelId);
        }
        #endregion

        #region EFS
        public async Task<ShareModel> AddModelProjectEFS(Project hsbProject, ShareProject telbeNixProject, string newModelName, string revision, Guid modelId)
        {
            Translator translator = new Translator();
            translator.LoadModel(hsbProject);
            return await AddModelProjectEFS( translator, telbeNixProject, newModelName, revision, modelId);
        }
        public async Task<ShareModel> AddModelProjectEFS(string IFCFilePath, ShareProject telbeNixProject, string newModelName, string revision, Guid modelId)
        {
            Translator translator = new Translator();
            translator.LoadModel(IFCFilePath);
            return await AddModelProjectEFS(translator, telbeNixProject, newModelName, revision, modelId);
        }

        #endregion

        public async Task<ShareModel> AddModelProjectDB(Translator telbenixtranslator, ShareProject telbeNixProject, string newModelName, string revision, Guid modelId)
        {
            // The translator writes its translation files and returns their paths; they are
            // uploaded below in list order, and an empty list means only the node itself is
            // posted.
            List<string> faFiles = telbenixtranslator.CreateTranslationFiles(string.Empty);

            List<string> filesProcessed = new List<string>();
            // The model id is stored on the share project before the node is built, because the
            // lookup after the reload matches on telbeNixProject.ModelId.
            telbeNixProject.ModelId = modelId.ToString();
            // The node is tagged for MongoDB storage regardless of the project's own setting, and
            // carries the model id, revision, an active flag and the display name as properties.
            var node = new ShareNode(ShareNodeData.NodeDataType.telbeNixProjectModel, telbeNixProject.ProjectID, StorageType.MongoDB);
            node.Nodedata.properties.Add(new NodePropertyData("modelId", telbeNixProject.ModelId));
            node.Nodedata.properties.Add(new NodePropertyData("revision", revision));
            node.Nodedata.properties.Add(new NodePropertyData("active", true));
            node.Nodedata.properties.Add(new NodePropertyData("modelName", newModelName));

            // All files and document paths for this model share this root, so it must be computed
            // after ModelId is set on the project.
            string rootFolder = node.GetPath(telbeNixProject);
            foreach (string file in faFiles)
            {
                // Check file and write to server
                var shareResponse = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareAddModelFileHsb(Credentials.Token, telbeNixProject.ProjectID, rootFolder, file));
                // Success needs both a 200 and this exact response text; anything else throws at
                // once, and files already uploaded for earlier entries stay on the server because
                // nothing here removes them.
                if (shareResponse.StatusCode == HttpStatusCode.OK && shareResponse.Content == "successfully wrote file data.")
                {
                    string s = Path.GetFileName(file);
                    filesProcessed.Add(s);
                    if (node != null)
                    {
                        // Document paths join the root and the bare file name with a forward
                        // slash, e.g. root R and local file C:\tmp\a.json give R/a.json.
                        node.Nodedata.documents.Add(new NodeDocument() { path = rootFolder + "/" + s, provider = "telbeNix" });
                    }
                }
                else
                {
                    throw new Exception(garviNix.Localisation.Localisation.Translate("Error creating Model in telbeNix | "));
                }
            }

            // The node is serialized as a one-element JSON array; the ExpandoObject is replaced by
            // the list before serializing, so only the list's contents reach the request.
            List<dynamic> t = new List<dynamic>();
            t.Add(node.ToDynamic());
            var arr = t;
            dynamic body = new System.Dynamic.ExpandoObject();
            body = arr;
            string modelnodedata = Newtonsoft.Json.JsonConvert.SerializeObject(body);

            if ((await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareCreateModelNodeDB(Credentials.Token, telbeNixProject.ProjectID, modelnodedata))).StatusCode != HttpStatusCode.OK)
            {
                throw new Exception(garviNix.Localisation.Localisation.Translate("Error creating Model in telbeNix | "));
            }

            // Get the updated project
            await LoadProjectSets(telbeNixProject);
            ShareModel shareModel = null;
            // The lookup first matches the node's modelId field and, failing that, the modelId
            // entry added to properties above; if neither matches, null is returned even though
            // the node was created on the server.
            shareModel = telbeNixProject.Sets.SelectMany(e => e.Models).Where(f => f.ShareNode.Nodedata.modelId == telbeNixProject.ModelId).FirstOrDefault();

            if (shareModel == null)
                shareModel = telbeNixProject.Sets.SelectMany(e => e.Models).Where(f => f.ShareNode.Nodedata.properties.Any(p => p.fieldname == "modelId" && p.value == telbeNixProject.ModelId)).FirstOrDefault();

            // Create thumbnail via HCE
            CreateThumbnailViaAutomationServer(telbeNixProject);

            return shareModel;
        }

        #endregion

        bool CreateThumbnail(ShareProject telbeNixProject)
        {
            // The executable is expected in a telbeNix folder under the install path.
            var exeShareDirectory = Path.Combine(lordaLio.BraneFen.GarviNix.InstallPath, "telbeNix");
            if (string.IsNullOrEmpty(exeShareDirectory))
                return false;

            var fileNameShare = Path.Combine(exeShareDirectory, "telbeNixWebEngine" + ".exe");

            System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo(fileNameShare);
            string serverUrl = "share-services.example";
            // Each value is wrapped in double quotes with inner quotes backslash-escaped, e.g. a
            // token ab"c is passed as /token:"ab\"c"; a null token or project id becomes empty
            // quotes.
            start.Arguments = "/hostServer:" + '"' + serverUrl + '"' + " /token:" + '"' + Credentials.Token?.Replace("\"", "\\\"") + '"' + " /projectId:" +
                '"' + telbeNixProject.ProjectID?.Replace("\"", "\\\"") + '"';
            start.UseShellExecute = false;
            // The process is started and not waited on, so true means only that it launched; a
            // missing executable makes Process.Start throw rather than return false.
            System.Diagnostics.Process.Start(start);
            return true;
        }
        #endregion
    }
}
