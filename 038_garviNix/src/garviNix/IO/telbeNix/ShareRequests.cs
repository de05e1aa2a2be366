/*
 * Builds RestSharp requests for a set of HTTP services covering login and token refresh, projects,
 * teams, model nodes, file storage, GUID documents, licensing, automation and email, and supplies
 * the compression helpers the upload requests use. The constructor picks two RestClient base
 * addresses from the local and dev flags. No method here sends anything: each returns a configured
 * RestRequest, and a caller runs it on SharerestClient or SharerestAutomationClient. Most
 * authenticated requests carry the caller's access token in an x-access-token header, while the
 * token refresh and revoke requests carry only a refresh token. JSON bodies are built from an
 * ExpandoObject or an anonymous type, or re-serialized from JSON text the caller passes in.
 */
using garviNix.telbeNix.Requests;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Web;

namespace garviNix.IO.telbeNix
{
    public class ShareRequests
    {
        /// <summary>
        /// Base addresses: the main service has local, beta and production choices, while the
        /// automation service has only local and production.
        /// </summary>
        private const string hsbservicesUrl = "https://share-services.example";
        private const string hsbservicesDevUrl = "https://share-services-beta.example";
        private const string hsbservicesUrlLocal = "http://localhost:3000";
        private const string hsbAutomationServices = "https://automation.share-services.example";
        private const string hsbAutomationServicesLocal = "http://localhost";
        private const string _datastoreUrl = "/api/v2/efs/datastore";

        /// <summary>
        /// One client per service, built by the constructor from the flags; none of the request
        /// builders below reads them.
        /// </summary>
        RestClient _sharerestclient;
        RestClient _sharerestAutomationClient;

        /// <summary>
        /// Read only by the constructor when it chooses base addresses.
        /// </summary>
        bool _Islocal;
        bool _IsDevService;

        /// <summary>
        /// Settable, so a caller can replace either client after construction; the flag fields are
        /// not updated when that happens.
        /// </summary>
        public RestClient SharerestClient { get => _sharerestclient; set => _sharerestclient = value; }
        public RestClient SharerestAutomationClient { get => _sharerestAutomationClient; set => _sharerestAutomationClient = value; }

        /// <summary>
        /// isLocal wins over isIsDevServer: (true, true) points both clients at the local
        /// constants, while (false, true) gives the beta main service but the production automation
        /// service, since the automation client has no dev choice.
        /// </summary>
        public ShareRequests(bool isLocal = false, bool isIsDevServer = false)
        {
            _Islocal = isLocal;
            _IsDevService = isIsDevServer;
            _sharerestclient = new RestClient(_Islocal ? hsbservicesUrlLocal : _IsDevService ? hsbservicesDevUrl : hsbservicesUrl);
            _sharerestAutomationClient = new RestClient(_Islocal ? hsbAutomationServicesLocal : hsbAutomationServices);
        }
        /// <summary>
        /// Login body is {email, password, stay_authenticated: true} with no token header, since
        /// this call yields the tokens. The relative resource "login" is resolved against whichever
        /// client executes it.
        /// </summary>
        public RestRequest ShareRequestLogin(string email, string password)
        {
            // System.Text.Json serializes an ExpandoObject as a dictionary, so each assigned
            // member becomes a JSON property with the same name and case.
            dynamic bodyData = new System.Dynamic.ExpandoObject();
            bodyData.email = email;
            bodyData.password = password;
            bodyData.stay_authenticated = true;
            string jsonBody = JsonSerializer.Serialize(bodyData);
            RestRequest request = new RestRequest("login", Method.Post);
            request.AddHeader("Content-type", "application/json");
            if (!string.IsNullOrEmpty(jsonBody))
            {
                request.AddJsonBody(jsonBody, "application/json");
            }
            return request;
        }

