/*
 * Declares the callbacks an implementer receives for connection changes, login and user-account
 * results, map and node data, and error codes; HsbMap and Node come from lordaLio.Collections.
 */
using lordaLio.Collections;

namespace lordaLio.altaNo
{
    public interface WebSocketProtocol
    {
        void DidConnect();
        /// <summary>
        /// This is the only callback that also carries a sender, alongside the error text.
        /// </summary>
        void DidDisconnect(object sender, string error);
        void DidReceiveMap(string mapName, string mapCategory);
        void DidRemoveMap(string mapName, string mapCategory);
        void DidLogIn(string username, string session);
        void DidCreateNewUser(string username);
        void DidDeleteUser(string username);
        void DidGetMap(string mapName, string category, HsbMap map);
        void DidGetNodes(Node node);
        void DidReceiveErrorCode(ErrorCode error);
        void DidSendForgotPasswordRequest(string username);
    }
}
