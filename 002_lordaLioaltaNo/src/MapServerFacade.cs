/*
 * Wraps an asynchronous map web socket in blocking calls. Each public method sends a request
 * through MapWebSocket, then ServerPolling waits until one of this object's WebSocketProtocol
 * callbacks records a matching reply or an error, or until the timeout runs out. The callbacks and
 * the waiting methods share the session table, the two map caches, the error field and the did*
 * fields, which hold the username or map key of the latest reply. GetResultAndReset turns that
 * state into an InvokeResult and clears the reply fields so the next call starts clean. Connect or
 * LogIn must run first because they create the socket that the other calls use. SendMap, GetMap,
 * RemoveMap and DeleteUser also need a session stored by a successful LogIn.
 */
using System.Collections.Generic;
using lordaLio.Collections;

namespace lordaLio.altaNo
{
    /// <summary>
    /// Outcome of one facade call: a success flag, an optional ErrorCode, and the map returned by
    /// GetMap or RemoveMap.
    /// </summary>
    public struct InvokeResult
    {
        public bool Success;
        public ErrorCode? Error;
        public HsbMap Map;

        private InvokeResult(bool success,
            ErrorCode? error,
            HsbMap map)
        {
            Success = success;
            Error = error;
            Map = map;
        }

        /// <summary>
        /// The public constructors fix the allowed combinations: a plain flag carries no error or
        /// map, a map makes Success true only when it is not null, and an error code always means
        /// failure.
        /// </summary>
        public InvokeResult(bool success): this(success, null, null) { }
        public InvokeResult(HsbMap map): this(map != null, null, map) { }
        public InvokeResult(ErrorCode error):this(false, error, null) {}
    }

    public class MapServerFacade : WebSocketProtocol
    {
        #region Public Members
        /// <summary>
        /// Every instance starts with fresh caches and an empty session table; the public
        /// constructor chains here before storing the address.
        /// </summary>
        private MapServerFacade()
        {
            Init();
        }

        public MapServerFacade(string serverAddress):this()
        {
            this.serverAddress = serverAddress;
        }

        /// <summary>
        /// Opens a new socket without logging in and waits until it reports a connection or the
        /// server sends an error; if neither happens in time the result is RequestTimeout.
        /// </summary>
        public InvokeResult Connect(long timeout = kTimeOut)
        {
            
            ws = new MapWebSocket(serverAddress, this);
            ws.Connect();

            var gotResult = ServerPolling.Start(() => error != null || ws.IsConnected, timeout);

            return GetResultAndReset(error, ws.IsConnected, gotResult);
        }

        /// <summary>
        /// Precedence is map, then timeout, then error, then successCondition, so a non-null map
        /// wins even if an error arrived, and a reported error is cleared once it has been
        /// returned. The did* fields are cleared on every call so a later request cannot match an
        /// earlier reply for the same username or key.
        /// </summary>
        private InvokeResult GetResultAndReset(ErrorCode? error,
            bool successCondition,
            bool gotResult,
            HsbMap map = null)
        {
            didCreateNewUser = null;
            didDeleteUser = null;
            didSendForgetPasswordRequest = null;
            didRemoveMap = null;
            if (map != null)
            {
                return new InvokeResult(map);
            }

            if (!gotResult)
            {
                return new InvokeResult(ErrorCode.RequestTimeout);
            }
            if (error != null)
            {
                var errorResult = new InvokeResult(error.Value);
                this.error = null;
                return errorResult;
            }
            return new InvokeResult(successCondition); ;
        }

        /// <summary>
        /// Discards all earlier sessions, caches and errors, opens a new socket and sends the
        /// credentials; success means DidLogIn stored a session under this username before the
        /// timeout.
        /// </summary>
        public InvokeResult LogIn(string username, string password, long timeout = kTimeOut)
        {
            // Reset previous
            Init();

            // I want to reset sessions now.
            ws = new MapWebSocket(serverAddress, this);
            ws.Connect();
            ws.LogIn(username, password);

            // Check for results
            var gotResult = ServerPolling.Start(() => error != null || sessions.ContainsKey(username), timeout);
            return GetResultAndReset(error, sessions.ContainsKey(username), gotResult);
        }

