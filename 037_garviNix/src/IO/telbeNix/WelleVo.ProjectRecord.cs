/*
 * Builds a ShareProject from a dynamic project record that is also readable as a string-keyed
 * dictionary. The name, ID and team fields are required, while the last-access time and every
 * nodeModel field are optional and are read only after a ContainsKey check, so absent keys are
 * never indexed.
 */
using System.Collections.Generic;
using System.Linq;

using RestSharp;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using MongoDB.Bson;
using MongoDB.Bson.IO;

using garviNix.telbeNixTranslator;
using garviNix.cysaRel;

namespace garviNix.IO.telbeNix

{
    ///<summary>
    ///Provides methods for the client to request data from the telbeNix server
    ///</summary>
    public partial class WelleVo : LicenseClient
    {
        // share project
        #region Project

        private ShareProject CreateProject(dynamic project)
        {
            // The fifth argument is always an empty string, and a missing currentUserLastAccess
            // becomes an empty string rather than null.
            ShareProject shareProject = new ShareProject(
                project["name"],
                (string)project["projectID"],
                project["teamName"],
                project["teamID"],
                "",
                ((IDictionary<string, object>)project).ContainsKey("currentUserLastAccess") ? (string)project["currentUserLastAccess"] : string.Empty);

            // Without nodeModel, ProjectInfo keeps whatever values the ShareProject constructor
            // gave it.
            if (((IDictionary<string, object>)project).ContainsKey("nodeModel"))
            {
                dynamic nodeModel = project["nodeModel"];

                // Each nodeModel key is checked and copied on its own, so a partial nodeModel
                // fills only the matching ProjectInfo fields.
                if (((IDictionary<string, object>)nodeModel).ContainsKey("itemtype"))
                    shareProject.ProjectInfo.ItemType = (string)nodeModel["itemtype"];

                if (((IDictionary<string, object>)nodeModel).ContainsKey("group"))
                    shareProject.ProjectInfo.Group = (string)nodeModel["group"];

                if (((IDictionary<string, object>)nodeModel).ContainsKey("externalRef"))
                    shareProject.ProjectInfo.ExternalRef = (string)nodeModel["externalRef"];

                if (((IDictionary<string, object>)nodeModel).ContainsKey("_id"))
                    shareProject.ProjectInfo.ID = (string)nodeModel["_id"];

                // The created and edited entries are passed whole to NodeUser, which reads them
                // itself.
                if (((IDictionary<string, object>)nodeModel).ContainsKey("created"))
                    shareProject.ProjectInfo.Created = new NodeUser(nodeModel["created"]);

                if (((IDictionary<string, object>)nodeModel).ContainsKey("edited"))
                    shareProject.ProjectInfo.Edited = new NodeUser(nodeModel["edited"]);

                if (((IDictionary<string, object>)nodeModel).ContainsKey("thumbnailDataUrl"))
                    shareProject.ProjectInfo.ThumbnailDataUrl = (string)nodeModel["thumbnailDataUrl"];
            }

            return shareProject;
        }
        #endregion
    }
}