        /// <summary>
        /// Body properties are itemtype, group, projectId and externalRef, taken from the arguments
        /// without checks.
        /// </summary>
        public RestRequest ShareRequestAddProjectModelNode(string access_token, string group, string projectId, string externalRef, string itemType)
        {
            dynamic bodyData = new System.Dynamic.ExpandoObject();
            bodyData.itemtype = itemType;
            bodyData.group = group;
            bodyData.projectId = projectId;
            bodyData.externalRef = externalRef;
            string jsonBody = JsonSerializer.Serialize(bodyData);
            RestRequest request = new RestRequest("/api/v2/user/role/modelNode", Method.Post);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            if (!string.IsNullOrEmpty(jsonBody))
            {
                request.AddJsonBody(jsonBody, "application/json");
            }
            return request;
        }

        /// <summary>
        /// Sends a DELETE whose JSON body is {"nodeDataIds": [...]}; the ids are enumerated during
        /// serialization, and an empty sequence gives an empty array.
        /// </summary>
        public RestRequest ShareRequestDeleteNodeDB(string access_token, IEnumerable<string> ids)
        {
            dynamic bodyData = new System.Dynamic.ExpandoObject();
            bodyData.nodeDataIds = ids;
            string jsonBody = JsonSerializer.Serialize(bodyData);
            RestRequest request = new RestRequest("/api/v3/node/data/array", Method.Delete);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            if (!string.IsNullOrEmpty(jsonBody))
            {
                request.AddJsonBody(jsonBody, "application/json");
            }
            return request;
        }

        /// <summary>
        /// Names the datastore item to delete in the JSON body rather than in the URL.
        /// </summary>
        public RestRequest ShareRequestDeleteItem(string access_token, string path)
        {
            dynamic bodyData = new System.Dynamic.ExpandoObject();
            bodyData.path = path;
            string jsonBody = JsonSerializer.Serialize(bodyData);
            RestRequest request = new RestRequest("/api/v2/efs/datastore/deleteitem", Method.Delete);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            if (!string.IsNullOrEmpty(jsonBody))
            {
                request.AddJsonBody(jsonBody, "application/json");
            }
            return request;
        }
        /// <summary>
        /// The refresh token goes only in the x-refresh-token header; the GET has no body.
        /// </summary>
        public RestRequest ShareRequestGetToken(string refresh_token)
        {
            dynamic bodyData = new System.Dynamic.ExpandoObject();
            bodyData.refresh_token = refresh_token;
            RestRequest request = new RestRequest("/refresh/accessToken", Method.Get);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-refresh-token", refresh_token);
            return request;
        }
        /// <summary>
        /// Each filter is added as a query parameter only when non-empty, so with both empty the
        /// request asks for the list with no group or externalRef filter.
        /// </summary>
        public RestRequest ShareRequestProjectList(string access_token, string externalReference, string groupName)
        {
            RestRequest request = new RestRequest("api/v4/pub/project/getMMProjects", Method.Get);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            if (!string.IsNullOrEmpty(groupName))
            {
                request.AddQueryParameter("group", groupName);
            }
            if (!string.IsNullOrEmpty(externalReference))
            {
                request.AddQueryParameter("externalRef", externalReference);
            }
            return request;
        }
        public RestRequest ShareRequestTeamNamesforUser(string access_token)
        {
            RestRequest request = new RestRequest("api/v2/team/role/getTeamDataforUser", Method.Get);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            return request;
        }
        /// <summary>
        /// Asks the datastore for JSON data under /projects/{projectID}, limited by a glob to four
        /// file kinds; projectID "p1" gives path "/projects/p1".
        /// </summary>
        public RestRequest ShareGetProjectNodeData(string access_token, string projectID)
        {
            RestRequest request = new RestRequest("/api/v2/efs/datastore/downloadjsondata", Method.Get);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            request.AddQueryParameter("path", "/projects/" + projectID);
            request.AddQueryParameter("pattern", "**/(.telbenixproject|.node|.modelnode|.telbenixmodel)");
            return request;
        }
        /// <summary>
        /// PUT with only a projectId query parameter and no body.
        /// </summary>
        public RestRequest ShareUpdateLastAccessProject(string access_token, string projectID)
        {
            RestRequest request = new RestRequest("/api/v1/share/project/update/access", Method.Put);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            request.AddQueryParameter("projectId", projectID);
            return request;
        }
        /// <summary>
        /// The single project ID is added as a "paths[]" parameter. RestSharp puts GetOrPost
        /// parameters of a GET into the query string, so "p1" yields paths[]=p1 in encoded form;
        /// more entries would repeat the same key.
        /// </summary>
        public RestRequest ShareGetProjectNodeDataDB(string access_token, string projectID)
        {
            List<string> paths = new List<string>();
            paths.Add(projectID);
            RestRequest request = new RestRequest("/api/v3/node/data/array", Method.Get);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            paths.ForEach(x =>
            {
                request.AddParameter("paths[]", x);
            });
            return request;
        }

