/*
 * Builds a JSON work item for a thumbnail-generating automation activity and submits it through
 * the shared automation REST client. Nested ExpandoObjects are serialized with Newtonsoft.Json,
 * ShareRequests turns that text into a request, and the send is started. The instance's
 * Credentials token is used both for the request and inside the command line.
 */
using System.Threading.Tasks;
using RestSharp;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization;
using System.Xml.Serialization;
using System.IO.Compression;
using System.Diagnostics;
using System.Dynamic;

using garviNix.cysaRel;
using garviNix.Model;

using garviNix;

using RestSharpEx;

namespace garviNix.IO.telbeNix
{
    public partial class WelleVo : LicenseClient
    {
        /// <summary>
        /// Returns true once the send has been started; the response task is not awaited, so the
        /// return value does not reflect the server's reply.
        /// </summary>
        private bool CreateThumbnailViaAutomationServer(ShareProject telbeNixProject)
        {

            // ExpandoObject makes each nested member serialize as a JSON object property with
            // exactly these names.
            dynamic myObject = new ExpandoObject();
            myObject.WorkItem = new ExpandoObject();
            myObject.WorkItem.Id = "galvatecThumbnailGeneratorItem";
            myObject.WorkItem.ActivityId = "galvatecThumbnailGeneratorActivity";
            myObject.WorkItem.Arguments = new ExpandoObject();
            myObject.WorkItem.Arguments.InputArguments = new object[] { new { Resource = "None"} };
            myObject.WorkItem.Arguments.OutputArguments = new object[] { new { Resource = "None" } };
            myObject.WorkItem.Activity = new ExpandoObject();
            myObject.WorkItem.Activity.Id = "galvatecThumbnailGeneratorActivity";
            myObject.WorkItem.Activity.HostApplication = "$(__applicationsRoot)/garvinix/Default/telbeNix/telbenixWebEngine.exe";
            myObject.WorkItem.Activity.Parameters = new ExpandoObject();
            myObject.WorkItem.Activity.Parameters.InputParameters = new object[] { new { Verb = "None", Description = "", LocalName = "" } };
            myObject.WorkItem.Activity.Parameters.OutputParameters = new object[] { new { Verb = "None", Description = "", LocalName = "" } };
            myObject.WorkItem.Activity.Instruction = new ExpandoObject();
            // These arguments go to the host application, carrying the current token and this
            // project's ID.
            myObject.WorkItem.Activity.Instruction.CommandLineParameters = new object[]
            {
                "/hostServer:automation.example",
                "/token:" + Credentials.Token,
                "/projectId:" + telbeNixProject.ProjectID
            };

            string test = Newtonsoft.Json.JsonConvert.SerializeObject(myObject);

            Task t = ShareRequests.SharerestAutomationClient.GetResponseAsync(ShareRequests.ShareRunAutomationActivity(Credentials.Token, test));

            return true;
        }
    }
}
