#pragma warning disable 1591

namespace meldaVex.galvatecValidationService {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    public partial class ValidationService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetAllFilesOfDirectory", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetAllFilesOfDirectory(string strRootFolder, string strDirectoryName, ref string strFiles) {
            // The array must list the values in the same order as this method's declared
            // parameters, because Invoke serializes them against the signature of the method found
            // by the name string. strFiles is sent with its current value, since a ref parameter
            // is part of the request as well as the response.
            object[] results = this.Invoke("GetAllFilesOfDirectory", new object[] {
                        strRootFolder,
                        strDirectoryName,
                        strFiles});
            // Index 0 is reserved for the return value, so the first ref parameter comes back at
            // index 1. If Invoke throws, for example on a SOAP fault, this line never runs and the
            // caller's strFiles keeps the value it had before the call.
            strFiles = ((string)(results[1]));
            // Unboxes the return value; the cast succeeds only if the deserialized element is a
            // bool.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void GetAllFilesOfDirectoryAsync(string strRootFolder, string strDirectoryName, string strFiles) {
            // Passes a null userState, so a handler of the Completed event sees UserState as null
            // and cannot tell this call apart from other calls started the same way.
            this.GetAllFilesOfDirectoryAsync(strRootFolder, strDirectoryName, strFiles, null);
        }
        
        /// <remarks/>
        public void GetAllFilesOfDirectoryAsync(string strRootFolder, string strDirectoryName, string strFiles, object userState) {
            // The null check makes the delegate get built once per client instance and reused for
            // every later asynchronous GetAllFilesOfDirectory call.
            if ((this.GetAllFilesOfDirectoryOperationCompleted == null)) {
                this.GetAllFilesOfDirectoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllFilesOfDirectoryOperationCompleted);
            }
            // InvokeAsync returns at once and the reply arrives later through the stored callback.
            // strFiles is taken by value here, so the server's updated string reaches the caller
            // only through the event args, never through the caller's variable.
            this.InvokeAsync("GetAllFilesOfDirectory", new object[] {
                        strRootFolder,
                        strDirectoryName,
                        strFiles}, this.GetAllFilesOfDirectoryOperationCompleted, userState);
        }
        
        /// <summary>
        /// Receives the completion that InvokeAsync posts through the synchronization context
        /// captured when the call began, so in a UI application it runs on the thread that started
        /// the call.
        /// </summary>
        private void OnGetAllFilesOfDirectoryOperationCompleted(object arg) {
            // If no handler is attached, the completion is dropped, including any Error it
            // carries, and nothing reports the result.
            if ((this.GetAllFilesOfDirectoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are passed through unchanged, so a
                // handler must check Error and Cancelled before relying on the results.
                this.GetAllFilesOfDirectoryCompleted(this, new GetAllFilesOfDirectoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetUserFileKey", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetUserFileKey(ref string strFileKey, string strLicenseId) {
            // strFileKey comes first in the signature but still travels as the first request
            // element. It is sent with whatever value the caller holds, because it is a ref
            // parameter.
            object[] results = this.Invoke("GetUserFileKey", new object[] {
                        strFileKey,
                        strLicenseId});
            // The ref parameter's index depends only on its rank among ref parameters, not on its
            // position in the signature. Even though strFileKey is the first parameter, it lands
            // at index 1, because index 0 always holds the return value.
            strFileKey = ((string)(results[1]));
            // The bool is read only after the key has been written back, and both come from the
            // same response array.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserFileKeyAsync(string strFileKey, string strLicenseId) {
            // Forwards to the full overload with a null userState.
            this.GetUserFileKeyAsync(strFileKey, strLicenseId, null);
        }
        
        /// <remarks/>
        public void GetUserFileKeyAsync(string strFileKey, string strLicenseId, object userState) {
            // Builds the callback delegate only on first use; later calls reuse the instance
            // stored in the field.
            if ((this.GetUserFileKeyOperationCompleted == null)) {
                this.GetUserFileKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserFileKeyOperationCompleted);
            }
            // The request elements keep the same order as in the blocking form. The updated file
            // key is available only from the event args raised by
            // OnGetUserFileKeyOperationCompleted.
            this.InvokeAsync("GetUserFileKey", new object[] {
                        strFileKey,
                        strLicenseId}, this.GetUserFileKeyOperationCompleted, userState);
        }
        
        /// <summary>
        /// Casts the posted argument to InvokeCompletedEventArgs; arg always has that type here,
        /// because this handler is only reached through the delegate given to InvokeAsync.
        /// </summary>
        private void OnGetUserFileKeyOperationCompleted(object arg) {
            if ((this.GetUserFileKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Raises GetUserFileKeyCompleted with a typed wrapper around the raw result array,
                // whose layout matches the blocking method's: index 0 for the bool, index 1 for
                // the key.
                this.GetUserFileKeyCompleted(this, new GetUserFileKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetUserFileKeyUsingSqlServerDB", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetUserFileKeyUsingSqlServerDB(ref string strFileKey, string strLicenseId) {
            // The name string must equal this method's name, because Invoke reads the SOAP action
            // and namespaces from that method's attribute. Passing the sibling name GetUserFileKey
            // here would call that operation instead.
            object[] results = this.Invoke("GetUserFileKeyUsingSqlServerDB", new object[] {
                        strFileKey,
                        strLicenseId});
            // The layout matches GetUserFileKey: index 1 replaces the caller's strFileKey, and
            // nothing is written back if Invoke throws.
            strFileKey = ((string)(results[1]));
            // Unboxes the success flag from index 0.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void GetUserFileKeyUsingSqlServerDBAsync(string strFileKey, string strLicenseId) {
            // Forwards with a null userState, just as the other short overloads do.
            this.GetUserFileKeyUsingSqlServerDBAsync(strFileKey, strLicenseId, null);
        }
        
        /// <remarks/>
        public void GetUserFileKeyUsingSqlServerDBAsync(string strFileKey, string strLicenseId, object userState) {
            // Each operation keeps its own callback field, so completions from this operation are
            // never routed to the handler of the similarly named GetUserFileKey.
            if ((this.GetUserFileKeyUsingSqlServerDBOperationCompleted == null)) {
                this.GetUserFileKeyUsingSqlServerDBOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserFileKeyUsingSqlServerDBOperationCompleted);
            }
            // Uses the same operation name as the blocking form, so both forms reach the same SOAP
            // action.
            this.InvokeAsync("GetUserFileKeyUsingSqlServerDB", new object[] {
                        strFileKey,
                        strLicenseId}, this.GetUserFileKeyUsingSqlServerDBOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the raw completion into GetUserFileKeyUsingSqlServerDBCompletedEventArgs, but
        /// only when a handler is attached.
        /// </summary>
        private void OnGetUserFileKeyUsingSqlServerDBOperationCompleted(object arg) {
            if ((this.GetUserFileKeyUsingSqlServerDBCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserFileKeyUsingSqlServerDBCompleted(this, new GetUserFileKeyUsingSqlServerDBCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetFoldersList", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetFoldersList(string strRootFolder, string strDirectoryName, ref string strFolders) {
            // The third element is the caller's current strFolders, sent because it is a ref
            // parameter. The root folder and directory name go first, in declaration order.
            object[] results = this.Invoke("GetFoldersList", new object[] {
                        strRootFolder,
                        strDirectoryName,
                        strFolders});
            // The folder list returned at index 1 overwrites strFolders; an exception from Invoke
            // leaves it untouched.
            strFolders = ((string)(results[1]));
            // Index 0 carries the bool result, separate from the folder text.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void GetFoldersListAsync(string strRootFolder, string strDirectoryName, string strFolders) {
            // Forwards with a null userState.
            this.GetFoldersListAsync(strRootFolder, strDirectoryName, strFolders, null);
        }
        
        /// <remarks/>
        public void GetFoldersListAsync(string strRootFolder, string strDirectoryName, string strFolders, object userState) {
            // Creates the callback lazily, so a client that never uses the asynchronous form never
            // allocates it.
            if ((this.GetFoldersListOperationCompleted == null)) {
                this.GetFoldersListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFoldersListOperationCompleted);
            }
            // strFolders is passed by value, so the caller's variable does not change. The
            // returned folder list is read from the Completed event args.
            this.InvokeAsync("GetFoldersList", new object[] {
                        strRootFolder,
                        strDirectoryName,
                        strFolders}, this.GetFoldersListOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetFoldersListCompleted on the captured context, passing Error and Cancelled
        /// through for the handler to inspect.
        /// </summary>
        private void OnGetFoldersListOperationCompleted(object arg) {
            if ((this.GetFoldersListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFoldersListCompleted(this, new GetFoldersListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetSetupFolderInternalPath", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSetupFolderInternalPath(string strRootFolder, string strSetupProductInternalFolderPath, string strSetupDisplayNameWithoutExt) {
            // None of the parameters is ref, so the response array holds a single element, the
            // return value.
            object[] results = this.Invoke("GetSetupFolderInternalPath", new object[] {
                        strRootFolder,
                        strSetupProductInternalFolderPath,
                        strSetupDisplayNameWithoutExt});
            // Index 0 is the only entry; the cast is a reference conversion, so a null string in
            // the response comes back as null.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetSetupFolderInternalPathAsync(string strRootFolder, string strSetupProductInternalFolderPath, string strSetupDisplayNameWithoutExt) {
            // Forwards to the overload that takes userState, with null.
            this.GetSetupFolderInternalPathAsync(strRootFolder, strSetupProductInternalFolderPath, strSetupDisplayNameWithoutExt, null);
        }
        
        /// <remarks/>
        public void GetSetupFolderInternalPathAsync(string strRootFolder, string strSetupProductInternalFolderPath, string strSetupDisplayNameWithoutExt, object userState) {
            // The same lazy initialization of the delegate, once per client instance.
            if ((this.GetSetupFolderInternalPathOperationCompleted == null)) {
                this.GetSetupFolderInternalPathOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSetupFolderInternalPathOperationCompleted);
            }
            // All three strings are input-only, so the event args carry just the returned path.
            this.InvokeAsync("GetSetupFolderInternalPath", new object[] {
                        strRootFolder,
                        strSetupProductInternalFolderPath,
                        strSetupDisplayNameWithoutExt}, this.GetSetupFolderInternalPathOperationCompleted, userState);
        }
        
        /// <summary>
        /// Hands the completion to GetSetupFolderInternalPathCompleted subscribers; if there are
        /// none, the result is discarded.
        /// </summary>
        private void OnGetSetupFolderInternalPathOperationCompleted(object arg) {
            if ((this.GetSetupFolderInternalPathCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSetupFolderInternalPathCompleted(this, new GetSetupFolderInternalPathCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetDaysToLicenseMaintenance", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetDaysToLicenseMaintenance(int iLicenseId, ref string strStatus) {
            // iLicenseId is boxed into the object array; strStatus is included with its current
            // value because it is a ref parameter.
            object[] results = this.Invoke("GetDaysToLicenseMaintenance", new object[] {
                        iLicenseId,
                        strStatus});
            // The status text comes back at index 1, the first and only ref slot.
            strStatus = ((string)(results[1]));
            // Unboxes the day count from index 0; the deserialized element must be an int, or the
            // cast throws.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void GetDaysToLicenseMaintenanceAsync(int iLicenseId, string strStatus) {
            // Passes null as userState.
            this.GetDaysToLicenseMaintenanceAsync(iLicenseId, strStatus, null);
        }
        
        /// <remarks/>
        public void GetDaysToLicenseMaintenanceAsync(int iLicenseId, string strStatus, object userState) {
            // Lazily builds this operation's completion delegate and keeps it for reuse.
            if ((this.GetDaysToLicenseMaintenanceOperationCompleted == null)) {
                this.GetDaysToLicenseMaintenanceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDaysToLicenseMaintenanceOperationCompleted);
            }
            // The integer id and the status string are sent in declaration order; the updated
            // status is available only from the event args.
            this.InvokeAsync("GetDaysToLicenseMaintenance", new object[] {
                        iLicenseId,
                        strStatus}, this.GetDaysToLicenseMaintenanceOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the completion in GetDaysToLicenseMaintenanceCompletedEventArgs when a handler is
        /// attached.
        /// </summary>
        private void OnGetDaysToLicenseMaintenanceOperationCompleted(object arg) {
            if ((this.GetDaysToLicenseMaintenanceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDaysToLicenseMaintenanceCompleted(this, new GetDaysToLicenseMaintenanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetDaysToLicenseMaintenanceUsingSqlServerDB", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetDaysToLicenseMaintenanceUsingSqlServerDB(int iLicenseId, ref string strStatus) {
            // Same request shape as GetDaysToLicenseMaintenance, but the name string selects this
            // method's own attribute and therefore its own SOAP action.
            object[] results = this.Invoke("GetDaysToLicenseMaintenanceUsingSqlServerDB", new object[] {
                        iLicenseId,
                        strStatus});
            // The status string at index 1 replaces the caller's value only after Invoke returns
            // successfully.
            strStatus = ((string)(results[1]));
            // Unboxes the int result from index 0.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public void GetDaysToLicenseMaintenanceUsingSqlServerDBAsync(int iLicenseId, string strStatus) {
            // Forwards with a null userState.
            this.GetDaysToLicenseMaintenanceUsingSqlServerDBAsync(iLicenseId, strStatus, null);
        }
        
        /// <remarks/>
        public void GetDaysToLicenseMaintenanceUsingSqlServerDBAsync(int iLicenseId, string strStatus, object userState) {
            // Keeps a separate delegate field from the non-SqlServerDB variant, so the two
            // operations' completions stay apart.
            if ((this.GetDaysToLicenseMaintenanceUsingSqlServerDBOperationCompleted == null)) {
                this.GetDaysToLicenseMaintenanceUsingSqlServerDBOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDaysToLicenseMaintenanceUsingSqlServerDBOperationCompleted);
            }
            // Starts the call without blocking; the status string is sent but not written back to
            // any caller variable.
            this.InvokeAsync("GetDaysToLicenseMaintenanceUsingSqlServerDB", new object[] {
                        iLicenseId,
                        strStatus}, this.GetDaysToLicenseMaintenanceUsingSqlServerDBOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetDaysToLicenseMaintenanceUsingSqlServerDBCompleted with the raw results, error,
        /// cancellation flag and user state.
        /// </summary>
        private void OnGetDaysToLicenseMaintenanceUsingSqlServerDBOperationCompleted(object arg) {
            if ((this.GetDaysToLicenseMaintenanceUsingSqlServerDBCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDaysToLicenseMaintenanceUsingSqlServerDBCompleted(this, new GetDaysToLicenseMaintenanceUsingSqlServerDBCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetUpdatingDatesToModulesOfLicenseId", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime[] GetUpdatingDatesToModulesOfLicenseId(int iLicensesId, string strAcadVersions, string strDirectory, ref string strModules) {
            // Four values go out in signature order: the id, the two input strings, then
            // strModules, which is sent because it is a ref parameter.
            object[] results = this.Invoke("GetUpdatingDatesToModulesOfLicenseId", new object[] {
                        iLicensesId,
                        strAcadVersions,
                        strDirectory,
                        strModules});
            // strModules is the only ref parameter, so it comes back at index 1.
            strModules = ((string)(results[1]));
            // Index 0 holds the whole date array, and the cast is a reference conversion to
            // DateTime[].
            return ((System.DateTime[])(results[0]));
        }
        
        /// <remarks/>
        public void GetUpdatingDatesToModulesOfLicenseIdAsync(int iLicensesId, string strAcadVersions, string strDirectory, string strModules) {
            // Uses a null userState.
            this.GetUpdatingDatesToModulesOfLicenseIdAsync(iLicensesId, strAcadVersions, strDirectory, strModules, null);
        }
        
        /// <remarks/>
        public void GetUpdatingDatesToModulesOfLicenseIdAsync(int iLicensesId, string strAcadVersions, string strDirectory, string strModules, object userState) {
            // Creates the callback once and stores it for every later asynchronous call of this
            // operation.
            if ((this.GetUpdatingDatesToModulesOfLicenseIdOperationCompleted == null)) {
                this.GetUpdatingDatesToModulesOfLicenseIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUpdatingDatesToModulesOfLicenseIdOperationCompleted);
            }
            // strModules is passed by value here, so the returned module text and the date array
            // are both read from the event args.
            this.InvokeAsync("GetUpdatingDatesToModulesOfLicenseId", new object[] {
                        iLicensesId,
                        strAcadVersions,
                        strDirectory,
                        strModules}, this.GetUpdatingDatesToModulesOfLicenseIdOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards completion data into GetUpdatingDatesToModulesOfLicenseIdCompletedEventArgs
        /// when there is a subscriber.
        /// </summary>
        private void OnGetUpdatingDatesToModulesOfLicenseIdOperationCompleted(object arg) {
            if ((this.GetUpdatingDatesToModulesOfLicenseIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUpdatingDatesToModulesOfLicenseIdCompleted(this, new GetUpdatingDatesToModulesOfLicenseIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDB", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime[] GetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDB(int iLicensesId, string strAcadVersions, string strDirectory, ref string strModules) {
            // Same parameters and order as GetUpdatingDatesToModulesOfLicenseId; only the name
            // string, and so the SOAP action, differs.
            object[] results = this.Invoke("GetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDB", new object[] {
                        iLicensesId,
                        strAcadVersions,
                        strDirectory,
                        strModules});
            // Index 1 overwrites strModules, and only after a successful Invoke.
            strModules = ((string)(results[1]));
            // Returns the date array from index 0.
            return ((System.DateTime[])(results[0]));
        }
        
        /// <remarks/>
        public void GetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDBAsync(int iLicensesId, string strAcadVersions, string strDirectory, string strModules) {
            // Forwards with null as userState.
            this.GetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDBAsync(iLicensesId, strAcadVersions, strDirectory, strModules, null);
        }
        
        /// <remarks/>
        public void GetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDBAsync(int iLicensesId, string strAcadVersions, string strDirectory, string strModules, object userState) {
            // This operation's own delegate field is initialized on first use.
            if ((this.GetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDBOperationCompleted == null)) {
                this.GetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDBOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDBOperationCompleted);
            }
            // The request element order matches the blocking form, so both reach the same action
            // with the same payload layout.
            this.InvokeAsync("GetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDB", new object[] {
                        iLicensesId,
                        strAcadVersions,
                        strDirectory,
                        strModules}, this.GetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDBOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDBCompleted; with no handler
        /// attached, the completion is ignored.
        /// </summary>
        private void OnGetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDBOperationCompleted(object arg) {
            if ((this.GetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDBCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDBCompleted(this, new GetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDBCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/AddTextToTextFile", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AddTextToTextFile(string strRootFolder, string strDirectory, string strFileName, string strText) {
            // All four strings are input-only, so the response carries nothing but the return
            // value.
            object[] results = this.Invoke("AddTextToTextFile", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileName,
                        strText});
            // Returns the single string found at index 0.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void AddTextToTextFileAsync(string strRootFolder, string strDirectory, string strFileName, string strText) {
            // Passes null as userState.
            this.AddTextToTextFileAsync(strRootFolder, strDirectory, strFileName, strText, null);
        }
        
        /// <remarks/>
        public void AddTextToTextFileAsync(string strRootFolder, string strDirectory, string strFileName, string strText, object userState) {
            // Builds the completion delegate the first time an asynchronous AddTextToTextFile call
            // is made.
            if ((this.AddTextToTextFileOperationCompleted == null)) {
                this.AddTextToTextFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTextToTextFileOperationCompleted);
            }
            // The four strings are sent in declaration order; the result string is delivered
            // through the Completed event.
            this.InvokeAsync("AddTextToTextFile", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFileName,
                        strText}, this.AddTextToTextFileOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the completion in AddTextToTextFileCompletedEventArgs and raises the event when a
        /// handler exists.
        /// </summary>
        private void OnAddTextToTextFileOperationCompleted(object arg) {
            if ((this.AddTextToTextFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddTextToTextFileCompleted(this, new AddTextToTextFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetLastUpdatingDateToFolder", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetLastUpdatingDateToFolder(string strRootFolder, string strDirectory, ref string strReturn) {
            // strReturn is sent with its current value as the third element, after the two folder
            // strings.
            object[] results = this.Invoke("GetLastUpdatingDateToFolder", new object[] {
                        strRootFolder,
                        strDirectory,
                        strReturn});
            // The message string is read from index 1, the first ref slot.
            strReturn = ((string)(results[1]));
            // Unboxes the DateTime from index 0; because DateTime is a value type, the element has
            // to be present and of that type for the cast to succeed.
            return ((System.DateTime)(results[0]));
        }
        
        /// <remarks/>
        public void GetLastUpdatingDateToFolderAsync(string strRootFolder, string strDirectory, string strReturn) {
            // Forwards with a null userState.
            this.GetLastUpdatingDateToFolderAsync(strRootFolder, strDirectory, strReturn, null);
        }
        
        /// <remarks/>
        public void GetLastUpdatingDateToFolderAsync(string strRootFolder, string strDirectory, string strReturn, object userState) {
            // Creates this operation's delegate lazily.
            if ((this.GetLastUpdatingDateToFolderOperationCompleted == null)) {
                this.GetLastUpdatingDateToFolderOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLastUpdatingDateToFolderOperationCompleted);
            }
            // strReturn is taken by value, so its updated text reaches the caller only through the
            // event args.
            this.InvokeAsync("GetLastUpdatingDateToFolder", new object[] {
                        strRootFolder,
                        strDirectory,
                        strReturn}, this.GetLastUpdatingDateToFolderOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises GetLastUpdatingDateToFolderCompleted on the captured context, with the raw result
        /// array wrapped in typed args.
        /// </summary>
        private void OnGetLastUpdatingDateToFolderOperationCompleted(object arg) {
            if ((this.GetLastUpdatingDateToFolderCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLastUpdatingDateToFolderCompleted(this, new GetLastUpdatingDateToFolderCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/IsFileServerNewer", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsFileServerNewer(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, ref string strReturn, ref System.DateTime dtUTCFile) {
            // Six values go out, including both ref parameters with their current values:
            // strReturn as the fifth element and dtUTCFile as the sixth.
            object[] results = this.Invoke("IsFileServerNewer", new object[] {
                        strRootFolder,
                        strDirectory,
                        strServerFileName,
                        strUTCDateToCampare,
                        strReturn,
                        dtUTCFile});
            // With two ref parameters, the results array has three entries: [0] the bool, [1]
            // strReturn, [2] dtUTCFile, following their order in the signature.
            strReturn = ((string)(results[1]));
            // Unboxes the file's DateTime from index 2; like strReturn, it stays unchanged if
            // Invoke throws.
            dtUTCFile = ((System.DateTime)(results[2]));
            // The bool is read last, but it is the first element of the array.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void IsFileServerNewerAsync(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, string strReturn, System.DateTime dtUTCFile) {
            // Passes null as userState.
            this.IsFileServerNewerAsync(strRootFolder, strDirectory, strServerFileName, strUTCDateToCampare, strReturn, dtUTCFile, null);
        }
        
        /// <remarks/>
        public void IsFileServerNewerAsync(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, string strReturn, System.DateTime dtUTCFile, object userState) {
            // The delegate is created once and then reused.
            if ((this.IsFileServerNewerOperationCompleted == null)) {
                this.IsFileServerNewerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsFileServerNewerOperationCompleted);
            }
            // Both ref values are sent by value; the returned string and DateTime are read from
            // the Completed event args.
            this.InvokeAsync("IsFileServerNewer", new object[] {
                        strRootFolder,
                        strDirectory,
                        strServerFileName,
                        strUTCDateToCampare,
                        strReturn,
                        dtUTCFile}, this.IsFileServerNewerOperationCompleted, userState);
        }
        
        /// <summary>
        /// Converts the posted completion into IsFileServerNewerCompletedEventArgs when a handler
        /// is attached.
        /// </summary>
        private void OnIsFileServerNewerOperationCompleted(object arg) {
            if ((this.IsFileServerNewerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsFileServerNewerCompleted(this, new IsFileServerNewerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/IsFileServerNewer2", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsFileServerNewer2(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, ref string strUTCFile, ref string strReturn) {
            // The request order follows this signature, where strUTCFile comes before strReturn,
            // which is the opposite of how IsFileServerNewer places its two ref slots.
            object[] results = this.Invoke("IsFileServerNewer2", new object[] {
                        strRootFolder,
                        strDirectory,
                        strServerFileName,
                        strUTCDateToCampare,
                        strUTCFile,
                        strReturn});
            // Because strUTCFile is declared before strReturn, it comes back at index 1; in
            // IsFileServerNewer, index 1 is strReturn instead.
            strUTCFile = ((string)(results[1]));
            // strReturn is at index 2 here, and it is returned as a string rather than a DateTime.
            strReturn = ((string)(results[2]));
            // Unboxes the comparison result from index 0.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void IsFileServerNewer2Async(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, string strUTCFile, string strReturn) {
            // Forwards to the full overload with a null userState.
            this.IsFileServerNewer2Async(strRootFolder, strDirectory, strServerFileName, strUTCDateToCampare, strUTCFile, strReturn, null);
        }
        
        /// <remarks/>
        public void IsFileServerNewer2Async(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, string strUTCFile, string strReturn, object userState) {
            // A separate callback field keeps these completions apart from those of
            // IsFileServerNewer.
            if ((this.IsFileServerNewer2OperationCompleted == null)) {
                this.IsFileServerNewer2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsFileServerNewer2OperationCompleted);
            }
            // Sends all six strings in declaration order without blocking; the two updated strings
            // come back through the event args.
            this.InvokeAsync("IsFileServerNewer2", new object[] {
                        strRootFolder,
                        strDirectory,
                        strServerFileName,
                        strUTCDateToCampare,
                        strUTCFile,
                        strReturn}, this.IsFileServerNewer2OperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises IsFileServerNewer2Completed with the three-element result array wrapped in typed
        /// args.
        /// </summary>
        private void OnIsFileServerNewer2OperationCompleted(object arg) {
            if ((this.IsFileServerNewer2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsFileServerNewer2Completed(this, new IsFileServerNewer2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetUploadedFileServerPath", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetUploadedFileServerPath(string strRootFolder, string strDirectory, string strUploadedFileName) {
            // Three input-only strings are sent, so the response array holds only the return
            // value.
            object[] results = this.Invoke("GetUploadedFileServerPath", new object[] {
                        strRootFolder,
                        strDirectory,
                        strUploadedFileName});
            // Returns the path string from index 0.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetUploadedFileServerPathAsync(string strRootFolder, string strDirectory, string strUploadedFileName) {
            // Uses null as userState.
            this.GetUploadedFileServerPathAsync(strRootFolder, strDirectory, strUploadedFileName, null);
        }
        
        /// <remarks/>
        public void GetUploadedFileServerPathAsync(string strRootFolder, string strDirectory, string strUploadedFileName, object userState) {
            // Creates the completion delegate on first use.
            if ((this.GetUploadedFileServerPathOperationCompleted == null)) {
                this.GetUploadedFileServerPathOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUploadedFileServerPathOperationCompleted);
            }
            // The path is delivered later through GetUploadedFileServerPathCompleted rather than
            // returned.
            this.InvokeAsync("GetUploadedFileServerPath", new object[] {
                        strRootFolder,
                        strDirectory,
                        strUploadedFileName}, this.GetUploadedFileServerPathOperationCompleted, userState);
        }
        
        /// <summary>
        /// Wraps the completion when a handler exists; otherwise the result is dropped.
        /// </summary>
        private void OnGetUploadedFileServerPathOperationCompleted(object arg) {
            if ((this.GetUploadedFileServerPathCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUploadedFileServerPathCompleted(this, new GetUploadedFileServerPathCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/CopyUploadedFilesToSite", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CopyUploadedFilesToSite(string strRootFolder, string strSiteDir, string strFiles, ref string strCopiedFiles, ref string strReturn) {
            // strCopiedFiles and strReturn are both sent with their current values, as the fourth
            // and fifth elements, after the three input strings.
            object[] results = this.Invoke("CopyUploadedFilesToSite", new object[] {
                        strRootFolder,
                        strSiteDir,
                        strFiles,
                        strCopiedFiles,
                        strReturn});
            // Following signature order, strCopiedFiles comes back at index 1.
            strCopiedFiles = ((string)(results[1]));
            // strReturn comes back at index 2; neither ref value is written back if Invoke throws.
            strReturn = ((string)(results[2]));
            // The bool at index 0 is returned after both ref parameters have been updated.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void CopyUploadedFilesToSiteAsync(string strRootFolder, string strSiteDir, string strFiles, string strCopiedFiles, string strReturn) {
            // Forwards with a null userState.
            this.CopyUploadedFilesToSiteAsync(strRootFolder, strSiteDir, strFiles, strCopiedFiles, strReturn, null);
        }
        
        /// <remarks/>
        public void CopyUploadedFilesToSiteAsync(string strRootFolder, string strSiteDir, string strFiles, string strCopiedFiles, string strReturn, object userState) {
            // Lazily builds the delegate for this operation and stores it for reuse.
            if ((this.CopyUploadedFilesToSiteOperationCompleted == null)) {
                this.CopyUploadedFilesToSiteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCopyUploadedFilesToSiteOperationCompleted);
            }
            // All five strings are sent by value; the copied-file list and the message are read
            // from the Completed event args.
            this.InvokeAsync("CopyUploadedFilesToSite", new object[] {
                        strRootFolder,
                        strSiteDir,
                        strFiles,
                        strCopiedFiles,
                        strReturn}, this.CopyUploadedFilesToSiteOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises CopyUploadedFilesToSiteCompleted with the results, error, cancellation flag and
        /// user state; with no handler attached, the outcome goes unreported.
        /// </summary>
        private void OnCopyUploadedFilesToSiteOperationCompleted(object arg) {
            if ((this.CopyUploadedFilesToSiteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CopyUploadedFilesToSiteCompleted(this, new CopyUploadedFilesToSiteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}

#pragma warning restore 1591