        /// <summary>
        /// guidData must be JSON text: it is parsed to a JsonElement and written back out, so
        /// malformed input throws JsonException before any request exists, and the re-serialized
        /// body has its whitespace normalized.
        /// </summary>
        public RestRequest ShareAddGuidData(string access_token, string guidData)
        {
            dynamic bodyData = new System.Dynamic.ExpandoObject();
            bodyData = JsonSerializer.Deserialize<Object>(guidData);
            string jsonBody = JsonSerializer.Serialize(bodyData);
            RestRequest request = new RestRequest("/api/v1/guid/doc", Method.Put);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            if (!string.IsNullOrEmpty(jsonBody))
            {
                request.AddJsonBody(jsonBody, "application/json");
            }
            return request;
        }

        /// <summary>
        /// The guid becomes the last path segment as given; ShareDeleteGuidData builds the same
        /// resource with DELETE.
        /// </summary>
        public RestRequest ShareGetGuidData(string access_token, string guid)
        {
            RestRequest request = new RestRequest("/api/v1/guid/doc/" + guid, Method.Get);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            return request;
        }

        public RestRequest ShareDeleteGuidData(string access_token, string guid)
        {
            RestRequest request = new RestRequest("/api/v1/guid/doc/" + guid, Method.Delete);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            return request;
        }

        /// <summary>
        /// The access token goes both in the header and as ownerToken in the body. The email is
        /// sent once as emailId and again as the one-element emailIdArr. The optional projectID is
        /// passed through unchanged.
        /// </summary>
        public RestRequest ShareCreateProject(string access_token, string projectname, string teamid, string email, string projectID = null)
        {
            RestRequest request = new RestRequest("api/v3/user/admin/team/project/create", Method.Post);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            var body = new
            {
                name = projectname,
                teamId = teamid,
                ownerToken = access_token,
                emailId = email,
                emailIdArr = new string[] { email },
                projectID = projectID
            };
            request.AddJsonBody(body, "application/json");
            return request;
        }

        /// <summary>
        /// GET of the sets for one project, keyed by a projectID query parameter.
        /// </summary>
        public RestRequest ShareRequestGetProjectSets(string access_token, string projectID)
        {
            RestRequest request = new RestRequest("/api/v1/team/role/getMMSets", Method.Get);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            request.AddQueryParameter("projectID", projectID);
            return request;
        }

        /// <summary>
        /// Lists the files in folder that match pattern; both are passed straight through as query
        /// parameters.
        /// </summary>
        public RestRequest ShareGetFileList(string access_token, string folder, string pattern)
        {

            RestRequest request = new RestRequest("/api/v2/efs/datastore/getFiles", Method.Get);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            request.AddQueryParameter("folder", folder);
            request.AddQueryParameter("pattern", pattern);
            return request;
        }
        public RestRequest ShareGetActiveTeam(string access_token)
        {
            RestRequest request = new RestRequest("/api/v2/user/role/getActiveTeam", Method.Get);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            return request;
        }

