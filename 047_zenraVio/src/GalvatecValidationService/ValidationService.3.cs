/*
 * Client-side calls to a SOAP web service. Each operation is offered in up to three forms: a
 * blocking call through Invoke, a Begin/End pair built on IAsyncResult, and event-based Async
 * overloads whose replies arrive through a Completed event for that operation. Every form packs
 * its arguments, if any, into an object array in declared parameter order. It reads the reply
 * array with the return value at index 0 and any ref or out value at index 1. Each Async method
 * lazily creates a SendOrPostCallback, stores it in a field for that operation and reuses it. The
 * base class calls that callback when the request ends, and the matching On...Completed handler
 * wraps the raw results in a typed event args object before raising the event.
 */
namespace zenraVio.GalvatecValidationService {
    public partial class ValidationService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// This is the background form of GetGalvatecWebFileDSFromGalvatecWebFolderDS. strReturnMsg
        /// is sent by value, and the reply comes only through
        /// GetGalvatecWebFileDSFromGalvatecWebFolderDSCompleted.
        /// </summary>
        public void GetGalvatecWebFileDSFromGalvatecWebFolderDSAsync(System.Data.DataSet dsGalvatecWebFolder, string strReturnMsg, object userState) {
            // The callback delegate is built only on the first background call of this operation
            // and then kept in the field. Later calls reuse that same delegate instead of
            // allocating a new one each time.
            if ((this.GetGalvatecWebFileDSFromGalvatecWebFolderDSOperationCompleted == null)) {
                this.GetGalvatecWebFileDSFromGalvatecWebFolderDSOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGalvatecWebFileDSFromGalvatecWebFolderDSOperationCompleted);
            }
            // The dataset and message go in the same order as the server operation's parameters.
            // userState travels with the request unchanged and comes back in the completed event
            // args, so a caller can tell overlapping calls apart. It is also the key that
            // CancelAsync uses to find this call.
            this.InvokeAsync("GetGalvatecWebFileDSFromGalvatecWebFolderDS", new object[] {
                        dsGalvatecWebFolder,
                        strReturnMsg}, this.GetGalvatecWebFileDSFromGalvatecWebFolderDSOperationCompleted, userState);
        }

        /// <summary>
        /// Runs through the stored callback once the request has finished, failed or been
        /// cancelled. If nobody has subscribed to the Completed event, the reply is dropped, so
        /// handlers must be attached before the call can end.
        /// </summary>
        private void OnGetGalvatecWebFileDSFromGalvatecWebFolderDSOperationCompleted(object arg) {
            if ((this.GetGalvatecWebFileDSFromGalvatecWebFolderDSCompleted != null)) {
                // The cast holds because InvokeAsync hands this callback an
                // InvokeCompletedEventArgs. Any other argument type would throw
                // InvalidCastException here.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are passed on unchanged, so a handler
                // should check Error and Cancelled before it relies on the results.
                this.GetGalvatecWebFileDSFromGalvatecWebFolderDSCompleted(this, new GetGalvatecWebFileDSFromGalvatecWebFolderDSCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// The attribute ties this method to its SOAP action and to the request and response
        /// namespaces. With literal use and wrapped style, the arguments are sent as child elements
        /// of one element named after the method, so renaming or reordering parameters changes the
        /// message the service receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetGalvatecCustomerFileRefs", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetGalvatecCustomerFileRefs(string strProductName, string strCustomerOrAccountName, ref string strReturnMsg) {
            // Invoke blocks until the response arrives, and it raises a fault or transport error
            // as an exception. The array order is the wire order. The current strReturnMsg is sent
            // as input because the parameter is ref.
            object[] results = this.Invoke("GetGalvatecCustomerFileRefs", new object[] {
                        strProductName,
                        strCustomerOrAccountName,
                        strReturnMsg});
            // The reply array holds the return value first, then each ref or out parameter in
            // declared order, so the single message sits at index 1. For example, a reply of
            // {dataSet, "done"} sets strReturnMsg to "done" and returns dataSet.
            strReturnMsg = ((string)(results[1]));
            // Casting a null element to DataSet yields null, so callers must test the result for
            // null rather than expect an exception.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetGalvatecCustomerFileRefs(string strProductName, string strCustomerOrAccountName, string strReturnMsg, System.AsyncCallback callback, object asyncState) {
            // BeginInvoke returns immediately. The result and any fault only surface when
            // EndGetGalvatecCustomerFileRefs is called with this IAsyncResult. strReturnMsg goes
            // out by value here, and the server's reply comes back through the out parameter of
            // the End method.
            return this.BeginInvoke("GetGalvatecCustomerFileRefs", new object[] {
                        strProductName,
                        strCustomerOrAccountName,
                        strReturnMsg}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndGetGalvatecCustomerFileRefs(System.IAsyncResult asyncResult, out string strReturnMsg) {
            // EndInvoke waits for the call started by BeginGetGalvatecCustomerFileRefs if it has
            // not yet finished. It rethrows any fault or transport error from that call here
            // rather than in the callback.
            object[] results = this.EndInvoke(asyncResult);
            // The out message is read from the same position as in the blocking form: index 1,
            // after the DataSet at index 0.
            strReturnMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void GetGalvatecCustomerFileRefsAsync(string strProductName, string strCustomerOrAccountName, string strReturnMsg) {
            // Passes a null user state. Calls made through this overload cannot be told apart from
            // one another in the completed event.
            this.GetGalvatecCustomerFileRefsAsync(strProductName, strCustomerOrAccountName, strReturnMsg, null);
        }
        
        /// <remarks/>
        public void GetGalvatecCustomerFileRefsAsync(string strProductName, string strCustomerOrAccountName, string strReturnMsg, object userState) {
            // The delegate for this operation is created once and then reused, as in the other
            // Async methods.
            if ((this.GetGalvatecCustomerFileRefsOperationCompleted == null)) {
                this.GetGalvatecCustomerFileRefsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGalvatecCustomerFileRefsOperationCompleted);
            }
            // As in the synchronous call, the argument order must follow the parameter order of
            // GetGalvatecCustomerFileRefs, with strReturnMsg last. The updated message is not
            // returned here; it arrives only through the completed event.
            this.InvokeAsync("GetGalvatecCustomerFileRefs", new object[] {
                        strProductName,
                        strCustomerOrAccountName,
                        strReturnMsg}, this.GetGalvatecCustomerFileRefsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when the background call ends and passes on the raw result array, in which index 0
        /// holds the DataSet and index 1 the message.
        /// </summary>
        private void OnGetGalvatecCustomerFileRefsOperationCompleted(object arg) {
            if ((this.GetGalvatecCustomerFileRefsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGalvatecCustomerFileRefsCompleted(this, new GetGalvatecCustomerFileRefsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetGalvatecCustomerFileRefsX", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetGalvatecCustomerFileRefsX(string strProductName, string strDowLocName, string strCustomerOrAccountName, ref string strReturnMsg) {
            // Four values go out in signature order: strProductName, strDowLocName,
            // strCustomerOrAccountName, then the ref message last. The server maps them by element
            // and position, so this array must follow the method signature.
            object[] results = this.Invoke("GetGalvatecCustomerFileRefsX", new object[] {
                        strProductName,
                        strDowLocName,
                        strCustomerOrAccountName,
                        strReturnMsg});
            // The layout matches GetGalvatecCustomerFileRefs: index 0 is the DataSet and index 1
            // is the updated return message.
            strReturnMsg = ((string)(results[1]));
            // strReturnMsg is assigned before this cast, so even if the cast throws, the caller's
            // ref variable has already been updated.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetGalvatecCustomerFileRefsX(string strProductName, string strDowLocName, string strCustomerOrAccountName, string strReturnMsg, System.AsyncCallback callback, object asyncState) {
            // strReturnMsg is sent by value here. The value updated by the server is read back
            // only by EndGetGalvatecCustomerFileRefsX.
            return this.BeginInvoke("GetGalvatecCustomerFileRefsX", new object[] {
                        strProductName,
                        strDowLocName,
                        strCustomerOrAccountName,
                        strReturnMsg}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndGetGalvatecCustomerFileRefsX(System.IAsyncResult asyncResult, out string strReturnMsg) {
            // EndInvoke must receive the IAsyncResult returned by
            // BeginGetGalvatecCustomerFileRefsX, not one from another operation.
            object[] results = this.EndInvoke(asyncResult);
            // An out parameter must be assigned before the method returns. It is taken from index
            // 1, and a null there becomes a null message.
            strReturnMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void GetGalvatecCustomerFileRefsXAsync(string strProductName, string strDowLocName, string strCustomerOrAccountName, string strReturnMsg) {
            // Delegates to the five-argument overload with a null userState.
            this.GetGalvatecCustomerFileRefsXAsync(strProductName, strDowLocName, strCustomerOrAccountName, strReturnMsg, null);
        }
        
        /// <remarks/>
        public void GetGalvatecCustomerFileRefsXAsync(string strProductName, string strDowLocName, string strCustomerOrAccountName, string strReturnMsg, object userState) {
            // Each operation caches its delegate in its own field, so callbacks for this operation
            // never reach another operation's handler.
            if ((this.GetGalvatecCustomerFileRefsXOperationCompleted == null)) {
                this.GetGalvatecCustomerFileRefsXOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGalvatecCustomerFileRefsXOperationCompleted);
            }
            // The four values must follow the same order as the synchronous
            // GetGalvatecCustomerFileRefsX.
            this.InvokeAsync("GetGalvatecCustomerFileRefsX", new object[] {
                        strProductName,
                        strDowLocName,
                        strCustomerOrAccountName,
                        strReturnMsg}, this.GetGalvatecCustomerFileRefsXOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetGalvatecCustomerFileRefsXCompleted only if it has subscribers. The args hold
        /// the result array with the DataSet first and then the message.
        /// </summary>
        private void OnGetGalvatecCustomerFileRefsXOperationCompleted(object arg) {
            if ((this.GetGalvatecCustomerFileRefsXCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGalvatecCustomerFileRefsXCompleted(this, new GetGalvatecCustomerFileRefsXCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetGalvatecCustomerFileRefsByLicId", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetGalvatecCustomerFileRefsByLicId(string strProductName, int iLicenseId, ref string strReturnMsg) {
            // The array order must stay product name, license id, then message. Passing the id as
            // anything other than an int would change the boxed type sent to the serializer.
            object[] results = this.Invoke("GetGalvatecCustomerFileRefsByLicId", new object[] {
                        strProductName,
                        iLicenseId,
                        strReturnMsg});
            // Index 1 carries the updated message, as in the other operations that return a
            // DataSet.
            strReturnMsg = ((string)(results[1]));
            // A null DataSet at index 0 is returned as null.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetGalvatecCustomerFileRefsByLicId(string strProductName, int iLicenseId, string strReturnMsg, System.AsyncCallback callback, object asyncState) {
            // Returns at once. The callback, if one is given, runs when the call ends, and
            // asyncState comes back as the AsyncState of the returned IAsyncResult.
            return this.BeginInvoke("GetGalvatecCustomerFileRefsByLicId", new object[] {
                        strProductName,
                        iLicenseId,
                        strReturnMsg}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndGetGalvatecCustomerFileRefsByLicId(System.IAsyncResult asyncResult, out string strReturnMsg) {
            // Blocks until the call begun by BeginGetGalvatecCustomerFileRefsByLicId finishes, and
            // rethrows any error it raised.
            object[] results = this.EndInvoke(asyncResult);
            strReturnMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void GetGalvatecCustomerFileRefsByLicIdAsync(string strProductName, int iLicenseId, string strReturnMsg) {
            // Forwards to the overload that takes a userState, passing null.
            this.GetGalvatecCustomerFileRefsByLicIdAsync(strProductName, iLicenseId, strReturnMsg, null);
        }
        
        /// <remarks/>
        public void GetGalvatecCustomerFileRefsByLicIdAsync(string strProductName, int iLicenseId, string strReturnMsg, object userState) {
            // The delegate is created on first use and stored for reuse by later license-id
            // lookups.
            if ((this.GetGalvatecCustomerFileRefsByLicIdOperationCompleted == null)) {
                this.GetGalvatecCustomerFileRefsByLicIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGalvatecCustomerFileRefsByLicIdOperationCompleted);
            }
            // The license id is boxed here just as in the synchronous call. The reply reaches only
            // subscribers of GetGalvatecCustomerFileRefsByLicIdCompleted.
            this.InvokeAsync("GetGalvatecCustomerFileRefsByLicId", new object[] {
                        strProductName,
                        iLicenseId,
                        strReturnMsg}, this.GetGalvatecCustomerFileRefsByLicIdOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the result array for the license-id lookup and raises its Completed event. Nothing
        /// happens when there are no subscribers.
        /// </summary>
        private void OnGetGalvatecCustomerFileRefsByLicIdOperationCompleted(object arg) {
            if ((this.GetGalvatecCustomerFileRefsByLicIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGalvatecCustomerFileRefsByLicIdCompleted(this, new GetGalvatecCustomerFileRefsByLicIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetPCodeFromText", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetPCodeFromText(string strText) {
            // One input and no ref or out parameter, so only index 0 of the reply is used, and it
            // holds the returned string.
            object[] results = this.Invoke("GetPCodeFromText", new object[] {
                        strText});
            // A null string at index 0 passes through the cast unchanged.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetPCodeFromText(string strText, System.AsyncCallback callback, object asyncState) {
            // The single text argument is wrapped in a one-element array. The returned
            // IAsyncResult must later be passed to EndGetPCodeFromText to get the result.
            return this.BeginInvoke("GetPCodeFromText", new object[] {
                        strText}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetPCodeFromText(System.IAsyncResult asyncResult) {
            // Waits for the call begun by BeginGetPCodeFromText to finish and rethrows any error
            // raised by it.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetPCodeFromTextAsync(string strText) {
            // Forwards with a null userState.
            this.GetPCodeFromTextAsync(strText, null);
        }
        
        /// <remarks/>
        public void GetPCodeFromTextAsync(string strText, object userState) {
            // Creates the completion delegate once and reuses it for every later text call.
            if ((this.GetPCodeFromTextOperationCompleted == null)) {
                this.GetPCodeFromTextOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPCodeFromTextOperationCompleted);
            }
            // userState is passed through untouched to GetPCodeFromTextCompleted.
            this.InvokeAsync("GetPCodeFromText", new object[] {
                        strText}, this.GetPCodeFromTextOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards completion of the text call to GetPCodeFromTextCompleted when that event has
        /// handlers.
        /// </summary>
        private void OnGetPCodeFromTextOperationCompleted(object arg) {
            if ((this.GetPCodeFromTextCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPCodeFromTextCompleted(this, new GetPCodeFromTextCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/TestConnection", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool TestConnection() {
            // An empty array, not null, is passed because the operation takes no parameters. The
            // reply still comes back as an array.
            object[] results = this.Invoke("TestConnection", new object[0]);
            // Unboxing to bool needs index 0 to hold a boxed bool; a null element there throws
            // NullReferenceException. A failed request surfaces as an exception from Invoke, not
            // as a false result.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTestConnection(System.AsyncCallback callback, object asyncState) {
            // Only the callback and state are supplied, alongside an empty argument array.
            return this.BeginInvoke("TestConnection", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndTestConnection(System.IAsyncResult asyncResult) {
            // Any error from the connection test is rethrown here by EndInvoke.
            object[] results = this.EndInvoke(asyncResult);
            // The same unboxing rule as in the blocking form applies to the value from EndInvoke.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void TestConnectionAsync() {
            // Forwards with a null userState.
            this.TestConnectionAsync(null);
        }
        
        /// <remarks/>
        public void TestConnectionAsync(object userState) {
            // Lazily creates and caches the completion delegate for TestConnection.
            if ((this.TestConnectionOperationCompleted == null)) {
                this.TestConnectionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTestConnectionOperationCompleted);
            }
            // An empty argument array is sent, and userState comes back in
            // TestConnectionCompleted.
            this.InvokeAsync("TestConnection", new object[0], this.TestConnectionOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises TestConnectionCompleted with the raw results and error state. The boolean is at
        /// index 0 of the results.
        /// </summary>
        private void OnTestConnectionOperationCompleted(object arg) {
            if ((this.TestConnectionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TestConnectionCompleted(this, new TestConnectionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetGalvatecValidationServicePhysicalPath", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetGalvatecValidationServicePhysicalPath() {
            // No arguments are sent. The path string is whatever the service puts at index 0 of
            // the reply.
            object[] results = this.Invoke("GetGalvatecValidationServicePhysicalPath", new object[0]);
            // A null element yields a null path rather than an exception.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetGalvatecValidationServicePhysicalPath(System.AsyncCallback callback, object asyncState) {
            // Starts the path request without blocking.
            // EndGetGalvatecValidationServicePhysicalPath must be called with the returned
            // IAsyncResult to get the string.
            return this.BeginInvoke("GetGalvatecValidationServicePhysicalPath", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetGalvatecValidationServicePhysicalPath(System.IAsyncResult asyncResult) {
            // Blocks until the path request finishes, and rethrows any error it raised.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetGalvatecValidationServicePhysicalPathAsync() {
            // Forwards with a null userState.
            this.GetGalvatecValidationServicePhysicalPathAsync(null);
        }
        
        /// <remarks/>
        public void GetGalvatecValidationServicePhysicalPathAsync(object userState) {
            // The delegate is created once on first use and stored for reuse.
            if ((this.GetGalvatecValidationServicePhysicalPathOperationCompleted == null)) {
                this.GetGalvatecValidationServicePhysicalPathOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGalvatecValidationServicePhysicalPathOperationCompleted);
            }
            // Sends an empty argument array and tags the call with userState.
            this.InvokeAsync("GetGalvatecValidationServicePhysicalPath", new object[0], this.GetGalvatecValidationServicePhysicalPathOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetGalvatecValidationServicePhysicalPathCompleted only if it has subscribers.
        /// </summary>
        private void OnGetGalvatecValidationServicePhysicalPathOperationCompleted(object arg) {
            if ((this.GetGalvatecValidationServicePhysicalPathCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGalvatecValidationServicePhysicalPathCompleted(this, new GetGalvatecValidationServicePhysicalPathCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/getModulesForLicense", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getModulesForLicense(string strMdb, int iLicenseId, string strPassword) {
            // The three inputs go in signature order: strMdb, the boxed iLicenseId, then
            // strPassword. None of them is ref, so nothing is copied back to the caller.
            object[] results = this.Invoke("getModulesForLicense", new object[] {
                        strMdb,
                        iLicenseId,
                        strPassword});
            // Only index 0 is read, because the operation has no ref or out parameter.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetModulesForLicense(string strMdb, int iLicenseId, string strPassword, System.AsyncCallback callback, object asyncState) {
            // Sends the same three values in the same order as the blocking form. The result is
            // read later by EndgetModulesForLicense.
            return this.BeginInvoke("getModulesForLicense", new object[] {
                        strMdb,
                        iLicenseId,
                        strPassword}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndgetModulesForLicense(System.IAsyncResult asyncResult) {
            // Blocks until the matching Begin call completes, and rethrows any error it raised.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getModulesForLicenseAsync(string strMdb, int iLicenseId, string strPassword) {
            // Forwards with a null userState.
            this.getModulesForLicenseAsync(strMdb, iLicenseId, strPassword, null);
        }
        
        /// <remarks/>
        public void getModulesForLicenseAsync(string strMdb, int iLicenseId, string strPassword, object userState) {
            // The delegate is created on first use and reused for every later call of this
            // operation.
            if ((this.getModulesForLicenseOperationCompleted == null)) {
                this.getModulesForLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetModulesForLicenseOperationCompleted);
            }
            // The password travels in the argument array exactly as in the blocking call.
            this.InvokeAsync("getModulesForLicense", new object[] {
                        strMdb,
                        iLicenseId,
                        strPassword}, this.getModulesForLicenseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises getModulesForLicenseCompleted with the result array, in which only index 0
        /// carries the returned string.
        /// </summary>
        private void OngetModulesForLicenseOperationCompleted(object arg) {
            if ((this.getModulesForLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getModulesForLicenseCompleted(this, new getModulesForLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/getModuleNamesAndNameForLicense", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getModuleNamesAndNameForLicense(string strMdb, int iLicenseId, string strPassword, ref string strModulesName) {
            // strModulesName is both sent with its current value and replaced from the reply,
            // because it is ref. It goes last in the array to match its position in the signature.
            object[] results = this.Invoke("getModuleNamesAndNameForLicense", new object[] {
                        strMdb,
                        iLicenseId,
                        strPassword,
                        strModulesName});
            // For example, a reply array {"A", "B"} sets strModulesName to "B" and returns "A".
            // The two strings come from separate positions and must not be swapped.
            strModulesName = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetModuleNamesAndNameForLicense(string strMdb, int iLicenseId, string strPassword, string strModulesName, System.AsyncCallback callback, object asyncState) {
            // This call does not update the caller's strModulesName variable. The server's value
            // appears only as the out parameter of EndgetModuleNamesAndNameForLicense.
            return this.BeginInvoke("getModuleNamesAndNameForLicense", new object[] {
                        strMdb,
                        iLicenseId,
                        strPassword,
                        strModulesName}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndgetModuleNamesAndNameForLicense(System.IAsyncResult asyncResult, out string strModulesName) {
            // Blocks until the call completes. Any error is rethrown here, before the out
            // parameter is assigned.
            object[] results = this.EndInvoke(asyncResult);
            // results[1] becomes the out modules name and results[0] the returned string, the same
            // layout as in the blocking form.
            strModulesName = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getModuleNamesAndNameForLicenseAsync(string strMdb, int iLicenseId, string strPassword, string strModulesName) {
            // Forwards with a null userState.
            this.getModuleNamesAndNameForLicenseAsync(strMdb, iLicenseId, strPassword, strModulesName, null);
        }
        
        /// <remarks/>
        public void getModuleNamesAndNameForLicenseAsync(string strMdb, int iLicenseId, string strPassword, string strModulesName, object userState) {
            // The completion delegate is created once and kept for later calls.
            if ((this.getModuleNamesAndNameForLicenseOperationCompleted == null)) {
                this.getModuleNamesAndNameForLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetModuleNamesAndNameForLicenseOperationCompleted);
            }
            // strModulesName is sent by value here, and the updated value reaches only the
            // completed event.
            this.InvokeAsync("getModuleNamesAndNameForLicense", new object[] {
                        strMdb,
                        iLicenseId,
                        strPassword,
                        strModulesName}, this.getModuleNamesAndNameForLicenseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises getModuleNamesAndNameForLicenseCompleted with both reply strings in the result
        /// array.
        /// </summary>
        private void OngetModuleNamesAndNameForLicenseOperationCompleted(object arg) {
            if ((this.getModuleNamesAndNameForLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getModuleNamesAndNameForLicenseCompleted(this, new getModuleNamesAndNameForLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/getModulesIdAndNameForLicense", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string getModulesIdAndNameForLicense(string strMdb, int iLicenseId, string strPassword, ref string strModulesName) {
            // The signature matches getModuleNamesAndNameForLicense. The operation name string
            // passed to Invoke, not the C# method name, selects which server operation runs, so it
            // must match the one named in the attribute.
            object[] results = this.Invoke("getModulesIdAndNameForLicense", new object[] {
                        strMdb,
                        iLicenseId,
                        strPassword,
                        strModulesName});
            // The ref modules name comes from index 1 and is assigned before the returned string
            // is cast.
            strModulesName = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetModulesIdAndNameForLicense(string strMdb, int iLicenseId, string strPassword, string strModulesName, System.AsyncCallback callback, object asyncState) {
            // Sends the current strModulesName by value. Its updated value is only available from
            // the matching End method.
            return this.BeginInvoke("getModulesIdAndNameForLicense", new object[] {
                        strMdb,
                        iLicenseId,
                        strPassword,
                        strModulesName}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndgetModulesIdAndNameForLicense(System.IAsyncResult asyncResult, out string strModulesName) {
            // Blocks until done and rethrows any error raised by the call.
            object[] results = this.EndInvoke(asyncResult);
            // Index 1 supplies the out modules name, and index 0 the return value.
            strModulesName = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void getModulesIdAndNameForLicenseAsync(string strMdb, int iLicenseId, string strPassword, string strModulesName) {
            // Forwards with a null userState.
            this.getModulesIdAndNameForLicenseAsync(strMdb, iLicenseId, strPassword, strModulesName, null);
        }
        
        /// <remarks/>
        public void getModulesIdAndNameForLicenseAsync(string strMdb, int iLicenseId, string strPassword, string strModulesName, object userState) {
            // The delegate is created on first use and reused afterwards.
            if ((this.getModulesIdAndNameForLicenseOperationCompleted == null)) {
                this.getModulesIdAndNameForLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetModulesIdAndNameForLicenseOperationCompleted);
            }
            // The four values keep the blocking call's order, with strModulesName last.
            this.InvokeAsync("getModulesIdAndNameForLicense", new object[] {
                        strMdb,
                        iLicenseId,
                        strPassword,
                        strModulesName}, this.getModulesIdAndNameForLicenseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises getModulesIdAndNameForLicenseCompleted only if it has subscribers.
        /// </summary>
        private void OngetModulesIdAndNameForLicenseOperationCompleted(object arg) {
            if ((this.getModulesIdAndNameForLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getModulesIdAndNameForLicenseCompleted(this, new getModulesIdAndNameForLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/NewGetModulesIdAndNameForProductAndLicenseTemp", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string NewGetModulesIdAndNameForProductAndLicenseTemp(string strMdb, int iLicenseId, ref string strModulesName) {
            // This operation takes no password. It sends strMdb, iLicenseId, then the ref
            // strModulesName, in that order.
            object[] results = this.Invoke("NewGetModulesIdAndNameForProductAndLicenseTemp", new object[] {
                        strMdb,
                        iLicenseId,
                        strModulesName});
            // The modules name at index 1 replaces the caller's value, and the string at index 0
            // is returned.
            strModulesName = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginNewGetModulesIdAndNameForProductAndLicenseTemp(string strMdb, int iLicenseId, string strModulesName, System.AsyncCallback callback, object asyncState) {
            // Starts the call with the three inputs. The modules name is read back only through
            // the End method's out parameter.
            return this.BeginInvoke("NewGetModulesIdAndNameForProductAndLicenseTemp", new object[] {
                        strMdb,
                        iLicenseId,
                        strModulesName}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndNewGetModulesIdAndNameForProductAndLicenseTemp(System.IAsyncResult asyncResult, out string strModulesName) {
            // Blocks until done and rethrows any error raised by the call.
            object[] results = this.EndInvoke(asyncResult);
            strModulesName = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void NewGetModulesIdAndNameForProductAndLicenseTempAsync(string strMdb, int iLicenseId, string strModulesName) {
            // Forwards with a null userState.
            this.NewGetModulesIdAndNameForProductAndLicenseTempAsync(strMdb, iLicenseId, strModulesName, null);
        }
        
        /// <remarks/>
        public void NewGetModulesIdAndNameForProductAndLicenseTempAsync(string strMdb, int iLicenseId, string strModulesName, object userState) {
            // The delegate is created once and cached in the field for this operation.
            if ((this.NewGetModulesIdAndNameForProductAndLicenseTempOperationCompleted == null)) {
                this.NewGetModulesIdAndNameForProductAndLicenseTempOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNewGetModulesIdAndNameForProductAndLicenseTempOperationCompleted);
            }
            // The argument order matches the blocking form: strMdb, iLicenseId, strModulesName.
            this.InvokeAsync("NewGetModulesIdAndNameForProductAndLicenseTemp", new object[] {
                        strMdb,
                        iLicenseId,
                        strModulesName}, this.NewGetModulesIdAndNameForProductAndLicenseTempOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises NewGetModulesIdAndNameForProductAndLicenseTempCompleted when it has handlers.
        /// </summary>
        private void OnNewGetModulesIdAndNameForProductAndLicenseTempOperationCompleted(object arg) {
            if ((this.NewGetModulesIdAndNameForProductAndLicenseTempCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.NewGetModulesIdAndNameForProductAndLicenseTempCompleted(this, new NewGetModulesIdAndNameForProductAndLicenseTempCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/NewGetModulesIdAndNameForProductAndLicense", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string NewGetModulesIdAndNameForProductAndLicense(string strMdb, int iProductId, int iLicenseId, string strPassword, ref string strModulesName) {
            // Two int values are sent, iProductId before iLicenseId. Swapping them still compiles,
            // but each value then reaches the wrong server parameter.
            object[] results = this.Invoke("NewGetModulesIdAndNameForProductAndLicense", new object[] {
                        strMdb,
                        iProductId,
                        iLicenseId,
                        strPassword,
                        strModulesName});
            // With a single ref parameter, the modules name is at index 1 even though five values
            // were sent.
            strModulesName = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginNewGetModulesIdAndNameForProductAndLicense(string strMdb, int iProductId, int iLicenseId, string strPassword, string strModulesName, System.AsyncCallback callback, object asyncState) {
            // Sends the five values in the same order as the blocking call. The IAsyncResult must
            // be passed to EndNewGetModulesIdAndNameForProductAndLicense.
            return this.BeginInvoke("NewGetModulesIdAndNameForProductAndLicense", new object[] {
                        strMdb,
                        iProductId,
                        iLicenseId,
                        strPassword,
                        strModulesName}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndNewGetModulesIdAndNameForProductAndLicense(System.IAsyncResult asyncResult, out string strModulesName) {
            // Blocks until done and rethrows any error raised by the call.
            object[] results = this.EndInvoke(asyncResult);
            strModulesName = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void NewGetModulesIdAndNameForProductAndLicenseAsync(string strMdb, int iProductId, int iLicenseId, string strPassword, string strModulesName) {
            // Forwards with a null userState.
            this.NewGetModulesIdAndNameForProductAndLicenseAsync(strMdb, iProductId, iLicenseId, strPassword, strModulesName, null);
        }
        
        /// <remarks/>
        public void NewGetModulesIdAndNameForProductAndLicenseAsync(string strMdb, int iProductId, int iLicenseId, string strPassword, string strModulesName, object userState) {
            // The completion delegate is created once and reused.
            if ((this.NewGetModulesIdAndNameForProductAndLicenseOperationCompleted == null)) {
                this.NewGetModulesIdAndNameForProductAndLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNewGetModulesIdAndNameForProductAndLicenseOperationCompleted);
            }
            // The product id and license id keep the same order as in the blocking call.
            this.InvokeAsync("NewGetModulesIdAndNameForProductAndLicense", new object[] {
                        strMdb,
                        iProductId,
                        iLicenseId,
                        strPassword,
                        strModulesName}, this.NewGetModulesIdAndNameForProductAndLicenseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises NewGetModulesIdAndNameForProductAndLicenseCompleted with both reply strings, when
        /// it has subscribers.
        /// </summary>
        private void OnNewGetModulesIdAndNameForProductAndLicenseOperationCompleted(object arg) {
            if ((this.NewGetModulesIdAndNameForProductAndLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.NewGetModulesIdAndNameForProductAndLicenseCompleted(this, new NewGetModulesIdAndNameForProductAndLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/NewGetModulesIdAndNameForLicense", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string NewGetModulesIdAndNameForLicense(string strMdb, int iLicenseId, string strPassword, ref string strModulesName) {
            // The inputs are the same as for getModulesIdAndNameForLicense, but the operation name
            // string routes the request to a different server operation.
            object[] results = this.Invoke("NewGetModulesIdAndNameForLicense", new object[] {
                        strMdb,
                        iLicenseId,
                        strPassword,
                        strModulesName});
            // Index 1 supplies the new modules name, and index 0 the returned string.
            strModulesName = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginNewGetModulesIdAndNameForLicense(string strMdb, int iLicenseId, string strPassword, string strModulesName, System.AsyncCallback callback, object asyncState) {
            // strModulesName is sent by value. The server's value comes back through
            // EndNewGetModulesIdAndNameForLicense.
            return this.BeginInvoke("NewGetModulesIdAndNameForLicense", new object[] {
                        strMdb,
                        iLicenseId,
                        strPassword,
                        strModulesName}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndNewGetModulesIdAndNameForLicense(System.IAsyncResult asyncResult, out string strModulesName) {
            // Blocks until done and rethrows any error raised by the call.
            object[] results = this.EndInvoke(asyncResult);
            strModulesName = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void NewGetModulesIdAndNameForLicenseAsync(string strMdb, int iLicenseId, string strPassword, string strModulesName) {
            // Forwards with a null userState.
            this.NewGetModulesIdAndNameForLicenseAsync(strMdb, iLicenseId, strPassword, strModulesName, null);
        }
        
        /// <remarks/>
        public void NewGetModulesIdAndNameForLicenseAsync(string strMdb, int iLicenseId, string strPassword, string strModulesName, object userState) {
            // The delegate is created on first use and kept for later calls.
            if ((this.NewGetModulesIdAndNameForLicenseOperationCompleted == null)) {
                this.NewGetModulesIdAndNameForLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnNewGetModulesIdAndNameForLicenseOperationCompleted);
            }
            // The four values follow the signature order, with strModulesName last.
            this.InvokeAsync("NewGetModulesIdAndNameForLicense", new object[] {
                        strMdb,
                        iLicenseId,
                        strPassword,
                        strModulesName}, this.NewGetModulesIdAndNameForLicenseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises NewGetModulesIdAndNameForLicenseCompleted only if handlers are attached.
        /// Otherwise the reply is discarded.
        /// </summary>
        private void OnNewGetModulesIdAndNameForLicenseOperationCompleted(object arg) {
            if ((this.NewGetModulesIdAndNameForLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.NewGetModulesIdAndNameForLicenseCompleted(this, new NewGetModulesIdAndNameForLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
