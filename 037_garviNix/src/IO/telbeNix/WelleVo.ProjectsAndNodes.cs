/*
 * Lists projects for the current credentials and creates model nodes and document nodes on the
 * remote share service through ShareRequests.SharerestClient, with every request carrying
 * Credentials.Token. LoadProjects stores the FindProjects result in _projects. Node and document
 * creation branch on the project's NodeStorageType. MongoDB projects send nodes as one JSON array,
 * and their files are uploaded before the node is created. Other projects create each node by
 * itself, read back a filePath, and for documents upload files into a Docs folder beside that
 * path.
 */
#region References

using garviNix.cysaRel;
using System.Net;
using System.Threading.Tasks;
using System.Dynamic;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using RestSharp;
using System;
using System.IO;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using Newtonsoft.Json.Converters;
using RestSharpEx;

#endregion

namespace garviNix.IO.telbeNix
{
    public partial class WelleVo : LicenseClient
    { // class start
        /// <summary>
        /// Replaces _projects with the new list and returns true only if at least one project was
        /// found; FindProjects returns an empty list rather than null, so Any() is safe here.
        /// </summary>
        public async Task<bool> LoadProjects(string externalRef=null,string groupName=null)
        {
            _projects = await FindProjects( externalRef, groupName);
            return _projects.Any();
        }
        /// <summary>
        /// Returns the found projects without storing them in _projects, so the loaded list is left
        /// untouched.
        /// </summary>
        public async Task<List<ShareProject>> FindProjectsAppend(string externalRef=null, string groupName = null)
        {
            var projects=await FindProjects(externalRef, groupName);
            return projects;

        }

        /// <summary>
        /// returns a list of telbeNix Projects for the current user
        /// </summary>
        /// <returns>List of ShareProject</returns>
        public async Task<List<ShareProject>> FindProjects(string externalRef = null, string groupName = null)
        {
            // Null filters are passed to the request builder as given.
            var projectsRequest= ShareRequests.ShareRequestProjectList(Credentials.Token,externalRef,groupName);

            var response = await ShareRequests.SharerestClient.GetResponseAsync(projectsRequest);
            List<ShareProject> l = new List<ShareProject>();
            
            // A non-OK status returns the same empty list as a server that has no projects.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                // The whole body is compared exactly, so only a literal "[]" skips parsing.
                if (response.Content == "[]")
                {
                    // For an empty array the new empty list l is returned.
                    return l;
                }
                // Any other body is read as a JSON object whose "projects" array is walked entry
                // by entry.
                dynamic o = SimpleJson.DeserializeObject(response.Content);
                foreach (var p in o["projects"])
                {
                    // Entries for which CreateProject yields null are dropped, so the list can be
                    // shorter than the server's array.
                    var project = CreateProject(p);
                    if (project != null)
                    {
                        l.Add(project);
                    }
                }
                return l;
            }
            else
                return l;
        }


        public async Task<bool> AddShareNodes(ShareProject shareProject,IEnumerable<ShareNode> shareNodes)
        {
            // Only MongoDB goes to the DB route; every other storage type uses the per-node EFS
            // route.
            if (shareProject.NodeStorageType==StorageType.MongoDB)
            {
                return await AddShareNodesDB(shareProject, shareNodes);
            }
            else
            {
                return await AddShareNodesEFS(shareProject, shareNodes);
            }
        }