        /// <summary>
        /// Called by the constructor and by LogIn; the socket itself is replaced by the caller, not
        /// here.
        /// </summary>
        private void Init()
        {
            mapReceive = new Dictionary<string, string>();
            mapStore = new Dictionary<string, HsbMap>();
            sessions = new HsbMap();
            error = null;
            didCreateNewUser = null;
        }

        public InvokeResult SendMap(string username, string mapName, string mapCategory, HsbMap map, long timeout = kTimeOut)
        {
            // A null or empty session string counts as not logged in, so the call returns
            // UserNotAuthenticated without contacting the server.
            var session = sessions.Get<string>(username, "");
            if (string.IsNullOrEmpty(session))
            {
                var errorResult = new InvokeResult(ErrorCode.UserNotAuthenticated);
                return errorResult;
            }

            ws.SendMap(session, mapName, mapCategory, map);
            // The reply is matched by the same name-plus-category key that DidReceiveMap builds.
            var key = GetMapId(mapName, mapCategory);

            // Check for results
            var gotResult = ServerPolling.Start(() => error != null || mapReceive.ContainsKey(key), timeout);

            // If we have a result we will remove it from the collection but first store it. 
            var result = mapReceive.ContainsKey(key);
            // The acknowledgement is removed after a completed wait because DidReceiveMap uses
            // Dictionary.Add, which would throw on a second reply for the same key.
            if (gotResult)
            {
                mapReceive.Remove(key);
            }

            return GetResultAndReset(error, result, gotResult);
        }

        public InvokeResult GetMap(string username, string mapName, string mapCategory, long timeout = kTimeOut)
        {
            var session = sessions.Get<string>(username, "");
            if (string.IsNullOrEmpty(session))
            {
                var errorResult = new InvokeResult(ErrorCode.UserNotAuthenticated);
                return errorResult;
            }

            ws.GetMap(session, mapName, mapCategory);
            var key = GetMapId(mapName, mapCategory);

            // Check for results
            var gotResult = ServerPolling.Start(() => error != null || mapStore.ContainsKey(key), timeout);

            HsbMap result = null;
            // The fetched map is taken out of the cache so a later GetMap for the same key waits
            // for a fresh reply; success is then carried by the non-null map rather than by the
            // successCondition argument.
            if (gotResult && mapStore.ContainsKey(key))
            {
                result = mapStore[key];
                mapStore.Remove(key);
            }

            return GetResultAndReset(error, mapStore.ContainsKey(key), gotResult, result);
        }

        public InvokeResult RemoveMap(string username, string mapName, string mapCategory, long timeout = kTimeOut)
        {
            // The cached copy is captured before the request because DidRemoveMap deletes it from
            // mapStore. It is returned only when the removal reply names this key; when nothing
            // was cached, the result falls back to the plain success flag.
            HsbMap map = null;
            var key = GetMapId(mapName, mapCategory);
            if (mapStore.ContainsKey(key))
            {
                map = mapStore[key];
            }

            var session = sessions.Get<string>(username, "");
            if (string.IsNullOrEmpty(session))
            {
                var errorResult = new InvokeResult(ErrorCode.UserNotAuthenticated);
                return errorResult;
            }
            ws.RemoveMap(session, mapName, mapCategory);

            // Check for results
            var gotResult = ServerPolling.Start(() => error != null || didRemoveMap == key, timeout);

            return GetResultAndReset(error, didRemoveMap == key, gotResult, didRemoveMap == key ? map : null);
        }

        /// <summary>
        /// Needs no session, only a socket created by Connect or LogIn; success means
        /// DidCreateNewUser echoed the same username.
        /// </summary>
        public InvokeResult CreateUser(string username, string password, string email, long timeout = kTimeOut)
        {
            ws.CreateUser(username, password, email);
            var gotResult = ServerPolling.Start(() => error != null || didCreateNewUser == username, timeout);

            var result = didCreateNewUser;
            return GetResultAndReset(error, result == username, gotResult);
        }

