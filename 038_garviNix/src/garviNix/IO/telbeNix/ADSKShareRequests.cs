/*
 * Builds RestSharp requests for a remote service's authentication, object storage and work-item
 * endpoints, and leaves executing them to the caller through SharerestClient. The token from the
 * GetToken response is passed as a bearer header into the other request builders, except
 * GetWorkItemResult, which adds no header. One bucket and one object key are shared by the upload
 * and by both signed-URL requests. CreateWorkItem takes the two signed URLs as arguments, so those
 * requests have to be run before it. The status and result requests then follow the created work
 * item.
 */
using System;
using System.Linq;
using System.Text;
using RestSharp;
using System.Dynamic;
using System.Text.Json;
using System.Net;
using System.IO;
using System.IO.Compression;
using Ionic.Zip;

namespace garviNix.IO.telbeNix
{
    public class ADSKShareRequests
    {
        #region Properties

        /// <summary>
        /// GetWorkItemResult strips this prefix from absolute URLs, so that they resolve against
        /// the client's base address.
        /// </summary>
        const string _baseUrl = "https://developer.api.autodesk.com";
        /// <summary>
        /// The constructor binds this client to _baseUrl, so every request built here uses a
        /// relative path.
        /// </summary>
        RestClient _sharerestclient;
        public RestClient SharerestClient { get => _sharerestclient; set => _sharerestclient = value; }

        string _clientID = "YOUR_CLIENT_ID";// App Client Id
        string _clientSecret = "YOUR_CLIENT_SECRET"; // App Client Secret
        /// <summary>
        /// Every object path below is built from this bucket and the object key beneath it, so all
        /// of them refer to the same stored object.
        /// </summary>
        string _bucketKey = "modelexchange"; // Bucket to use for file source and result
        string _inputFileObjectKey = "revitfile"; // arbitrary name for the uploaded source file
        #endregion

        #region Construction
        public ADSKShareRequests()
        {
            _sharerestclient = new RestClient(_baseUrl);
        }

        /// <summary>
        /// This prefix goes in front of both work-item paths.
        /// </summary>
        private string _dasApi = @"/da/us-east/v3";
        /// <summary>
        /// This value prefixes the activity id in CreateWorkItem.
        /// </summary>
        private string _dasNickName = "YOUR_DA_NICKNAME";
        #endregion

        #region Methods
        /// <summary>
        /// Create authentication request
        /// </summary>
        /// <returns></returns>
        public RestRequest GetToken()
        {
            // Sends a form-encoded client_credentials grant, and the scope asks for every
            // permission the later requests rely on.
            var tokenrequest = new RestRequest("/authentication/v1/authenticate", Method.Post);//request
            tokenrequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            tokenrequest.AddParameter("client_id", _clientID);
            tokenrequest.AddParameter("client_secret", _clientSecret);
            tokenrequest.AddParameter("grant_type", "client_credentials");
            tokenrequest.AddParameter("scope", "code:all data:write data:read bucket:create bucket:delete");

            return tokenrequest;
        }

        /// <summary>
        /// Get download URL
        /// </summary>
        /// <param name="accessToken"></param>
        /// <returns></returns>
        public RestRequest GetDownloadURL(string accessToken)
        {
            // This is the same endpoint and body as GetUploadURL, but without the access=readwrite
            // query.
            var request = new RestRequest($"/oss/v2/buckets/{_bucketKey}/objects/{_inputFileObjectKey}/signed", Method.Post);//request
            request.AddHeader("Authorization", "Bearer " + accessToken);//add header parameter
            request.AddHeader("Content-Type", "application/json");
            request.AddParameter("application/json", "{}", ParameterType.RequestBody);

            return request;
        }

        /// <summary>
        /// Create workitem for upload URL
        /// </summary>
        /// <param name="accessToken"></param>
        /// <returns></returns>
        public RestRequest GetUploadURL(string accessToken)
        {
            var request = new RestRequest($"/oss/v2/buckets/{_bucketKey}/objects/{_inputFileObjectKey}/signed", Method.Post);
            request.AddHeader("Authorization", "Bearer " + accessToken);
            request.AddHeader("Content-Type", "application/json");
            request.AddParameter("application/json", "{}", ParameterType.RequestBody);
            // Asks for a read-write signed URL, which CreateWorkItem then gives the activity as
            // the target of its "put" result.
            request.AddQueryParameter("access", "readwrite");

            return request;
        }