        /// <summary>
        /// Registers a model entry with the datastore. The body nests modeldata, with type fixed to
        /// "hsbmodel", hide set to true, plus name, hsbNoRef and setName. Next to it sits path,
        /// which is filename as given.
        /// </summary>
        public RestRequest ShareCreateModelHsb(string access_token, string projectID, string filename, string modelname, string modelId, string setname)
        {
            var modelData = new { type = "hsbmodel", name = modelname, hsbNoRef = modelId, setName = setname, hide = true };
            var body = new { modeldata = modelData, path = filename };
            RestRequest request = new RestRequest("/api/v2/efs/datastore/addcommfile", Method.Put);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            request.AddJsonBody(body, "application/json");
            return request;
        }
        /// <summary>
        /// Chooses create or update by path. With a path, the request is a PUT whose filename is
        /// that path. Without one, it is a POST whose path is "/projects/{projectID}/modelnodes/"
        /// and whose filename is ".modelnode", so projectID "p1" gives "/projects/p1/modelnodes/".
        /// </summary>
        public RestRequest ShareCreateModelNode(string access_token, string projectID, string fileData, string path = null)
        {
            dynamic bodyData = new System.Dynamic.ExpandoObject();
            // fileData is parsed as JSON and nested under filedata; invalid JSON throws
            // JsonException.
            bodyData.filedata = JsonSerializer.Deserialize<Object>(fileData);
            var method = Method.Post;
            if (!String.IsNullOrEmpty(path))
            {
                method = Method.Put;
                bodyData.filename = path;
            }
            else
            {
                bodyData.path = "/projects/" + projectID + "/modelnodes/";
                bodyData.filename = ".modelnode";
            }
            string jsonBody = JsonSerializer.Serialize(bodyData);
            RestRequest request = new RestRequest("/api/v2/efs/datastore/modelnode", method);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            if (!string.IsNullOrEmpty(jsonBody))
            {
                request.AddJsonBody(jsonBody, "application/json");
            }
            return request;
        }

        /// <summary>
        /// Re-serializes the caller's activity JSON and posts it as the body; invalid JSON throws
        /// JsonException before the request is built.
        /// </summary>
        public RestRequest ShareRunAutomationActivity(string access_token, string activityData)
        {
            dynamic bodyData = new System.Dynamic.ExpandoObject();
            bodyData = JsonSerializer.Deserialize<Object>(activityData);
            string jsonBody = JsonSerializer.Serialize(bodyData);
            RestRequest request = new RestRequest("api/v2/io/execution/context", Method.Post);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            if (!string.IsNullOrEmpty(jsonBody))
            {
                request.AddJsonBody(jsonBody, "application/json");
            }
            return request;
        }

        /// <summary>
        /// Wraps the parsed shareNodes JSON as nodeDataArray, so the upsert resource receives
        /// {"nodeDataArray": &lt;shareNodes&gt;}.
        /// </summary>
        public RestRequest ShareCreateModelNodeDB(string access_token, string projectID, string shareNodes)
        {
            dynamic bodyData = new System.Dynamic.ExpandoObject();
            bodyData.nodeDataArray = JsonSerializer.Deserialize<Object>(shareNodes);
            string jsonBody = JsonSerializer.Serialize(bodyData);
            var method = Method.Post;
            RestRequest request = new RestRequest("/api/v3/node/data/array/upsert", method);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            if (!string.IsNullOrEmpty(jsonBody))
            {
                request.AddJsonBody(jsonBody, "application/json");
            }
            return request;
        }

        /// <summary>
        /// Reads the file as text, re-encodes it as UTF-8 and gzips the bytes, then sends them with
        /// the target path in a JSON string serialized with ByteArrayConverter. The target is
        /// modelpath plus "/" plus the file's name, so modelpath "/projects/p1/models" and filepath
        /// "data/a.txt" give "/projects/p1/models/a.txt".
        /// </summary>
        public RestRequest ShareAddModelFileHsb(string access_token, string projectID, string modelpath, string filepath)
        {
            //prepare file content:
            var filecontent = System.IO.File.ReadAllText(filepath);
            var filedatabytes = Compress(Encoding.UTF8.GetBytes(filecontent));
            //prepare path data:
            string filename = System.IO.Path.GetFileName(filepath);

            RestRequest request = new RestRequest("/api/v2/efs/datastore/uploadcompresseddata", Method.Put);
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("x-access-token", access_token);

            var options = new JsonSerializerOptions
            {
                Converters = { new ByteArrayConverter() }
            };
            var jsonString = JsonSerializer.Serialize(new
            {
                path = modelpath + "/" + filename,
                data = filedatabytes
            }, options);


            // The body is already JSON text, so it is added as a string with an explicit content
            // type instead of being serialized again.
            request.AddBody(jsonString, "application/json");

            return request;
        }


