/*
 * Rebuilds a shared project's model sets from its loaded node model, and falls back to a remote
 * request when that model holds no project-model nodes. The local path groups project-model nodes
 * by their modelName property. The remote path maps each returned URN onto an "hsbmodel" node
 * whose path equals it. Both paths write into existingProject.Sets, which is cleared first, and
 * the method returns true once either path has built its sets.
 */
using garviNix.cysaRel;
using garviNix.telbeNix;
using RestSharpEx;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace garviNix.IO.telbeNix
{
    public partial class WelleVo : LicenseClient
    {
        /// <summary>
        /// Returns false only when the remote path is taken and the response is not OK or
        /// deserializes to null; Sets is then left empty.
        /// </summary>
        public async Task<bool> LoadProjectSets(ShareProject existingProject)
        {
            var project = existingProject;
            // project and existingProject are the same reference, so this sets the node model that
            // both branches below search.
            project.NodeModel = await LoadNodeModel(existingProject, StorageType.Any);

            existingProject.Sets.Clear();
            var projecModel = existingProject.NodeModel.FindNodes(ShareNodeData.NodeDataType.telbeNixProjectModel);
            if (projecModel.Count() > 0)
            {
                // The two GroupBy calls yield one group per distinct modelName value; nodes named
                // A, A and B give sets A and B.
                var setnames = projecModel.SelectMany(n => n.Nodedata.properties.Where(p => p.fieldname == "modelName").GroupBy(f => f.value)).GroupBy(e => e.Key);
                foreach (var set in setnames)
                {
                    ShareModelSet modelSet = new ShareModelSet(set.Key, existingProject);
                    existingProject.Sets.Add(modelSet);
                    var models = projecModel.Where(n => n.Nodedata.properties.Any(p => p.fieldname == "modelName" && p.value == set.Key));
                    modelSet.ModelNodes.AddRange(models);
                    foreach (var node in models)
                    {
                        var name = node.Nodedata.properties.FirstOrDefault(p => p.fieldname == "modelName");
                        var modelRevision = node.Nodedata.properties.FirstOrDefault(p => p.fieldname == "revision");
                        var version = string.Empty;
                        if (modelRevision != null)
                            version = modelRevision.value;
                        var modelId = node.Nodedata.properties.FirstOrDefault(p => p.fieldname == "modelId");
                        var active = node.Nodedata.properties.FirstOrDefault(p => p.fieldname == "active");
                        // The active property is only tested for presence, not for its value.
                        // Nodes missing any of these three properties still stay in ModelNodes but
                        // get no ShareModel.
                        if (name != null && modelId != null && active != null)
                        {
                            modelSet.Models.Add(new ShareModel(name.value, "", modelId.value, version, modelSet, node));
                        }
                    }
                }
                return true;
            }

            var response = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareRequestGetProjectSets(Credentials.Token, existingProject.ProjectID));
            if (response.StatusCode == HttpStatusCode.OK)
            {
                dynamic projectSetsResponseObj = RestSharp.SimpleJson.DeserializeObject(response.Content);
                
                if (projectSetsResponseObj != null)
                {
                    
                    // Each entry is read through its "name" and "urns" keys, and its urns array
                    // becomes the set's models.
                    foreach (dynamic set in (System.Collections.IEnumerable)projectSetsResponseObj)
                    {
                        var name = set["name"];
                        var urnarr = set["urns"];
                        ShareModelSet modelSet = new ShareModelSet(name, existingProject);
                        existingProject.Sets.Add(modelSet);

                        foreach (dynamic joUrn in (System.Collections.IEnumerable)urnarr)
                        {
                            // A URN entry without its own "name" key takes the set's name.
                            object urnname=name;
                            foreach (var item in joUrn.Keys)
                            {
                                if(item=="name")
                                {
                                    urnname=joUrn[item];
                                }
                            }
                            var urnNames = joUrn["urn"];
                            var nodes = existingProject.NodeModel.FindNodes("hsbmodel");
                            // URNs with no node whose path equals them are skipped, so a set may
                            // end up with no models.
                            var obju = nodes.Where(e => e.path == urnNames).FirstOrDefault();
                            if (obju != null)
                            {
                                modelSet.Models.Add(new ShareModel((string)urnname, urnNames, obju.Nodedata.modelId, "", modelSet, obju));
                            }

                        }
                    }

                    return true;
                }

            }
            return false;

        }
    }
}
