namespace meldaVex.galvatecValidationService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ValidationServiceSoap", Namespace="http://www.garvinix.com/")]
    public partial class ValidationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetFilesSizeInBytesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFTPSubFoldersOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetXmlPathOfLicenseInfoAndStatusByFPQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetXmlHttpPathOfFPsByLicenseIdsQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLicensesInfoAndStatusByFPOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetProductStructureByProductsAndLicensesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetProductStructureByLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetProductStructureByLicenseUsingSqlServerDBOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCommonProductsByCustomerIdsListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetProductStructureByCustomerOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetProductStructureByCustomerUsingSqlServerDBOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllProductStructureOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllProductStructureUsingSqlServerDBOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllPackageModuleAndOfficeStructureOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLicensesAndPackagesDataByCustomerOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExeNonQueriesInTransactionOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteSeveralDSQueriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExeNonQueriesInTransactionUsingSqlServerDBOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetNewerWPDownLocDisplayNamesForLicAndProVerOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWebSetupsListInJSONFormatOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetWebFilesListInJSONFormatOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCustomerDataByLicenseIdInJSONFormatOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCVSNumberOperationCompleted;
        
        private System.Threading.SendOrPostCallback ActivateLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExtendLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsPieceOfBaseCodeValidOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsBaseCodeInValidFormatOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetHttpFileInfoDSFromHttpFileWrapperDSOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGalvatecWebFileDSFromGalvatecWebFolderDSOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPCodeFromTextOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGalvatecValidationServicePhysicalPathOperationCompleted;
        
        private System.Threading.SendOrPostCallback TestConnectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback getModulesForLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetModulesForLicenseUsingSqlServerDBOperationCompleted;
        
        private System.Threading.SendOrPostCallback getModuleNamesAndNameForLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback getModulesIdAndNameForLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetModulesIdAndNameForLicenseUsingSqlServerDBOperationCompleted;
        
        private System.Threading.SendOrPostCallback NewGetModulesIdAndNameForProductAndLicenseTempOperationCompleted;
        
        private System.Threading.SendOrPostCallback NewGetModulesIdAndNameForProductAndLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback NewGetModulesIdAndNameForLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback NewGetModulesIdAndNameForLicenseUsingSqlServerDBOperationCompleted;
        
        private System.Threading.SendOrPostCallback getZipsForModuleOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetZipsForModuleUsingSqlServerDBOperationCompleted;
        
        private System.Threading.SendOrPostCallback executeNonQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteNonQueryUsingSqlServerDBOperationCompleted;
        
        private System.Threading.SendOrPostCallback executeQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteQueryUsingSqlServerDBOperationCompleted;
        
        private System.Threading.SendOrPostCallback executeQueryXmlOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteQueryXmlUsingSqlServerDBOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteQueryAndReturnAsDSOperationCompleted;
        
        private System.Threading.SendOrPostCallback executeQueryDsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteQueryWithUniqueResultAsStringOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteQueryDsFromBase64SqlOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteQueryDsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteQueryDsUsingSqlServerDBOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteBatchCommand2OperationCompleted;
        
        private System.Threading.SendOrPostCallback executeBatchCommandOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecuteBatchCommandUsingSqlServerDBOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLastModifyDateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLastModifyDate2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLastModifyDateAndCheksumOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLastModifyDateAndCheksumFromFilesOperationCompleted;
        
        private System.Threading.SendOrPostCallback FolderExistsOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsFolderBeenUpdaterOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileExistsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetMapPathOperationCompleted;
        
        private System.Threading.SendOrPostCallback FileExists2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetProductVersionFromTextFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFilesInformationOfDirectoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFilesOfDirectoryTreeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllFilesOfDirectoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserFileKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserFileKeyUsingSqlServerDBOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFoldersListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSetupFolderInternalPathOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDaysToLicenseMaintenanceOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDaysToLicenseMaintenanceUsingSqlServerDBOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUpdatingDatesToModulesOfLicenseIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDBOperationCompleted;
        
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
        
        private System.Threading.SendOrPostCallback GetPersonelFilesInfoForCustomerOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetOfficeFilesInfoForCustomerOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGalvatecCustomerFilesInfoToDownloadOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCustomerOfficeByLicenseIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCustomerSharedFilesListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFilesSizeOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public ValidationService() {
            this.Url = global::meldaVex.Properties.Settings.Default.meldaVex_galvatecValidationService_ValidationService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event GetFilesSizeInBytesCompletedEventHandler GetFilesSizeInBytesCompleted;
        
        /// <remarks/>
        public event GetFTPSubFoldersCompletedEventHandler GetFTPSubFoldersCompleted;
        
        /// <remarks/>
        public event GetXmlPathOfLicenseInfoAndStatusByFPQueryCompletedEventHandler GetXmlPathOfLicenseInfoAndStatusByFPQueryCompleted;
        
        /// <remarks/>
        public event GetXmlHttpPathOfFPsByLicenseIdsQueryCompletedEventHandler GetXmlHttpPathOfFPsByLicenseIdsQueryCompleted;
        
        /// <remarks/>
        public event GetLicensesInfoAndStatusByFPCompletedEventHandler GetLicensesInfoAndStatusByFPCompleted;
        
        /// <remarks/>
        public event GetProductStructureByProductsAndLicensesCompletedEventHandler GetProductStructureByProductsAndLicensesCompleted;
        
        /// <remarks/>
        public event GetProductStructureByLicenseCompletedEventHandler GetProductStructureByLicenseCompleted;
        
        /// <remarks/>
        public event GetProductStructureByLicenseUsingSqlServerDBCompletedEventHandler GetProductStructureByLicenseUsingSqlServerDBCompleted;
        
        /// <remarks/>
        public event GetCommonProductsByCustomerIdsListCompletedEventHandler GetCommonProductsByCustomerIdsListCompleted;
        
        /// <remarks/>
        public event GetProductStructureByCustomerCompletedEventHandler GetProductStructureByCustomerCompleted;
        
        /// <remarks/>
        public event GetProductStructureByCustomerUsingSqlServerDBCompletedEventHandler GetProductStructureByCustomerUsingSqlServerDBCompleted;
        
        /// <remarks/>
        public event GetAllProductStructureCompletedEventHandler GetAllProductStructureCompleted;
        
        /// <remarks/>
        public event GetAllProductStructureUsingSqlServerDBCompletedEventHandler GetAllProductStructureUsingSqlServerDBCompleted;
        
        /// <remarks/>
        public event GetAllPackageModuleAndOfficeStructureCompletedEventHandler GetAllPackageModuleAndOfficeStructureCompleted;
        
        /// <remarks/>
        public event GetLicensesAndPackagesDataByCustomerCompletedEventHandler GetLicensesAndPackagesDataByCustomerCompleted;
        
        /// <remarks/>
        public event ExeNonQueriesInTransactionCompletedEventHandler ExeNonQueriesInTransactionCompleted;
        
        /// <remarks/>
        public event ExecuteSeveralDSQueriesCompletedEventHandler ExecuteSeveralDSQueriesCompleted;
        
        /// <remarks/>
        public event ExeNonQueriesInTransactionUsingSqlServerDBCompletedEventHandler ExeNonQueriesInTransactionUsingSqlServerDBCompleted;
        
        /// <remarks/>
        public event GetNewerWPDownLocDisplayNamesForLicAndProVerCompletedEventHandler GetNewerWPDownLocDisplayNamesForLicAndProVerCompleted;
        
        /// <remarks/>
        public event GetWebSetupsListInJSONFormatCompletedEventHandler GetWebSetupsListInJSONFormatCompleted;
        
        /// <remarks/>
        public event GetWebFilesListInJSONFormatCompletedEventHandler GetWebFilesListInJSONFormatCompleted;
        
        /// <remarks/>
        public event GetCustomerDataByLicenseIdInJSONFormatCompletedEventHandler GetCustomerDataByLicenseIdInJSONFormatCompleted;
        
        /// <remarks/>
        public event GetCVSNumberCompletedEventHandler GetCVSNumberCompleted;
        
        /// <remarks/>
        public event ActivateLicenseCompletedEventHandler ActivateLicenseCompleted;
        
        /// <remarks/>
        public event ExtendLicenseCompletedEventHandler ExtendLicenseCompleted;
        
        /// <remarks/>
        public event IsPieceOfBaseCodeValidCompletedEventHandler IsPieceOfBaseCodeValidCompleted;
        
        /// <remarks/>
        public event IsBaseCodeInValidFormatCompletedEventHandler IsBaseCodeInValidFormatCompleted;
        
        /// <remarks/>
        public event GetHttpFileInfoDSFromHttpFileWrapperDSCompletedEventHandler GetHttpFileInfoDSFromHttpFileWrapperDSCompleted;
        
        /// <remarks/>
        public event GetGalvatecWebFileDSFromGalvatecWebFolderDSCompletedEventHandler GetGalvatecWebFileDSFromGalvatecWebFolderDSCompleted;
        
        /// <remarks/>
        public event GetPCodeFromTextCompletedEventHandler GetPCodeFromTextCompleted;
        
        /// <remarks/>
        public event GetGalvatecValidationServicePhysicalPathCompletedEventHandler GetGalvatecValidationServicePhysicalPathCompleted;
        
        /// <remarks/>
        public event TestConnectionCompletedEventHandler TestConnectionCompleted;
        
        /// <remarks/>
        public event getModulesForLicenseCompletedEventHandler getModulesForLicenseCompleted;
        
        /// <remarks/>
        public event GetModulesForLicenseUsingSqlServerDBCompletedEventHandler GetModulesForLicenseUsingSqlServerDBCompleted;
        
        /// <remarks/>
        public event getModuleNamesAndNameForLicenseCompletedEventHandler getModuleNamesAndNameForLicenseCompleted;
        
        /// <remarks/>
        public event getModulesIdAndNameForLicenseCompletedEventHandler getModulesIdAndNameForLicenseCompleted;
        
        /// <remarks/>
        public event GetModulesIdAndNameForLicenseUsingSqlServerDBCompletedEventHandler GetModulesIdAndNameForLicenseUsingSqlServerDBCompleted;
        
        /// <remarks/>
        public event NewGetModulesIdAndNameForProductAndLicenseTempCompletedEventHandler NewGetModulesIdAndNameForProductAndLicenseTempCompleted;
        
        /// <remarks/>
        public event NewGetModulesIdAndNameForProductAndLicenseCompletedEventHandler NewGetModulesIdAndNameForProductAndLicenseCompleted;
        
        /// <remarks/>
        public event NewGetModulesIdAndNameForLicenseCompletedEventHandler NewGetModulesIdAndNameForLicenseCompleted;
        
        /// <remarks/>
        public event NewGetModulesIdAndNameForLicenseUsingSqlServerDBCompletedEventHandler NewGetModulesIdAndNameForLicenseUsingSqlServerDBCompleted;
        
        /// <remarks/>
        public event getZipsForModuleCompletedEventHandler getZipsForModuleCompleted;
        
        /// <remarks/>
        public event GetZipsForModuleUsingSqlServerDBCompletedEventHandler GetZipsForModuleUsingSqlServerDBCompleted;
        
        /// <remarks/>
        public event executeNonQueryCompletedEventHandler executeNonQueryCompleted;
        
        /// <remarks/>
        public event ExecuteNonQueryUsingSqlServerDBCompletedEventHandler ExecuteNonQueryUsingSqlServerDBCompleted;
        
        /// <remarks/>
        public event executeQueryCompletedEventHandler executeQueryCompleted;
        
        /// <remarks/>
        public event ExecuteQueryUsingSqlServerDBCompletedEventHandler ExecuteQueryUsingSqlServerDBCompleted;
        
        /// <remarks/>
        public event executeQueryXmlCompletedEventHandler executeQueryXmlCompleted;
        
        /// <remarks/>
        public event ExecuteQueryXmlUsingSqlServerDBCompletedEventHandler ExecuteQueryXmlUsingSqlServerDBCompleted;
        
        /// <remarks/>
        public event ExecuteQueryAndReturnAsDSCompletedEventHandler ExecuteQueryAndReturnAsDSCompleted;
        
        /// <remarks/>
        public event executeQueryDsCompletedEventHandler executeQueryDsCompleted;
        
        /// <remarks/>
        public event ExecuteQueryWithUniqueResultAsStringCompletedEventHandler ExecuteQueryWithUniqueResultAsStringCompleted;
        
        /// <remarks/>
        public event ExecuteQueryDsFromBase64SqlCompletedEventHandler ExecuteQueryDsFromBase64SqlCompleted;
        
        /// <remarks/>
        public event ExecuteQueryDsCompletedEventHandler ExecuteQueryDsCompleted;
        
        /// <remarks/>
        public event ExecuteQueryDsUsingSqlServerDBCompletedEventHandler ExecuteQueryDsUsingSqlServerDBCompleted;
        
        /// <remarks/>
        public event ExecuteBatchCommand2CompletedEventHandler ExecuteBatchCommand2Completed;
        
        /// <remarks/>
        public event executeBatchCommandCompletedEventHandler executeBatchCommandCompleted;
        
        /// <remarks/>
        public event ExecuteBatchCommandUsingSqlServerDBCompletedEventHandler ExecuteBatchCommandUsingSqlServerDBCompleted;
        
        /// <remarks/>
        public event GetLastModifyDateCompletedEventHandler GetLastModifyDateCompleted;
        
        /// <remarks/>
        public event GetLastModifyDate2CompletedEventHandler GetLastModifyDate2Completed;
        
        /// <remarks/>
        public event GetLastModifyDateAndCheksumCompletedEventHandler GetLastModifyDateAndCheksumCompleted;
        
        /// <remarks/>
        public event GetLastModifyDateAndCheksumFromFilesCompletedEventHandler GetLastModifyDateAndCheksumFromFilesCompleted;
        
        /// <remarks/>
        public event FolderExistsCompletedEventHandler FolderExistsCompleted;
        
        /// <remarks/>
        public event IsFolderBeenUpdaterCompletedEventHandler IsFolderBeenUpdaterCompleted;
        
        /// <remarks/>
        public event FileExistsCompletedEventHandler FileExistsCompleted;
        
        /// <remarks/>
        public event GetMapPathCompletedEventHandler GetMapPathCompleted;
        
        /// <remarks/>
        public event FileExists2CompletedEventHandler FileExists2Completed;
        
        /// <remarks/>
        public event GetProductVersionFromTextFileCompletedEventHandler GetProductVersionFromTextFileCompleted;
        
        /// <remarks/>
        public event GetFilesInformationOfDirectoryCompletedEventHandler GetFilesInformationOfDirectoryCompleted;
        
        /// <remarks/>
        public event GetFilesOfDirectoryTreeCompletedEventHandler GetFilesOfDirectoryTreeCompleted;
        
        /// <remarks/>
        public event GetAllFilesOfDirectoryCompletedEventHandler GetAllFilesOfDirectoryCompleted;
        
        /// <remarks/>
        public event GetUserFileKeyCompletedEventHandler GetUserFileKeyCompleted;
        
        /// <remarks/>
        public event GetUserFileKeyUsingSqlServerDBCompletedEventHandler GetUserFileKeyUsingSqlServerDBCompleted;
        
        /// <remarks/>
        public event GetFoldersListCompletedEventHandler GetFoldersListCompleted;
        
        /// <remarks/>
        public event GetSetupFolderInternalPathCompletedEventHandler GetSetupFolderInternalPathCompleted;
        
        /// <remarks/>
        public event GetDaysToLicenseMaintenanceCompletedEventHandler GetDaysToLicenseMaintenanceCompleted;
        
        /// <remarks/>
        public event GetDaysToLicenseMaintenanceUsingSqlServerDBCompletedEventHandler GetDaysToLicenseMaintenanceUsingSqlServerDBCompleted;
        
        /// <remarks/>
        public event GetUpdatingDatesToModulesOfLicenseIdCompletedEventHandler GetUpdatingDatesToModulesOfLicenseIdCompleted;
        
        /// <remarks/>
        public event GetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDBCompletedEventHandler GetUpdatingDatesToModulesOfLicenseIdUsingSqlServerDBCompleted;
        
        /// <remarks/>
        public event AddTextToTextFileCompletedEventHandler AddTextToTextFileCompleted;
        
        /// <remarks/>
        public event GetLastUpdatingDateToFolderCompletedEventHandler GetLastUpdatingDateToFolderCompleted;
        
        /// <remarks/>
        public event IsFileServerNewerCompletedEventHandler IsFileServerNewerCompleted;
        
        /// <remarks/>
        public event IsFileServerNewer2CompletedEventHandler IsFileServerNewer2Completed;
        
        /// <remarks/>
        public event GetUploadedFileServerPathCompletedEventHandler GetUploadedFileServerPathCompleted;
        
        /// <remarks/>
        public event CopyUploadedFilesToSiteCompletedEventHandler CopyUploadedFilesToSiteCompleted;
        
        /// <remarks/>
        public event TempCopyUploadedFilesToSiteCompletedEventHandler TempCopyUploadedFilesToSiteCompleted;
        
        /// <remarks/>
        public event CopyUploadedFilesBetweenSitesCompletedEventHandler CopyUploadedFilesBetweenSitesCompleted;
        
        /// <remarks/>
        public event GetGeneralFilesInfoForCustomerCompletedEventHandler GetGeneralFilesInfoForCustomerCompleted;
        
        /// <remarks/>
        public event GetGeneralFilesInfoForOfficeCompletedEventHandler GetGeneralFilesInfoForOfficeCompleted;
        
        /// <remarks/>
        public event GetPersonelFilesInfoForCustomerCompletedEventHandler GetPersonelFilesInfoForCustomerCompleted;
        
        /// <remarks/>
        public event GetOfficeFilesInfoForCustomerCompletedEventHandler GetOfficeFilesInfoForCustomerCompleted;
        
        /// <remarks/>
        public event GetGalvatecCustomerFilesInfoToDownloadCompletedEventHandler GetGalvatecCustomerFilesInfoToDownloadCompleted;
        
        /// <remarks/>
        public event GetCustomerOfficeByLicenseIdCompletedEventHandler GetCustomerOfficeByLicenseIdCompleted;
        
        /// <remarks/>
        public event GetCustomerSharedFilesListCompletedEventHandler GetCustomerSharedFilesListCompleted;
        
        /// <remarks/>
        public event GetFilesSizeCompletedEventHandler GetFilesSizeCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetFilesSizeInBytes", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public long[] GetFilesSizeInBytes(string strRootFolder, string strDirectory, string strFilesList) {
            object[] results = this.Invoke("GetFilesSizeInBytes", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFilesList});
            return ((long[])(results[0]));
        }
        
        /// <remarks/>
        public void GetFilesSizeInBytesAsync(string strRootFolder, string strDirectory, string strFilesList) {
            this.GetFilesSizeInBytesAsync(strRootFolder, strDirectory, strFilesList, null);
        }
        
        /// <remarks/>
        public void GetFilesSizeInBytesAsync(string strRootFolder, string strDirectory, string strFilesList, object userState) {
            if ((this.GetFilesSizeInBytesOperationCompleted == null)) {
                this.GetFilesSizeInBytesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFilesSizeInBytesOperationCompleted);
            }
            this.InvokeAsync("GetFilesSizeInBytes", new object[] {
                        strRootFolder,
                        strDirectory,
                        strFilesList}, this.GetFilesSizeInBytesOperationCompleted, userState);
        }
        
        private void OnGetFilesSizeInBytesOperationCompleted(object arg) {
            if ((this.GetFilesSizeInBytesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFilesSizeInBytesCompleted(this, new GetFilesSizeInBytesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetFTPSubFolders", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetFTPSubFolders(string strRootFolder, string strDirectory) {
            object[] results = this.Invoke("GetFTPSubFolders", new object[] {
                        strRootFolder,
                        strDirectory});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public void GetFTPSubFoldersAsync(string strRootFolder, string strDirectory) {
            this.GetFTPSubFoldersAsync(strRootFolder, strDirectory, null);
        }
        
        /// <remarks/>
        public void GetFTPSubFoldersAsync(string strRootFolder, string strDirectory, object userState) {
            if ((this.GetFTPSubFoldersOperationCompleted == null)) {
                this.GetFTPSubFoldersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFTPSubFoldersOperationCompleted);
            }
            this.InvokeAsync("GetFTPSubFolders", new object[] {
                        strRootFolder,
                        strDirectory}, this.GetFTPSubFoldersOperationCompleted, userState);
        }
        
        private void OnGetFTPSubFoldersOperationCompleted(object arg) {
            if ((this.GetFTPSubFoldersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFTPSubFoldersCompleted(this, new GetFTPSubFoldersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetXmlPathOfLicenseInfoAndStatusByFPQuery", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetXmlPathOfLicenseInfoAndStatusByFPQuery(string strLicensesSql) {
            object[] results = this.Invoke("GetXmlPathOfLicenseInfoAndStatusByFPQuery", new object[] {
                        strLicensesSql});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetXmlPathOfLicenseInfoAndStatusByFPQueryAsync(string strLicensesSql) {
            this.GetXmlPathOfLicenseInfoAndStatusByFPQueryAsync(strLicensesSql, null);
        }
        
        /// <remarks/>
        public void GetXmlPathOfLicenseInfoAndStatusByFPQueryAsync(string strLicensesSql, object userState) {
            if ((this.GetXmlPathOfLicenseInfoAndStatusByFPQueryOperationCompleted == null)) {
                this.GetXmlPathOfLicenseInfoAndStatusByFPQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetXmlPathOfLicenseInfoAndStatusByFPQueryOperationCompleted);
            }
            this.InvokeAsync("GetXmlPathOfLicenseInfoAndStatusByFPQuery", new object[] {
                        strLicensesSql}, this.GetXmlPathOfLicenseInfoAndStatusByFPQueryOperationCompleted, userState);
        }
        
        private void OnGetXmlPathOfLicenseInfoAndStatusByFPQueryOperationCompleted(object arg) {
            if ((this.GetXmlPathOfLicenseInfoAndStatusByFPQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetXmlPathOfLicenseInfoAndStatusByFPQueryCompleted(this, new GetXmlPathOfLicenseInfoAndStatusByFPQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetXmlHttpPathOfFPsByLicenseIdsQuery", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetXmlHttpPathOfFPsByLicenseIdsQuery(int[] lstLicenseIds) {
            object[] results = this.Invoke("GetXmlHttpPathOfFPsByLicenseIdsQuery", new object[] {
                        lstLicenseIds});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetXmlHttpPathOfFPsByLicenseIdsQueryAsync(int[] lstLicenseIds) {
            this.GetXmlHttpPathOfFPsByLicenseIdsQueryAsync(lstLicenseIds, null);
        }
        
        /// <remarks/>
        public void GetXmlHttpPathOfFPsByLicenseIdsQueryAsync(int[] lstLicenseIds, object userState) {
            if ((this.GetXmlHttpPathOfFPsByLicenseIdsQueryOperationCompleted == null)) {
                this.GetXmlHttpPathOfFPsByLicenseIdsQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetXmlHttpPathOfFPsByLicenseIdsQueryOperationCompleted);
            }
            this.InvokeAsync("GetXmlHttpPathOfFPsByLicenseIdsQuery", new object[] {
                        lstLicenseIds}, this.GetXmlHttpPathOfFPsByLicenseIdsQueryOperationCompleted, userState);
        }
        
        private void OnGetXmlHttpPathOfFPsByLicenseIdsQueryOperationCompleted(object arg) {
            if ((this.GetXmlHttpPathOfFPsByLicenseIdsQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetXmlHttpPathOfFPsByLicenseIdsQueryCompleted(this, new GetXmlHttpPathOfFPsByLicenseIdsQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/GetLicensesInfoAndStatusByFP", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetLicensesInfoAndStatusByFP(string strLicensesSql) {
            object[] results = this.Invoke("GetLicensesInfoAndStatusByFP", new object[] {
                        strLicensesSql});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void GetLicensesInfoAndStatusByFPAsync(string strLicensesSql) {
            this.GetLicensesInfoAndStatusByFPAsync(strLicensesSql, null);
        }
        
        /// <remarks/>
        public void GetLicensesInfoAndStatusByFPAsync(string strLicensesSql, object userState) {
            if ((this.GetLicensesInfoAndStatusByFPOperationCompleted == null)) {
                this.GetLicensesInfoAndStatusByFPOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLicensesInfoAndStatusByFPOperationCompleted);
            }
            this.InvokeAsync("GetLicensesInfoAndStatusByFP", new object[] {
                        strLicensesSql}, this.GetLicensesInfoAndStatusByFPOperationCompleted, userState);
        }
        
        private void OnGetLicensesInfoAndStatusByFPOperationCompleted(object arg) {
            if ((this.GetLicensesInfoAndStatusByFPCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLicensesInfoAndStatusByFPCompleted(this, new GetLicensesInfoAndStatusByFPCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