        /// <summary>
        /// The path is URL-encoded into the resource itself. HttpUtility.UrlEncode turns "/" into
        /// "%2f" and a space into "+", so "/p1/a b.json" becomes "%2fp1%2fa+b.json".
        /// </summary>
        public RestRequest ShareGetFile(string access_token, string path)
        {
            RestRequest request = new RestRequest("/api/v2/efs/datastore/getfile?path=" + HttpUtility.UrlEncode(path), Method.Get);
            request.AddHeader("x-access-token", access_token);
            return request;
        }
        /// <summary>
        /// Uploads raw, uncompressed bytes as an application/octet-stream body, with the target
        /// path in the query string.
        /// </summary>
        public RestRequest ShareAddFile(string access_token, string projectID, string path, string filename, byte[] filedata)
        {
            var fileName = Path.GetTempFileName();
            fileName.Replace("\\", "/");
            System.IO.File.WriteAllBytes(fileName, filedata);
            System.IO.File.Delete(fileName);
            // Path and filename are encoded separately. The "/" between them is appended as given,
            // so path "/p" and filename "m.bin" give "?path=%2fp/m.bin".
            RestRequest request = new RestRequest("/api/v2/efs/uploadfile?path=" + HttpUtility.UrlEncode(path) + "/" + HttpUtility.UrlEncode(filename), Method.Post);
            request.AddHeader("x-access-token", access_token);
            request.AddParameter("application/octet-stream", filedata, ParameterType.RequestBody);
            return request;
        }

        /// <summary>
        /// isBinary chooses between the file's bytes unchanged and the file read as text and
        /// re-encoded as UTF-8, which drops any byte order mark ReadAllText detects; both are then
        /// gzipped. Unlike ShareAddModelFileHsb, the byte array goes through RestSharp's own JSON
        /// serialization rather than ByteArrayConverter.
        /// </summary>
        public RestRequest ShareAddFile(string access_token, string projectID, string modelpath, string filepath, bool isBinary = false)
        {
            //prepare file content:
            byte[] filedatabytes = null;
            if (isBinary)
            {
                filedatabytes = System.IO.File.ReadAllBytes(filepath);
                filedatabytes = Compress(filedatabytes);
            }
            else
            {
                var filecontent = System.IO.File.ReadAllText(filepath);
                filedatabytes = Compress(Encoding.UTF8.GetBytes(filecontent));
            }
            //prepare path data:
            string filename = System.IO.Path.GetFileName(filepath);

            RestRequest request = new RestRequest("/api/v2/efs/datastore/uploadcompresseddata", Method.Put);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            // Target path is modelpath + "/" + the file name, as in the text-only upload.
            request.AddJsonBody(new
            {
                path = modelpath + "/" + filename,
                data = filedatabytes
            }, "application/json");

            return request;
        }

        /// <summary>
        /// Maps the raw request fields onto the JSON names the service expects, such as HsbType to
        /// hsbtype and ModelId to hsbModelID. Handles is copied to an array, so a null Handles
        /// throws before a request is returned.
        /// </summary>
        public RestRequest ShareCreateImportSet(CreateImportSetRequestRaw requestRaw)
        {
            RestRequest request = new RestRequest("/api/v1/share/project/import/selection/set", Method.Post);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", requestRaw.AccessToken);
            request.AddJsonBody(new
            {
                name = requestRaw.ImportSetName,
                hsbtype = requestRaw.HsbType,
                hsbModelID = requestRaw.ModelId,
                status = requestRaw.ImportSetStatus,
                tag = requestRaw.Tag,
                comment = requestRaw.Comment,
                handles = requestRaw.Handles.ToArray()
            }, "application/json");

            return request;
        }
        /// <summary>
        /// Without a platform ID this delegates with null, which selects the v2 route.
        /// </summary>
        public RestRequest DeallocatedLicenseHardware(string access_token, string hardwareId)
        {
            return DeallocatedLicenseHardware(access_token, hardwareId, null);
        }


