/*
 * Wraps a WebSocketSharp client so maps and user accounts can be handled through a JSON text
 * protocol, and builds a category tree from the server's node listing. Each request is written by
 * string concatenation into a one-key object such as {"getMap":{...}} and sent either blocking or
 * asynchronously over the socket created in the constructor. Replies come back through the
 * OnMessage handler, which reads the first key as the command name and hands the parsed fields to
 * the Protocol callbacks. A caller constructs the object, sets Protocol, connects, and logs in;
 * the session the server returns in the logIn reply is what the map, node and delete-user calls
 * expect as their session argument.
 */
using lordaLio.Collections;
using lordaLio.Formatters;
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using WebSocketSharp;

namespace lordaLio.altaNo
{
    /// <summary>
    /// One node of the tree built by DeserializeNodes: the root holds one child per category
    /// (CategoryName set), and each category node holds one child per map (MapName and Size set).
    /// </summary>
    public class Node
    {
        public string CategoryName { get; set; }

        public string MapName { get; set; }

        public int Size { get; set; }

        public List<Node> Children { get; set; }

        /// <summary>
        /// Starts with an empty child list and empty strings, so DeserializeNodes can add children
        /// and compare names without null checks.
        /// </summary>
        public Node()
        {
            Children = new List<Node>();
            Size = 0;
            MapName = "";
            CategoryName = "";
        }