        public async Task<bool> AddShareNodesDB(ShareProject shareProject, IEnumerable<ShareNode> shareNodes)
        {
            // The ExpandoObject is replaced at once; listnew becomes a lazy sequence that is
            // enumerated, calling ToDynamic per node, when serialized below. Three nodes produce
            // one JSON array of three objects and a single request.
            dynamic listnew = new ExpandoObject();
            listnew = shareNodes.Select(e => e.ToDynamic());
            string ds = Newtonsoft.Json.JsonConvert.SerializeObject(listnew);
            var reponse = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareCreateModelNodeDB(Credentials.Token, shareProject.ProjectID, ds));
            // Only the status code is checked; the body is ignored.
            if (reponse.StatusCode != HttpStatusCode.OK)
            {
                return false;
            }
            return true;

        }

        public async Task<bool> AddShareNodesEFS(ShareProject shareProject, IEnumerable<ShareNode> shareNodes)
        {
            // One request per node. The first failure returns false, nodes already sent stay
            // created, and the remaining nodes are never sent.
            foreach (var shareNode in shareNodes)
            {
               string ds = Newtonsoft.Json.JsonConvert.SerializeObject(shareNode.ToDynamic());

                var response = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareCreateModelNode(Credentials.Token, shareProject.ProjectID, ds,shareNode.pathid));
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    string responsecontent = response.Content;
                    try
                    {
                        // Strips the first "ino" field before parsing. For
                        // {"ino":5,"filePath":"a"}, start is 2 and the comma is at 8, so Remove(1,
                        // 8) deletes "ino":5, and leaves {"filePath":"a"}. A match at index 0 is
                        // skipped, and the search hits the first "ino" anywhere in the body.
                        int _filePathDelStart=responsecontent.IndexOf("ino");
                        if(_filePathDelStart>0)
                        {
                            int _filePathDelEnd=responsecontent.IndexOf(",",_filePathDelStart);
                            if (_filePathDelEnd>0)
                            {
                                responsecontent=responsecontent.Remove(_filePathDelStart-1,_filePathDelEnd - _filePathDelStart+2);
                            }
                        }

                        // Nodes that already have a path keep it; only new ones take the returned
                        // filePath.
                        if (string.IsNullOrEmpty(shareNode.path))
                        {
                            // only send back a new path if file is newly created
                            dynamic resp = SimpleJson.DeserializeObject(responsecontent);
                            // If the key is absent the path stays empty and the loop still
                            // continues.
                            if (((IDictionary<String, Object>)resp).ContainsKey("filePath"))
                                shareNode.path = resp["filePath"];
                        }
                    }
                    catch (Exception e)
                    {
                        // A parse or string error stops the loop with false.
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;

        }

        public async Task<bool> AddDocumentModelNode(ShareProject shareProject, string documentKey,string doclinkFormat, Dictionary<string, byte[]> files)
        {
            if (shareProject.NodeStorageType == StorageType.MongoDB)
            {
                return await AddDocumentModelNodeDB(shareProject, documentKey, doclinkFormat, files);
            }
            else
            {
                return await AddDocumentModelNodeEFS(shareProject, documentKey,doclinkFormat, files);
            }


        }

       public async Task<bool> AddDocumentModelNodeDB(ShareProject shareProject, string documentKey, string doclinkFormat, Dictionary<string, byte[]> files)
       {
           // Without an active model nothing is sent and false is returned.
           if (string.IsNullOrEmpty(shareProject.ActiveModel))
           {
               return false;
           }

           ShareNode shareNode = new ShareNode(ShareNodeData.NodeDataType.telbeNixDocument, shareProject.ProjectID, StorageType.MongoDB);

           if (!string.IsNullOrEmpty(doclinkFormat))
           {
               shareNode.Nodedata.properties.Add(new NodePropertyData("docLink", doclinkFormat));
           }
           shareNode.Nodedata.properties.Add(new NodePropertyData("name", documentKey));

           // rootFolder is both the upload folder and the prefix for each recorded document path.
           string rootFolder = shareNode.GetPath(shareProject);

            try
            {


                foreach (var file in files)
                { 
                    var response =  await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareAddFile(Credentials.Token, shareProject.ProjectID, rootFolder, file.Key, file.Value));
                    // Success needs both OK and this exact body text. On failure, files already
                    // uploaded remain and no node is created.
                    if (response.StatusCode!= HttpStatusCode.OK || response.Content != "successfully wrote file data.")
                    {
                        return false;
                    }
                    // A file keyed "a.pdf" is recorded as rootFolder + "/a.pdf" with provider
                    // telbeNix.
                    shareNode.Nodedata.documents.Add(new NodeDocument() { path = rootFolder + "/" + file.Key, provider="telbeNix"});

                }


                // The node is wrapped in a one-element list, matching the array shape
                // AddShareNodesDB sends to the same endpoint.
                List<dynamic> listnew = new List<dynamic>();
                listnew.Add(shareNode.ToDynamic());
                string ds = Newtonsoft.Json.JsonConvert.SerializeObject(listnew);
                var reponse = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareCreateModelNodeDB(Credentials.Token, shareProject.ProjectID, ds));
                if (reponse.StatusCode != HttpStatusCode.OK)
                {
                    // This throw is caught by the catch below and replaced by a new exception with
                    // the same message.
                    throw new Exception(garviNix.Localisation.Localisation.Translate("Error creating Model in telbeNix | "));
                }

            }
            catch (Exception eX)
            {
                // Upload exceptions end up here too; the original exception is not kept as an
                // inner exception.
                throw new Exception(garviNix.Localisation.Localisation.Translate("Error creating Model in telbeNix | "));
            }

            return true;

        }


        public async Task<bool> AddDocumentModelNodeEFS(ShareProject shareProject,string documentKey, string doclinkFormat, Dictionary<string, byte[]> files)
        {
            if (string.IsNullOrEmpty(shareProject.ActiveModel))
            {
                return false;
            }

            // Create a new node for the document
            ShareNode shareNode = new ShareNode(ShareNodeData.NodeDataType.telbeNixDocument,"",StorageType.EFS);

            //createUser
            shareNode.Nodedata.Created = new NodeUser(this.Credentials.Email , DateTime.Now);
            // Created and Edited each call DateTime.Now separately, so their times can differ
            // slightly.
            shareNode.Nodedata.Edited = new NodeUser(this.Credentials.Email, DateTime.Now);

            if (!string.IsNullOrEmpty( doclinkFormat))
            {
                shareNode.Nodedata.properties.Add(new NodePropertyData("docLink", doclinkFormat));
            }
            shareNode.Nodedata.properties.Add(new NodePropertyData("name", documentKey));

            string ds = Newtonsoft.Json.JsonConvert.SerializeObject(shareNode.ToDynamic());
            
            // create instance of node without filepath
            var response = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareCreateModelNode(Credentials.Token, shareProject.ProjectID, ds, null));
            // The node is created first with a null path id; files are only uploaded once its
            // filePath is known.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                string responsecontent = response.Content;
                try
                {
                    // Same "ino" stripping as in AddShareNodesEFS.
                    int _filePathDelStart = responsecontent.IndexOf("ino");
                    if (_filePathDelStart > 0)
                    {
                        int _filePathDelEnd = responsecontent.IndexOf(",", _filePathDelStart);
                        if (_filePathDelEnd > 0)
                        {
                            responsecontent = responsecontent.Remove(_filePathDelStart - 1, _filePathDelEnd - _filePathDelStart + 2);
                        }
                    }

                    dynamic resp = SimpleJson.DeserializeObject(responsecontent);
                    if (((IDictionary<String, Object>)resp).ContainsKey("filePath"))
                        shareNode.path = resp["filePath"];

                    // If no filePath came back, no files are uploaded, yet the method still
                    // returns true.
                    if (!string.IsNullOrEmpty(shareNode.path))
                    {
                        // new node was created in EFS we can now add the files to the node

                        // add files -  the files are stored in a folder with the name 'Docs'
                        string docPath = Path.GetDirectoryName(shareNode.path);
                        // For a node path p/q/node.json, the folder becomes p/q/Docs; on Windows
                        // GetDirectoryName yields backslashes, which the next line turns into
                        // forward slashes.
                        docPath = Path.Combine(docPath,"Docs");
                        docPath = docPath.Replace("\\", "/"); // replace backlashes with forward slashes for EFS

                        foreach (var file in files)
                        {
                            var responseDoc = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareAddFile(Credentials.Token, shareProject.ProjectID, docPath, file.Key, file.Value));
                            // A failed upload returns false, but the node created above remains.
                            if (responseDoc.StatusCode != HttpStatusCode.OK || responseDoc.Content != "successfully wrote file data.")
                            {
                                return false;
                            }
                        }
                    }

                }
                catch (Exception e)
                {
                    // Parse errors and exceptions from the uploads both return false rather than
                    // propagating.
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }
    } // class end
} //namespace end