        /// <summary>
        /// The route version follows the arguments. No platformId gives
        /// "/api/v2/.../deallocate/{hardwareId}"; otherwise the v3 route adds the platform as a
        /// further segment, so hardwareId "h1" and platformId "x7" give
        /// "/api/v3/user/role/device/deallocate/h1/x7".
        /// </summary>
        public RestRequest DeallocatedLicenseHardware(string access_token, string hardwareId, string platformId)
        {
            string path = "/api/v2/user/role/device/deallocate/" + hardwareId;

            if (!String.IsNullOrEmpty(platformId))
            {
                path = "/api/v3/user/role/device/deallocate/" + hardwareId;
                path += "/" + platformId;
            }

            RestRequest request = new RestRequest(path, Method.Delete);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);

            return request;
        }
        /// <summary>
        /// Picks the route by which trailing arguments are non-empty: v2 uses name and key, v3 adds
        /// platformId, and v4 adds productVersion as well. productVersion is only checked when
        /// platformId is present, so a version with an empty platform still gives the v2 route.
        /// </summary>
        public RestRequest GetSecurityPassportForUser(string access_token, string hardwareName, string hardwareKey, string platformId, string productVersion)
        {
            string path = "/api/v2/user/role/security/passport/" + hardwareName + "/" + hardwareKey;

            if (!String.IsNullOrEmpty(platformId))
            {
                path = $"/api/v3/user/role/security/passport/{hardwareName}/{hardwareKey}/{platformId}";
                if (!String.IsNullOrEmpty(productVersion))
                {
                    path = $"/api/v4/user/role/security/passport/{hardwareName}/{hardwareKey}/{platformId}/{productVersion}";
                }
            }

            RestRequest request = new RestRequest(path, Method.Get);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);

