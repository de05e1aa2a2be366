/*
 * Client-side SOAP stubs for a set of remote operations, each offered in three calling styles
 * built on SoapHttpClientProtocol. A synchronous method packs its arguments into an object array
 * in parameter order and calls Invoke. It then unpacks the reply array, where element 0 is the
 * return value and later elements are the ref values in declaration order. A Begin/End pair splits
 * the same exchange around an IAsyncResult. The event-based Async overloads cache one
 * SendOrPostCallback per operation in a field, and a private handler turns each completion into
 * that operation's Completed event.
 */
namespace zenraVio.GalvatecValidationService {
    public partial class ValidationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// The attribute gives the SOAPAction URI and the request and response namespaces, and
        /// selects document/literal wrapped style. With that style, the parameter names below
        /// become the child element names inside the request wrapper, so renaming a parameter
        /// changes the XML the server receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/ExecuteSeveralDSQueries", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ExecuteSeveralDSQueries(string strMdb, string[] arSqlSentences, ref string strMsg) {
            // The method name string must equal this method's own name, because the base class
            // finds the SOAP mapping by that name. strMsg is included because it is a ref
            // parameter, so whatever the caller holds in it is sent out as well.
            object[] results = this.Invoke("ExecuteSeveralDSQueries", new object[] {
                        strMdb,
                        arSqlSentences,
                        strMsg});
            // In the reply array, index 0 is the return value and index 1 is the first ref value,
            // so this overwrites the caller's strMsg with the server's value.
            strMsg = ((string)(results[1]));
            // If element 0 is null, this reference cast yields a null DataSet rather than
            // throwing.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking. The callback runs when the reply arrives, and
        /// asyncState comes back as IAsyncResult.AsyncState. strMsg is taken by value here, because
        /// its returned value can only be read in the End call.
        /// </summary>
        public System.IAsyncResult BeginExecuteSeveralDSQueries(string strMdb, string[] arSqlSentences, string strMsg, System.AsyncCallback callback, object asyncState) {
            // The argument order must match the synchronous method's parameters, since both are
            // serialized against the same mapping.
            return this.BeginInvoke("ExecuteSeveralDSQueries", new object[] {
                        strMdb,
                        arSqlSentences,
                        strMsg}, callback, asyncState);
        }
        