        /// <summary>
        /// Get the WorkItem's status
        /// </summary>
        /// <param name="accessToken"></param>
        /// <param name="workItemId"></param>
        /// <returns></returns>
        public RestRequest GetWorkItemStatus(string accessToken, string workItemId)
        {
            // The id is concatenated into the path without any encoding.
            string workItemPath = _dasApi + "/workitems/" + workItemId;
            var request = new RestRequest(workItemPath, Method.Get);
            request.AddHeader("Authorization", "Bearer " + accessToken);
            request.AddHeader("Content-Type", "application/json");
            return request;
        }

        /// <summary>
        /// Upload the file
        /// </summary>
        /// <param name="accessToken"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public RestRequest UploadFileToBucket(string accessToken, string filePath)
        {
            // Uses PUT with the fixed object key, so it targets the same object that both
            // signed-URL requests refer to.
            var request = new RestRequest("/oss/v2/buckets/" + _bucketKey + "/objects/" + _inputFileObjectKey, Method.Put);
            request.AddHeader("Authorization", "Bearer " + accessToken);//add header parameter
            request.AddHeader("Content-Type", "text/plain");//add header parameter
            request.AddHeader("Accept-Encoding", "gzip, deflate");

            // load a file to upload
            byte[] fileData = System.IO.File.ReadAllBytes(filePath);

            // The whole file is read into memory and wrapped as a single zip entry named after the
            // file. For example, "C:\models\a.rvt" becomes the entry "a.rvt", which is the name
            // CreateWorkItem expects as pathInZip.
            Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile();
            zip.AddEntry(System.IO.Path.GetFileName(filePath), fileData);

            // The archive is saved to a temporary file and read back as bytes for the request
            // body.
            string zipPath = System.IO.Path.GetTempFileName();
            zip.Save(zipPath);
            byte[] fileDataZipped = System.IO.File.ReadAllBytes(zipPath);

            //Body. type to upload file
            request.AddParameter("text/plain", fileDataZipped, ParameterType.RequestBody);

            return request;
        }

        /// <summary>
        /// Create workitem for activity invocation
        /// </summary>
        /// <param name="accessToken"></param>
        /// <param name="fileName"></param>
        /// <param name="downloadURL"></param>
        /// <param name="uploadURL"></param>
        /// <returns></returns>
        public RestRequest CreateWorkItem(string accessToken, string fileName, string downloadURL, string uploadURL)
        {
            var request = new RestRequest(_dasApi + "/workitems", Method.Post);
            // System.Text.Json writes an ExpandoObject as a dictionary, so the property names
            // become JSON keys as written. The result looks like
            // {"activityId":...,"arguments":{"rvtFile":{"url":...,"pathInZip":...},"result":{"verb":"put","url":...}}}.
            dynamic body = new ExpandoObject();

            // Das activity as parameter
            body.activityId = _dasNickName + ".garviNixExchangeActivity+test";

            // Das activity parameters
            // arguments
            body.arguments = new ExpandoObject();
            // input file as parameter
            body.arguments.rvtFile = new ExpandoObject();
            // rvtFile points the activity at the signed download URL and names the entry to open
            // inside the zip.
            body.arguments.rvtFile.url = downloadURL;
            // input file name
            body.arguments.rvtFile.pathInZip = fileName;
            // result file
            body.arguments.result = new ExpandoObject();
            // result tells the activity to write its output to the upload URL with a PUT.
            body.arguments.result.verb = "put";
            body.arguments.result.url = uploadURL;

            // assembly request body from path parameters
            string requestBody = System.Text.Json.JsonSerializer.Serialize(body);

            // add request headers
            request.AddHeader("Authorization", "Bearer " + accessToken);
            request.AddHeader("Content-Type", "application/json");

            // The body is added as an already-serialized JSON string.
            if (!String.IsNullOrEmpty(requestBody))
            {
                request.AddJsonBody(requestBody, "application/json");
            }
            else
            {
                request.AddParameter("application/json", requestBody, ParameterType.RequestBody);
            }

            return request;
        }

        public RestRequest GetWorkItemResult(string Url)
        {
            // Removes the base address plus a slash and adds back a leading slash. For example,
            // base + "/oss/v2/x" becomes "/oss/v2/x". A URL that doesn't start with the base
            // address is kept as it is, just with "/" added in front.
            return new RestRequest("/" + Url.Replace(_baseUrl + "/", ""), Method.Get);
        }

        /// <summary>
        /// Compresses the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        static private byte[] Compress(byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                // Closing the gzip stream flushes its final block into output before ToArray is
                // called. MemoryStream.ToArray still returns the data after the stream is closed.
                using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress, false))
                {
                    gzip.Write(data, 0, data.Length);
                    gzip.Close();

                    return output.ToArray();
                }
            }
        }
        #endregion

    }
}