            return request;
        }

        /// <summary>
        /// Passes a null productVersion, so this overload yields the v3 route when platformId is
        /// non-empty and v2 otherwise.
        /// </summary>
        public RestRequest GetSecurityPassportForUser(string access_token, string hardwareName, string hardwareKey, string platformId)
        {
            return GetSecurityPassportForUser(access_token, hardwareName, hardwareKey, platformId, null);
        }

        /// <summary>
        /// Passes a null platformId down the chain, which always ends in the v2 route.
        /// </summary>
        public RestRequest GetSecurityPassportForUser(string access_token, string hardwareName, string hardwareKey)
        {
            return GetSecurityPassportForUser(access_token, hardwareName, hardwareKey, null);
        }

        /// <summary>
        /// The refresh token travels as a query parameter, and no access token header is set.
        /// </summary>
        public RestRequest ShareRevokeRefreshToken(string refresh_token)
        {
            RestRequest request = new RestRequest("/revoke/refreshToken", Method.Get);
            request.AddHeader("Content-type", "application/json");

            request.AddQueryParameter("refresh_token", refresh_token);
            return request;
        }

        #region Compress Data
        /// <summary>
        /// Gzip-compresses a byte array for the upload requests. Closing the GZipStream before
        /// ToArray is required because the final compressed block and the gzip trailer are only
        /// written on close; MemoryStream.ToArray still works after the stream is closed.
        /// </summary>
        private static byte[] Compress(byte[] data)
        {
            using (var compressedStream = new MemoryStream())
            using (var zipStream = new GZipStream(compressedStream, CompressionMode.Compress))
            {
                zipStream.Write(data, 0, data.Length);
                zipStream.Close();
                return compressedStream.ToArray();
            }
        }

        /// <summary>
        /// Deflate-compresses a string using one byte per char and returns the compressed bytes as
        /// chars 0 to 255, not as Base64. Each char is cast to byte, so only its low eight bits are
        /// kept; for example 'A' becomes 65.
        /// </summary>
        public static string ZipString(string value)
        {

            // Write the string to a byte array and prepare to write to a memory    stream.
            byte[] buffer = new byte[value.Length];
            int index = 0;
            foreach (char ch in value.ToCharArray())
                buffer[index++] = (byte)ch;

            // Write to the stream.
            MemoryStream ms = new MemoryStream();
            DeflateStream GZip = new DeflateStream(ms, CompressionMode.Compress);
            GZip.Write(buffer, 0, buffer.Length);
            // Closing the DeflateStream flushes the rest of the compressed data into ms before it
            // is read.
            GZip.Close();

            // Write out the byte array.
            buffer = ms.ToArray();
            StringBuilder builder = new StringBuilder(buffer.Length);
            foreach (byte value2 in buffer)
                builder.Append((char)value2);

            ms.Close();
            GZip.Dispose();
            ms.Dispose();

            // Return the resultant string.
            return builder.ToString();
        }

        /// <summary>
        /// Counterpart of Decompress: UTF-8 encodes the string, deflates it at the fastest level
        /// and returns Base64, giving text that Decompress turns back into the original string.
        /// </summary>
        public static string Compress(string uncompressedString)
        {
            byte[] compressedBytes;

            using (var uncompressedStream = new MemoryStream(Encoding.UTF8.GetBytes(uncompressedString)))
            {
                var compressedStream = new MemoryStream();
                // leaveOpen is true so compressedStream stays readable after the DeflateStream is
                // disposed; that dispose is what flushes the final deflate block.
                using (var compressorStream = new DeflateStream(compressedStream, CompressionLevel.Fastest, true))
                {
                    uncompressedStream.CopyTo(compressorStream);
                }

                //Call Close() or Dispose() or use 'using' when you are done with the compressorStream before reading the compressedStream.  return compress bytes here

                compressedBytes = compressedStream.ToArray();
            }

            return Convert.ToBase64String(compressedBytes);
        }
        /// <summary>
        /// Reverses Compress(string): Base64 decode, raw deflate decompress, then UTF-8 decode.
        /// Input that is not Base64 throws FormatException. It expects the raw deflate data that
        /// Compress(string) writes, not the gzip format of Compress(byte[]) or the char-per-byte
        /// text of ZipString.
        /// </summary>
        public static string Decompress(string compressedString)
        {
            byte[] decompressedBytes;

            var compressedStream = new MemoryStream(Convert.FromBase64String(compressedString));

            using (var decompressorStream = new DeflateStream(compressedStream, CompressionMode.Decompress))
            {

                using (var decompressedStream = new MemoryStream())
                {
                    decompressorStream.CopyTo(decompressedStream);

                    //Call Close() or Dispose() or use 'using' when you are done with the decompressedStream before reading the compressedStream.  return decompress bytes here
                    decompressedBytes = decompressedStream.ToArray();
                }
            }

            return Encoding.UTF8.GetString(decompressedBytes);
        }
        #endregion

        #region hsb-Services
        /// <summary>
        /// Returns null instead of a request when the email is empty, so callers must check for
        /// null before executing. The email is appended to the path as given.
        /// </summary>
        public RestRequest GetUserAppsPermissions(string access_token, string strEmail)
        {
            if (string.IsNullOrEmpty(strEmail)) return null;
            RestRequest request = new RestRequest("/api/v2/user/role/user/package/allocation/userAppsPermissions/" + strEmail, Method.Get);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            return request;
        }

        public RestRequest SendEmail(string access_token, string strToEmail, string strSubject, string strBody)
        {
            // Returns null for an empty recipient. Subject and body become escaped path segments.
            if (string.IsNullOrEmpty(strToEmail)) return null;
            RestRequest request = new RestRequest($"/sendEmail/{strToEmail}/{Uri.EscapeDataString(strSubject ?? string.Empty)}/{Uri.EscapeDataString(strBody ?? string.Empty)}", Method.Get);
            request.AddHeader("Content-type", "application/json");
            request.AddHeader("x-access-token", access_token);
            return request;
        }
        #endregion
    }
}
