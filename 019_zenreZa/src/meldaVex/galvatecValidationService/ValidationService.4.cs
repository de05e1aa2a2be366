/*
 * Wraps remote SOAP operations for copying uploaded files, listing file details, looking up an
 * office and reading file sizes, so a caller can run each one either as a blocking call or as a
 * started call that ends in a completion event. Each blocking method packs its arguments into an
 * object array in parameter order and passes it to the base protocol's Invoke. It then unpacks the
 * returned array: element 0 is the return value, and any later elements replace the ref arguments
 * in their declared order. Each asynchronous starter builds one callback per operation the first
 * time it is needed and hands it to InvokeAsync. When the call finishes, that callback copies the
 * base completion data into an event argument specific to the operation and raises the matching
 * event, if anyone subscribed.
 */
namespace meldaVex.galvatecValidationService {
    public partial class ValidationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// With literal use and wrapped parameter style, the arguments travel as child elements of
        /// a single wrapper element named after the operation, and the element names come from the
        /// parameter names. Renaming a parameter therefore changes what the service receives. The
        /// action and the two namespaces must stay equal to the service's contract, or the request
        /// will not be matched to the operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/TempCopyUploadedFilesToSite", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool TempCopyUploadedFilesToSite(string strRootFolder, string strSiteDir, string strFiles, ref string strCopiedFiles, ref string strReturn) {
            // Invoke maps array elements to the method's parameters by position, so this order
            // must follow the signature exactly. Both ref strings are sent as well, so whatever
            // the caller puts in them goes out in the request.
            object[] results = this.Invoke("TempCopyUploadedFilesToSite", new object[] {
                        strRootFolder,
                        strSiteDir,
                        strFiles,
                        strCopiedFiles,
                        strReturn});
            // Element 1 is strCopiedFiles and element 2 is strReturn, matching the order of the
            // ref parameters. Both are overwritten whether the bool comes back true or false. If
            // Invoke throws, for example on a SOAP fault, none of these assignments run and the
            // caller's variables keep the values they were passed.
            strCopiedFiles = ((string)(results[1]));
            strReturn = ((string)(results[2]));
            // Unboxing succeeds only because the response's first element is deserialized as the
            // declared bool return type.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// In the asynchronous form the former ref strings are taken by value, because nothing can
        /// be written back into a caller's variable after this method returns. Their values are
        /// still sent, and the values the service returns reach the caller only through the Results
        /// handed to the completion event. This overload passes a null userState.
        /// </summary>
        public void TempCopyUploadedFilesToSiteAsync(string strRootFolder, string strSiteDir, string strFiles, string strCopiedFiles, string strReturn) {
            this.TempCopyUploadedFilesToSiteAsync(strRootFolder, strSiteDir, strFiles, strCopiedFiles, strReturn, null);
        }
        
