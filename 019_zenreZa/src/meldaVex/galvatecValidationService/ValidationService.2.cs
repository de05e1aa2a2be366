/*
 * A SOAP client for one remote web service: each public method here is a typed wrapper for one
 * server operation, and the SOAP call itself is made by the SoapHttpClientProtocol base class.
 * Every operation comes in three forms. The blocking call uses Invoke and unpacks the returned
 * object array: element 0 is the return value, and the later elements are the ref values in
 * declaration order. The two Async overloads start InvokeAsync and return at once. A private
 * On…OperationCompleted method later receives InvokeCompletedEventArgs, wraps it in an
 * operation-specific event-args object and raises the matching …Completed event. The delegate and
 * event fields these methods use belong to the partial class and are shared per instance.
 */
namespace meldaVex.galvatecValidationService {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Data;
    
    
    public partial class ValidationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// The SOAP action, the request and response namespaces, literal use and wrapped style
        /// together fix the XML shape of the message: a wrapper element named after the operation
        /// holds one child element per parameter. These values must match what the service expects,
        /// so edit them only together with the server side.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/ExecuteQueryDs", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ExecuteQueryDs(string strMdb, string strPassword, string strSql, ref int iResult, ref string strReturnMsg) {
            // Invoke finds this method by the name given here and sends the array as the request
            // body, so the name must match the method's own name and the array order must match
            // the signature. The two ref values go out as inputs as well. A SOAP fault comes back
            // as an exception thrown from this call, and the ref arguments are then left
            // unchanged.
            object[] results = this.Invoke("ExecuteQueryDs", new object[] {
                        strMdb,
                        strPassword,
                        strSql,
                        iResult,
                        strReturnMsg});
            // The response array holds the return value first and then the ref values in order.
            // For a response of {ds, 3, "done"}, iResult becomes 3 and strReturnMsg becomes
            // "done". Unboxing a null element into int throws before either ref argument is
            // written.
            iResult = ((int)(results[1]));
            strReturnMsg = ((string)(results[2]));
            // A missing DataSet in the response passes through as null, so callers should check it
            // before reading tables.
            return ((System.Data.DataSet)(results[0]));
        }

        /// <summary>
        /// Passes a null userState, so the completed event cannot tell this call apart from other
        /// calls made the same way.
        /// </summary>
        public void ExecuteQueryDsAsync(string strMdb, string strPassword, string strSql, int iResult, string strReturnMsg) {
            this.ExecuteQueryDsAsync(strMdb, strPassword, strSql, iResult, strReturnMsg, null);
        }

        /// <summary>
        /// iResult and strReturnMsg are passed by value here: they only seed the request, and the
        /// values the server sends back arrive through the completed event's results rather than
        /// through these arguments.
        /// </summary>
        public void ExecuteQueryDsAsync(string strMdb, string strPassword, string strSql, int iResult, string strReturnMsg, object userState) {
            // The completion delegate is built on first use and then stored in the field, so every
            // later async call of this operation on the same proxy reuses one delegate.
            if ((this.ExecuteQueryDsOperationCompleted == null)) {
                this.ExecuteQueryDsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteQueryDsOperationCompleted);
            }
            // InvokeAsync returns before the response arrives. When the call ends, with success,
            // error or cancellation, the base class hands an InvokeCompletedEventArgs to the
            // stored delegate.
            this.InvokeAsync("ExecuteQueryDs", new object[] {
                        strMdb,
                        strPassword,
                        strSql,
                        iResult,
                        strReturnMsg}, this.ExecuteQueryDsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs once for each finished async call of this operation and turns the untyped
        /// completion data into the typed event.
        /// </summary>
        private void OnExecuteQueryDsOperationCompleted(object arg) {
            // With no subscriber the outcome is dropped, including any error, so a caller using
            // the async form must subscribe before starting the call.
            if ((this.ExecuteQueryDsCompleted != null)) {
                // The base class always passes InvokeCompletedEventArgs as arg, so this cast holds
                // for every callback raised through InvokeAsync.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are copied through unchanged. The
                // event-args object reads the typed values from Results, which uses the same
                // layout as the synchronous Invoke array.
                this.ExecuteQueryDsCompleted(this, new ExecuteQueryDsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Uses the same document/literal wrapped binding as the other operations; only the action
        /// name and the operation name differ.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/ExecuteQueryDsUsingSqlServerDB", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ExecuteQueryDsUsingSqlServerDB(string strMdb, string password, string myQuery) {
            // Three plain inputs and no ref arguments, so the response carries only the return
            // value at index 0.
            object[] results = this.Invoke("ExecuteQueryDsUsingSqlServerDB", new object[] {
                        strMdb,
                        password,
                        myQuery});
            // The cast succeeds for a DataSet or for null; any other element type throws
            // InvalidCastException.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Shortcut overload that supplies a null userState.
        /// </summary>
        public void ExecuteQueryDsUsingSqlServerDBAsync(string strMdb, string password, string myQuery) {
            this.ExecuteQueryDsUsingSqlServerDBAsync(strMdb, password, myQuery, null);
        }
        
        /// <summary>
        /// The stored delegate is created only if the field is still null, so repeated async calls
        /// do not allocate new delegates.
        /// </summary>
        public void ExecuteQueryDsUsingSqlServerDBAsync(string strMdb, string password, string myQuery, object userState) {
            if ((this.ExecuteQueryDsUsingSqlServerDBOperationCompleted == null)) {
                this.ExecuteQueryDsUsingSqlServerDBOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteQueryDsUsingSqlServerDBOperationCompleted);
            }
            // Starts the non-blocking request; the outcome is reported only through
            // ExecuteQueryDsUsingSqlServerDBCompleted.
            this.InvokeAsync("ExecuteQueryDsUsingSqlServerDB", new object[] {
                        strMdb,
                        password,
                        myQuery}, this.ExecuteQueryDsUsingSqlServerDBOperationCompleted, userState);
        }
        
        /// <summary>
        /// Callback for the async form of ExecuteQueryDsUsingSqlServerDB.
        /// </summary>
        private void OnExecuteQueryDsUsingSqlServerDBOperationCompleted(object arg) {
            // Without a handler the DataSet or error of this call is discarded.
            if ((this.ExecuteQueryDsUsingSqlServerDBCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the raw completion data so handlers can read the DataSet without indexing
                // object arrays.
                this.ExecuteQueryDsUsingSqlServerDBCompleted(this, new ExecuteQueryDsUsingSqlServerDBCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same binding pattern, with action name ExecuteBatchCommand2.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/ExecuteBatchCommand2", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ExecuteBatchCommand2(string strMdb, string password, string[] myQuery, ref string strError) {
            // myQuery travels as one array parameter, so the whole set of statements goes to the
            // server in a single request. strError is sent as an input too.
            object[] results = this.Invoke("ExecuteBatchCommand2", new object[] {
                        strMdb,
                        password,
                        myQuery,
                        strError});
            // strError is overwritten with whatever text comes back at index 1, even when the call
            // returns true, so an old message from an earlier call does not survive here.
            strError = ((string)(results[1]));
            // Unboxing a null element into bool throws NullReferenceException, so a response
            // without a return value fails here after strError has already been replaced.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// strError is taken by value in the async forms; the server's text comes back in the
        /// event's results.
        /// </summary>
        public void ExecuteBatchCommand2Async(string strMdb, string password, string[] myQuery, string strError) {
            this.ExecuteBatchCommand2Async(strMdb, password, myQuery, strError, null);
        }
        
        /// <summary>
        /// Follows the same lazy delegate setup as the other async starters, keyed to this
        /// operation's own field.
        /// </summary>
        public void ExecuteBatchCommand2Async(string strMdb, string password, string[] myQuery, string strError, object userState) {
            // The null check keeps one stored delegate per operation field, so reusing the proxy
            // for many batches allocates only once.
            if ((this.ExecuteBatchCommand2OperationCompleted == null)) {
                this.ExecuteBatchCommand2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteBatchCommand2OperationCompleted);
            }
            // The arguments are packed in the same order as the synchronous call, because the
            // server matches them by position in the wrapper element.
            this.InvokeAsync("ExecuteBatchCommand2", new object[] {
                        strMdb,
                        password,
                        myQuery,
                        strError}, this.ExecuteBatchCommand2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion callback for ExecuteBatchCommand2Async.
        /// </summary>
        private void OnExecuteBatchCommand2OperationCompleted(object arg) {
            // Dropped silently when no handler is attached.
            if ((this.ExecuteBatchCommand2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The results array, holding the bool and then strError, is handed on as is for
                // the event-args type to unpack.
                this.ExecuteBatchCommand2Completed(this, new ExecuteBatchCommand2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The action and operation name start with a lowercase letter, and the C# method name
        /// matches them, because Invoke looks the method up by this exact name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/executeBatchCommand", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool executeBatchCommand(string strMdb, string password, string[] myQuery) {
            // Unlike ExecuteBatchCommand2 there is no ref error text, so a failed batch shows up
            // only as a false result or as a thrown SOAP exception.
            object[] results = this.Invoke("executeBatchCommand", new object[] {
                        strMdb,
                        password,
                        myQuery});
            // The only value read from the response is the bool at index 0.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Sets userState to null.
        /// </summary>
        public void executeBatchCommandAsync(string strMdb, string password, string[] myQuery) {
            this.executeBatchCommandAsync(strMdb, password, myQuery, null);
        }
        
        /// <summary>
        /// The async starter uses its own delegate field, so completions of executeBatchCommand
        /// never reach the ExecuteBatchCommand2 handlers.
        /// </summary>
        public void executeBatchCommandAsync(string strMdb, string password, string[] myQuery, object userState) {
            if ((this.executeBatchCommandOperationCompleted == null)) {
                this.executeBatchCommandOperationCompleted = new System.Threading.SendOrPostCallback(this.OnexecuteBatchCommandOperationCompleted);
            }
            // Returns at once; the bool result is read later from executeBatchCommandCompleted.
            this.InvokeAsync("executeBatchCommand", new object[] {
                        strMdb,
                        password,
                        myQuery}, this.executeBatchCommandOperationCompleted, userState);
        }
        
        /// <summary>
        /// The handler name keeps the lowercase operation name so the delegate wiring above matches
        /// it.
        /// </summary>
        private void OnexecuteBatchCommandOperationCompleted(object arg) {
            // No handler means the outcome is ignored.
            if ((this.executeBatchCommandCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the completion data through unchanged.
                this.executeBatchCommandCompleted(this, new executeBatchCommandCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same binding pattern; the action name must stay in step with the method name passed to
        /// Invoke below.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/ExecuteBatchCommandUsingSqlServerDB", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ExecuteBatchCommandUsingSqlServerDB(string strMdb, string password, string[] myQuery) {
            // Three inputs with no ref values, so only index 0 carries data in the response.
            object[] results = this.Invoke("ExecuteBatchCommandUsingSqlServerDB", new object[] {
                        strMdb,
                        password,
                        myQuery});
            // Unboxing a missing bool throws instead of returning false, so a caller can tell an
            // empty response from a real false.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Uses a null userState.
        /// </summary>
        public void ExecuteBatchCommandUsingSqlServerDBAsync(string strMdb, string password, string[] myQuery) {
            this.ExecuteBatchCommandUsingSqlServerDBAsync(strMdb, password, myQuery, null);
        }
        
        /// <summary>
        /// Caches its completion delegate in a field separate from the other batch operations.
        /// </summary>
        public void ExecuteBatchCommandUsingSqlServerDBAsync(string strMdb, string password, string[] myQuery, object userState) {
            if ((this.ExecuteBatchCommandUsingSqlServerDBOperationCompleted == null)) {
                this.ExecuteBatchCommandUsingSqlServerDBOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecuteBatchCommandUsingSqlServerDBOperationCompleted);
            }
            // Starts the request; the bool result is reported through
            // ExecuteBatchCommandUsingSqlServerDBCompleted.
            this.InvokeAsync("ExecuteBatchCommandUsingSqlServerDB", new object[] {
                        strMdb,
                        password,
                        myQuery}, this.ExecuteBatchCommandUsingSqlServerDBOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when the async batch call finishes.
        /// </summary>
        private void OnExecuteBatchCommandUsingSqlServerDBOperationCompleted(object arg) {
            // With no subscriber, success and failure alike go unreported.
            if ((this.ExecuteBatchCommandUsingSqlServerDBCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the results for typed access by handlers.
                this.ExecuteBatchCommandUsingSqlServerDBCompleted(this, new ExecuteBatchCommandUsingSqlServerDBCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same binding pattern, with two string inputs.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetLastModifyDate", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime[] GetLastModifyDate(string strDirectory, string strZipFiles) {
            // strZipFiles is sent as a single string; how the server splits it into items is
            // decided on the server, not in this proxy.
            object[] results = this.Invoke("GetLastModifyDate", new object[] {
                        strDirectory,
                        strZipFiles});
            // Returns whatever DateTime array the server built; a missing array comes back as
            // null.
            return ((System.DateTime[])(results[0]));
        }
        
        /// <summary>
        /// Shortcut with a null userState.
        /// </summary>
        public void GetLastModifyDateAsync(string strDirectory, string strZipFiles) {
            this.GetLastModifyDateAsync(strDirectory, strZipFiles, null);
        }
        
        /// <summary>
        /// Lazily creates the delegate used by every GetLastModifyDate async completion on this
        /// proxy.
        /// </summary>
        public void GetLastModifyDateAsync(string strDirectory, string strZipFiles, object userState) {
            if ((this.GetLastModifyDateOperationCompleted == null)) {
                this.GetLastModifyDateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastModifyDateOperationCompleted);
            }
            // The request goes out with the same two elements, in the same order, as the blocking
            // form.
            this.InvokeAsync("GetLastModifyDate", new object[] {
                        strDirectory,
                        strZipFiles}, this.GetLastModifyDateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion callback for GetLastModifyDateAsync.
        /// </summary>
        private void OnGetLastModifyDateOperationCompleted(object arg) {
            // Results are discarded when nothing is subscribed.
            if ((this.GetLastModifyDateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Hands the raw result array, with the DateTime array at index 0, to the typed
                // event args.
                this.GetLastModifyDateCompleted(this, new GetLastModifyDateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Differs from GetLastModifyDate by adding a root folder argument before the directory.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetLastModifyDate2", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime[] GetLastModifyDate2(string strRootFolder, string strDirectory, string strFiles) {
            // Order matters: strRootFolder, then strDirectory, then strFiles, to match the method
            // signature that Invoke reflects on.
            object[] results = this.Invoke("GetLastModifyDate2", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFiles});
            // The DateTime array is returned as received, null included.
            return ((System.DateTime[])(results[0]));
        }
        
        /// <summary>
        /// Supplies a null userState.
        /// </summary>
        public void GetLastModifyDate2Async(string strRootFolder, string strDirectory, string strFiles) {
            this.GetLastModifyDate2Async(strRootFolder, strDirectory, strFiles, null);
        }
        
        /// <summary>
        /// The stored delegate for this operation is created once per proxy instance.
        /// </summary>
        public void GetLastModifyDate2Async(string strRootFolder, string strDirectory, string strFiles, object userState) {
            if ((this.GetLastModifyDate2OperationCompleted == null)) {
                this.GetLastModifyDate2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastModifyDate2OperationCompleted);
            }
            // Starts the three-argument request without blocking.
            this.InvokeAsync("GetLastModifyDate2", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFiles}, this.GetLastModifyDate2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raised once per finished GetLastModifyDate2Async call.
        /// </summary>
        private void OnGetLastModifyDate2OperationCompleted(object arg) {
            // Skipped entirely when no handler is attached.
            if ((this.GetLastModifyDate2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes results, error, cancel flag and state straight into the typed args.
                this.GetLastModifyDate2Completed(this, new GetLastModifyDate2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// This operation returns a bool and also fills two ref arrays, so its response has three
        /// elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetLastModifyDateAndCheksum", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetLastModifyDateAndCheksum(string strDirectory, string strZipFiles, ref System.DateTime[] dtLastModifyDates, ref string[] strChekSums) {
            // The caller's current arrays are sent as inputs as well as the two strings.
            object[] results = this.Invoke("GetLastModifyDateAndCheksum", new object[] {
                        strDirectory,
                        strZipFiles,
                        dtLastModifyDates,
                        strChekSums});
            // The ref argument is pointed at the new array taken from the response; the array the
            // caller passed in is not filled in place, so other references to it keep the old
            // contents.
            dtLastModifyDates = ((System.DateTime[])(results[1]));
            // Likewise strChekSums is replaced, not filled in. For a response of {true, dates,
            // sums}, the two arrays become dates and sums and the method returns true.
            strChekSums = ((string[])(results[2]));
            // The bool is read last, so a null bool throws after both ref arrays have already been
            // replaced.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Arrays are passed by value here, and the new arrays arrive only through the completed
        /// event's results.
        /// </summary>
        public void GetLastModifyDateAndCheksumAsync(string strDirectory, string strZipFiles, System.DateTime[] dtLastModifyDates, string[] strChekSums) {
            this.GetLastModifyDateAndCheksumAsync(strDirectory, strZipFiles, dtLastModifyDates, strChekSums, null);
        }
        
        /// <summary>
        /// Async starter with caller-supplied userState for matching completions.
        /// </summary>
        public void GetLastModifyDateAndCheksumAsync(string strDirectory, string strZipFiles, System.DateTime[] dtLastModifyDates, string[] strChekSums, object userState) {
            // Caches the completion delegate on first use.
            if ((this.GetLastModifyDateAndCheksumOperationCompleted == null)) {
                this.GetLastModifyDateAndCheksumOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastModifyDateAndCheksumOperationCompleted);
            }
            // Sends the same four elements as the synchronous form.
            this.InvokeAsync("GetLastModifyDateAndCheksum", new object[] {
                        strDirectory,
                        strZipFiles,
                        dtLastModifyDates,
                        strChekSums}, this.GetLastModifyDateAndCheksumOperationCompleted, userState);
        }
        
        /// <summary>
        /// Callback for the async checksum query.
        /// </summary>
        private void OnGetLastModifyDateAndCheksumOperationCompleted(object arg) {
            // Nothing is raised when no handler is subscribed.
            if ((this.GetLastModifyDateAndCheksumCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // The result array keeps the layout of the blocking call: the bool, then the
                // dates, then the checksums.
                this.GetLastModifyDateAndCheksumCompleted(this, new GetLastModifyDateAndCheksumCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns a bool and also fills a DataTable and a message through ref arguments.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetLastModifyDateAndCheksumFromFiles", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetLastModifyDateAndCheksumFromFiles(string strDirectory, string strFileNames, ref System.Data.DataTable dtFilesInfo, ref string strReturnMsg) {
            // The DataTable currently held by the caller is serialized into the request too, so a
            // large table passed in adds to the request size.
            object[] results = this.Invoke("GetLastModifyDateAndCheksumFromFiles", new object[] {
                        strDirectory,
                        strFileNames,
                        dtFilesInfo,
                        strReturnMsg});
            // The caller's reference is replaced by the DataTable taken from the response; the
            // table that was passed in is not updated.
            dtFilesInfo = ((System.Data.DataTable)(results[1]));
            // The message text at index 2 replaces strReturnMsg even on success.
            strReturnMsg = ((string)(results[2]));
            // The success flag comes from index 0, read after both ref values have been set.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// The DataTable and message are sent by value; their new values come back in the event
        /// results.
        /// </summary>
        public void GetLastModifyDateAndCheksumFromFilesAsync(string strDirectory, string strFileNames, System.Data.DataTable dtFilesInfo, string strReturnMsg) {
            this.GetLastModifyDateAndCheksumFromFilesAsync(strDirectory, strFileNames, dtFilesInfo, strReturnMsg, null);
        }
        
        /// <summary>
        /// Starts the request with an optional userState that is carried through to the event.
        /// </summary>
        public void GetLastModifyDateAndCheksumFromFilesAsync(string strDirectory, string strFileNames, System.Data.DataTable dtFilesInfo, string strReturnMsg, object userState) {
            // The delegate field is filled only once.
            if ((this.GetLastModifyDateAndCheksumFromFilesOperationCompleted == null)) {
                this.GetLastModifyDateAndCheksumFromFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastModifyDateAndCheksumFromFilesOperationCompleted);
            }
            // Packs the four arguments in signature order.
            this.InvokeAsync("GetLastModifyDateAndCheksumFromFiles", new object[] {
                        strDirectory,
                        strFileNames,
                        dtFilesInfo,
                        strReturnMsg}, this.GetLastModifyDateAndCheksumFromFilesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the files-info query.
        /// </summary>
        private void OnGetLastModifyDateAndCheksumFromFilesOperationCompleted(object arg) {
            // Discards the outcome when no one listens.
            if ((this.GetLastModifyDateAndCheksumFromFilesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the results array, laid out as bool, DataTable and message.
                this.GetLastModifyDateAndCheksumFromFilesCompleted(this, new GetLastModifyDateAndCheksumFromFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Operation with a single string input and a bool result.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/FolderExists", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool FolderExists(string strDirectory) {
            // A one-element argument array, because the operation has one parameter.
            object[] results = this.Invoke("FolderExists", new object[] {
                        strDirectory});
            // A fault or transport error throws instead of returning false, so false means only
            // the server's own answer.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState.
        /// </summary>
        public void FolderExistsAsync(string strDirectory) {
            this.FolderExistsAsync(strDirectory, null);
        }
        
        /// <summary>
        /// Async starter for FolderExists.
        /// </summary>
        public void FolderExistsAsync(string strDirectory, object userState) {
            // Creates the shared completion delegate on first use.
            if ((this.FolderExistsOperationCompleted == null)) {
                this.FolderExistsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFolderExistsOperationCompleted);
            }
            // Returns immediately; the bool arrives through FolderExistsCompleted.
            this.InvokeAsync("FolderExists", new object[] {
                        strDirectory}, this.FolderExistsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Callback for FolderExistsAsync.
        /// </summary>
        private void OnFolderExistsOperationCompleted(object arg) {
            // No handler means no notification.
            if ((this.FolderExistsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the result for typed access.
                this.FolderExistsCompleted(this, new FolderExistsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The operation name is used as written in both the action and the Invoke call, and the
        /// two must stay identical.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/IsFolderBeenUpdater", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsFolderBeenUpdater(string strDirectory) {
            // Single-argument request.
            object[] results = this.Invoke("IsFolderBeenUpdater", new object[] {
                        strDirectory});
            // The bool comes back as the only response value.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Supplies a null userState.
        /// </summary>
        public void IsFolderBeenUpdaterAsync(string strDirectory) {
            this.IsFolderBeenUpdaterAsync(strDirectory, null);
        }
        
        /// <summary>
        /// Async form with a state object for telling concurrent calls apart.
        /// </summary>
        public void IsFolderBeenUpdaterAsync(string strDirectory, object userState) {
            // Lazily sets the delegate stored for this operation.
            if ((this.IsFolderBeenUpdaterOperationCompleted == null)) {
                this.IsFolderBeenUpdaterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsFolderBeenUpdaterOperationCompleted);
            }
            // Sends the directory argument without waiting.
            this.InvokeAsync("IsFolderBeenUpdater", new object[] {
                        strDirectory}, this.IsFolderBeenUpdaterOperationCompleted, userState);
        }
        
        /// <summary>
        /// Callback when the async check finishes.
        /// </summary>
        private void OnIsFolderBeenUpdaterOperationCompleted(object arg) {
            // Outcome is lost if unsubscribed.
            if ((this.IsFolderBeenUpdaterCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies the completion fields into the typed event args.
                this.IsFolderBeenUpdaterCompleted(this, new IsFolderBeenUpdaterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes root folder, directory and file name as three separate strings; joining them into
        /// a path is left to the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/FileExists", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool FileExists(string strRootFolder, string strDirectory, string strFileToReview) {
            // The arguments keep the order root, directory, file.
            object[] results = this.Invoke("FileExists", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileToReview});
            // Returns the server's bool; a missing value throws while unboxing.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Sets userState to null.
        /// </summary>
        public void FileExistsAsync(string strRootFolder, string strDirectory, string strFileToReview) {
            this.FileExistsAsync(strRootFolder, strDirectory, strFileToReview, null);
        }
        
        /// <summary>
        /// Starts the file check in the background.
        /// </summary>
        public void FileExistsAsync(string strRootFolder, string strDirectory, string strFileToReview, object userState) {
            // The completion delegate is created once and then reused.
            if ((this.FileExistsOperationCompleted == null)) {
                this.FileExistsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileExistsOperationCompleted);
            }
            // Three-element request, the same as the blocking form.
            this.InvokeAsync("FileExists", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileToReview}, this.FileExistsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for FileExistsAsync.
        /// </summary>
        private void OnFileExistsOperationCompleted(object arg) {
            // Dropped without a handler.
            if ((this.FileExistsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the raw results through to the typed args.
                this.FileExistsCompleted(this, new FileExistsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes the same three inputs as FileExists but returns a string built by the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetMapPath", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetMapPath(string strRootFolder, string strDirectory, string strFileToReview) {
            // Sends root, directory and file in signature order.
            object[] results = this.Invoke("GetMapPath", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileToReview});
            // A string cast never fails on null, so a missing path comes back as null rather than
            // throwing.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Supplies a null userState.
        /// </summary>
        public void GetMapPathAsync(string strRootFolder, string strDirectory, string strFileToReview) {
            this.GetMapPathAsync(strRootFolder, strDirectory, strFileToReview, null);
        }
        
        /// <summary>
        /// Async form of GetMapPath.
        /// </summary>
        public void GetMapPathAsync(string strRootFolder, string strDirectory, string strFileToReview, object userState) {
            // Sets up the stored delegate once.
            if ((this.GetMapPathOperationCompleted == null)) {
                this.GetMapPathOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMapPathOperationCompleted);
            }
            // Returns before the server replies.
            this.InvokeAsync("GetMapPath", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileToReview}, this.GetMapPathOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when the path request finishes.
        /// </summary>
        private void OnGetMapPathOperationCompleted(object arg) {
            // Nothing happens if no handler is attached.
            if ((this.GetMapPathCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the string result for the event.
                this.GetMapPathCompleted(this, new GetMapPathCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Unlike FileExists, this operation takes a single internal path plus a file name, and it
        /// reports a message through a ref argument.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/FileExists2", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool FileExists2(string strInternalDirectoryPath, string strFileName, ref string strReturnMsg) {
            // strReturnMsg is also sent as an input value.
            object[] results = this.Invoke("FileExists2", new object[] {
                        strInternalDirectoryPath,
                        strFileName,
                        strReturnMsg});
            // strReturnMsg is replaced by the response text before the bool is read.
            strReturnMsg = ((string)(results[1]));
            // If unboxing the bool fails, strReturnMsg has already been overwritten.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// The message is passed by value in the async form.
        /// </summary>
        public void FileExists2Async(string strInternalDirectoryPath, string strFileName, string strReturnMsg) {
            this.FileExists2Async(strInternalDirectoryPath, strFileName, strReturnMsg, null);
        }
        
        /// <summary>
        /// Async starter with caller state.
        /// </summary>
        public void FileExists2Async(string strInternalDirectoryPath, string strFileName, string strReturnMsg, object userState) {
            // Creates this operation's delegate on first use.
            if ((this.FileExists2OperationCompleted == null)) {
                this.FileExists2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnFileExists2OperationCompleted);
            }
            // Non-blocking request with the same three elements.
            this.InvokeAsync("FileExists2", new object[] {
                        strInternalDirectoryPath,
                        strFileName,
                        strReturnMsg}, this.FileExists2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Callback for FileExists2Async.
        /// </summary>
        private void OnFileExists2OperationCompleted(object arg) {
            // Without a handler, the bool and the message are both discarded.
            if ((this.FileExists2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results hold the bool at index 0 and the message at index 1.
                this.FileExists2Completed(this, new FileExists2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns the server's string for a file named by root folder, directory and file.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetProductVersionFromTextFile", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetProductVersionFromTextFile(string strRootFolder, string strDirectory, string strFileToReview) {
            // Arguments are ordered as in the signature.
            object[] results = this.Invoke("GetProductVersionFromTextFile", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileToReview});
            // A null reply stays null; callers should check before parsing it.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Uses a null userState.
        /// </summary>
        public void GetProductVersionFromTextFileAsync(string strRootFolder, string strDirectory, string strFileToReview) {
            this.GetProductVersionFromTextFileAsync(strRootFolder, strDirectory, strFileToReview, null);
        }
        
        /// <summary>
        /// Async starter for the version lookup.
        /// </summary>
        public void GetProductVersionFromTextFileAsync(string strRootFolder, string strDirectory, string strFileToReview, object userState) {
            // The delegate is stored once per proxy.
            if ((this.GetProductVersionFromTextFileOperationCompleted == null)) {
                this.GetProductVersionFromTextFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetProductVersionFromTextFileOperationCompleted);
            }
            // Sends the request and returns immediately.
            this.InvokeAsync("GetProductVersionFromTextFile", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileToReview}, this.GetProductVersionFromTextFileOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the version lookup.
        /// </summary>
        private void OnGetProductVersionFromTextFileOperationCompleted(object arg) {
            // Skipped when nothing listens.
            if ((this.GetProductVersionFromTextFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the completion data to the typed args.
                this.GetProductVersionFromTextFileCompleted(this, new GetProductVersionFromTextFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Two string inputs, with a DataSet returned.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetFilesInformationOfDirectory", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetFilesInformationOfDirectory(string strRootFolder, string strDirectoryName) {
            // Root folder and directory name are sent as separate elements.
            object[] results = this.Invoke("GetFilesInformationOfDirectory", new object[] {
                        strRootFolder,
                        strDirectoryName});
            // A null DataSet passes through unchanged.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Shortcut with a null userState.
        /// </summary>
        public void GetFilesInformationOfDirectoryAsync(string strRootFolder, string strDirectoryName) {
            this.GetFilesInformationOfDirectoryAsync(strRootFolder, strDirectoryName, null);
        }
        
        /// <summary>
        /// Async form with caller-supplied state.
        /// </summary>
        public void GetFilesInformationOfDirectoryAsync(string strRootFolder, string strDirectoryName, object userState) {
            // Lazily creates the stored completion delegate.
            if ((this.GetFilesInformationOfDirectoryOperationCompleted == null)) {
                this.GetFilesInformationOfDirectoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFilesInformationOfDirectoryOperationCompleted);
            }
            // Starts the two-argument request.
            this.InvokeAsync("GetFilesInformationOfDirectory", new object[] {
                        strRootFolder,
                        strDirectoryName}, this.GetFilesInformationOfDirectoryOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when the directory listing finishes.
        /// </summary>
        private void OnGetFilesInformationOfDirectoryOperationCompleted(object arg) {
            // No handler means the DataSet and any error are dropped.
            if ((this.GetFilesInformationOfDirectoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the results for typed access.
                this.GetFilesInformationOfDirectoryCompleted(this, new GetFilesInformationOfDirectoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns a DataSet and also fills a message through the ref argument strMsg.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetFilesOfDirectoryTree", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetFilesOfDirectoryTree(string strRootFolder, string strInternalDirectoryPath, string strSearchPattern, ref string strMsg) {
            // The current strMsg is sent along with the root folder, internal path and search
            // pattern.
            object[] results = this.Invoke("GetFilesOfDirectoryTree", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strSearchPattern,
                        strMsg});
            // strMsg is overwritten with the response text at index 1 before the DataSet is
            // returned.
            strMsg = ((string)(results[1]));
            // The DataSet may be null, for example when the server returns only a message.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// strMsg is passed by value; the server's message comes back through the completed event.
        /// </summary>
        public void GetFilesOfDirectoryTreeAsync(string strRootFolder, string strInternalDirectoryPath, string strSearchPattern, string strMsg) {
            this.GetFilesOfDirectoryTreeAsync(strRootFolder, strInternalDirectoryPath, strSearchPattern, strMsg, null);
        }
        
        /// <summary>
        /// Async starter with optional state.
        /// </summary>
        public void GetFilesOfDirectoryTreeAsync(string strRootFolder, string strInternalDirectoryPath, string strSearchPattern, string strMsg, object userState) {
            // The completion delegate is created once and kept for later calls.
            if ((this.GetFilesOfDirectoryTreeOperationCompleted == null)) {
                this.GetFilesOfDirectoryTreeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFilesOfDirectoryTreeOperationCompleted);
            }
            // Packs four arguments in the same order as the blocking call.
            this.InvokeAsync("GetFilesOfDirectoryTree", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strSearchPattern,
                        strMsg}, this.GetFilesOfDirectoryTreeOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion callback for the directory-tree query.
        /// </summary>
        private void OnGetFilesOfDirectoryTreeOperationCompleted(object arg) {
            // Nothing is raised without a subscriber.
            if ((this.GetFilesOfDirectoryTreeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results keep the blocking layout: the DataSet, then the message.
                this.GetFilesOfDirectoryTreeCompleted(this, new GetFilesOfDirectoryTreeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
