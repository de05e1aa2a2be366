using RestSharp;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Text.Json;
using System.Threading.Tasks;
using System.Text.Json.Serialization;
using System.Web;
using garviNix.telbeNix.Requests;
using RestSharpEx;
using System.Runtime.InteropServices;

namespace RestSharpEx {
   public static class RestClientExtensions {
      /// <summary>
      /// Runs the request and projects the response through the selector. No status code is
      /// checked, so callers see error responses the same way as successful ones.
      /// </summary>
      private static async Task<T> SelectAsync<T>(this RestClient client, RestRequest request, Func<RestResponse, T> selector) {
         var tcs = new TaskCompletionSource<T>();

         try {
            // The selector is applied only when the call yields a RestResponse instance.
            if (await client.ExecuteAsync(request) is RestResponse response) {
               tcs.SetResult(selector(response));
            }
         } catch (Exception e) {
            // An exception from the request or from the selector is stored on the task, so the
            // caller's await rethrows it rather than getting a partial result.
            tcs.SetException(e);
         }

         // Awaiting the completion source gives success and failure a single exit path.
         return await tcs.Task;
      }

      /// <summary>
      /// Returns only the body text of the response, whatever its status.
      /// </summary>
      public static async Task<string> GetContentAsync(this RestClient client, RestRequest request) => await client.SelectAsync(request, r => r.Content);

      /// <summary>
      /// Returns the whole response, so callers can inspect the status, headers and error details
      /// themselves.
      /// </summary>
      public static async Task<RestResponse> GetResponseAsync(this RestClient client, RestRequest request) => await client.SelectAsync(request, r => r);
   }
}

namespace garviNix.telbeNix.Requests {
   #region Base Types


   /// <summary>
   /// Handle of imported object with its IFC Id
   /// </summary>
   public class ImportSetEntry {
      /// <summary>
      /// Handle of imported object
      /// </summary>
      public string Handle { get; set; }
      /// <summary>
      /// IFC id of import object
      /// </summary>
      public string IfcId { get; set; }
   }

   /// <summary>
   /// Common base for platform requests, carrying the access token each request is sent with.
   /// </summary>
   public abstract class ShareRequest {
      public string AccessToken { get; set; }
   }

   #endregion Base Types


   /// <summary>
   /// Parameters required to create custom import set
   /// </summary>
   public class CreateImportSetRequestRaw : ShareRequest {
      /// <summary>
      /// Name of custom import set
      /// </summary>
      public string ImportSetName { get; set; }
      /// <summary>
      /// Defines the element type (e.g. Wall,TrussEntity) to trigger the appropriate telbeNix id generation logic used for all contained elements.<br/>
      /// When no explicit type is defined, the telbeNix id depends solely on the IFC GUID.
      /// </summary>
      public string HsbType { get; set; }
      /// <summary>
      /// Model Id of service account which takes control  of the imported set
      /// </summary>
      public string ModelId { get; set; }
      /// <summary>
      /// Tag assigned to custom import set
      /// </summary>
      public string Tag { get; set; }
      /// <summary>
      /// Additional comment to import set
      /// </summary>
      public string Comment { get; set; }
      /// <summary>
      /// Optional status of the import set<br />
      /// Values:<br/>
      /// ImportSetStatus.Pending: waiting for processing<br/>
      /// ImportSetStatus.SendToB360Staging: user data is transferred to staging database<br/>
      /// ImportSetStatus.SendToB360Main: user data is transferred/moved to main database<br/>
      /// ImportSetStatus.Complete: data is available on the telbeNix platform
      /// </summary>
      public string ImportSetStatus { get; set; } = "ImportSetStatus.Pending";
      /// <summary>
      /// List of handles of imported object with their IFC Ids
      /// </summary>
      public List<ImportSetEntry> Handles { get; } = new List<ImportSetEntry>();
   }
}
