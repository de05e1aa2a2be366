namespace zenraVio.GalvatecValidationService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ValidationServiceSoap", Namespace="http://www.garvinix.com/")]
    public partial class ValidationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetPersonelFilesInfoForCustomerOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetOfficeFilesInfoForCustomerOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGalvatecCustomerFilesInfoToDownloadOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCustomerOfficeByLicenseIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCustomerSharedFilesListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFilesSizeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFilesSizeInBytesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFTPSubFoldersOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetLastModificationDatesToZipFilesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetXmlPathOfLicenseInfoAndStatusByFPQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetXmlHttpPathOfFPsByLicenseIdsQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLicensesInfoAndStatusByFPOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetProductStructureByProductsAndLicensesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetProductStructureByLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCommonProductsByCustomerIdsListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetProductStructureByCustomerOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllProductStructureOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllPackageModuleAndOfficeStructureOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLicensesAndPackagesDataByCustomerOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCustomerDataByLicenseIdInJSONFormatOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNewestGalvatecOnRevitWebSetupHttpPathOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWebSetupsListInJSONFormatOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWebFilesListInJSONFormatOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCVSNumberOperationCompleted;
        
        private System.Threading.SendOrPostCallback ActivateLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExtendLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsPieceOfBaseCodeValidOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsBaseCodeInValidFormatOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetHttpFileInfoDSFromHttpFileWrapperDSOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGalvatecWebFileDSFromGalvatecWebFolderDSOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGalvatecCustomerFileRefsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGalvatecCustomerFileRefsXOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGalvatecCustomerFileRefsByLicIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPCodeFromTextOperationCompleted;
        
        private System.Threading.SendOrPostCallback TestConnectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGalvatecValidationServicePhysicalPathOperationCompleted;
        
        private System.Threading.SendOrPostCallback getModulesForLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback getModuleNamesAndNameForLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback getModulesIdAndNameForLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback NewGetModulesIdAndNameForProductAndLicenseTempOperationCompleted;
        
        private System.Threading.SendOrPostCallback NewGetModulesIdAndNameForProductAndLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback NewGetModulesIdAndNameForLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback getZipsForModuleOperationCompleted;
        
        private System.Threading.SendOrPostCallback executeNonQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback executeQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback executeQueryXmlOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteQueryAndReturnAsDSOperationCompleted;
        
        private System.Threading.SendOrPostCallback executeQueryDsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteQueryAndReturnAsDataTableOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteQueryWithUniqueResultAsStringOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteQueryDsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteQueryDsFromBase64SqlOperationCompleted;
        
        private System.Threading.SendOrPostCallback executeBatchCommandOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteBatchCommand2OperationCompleted;
        
        private System.Threading.SendOrPostCallback ExeNonQueriesInTransactionOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteSeveralDSQueriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteQueryAndReturnAsDataSetOperationCompleted;

        private System.Threading.SendOrPostCallback GetLastModifyDateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLastModifyDate2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLastModifyDateAndCheksumOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLastModifyDateAndCheksumFromFilesOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderExistsOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsFolderBeenUpdaterOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileExistsOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteFilesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetMapPathOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileExists2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetProductVersionFromTextFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFilesInformationOfDirectoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFilesOfDirectoryTreeXOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFilesOfDirectoryTreeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllFilesOfDirectoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserFileKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFoldersListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSetupFolderInternalPathOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDaysToLicenseMaintenanceOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUpdatingDatesToModulesOfLicenseIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddTextToTextFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLastUpdatingDateToFolderOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsFileServerNewerOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsFileServerNewer2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUploadedFileServerPathOperationCompleted;

        private System.Threading.SendOrPostCallback CopyUploadedFilesToSiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback TempCopyUploadedFilesToSiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback CopyUploadedFilesBetweenSitesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGeneralFilesInfoForCustomerOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGeneralFilesInfoForOfficeOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public ValidationService() {
            this.Url = global::zenraVio.Properties.Settings.Default.GalvatecValidationService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event GetPersonelFilesInfoForCustomerCompletedEventHandler GetPersonelFilesInfoForCustomerCompleted;
        
        public event GetOfficeFilesInfoForCustomerCompletedEventHandler GetOfficeFilesInfoForCustomerCompleted;
        
        public event GetGalvatecCustomerFilesInfoToDownloadCompletedEventHandler GetGalvatecCustomerFilesInfoToDownloadCompleted;
        
        public event GetCustomerOfficeByLicenseIdCompletedEventHandler GetCustomerOfficeByLicenseIdCompleted;
        
        public event GetCustomerSharedFilesListCompletedEventHandler GetCustomerSharedFilesListCompleted;
        
        public event GetFilesSizeCompletedEventHandler GetFilesSizeCompleted;
        
        public event GetFilesSizeInBytesCompletedEventHandler GetFilesSizeInBytesCompleted;
        
        public event GetFTPSubFoldersCompletedEventHandler GetFTPSubFoldersCompleted;
        
        public event SetLastModificationDatesToZipFilesCompletedEventHandler SetLastModificationDatesToZipFilesCompleted;
        
        public event GetXmlPathOfLicenseInfoAndStatusByFPQueryCompletedEventHandler GetXmlPathOfLicenseInfoAndStatusByFPQueryCompleted;
        
        public event GetXmlHttpPathOfFPsByLicenseIdsQueryCompletedEventHandler GetXmlHttpPathOfFPsByLicenseIdsQueryCompleted;
        
        public event GetLicensesInfoAndStatusByFPCompletedEventHandler GetLicensesInfoAndStatusByFPCompleted;
        
        public event GetProductStructureByProductsAndLicensesCompletedEventHandler GetProductStructureByProductsAndLicensesCompleted;
        
        public event GetProductStructureByLicenseCompletedEventHandler GetProductStructureByLicenseCompleted;
        
        public event GetCommonProductsByCustomerIdsListCompletedEventHandler GetCommonProductsByCustomerIdsListCompleted;
        
        public event GetProductStructureByCustomerCompletedEventHandler GetProductStructureByCustomerCompleted;
        
        public event GetAllProductStructureCompletedEventHandler GetAllProductStructureCompleted;
        
        public event GetAllPackageModuleAndOfficeStructureCompletedEventHandler GetAllPackageModuleAndOfficeStructureCompleted;
        
        public event GetLicensesAndPackagesDataByCustomerCompletedEventHandler GetLicensesAndPackagesDataByCustomerCompleted;
        
        public event GetCustomerDataByLicenseIdInJSONFormatCompletedEventHandler GetCustomerDataByLicenseIdInJSONFormatCompleted;
        
        public event GetNewestGalvatecOnRevitWebSetupHttpPathCompletedEventHandler GetNewestGalvatecOnRevitWebSetupHttpPathCompleted;
        
        public event GetWebSetupsListInJSONFormatCompletedEventHandler GetWebSetupsListInJSONFormatCompleted;
        
        public event GetWebFilesListInJSONFormatCompletedEventHandler GetWebFilesListInJSONFormatCompleted;
        
        public event GetCVSNumberCompletedEventHandler GetCVSNumberCompleted;
        
        public event ActivateLicenseCompletedEventHandler ActivateLicenseCompleted;
        
        public event ExtendLicenseCompletedEventHandler ExtendLicenseCompleted;
        
        public event IsPieceOfBaseCodeValidCompletedEventHandler IsPieceOfBaseCodeValidCompleted;
        
        public event IsBaseCodeInValidFormatCompletedEventHandler IsBaseCodeInValidFormatCompleted;
        
        public event GetHttpFileInfoDSFromHttpFileWrapperDSCompletedEventHandler GetHttpFileInfoDSFromHttpFileWrapperDSCompleted;
        
        public event GetGalvatecWebFileDSFromGalvatecWebFolderDSCompletedEventHandler GetGalvatecWebFileDSFromGalvatecWebFolderDSCompleted;
        
        public event GetGalvatecCustomerFileRefsCompletedEventHandler GetGalvatecCustomerFileRefsCompleted;
        
        public event GetGalvatecCustomerFileRefsXCompletedEventHandler GetGalvatecCustomerFileRefsXCompleted;
        
        public event GetGalvatecCustomerFileRefsByLicIdCompletedEventHandler GetGalvatecCustomerFileRefsByLicIdCompleted;
        
        public event GetPCodeFromTextCompletedEventHandler GetPCodeFromTextCompleted;
        
        public event TestConnectionCompletedEventHandler TestConnectionCompleted;
        
        public event GetGalvatecValidationServicePhysicalPathCompletedEventHandler GetGalvatecValidationServicePhysicalPathCompleted;
        
        public event getModulesForLicenseCompletedEventHandler getModulesForLicenseCompleted;
        
        public event getModuleNamesAndNameForLicenseCompletedEventHandler getModuleNamesAndNameForLicenseCompleted;
        
        public event getModulesIdAndNameForLicenseCompletedEventHandler getModulesIdAndNameForLicenseCompleted;
        
        public event NewGetModulesIdAndNameForProductAndLicenseTempCompletedEventHandler NewGetModulesIdAndNameForProductAndLicenseTempCompleted;
        
        public event NewGetModulesIdAndNameForProductAndLicenseCompletedEventHandler NewGetModulesIdAndNameForProductAndLicenseCompleted;
        
        public event NewGetModulesIdAndNameForLicenseCompletedEventHandler NewGetModulesIdAndNameForLicenseCompleted;
        
        public event getZipsForModuleCompletedEventHandler getZipsForModuleCompleted;
        
        public event executeNonQueryCompletedEventHandler executeNonQueryCompleted;
        
        public event executeQueryCompletedEventHandler executeQueryCompleted;
        
        public event executeQueryXmlCompletedEventHandler executeQueryXmlCompleted;
        
        public event ExecuteQueryAndReturnAsDSCompletedEventHandler ExecuteQueryAndReturnAsDSCompleted;
        
        public event executeQueryDsCompletedEventHandler executeQueryDsCompleted;
        
        public event ExecuteQueryAndReturnAsDataTableCompletedEventHandler ExecuteQueryAndReturnAsDataTableCompleted;
        
        public event ExecuteQueryWithUniqueResultAsStringCompletedEventHandler ExecuteQueryWithUniqueResultAsStringCompleted;
        
        public event ExecuteQueryDsCompletedEventHandler ExecuteQueryDsCompleted;
        
        public event ExecuteQueryDsFromBase64SqlCompletedEventHandler ExecuteQueryDsFromBase64SqlCompleted;
        
        public event executeBatchCommandCompletedEventHandler executeBatchCommandCompleted;
        
        public event ExecuteBatchCommand2CompletedEventHandler ExecuteBatchCommand2Completed;
        
        public event ExeNonQueriesInTransactionCompletedEventHandler ExeNonQueriesInTransactionCompleted;
        
        public event ExecuteSeveralDSQueriesCompletedEventHandler ExecuteSeveralDSQueriesCompleted;
        
        public event ExecuteQueryAndReturnAsDataSetCompletedEventHandler ExecuteQueryAndReturnAsDataSetCompleted;

        public event GetLastModifyDateCompletedEventHandler GetLastModifyDateCompleted;
        
        public event GetLastModifyDate2CompletedEventHandler GetLastModifyDate2Completed;
        
        public event GetLastModifyDateAndCheksumCompletedEventHandler GetLastModifyDateAndCheksumCompleted;
        
        public event GetLastModifyDateAndCheksumFromFilesCompletedEventHandler GetLastModifyDateAndCheksumFromFilesCompleted;
        
        public event FolderExistsCompletedEventHandler FolderExistsCompleted;
        
        public event IsFolderBeenUpdaterCompletedEventHandler IsFolderBeenUpdaterCompleted;
        
        public event FileExistsCompletedEventHandler FileExistsCompleted;
        
        public event DeleteFilesCompletedEventHandler DeleteFilesCompleted;
        
        public event GetMapPathCompletedEventHandler GetMapPathCompleted;
        
        public event FileExists2CompletedEventHandler FileExists2Completed;
        
        public event GetProductVersionFromTextFileCompletedEventHandler GetProductVersionFromTextFileCompleted;
        
        public event GetFilesInformationOfDirectoryCompletedEventHandler GetFilesInformationOfDirectoryCompleted;
        
        public event GetFilesOfDirectoryTreeXCompletedEventHandler GetFilesOfDirectoryTreeXCompleted;
        
        public event GetFilesOfDirectoryTreeCompletedEventHandler GetFilesOfDirectoryTreeCompleted;
        
        public event GetAllFilesOfDirectoryCompletedEventHandler GetAllFilesOfDirectoryCompleted;
        
        public event GetUserFileKeyCompletedEventHandler GetUserFileKeyCompleted;
        
        public event GetFoldersListCompletedEventHandler GetFoldersListCompleted;
        
        public event GetSetupFolderInternalPathCompletedEventHandler GetSetupFolderInternalPathCompleted;
        
        public event GetDaysToLicenseMaintenanceCompletedEventHandler GetDaysToLicenseMaintenanceCompleted;
        
        public event GetUpdatingDatesToModulesOfLicenseIdCompletedEventHandler GetUpdatingDatesToModulesOfLicenseIdCompleted;
        
        public event AddTextToTextFileCompletedEventHandler AddTextToTextFileCompleted;
        
        public event GetLastUpdatingDateToFolderCompletedEventHandler GetLastUpdatingDateToFolderCompleted;
        
        public event IsFileServerNewerCompletedEventHandler IsFileServerNewerCompleted;
        
        public event IsFileServerNewer2CompletedEventHandler IsFileServerNewer2Completed;
        
        public event GetUploadedFileServerPathCompletedEventHandler GetUploadedFileServerPathCompleted;
        
        public event CopyUploadedFilesToSiteCompletedEventHandler CopyUploadedFilesToSiteCompleted;
        
        public event TempCopyUploadedFilesToSiteCompletedEventHandler TempCopyUploadedFilesToSiteCompleted;
        
        public event CopyUploadedFilesBetweenSitesCompletedEventHandler CopyUploadedFilesBetweenSitesCompleted;
        
        public event GetGeneralFilesInfoForCustomerCompletedEventHandler GetGeneralFilesInfoForCustomerCompleted;
        
        public event GetGeneralFilesInfoForOfficeCompletedEventHandler GetGeneralFilesInfoForOfficeCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetPersonelFilesInfoForCustomer", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetPersonelFilesInfoForCustomer(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strSearchPattern, ref string strMsg)
        {
            object[] results = this.Invoke("GetPersonelFilesInfoForCustomer", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strCustomerFileKey,
                        strSearchPattern,
                        strMsg});
            strMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPersonelFilesInfoForCustomer(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strSearchPattern, string strMsg, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetPersonelFilesInfoForCustomer", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strCustomerFileKey,
                        strSearchPattern,
                        strMsg}, callback, asyncState);
        }
        
        public System.Data.DataSet EndGetPersonelFilesInfoForCustomer(System.IAsyncResult asyncResult, out string strMsg)
        {
            object[] results = this.EndInvoke(asyncResult);
            strMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void GetPersonelFilesInfoForCustomerAsync(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strSearchPattern, string strMsg) {
            this.GetPersonelFilesInfoForCustomerAsync(strRootFolder, strInternalDirectoryPath, strCustomerFileKey, strSearchPattern, strMsg, null);
        }
        
        public void GetPersonelFilesInfoForCustomerAsync(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strSearchPattern, string strMsg, object userState) {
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
            if ((this.GetPersonelFilesInfoForCustomerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPersonelFilesInfoForCustomerCompleted(this, new GetPersonelFilesInfoForCustomerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetOfficeFilesInfoForCustomer", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetOfficeFilesInfoForCustomer(string strRootFolder, string strInternalDirectoryPath, string strOffice, string strSearchPattern, ref string strMsg)
        {
            object[] results = this.Invoke("GetOfficeFilesInfoForCustomer", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strOffice,
                        strSearchPattern,
                        strMsg});
            strMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetOfficeFilesInfoForCustomer(string strRootFolder, string strInternalDirectoryPath, string strOffice, string strSearchPattern, string strMsg, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetOfficeFilesInfoForCustomer", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strOffice,
                        strSearchPattern,
                        strMsg}, callback, asyncState);
        }
        
        public System.Data.DataSet EndGetOfficeFilesInfoForCustomer(System.IAsyncResult asyncResult, out string strMsg)
        {
            object[] results = this.EndInvoke(asyncResult);
            strMsg = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void GetOfficeFilesInfoForCustomerAsync(string strRootFolder, string strInternalDirectoryPath, string strOffice, string strSearchPattern, string strMsg) {
            this.GetOfficeFilesInfoForCustomerAsync(strRootFolder, strInternalDirectoryPath, strOffice, strSearchPattern, strMsg, null);
        }
        
        public void GetOfficeFilesInfoForCustomerAsync(string strRootFolder, string strInternalDirectoryPath, string strOffice, string strSearchPattern, string strMsg, object userState) {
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
            if ((this.GetOfficeFilesInfoForCustomerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetOfficeFilesInfoForCustomerCompleted(this, new GetOfficeFilesInfoForCustomerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetGalvatecCustomerFilesInfoToDownload", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetGalvatecCustomerFilesInfoToDownload(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strCustomerOffice, string strSearchPattern)
        {
            object[] results = this.Invoke("GetGalvatecCustomerFilesInfoToDownload", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strCustomerFileKey,
                        strCustomerOffice,
                        strSearchPattern});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginGetGalvatecCustomerFilesInfoToDownload(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strCustomerOffice, string strSearchPattern, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetGalvatecCustomerFilesInfoToDownload", new object[] {
                        strRootFolder,
                        strInternalDirectoryPath,
                        strCustomerFileKey,
                        strCustomerOffice,
                        strSearchPattern}, callback, asyncState);
        }
        
        public System.Data.DataSet EndGetGalvatecCustomerFilesInfoToDownload(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void GetGalvatecCustomerFilesInfoToDownloadAsync(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strCustomerOffice, string strSearchPattern) {
            this.GetGalvatecCustomerFilesInfoToDownloadAsync(strRootFolder, strInternalDirectoryPath, strCustomerFileKey, strCustomerOffice, strSearchPattern, null);
        }
        
        public void GetGalvatecCustomerFilesInfoToDownloadAsync(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strCustomerOffice, string strSearchPattern, object userState) {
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
            if ((this.GetGalvatecCustomerFilesInfoToDownloadCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGalvatecCustomerFilesInfoToDownloadCompleted(this, new GetGalvatecCustomerFilesInfoToDownloadCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetCustomerOfficeByLicenseId", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetCustomerOfficeByLicenseId(int iLicenseId)
        {
            object[] results = this.Invoke("GetCustomerOfficeByLicenseId", new object[] {
                        iLicenseId});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetCustomerOfficeByLicenseId(int iLicenseId, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetCustomerOfficeByLicenseId", new object[] {
                        iLicenseId}, callback, asyncState);
        }
        
        public string EndGetCustomerOfficeByLicenseId(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void GetCustomerOfficeByLicenseIdAsync(int iLicenseId) {
            this.GetCustomerOfficeByLicenseIdAsync(iLicenseId, null);
        }
        
        public void GetCustomerOfficeByLicenseIdAsync(int iLicenseId, object userState) {
            if ((this.GetCustomerOfficeByLicenseIdOperationCompleted == null)) {
                this.GetCustomerOfficeByLicenseIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCustomerOfficeByLicenseIdOperationCompleted);
            }
            this.InvokeAsync("GetCustomerOfficeByLicenseId", new object[] {
                        iLicenseId}, this.GetCustomerOfficeByLicenseIdOperationCompleted, userState);
        }
        
        private void OnGetCustomerOfficeByLicenseIdOperationCompleted(object arg) {
            if ((this.GetCustomerOfficeByLicenseIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCustomerOfficeByLicenseIdCompleted(this, new GetCustomerOfficeByLicenseIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetCustomerSharedFilesList", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetCustomerSharedFilesList(string strRootFolder, string strDirectory, string strCustomerFileKey)
        {
            object[] results = this.Invoke("GetCustomerSharedFilesList", new object[] {
                        strRootFolder,
                        strDirectory,
                        strCustomerFileKey});
            return ((string)(results[0]));
        }
    }
}
