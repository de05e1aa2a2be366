// Stands in for the map server of 002_lordaLioaltaNo (MapWebSocket, MapServerFacade): a WebSocket
// server on 127.0.0.1 that keeps user accounts, sessions and each user's maps in memory and answers
// the JSON commands of the client (logIn, createUser, deleteUser, forgotPassword, sendMap, getMap,
// removeMap, getNodes) in the reply forms WebSocketProtocol reports.
// usage: MapServer.exe <port>   (serves ws://127.0.0.1:<port>/, prints "listening" when ready)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace MapServer
{
    class User
    {
        public string Password;
        public string Email;
        // category -> map name -> map JSON
        public Dictionary<string, Dictionary<string, string>> Maps = new Dictionary<string, Dictionary<string, string>>();
    }

    static class Store
    {
        static readonly Dictionary<string, User> users = new Dictionary<string, User>();
        static readonly Dictionary<string, string> sessions = new Dictionary<string, string>();

        static JObject Reply(string command, params JProperty[] members)
        {
            return new JObject(new JProperty(command, new JObject(members)));
        }

        static JObject Error(string code, string message = null)
        {
            var error = new JObject(new JProperty("code", code));
            if (message != null)
                error.Add("message", message);
            return new JObject(new JProperty("error", error));
        }

        public static string Handle(string data)
        {
            var request = JObject.Parse(data).Properties().First();
            var args = (JObject)request.Value;
            lock (users)
            {
                return Handle(request.Name, args).ToString(Formatting.None);
            }
        }

        static JObject Handle(string command, JObject args)
        {
            string username = (string)args["username"];
            switch (command)
            {
                case "createUser":
                    string email = (string)args["email"] ?? "";
                    if (!email.Contains("@"))
                        return Error("createUserInvalidEmail");
                    if (users.ContainsKey(username))
                        return Error("createUser", "MongoError: E11000 duplicate key error index: users.$username_1 dup key: { : \"" + username + "\" }");
                    users.Add(username, new User { Password = (string)args["password"], Email = email });
                    return Reply("createUser", new JProperty("username", username));
                case "logIn":
                    User user;
                    if (username == null || !users.TryGetValue(username, out user) || user.Password != (string)args["password"])
                        return Error("invalidLogInCredentials");
                    string session = Guid.NewGuid().ToString("N");
                    sessions.Add(session, username);
                    return Reply("logIn", new JProperty("username", username), new JProperty("session", session));
                case "forgotPassword":
                    if (username == null || !users.ContainsKey(username))
                        return Error("emailNotSentUserNotFound");
                    return Reply("forgotPassword", new JProperty("username", username));
            }

            string owner;
            string sessionId = (string)args["session"];
            if (sessionId == null || !sessions.TryGetValue(sessionId, out owner) || !users.ContainsKey(owner))
                return Error("userNotAuthenticated");
            var maps = users[owner].Maps;
            string mapName = (string)args["mapName"];
            string mapCategory = (string)args["mapCategory"];
            Dictionary<string, string> category;
            maps.TryGetValue(mapCategory ?? "", out category);

            switch (command)
            {
                case "deleteUser":
                    users.Remove(owner);
                    foreach (var s in sessions.Where(p => p.Value == owner).Select(p => p.Key).ToList())
                        sessions.Remove(s);
                    return Reply("deleteUser", new JProperty("username", owner));
                case "sendMap":
                    if (category == null)
                        maps.Add(mapCategory, category = new Dictionary<string, string>());
                    category[mapName] = args["mapContent"].ToString(Formatting.None);
                    return Reply("sendMap", new JProperty("mapName", mapName), new JProperty("mapCategory", mapCategory));
                case "getMap":
                    if (category == null || !category.ContainsKey(mapName))
                        return Error("mapNotFound");
                    // hsbMap comes last: the client takes everything after it up to the closing braces.
                    return Reply("getMap", new JProperty("mapName", mapName), new JProperty("mapCategory", mapCategory),
                        new JProperty("hsbMap", JToken.Parse(category[mapName])));
                case "removeMap":
                    if (category == null || !category.Remove(mapName))
                        return Error("mapNotFound");
                    return Reply("removeMap", new JProperty("mapName", mapName), new JProperty("mapCategory", mapCategory));
                case "getNodes":
                    return Reply("getNodes", maps.Select(c => new JProperty(c.Key,
                        new JObject(c.Value.Select(m => new JProperty(m.Key, new JObject(new JProperty("size", m.Value.Length)))))))
                        .ToArray());
            }
            return Error("unknownCommand");
        }
    }

    class MapService : WebSocketBehavior
    {
        protected override void OnMessage(MessageEventArgs e)
        {
            Send(Store.Handle(e.Data));
        }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: MapServer.exe <port>");
                return 2;
            }
            var server = new WebSocketServer(IPAddress.Loopback, port, false);
            server.AddWebSocketService<MapService>("/");
            server.Start();
            Console.WriteLine("listening");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
