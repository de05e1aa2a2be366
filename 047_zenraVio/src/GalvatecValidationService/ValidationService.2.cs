/*
 * Calls a remote SOAP service over HTTP for license, package, customer and setup-file data, on top
 * of SoapHttpClientProtocol. Operations come in up to three styles: a blocking method that calls
 * Invoke, a Begin/End pair where End must get the IAsyncResult from the matching Begin, and an
 * ...Async pair that returns at once and reports through a completion event. Arguments go out as
 * an object array in the parameter order of the attributed method. Replies come back as an object
 * array: slot 0 holds the return value and later slots hold the ref or out values in declaration
 * order. Each ...OperationCompleted delegate field is created on first use and then reused by
 * later calls on the same instance.
 */
namespace zenraVio.GalvatecValidationService {
    using System.Data;
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    public partial class ValidationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Returns at once after queuing the request with strMsg as its only value. The reply is
        /// read by passing the returned IAsyncResult to EndGetAllPackageModuleAndOfficeStructure,
        /// and a fault from the call is thrown there, not here.
        /// </summary>
        public System.IAsyncResult BeginGetAllPackageModuleAndOfficeStructure(string strMsg, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllPackageModuleAndOfficeStructure", new object[] {
                        strMsg}, callback, asyncState);
        }
        
        /// <summary>
        /// strMsg comes back through out because Begin copied it into the request array, where it
        /// can't be updated in place. The value in slot 1 is whatever the service returned for that
        /// parameter.
        /// </summary>
        public System.Data.DataSet EndGetAllPackageModuleAndOfficeStructure(System.IAsyncResult asyncResult, out string strMsg) {
            object[] results = this.EndInvoke(asyncResult);
            // A null in slot 1 gives a null string. An element of any other type throws
            // InvalidCastException before the DataSet is read.
            strMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState, so the completed event can't tell this call apart from
        /// other calls started the same way.
        /// </summary>
        public void GetAllPackageModuleAndOfficeStructureAsync(string strMsg) {
            this.GetAllPackageModuleAndOfficeStructureAsync(strMsg, null);
        }
        
        public void GetAllPackageModuleAndOfficeStructureAsync(string strMsg, object userState) {
            // The callback is built only once and stored in the field, so later calls on this
            // instance reuse the same delegate instead of allocating a new one.
            if ((this.GetAllPackageModuleAndOfficeStructureOperationCompleted == null)) {
                this.GetAllPackageModuleAndOfficeStructureOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllPackageModuleAndOfficeStructureOperationCompleted);
            }
            // userState travels with the request unchanged and reaches the completed handler.
            // Callers with several calls in flight can use it to match each reply to its request.
            this.InvokeAsync("GetAllPackageModuleAndOfficeStructure", new object[] {
                        strMsg}, this.GetAllPackageModuleAndOfficeStructureOperationCompleted, userState);
        }
        
        /// <summary>
        /// Receives the InvokeCompletedEventArgs built by the base class and raises the typed
        /// event. With no handler attached, the reply is dropped silently, and so is any error.
        /// </summary>
        private void OnGetAllPackageModuleAndOfficeStructureOperationCompleted(object arg) {
            if ((this.GetAllPackageModuleAndOfficeStructureCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are copied over as they are. When Error
                // is set, the handler should check it before using the results.
                this.GetAllPackageModuleAndOfficeStructureCompleted(this, new GetAllPackageModuleAndOfficeStructureCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The first argument is the SOAPAction header value. Literal use with Wrapped style puts
        /// one element named after the operation, in RequestNamespace, into the body, with one
        /// child per parameter. The string passed to Invoke below must equal this method's name,
        /// because the base class looks up these settings by that name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetLicensesAndPackagesDataByCustomer", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetLicensesAndPackagesDataByCustomer(string strCustomerName) {
            // Blocks until the reply arrives or the client's Timeout expires. A SOAP fault from
            // the service is thrown as an exception, not returned.
            object[] results = this.Invoke("GetLicensesAndPackagesDataByCustomer", new object[] {
                        strCustomerName});
            // A null in slot 0 passes through as a null DataSet. Any other non-DataSet type throws
            // InvalidCastException.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Sends the same request as the blocking version but returns at once. If callback isn't
        /// null it runs when the reply is ready, and asyncState is exposed as the AsyncState of the
        /// returned IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginGetLicensesAndPackagesDataByCustomer(string strCustomerName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLicensesAndPackagesDataByCustomer", new object[] {
                        strCustomerName}, callback, asyncState);
        }
        
        /// <summary>
        /// If the call started by the matching Begin hasn't finished, this waits for it. Errors
        /// from the call surface here, not in Begin.
        /// </summary>
        public System.Data.DataSet EndGetLicensesAndPackagesDataByCustomer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState, the same as the other single-argument ...Async
        /// overloads.
        /// </summary>
        public void GetLicensesAndPackagesDataByCustomerAsync(string strCustomerName) {
            this.GetLicensesAndPackagesDataByCustomerAsync(strCustomerName, null);
        }
        
        public void GetLicensesAndPackagesDataByCustomerAsync(string strCustomerName, object userState) {
            // The delegate is created lazily on the first asynchronous call and kept for later
            // ones.
            if ((this.GetLicensesAndPackagesDataByCustomerOperationCompleted == null)) {
                this.GetLicensesAndPackagesDataByCustomerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLicensesAndPackagesDataByCustomerOperationCompleted);
            }
            // Control comes back to the caller at once. The result is delivered only through
            // OnGetLicensesAndPackagesDataByCustomerOperationCompleted.
            this.InvokeAsync("GetLicensesAndPackagesDataByCustomer", new object[] {
                        strCustomerName}, this.GetLicensesAndPackagesDataByCustomerOperationCompleted, userState);
        }
        
        /// <summary>
        /// This only raises GetLicensesAndPackagesDataByCustomerCompleted. It does no unpacking of
        /// its own, so any slot handling is left to the typed event args.
        /// </summary>
        private void OnGetLicensesAndPackagesDataByCustomerOperationCompleted(object arg) {
            if ((this.GetLicensesAndPackagesDataByCustomerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLicensesAndPackagesDataByCustomerCompleted(this, new GetLicensesAndPackagesDataByCustomerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The result is one string, already formatted by the service. The client gets no typed
        /// object and must parse the text itself.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetCustomerDataByLicenseIdInJSONFormat", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetCustomerDataByLicenseIdInJSONFormat(string strLicId) {
            // strLicId is sent exactly as given. Any format check on the license id happens on the
            // service side, not here.
            object[] results = this.Invoke("GetCustomerDataByLicenseIdInJSONFormat", new object[] {
                        strLicId});
            // A null in slot 0 comes back as null, so callers should check for it before parsing.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Same single request value as the blocking call. The string result is collected later by
        /// EndGetCustomerDataByLicenseIdInJSONFormat.
        /// </summary>
        public System.IAsyncResult BeginGetCustomerDataByLicenseIdInJSONFormat(string strLicId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCustomerDataByLicenseIdInJSONFormat", new object[] {
                        strLicId}, callback, asyncState);
        }
        
        /// <summary>
        /// Has no out parameters because the operation has no ref values. Only slot 0 is read.
        /// </summary>
        public string EndGetCustomerDataByLicenseIdInJSONFormat(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetCustomerDataByLicenseIdInJSONFormatAsync(string strLicId) {
            this.GetCustomerDataByLicenseIdInJSONFormatAsync(strLicId, null);
        }
        
        /// <summary>
        /// The callback field is filled on first use. The reply reaches
        /// GetCustomerDataByLicenseIdInJSONFormatCompleted through the handler below.
        /// </summary>
        public void GetCustomerDataByLicenseIdInJSONFormatAsync(string strLicId, object userState) {
            if ((this.GetCustomerDataByLicenseIdInJSONFormatOperationCompleted == null)) {
                this.GetCustomerDataByLicenseIdInJSONFormatOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCustomerDataByLicenseIdInJSONFormatOperationCompleted);
            }
            this.InvokeAsync("GetCustomerDataByLicenseIdInJSONFormat", new object[] {
                        strLicId}, this.GetCustomerDataByLicenseIdInJSONFormatOperationCompleted, userState);
        }
        
        /// <summary>
        /// With no subscriber, the string result and any error are thrown away without notice.
        /// </summary>
        private void OnGetCustomerDataByLicenseIdInJSONFormatOperationCompleted(object arg) {
            if ((this.GetCustomerDataByLicenseIdInJSONFormatCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCustomerDataByLicenseIdInJSONFormatCompleted(this, new GetCustomerDataByLicenseIdInJSONFormatCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The two ref strings are request values as well as reply values. The service receives
        /// whatever the caller holds in them, and both may be replaced.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetNewestGalvatecOnRevitWebSetupHttpPath", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetNewestGalvatecOnRevitWebSetupHttpPath(string strGalvatecOnRevitProductName, ref string strAdditionalSetupInfo, ref string strReturnMsg) {
            // Both ref strings go out after the product name, in parameter order. Reordering this
            // array would send each value under another parameter's element name.
            object[] results = this.Invoke("GetNewestGalvatecOnRevitWebSetupHttpPath", new object[] {
                        strGalvatecOnRevitProductName,
                        strAdditionalSetupInfo,
                        strReturnMsg});
            // The caller's ref variables change only after Invoke has returned. If Invoke throws,
            // both keep their values from before the call.
            strAdditionalSetupInfo = ((string)(results[1]));
            strReturnMsg = ((string)(results[2]));
            // For a reply array {"P", "A", "M"}, this returns "P" and sets strAdditionalSetupInfo
            // to "A" and strReturnMsg to "M".
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// The ref values are taken by value here. Their updated values must be read from the out
        /// parameters of EndGetNewestGalvatecOnRevitWebSetupHttpPath.
        /// </summary>
        public System.IAsyncResult BeginGetNewestGalvatecOnRevitWebSetupHttpPath(string strGalvatecOnRevitProductName, string strAdditionalSetupInfo, string strReturnMsg, System.AsyncCallback callback, object asyncState) {
            // Builds the array in the same order as the blocking method, so the service sees the
            // same request body.
            return this.BeginInvoke("GetNewestGalvatecOnRevitWebSetupHttpPath", new object[] {
                        strGalvatecOnRevitProductName,
                        strAdditionalSetupInfo,
                        strReturnMsg}, callback, asyncState);
        }
        
        /// <summary>
        /// Uses the same slot layout as the blocking version: 0 is the path, 1 the additional setup
        /// info and 2 the return message.
        /// </summary>
        public string EndGetNewestGalvatecOnRevitWebSetupHttpPath(System.IAsyncResult asyncResult, out string strAdditionalSetupInfo, out string strReturnMsg) {
            object[] results = this.EndInvoke(asyncResult);
            strAdditionalSetupInfo = ((string)(results[1]));
            strReturnMsg = ((string)(results[2]));
            return ((string)(results[0]));
        }
        
        public void GetNewestGalvatecOnRevitWebSetupHttpPathAsync(string strGalvatecOnRevitProductName, string strAdditionalSetupInfo, string strReturnMsg) {
            this.GetNewestGalvatecOnRevitWebSetupHttpPathAsync(strGalvatecOnRevitProductName, strAdditionalSetupInfo, strReturnMsg, null);
        }
        
        /// <summary>
        /// The two ref-style strings are inputs only here. Their updated values arrive in
        /// invokeArgs.Results, at slots 1 and 2, when the completed event fires.
        /// </summary>
        public void GetNewestGalvatecOnRevitWebSetupHttpPathAsync(string strGalvatecOnRevitProductName, string strAdditionalSetupInfo, string strReturnMsg, object userState) {
            if ((this.GetNewestGalvatecOnRevitWebSetupHttpPathOperationCompleted == null)) {
                this.GetNewestGalvatecOnRevitWebSetupHttpPathOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNewestGalvatecOnRevitWebSetupHttpPathOperationCompleted);
            }
            this.InvokeAsync("GetNewestGalvatecOnRevitWebSetupHttpPath", new object[] {
                        strGalvatecOnRevitProductName,
                        strAdditionalSetupInfo,
                        strReturnMsg}, this.GetNewestGalvatecOnRevitWebSetupHttpPathOperationCompleted, userState);
        }
        
        /// <summary>
        /// Passes the full Results array, including both returned strings, on to the typed event
        /// args.
        /// </summary>
        private void OnGetNewestGalvatecOnRevitWebSetupHttpPathOperationCompleted(object arg) {
            if ((this.GetNewestGalvatecOnRevitWebSetupHttpPathCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetNewestGalvatecOnRevitWebSetupHttpPathCompleted(this, new GetNewestGalvatecOnRevitWebSetupHttpPathCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// User name and password go out as two plain child elements of the request body, in that
        /// order.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetWebSetupsListInJSONFormat", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetWebSetupsListInJSONFormat(string strUser, string strPassword) {
            // Array position decides which parameter a value belongs to. Swapping the two entries
            // would send the password as strUser.
            object[] results = this.Invoke("GetWebSetupsListInJSONFormat", new object[] {
                        strUser,
                        strPassword});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Same two request values as the blocking call. The string result is read with
        /// EndGetWebSetupsListInJSONFormat.
        /// </summary>
        public System.IAsyncResult BeginGetWebSetupsListInJSONFormat(string strUser, string strPassword, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWebSetupsListInJSONFormat", new object[] {
                        strUser,
                        strPassword}, callback, asyncState);
        }
        
        /// <summary>
        /// Only slot 0 is read because this operation returns no ref values.
        /// </summary>
        public string EndGetWebSetupsListInJSONFormat(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetWebSetupsListInJSONFormatAsync(string strUser, string strPassword) {
            this.GetWebSetupsListInJSONFormatAsync(strUser, strPassword, null);
        }
        
        /// <summary>
        /// Lazily sets up the shared callback, then queues the request. userState reaches
        /// GetWebSetupsListInJSONFormatCompleted unchanged.
        /// </summary>
        public void GetWebSetupsListInJSONFormatAsync(string strUser, string strPassword, object userState) {
            if ((this.GetWebSetupsListInJSONFormatOperationCompleted == null)) {
                this.GetWebSetupsListInJSONFormatOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWebSetupsListInJSONFormatOperationCompleted);
            }
            this.InvokeAsync("GetWebSetupsListInJSONFormat", new object[] {
                        strUser,
                        strPassword}, this.GetWebSetupsListInJSONFormatOperationCompleted, userState);
        }
        
        /// <summary>
        /// Drops the reply when no handler is attached, the same as every other handler here.
        /// </summary>
        private void OnGetWebSetupsListInJSONFormatOperationCompleted(object arg) {
            if ((this.GetWebSetupsListInJSONFormatCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetWebSetupsListInJSONFormatCompleted(this, new GetWebSetupsListInJSONFormatCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The operation takes no parameters, so the request body is just the empty wrapper
        /// element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetWebFilesListInJSONFormat", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetWebFilesListInJSONFormat() {
            // An empty array, not null, is passed so the base class has a parameter list that
            // matches the method's zero parameters.
            object[] results = this.Invoke("GetWebFilesListInJSONFormat", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// No request values, so only the callback and state are passed through.
        /// </summary>
        public System.IAsyncResult BeginGetWebFilesListInJSONFormat(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetWebFilesListInJSONFormat", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Reads slot 0 only. A null result stays null.
        /// </summary>
        public string EndGetWebFilesListInJSONFormat(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetWebFilesListInJSONFormatAsync() {
            // Forwards with a null userState.
            this.GetWebFilesListInJSONFormatAsync(null);
        }
        
        public void GetWebFilesListInJSONFormatAsync(object userState) {
            // Creates the callback once per instance and then reuses it.
            if ((this.GetWebFilesListInJSONFormatOperationCompleted == null)) {
                this.GetWebFilesListInJSONFormatOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetWebFilesListInJSONFormatOperationCompleted);
            }
            this.InvokeAsync("GetWebFilesListInJSONFormat", new object[0], this.GetWebFilesListInJSONFormatOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the base-class completion args in the typed args for
        /// GetWebFilesListInJSONFormatCompleted.
        /// </summary>
        private void OnGetWebFilesListInJSONFormatOperationCompleted(object arg) {
            if ((this.GetWebFilesListInJSONFormatCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetWebFilesListInJSONFormatCompleted(this, new GetWebFilesListInJSONFormatCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// strError is sent to the service and then overwritten with the value in slot 1. A message
        /// left in it from an earlier call is replaced, not kept.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetCVSNumber", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetCVSNumber(ref string strError) {
            // strError is the only request value. The number itself comes back as a string in slot
            // 0, not as a numeric type.
            object[] results = this.Invoke("GetCVSNumber", new object[] {
                        strError});
            // Assigned before the return value is read, so strError is already updated even if the
            // cast of slot 0 then fails.
            strError = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// strError is copied into the request by value. Its reply value is read from the out
        /// parameter of EndGetCVSNumber.
        /// </summary>
        public System.IAsyncResult BeginGetCVSNumber(string strError, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCVSNumber", new object[] {
                        strError}, callback, asyncState);
        }
        
        /// <summary>
        /// Uses the same slot layout as GetCVSNumber: 0 is the result string and 1 the returned
        /// error text.
        /// </summary>
        public string EndGetCVSNumber(System.IAsyncResult asyncResult, out string strError) {
            object[] results = this.EndInvoke(asyncResult);
            strError = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void GetCVSNumberAsync(string strError) {
            this.GetCVSNumberAsync(strError, null);
        }
        
        public void GetCVSNumberAsync(string strError, object userState) {
            // The callback field is filled lazily on the first call and reused afterwards.
            if ((this.GetCVSNumberOperationCompleted == null)) {
                this.GetCVSNumberOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCVSNumberOperationCompleted);
            }
            this.InvokeAsync("GetCVSNumber", new object[] {
                        strError}, this.GetCVSNumberOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetCVSNumberCompleted with the raw Results. The returned strError sits in slot 1
        /// of those results.
        /// </summary>
        private void OnGetCVSNumberOperationCompleted(object arg) {
            if ((this.GetCVSNumberCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCVSNumberCompleted(this, new GetCVSNumberCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends five values in parameter order. The three ref parameters, strNewStringFP,
        /// iLicenseId and strReturnMsg, come back in slots 1 to 3, and the success flag is in slot
        /// 0.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/ActivateLicense", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ActivateLicense(string strBaseCode, string strStringRequestFP, ref string strNewStringFP, ref int iLicenseId, ref string strReturnMsg) {
            // iLicenseId is boxed into the array, so the service gets its current value. The
            // caller's variable changes only through the assignment below.
            object[] results = this.Invoke("ActivateLicense", new object[] {
                        strBaseCode,
                        strStringRequestFP,
                        strNewStringFP,
                        iLicenseId,
                        strReturnMsg});
            // For a reply array {true, "X", 42, "OK"}, strNewStringFP becomes "X", iLicenseId
            // becomes 42, strReturnMsg becomes "OK" and the method returns true.
            strNewStringFP = ((string)(results[1]));
            // Unboxing needs an int in slot 2. A null there throws NullReferenceException, and any
            // other type throws InvalidCastException.
            iLicenseId = ((int)(results[2]));
            strReturnMsg = ((string)(results[3]));
            // The bool in slot 0 follows the same unboxing rule. By this point the three ref
            // variables have already been assigned.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// The ref-style values are taken by value. Their updated values are read from the out
        /// parameters of EndActivateLicense.
        /// </summary>
        public System.IAsyncResult BeginActivateLicense(string strBaseCode, string strStringRequestFP, string strNewStringFP, int iLicenseId, string strReturnMsg, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ActivateLicense", new object[] {
                        strBaseCode,
                        strStringRequestFP,
                        strNewStringFP,
                        iLicenseId,
                        strReturnMsg}, callback, asyncState);
        }
        
        /// <summary>
        /// Slot layout is the same as ActivateLicense. The three outs are assigned before the flag
        /// is unboxed, so a bad slot 0 still leaves them set.
        /// </summary>
        public bool EndActivateLicense(System.IAsyncResult asyncResult, out string strNewStringFP, out int iLicenseId, out string strReturnMsg) {
            object[] results = this.EndInvoke(asyncResult);
            strNewStringFP = ((string)(results[1]));
            iLicenseId = ((int)(results[2]));
            strReturnMsg = ((string)(results[3]));
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void ActivateLicenseAsync(string strBaseCode, string strStringRequestFP, string strNewStringFP, int iLicenseId, string strReturnMsg) {
            this.ActivateLicenseAsync(strBaseCode, strStringRequestFP, strNewStringFP, iLicenseId, strReturnMsg, null);
        }
        
        /// <summary>
        /// The three ref-style values are sent as inputs only. Their new values reach
        /// ActivateLicenseCompleted in Results, at slots 1 to 3.
        /// </summary>
        public void ActivateLicenseAsync(string strBaseCode, string strStringRequestFP, string strNewStringFP, int iLicenseId, string strReturnMsg, object userState) {
            if ((this.ActivateLicenseOperationCompleted == null)) {
                this.ActivateLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivateLicenseOperationCompleted);
            }
            this.InvokeAsync("ActivateLicense", new object[] {
                        strBaseCode,
                        strStringRequestFP,
                        strNewStringFP,
                        iLicenseId,
                        strReturnMsg}, this.ActivateLicenseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Drops the activation result when no handler is attached.
        /// </summary>
        private void OnActivateLicenseOperationCompleted(object arg) {
            if ((this.ActivateLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ActivateLicenseCompleted(this, new ActivateLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Has the same ref values and reply layout as ActivateLicense but one input fewer. The
        /// request array starts with strStringRequestFP, and slots 1 to 3 still hold the ref
        /// values.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/ExtendLicense", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ExtendLicense(string strStringRequestFP, ref string strNewStringFP, ref int iLicenseId, ref string strReturnMsg) {
            // Four values go out in parameter order. Dropping or reordering one would shift every
            // later value onto the wrong element.
            object[] results = this.Invoke("ExtendLicense", new object[] {
                        strStringRequestFP,
                        strNewStringFP,
                        iLicenseId,
                        strReturnMsg});
            strNewStringFP = ((string)(results[1]));
            // Unboxing needs an int in slot 2. A null throws NullReferenceException.
            iLicenseId = ((int)(results[2]));
            strReturnMsg = ((string)(results[3]));
            // For a reply array {false, "F", 0, "msg"}, the method returns false after setting
            // strNewStringFP to "F", iLicenseId to 0 and strReturnMsg to "msg".
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// The ref-style values are taken by value here. Their updated values come from
        /// EndExtendLicense.
        /// </summary>
        public System.IAsyncResult BeginExtendLicense(string strStringRequestFP, string strNewStringFP, int iLicenseId, string strReturnMsg, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ExtendLicense", new object[] {
                        strStringRequestFP,
                        strNewStringFP,
                        iLicenseId,
                        strReturnMsg}, callback, asyncState);
        }
        
        /// <summary>
        /// Assigns the three outs in slot order before the flag is read, just as the blocking
        /// version does.
        /// </summary>
        public bool EndExtendLicense(System.IAsyncResult asyncResult, out string strNewStringFP, out int iLicenseId, out string strReturnMsg) {
            object[] results = this.EndInvoke(asyncResult);
            strNewStringFP = ((string)(results[1]));
            iLicenseId = ((int)(results[2]));
            strReturnMsg = ((string)(results[3]));
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void ExtendLicenseAsync(string strStringRequestFP, string strNewStringFP, int iLicenseId, string strReturnMsg) {
            this.ExtendLicenseAsync(strStringRequestFP, strNewStringFP, iLicenseId, strReturnMsg, null);
        }
        
        /// <summary>
        /// Creates the callback once per instance, then queues the four values in the same order as
        /// the blocking call.
        /// </summary>
        public void ExtendLicenseAsync(string strStringRequestFP, string strNewStringFP, int iLicenseId, string strReturnMsg, object userState) {
            if ((this.ExtendLicenseOperationCompleted == null)) {
                this.ExtendLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExtendLicenseOperationCompleted);
            }
            this.InvokeAsync("ExtendLicense", new object[] {
                        strStringRequestFP,
                        strNewStringFP,
                        iLicenseId,
                        strReturnMsg}, this.ExtendLicenseOperationCompleted, userState);
        }
        
        /// <summary>
        /// Passes Results, Error, Cancelled and UserState on to ExtendLicenseCompleted without
        /// changing them.
        /// </summary>
        private void OnExtendLicenseOperationCompleted(object arg) {
            if ((this.ExtendLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExtendLicenseCompleted(this, new ExtendLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The check runs on the service, so each call costs a network round trip. The client
        /// passes strBaseCodePiece on without checking it first.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/IsPieceOfBaseCodeValid", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsPieceOfBaseCodeValid(string strBaseCodePiece) {
            object[] results = this.Invoke("IsPieceOfBaseCodeValid", new object[] {
                        strBaseCodePiece});
            // A null in slot 0 makes the unboxing throw instead of returning false.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Starts the same remote check without blocking. The answer is read through
        /// EndIsPieceOfBaseCodeValid.
        /// </summary>
        public System.IAsyncResult BeginIsPieceOfBaseCodeValid(string strBaseCodePiece, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsPieceOfBaseCodeValid", new object[] {
                        strBaseCodePiece}, callback, asyncState);
        }
        
        /// <summary>
        /// Errors from the remote check are thrown here, not returned as false.
        /// </summary>
        public bool EndIsPieceOfBaseCodeValid(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void IsPieceOfBaseCodeValidAsync(string strBaseCodePiece) {
            this.IsPieceOfBaseCodeValidAsync(strBaseCodePiece, null);
        }
        
        public void IsPieceOfBaseCodeValidAsync(string strBaseCodePiece, object userState) {
            // Builds the shared callback on first use, then starts the request.
            if ((this.IsPieceOfBaseCodeValidOperationCompleted == null)) {
                this.IsPieceOfBaseCodeValidOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsPieceOfBaseCodeValidOperationCompleted);
            }
            this.InvokeAsync("IsPieceOfBaseCodeValid", new object[] {
                        strBaseCodePiece}, this.IsPieceOfBaseCodeValidOperationCompleted, userState);
        }
        
        /// <summary>
        /// The bool result reaches IsPieceOfBaseCodeValidCompleted only if a handler is attached.
        /// </summary>
        private void OnIsPieceOfBaseCodeValidOperationCompleted(object arg) {
            if ((this.IsPieceOfBaseCodeValidCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsPieceOfBaseCodeValidCompleted(this, new IsPieceOfBaseCodeValidCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The format check is done by the service. This method only sends strBaseCodeToCheck and
        /// unboxes the answer.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/IsBaseCodeInValidFormat", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsBaseCodeInValidFormat(string strBaseCodeToCheck) {
            object[] results = this.Invoke("IsBaseCodeInValidFormat", new object[] {
                        strBaseCodeToCheck});
            // Slot 0 must hold a bool. A missing value throws instead of being treated as false.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Sends the same single value as the blocking call and returns at once.
        /// </summary>
        public System.IAsyncResult BeginIsBaseCodeInValidFormat(string strBaseCodeToCheck, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsBaseCodeInValidFormat", new object[] {
                        strBaseCodeToCheck}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks if the reply isn't in yet, then unboxes slot 0.
        /// </summary>
        public bool EndIsBaseCodeInValidFormat(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void IsBaseCodeInValidFormatAsync(string strBaseCodeToCheck) {
            // Forwards with a null userState.
            this.IsBaseCodeInValidFormatAsync(strBaseCodeToCheck, null);
        }
        
        public void IsBaseCodeInValidFormatAsync(string strBaseCodeToCheck, object userState) {
            // The callback delegate is created once and reused by every later call on this
            // instance.
            if ((this.IsBaseCodeInValidFormatOperationCompleted == null)) {
                this.IsBaseCodeInValidFormatOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsBaseCodeInValidFormatOperationCompleted);
            }
            this.InvokeAsync("IsBaseCodeInValidFormat", new object[] {
                        strBaseCodeToCheck}, this.IsBaseCodeInValidFormatOperationCompleted, userState);
        }
        
        /// <summary>
        /// Drops the reply without notice when no handler is attached.
        /// </summary>
        private void OnIsBaseCodeInValidFormatOperationCompleted(object arg) {
            if ((this.IsBaseCodeInValidFormatCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsBaseCodeInValidFormatCompleted(this, new IsBaseCodeInValidFormatCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The DataSet argument goes into the request body and the service answers with a separate
        /// DataSet. The argument reference isn't reassigned, so the caller's variable still points
        /// to the object it passed.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetHttpFileInfoDSFromHttpFileWrapperDS", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetHttpFileInfoDSFromHttpFileWrapperDS(System.Data.DataSet dsHttpFileWrappers, ref string strReturnMsg) {
            // strReturnMsg follows the DataSet in the array, matching the parameter order the
            // attribute's method declares.
            object[] results = this.Invoke("GetHttpFileInfoDSFromHttpFileWrapperDS", new object[] {
                        dsHttpFileWrappers,
                        strReturnMsg});
            // strReturnMsg is replaced by the reply's slot 1, even when the service sends null
            // there.
            strReturnMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Both values are copied into the request. The returned message is read from
        /// EndGetHttpFileInfoDSFromHttpFileWrapperDS.
        /// </summary>
        public System.IAsyncResult BeginGetHttpFileInfoDSFromHttpFileWrapperDS(System.Data.DataSet dsHttpFileWrappers, string strReturnMsg, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetHttpFileInfoDSFromHttpFileWrapperDS", new object[] {
                        dsHttpFileWrappers,
                        strReturnMsg}, callback, asyncState);
        }
        
        /// <summary>
        /// Slot 1 goes to the out string and slot 0 is the new DataSet, the same layout as the
        /// blocking call.
        /// </summary>
        public System.Data.DataSet EndGetHttpFileInfoDSFromHttpFileWrapperDS(System.IAsyncResult asyncResult, out string strReturnMsg) {
            object[] results = this.EndInvoke(asyncResult);
            strReturnMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void GetHttpFileInfoDSFromHttpFileWrapperDSAsync(System.Data.DataSet dsHttpFileWrappers, string strReturnMsg) {
            // Forwards with a null userState.
            this.GetHttpFileInfoDSFromHttpFileWrapperDSAsync(dsHttpFileWrappers, strReturnMsg, null);
        }
        
        public void GetHttpFileInfoDSFromHttpFileWrapperDSAsync(System.Data.DataSet dsHttpFileWrappers, string strReturnMsg, object userState) {
            // Lazily creates the callback, then queues the DataSet and message in parameter order.
            if ((this.GetHttpFileInfoDSFromHttpFileWrapperDSOperationCompleted == null)) {
                this.GetHttpFileInfoDSFromHttpFileWrapperDSOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetHttpFileInfoDSFromHttpFileWrapperDSOperationCompleted);
            }
            this.InvokeAsync("GetHttpFileInfoDSFromHttpFileWrapperDS", new object[] {
                        dsHttpFileWrappers,
                        strReturnMsg}, this.GetHttpFileInfoDSFromHttpFileWrapperDSOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises the typed completed event. The returned message sits in slot 1 of Results.
        /// </summary>
        private void OnGetHttpFileInfoDSFromHttpFileWrapperDSOperationCompleted(object arg) {
            if ((this.GetHttpFileInfoDSFromHttpFileWrapperDSCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetHttpFileInfoDSFromHttpFileWrapperDSCompleted(this, new GetHttpFileInfoDSFromHttpFileWrapperDSCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Works like GetHttpFileInfoDSFromHttpFileWrapperDS: one DataSet and one ref string go
        /// out, and a new DataSet and the updated string come back.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetGalvatecWebFileDSFromGalvatecWebFolderDS", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetGalvatecWebFileDSFromGalvatecWebFolderDS(System.Data.DataSet dsGalvatecWebFolder, ref string strReturnMsg) {
            // The order, DataSet first and message second, must match the parameter order of this
            // method.
            object[] results = this.Invoke("GetGalvatecWebFileDSFromGalvatecWebFolderDS", new object[] {
                        dsGalvatecWebFolder,
                        strReturnMsg});
            // Assigned before slot 0 is cast, so the message is already updated even if the
            // DataSet cast throws.
            strReturnMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// The message is taken by value here. Its reply value comes from the out parameter of
        /// EndGetGalvatecWebFileDSFromGalvatecWebFolderDS.
        /// </summary>
        public System.IAsyncResult BeginGetGalvatecWebFileDSFromGalvatecWebFolderDS(System.Data.DataSet dsGalvatecWebFolder, string strReturnMsg, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetGalvatecWebFileDSFromGalvatecWebFolderDS", new object[] {
                        dsGalvatecWebFolder,
                        strReturnMsg}, callback, asyncState);
        }
        
        /// <summary>
        /// Reads the same slots as the blocking version: 1 for the message and 0 for the DataSet.
        /// </summary>
        public System.Data.DataSet EndGetGalvatecWebFileDSFromGalvatecWebFolderDS(System.IAsyncResult asyncResult, out string strReturnMsg) {
            object[] results = this.EndInvoke(asyncResult);
            strReturnMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Forwards to the overload that takes a userState, passing null.
        /// </summary>
        public void GetGalvatecWebFileDSFromGalvatecWebFolderDSAsync(System.Data.DataSet dsGalvatecWebFolder, string strReturnMsg) {
            this.GetGalvatecWebFileDSFromGalvatecWebFolderDSAsync(dsGalvatecWebFolder, strReturnMsg, null);
        }
    }
}