        /// <summary>
        /// Searches only the direct children in order and returns the first whose CategoryName
        /// matches, or null; DeserializeNodes relies on this to put every map of one category under
        /// a single node.
        /// </summary>
        public Node GetNodeWithCategory(string categoryName)
        {
            foreach (var child in Children)
            {
                if (child.CategoryName == categoryName)
                {
                    return child;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Per-instance client: one socket, one optional Protocol receiver, and stateless helpers that
    /// build outgoing JSON or read fields out of incoming JSON text.
    /// </summary>
    public class MapWebSocket
    {
        /// <summary>
        /// Created once by InitializeMapWebSocket during construction; every send, connect and
        /// close goes through this instance.
        /// </summary>
        WebSocket WebSocket { get; set; }

        /// <summary>
        /// Receiver of all server callbacks; each handler checks it for null at event time, so
        /// messages that arrive while it is unset are dropped.
        /// </summary>
        public WebSocketProtocol Protocol { get; set; }
        /// <summary>
        /// False when no socket exists, otherwise the socket's own IsAlive result.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (WebSocket == null)
                {
                    return false;
                }
                return WebSocket.IsAlive;
            }
        }

        public MapWebSocket(string websocketAddress)
        {
            InitializeMapWebSocket(websocketAddress);
        }

        /// <summary>
        /// The chained constructor registers the handlers first and Protocol is assigned
        /// afterwards; this works because the handlers read Protocol only when an event fires.
        /// </summary>
        public MapWebSocket(string websocketAddress, WebSocketProtocol protocol)
            : this(websocketAddress)
        {
            this.Protocol = protocol;
        }

        /// <summary>
        /// Blocks until the handshake completes; on success the OnOpen handler reports DidConnect
        /// to Protocol.
        /// </summary>
        public void Connect()
        {
            if (WebSocket != null)
            {
                WebSocket.Connect();
            }
        }

        public void ConnectAsync()
        {
            if (WebSocket != null)
            {
                WebSocket.ConnectAsync();
            }
        }

        public void Disconnect()
        {
            WebSocket.Close();
        }

        public void DisconnectAsync()
        {
            WebSocket.CloseAsync();
        }

        /// <summary>
        /// The map is first serialized to JSON text and then embedded as it is as the mapContent
        /// value, so the server receives the map as a nested object rather than a quoted string;
        /// the null argument means no completion callback.
        /// </summary>
        public void SendMapAsync(string session, string mapName, string mapCategory, HsbMap map)
        {
            if (WebSocket != null)
            {
                string jsonMap = map.WriteToString(FormatterEngineType.JSON);
                WebSocket.SendAsync(EncodeJSONSend(session, mapName, mapCategory, jsonMap), null);
            }
        }

        public void SendMap(string session, string mapName, string mapCategory, HsbMap map)
        {
            if (WebSocket != null)
            {
                string jsonMap = map.WriteToString(FormatterEngineType.JSON);
                WebSocket.Send(EncodeJSONSend(session, mapName, mapCategory, jsonMap));
            }
        }

        /// <summary>
        /// No null check on the socket here; these calls rely on the constructor having created it.
        /// </summary>
        public void RemoveMapAsync(string session, string mapName, string mapCategory)
        {
            WebSocket.SendAsync(GetRemoveMapString(session, mapName, mapCategory), null);
        }

        public void RemoveMap(string session, string mapName, string mapCategory)
        {
            WebSocket.Send(GetRemoveMapString(session, mapName, mapCategory));
        }

        public void GetMapAsync(string session, string mapName, string mapCategory)
        {
            WebSocket.SendAsync(GetMapString(session, mapName, mapCategory), null);
        }

        public void GetMap(string session, string mapName, string mapCategory)
        {
            WebSocket.Send(GetMapString(session, mapName, mapCategory));
        }

        public void GetNodesAsync(string session)
        {
            WebSocket.SendAsync(GetNodesString(session), null);
        }

        public void GetNodes(string session)
        {
            WebSocket.Send(GetNodesString(session));
        }

        /// <summary>
        /// The server's reply, a message whose first key is logIn, carries the username and session
        /// that OnMessage passes to DidLogIn.
        /// </summary>
        public void LogIn(string username, string password)
        {
            if (WebSocket != null)
            {
                WebSocket.Send(LogInString(username, password));
            }
        }

        public void LogInAsync(string username, string password)
        {
            if (WebSocket != null)
            {
                WebSocket.SendAsync(LogInString(username, password), null);
            }
        }

        public void SendForgotPasswordRequest(string username)
        {
            if (WebSocket != null)
            {
                WebSocket.Send(ForgotPasswordString(username));
            }
        }

        public void SendForgotPasswordRequestAsync(string username)
        {
            if (WebSocket != null)
            {
                WebSocket.SendAsync(ForgotPasswordString(username), null);
            }
        }

        public void CreateUser(string username, string password, string email)
        {
            if (WebSocket != null)
            {
                WebSocket.Send(CreateUserString(username, password, email));
            }
        }

        public void DeleteUser(string session)
        {
            if (WebSocket != null)
            {
                WebSocket.Send(DeleteUserString(session));
            }
        }

        public void DeleteUserAsync(string session)
        {
            if (WebSocket != null)
            {
                WebSocket.SendAsync(DeleteUserString(session), null);
            }
        }

        public void CreateUserAsync(string username, string password, string email)
        {
            if (WebSocket != null)
            {
                WebSocket.SendAsync(CreateUserString(username, password, email), null);
            }
        }

        /// <summary>
        /// Takes the quoted value following "code": and maps it to an ErrorCode, for example
        /// {"error":{"code":"mapNotFound"}} gives MapNotFound. The createUser code is split by
        /// searching the whole message for the duplicate-key text, so a username that already
        /// exists is told apart from other creation failures; any other value gives Unknown.
        /// </summary>
        private ErrorCode GetErrorCode(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return ErrorCode.Unknown;
            }

            string errorCodeString = GetKeyAfter(data, "\"code\":");
            if (errorCodeString != null)
            {
                switch (errorCodeString)
                {
                    case "invalidLogInCredentials": return ErrorCode.InvalidLogInCredentials;
                    case "userNotAuthenticated": return ErrorCode.UserNotAuthenticated;
                    case "sessionExpired": return ErrorCode.SessionExpired;
                    case "mapNotFound": return ErrorCode.MapNotFound;
                    case "createUserInvalidEmail": return ErrorCode.CreateUserInvalidEmail;
                    case "sendForgotPasswordEmailNotSent": return ErrorCode.SendForgotPasswordEmailNotSent;
                    case "emailNotSentUserNotFound": return ErrorCode.EmailNotSentUserNotFound;
                    case "createUser":
                        if (data.Contains("MongoError: E11000 duplicate key error index"))
                        {
                            return ErrorCode.UserAlreadyExistsErrorCreatingNewUser;
                        }
                        else
                        {
                            return ErrorCode.CouldNotCreateNewUser;
                        }
                }
            }

            return ErrorCode.Unknown;
        }

        /// <summary>
        /// Produces {"sendMap":{"session":"s","mapName":"n","mapCategory":"c","mapContent":&lt;map
        /// JSON&gt;}} with the map JSON unquoted.
        /// </summary>
        private static string EncodeJSONSend(string session, string mapName, string mapCategory, string jsonMap)
        {
            // The map name and category are escaped; the session and map JSON are joined in
            // as they are.
            return "{" + '\"' + "sendMap" + '\"' + ":" + "{" + '\"' + "session" + '\"' + ":" + '\"' + session + '\"' + "," + '\"' + "mapName" + '\"' + ":" + '\"' + EscapeJson(mapName) + '\"' + "," + '\"' + "mapCategory" + '\"' + ":" + '\"' + EscapeJson(mapCategory) + '\"' + "," + '\"' + "mapContent" + '\"' + ":" + jsonMap + "}}";
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped, so the backslashes added for quotes
        /// are not doubled again; for example a"b becomes a\"b. A null value is returned unchanged
        /// and the concatenation then writes it as empty text.
        /// </summary>
        private static string EscapeJson(string value)
        {
            return value == null ? value : value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// For username u and password p this yields {"logIn":{"username":"u","password":"p"}}.
        /// </summary>
        private static string LogInString(string username, string password)
        {
            return "{" + '\"' + "logIn" + '\"' + ":" + "{" + '\"' + "username" + '\"' + ":" + '\"' + EscapeJson(username) + '\"' + "," + '\"' + "password" + '\"' + ":" + '\"' + EscapeJson(password) + '\"' + "}}";
        }

        private static string CreateUserString(string username, string password, string email)
        {
            return "{" + '\"' + "createUser" + '\"' + ":" + "{" + '\"' + "username" + '\"' + ":" + '\"' + EscapeJson(username) + '\"' + "," + '\"' + "password" + '\"' + ":" + '\"' + EscapeJson(password) + '\"' + "," + '\"' + "email" + '\"' + ":" + '\"' + EscapeJson(email) + '\"' + "}}";
        }

        /// <summary>
        /// The session is inserted without escaping, as in the other session-based builders.
        /// </summary>
        private static string DeleteUserString(string session)
        {
            return "{" + '\"' + "deleteUser" + '\"' + ":" + "{" + '\"' + "session" + '\"' + ":" + '\"' + session + '\"' + "}}";
        }

        private static string ForgotPasswordString(string username)
        {
            return "{" + '\"' + "forgotPassword" + '\"' + ":" + "{" + '\"' + "username" + '\"' + ":" + '\"' + EscapeJson(username) + '\"' + "}}";
        }

        /// <summary>
        /// Returns the text after "hsbMap": up to, but not including, the last two characters,
        /// assuming the reply ends with the closing braces of the inner and outer objects; for
        /// {"getMap":{"mapName":"a","hsbMap":{"x":1}}} it returns {"x":1}. Empty when the key is
        /// absent.
        /// </summary>
        private string GetMapString(string message)
        {
            string occurence = "\"hsbMap\":";
            int startIndex = message.IndexOf(occurence);
            if (startIndex == -1)
            {
                return "";
            }

            startIndex = startIndex + occurence.Length;
            int endIndex = message.Length - 2;

            return message.Substring(startIndex, endIndex - startIndex);
        }

        /// <summary>
        /// Builder counterpart of the reader above, told apart from it by parameter count; output
        /// has the shape {"getMap":{"session":"s","mapName":"n","mapCategory":"c"}}.
        /// </summary>
        private static string GetMapString(string session, string mapName, string mapCategory)
        {
            return "{" + '\"' + "getMap" + '\"' + ":" + "{" + '\"' + "session" + '\"' + ":" + '\"' + session + '\"' + "," + '\"' + "mapName" + '\"' + ":" + '\"' + EscapeJson(mapName) + '\"' + "," + '\"' + "mapCategory" + '\"' + ":" + '\"' + EscapeJson(mapCategory) + '\"' + "}}";
        }

        private static string GetRemoveMapString(string session, string mapName, string mapCategory)
        {
            return "{" + '\"' + "removeMap" + '\"' + ":" + "{" + '\"' + "session" + '\"' + ":" + '\"' + session + '\"' + "," + '\"' + "mapName" + '\"' + ":" + '\"' + EscapeJson(mapName) + '\"' + "," + '\"' + "mapCategory" + '\"' + ":" + '\"' + EscapeJson(mapCategory) + '\"' + "}}";
        }

        private static string GetNodesString(string session)
        {
            return "{" + '\"' + "getNodes" + '\"' + ":" + "{" + '\"' + "session" + '\"' + ":" + '\"' + session + '\"' + "}}";
        }

        /// <summary>
        /// These readers each use GetKeyAfter, so they return only the first occurrence of their
        /// key and give an empty string when it is missing.
        /// </summary>
        private string GetSession(string message)
        {
            return GetKeyAfter(message, "\"session\":");
        }

        private string GetUserName(string message)
        {
            return GetKeyAfter(message, "\"username\":");
        }

        private string GetMapName(string message)
        {
            return GetKeyAfter(message, "\"mapName\":");
        }

        private string GetMapCategory(string message)
        {
            return GetKeyAfter(message, "\"mapCategory\":");
        }

        /// <summary>
        /// The first quoted text after the opening brace is the command name, for example logIn
        /// from {"logIn":{...}}.
        /// </summary>
        private string GetFirstKey(string message)
        {
            return GetKeyAfter(message, "{");
        }

        /// <summary>
        /// Finds the first occurrence of the marker, then the next quote, and returns the
        /// characters up to the quote after that; for marker "mapName": in ..."mapName":"roads",...
        /// it returns roads. Any missing step gives an empty string.
        /// </summary>
        private string GetKeyAfter(string message, string occurence)
        {
            int index = message.IndexOf(occurence);
            if (index == -1)
            {
                return "";
            }

            index = index + occurence.Length;
            index = message.IndexOf('\"', index);
            if (index == -1)
            {
                return "";
            }

            index = index + 1; // go to character after quotation mark

            int endIndex = message.IndexOf('\"', index);
            if (endIndex == -1)
            {
                return "";
            }

            return message.Substring(index, endIndex - index);
        }

        /// <summary>
        /// Registers the message, close and open handlers on the new socket; the handlers run on
        /// the socket's event threads, not on the caller's thread.
        /// </summary>
        void InitializeMapWebSocket(string websocketAddress)
        {
            WebSocket = new WebSocket(websocketAddress);

            WebSocket.OnMessage += (sender, e) =>
            {
                string data = e.Data;
                // Every reply is identified only by its first key; messages with any other first
                // key are ignored by the check below.
                string command = GetFirstKey(data);

                // only case we care about
                if (command != "getMap" && command != "getNodes" && command != "sendMap" && command != "logIn" 
                    && command != "createUser" && command != "error" 
                    && command != "removeMap" && command != "deleteUser" 
                    && command != "forgotPassword")
                {
                    return;
                }

                // Account replies each finish with a return, so only the map, node and error
                // branches reach the if-else chain below.
                if (command == "logIn" && this.Protocol != null)
                {
                    string username = GetUserName(data);
                    string session = GetSession(data);
                    this.Protocol.DidLogIn(username, session);
                    return;
                }

                if (command == "createUser" && this.Protocol != null)
                {
                    string username = GetUserName(data);
                    this.Protocol.DidCreateNewUser(username);
                    return;
                }

                if (command == "forgotPassword" && this.Protocol != null)
                {
                    string username = GetUserName(data);
                    this.Protocol.DidSendForgotPasswordRequest(username);
                    return;
                }

                if (command == "deleteUser" && this.Protocol != null)
                {
                    string username = GetUserName(data);
                    this.Protocol.DidDeleteUser(username);
                    return;
                }

                // A getMap reply needs both a non-empty mapName and an extractable hsbMap body;
                // DidGetMap is called only when HsbMap can be built from that JSON body.
                if (command == "getMap" && this.Protocol != null)
                {
                    string mapName = GetMapName(data);
                    string mapCategory = GetMapCategory(data);
                    
                    if (string.IsNullOrEmpty(mapName))
                    {
                        return;
                    }

                    data = GetMapString(data);
                    if (string.IsNullOrEmpty(data))
                    {
                        return;
                    }

                    HsbMap map = null;

                    map = HsbMap.CreateFromString(data, FormatterEngineType.JSON);                     
                    if (map != null)
                    {
                        this.Protocol.DidGetMap(mapName, mapCategory, map);
                    }          
                }
                else if (command == "getNodes" && this.Protocol != null)
                {
                    // The whole message, including the getNodes wrapper key, is parsed into the
                    // tree.
                    Node nodes = DeserializeNodes(data);
                    this.Protocol.DidGetNodes(nodes);
                }
                else if (command == "sendMap" && this.Protocol != null)
                {
                    // Both sendMap and removeMap replies echo the map name and category, which are
                    // passed on as read.
                    string mapName = GetKeyAfter(data, "\"mapName\":");
                    string mapCategory = GetKeyAfter(data, "\"mapCategory\":");                       
                    this.Protocol.DidReceiveMap(mapName, mapCategory);                   
                }
                else if (command == "removeMap" && this.Protocol != null)
                {
                    string mapName = GetKeyAfter(data, "\"mapName\":");
                    string mapCategory = GetKeyAfter(data, "\"mapCategory\":");
                    this.Protocol.DidRemoveMap(mapName, mapCategory);
                }
                else if (command == "error" && this.Protocol != null)
                {
                    // The whole message is passed so GetErrorCode can search it beyond the code
                    // value.
                    this.Protocol.DidReceiveErrorCode(GetErrorCode(data));
                }
            };
            // The close code and reason are joined into one text, for example code 1000 with
            // reason bye gives "1000: bye".
            WebSocket.OnClose += (sender, e) =>
            {
                if (this.Protocol != null)
                {
                    this.Protocol.DidDisconnect(sender, e.Code + ": " + e.Reason);
                }
            };

            WebSocket.OnOpen += (sender, e) =>
            {
                if (this.Protocol != null)
                {
                    this.Protocol.DidConnect();
                }
            };
        }

        /// <summary>
        /// Expects {"getNodes":{"cat":{"map":{"size":n}}}}: each top-level value is a dictionary of
        /// categories, each category a dictionary of maps, and each map a dictionary whose size
        /// entry gives the map's Size.
        /// </summary>
        private Node DeserializeNodes(string data)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            var deserializedNode = serializer.Deserialize<Dictionary<string, object>>(data);

            Node root = new Node();
            foreach (var _map in deserializedNode.Values)
            {
                foreach (var category in (Dictionary<string, object>)_map)
                {
                    string categoryName = category.Key;
                    // Keys other than size inside a map entry are skipped, so a map with no size
                    // entry adds no node.
                    foreach (var mapName in category.Value as Dictionary<string, object>)
                    {
                        string _mapName = mapName.Key;
                        foreach (var key in mapName.Value as Dictionary<string, object>)
                        {
                            if (key.Key == "size")
                            {
                                // The cast expects the serializer to have produced an int for the
                                // size number.
                                int size = (int)key.Value;
                                // The first map seen in a category creates its category node;
                                // later maps of the same category are added under that node, so
                                // {"a":{"m1":{"size":3},"m2":{"size":5}}} yields one category a
                                // with two children.
                                Node categoryNode = root.GetNodeWithCategory(categoryName);
                                if (categoryNode != null)
                                {
                                    categoryNode.Children.Add(new Node { MapName = _mapName, Size = size });
                                }
                                else
                                {
                                    Node node = new Node { CategoryName = categoryName };
                                    node.Children.Add(new Node { MapName = _mapName, Size = size });
                                    root.Children.Add(node);
                                }
                            }
                        }
                    }
                }
            }

            return root;
        }
    }
}