        public void TempCopyUploadedFilesToSiteAsync(string strRootFolder, string strSiteDir, string strFiles, string strCopiedFiles, string strReturn, object userState) {
            // The delegate is created on first use and kept in the field, so every later call of
            // this operation reuses the same callback.
            if ((this.TempCopyUploadedFilesToSiteOperationCompleted == null)) {
                this.TempCopyUploadedFilesToSiteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTempCopyUploadedFilesToSiteOperationCompleted);
            }
            // InvokeAsync returns without waiting; the callback runs when the call ends, and
            // userState is the key that CancelAsync uses to find this call.
            this.InvokeAsync("TempCopyUploadedFilesToSite", new object[] {
                        strRootFolder,
                        strSiteDir,
                        strFiles,
                        strCopiedFiles,
                        strReturn}, this.TempCopyUploadedFilesToSiteOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when InvokeAsync finishes this operation; arg is the base class's
        /// InvokeCompletedEventArgs.
        /// </summary>
        private void OnTempCopyUploadedFilesToSiteOperationCompleted(object arg) {
            // With no subscriber the outcome, including any error, is dropped without notice.
            if ((this.TempCopyUploadedFilesToSiteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are passed through unchanged, so a
                // handler must check Error and Cancelled before relying on Results.
                this.TempCopyUploadedFilesToSiteCompleted(this, new TempCopyUploadedFilesToSiteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Packs four inputs ahead of the two ref strings, yet the response still puts the bool in
        /// element 0 and the ref strings in elements 1 and 2. The response layout counts only the
        /// return value and the ref parameters, not the inputs.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/CopyUploadedFilesBetweenSites", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CopyUploadedFilesBetweenSites(string strSourceRootFolder, string strDestRootFolder, string strDownloadLocationName, string strFiles, ref string strCopiedFiles, ref string strReturn) {
            // The source root, destination root and download location go first; the order must
            // follow the signature, because Invoke reads the array by position.
            object[] results = this.Invoke("CopyUploadedFilesBetweenSites", new object[] {
                        strSourceRootFolder,
                        strDestRootFolder,
                        strDownloadLocationName,
                        strFiles,
                        strCopiedFiles,
                        strReturn});
            // As in the temporary copy call, both strings are replaced before the result is
            // returned, and they are left untouched if Invoke throws.
            strCopiedFiles = ((string)(results[1]));
            strReturn = ((string)(results[2]));
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// The strings the service returns in place of strCopiedFiles and strReturn arrive only in
        /// the completion results, since they are passed by value here; the userState is null.
        /// </summary>
        public void CopyUploadedFilesBetweenSitesAsync(string strSourceRootFolder, string strDestRootFolder, string strDownloadLocationName, string strFiles, string strCopiedFiles, string strReturn) {
            this.CopyUploadedFilesBetweenSitesAsync(strSourceRootFolder, strDestRootFolder, strDownloadLocationName, strFiles, strCopiedFiles, strReturn, null);
        }
        
        public void CopyUploadedFilesBetweenSitesAsync(string strSourceRootFolder, string strDestRootFolder, string strDownloadLocationName, string strFiles, string strCopiedFiles, string strReturn, object userState) {
            // The callback is cached after first use, so concurrent starts of this operation share
            // one delegate.
            if ((this.CopyUploadedFilesBetweenSitesOperationCompleted == null)) {
                this.CopyUploadedFilesBetweenSitesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCopyUploadedFilesBetweenSitesOperationCompleted);
            }
            // The six values go out in the same order as in the blocking call, so the request body
            // is built the same way.
            this.InvokeAsync("CopyUploadedFilesBetweenSites", new object[] {
                        strSourceRootFolder,
                        strDestRootFolder,
                        strDownloadLocationName,
                        strFiles,
                        strCopiedFiles,
                        strReturn}, this.CopyUploadedFilesBetweenSitesOperationCompleted, userState);
        }
        
        private void OnCopyUploadedFilesBetweenSitesOperationCompleted(object arg) {
            // If no handler is attached, a failed copy reports nothing.
            if ((this.CopyUploadedFilesBetweenSitesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CopyUploadedFilesBetweenSitesCompleted(this, new CopyUploadedFilesBetweenSitesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The DataSet in element 0 is rebuilt on the client from the response, so any change the
        /// caller makes to it stays local. If the service sends no DataSet, the cast yields null.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetGeneralFilesInfoForCustomer", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetGeneralFilesInfoForCustomer(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strFileSearchPattern, ref string strMsg) {
            // The customer key sits in the third slot and the search pattern in the fourth;
            // swapping them would send each value under the other's element name.
            object[] results = this.Invoke("GetGeneralFilesInfoForCustomer", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strCustomerFileKey,
                        strFileSearchPattern,
                        strMsg});
            // strMsg is the only ref parameter, so it is element 1. It is overwritten even when
            // the returned DataSet is null or empty.
            strMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// The caller's strMsg is sent but cannot be updated here; the service's message is
        /// reachable only through the completion results. The userState passed on is null.
        /// </summary>
        public void GetGeneralFilesInfoForCustomerAsync(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strFileSearchPattern, string strMsg) {
            this.GetGeneralFilesInfoForCustomerAsync(strRootFolder, strInternalDirectoryPath, strCustomerFileKey, strFileSearchPattern, strMsg, null);
        }
        
        public void GetGeneralFilesInfoForCustomerAsync(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strFileSearchPattern, string strMsg, object userState) {
            // The callback is lazily created and cached, as for the other operations.
            if ((this.GetGeneralFilesInfoForCustomerOperationCompleted == null)) {
                this.GetGeneralFilesInfoForCustomerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGeneralFilesInfoForCustomerOperationCompleted);
            }
            this.InvokeAsync("GetGeneralFilesInfoForCustomer", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strCustomerFileKey,
                        strFileSearchPattern,
                        strMsg}, this.GetGeneralFilesInfoForCustomerOperationCompleted, userState);
        }
        
        private void OnGetGeneralFilesInfoForCustomerOperationCompleted(object arg) {
            // Without a subscriber the DataSet produced by the call is discarded.
            if ((this.GetGeneralFilesInfoForCustomerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGeneralFilesInfoForCustomerCompleted(this, new GetGeneralFilesInfoForCustomerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same packing as the customer variant, with strOffice in the third slot in place of the
        /// customer key, and the same layout of element 0 as the DataSet and element 1 as strMsg.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetGeneralFilesInfoForOffice", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetGeneralFilesInfoForOffice(string strRootFolder, string strInternalDirectoryPath, string strOffice, string strFileSearchPattern, ref string strMsg) {
            object[] results = this.Invoke("GetGeneralFilesInfoForOffice", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strOffice,
                        strFileSearchPattern,
                        strMsg});
            // Written back before the return, so the caller's message reflects the service's
            // answer even when the DataSet is null.
            strMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState, so this particular call cannot be singled out by CancelAsync.
        /// </summary>
        public void GetGeneralFilesInfoForOfficeAsync(string strRootFolder, string strInternalDirectoryPath, string strOffice, string strFileSearchPattern, string strMsg) {
            this.GetGeneralFilesInfoForOfficeAsync(strRootFolder, strInternalDirectoryPath, strOffice, strFileSearchPattern, strMsg, null);
        }
        
        public void GetGeneralFilesInfoForOfficeAsync(string strRootFolder, string strInternalDirectoryPath, string strOffice, string strFileSearchPattern, string strMsg, object userState) {
            // The delegate is created once and reused for every asynchronous call of this
            // operation.
            if ((this.GetGeneralFilesInfoForOfficeOperationCompleted == null)) {
                this.GetGeneralFilesInfoForOfficeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGeneralFilesInfoForOfficeOperationCompleted);
            }
            this.InvokeAsync("GetGeneralFilesInfoForOffice", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strOffice,
                        strFileSearchPattern,
                        strMsg}, this.GetGeneralFilesInfoForOfficeOperationCompleted, userState);
        }
        
        private void OnGetGeneralFilesInfoForOfficeOperationCompleted(object arg) {
            // No subscriber means the result is not delivered anywhere.
            if ((this.GetGeneralFilesInfoForOfficeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGeneralFilesInfoForOfficeCompleted(this, new GetGeneralFilesInfoForOfficeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Arguments are packed in signature order, with strSearchPattern fourth and strMsg last;
        /// the response gives the DataSet in element 0 and the updated strMsg in element 1.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetPersonelFilesInfoForCustomer", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetPersonelFilesInfoForCustomer(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strSearchPattern, ref string strMsg) {
            object[] results = this.Invoke("GetPersonelFilesInfoForCustomer", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strCustomerFileKey,
                        strSearchPattern,
                        strMsg});
            // A fault thrown by Invoke skips this line, leaving the caller's strMsg as it was.
            strMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Overload without a userState; it forwards null.
        /// </summary>
        public void GetPersonelFilesInfoForCustomerAsync(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strSearchPattern, string strMsg) {
            this.GetPersonelFilesInfoForCustomerAsync(strRootFolder, strInternalDirectoryPath, strCustomerFileKey, strSearchPattern, strMsg, null);
        }
        
        public void GetPersonelFilesInfoForCustomerAsync(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strSearchPattern, string strMsg, object userState) {
            // The callback is cached in the field after its first creation.
            if ((this.GetPersonelFilesInfoForCustomerOperationCompleted == null)) {
                this.GetPersonelFilesInfoForCustomerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPersonelFilesInfoForCustomerOperationCompleted);
            }
            this.InvokeAsync("GetPersonelFilesInfoForCustomer", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strCustomerFileKey,
                        strSearchPattern,
                        strMsg}, this.GetPersonelFilesInfoForCustomerOperationCompleted, userState);
        }
        
        private void OnGetPersonelFilesInfoForCustomerOperationCompleted(object arg) {
            // The event is raised only when a handler is attached.
            if ((this.GetPersonelFilesInfoForCustomerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPersonelFilesInfoForCustomerCompleted(this, new GetPersonelFilesInfoForCustomerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes an office rather than a customer key, in the third slot; otherwise it is packed
        /// and unpacked like the call above.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetOfficeFilesInfoForCustomer", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetOfficeFilesInfoForCustomer(string strRootFolder, string strInternalDirectoryPath, string strOffice, string strSearchPattern, ref string strMsg) {
            object[] results = this.Invoke("GetOfficeFilesInfoForCustomer", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strOffice,
                        strSearchPattern,
                        strMsg});
            // Element 1 is the only ref value returned, and it replaces strMsg.
            strMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// strMsg is passed by value here, so the service's reply message appears only in the
        /// completion results.
        /// </summary>
        public void GetOfficeFilesInfoForCustomerAsync(string strRootFolder, string strInternalDirectoryPath, string strOffice, string strSearchPattern, string strMsg) {
            this.GetOfficeFilesInfoForCustomerAsync(strRootFolder, strInternalDirectoryPath, strOffice, strSearchPattern, strMsg, null);
        }
        
        public void GetOfficeFilesInfoForCustomerAsync(string strRootFolder, string strInternalDirectoryPath, string strOffice, string strSearchPattern, string strMsg, object userState) {
            // The delegate is created once per client instance and reused after that.
            if ((this.GetOfficeFilesInfoForCustomerOperationCompleted == null)) {
                this.GetOfficeFilesInfoForCustomerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetOfficeFilesInfoForCustomerOperationCompleted);
            }
            this.InvokeAsync("GetOfficeFilesInfoForCustomer", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strOffice,
                        strSearchPattern,
                        strMsg}, this.GetOfficeFilesInfoForCustomerOperationCompleted, userState);
        }
        
        private void OnGetOfficeFilesInfoForCustomerOperationCompleted(object arg) {
            // Without a subscriber the completion is silently ignored.
            if ((this.GetOfficeFilesInfoForCustomerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetOfficeFilesInfoForCustomerCompleted(this, new GetOfficeFilesInfoForCustomerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Has no ref parameter, so the response carries only the return value and element 0 is the
        /// only element read. Both a customer key and a customer office are sent, in the third and
        /// fourth slots.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetGalvatecCustomerFilesInfoToDownload", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetGalvatecCustomerFilesInfoToDownload(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strCustomerOffice, string strSearchPattern) {
            object[] results = this.Invoke("GetGalvatecCustomerFilesInfoToDownload", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strCustomerFileKey,
                        strCustomerOffice,
                        strSearchPattern});
            // A null from the service passes through as a null DataSet, with no message to explain
            // it.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Forwards a null userState.
        /// </summary>
        public void GetGalvatecCustomerFilesInfoToDownloadAsync(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strCustomerOffice, string strSearchPattern) {
            this.GetGalvatecCustomerFilesInfoToDownloadAsync(strRootFolder, strInternalDirectoryPath, strCustomerFileKey, strCustomerOffice, strSearchPattern, null);
        }
        
        public void GetGalvatecCustomerFilesInfoToDownloadAsync(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strCustomerOffice, string strSearchPattern, object userState) {
            // The callback is cached in the field, so later calls skip the allocation.
            if ((this.GetGalvatecCustomerFilesInfoToDownloadOperationCompleted == null)) {
                this.GetGalvatecCustomerFilesInfoToDownloadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGalvatecCustomerFilesInfoToDownloadOperationCompleted);
            }
            this.InvokeAsync("GetGalvatecCustomerFilesInfoToDownload", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strCustomerFileKey,
                        strCustomerOffice,
                        strSearchPattern}, this.GetGalvatecCustomerFilesInfoToDownloadOperationCompleted, userState);
        }
        
        private void OnGetGalvatecCustomerFilesInfoToDownloadOperationCompleted(object arg) {
            // Raised only if a handler is attached.
            if ((this.GetGalvatecCustomerFilesInfoToDownloadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGalvatecCustomerFilesInfoToDownloadCompleted(this, new GetGalvatecCustomerFilesInfoToDownloadCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes a single int and returns a single string, with nothing written back through
        /// parameters. The license id is sent as an integer element named iLicenseId.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetCustomerOfficeByLicenseId", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetCustomerOfficeByLicenseId(int iLicenseId) {
            object[] results = this.Invoke("GetCustomerOfficeByLicenseId", new object[] {
                        iLicenseId});
            // Element 0 is the only result, because the operation has no ref parameters.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Uses a null userState, which CancelAsync cannot target as a distinct call.
        /// </summary>
        public void GetCustomerOfficeByLicenseIdAsync(int iLicenseId) {
            this.GetCustomerOfficeByLicenseIdAsync(iLicenseId, null);
        }
        
        public void GetCustomerOfficeByLicenseIdAsync(int iLicenseId, object userState) {
            // The delegate is created on first need and reused afterwards.
            if ((this.GetCustomerOfficeByLicenseIdOperationCompleted == null)) {
                this.GetCustomerOfficeByLicenseIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCustomerOfficeByLicenseIdOperationCompleted);
            }
            this.InvokeAsync("GetCustomerOfficeByLicenseId", new object[] {
                        iLicenseId}, this.GetCustomerOfficeByLicenseIdOperationCompleted, userState);
        }
        
        private void OnGetCustomerOfficeByLicenseIdOperationCompleted(object arg) {
            // The office string reaches the caller only through this event, so without a handler
            // it is lost.
            if ((this.GetCustomerOfficeByLicenseIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCustomerOfficeByLicenseIdCompleted(this, new GetCustomerOfficeByLicenseIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns one string rather than a DataSet; the three inputs go out in the same root,
        /// directory, key order as the signature.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetCustomerSharedFilesList", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetCustomerSharedFilesList(string strRootFolder, string strDirectory, string strCustomerFileKey) {
            object[] results = this.Invoke("GetCustomerSharedFilesList", new object[] {
                        strRootFolder,
                        strDirectory,
                        strCustomerFileKey});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Forwards null as the userState.
        /// </summary>
        public void GetCustomerSharedFilesListAsync(string strRootFolder, string strDirectory, string strCustomerFileKey) {
            this.GetCustomerSharedFilesListAsync(strRootFolder, strDirectory, strCustomerFileKey, null);
        }
        
        public void GetCustomerSharedFilesListAsync(string strRootFolder, string strDirectory, string strCustomerFileKey, object userState) {
            // The callback is created once and kept for later calls.
            if ((this.GetCustomerSharedFilesListOperationCompleted == null)) {
                this.GetCustomerSharedFilesListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCustomerSharedFilesListOperationCompleted);
            }
            this.InvokeAsync("GetCustomerSharedFilesList", new object[] {
                        strRootFolder,
                        strDirectory,
                        strCustomerFileKey}, this.GetCustomerSharedFilesListOperationCompleted, userState);
        }
        
        private void OnGetCustomerSharedFilesListOperationCompleted(object arg) {
            // Without a subscriber the returned list is discarded.
            if ((this.GetCustomerSharedFilesListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCustomerSharedFilesListCompleted(this, new GetCustomerSharedFilesListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The sizes come back as a double array in element 0. The code takes no count or order
        /// from strFilesList, so any link between that list and the array's entries rests on the
        /// service.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetFilesSize", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public double[] GetFilesSize(string strRootFolder, string strDirectory, string strFilesList) {
            object[] results = this.Invoke("GetFilesSize", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFilesList});
            // A null result from the service gives a null array rather than an empty one.
            return ((double[])(results[0]));
        }
        
        /// <summary>
        /// Passes a null userState.
        /// </summary>
        public void GetFilesSizeAsync(string strRootFolder, string strDirectory, string strFilesList) {
            this.GetFilesSizeAsync(strRootFolder, strDirectory, strFilesList, null);
        }
        
        public void GetFilesSizeAsync(string strRootFolder, string strDirectory, string strFilesList, object userState) {
            // The cached callback is shared by all asynchronous calls to this operation.
            if ((this.GetFilesSizeOperationCompleted == null)) {
                this.GetFilesSizeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFilesSizeOperationCompleted);
            }
            this.InvokeAsync("GetFilesSize", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFilesList}, this.GetFilesSizeOperationCompleted, userState);
        }
        
        private void OnGetFilesSizeOperationCompleted(object arg) {
            // Raised only when a handler is attached; otherwise the sizes are dropped.
            if ((this.GetFilesSizeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFilesSizeCompleted(this, new GetFilesSizeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The base CancelAsync is protected, so this public method with the new modifier is what
        /// lets callers stop a pending asynchronous call. They must pass the same userState they
        /// gave to the starting overload; calls started with a null userState are not singled out.
        /// A cancelled call still ends in its completion event, with the cancellation flag set.
        /// </summary>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        /// <summary>
        /// Returns true only for an absolute URL whose host is the name localhost, in any letter
        /// case, and whose port is 1024 or higher.
        /// </summary>
        private bool IsLocalFileSystemWebService(string url) {
            // A null or empty URL returns false before parsing, because the Uri constructor would
            // throw on it.
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            // A relative or malformed URL makes the constructor throw UriFormatException, and
            // nothing here catches it.
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
