// Stand-in for the telbeNix share services that 037/038 (WelleVo, ShareRequests) call, in the
// client's local mode (http://localhost:3000). It keeps projects and database nodes in memory and
// the file store (EFS) as files under a folder. Only the requests the client sends are served:
//   POST api/v3/user/admin/team/project/create, GET api/v4/pub/project/getMMProjects,
//   PUT api/v1/share/project/update/access, POST api/v2/user/role/modelNode,
//   GET api/v1/team/role/getMMSets (no sets: model sets come from nodes),
//   GET / DELETE api/v3/node/data/array, POST api/v3/node/data/array/upsert,
//   PUT api/v2/efs/datastore/uploadcompresseddata (gzip data), POST api/v2/efs/uploadfile,
//   GET api/v2/efs/datastore/getfile, POST / PUT api/v2/efs/datastore/modelnode,
//   GET api/v2/efs/datastore/downloadjsondata, DELETE api/v2/efs/datastore/deleteitem.
// Every request needs an x-access-token header (any value: the token is not decoded); others get 401.
// Usage: ShareServerStandIn.exe <folder> [port]   (port 3000 if none; 0: a free port). The first
// line printed is "listening http://localhost:<port>/"; it runs until it is killed.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ShareServer
{
    static class Program
    {
        static string m_strRoot;
        static readonly object m_lock = new object();
        static readonly List<JObject> m_projects = new List<JObject>();
        static readonly List<JObject> m_nodes = new List<JObject>();

        static int Main(string[] args)
        {
            if (args.Length < 1 || !Directory.Exists(args[0]))
            {
                Console.Error.WriteLine("usage: ShareServerStandIn.exe <existing folder> [port]");
                return 1;
            }
            m_strRoot = Path.GetFullPath(args[0]);
            int port = args.Length > 1 ? int.Parse(args[1]) : 3000;
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            Console.WriteLine("listening http://localhost:" + port + "/");
            Console.Out.Flush();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                System.Threading.ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        static void Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            int status = 200;
            byte[] body;
            string type = "application/json";
            try
            {
                string path = request.Url.AbsolutePath.Trim('/');
                byte[] raw;
                using (var ms = new MemoryStream())
                {
                    request.InputStream.CopyTo(ms);
                    raw = ms.ToArray();
                }
                if (string.IsNullOrEmpty(request.Headers["x-access-token"]))
                {
                    status = 401;
                    body = Encoding.UTF8.GetBytes("{\"message\":\"no access token\"}");
                }
                else
                {
                    object result;
                    lock (m_lock)
                        result = Handle(request.HttpMethod, path, request.QueryString, raw, out status);
                    if (result is byte[] bytes)
                    {
                        body = bytes;
                        type = "application/octet-stream";
                    }
                    else if (result is string text)
                    {
                        body = Encoding.UTF8.GetBytes(text);
                        type = "text/plain";
                    }
                    else
                        body = Encoding.UTF8.GetBytes(result == null ? "" : ((JToken)result).ToString(Newtonsoft.Json.Formatting.None));
                }
            }
            catch (Exception ex)
            {
                status = 500;
                body = Encoding.UTF8.GetBytes(new JObject { ["message"] = ex.Message }.ToString());
            }
            Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " " + status);
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = type;
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception) { }
        }

        static object Handle(string method, string path, System.Collections.Specialized.NameValueCollection query, byte[] raw, out int status)
        {
            status = 200;
            JToken json = null;
            if (raw.Length > 0 && (raw[0] == '{' || raw[0] == '['))
                json = JToken.Parse(Encoding.UTF8.GetString(raw));
            switch (method + " " + path)
            {
                case "POST api/v3/user/admin/team/project/create":
                    {
                        string id = (string)json["projectID"] ?? NewId();
                        var project = new JObject
                        {
                            ["name"] = json["name"],
                            ["projectID"] = id,
                            ["teamName"] = json["teamId"],
                            ["teamID"] = json["teamId"],
                        };
                        m_projects.Add(project);
                        return new JObject { ["projectID"] = id, ["projectData"] = project };
                    }
                case "GET api/v4/pub/project/getMMProjects":
                    {
                        var found = m_projects.Where(p => Matches(p, "group", query["group"]) && Matches(p, "externalRef", query["externalRef"])).ToList();
                        if (found.Count == 0)
                            return new JArray();
                        return new JObject { ["projects"] = new JArray(found) };
                    }
                case "PUT api/v1/share/project/update/access":
                    {
                        var project = Project(query["projectId"]);
                        if (project == null) { status = 404; return new JObject(); }
                        project["currentUserLastAccess"] = DateTime.UtcNow.ToString("o");
                        return new JObject();
                    }
                case "POST api/v2/user/role/modelNode":
                    {
                        var project = Project((string)json["projectId"]);
                        if (project == null) { status = 404; return new JObject(); }
                        var nodeModel = (JObject)json.DeepClone();
                        nodeModel["_id"] = NewId();
                        project["nodeModel"] = nodeModel;
                        return nodeModel;
                    }
                case "GET api/v1/team/role/getMMSets":
                    return new JArray();
                case "GET api/v3/node/data/array":
                    {
                        var result = new JArray();
                        foreach (string projectId in query.GetValues("paths[]") ?? new string[0])
                        {
                            var data = m_nodes.Where(n => (string)n["projectId"] == projectId).ToList();
                            if (data.Count > 0)
                                result.Add(new JObject { ["path"] = projectId, ["data"] = new JArray(data) });
                        }
                        return result;
                    }
                case "POST api/v3/node/data/array/upsert":
                    {
                        foreach (JObject node in (JArray)json["nodeDataArray"])
                        {
                            if (node["_id"] == null)
                                node["_id"] = NewId();
                            m_nodes.RemoveAll(n => (string)n["_id"] == (string)node["_id"]);
                            m_nodes.Add(node);
                        }
                        return json["nodeDataArray"];
                    }
                case "DELETE api/v3/node/data/array":
                    {
                        var ids = json["nodeDataIds"].Select(t => (string)t).ToList();
                        int removed = m_nodes.RemoveAll(n => ids.Contains((string)n["_id"]));
                        return new JObject { ["deletedCount"] = removed };
                    }
                case "PUT api/v2/efs/datastore/uploadcompresseddata":
                    {
                        JToken data = json["data"];
                        byte[] gzip = data.Type == JTokenType.Array ? data.Select(t => (byte)(int)t).ToArray() : Convert.FromBase64String((string)data);
                        using (var input = new GZipStream(new MemoryStream(gzip), CompressionMode.Decompress))
                        using (var output = new MemoryStream())
                        {
                            input.CopyTo(output);
                            WriteFile((string)json["path"], output.ToArray());
                        }
                        return "successfully wrote file data.";
                    }
                case "POST api/v2/efs/uploadfile":
                    WriteFile(query["path"], raw);
                    return "successfully wrote file data.";
                case "GET api/v2/efs/datastore/getfile":
                    {
                        string file = FilePath(query["path"]);
                        if (!File.Exists(file)) { status = 404; return new JObject { ["message"] = "file not found" }; }
                        return File.ReadAllBytes(file);
                    }
                case "POST api/v2/efs/datastore/modelnode":
                case "PUT api/v2/efs/datastore/modelnode":
                    {
                        string filePath = method == "POST"
                            ? ((string)json["path"]).TrimEnd('/') + "/" + NewId() + "/" + (string)json["filename"]
                            : (string)json["filename"];
                        WriteFile(filePath, Encoding.UTF8.GetBytes(json["filedata"].ToString()));
                        return new JObject { ["filePath"] = filePath };
                    }
                case "GET api/v2/efs/datastore/downloadjsondata":
                    {
                        var result = new JArray();
                        string folder = FilePath(query["path"]);
                        string[] kinds = { ".telbenixproject", ".node", ".modelnode", ".telbenixmodel" };
                        if (Directory.Exists(folder))
                            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                                if (kinds.Any(k => file.EndsWith(k, StringComparison.Ordinal)))
                                    result.Add(new JObject
                                    {
                                        ["path"] = "/" + file.Substring(m_strRoot.Length).Replace('\\', '/').TrimStart('/'),
                                        ["data"] = JToken.Parse(File.ReadAllText(file)),
                                    });
                        return result;
                    }
                case "DELETE api/v2/efs/datastore/deleteitem":
                    {
                        string item = FilePath((string)json["path"]);
                        if (Directory.Exists(item)) Directory.Delete(item, true);
                        else if (File.Exists(item)) File.Delete(item);
                        else { status = 404; return new JObject { ["message"] = "no such item" }; }
                        return new JObject();
                    }
                default:
                    status = 404;
                    return new JObject { ["message"] = "not served by the stand-in" };
            }
        }

        static bool Matches(JObject project, string key, string value)
        {
            return string.IsNullOrEmpty(value) || (string)project["nodeModel"]?[key] == value;
        }

        static JObject Project(string id)
        {
            return m_projects.FirstOrDefault(p => (string)p["projectID"] == id);
        }

        static string NewId()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 24);
        }

        /// <summary>A store path ("/projects/p/...") as a file under the folder; ".." is refused.</summary>
        static string FilePath(string storePath)
        {
            string relative = (storePath ?? "").Replace('\\', '/').TrimStart('/');
            if (relative.Split('/').Contains(".."))
                throw new ArgumentException("bad path");
            return Path.Combine(m_strRoot, relative.Replace('/', Path.DirectorySeparatorChar));
        }

        static void WriteFile(string storePath, byte[] bytes)
        {
            string file = FilePath(storePath);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, bytes);
        }
    }
}
