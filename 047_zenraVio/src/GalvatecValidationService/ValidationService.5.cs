/*
 * Client-side proxy methods that call remote SOAP operations over HTTP: listing files and folders,
 * fetching a file key, license and module date queries, adding text to a file, and comparing a
 * server file's date. Each operation is exposed four ways: a blocking call, a Begin/End pair on
 * the IAsyncResult pattern, and two event-based Async overloads whose completion runs through a
 * private handler that raises a typed Completed event. Every variant passes the same
 * operation-name string and an argument array whose order must match the blocking method's
 * parameters. The reply comes back as an object array with the return value at index 0, followed
 * by the ref or out values in declaration order. The event-based path keeps one callback delegate
 * per operation in a field, created on first use and reused by later calls.
 */
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Data;

namespace zenraVio.GalvatecValidationService {
    public partial class ValidationService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.tools-vendor.example/GetFilesInformationOfDirectory", RequestNamespace="http://www.tools-vendor.example/", ResponseNamespace="http://www.tools-vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetFilesInformationOfDirectory(string strRootFolder, string strDirectoryName) {
            // Invoke looks up this method's SOAP metadata by the name string, so the string must
            // match the C# method name exactly. It writes each array element as a child element
            // named after the matching parameter, posts the request and blocks until the reply is
            // parsed. A SOAP fault from the server surfaces here as a SoapException.
            object[] results = this.Invoke("GetFilesInformationOfDirectory", new object[] {
                        strRootFolder,
                        strDirectoryName});
            // The reply array holds only the return value because this operation has no ref or out
            // parameters. DataSet is a reference type, so the cast yields null instead of throwing
            // if the slot is null.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetFilesInformationOfDirectory(string strRootFolder, string strDirectoryName, System.AsyncCallback callback, object asyncState) {
            // BeginInvoke sends the same request without blocking. The returned handle must later
            // be passed to EndGetFilesInformationOfDirectory. If callback is not null it runs when
            // the reply arrives, and asyncState is exposed as the handle's AsyncState.
            return this.BeginInvoke("GetFilesInformationOfDirectory", new object[] {
                        strRootFolder,
                        strDirectoryName}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndGetFilesInformationOfDirectory(System.IAsyncResult asyncResult) {
            // EndInvoke waits for the call if it is still running, and any failure of the request
            // is rethrown here rather than from the Begin method.
            object[] results = this.EndInvoke(asyncResult);
            // The array has the same layout as the blocking call's reply, so the DataSet sits at
            // index 0.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void GetFilesInformationOfDirectoryAsync(string strRootFolder, string strDirectoryName) {
            // Delegates with a null userState, so the Completed event reports a null UserState and
            // handlers cannot tell overlapping calls made through this overload apart.
            this.GetFilesInformationOfDirectoryAsync(strRootFolder, strDirectoryName, null);
        }
        
        /// <remarks/>
        public void GetFilesInformationOfDirectoryAsync(string strRootFolder, string strDirectoryName, object userState) {
            // The callback delegate is created on the first event-based call and stored in the
            // field, so later calls reuse that instance instead of allocating a new one each time.
            if ((this.GetFilesInformationOfDirectoryOperationCompleted == null)) {
                // The delegate points at the private handler below, which turns the base class's
                // generic completion arguments into this operation's typed event.
                this.GetFilesInformationOfDirectoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFilesInformationOfDirectoryOperationCompleted);
            }
            // InvokeAsync returns at once. When the reply arrives, the callback is posted through
            // the synchronization context captured at this call, so a call started on a UI thread
            // raises its Completed event back on that thread.
            this.InvokeAsync("GetFilesInformationOfDirectory", new object[] {
                        strRootFolder,
                        strDirectoryName}, this.GetFilesInformationOfDirectoryOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs once for each event-based call of this operation, whether the call succeeded,
        /// failed or was cancelled.
        /// </summary>
        private void OnGetFilesInformationOfDirectoryOperationCompleted(object arg) {
            // With no subscriber the completion is dropped: the result and any error are discarded
            // and no exception reaches the caller.
            if ((this.GetFilesInformationOfDirectoryCompleted != null)) {
                // The base class passes an InvokeCompletedEventArgs as the callback argument, and
                // that is what makes this cast valid.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are copied into the typed args. Results
                // keeps the blocking call's reply layout, with the DataSet at index 0.
                this.GetFilesInformationOfDirectoryCompleted(this, new GetFilesInformationOfDirectoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.tools-vendor.example/GetFilesOfDirectoryTreeX", RequestNamespace="http://www.tools-vendor.example/", ResponseNamespace="http://www.tools-vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetFilesOfDirectoryTreeX(string strRootFolder, string strInternalDirectoryPath, string strSearchPattern, bool bGetDateInUTC, ref string strMsg) {
            // Request elements follow declaration order: three strings, the bool, then strMsg.
            // Because strMsg is ref, its current value is sent as input, and the variable is then
            // overwritten with the server's value.
            object[] results = this.Invoke("GetFilesOfDirectoryTreeX", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strSearchPattern,
                        bGetDateInUTC,
                        strMsg});
            // The return value takes index 0 and the ref values follow in parameter order, so the
            // only ref parameter, strMsg, is read from index 1.
            strMsg = ((string)(results[1]));
            // Both values come from the same reply array, so the message and the DataSet always
            // describe the same call.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetFilesOfDirectoryTreeX(string strRootFolder, string strInternalDirectoryPath, string strSearchPattern, bool bGetDateInUTC, string strMsg, System.AsyncCallback callback, object asyncState) {
            // In the Begin form strMsg is a plain string. Its value is only sent as input, and the
            // server's returned message is available only through the out parameter of
            // EndGetFilesOfDirectoryTreeX.
            return this.BeginInvoke("GetFilesOfDirectoryTreeX", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strSearchPattern,
                        bGetDateInUTC,
                        strMsg}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndGetFilesOfDirectoryTreeX(System.IAsyncResult asyncResult, out string strMsg) {
            // EndInvoke returns the same array shape as Invoke: the DataSet at index 0 and the
            // message at index 1.
            object[] results = this.EndInvoke(asyncResult);
            // An out parameter must be assigned before the method returns. This line does so from
            // the reply, mirroring what the blocking method does with its ref.
            strMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void GetFilesOfDirectoryTreeXAsync(string strRootFolder, string strInternalDirectoryPath, string strSearchPattern, bool bGetDateInUTC, string strMsg) {
            // Same as the next overload with a null userState. strMsg is passed by value, so the
            // returned message can be reached only through the completed event's args.
            this.GetFilesOfDirectoryTreeXAsync(strRootFolder, strInternalDirectoryPath, strSearchPattern, bGetDateInUTC, strMsg, null);
        }
        
        /// <remarks/>
        public void GetFilesOfDirectoryTreeXAsync(string strRootFolder, string strInternalDirectoryPath, string strSearchPattern, bool bGetDateInUTC, string strMsg, object userState) {
            // Each operation has its own callback field, so a completion of this operation is
            // routed only to this operation's handler and event.
            if ((this.GetFilesOfDirectoryTreeXOperationCompleted == null)) {
                this.GetFilesOfDirectoryTreeXOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFilesOfDirectoryTreeXOperationCompleted);
            }
            // The argument array must keep the blocking method's parameter order, because the
            // request elements are matched to that method's parameters by position.
            this.InvokeAsync("GetFilesOfDirectoryTreeX", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strSearchPattern,
                        bGetDateInUTC,
                        strMsg}, this.GetFilesOfDirectoryTreeXOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handles completions of the tree listing that carries the bGetDateInUTC flag; the
        /// overload without the flag has its own handler further down.
        /// </summary>
        private void OnGetFilesOfDirectoryTreeXOperationCompleted(object arg) {
            // If nobody subscribed when the reply arrives, the DataSet and the message are both
            // lost.
            if ((this.GetFilesOfDirectoryTreeXCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results[0] holds the DataSet and Results[1] holds the returned message, the same
                // layout the blocking method unpacks.
                this.GetFilesOfDirectoryTreeXCompleted(this, new GetFilesOfDirectoryTreeXCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.tools-vendor.example/GetFilesOfDirectoryTree", RequestNamespace="http://www.tools-vendor.example/", ResponseNamespace="http://www.tools-vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetFilesOfDirectoryTree(string strRootFolder, string strInternalDirectoryPath, string strSearchPattern, ref string strMsg) {
            // This is a separate remote operation from GetFilesOfDirectoryTreeX, with its own SOAP
            // action and no bGetDateInUTC element. The four values are sent in declaration order,
            // and strMsg's current value goes out as input.
            object[] results = this.Invoke("GetFilesOfDirectoryTree", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strSearchPattern,
                        strMsg});
            // strMsg is the only ref parameter, so its returned value sits at index 1, just after
            // the return value.
            strMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetFilesOfDirectoryTree(string strRootFolder, string strInternalDirectoryPath, string strSearchPattern, string strMsg, System.AsyncCallback callback, object asyncState) {
            // strMsg goes out by value; the server's reply text is retrieved only through
            // EndGetFilesOfDirectoryTree's out parameter.
            return this.BeginInvoke("GetFilesOfDirectoryTree", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strSearchPattern,
                        strMsg}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndGetFilesOfDirectoryTree(System.IAsyncResult asyncResult, out string strMsg) {
            // Any exception from the request, including a SOAP fault, is rethrown here when the
            // call is ended.
            object[] results = this.EndInvoke(asyncResult);
            // Assigned from index 1 of the reply array, the same slot the blocking method reads.
            strMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void GetFilesOfDirectoryTreeAsync(string strRootFolder, string strInternalDirectoryPath, string strSearchPattern, string strMsg) {
            // Forwards with a null userState to the overload that registers the completion
            // callback.
            this.GetFilesOfDirectoryTreeAsync(strRootFolder, strInternalDirectoryPath, strSearchPattern, strMsg, null);
        }
        
        /// <remarks/>
        public void GetFilesOfDirectoryTreeAsync(string strRootFolder, string strInternalDirectoryPath, string strSearchPattern, string strMsg, object userState) {
            if ((this.GetFilesOfDirectoryTreeOperationCompleted == null)) {
                // The delegate is created once and then reused for every later event-based call of
                // this operation.
                this.GetFilesOfDirectoryTreeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFilesOfDirectoryTreeOperationCompleted);
            }
            // Each call to InvokeAsync starts an independent request; userState is passed back
            // unchanged in the completed args so a handler can match a reply to its call.
            this.InvokeAsync("GetFilesOfDirectoryTree", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strSearchPattern,
                        strMsg}, this.GetFilesOfDirectoryTreeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Invoked through the stored callback for each finished GetFilesOfDirectoryTree request.
        /// </summary>
        private void OnGetFilesOfDirectoryTreeOperationCompleted(object arg) {
            if ((this.GetFilesOfDirectoryTreeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the raw results so subscribers receive this operation's own event-args
                // type, not the base class's generic one.
                this.GetFilesOfDirectoryTreeCompleted(this, new GetFilesOfDirectoryTreeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.tools-vendor.example/GetAllFilesOfDirectory", RequestNamespace="http://www.tools-vendor.example/", ResponseNamespace="http://www.tools-vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetAllFilesOfDirectory(string strRootFolder, string strDirectoryName, ref string strFiles) {
            // The request array is [strRootFolder, strDirectoryName, strFiles]. strFiles is ref,
            // so its current value is sent and the server may replace it.
            object[] results = this.Invoke("GetAllFilesOfDirectory", new object[] {
                        strRootFolder,
                        strDirectoryName,
                        strFiles});
            // For example, a reply array {true, "x"} sets strFiles to "x", and the next line
            // returns true.
            strFiles = ((string)(results[1]));
            // Unboxing with (bool) requires the slot to hold a boxed Boolean; if the slot were
            // null, this line would throw a NullReferenceException instead of returning false.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAllFilesOfDirectory(string strRootFolder, string strDirectoryName, string strFiles, System.AsyncCallback callback, object asyncState) {
            // strFiles is sent as input only; the file string returned by the server arrives
            // through EndGetAllFilesOfDirectory's out parameter.
            return this.BeginInvoke("GetAllFilesOfDirectory", new object[] {
                        strRootFolder,
                        strDirectoryName,
                        strFiles}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndGetAllFilesOfDirectory(System.IAsyncResult asyncResult, out string strFiles) {
            // Waits for the reply if it has not yet arrived, and rethrows any failure of the call.
            object[] results = this.EndInvoke(asyncResult);
            // The out parameter is filled from index 1, matching the blocking method's ref
            // handling.
            strFiles = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void GetAllFilesOfDirectoryAsync(string strRootFolder, string strDirectoryName, string strFiles) {
            // Forwards with a null userState; strFiles is passed by value here.
            this.GetAllFilesOfDirectoryAsync(strRootFolder, strDirectoryName, strFiles, null);
        }
        
        /// <remarks/>
        public void GetAllFilesOfDirectoryAsync(string strRootFolder, string strDirectoryName, string strFiles, object userState) {
            if ((this.GetAllFilesOfDirectoryOperationCompleted == null)) {
                // The stored delegate targets OnGetAllFilesOfDirectoryOperationCompleted and is
                // reused across calls.
                this.GetAllFilesOfDirectoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllFilesOfDirectoryOperationCompleted);
            }
            // Returns without waiting for the server; completion is reported only through the
            // GetAllFilesOfDirectoryCompleted event.
            this.InvokeAsync("GetAllFilesOfDirectory", new object[] {
                        strRootFolder,
                        strDirectoryName,
                        strFiles}, this.GetAllFilesOfDirectoryOperationCompleted, userState);
        }
        
        /// <summary>
        /// Translates the generic completion into the typed event for GetAllFilesOfDirectory.
        /// </summary>
        private void OnGetAllFilesOfDirectoryOperationCompleted(object arg) {
            if ((this.GetAllFilesOfDirectoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results carries the bool at index 0 and the returned file string at index 1.
                this.GetAllFilesOfDirectoryCompleted(this, new GetAllFilesOfDirectoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.tools-vendor.example/GetUserFileKey", RequestNamespace="http://www.tools-vendor.example/", ResponseNamespace="http://www.tools-vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetUserFileKey(ref string strFileKey, string strLicenseId) {
            // strFileKey is the first parameter and is ref, so it is sent as the first request
            // element with the caller's current value, followed by strLicenseId.
            object[] results = this.Invoke("GetUserFileKey", new object[] {
                        strFileKey,
                        strLicenseId});
            // Position in the reply depends on being the first ref or out parameter, not on
            // position among all parameters. The request is [strFileKey, strLicenseId], but the
            // reply is [bool, strFileKey], so the key is read from index 1.
            strFileKey = ((string)(results[1]));
            // The bool comes from index 0, which is always reserved for the return value.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUserFileKey(string strFileKey, string strLicenseId, System.AsyncCallback callback, object asyncState) {
            // Both values go out by value; the key returned by the server is available only from
            // EndGetUserFileKey.
            return this.BeginInvoke("GetUserFileKey", new object[] {
                        strFileKey,
                        strLicenseId}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndGetUserFileKey(System.IAsyncResult asyncResult, out string strFileKey) {
            object[] results = this.EndInvoke(asyncResult);
            // Index 1 holds the returned key, the same slot the blocking method reads.
            strFileKey = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserFileKeyAsync(string strFileKey, string strLicenseId) {
            // Forwards with a null userState to the overload that registers the callback.
            this.GetUserFileKeyAsync(strFileKey, strLicenseId, null);
        }
        
        /// <remarks/>
        public void GetUserFileKeyAsync(string strFileKey, string strLicenseId, object userState) {
            if ((this.GetUserFileKeyOperationCompleted == null)) {
                // The delegate is created on first use and kept in the field for later calls.
                this.GetUserFileKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserFileKeyOperationCompleted);
            }
            // The array keeps strFileKey before strLicenseId, matching the blocking method's
            // parameter order that Invoke maps by position.
            this.InvokeAsync("GetUserFileKey", new object[] {
                        strFileKey,
                        strLicenseId}, this.GetUserFileKeyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the synchronization context captured when the call started.
        /// </summary>
        private void OnGetUserFileKeyOperationCompleted(object arg) {
            if ((this.GetUserFileKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Subscribers find the returned key at Results[1] and the success flag at
                // Results[0].
                this.GetUserFileKeyCompleted(this, new GetUserFileKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.tools-vendor.example/GetFoldersList", RequestNamespace="http://www.tools-vendor.example/", ResponseNamespace="http://www.tools-vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetFoldersList(string strRootFolder, string strDirectoryName, ref string strFolders) {
            // Sends the root folder and directory name along with the current strFolders value as
            // the ref input.
            object[] results = this.Invoke("GetFoldersList", new object[] {
                        strRootFolder,
                        strDirectoryName,
                        strFolders});
            // strFolders is the only ref parameter, so it is read from index 1 of the reply.
            strFolders = ((string)(results[1]));
            // Index 0 holds the bool return value.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetFoldersList(string strRootFolder, string strDirectoryName, string strFolders, System.AsyncCallback callback, object asyncState) {
            // strFolders is an input only; read the server's folder string back through
            // EndGetFoldersList.
            return this.BeginInvoke("GetFoldersList", new object[] {
                        strRootFolder,
                        strDirectoryName,
                        strFolders}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndGetFoldersList(System.IAsyncResult asyncResult, out string strFolders) {
            // Rethrows any failure of the call and otherwise returns the reply array.
            object[] results = this.EndInvoke(asyncResult);
            // The out parameter must be set before returning; it takes index 1 of the reply.
            strFolders = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void GetFoldersListAsync(string strRootFolder, string strDirectoryName, string strFolders) {
            // Forwards with a null userState; strFolders is passed by value here.
            this.GetFoldersListAsync(strRootFolder, strDirectoryName, strFolders, null);
        }
        
        /// <remarks/>
        public void GetFoldersListAsync(string strRootFolder, string strDirectoryName, string strFolders, object userState) {
            if ((this.GetFoldersListOperationCompleted == null)) {
                // One delegate per client instance for this operation, created the first time an
                // event-based call is made.
                this.GetFoldersListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFoldersListOperationCompleted);
            }
            // The request starts in the background; its result reaches the caller only through
            // GetFoldersListCompleted.
            this.InvokeAsync("GetFoldersList", new object[] {
                        strRootFolder,
                        strDirectoryName,
                        strFolders}, this.GetFoldersListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Called once per finished event-based GetFoldersList request.
        /// </summary>
        private void OnGetFoldersListOperationCompleted(object arg) {
            if ((this.GetFoldersListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies the success flag, folder string, error, cancellation flag and user state
                // into the typed args.
                this.GetFoldersListCompleted(this, new GetFoldersListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.tools-vendor.example/GetSetupFolderInternalPath", RequestNamespace="http://www.tools-vendor.example/", ResponseNamespace="http://www.tools-vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSetupFolderInternalPath(string strRootFolder, string strSetupProductInternalFolderPath, string strSetupDisplayNameWithoutExt) {
            // Three strings go out in order and nothing is returned by reference, so the reply
            // holds just the string result.
            object[] results = this.Invoke("GetSetupFolderInternalPath", new object[] {
                        strRootFolder,
                        strSetupProductInternalFolderPath,
                        strSetupDisplayNameWithoutExt});
            // A string cast never throws on null; a missing result comes back as null.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetSetupFolderInternalPath(string strRootFolder, string strSetupProductInternalFolderPath, string strSetupDisplayNameWithoutExt, System.AsyncCallback callback, object asyncState) {
            // No ref parameters, so End needs only the handle and returns the path string.
            return this.BeginInvoke("GetSetupFolderInternalPath", new object[] {
                        strRootFolder,
                        strSetupProductInternalFolderPath,
                        strSetupDisplayNameWithoutExt}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetSetupFolderInternalPath(System.IAsyncResult asyncResult) {
            // Blocks until the reply is available, then returns the one-slot array.
            object[] results = this.EndInvoke(asyncResult);
            // Index 0 is the only slot for this operation.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetSetupFolderInternalPathAsync(string strRootFolder, string strSetupProductInternalFolderPath, string strSetupDisplayNameWithoutExt) {
            // Forwards with a null userState.
            this.GetSetupFolderInternalPathAsync(strRootFolder, strSetupProductInternalFolderPath, strSetupDisplayNameWithoutExt, null);
        }
        
        /// <remarks/>
        public void GetSetupFolderInternalPathAsync(string strRootFolder, string strSetupProductInternalFolderPath, string strSetupDisplayNameWithoutExt, object userState) {
            if ((this.GetSetupFolderInternalPathOperationCompleted == null)) {
                // The delegate is stored in the field and reused by every later call.
                this.GetSetupFolderInternalPathOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSetupFolderInternalPathOperationCompleted);
            }
            // Results are delivered through GetSetupFolderInternalPathCompleted; this method
            // returns nothing.
            this.InvokeAsync("GetSetupFolderInternalPath", new object[] {
                        strRootFolder,
                        strSetupProductInternalFolderPath,
                        strSetupDisplayNameWithoutExt}, this.GetSetupFolderInternalPathOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handles completions of GetSetupFolderInternalPath.
        /// </summary>
        private void OnGetSetupFolderInternalPathOperationCompleted(object arg) {
            if ((this.GetSetupFolderInternalPathCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results[0] holds the returned path string.
                this.GetSetupFolderInternalPathCompleted(this, new GetSetupFolderInternalPathCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.tools-vendor.example/GetDaysToLicenseMaintenance", RequestNamespace="http://www.tools-vendor.example/", ResponseNamespace="http://www.tools-vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetDaysToLicenseMaintenance(int iLicenseId, ref string strStatus) {
            // iLicenseId is boxed into the argument array and sent as an integer element;
            // strStatus's current value goes out as the ref input.
            object[] results = this.Invoke("GetDaysToLicenseMaintenance", new object[] {
                        iLicenseId,
                        strStatus});
            // strStatus is read from index 1, after the int return value.
            strStatus = ((string)(results[1]));
            // Unboxing to int works only if the slot holds a boxed Int32; if it held null, this
            // line would throw a NullReferenceException rather than yield 0.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDaysToLicenseMaintenance(int iLicenseId, string strStatus, System.AsyncCallback callback, object asyncState) {
            // strStatus is sent by value; its returned text is read from
            // EndGetDaysToLicenseMaintenance's out parameter.
            return this.BeginInvoke("GetDaysToLicenseMaintenance", new object[] {
                        iLicenseId,
                        strStatus}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndGetDaysToLicenseMaintenance(System.IAsyncResult asyncResult, out string strStatus) {
            object[] results = this.EndInvoke(asyncResult);
            // The returned status string is assigned to the out parameter from index 1.
            strStatus = ((string)(results[1]));
            // The day count comes from index 0.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void GetDaysToLicenseMaintenanceAsync(int iLicenseId, string strStatus) {
            // Forwards with a null userState.
            this.GetDaysToLicenseMaintenanceAsync(iLicenseId, strStatus, null);
        }
        
        /// <remarks/>
        public void GetDaysToLicenseMaintenanceAsync(int iLicenseId, string strStatus, object userState) {
            if ((this.GetDaysToLicenseMaintenanceOperationCompleted == null)) {
                // The delegate is created on first use and reused afterwards.
                this.GetDaysToLicenseMaintenanceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDaysToLicenseMaintenanceOperationCompleted);
            }
            // The argument order, id then status, matches the blocking method's parameters.
            this.InvokeAsync("GetDaysToLicenseMaintenance", new object[] {
                        iLicenseId,
                        strStatus}, this.GetDaysToLicenseMaintenanceOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetDaysToLicenseMaintenanceCompleted with the int count and the status text.
        /// </summary>
        private void OnGetDaysToLicenseMaintenanceOperationCompleted(object arg) {
            if ((this.GetDaysToLicenseMaintenanceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results[0] is the boxed int and Results[1] is the status string.
                this.GetDaysToLicenseMaintenanceCompleted(this, new GetDaysToLicenseMaintenanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.tools-vendor.example/GetUpdatingDatesToModulesOfLicenseId", RequestNamespace="http://www.tools-vendor.example/", ResponseNamespace="http://www.tools-vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime[] GetUpdatingDatesToModulesOfLicenseId(int iLicensesId, string strAcadVersions, string strDirectory, ref string strModules) {
            // Wrapped style names each request element after its parameter, so this call sends an
            // element named iLicensesId, unlike iLicenseId in GetDaysToLicenseMaintenance.
            // Renaming either parameter changes what goes on the wire.
            object[] results = this.Invoke("GetUpdatingDatesToModulesOfLicenseId", new object[] {
                        iLicensesId,
                        strAcadVersions,
                        strDirectory,
                        strModules});
            // strModules, the only ref parameter, is read from index 1.
            strModules = ((string)(results[1]));
            // The array cast succeeds only if the reply slot holds a DateTime[] or is null.
            return ((System.DateTime[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetUpdatingDatesToModulesOfLicenseId(int iLicensesId, string strAcadVersions, string strDirectory, string strModules, System.AsyncCallback callback, object asyncState) {
            // strModules goes out by value; the returned module string comes from
            // EndGetUpdatingDatesToModulesOfLicenseId.
            return this.BeginInvoke("GetUpdatingDatesToModulesOfLicenseId", new object[] {
                        iLicensesId,
                        strAcadVersions,
                        strDirectory,
                        strModules}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.DateTime[] EndGetUpdatingDatesToModulesOfLicenseId(System.IAsyncResult asyncResult, out string strModules) {
            object[] results = this.EndInvoke(asyncResult);
            // Fills the out parameter from index 1, matching the blocking call.
            strModules = ((string)(results[1]));
            // The DateTime array comes from index 0.
            return ((System.DateTime[])(results[0]));
        }
        
        /// <remarks/>
        public void GetUpdatingDatesToModulesOfLicenseIdAsync(int iLicensesId, string strAcadVersions, string strDirectory, string strModules) {
            // Forwards with a null userState.
            this.GetUpdatingDatesToModulesOfLicenseIdAsync(iLicensesId, strAcadVersions, strDirectory, strModules, null);
        }
        
        /// <remarks/>
        public void GetUpdatingDatesToModulesOfLicenseIdAsync(int iLicensesId, string strAcadVersions, string strDirectory, string strModules, object userState) {
            if ((this.GetUpdatingDatesToModulesOfLicenseIdOperationCompleted == null)) {
                // The stored delegate points at the handler that raises
                // GetUpdatingDatesToModulesOfLicenseIdCompleted.
                this.GetUpdatingDatesToModulesOfLicenseIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUpdatingDatesToModulesOfLicenseIdOperationCompleted);
            }
            // The four arguments keep the blocking method's order: id, versions, directory,
            // modules.
            this.InvokeAsync("GetUpdatingDatesToModulesOfLicenseId", new object[] {
                        iLicensesId,
                        strAcadVersions,
                        strDirectory,
                        strModules}, this.GetUpdatingDatesToModulesOfLicenseIdOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs for each finished event-based call of this operation.
        /// </summary>
        private void OnGetUpdatingDatesToModulesOfLicenseIdOperationCompleted(object arg) {
            if ((this.GetUpdatingDatesToModulesOfLicenseIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results[0] holds the date array and Results[1] the module string.
                this.GetUpdatingDatesToModulesOfLicenseIdCompleted(this, new GetUpdatingDatesToModulesOfLicenseIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.tools-vendor.example/AddTextToTextFile", RequestNamespace="http://www.tools-vendor.example/", ResponseNamespace="http://www.tools-vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AddTextToTextFile(string strRootFolder, string strDirectory, string strFileName, string strText) {
            // Four strings go out in order. Nothing is returned by reference, so the reply carries
            // only the string result.
            object[] results = this.Invoke("AddTextToTextFile", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileName,
                        strText});
            // Index 0 holds the string result; a null reply value stays null.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAddTextToTextFile(string strRootFolder, string strDirectory, string strFileName, string strText, System.AsyncCallback callback, object asyncState) {
            // No ref parameters, so End returns the string without any out values.
            return this.BeginInvoke("AddTextToTextFile", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileName,
                        strText}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndAddTextToTextFile(System.IAsyncResult asyncResult) {
            // Rethrows any failure of the request here.
            object[] results = this.EndInvoke(asyncResult);
            // Returns the single string result from index 0.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void AddTextToTextFileAsync(string strRootFolder, string strDirectory, string strFileName, string strText) {
            // Forwards with a null userState.
            this.AddTextToTextFileAsync(strRootFolder, strDirectory, strFileName, strText, null);
        }
        
        /// <remarks/>
        public void AddTextToTextFileAsync(string strRootFolder, string strDirectory, string strFileName, string strText, object userState) {
            if ((this.AddTextToTextFileOperationCompleted == null)) {
                // The delegate is created once and reused.
                this.AddTextToTextFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTextToTextFileOperationCompleted);
            }
            // Completion is reported only through AddTextToTextFileCompleted.
            this.InvokeAsync("AddTextToTextFile", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileName,
                        strText}, this.AddTextToTextFileOperationCompleted, userState);
        }
        
        /// <summary>
        /// Handles completions of AddTextToTextFile.
        /// </summary>
        private void OnAddTextToTextFileOperationCompleted(object arg) {
            if ((this.AddTextToTextFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results[0] is the returned string.
                this.AddTextToTextFileCompleted(this, new AddTextToTextFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.tools-vendor.example/GetLastUpdatingDateToFolder", RequestNamespace="http://www.tools-vendor.example/", ResponseNamespace="http://www.tools-vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetLastUpdatingDateToFolder(string strRootFolder, string strDirectory, ref string strReturn) {
            // strReturn's current value is sent as input alongside the root folder and directory.
            object[] results = this.Invoke("GetLastUpdatingDateToFolder", new object[] {
                        strRootFolder,
                        strDirectory,
                        strReturn});
            // strReturn is the only ref parameter, so it sits at index 1.
            strReturn = ((string)(results[1]));
            // Unboxing to DateTime requires a boxed DateTime at index 0.
            return ((System.DateTime)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetLastUpdatingDateToFolder(string strRootFolder, string strDirectory, string strReturn, System.AsyncCallback callback, object asyncState) {
            // strReturn goes out by value; the server's text comes back through
            // EndGetLastUpdatingDateToFolder.
            return this.BeginInvoke("GetLastUpdatingDateToFolder", new object[] {
                        strRootFolder,
                        strDirectory,
                        strReturn}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.DateTime EndGetLastUpdatingDateToFolder(System.IAsyncResult asyncResult, out string strReturn) {
            object[] results = this.EndInvoke(asyncResult);
            // Fills the out string from index 1.
            strReturn = ((string)(results[1]));
            // Returns the DateTime from index 0.
            return ((System.DateTime)(results[0]));
        }
        
        /// <remarks/>
        public void GetLastUpdatingDateToFolderAsync(string strRootFolder, string strDirectory, string strReturn) {
            // Forwards with a null userState.
            this.GetLastUpdatingDateToFolderAsync(strRootFolder, strDirectory, strReturn, null);
        }
        
        /// <remarks/>
        public void GetLastUpdatingDateToFolderAsync(string strRootFolder, string strDirectory, string strReturn, object userState) {
            if ((this.GetLastUpdatingDateToFolderOperationCompleted == null)) {
                // The delegate is stored and reused across calls.
                this.GetLastUpdatingDateToFolderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastUpdatingDateToFolderOperationCompleted);
            }
            // Arguments keep the blocking method's order.
            this.InvokeAsync("GetLastUpdatingDateToFolder", new object[] {
                        strRootFolder,
                        strDirectory,
                        strReturn}, this.GetLastUpdatingDateToFolderOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetLastUpdatingDateToFolderCompleted with the date and text.
        /// </summary>
        private void OnGetLastUpdatingDateToFolderOperationCompleted(object arg) {
            if ((this.GetLastUpdatingDateToFolderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results[0] is the date and Results[1] is the returned string.
                this.GetLastUpdatingDateToFolderCompleted(this, new GetLastUpdatingDateToFolderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.tools-vendor.example/IsFileServerNewer", RequestNamespace="http://www.tools-vendor.example/", ResponseNamespace="http://www.tools-vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsFileServerNewer(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, ref string strReturn, ref System.DateTime dtUTCFile) {
            // strUTCDateToCampare is a string, so the date is sent as whatever text the caller
            // supplies. strReturn and the value-type dtUTCFile are sent with their current values
            // as ref inputs.
            object[] results = this.Invoke("IsFileServerNewer", new object[] {
                        strRootFolder,
                        strDirectory,
                        strServerFileName,
                        strUTCDateToCampare,
                        strReturn,
                        dtUTCFile});
            // With two ref parameters, the reply is [bool, strReturn, dtUTCFile]. strReturn, the
            // first ref, is read from index 1.
            strReturn = ((string)(results[1]));
            // dtUTCFile, the second ref, is read from index 2; unboxing requires a boxed DateTime
            // there.
            dtUTCFile = ((System.DateTime)(results[2]));
            // Index 0 holds the comparison result.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginIsFileServerNewer(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, string strReturn, System.DateTime dtUTCFile, System.AsyncCallback callback, object asyncState) {
            // Both ref values become plain inputs here; their returned values come only from
            // EndIsFileServerNewer's two out parameters.
            return this.BeginInvoke("IsFileServerNewer", new object[] {
                        strRootFolder,
                        strDirectory,
                        strServerFileName,
                        strUTCDateToCampare,
                        strReturn,
                        dtUTCFile}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndIsFileServerNewer(System.IAsyncResult asyncResult, out string strReturn, out System.DateTime dtUTCFile) {
            object[] results = this.EndInvoke(asyncResult);
            // The two out parameters are filled in the same index order as the blocking method: 1,
            // then 2.
            strReturn = ((string)(results[1]));
            dtUTCFile = ((System.DateTime)(results[2]));
            // The bool result comes from index 0.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void IsFileServerNewerAsync(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, string strReturn, System.DateTime dtUTCFile) {
            // Forwards with a null userState.
            this.IsFileServerNewerAsync(strRootFolder, strDirectory, strServerFileName, strUTCDateToCampare, strReturn, dtUTCFile, null);
        }
        
        /// <remarks/>
        public void IsFileServerNewerAsync(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, string strReturn, System.DateTime dtUTCFile, object userState) {
            if ((this.IsFileServerNewerOperationCompleted == null)) {
                // The delegate is created on the first event-based call and reused.
                this.IsFileServerNewerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsFileServerNewerOperationCompleted);
            }
            // The six arguments must stay in the blocking method's order, because position decides
            // which request element each value fills.
            this.InvokeAsync("IsFileServerNewer", new object[] {
                        strRootFolder,
                        strDirectory,
                        strServerFileName,
                        strUTCDateToCampare,
                        strReturn,
                        dtUTCFile}, this.IsFileServerNewerOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs once per finished event-based IsFileServerNewer call.
        /// </summary>
        private void OnIsFileServerNewerOperationCompleted(object arg) {
            if ((this.IsFileServerNewerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results[0] is the bool, Results[1] the returned string and Results[2] the file's
                // DateTime.
                this.IsFileServerNewerCompleted(this, new IsFileServerNewerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