        public InvokeResult DeleteUser(string username, long timeout = kTimeOut)
        {
            var session = sessions.Get<string>(username, "");
            if (string.IsNullOrEmpty(session))
            {
                var errorResult = new InvokeResult(ErrorCode.UserNotAuthenticated);
                return errorResult;
            }
            // The server is given only the session, and the reply is matched against the username
            // that DidDeleteUser reports.
            ws.DeleteUser(session);

            var gotResult = ServerPolling.Start(() => error != null || didDeleteUser == username, timeout);

            var result = didDeleteUser;
            return GetResultAndReset(error, result == username, gotResult);
        }

        public InvokeResult SendForgetPasswordRequest(string username, long timeout = kTimeOut)
        {
            // Like CreateUser, this needs a socket but no session.
            ws.SendForgotPasswordRequest(username);

            var gotResult = ServerPolling.Start(() => error != null || didSendForgetPasswordRequest == username, timeout);

            var result = didSendForgetPasswordRequest;
            return GetResultAndReset(error, result == username, gotResult);
        }

        public bool IsConnected
        {
            get
            {
                // False until Connect or LogIn has created a socket.
                return ws == null ? false : ws.IsConnected;
            }
        } 

        #endregion

        #region Private Members
        /// <summary>
        /// Default wait for every call, in the milliseconds that ServerPolling counts.
        /// </summary>
        private const long kTimeOut = 120000; // 120 seconds
        private MapWebSocket ws = null;
        /// <summary>
        /// Maps each logged-in username to its session string, appended by DidLogIn.
        /// </summary>
        private HsbMap sessions = null;
        private ErrorCode? error = null;
        private string serverAddress = null;
        /// <summary>
        /// Maps delivered by DidGetMap, keyed by GetMapId, until GetMap takes them out.
        /// </summary>
        private Dictionary<string, HsbMap> mapStore = null;
        /// <summary>
        /// Keys of maps the server acknowledged after SendMap; only the keys are used, and the
        /// values are null.
        /// </summary>
        private Dictionary<string, string> mapReceive = null;
        /// <summary>
        /// Each did* field holds the username or map key from the latest matching callback and is
        /// cleared by GetResultAndReset.
        /// </summary>
        private string didCreateNewUser = null;
        private string didDeleteUser = null;
        private string didSendForgetPasswordRequest = null;
        private string didRemoveMap = null;

        /// <summary>
        /// Example: map "Forest" in category "Levels" gives the key "ForestLevels".
        /// </summary>
        private static string GetMapId(string mapName, string mapCategory)
        {
            return mapName + mapCategory;
        }

        #region Defaults
        void WebSocketProtocol.DidConnect()
        {
        }

        void WebSocketProtocol.DidDisconnect(object sender, string error)
        {
        }

        void WebSocketProtocol.DidReceiveMap(string mapName, string mapCategory)
        {
            mapReceive.Add(GetMapId(mapName, mapCategory), null);
        }

        void WebSocketProtocol.DidRemoveMap(string mapName, string mapCategory)
        {
            var mapId = GetMapId(mapName, mapCategory);
            if (mapStore.ContainsKey(mapId))
            {
                mapStore.Remove(mapId);
            }
            didRemoveMap = mapId;
        }

        void WebSocketProtocol.DidLogIn(string username, string session)
        {
            // Appends the session at the end of the table under the username key.
            sessions.Insert(sessions.Count, username, session);
        }

        void WebSocketProtocol.DidCreateNewUser(string username)
        {
            didCreateNewUser = username;
        }

        void WebSocketProtocol.DidDeleteUser(string username)
        {
            didDeleteUser = username;
        }

        void WebSocketProtocol.DidGetMap(string mapName, string mapCategory, HsbMap map)
        {
            var mapId = GetMapId(mapName, mapCategory);
            // A newer reply for the same key replaces the cached map.
            if (mapStore.ContainsKey(mapId))
            {
                mapStore.Remove(mapId);
            }
            mapStore.Add(mapId, map);
        }

        void WebSocketProtocol.DidGetNodes(Node node)
        {
        }

        /// <summary>
        /// Any error ends whichever wait is running, since every polling condition checks error
        /// first.
        /// </summary>
        void WebSocketProtocol.DidReceiveErrorCode(ErrorCode error)
        {
            this.error = error;
        }

        void WebSocketProtocol.DidSendForgotPasswordRequest(string username)
        {
            didSendForgetPasswordRequest = username;
        }

        #endregion 

        #endregion
    }
}
