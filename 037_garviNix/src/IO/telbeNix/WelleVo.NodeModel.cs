/*
 * Loads a project's nodes from a remote service into a ShareNodeModel. When the caller allows Any
 * or MongoDB, it tries the ShareGetProjectNodeDataDB request first; otherwise it uses
 * ShareGetProjectNodeData. It records on the ShareProject which source supplied the nodes.
 * Exceptions are swallowed, so callers get whatever nodes were collected, possibly none.
 */
using garviNix.cysaRel;
using garviNix.telbeNix;
using RestSharp;
using RestSharpEx;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace garviNix.IO.telbeNix
{
	public partial class WelleVo : LicenseClient
	{

        public async Task<ShareNodeModel> LoadNodeModel(ShareProject shareProject, StorageType storageType = StorageType.Any)
        {
			dynamic jArray;
			var projectId = shareProject.ProjectID;
			var nodeModel = new ShareNodeModel();

			try
			{

				if (storageType == StorageType.Any || storageType == StorageType.MongoDB)
				{
					RestResponse response = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareGetProjectNodeDataDB(Credentials.Token, projectId));
					if (response.StatusCode == HttpStatusCode.OK)
					{
						// Read data from database
						dynamic json = SimpleJson.DeserializeObject(response.Content);
						// A non-empty array means the DB source holds the nodes. Each element
						// keeps its nodes under an optional "data" key, and elements without it
						// add nothing.
						if (  json != null && json.Count > 0)
						{
							shareProject.NodeStorageType = StorageType.MongoDB;
							foreach (dynamic jobObj in json)
							{
								dynamic data = null;
								if (((IDictionary<string, object>)jobObj).ContainsKey("data"))
									data = jobObj["data"];

								if (data != null)
								{
									foreach (dynamic jNode in data)
									{
										var shareNode = new ShareNode(jNode);
										nodeModel.Nodes.Add(shareNode);
									}
								}
							}
							return nodeModel;
						}

						// This is reached only when the DB request returned OK but held no
						// elements. A non-OK DB status skips this fallback and yields an empty
						// model.
						response = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareGetProjectNodeData(Credentials.Token, projectId));
						if (response.StatusCode == HttpStatusCode.OK)
						{
							jArray = SimpleJson.DeserializeObject(response.Content);
							if (jArray != null && jArray.Count > 0)
							{
								shareProject.NodeStorageType = StorageType.EFS;
								foreach (var j in jArray)
								{
									var shareNode = new ShareNode(j);
									nodeModel.Nodes.Add(shareNode);
								}
							}
						}
					}
				}
				else
				{
					// Other storage types skip the DB request and read a flat array in which each
					// element is one node.
					RestResponse response = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareGetProjectNodeData(Credentials.Token, projectId));
					if (response.StatusCode == HttpStatusCode.OK)
					{
						jArray = SimpleJson.DeserializeObject(response.Content);
						if (jArray != null && jArray.Count > 0)
						{
							shareProject.NodeStorageType = StorageType.EFS;
							foreach (var j in jArray)
							{
								var shareNode = new ShareNode(j);
								nodeModel.Nodes.Add(shareNode);
							}
						}
					}
				}
			}
			catch { }
			// This is also reached after a swallowed exception, so the model may hold only the
			// nodes added before the failure.
			return nodeModel;
		}
	}
}