        /// <summary>
        /// Must be given the IAsyncResult returned by BeginExecuteSeveralDSQueries. It blocks until
        /// that call finishes, and it is where the returned strMsg becomes available.
        /// </summary>
        public System.Data.DataSet EndExecuteSeveralDSQueries(System.IAsyncResult asyncResult, out string strMsg) {
            // EndInvoke rethrows a fault or transport error from the call, so failures surface
            // here rather than in the callback.
            object[] results = this.EndInvoke(asyncResult);
            // Same layout as the synchronous reply, with the message at index 1, but handed back
            // through an out parameter.
            strMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Shorthand for the overload below with no user state.
        /// </summary>
        public void ExecuteSeveralDSQueriesAsync(string strMdb, string[] arSqlSentences, string strMsg) {
            // With a null userState, the completion handler cannot tell concurrent calls of this
            // overload apart by UserState.
            this.ExecuteSeveralDSQueriesAsync(strMdb, arSqlSentences, strMsg, null);
        }
        
        /// <summary>
        /// The result arrives through ExecuteSeveralDSQueriesCompleted, not as a return value.
        /// userState is handed back in the event arguments so a completion can be matched to its
        /// call.
        /// </summary>
        public void ExecuteSeveralDSQueriesAsync(string strMdb, string[] arSqlSentences, string strMsg, object userState) {
            // The delegate is built on first use. Every later call of this operation on the same
            // proxy instance then reuses it.
            if ((this.ExecuteSeveralDSQueriesOperationCompleted == null)) {
                // The delegate binds to this instance's handler, which reads the Completed event
                // when the call finishes, so subscribers added after the start are still notified.
                this.ExecuteSeveralDSQueriesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteSeveralDSQueriesOperationCompleted);
            }
            // Returns at once. On completion the base class posts the cached callback through the
            // synchronization context captured at the start, so in a UI application the event runs
            // on the starting thread.
            this.InvokeAsync("ExecuteSeveralDSQueries", new object[] {
                        strMdb,
                        arSqlSentences,
                        strMsg}, this.ExecuteSeveralDSQueriesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Bridges the base class's completion callback to the public event. arg carries the
        /// outcome of one InvokeAsync call.
        /// </summary>
        private void OnExecuteSeveralDSQueriesOperationCompleted(object arg) {
            // When nothing is subscribed, no event is raised and the results of the call are
            // discarded.
            if ((this.ExecuteSeveralDSQueriesCompleted != null)) {
                // InvokeAsync supplies InvokeCompletedEventArgs to this callback, so the cast
                // holds for calls started above.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results has the same layout as the Invoke reply: DataSet at index 0, strMsg at
                // index 1. Error, Cancelled and UserState are passed on unchanged.
                this.ExecuteSeveralDSQueriesCompleted(this, new ExecuteSeveralDSQueriesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Synchronous form of a query call. The password string is sent as its own element of the
        /// request body, beside strSql, and strReturnMsg is exchanged in both directions.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/ExecuteQueryAndReturnAsDataSet", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ExecuteQueryAndReturnAsDataSet(string strMdb, string password, string strSql, ref string strReturnMsg) {
            // Four request elements in parameter order, with strReturnMsg last.
            object[] results = this.Invoke("ExecuteQueryAndReturnAsDataSet", new object[] {
                        strMdb,
                        password,
                        strSql,
                        strReturnMsg});
            // strReturnMsg is the fourth parameter but lands at index 1, because the reply array
            // holds only the return value and the ref values. The three plain inputs are not
            // returned, so the reply is [DataSet, message].
            strReturnMsg = ((string)(results[1]));
            // A missing DataSet element gives null here, so callers get no exception for an empty
            // reply.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Sends the same four elements as the synchronous form. The server's strReturnMsg can only
        /// be read through EndExecuteQueryAndReturnAsDataSet.
        /// </summary>
        public System.IAsyncResult BeginExecuteQueryAndReturnAsDataSet(string strMdb, string password, string strSql, string strReturnMsg, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ExecuteQueryAndReturnAsDataSet", new object[] {
                        strMdb,
                        password,
                        strSql,
                        strReturnMsg}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a call begun with BeginExecuteQueryAndReturnAsDataSet, blocking until its
        /// reply is in.
        /// </summary>
        public System.Data.DataSet EndExecuteQueryAndReturnAsDataSet(System.IAsyncResult asyncResult, out string strReturnMsg) {
            // Faults from the server or the transport are thrown from this call.
            object[] results = this.EndInvoke(asyncResult);
            // Index 1 again holds the message, now written to an out parameter, since the outgoing
            // value was already given to Begin.
            strReturnMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the call with no user state attached.
        /// </summary>
        public void ExecuteQueryAndReturnAsDataSetAsync(string strMdb, string password, string strSql, string strReturnMsg) {
            this.ExecuteQueryAndReturnAsDataSetAsync(strMdb, password, strSql, strReturnMsg, null);
        }
        
        /// <summary>
        /// The outcome is delivered only through ExecuteQueryAndReturnAsDataSetCompleted.
        /// </summary>
        public void ExecuteQueryAndReturnAsDataSetAsync(string strMdb, string password, string strSql, string strReturnMsg, object userState) {
            // The callback is created once per proxy instance and kept for later calls of this
            // operation.
            if ((this.ExecuteQueryAndReturnAsDataSetOperationCompleted == null)) {
                this.ExecuteQueryAndReturnAsDataSetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteQueryAndReturnAsDataSetOperationCompleted);
            }
            // Uses the same argument order as the synchronous form, since both are mapped by the
            // operation name.
            this.InvokeAsync("ExecuteQueryAndReturnAsDataSet", new object[] {
                        strMdb,
                        password,
                        strSql,
                        strReturnMsg}, this.ExecuteQueryAndReturnAsDataSetOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises the public completion event from the base class callback.
        /// </summary>
        private void OnExecuteQueryAndReturnAsDataSetOperationCompleted(object arg) {
            // The event is read at completion time. A handler detached before then is not called,
            // and the reply is dropped.
            if ((this.ExecuteQueryAndReturnAsDataSetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The event arguments receive the raw reply array, with the DataSet at index 0 and
                // the message at index 1.
                this.ExecuteQueryAndReturnAsDataSetCompleted(this, new ExecuteQueryAndReturnAsDataSetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Has no ref parameters, so the reply array holds just the return value. strZipFiles is a
        /// single string, not an array, and is sent as one element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GetLastModifyDate", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime[] GetLastModifyDate(string strDirectory, string strZipFiles) {
            // Two request elements, strDirectory then strZipFiles, matching the parameter order.
            object[] results = this.Invoke("GetLastModifyDate", new object[] {
                        strDirectory,
                        strZipFiles});
            // A null element gives a null array, so the result may be null as well as empty.
            return ((System.DateTime[])(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start. callback and asyncState are handed to the base class untouched.
        /// </summary>
        public System.IAsyncResult BeginGetLastModifyDate(string strDirectory, string strZipFiles, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLastModifyDate", new object[] {
                        strDirectory,
                        strZipFiles}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the matching Begin call finishes. It throws there if the call failed.
        /// </summary>
        public System.DateTime[] EndGetLastModifyDate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // The only value in the reply is the date array at index 0.
            return ((System.DateTime[])(results[0]));
        }
        
        /// <summary>
        /// Overload that passes no user state.
        /// </summary>
        public void GetLastModifyDateAsync(string strDirectory, string strZipFiles) {
            this.GetLastModifyDateAsync(strDirectory, strZipFiles, null);
        }
        
        /// <summary>
        /// The outcome arrives through GetLastModifyDateCompleted, carrying userState back.
        /// </summary>
        public void GetLastModifyDateAsync(string strDirectory, string strZipFiles, object userState) {
            // The handler delegate is created lazily and shared by all later calls of this
            // operation on this proxy.
            if ((this.GetLastModifyDateOperationCompleted == null)) {
                this.GetLastModifyDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastModifyDateOperationCompleted);
            }
            // Returns immediately. The cached callback runs on the captured synchronization
            // context when the reply arrives.
            this.InvokeAsync("GetLastModifyDate", new object[] {
                        strDirectory,
                        strZipFiles}, this.GetLastModifyDateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the base class completion into the GetLastModifyDateCompleted event.
        /// </summary>
        private void OnGetLastModifyDateOperationCompleted(object arg) {
            if ((this.GetLastModifyDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results holds only the date array here, at index 0.
                this.GetLastModifyDateCompleted(this, new GetLastModifyDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Like GetLastModifyDate, but sends a root folder ahead of the directory and names the
        /// file argument strFiles. The result is again a date array with no ref values.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GetLastModifyDate2", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime[] GetLastModifyDate2(string strRootFolder, string strDirectory, string strFiles) {
            // Three request elements in the order root folder, directory, files.
            object[] results = this.Invoke("GetLastModifyDate2", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFiles});
            // Null passes through the cast as a null array.
            return ((System.DateTime[])(results[0]));
        }
        
        /// <summary>
        /// Begin form with the same three arguments in the same order.
        /// </summary>
        public System.IAsyncResult BeginGetLastModifyDate2(string strRootFolder, string strDirectory, string strFiles, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLastModifyDate2", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFiles}, callback, asyncState);
        }
        
        /// <summary>
        /// Must be given the IAsyncResult from BeginGetLastModifyDate2.
        /// </summary>
        public System.DateTime[] EndGetLastModifyDate2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.DateTime[])(results[0]));
        }
        
        /// <summary>
        /// Forwards with no user state.
        /// </summary>
        public void GetLastModifyDate2Async(string strRootFolder, string strDirectory, string strFiles) {
            this.GetLastModifyDate2Async(strRootFolder, strDirectory, strFiles, null);
        }
        
        /// <summary>
        /// The result is reported through GetLastModifyDate2Completed.
        /// </summary>
        public void GetLastModifyDate2Async(string strRootFolder, string strDirectory, string strFiles, object userState) {
            // Lazy, once-per-instance creation of the completion delegate.
            if ((this.GetLastModifyDate2OperationCompleted == null)) {
                this.GetLastModifyDate2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastModifyDate2OperationCompleted);
            }
            // Sends the three arguments and returns without waiting.
            this.InvokeAsync("GetLastModifyDate2", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFiles}, this.GetLastModifyDate2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetLastModifyDate2Completed only when it has subscribers.
        /// </summary>
        private void OnGetLastModifyDate2OperationCompleted(object arg) {
            if ((this.GetLastModifyDate2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLastModifyDate2Completed(this, new GetLastModifyDate2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns a bool and fills two ref arrays. The caller's arrays are sent in the request,
        /// then the variables are reassigned to the arrays from the reply. They are not filled in
        /// place, so other references to the original arrays see no change.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GetLastModifyDateAndCheksum", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetLastModifyDateAndCheksum(string strDirectory, string strZipFiles, ref System.DateTime[] dtLastModifyDates, ref string[] strChekSums) {
            // Both ref arrays go out after the two string inputs, in declaration order.
            object[] results = this.Invoke("GetLastModifyDateAndCheksum", new object[] {
                        strDirectory,
                        strZipFiles,
                        dtLastModifyDates,
                        strChekSums});
            // The reply is laid out as [bool, dates, checksums], so the dates are at index 1.
            dtLastModifyDates = ((System.DateTime[])(results[1]));
            // The checksums are the second ref value, at index 2.
            strChekSums = ((string[])(results[2]));
            // Unboxing to bool throws if element 0 is null, unlike the reference casts above it.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Both arrays are taken by value, because their returned contents come back only through
        /// the End call.
        /// </summary>
        public System.IAsyncResult BeginGetLastModifyDateAndCheksum(string strDirectory, string strZipFiles, System.DateTime[] dtLastModifyDates, string[] strChekSums, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLastModifyDateAndCheksum", new object[] {
                        strDirectory,
                        strZipFiles,
                        dtLastModifyDates,
                        strChekSums}, callback, asyncState);
        }
        
        /// <summary>
        /// Uses out rather than ref, because the values to send were already given to Begin.
        /// </summary>
        public bool EndGetLastModifyDateAndCheksum(System.IAsyncResult asyncResult, out System.DateTime[] dtLastModifyDates, out string[] strChekSums) {
            // Any failure of the call is thrown here before the outputs are assigned.
            object[] results = this.EndInvoke(asyncResult);
            dtLastModifyDates = ((System.DateTime[])(results[1]));
            strChekSums = ((string[])(results[2]));
            // The same unboxing as the synchronous form, so a null return value throws.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// No-state shorthand for the overload below.
        /// </summary>
        public void GetLastModifyDateAndCheksumAsync(string strDirectory, string strZipFiles, System.DateTime[] dtLastModifyDates, string[] strChekSums) {
            this.GetLastModifyDateAndCheksumAsync(strDirectory, strZipFiles, dtLastModifyDates, strChekSums, null);
        }
        
        /// <summary>
        /// The two arrays are sent as given, and the replies arrive in
        /// GetLastModifyDateAndCheksumCompleted.
        /// </summary>
        public void GetLastModifyDateAndCheksumAsync(string strDirectory, string strZipFiles, System.DateTime[] dtLastModifyDates, string[] strChekSums, object userState) {
            // The completion delegate is built once and reused by this operation on this proxy.
            if ((this.GetLastModifyDateAndCheksumOperationCompleted == null)) {
                this.GetLastModifyDateAndCheksumOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastModifyDateAndCheksumOperationCompleted);
            }
            // Request elements in the same order as the synchronous call.
            this.InvokeAsync("GetLastModifyDateAndCheksum", new object[] {
                        strDirectory,
                        strZipFiles,
                        dtLastModifyDates,
                        strChekSums}, this.GetLastModifyDateAndCheksumOperationCompleted, userState);
        }
        
        /// <summary>
        /// Dispatches the completion to the public event when it has a subscriber.
        /// </summary>
        private void OnGetLastModifyDateAndCheksumOperationCompleted(object arg) {
            if ((this.GetLastModifyDateAndCheksumCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results holds [bool, dates, checksums] for the event arguments to read.
                this.GetLastModifyDateAndCheksumCompleted(this, new GetLastModifyDateAndCheksumCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Exchanges a DataTable in both directions. The caller's table is serialized into the
        /// request, and the variable is replaced by the table from the reply, together with a
        /// message string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GetLastModifyDateAndCheksumFromFiles", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetLastModifyDateAndCheksumFromFiles(string strDirectory, string strFileNames, ref System.Data.DataTable dtFilesInfo, ref string strReturnMsg) {
            // The ref DataTable and message follow the two string inputs.
            object[] results = this.Invoke("GetLastModifyDateAndCheksumFromFiles", new object[] {
                        strDirectory,
                        strFileNames,
                        dtFilesInfo,
                        strReturnMsg});
            // The reply is laid out as [bool, table, message], so the table is at index 1.
            dtFilesInfo = ((System.Data.DataTable)(results[1]));
            strReturnMsg = ((string)(results[2]));
            // A null return element makes this unboxing throw.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// The table and message are sent by value. The returned values are read through
        /// EndGetLastModifyDateAndCheksumFromFiles.
        /// </summary>
        public System.IAsyncResult BeginGetLastModifyDateAndCheksumFromFiles(string strDirectory, string strFileNames, System.Data.DataTable dtFilesInfo, string strReturnMsg, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLastModifyDateAndCheksumFromFiles", new object[] {
                        strDirectory,
                        strFileNames,
                        dtFilesInfo,
                        strReturnMsg}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the matching Begin call and writes the table and message to out parameters.
        /// </summary>
        public bool EndGetLastModifyDateAndCheksumFromFiles(System.IAsyncResult asyncResult, out System.Data.DataTable dtFilesInfo, out string strReturnMsg) {
            object[] results = this.EndInvoke(asyncResult);
            dtFilesInfo = ((System.Data.DataTable)(results[1]));
            strReturnMsg = ((string)(results[2]));
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Passes a null user state.
        /// </summary>
        public void GetLastModifyDateAndCheksumFromFilesAsync(string strDirectory, string strFileNames, System.Data.DataTable dtFilesInfo, string strReturnMsg) {
            this.GetLastModifyDateAndCheksumFromFilesAsync(strDirectory, strFileNames, dtFilesInfo, strReturnMsg, null);
        }
        
        /// <summary>
        /// The outcome is reported via GetLastModifyDateAndCheksumFromFilesCompleted.
        /// </summary>
        public void GetLastModifyDateAndCheksumFromFilesAsync(string strDirectory, string strFileNames, System.Data.DataTable dtFilesInfo, string strReturnMsg, object userState) {
            // The callback is created on first use and kept for later calls of this operation.
            if ((this.GetLastModifyDateAndCheksumFromFilesOperationCompleted == null)) {
                this.GetLastModifyDateAndCheksumFromFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastModifyDateAndCheksumFromFilesOperationCompleted);
            }
            // Returns immediately after queuing the request.
            this.InvokeAsync("GetLastModifyDateAndCheksumFromFiles", new object[] {
                        strDirectory,
                        strFileNames,
                        dtFilesInfo,
                        strReturnMsg}, this.GetLastModifyDateAndCheksumFromFilesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Adapts the base class callback to the public event.
        /// </summary>
        private void OnGetLastModifyDateAndCheksumFromFilesOperationCompleted(object arg) {
            if ((this.GetLastModifyDateAndCheksumFromFilesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results holds [bool, table, message] in that order.
                this.GetLastModifyDateAndCheksumFromFilesCompleted(this, new GetLastModifyDateAndCheksumFromFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a single directory string and gets back a bool. There are no ref values, so the
        /// reply array has one element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/FolderExists", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool FolderExists(string strDirectory) {
            object[] results = this.Invoke("FolderExists", new object[] {
                        strDirectory});
            // Unboxing throws if the reply carries no value.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Starts the one-argument request without blocking.
        /// </summary>
        public System.IAsyncResult BeginFolderExists(string strDirectory, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FolderExists", new object[] {
                        strDirectory}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks for the Begin call's reply and rethrows any failure.
        /// </summary>
        public bool EndFolderExists(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Shorthand with no user state.
        /// </summary>
        public void FolderExistsAsync(string strDirectory) {
            this.FolderExistsAsync(strDirectory, null);
        }
        
        /// <summary>
        /// The result arrives through FolderExistsCompleted.
        /// </summary>
        public void FolderExistsAsync(string strDirectory, object userState) {
            // Creates the completion delegate once per proxy instance.
            if ((this.FolderExistsOperationCompleted == null)) {
                this.FolderExistsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderExistsOperationCompleted);
            }
            this.InvokeAsync("FolderExists", new object[] {
                        strDirectory}, this.FolderExistsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FolderExistsCompleted when it has subscribers.
        /// </summary>
        private void OnFolderExistsOperationCompleted(object arg) {
            if ((this.FolderExistsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FolderExistsCompleted(this, new FolderExistsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same shape as FolderExists: one string in, one bool out, under its own SOAPAction and
        /// element name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/IsFolderBeenUpdater", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsFolderBeenUpdater(string strDirectory) {
            // The operation name string must match this method's name exactly.
            object[] results = this.Invoke("IsFolderBeenUpdater", new object[] {
                        strDirectory});
            // A null return element makes this unboxing throw.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Non-blocking start of the same request.
        /// </summary>
        public System.IAsyncResult BeginIsFolderBeenUpdater(string strDirectory, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsFolderBeenUpdater", new object[] {
                        strDirectory}, callback, asyncState);
        }
        
        /// <summary>
        /// Throws any failure of the call here.
        /// </summary>
        public bool EndIsFolderBeenUpdater(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void IsFolderBeenUpdaterAsync(string strDirectory) {
            this.IsFolderBeenUpdaterAsync(strDirectory, null);
        }
        
        /// <summary>
        /// The outcome is reported through IsFolderBeenUpdaterCompleted.
        /// </summary>
        public void IsFolderBeenUpdaterAsync(string strDirectory, object userState) {
            // The callback field is set on first use only.
            if ((this.IsFolderBeenUpdaterOperationCompleted == null)) {
                this.IsFolderBeenUpdaterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsFolderBeenUpdaterOperationCompleted);
            }
            this.InvokeAsync("IsFolderBeenUpdater", new object[] {
                        strDirectory}, this.IsFolderBeenUpdaterOperationCompleted, userState);
        }
        
        /// <summary>
        /// Passes the completion on to subscribers, if any.
        /// </summary>
        private void OnIsFolderBeenUpdaterOperationCompleted(object arg) {
            if ((this.IsFolderBeenUpdaterCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsFolderBeenUpdaterCompleted(this, new IsFolderBeenUpdaterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes root folder, directory and file name as three separate elements and returns a
        /// bool, with no ref values.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/FileExists", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool FileExists(string strRootFolder, string strDirectory, string strFileToReview) {
            // Elements are sent in parameter order; swapping root and directory would change what
            // the server receives.
            object[] results = this.Invoke("FileExists", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileToReview});
            // Unboxes the bool at index 0.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Begin form with the same three arguments.
        /// </summary>
        public System.IAsyncResult BeginFileExists(string strRootFolder, string strDirectory, string strFileToReview, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FileExists", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileToReview}, callback, asyncState);
        }
        
        /// <summary>
        /// Must be given the IAsyncResult from BeginFileExists.
        /// </summary>
        public bool EndFileExists(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Shorthand with no user state.
        /// </summary>
        public void FileExistsAsync(string strRootFolder, string strDirectory, string strFileToReview) {
            this.FileExistsAsync(strRootFolder, strDirectory, strFileToReview, null);
        }
        
        /// <summary>
        /// The result arrives through FileExistsCompleted.
        /// </summary>
        public void FileExistsAsync(string strRootFolder, string strDirectory, string strFileToReview, object userState) {
            // Lazy, once-per-instance delegate creation.
            if ((this.FileExistsOperationCompleted == null)) {
                this.FileExistsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileExistsOperationCompleted);
            }
            this.InvokeAsync("FileExists", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileToReview}, this.FileExistsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Dispatches the completion to FileExistsCompleted.
        /// </summary>
        private void OnFileExistsOperationCompleted(object arg) {
            if ((this.FileExistsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FileExistsCompleted(this, new FileExistsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends a root name, an array of path strings and a ref message. It returns a bool plus
        /// the server's message; an empty array is still sent as one request element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/DeleteFiles", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteFiles(string strRootDirName, string[] lstFileInternalPathsBelowRootDir_ToDelete, ref string strReturnMsg) {
            // The path array is the second element, between the root name and the message.
            object[] results = this.Invoke("DeleteFiles", new object[] {
                        strRootDirName,
                        lstFileInternalPathsBelowRootDir_ToDelete,
                        strReturnMsg});
            // The reply is laid out as [bool, message], with the message at index 1.
            strReturnMsg = ((string)(results[1]));
            // A missing bool throws on unboxing.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// The message is passed by value. Its returned value comes back through EndDeleteFiles.
        /// </summary>
        public System.IAsyncResult BeginDeleteFiles(string strRootDirName, string[] lstFileInternalPathsBelowRootDir_ToDelete, string strReturnMsg, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteFiles", new object[] {
                        strRootDirName,
                        lstFileInternalPathsBelowRootDir_ToDelete,
                        strReturnMsg}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the matching Begin call and writes the message to an out parameter.
        /// </summary>
        public bool EndDeleteFiles(System.IAsyncResult asyncResult, out string strReturnMsg) {
            object[] results = this.EndInvoke(asyncResult);
            strReturnMsg = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// No-state shorthand.
        /// </summary>
        public void DeleteFilesAsync(string strRootDirName, string[] lstFileInternalPathsBelowRootDir_ToDelete, string strReturnMsg) {
            this.DeleteFilesAsync(strRootDirName, lstFileInternalPathsBelowRootDir_ToDelete, strReturnMsg, null);
        }
        
        /// <summary>
        /// The result is delivered through DeleteFilesCompleted.
        /// </summary>
        public void DeleteFilesAsync(string strRootDirName, string[] lstFileInternalPathsBelowRootDir_ToDelete, string strReturnMsg, object userState) {
            // Creates the completion delegate only once per proxy instance.
            if ((this.DeleteFilesOperationCompleted == null)) {
                this.DeleteFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteFilesOperationCompleted);
            }
            this.InvokeAsync("DeleteFiles", new object[] {
                        strRootDirName,
                        lstFileInternalPathsBelowRootDir_ToDelete,
                        strReturnMsg}, this.DeleteFilesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises DeleteFilesCompleted when it has subscribers.
        /// </summary>
        private void OnDeleteFilesOperationCompleted(object arg) {
            if ((this.DeleteFilesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteFilesCompleted(this, new DeleteFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same three inputs as FileExists, but it returns a string instead of a bool.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GetMapPath", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetMapPath(string strRootFolder, string strDirectory, string strFileToReview) {
            // Arguments are sent in the order root folder, directory, file.
            object[] results = this.Invoke("GetMapPath", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileToReview});
            // A null element gives a null string.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Begin form with the same three arguments.
        /// </summary>
        public System.IAsyncResult BeginGetMapPath(string strRootFolder, string strDirectory, string strFileToReview, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetMapPath", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileToReview}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks for the reply and returns the string at index 0.
        /// </summary>
        public string EndGetMapPath(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Forwards with no user state.
        /// </summary>
        public void GetMapPathAsync(string strRootFolder, string strDirectory, string strFileToReview) {
            this.GetMapPathAsync(strRootFolder, strDirectory, strFileToReview, null);
        }
        
        /// <summary>
        /// The string arrives through GetMapPathCompleted.
        /// </summary>
        public void GetMapPathAsync(string strRootFolder, string strDirectory, string strFileToReview, object userState) {
            // Delegate built on first use, then reused.
            if ((this.GetMapPathOperationCompleted == null)) {
                this.GetMapPathOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMapPathOperationCompleted);
            }
            this.InvokeAsync("GetMapPath", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileToReview}, this.GetMapPathOperationCompleted, userState);
        }
        
        /// <summary>
        /// Passes the completion on to GetMapPathCompleted.
        /// </summary>
        private void OnGetMapPathOperationCompleted(object arg) {
            if ((this.GetMapPathCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMapPathCompleted(this, new GetMapPathCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes a directory path and file name plus a ref message, and returns a bool together
        /// with the server's message.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/FileExists2", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool FileExists2(string strInternalDirectoryPath, string strFileName, ref string strReturnMsg) {
            // The message is the third request element, after the two inputs.
            object[] results = this.Invoke("FileExists2", new object[] {
                        strInternalDirectoryPath,
                        strFileName,
                        strReturnMsg});
            // The reply is laid out as [bool, message], so the message is at index 1.
            strReturnMsg = ((string)(results[1]));
            // Unboxing throws if element 0 is null.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// The message goes by value. Its reply is read through EndFileExists2.
        /// </summary>
        public System.IAsyncResult BeginFileExists2(string strInternalDirectoryPath, string strFileName, string strReturnMsg, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FileExists2", new object[] {
                        strInternalDirectoryPath,
                        strFileName,
                        strReturnMsg}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the matching Begin call and writes the message out.
        /// </summary>
        public bool EndFileExists2(System.IAsyncResult asyncResult, out string strReturnMsg) {
            object[] results = this.EndInvoke(asyncResult);
            strReturnMsg = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// No-state shorthand.
        /// </summary>
        public void FileExists2Async(string strInternalDirectoryPath, string strFileName, string strReturnMsg) {
            this.FileExists2Async(strInternalDirectoryPath, strFileName, strReturnMsg, null);
        }
        
        /// <summary>
        /// The result is reported through FileExists2Completed.
        /// </summary>
        public void FileExists2Async(string strInternalDirectoryPath, string strFileName, string strReturnMsg, object userState) {
            // Lazy creation of the completion delegate for this operation.
            if ((this.FileExists2OperationCompleted == null)) {
                this.FileExists2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileExists2OperationCompleted);
            }
            this.InvokeAsync("FileExists2", new object[] {
                        strInternalDirectoryPath,
                        strFileName,
                        strReturnMsg}, this.FileExists2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises FileExists2Completed when it has subscribers.
        /// </summary>
        private void OnFileExists2OperationCompleted(object arg) {
            if ((this.FileExists2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FileExists2Completed(this, new FileExists2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same three string inputs as GetMapPath and a string result, under this operation's own
        /// SOAPAction.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/GetProductVersionFromTextFile", RequestNamespace="http://www.vendor.example/", ResponseNamespace="http://www.vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetProductVersionFromTextFile(string strRootFolder, string strDirectory, string strFileToReview) {
            // Three elements in parameter order.
            object[] results = this.Invoke("GetProductVersionFromTextFile", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileToReview});
            // A null element gives a null string rather than an exception.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Begin form of the same request.
        /// </summary>
        public System.IAsyncResult BeginGetProductVersionFromTextFile(string strRootFolder, string strDirectory, string strFileToReview, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetProductVersionFromTextFile", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileToReview}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks for the matching Begin call and rethrows any failure.
        /// </summary>
        public string EndGetProductVersionFromTextFile(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void GetProductVersionFromTextFileAsync(string strRootFolder, string strDirectory, string strFileToReview) {
            this.GetProductVersionFromTextFileAsync(strRootFolder, strDirectory, strFileToReview, null);
        }
        
        /// <summary>
        /// The string arrives through GetProductVersionFromTextFileCompleted.
        /// </summary>
        public void GetProductVersionFromTextFileAsync(string strRootFolder, string strDirectory, string strFileToReview, object userState) {
            // The delegate is created once and reused for this operation.
            if ((this.GetProductVersionFromTextFileOperationCompleted == null)) {
                this.GetProductVersionFromTextFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetProductVersionFromTextFileOperationCompleted);
            }
            this.InvokeAsync("GetProductVersionFromTextFile", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileToReview}, this.GetProductVersionFromTextFileOperationCompleted, userState);
        }
        
        /// <summary>
        /// Passes the completion on to GetProductVersionFromTextFileCompleted.
        /// </summary>
        private void OnGetProductVersionFromTextFileOperationCompleted(object arg) {
            if ((this.GetProductVersionFromTextFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results holds the version string at index 0 for the event arguments.
                this.GetProductVersionFromTextFileCompleted(this, new GetProductVersionFromTextFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
