namespace zenreZa {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.garvinix.com/", ConfigurationName="zenreZa.ValidationServiceSoap")]
    public interface ValidationServiceSoap {
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetWebFilesListInJSONFormat", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetWebFilesListInJSONFormat();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetWebFilesListInJSONFormat", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetWebFilesListInJSONFormatAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetCVSNumber", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetCVSNumberResponse GetCVSNumber(GetCVSNumberRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetCVSNumber", ReplyAction="*")]
        System.Threading.Tasks.Task<GetCVSNumberResponse> GetCVSNumberAsync(GetCVSNumberRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ActivateLicense", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ActivateLicenseResponse ActivateLicense(ActivateLicenseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ActivateLicense", ReplyAction="*")]
        System.Threading.Tasks.Task<ActivateLicenseResponse> ActivateLicenseAsync(ActivateLicenseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExtendLicense", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ExtendLicenseResponse ExtendLicense(ExtendLicenseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExtendLicense", ReplyAction="*")]
        System.Threading.Tasks.Task<ExtendLicenseResponse> ExtendLicenseAsync(ExtendLicenseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/IsPieceOfBaseCodeValid", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsPieceOfBaseCodeValid(string strBaseCodePiece);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/IsPieceOfBaseCodeValid", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsPieceOfBaseCodeValidAsync(string strBaseCodePiece);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/IsBaseCodeInValidFormat", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsBaseCodeInValidFormat(string strBaseCodeToCheck);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/IsBaseCodeInValidFormat", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsBaseCodeInValidFormatAsync(string strBaseCodeToCheck);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetHttpFileInfoDSFromHttpFileWrapperDS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetHttpFileInfoDSFromHttpFileWrapperDSResponse GetHttpFileInfoDSFromHttpFileWrapperDS(GetHttpFileInfoDSFromHttpFileWrapperDSRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetHttpFileInfoDSFromHttpFileWrapperDS", ReplyAction="*")]
        System.Threading.Tasks.Task<GetHttpFileInfoDSFromHttpFileWrapperDSResponse> GetHttpFileInfoDSFromHttpFileWrapperDSAsync(GetHttpFileInfoDSFromHttpFileWrapperDSRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetHsbWebFileDSFromHsbWebFolderDS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetGalvatecWebFileDSFromGalvatecWebFolderDSResponse GetGalvatecWebFileDSFromGalvatecWebFolderDS(GetGalvatecWebFileDSFromGalvatecWebFolderDSRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetHsbWebFileDSFromHsbWebFolderDS", ReplyAction="*")]
        System.Threading.Tasks.Task<GetGalvatecWebFileDSFromGalvatecWebFolderDSResponse> GetGalvatecWebFileDSFromGalvatecWebFolderDSAsync(GetGalvatecWebFileDSFromGalvatecWebFolderDSRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetHsbCustomerFileRefs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetGalvatecCustomerFileRefsResponse GetGalvatecCustomerFileRefs(GetGalvatecCustomerFileRefsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetHsbCustomerFileRefs", ReplyAction="*")]
        System.Threading.Tasks.Task<GetGalvatecCustomerFileRefsResponse> GetGalvatecCustomerFileRefsAsync(GetGalvatecCustomerFileRefsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetHsbCustomerFileRefsX", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetGalvatecCustomerFileRefsXResponse GetGalvatecCustomerFileRefsX(GetGalvatecCustomerFileRefsXRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetHsbCustomerFileRefsX", ReplyAction="*")]
        System.Threading.Tasks.Task<GetGalvatecCustomerFileRefsXResponse> GetGalvatecCustomerFileRefsXAsync(GetGalvatecCustomerFileRefsXRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetHsbCustomerFileRefsByLicId", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetGalvatecCustomerFileRefsByLicIdResponse GetGalvatecCustomerFileRefsByLicId(GetGalvatecCustomerFileRefsByLicIdRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetHsbCustomerFileRefsByLicId", ReplyAction="*")]
        System.Threading.Tasks.Task<GetGalvatecCustomerFileRefsByLicIdResponse> GetGalvatecCustomerFileRefsByLicIdAsync(GetGalvatecCustomerFileRefsByLicIdRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetPCodeFromText", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetPCodeFromText(string strText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetPCodeFromText", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetPCodeFromTextAsync(string strText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/TestConnection", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool TestConnection();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/TestConnection", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> TestConnectionAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetHsbValidationServicePhysicalPath", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetGalvatecValidationServicePhysicalPath();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetHsbValidationServicePhysicalPath", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetGalvatecValidationServicePhysicalPathAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/getModulesForLicense", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string getModulesForLicense(string strMdb, int iLicenseId, string strPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/getModulesForLicense", ReplyAction="*")]
        System.Threading.Tasks.Task<string> getModulesForLicenseAsync(string strMdb, int iLicenseId, string strPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/getModuleNamesAndNameForLicense", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        getModuleNamesAndNameForLicenseResponse getModuleNamesAndNameForLicense(getModuleNamesAndNameForLicenseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/getModuleNamesAndNameForLicense", ReplyAction="*")]
        System.Threading.Tasks.Task<getModuleNamesAndNameForLicenseResponse> getModuleNamesAndNameForLicenseAsync(getModuleNamesAndNameForLicenseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/getModulesIdAndNameForLicense", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        getModulesIdAndNameForLicenseResponse getModulesIdAndNameForLicense(getModulesIdAndNameForLicenseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/getModulesIdAndNameForLicense", ReplyAction="*")]
        System.Threading.Tasks.Task<getModulesIdAndNameForLicenseResponse> getModulesIdAndNameForLicenseAsync(getModulesIdAndNameForLicenseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/NewGetModulesIdAndNameForProductAndLicenseTemp", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        NewGetModulesIdAndNameForProductAndLicenseTempResponse NewGetModulesIdAndNameForProductAndLicenseTemp(NewGetModulesIdAndNameForProductAndLicenseTempRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/NewGetModulesIdAndNameForProductAndLicenseTemp", ReplyAction="*")]
        System.Threading.Tasks.Task<NewGetModulesIdAndNameForProductAndLicenseTempResponse> NewGetModulesIdAndNameForProductAndLicenseTempAsync(NewGetModulesIdAndNameForProductAndLicenseTempRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/NewGetModulesIdAndNameForProductAndLicense", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        NewGetModulesIdAndNameForProductAndLicenseResponse NewGetModulesIdAndNameForProductAndLicense(NewGetModulesIdAndNameForProductAndLicenseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/NewGetModulesIdAndNameForProductAndLicense", ReplyAction="*")]
        System.Threading.Tasks.Task<NewGetModulesIdAndNameForProductAndLicenseResponse> NewGetModulesIdAndNameForProductAndLicenseAsync(NewGetModulesIdAndNameForProductAndLicenseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/NewGetModulesIdAndNameForLicense", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        NewGetModulesIdAndNameForLicenseResponse NewGetModulesIdAndNameForLicense(NewGetModulesIdAndNameForLicenseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/NewGetModulesIdAndNameForLicense", ReplyAction="*")]
        System.Threading.Tasks.Task<NewGetModulesIdAndNameForLicenseResponse> NewGetModulesIdAndNameForLicenseAsync(NewGetModulesIdAndNameForLicenseRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/getZipsForModule", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string getZipsForModule(string strMdb, int iModuleId, string strAcadVersions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/getZipsForModule", ReplyAction="*")]
        System.Threading.Tasks.Task<string> getZipsForModuleAsync(string strMdb, int iModuleId, string strAcadVersions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/executeNonQuery", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string executeNonQuery(string strMdb, string password, string myExecuteQuery);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/executeNonQuery", ReplyAction="*")]
        System.Threading.Tasks.Task<string> executeNonQueryAsync(string strMdb, string password, string myExecuteQuery);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/executeQuery", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string executeQuery(string strMdb, string password, string myQuery);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/executeQuery", ReplyAction="*")]
        System.Threading.Tasks.Task<string> executeQueryAsync(string strMdb, string password, string myQuery);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/executeQueryXml", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string executeQueryXml(string strMdb, string password, string myQuery);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/executeQueryXml", ReplyAction="*")]
        System.Threading.Tasks.Task<string> executeQueryXmlAsync(string strMdb, string password, string myQuery);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExecuteQueryAndReturnAsDS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ExecuteQueryAndReturnAsDSResponse ExecuteQueryAndReturnAsDS(ExecuteQueryAndReturnAsDSRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExecuteQueryAndReturnAsDS", ReplyAction="*")]
        System.Threading.Tasks.Task<ExecuteQueryAndReturnAsDSResponse> ExecuteQueryAndReturnAsDSAsync(ExecuteQueryAndReturnAsDSRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/executeQueryDs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataSet executeQueryDs(string strMdb, string password, string myQuery);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/executeQueryDs", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Data.DataSet> executeQueryDsAsync(string strMdb, string password, string myQuery);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExecuteQueryAndReturnAsDataTable", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ExecuteQueryAndReturnAsDataTableResponse ExecuteQueryAndReturnAsDataTable(ExecuteQueryAndReturnAsDataTableRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExecuteQueryAndReturnAsDataTable", ReplyAction="*")]
        System.Threading.Tasks.Task<ExecuteQueryAndReturnAsDataTableResponse> ExecuteQueryAndReturnAsDataTableAsync(ExecuteQueryAndReturnAsDataTableRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExecuteQueryWithUniqueResultAsString", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string ExecuteQueryWithUniqueResultAsString(string strMdb, string strPassword, string strSqlQueryWithUniqueResult);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExecuteQueryWithUniqueResultAsString", ReplyAction="*")]
        System.Threading.Tasks.Task<string> ExecuteQueryWithUniqueResultAsStringAsync(string strMdb, string strPassword, string strSqlQueryWithUniqueResult);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExecuteQueryDs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ExecuteQueryDsResponse ExecuteQueryDs(ExecuteQueryDsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExecuteQueryDs", ReplyAction="*")]
        System.Threading.Tasks.Task<ExecuteQueryDsResponse> ExecuteQueryDsAsync(ExecuteQueryDsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExecuteQueryDsFromBase64Sql", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ExecuteQueryDsFromBase64SqlResponse ExecuteQueryDsFromBase64Sql(ExecuteQueryDsFromBase64SqlRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExecuteQueryDsFromBase64Sql", ReplyAction="*")]
        System.Threading.Tasks.Task<ExecuteQueryDsFromBase64SqlResponse> ExecuteQueryDsFromBase64SqlAsync(ExecuteQueryDsFromBase64SqlRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/executeBatchCommand", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool executeBatchCommand(string strMdb, string password, string[] myQuery);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/executeBatchCommand", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> executeBatchCommandAsync(string strMdb, string password, string[] myQuery);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExecuteBatchCommand2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ExecuteBatchCommand2Response ExecuteBatchCommand2(ExecuteBatchCommand2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExecuteBatchCommand2", ReplyAction="*")]
        System.Threading.Tasks.Task<ExecuteBatchCommand2Response> ExecuteBatchCommand2Async(ExecuteBatchCommand2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExeNonQueriesInTransaction", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ExeNonQueriesInTransactionResponse ExeNonQueriesInTransaction(ExeNonQueriesInTransactionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExeNonQueriesInTransaction", ReplyAction="*")]
        System.Threading.Tasks.Task<ExeNonQueriesInTransactionResponse> ExeNonQueriesInTransactionAsync(ExeNonQueriesInTransactionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExecuteSeveralDSQueries", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ExecuteSeveralDSQueriesResponse ExecuteSeveralDSQueries(ExecuteSeveralDSQueriesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExecuteSeveralDSQueries", ReplyAction="*")]
        System.Threading.Tasks.Task<ExecuteSeveralDSQueriesResponse> ExecuteSeveralDSQueriesAsync(ExecuteSeveralDSQueriesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExecuteQueryAndReturnAsDataSet", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ExecuteQueryAndReturnAsDataSetResponse ExecuteQueryAndReturnAsDataSet(ExecuteQueryAndReturnAsDataSetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/ExecuteQueryAndReturnAsDataSet", ReplyAction="*")]
        System.Threading.Tasks.Task<ExecuteQueryAndReturnAsDataSetResponse> ExecuteQueryAndReturnAsDataSetAsync(ExecuteQueryAndReturnAsDataSetRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetLastModifyDate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.DateTime[] GetLastModifyDate(string strDirectory, string strZipFiles);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetLastModifyDate", ReplyAction="*")]
        System.Threading.Tasks.Task<System.DateTime[]> GetLastModifyDateAsync(string strDirectory, string strZipFiles);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetLastModifyDate2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.DateTime[] GetLastModifyDate2(string strRootFolder, string strDirectory, string strFiles);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetLastModifyDate2", ReplyAction="*")]
        System.Threading.Tasks.Task<System.DateTime[]> GetLastModifyDate2Async(string strRootFolder, string strDirectory, string strFiles);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetLastModifyDateAndCheksum", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetLastModifyDateAndCheksumResponse GetLastModifyDateAndCheksum(GetLastModifyDateAndCheksumRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetLastModifyDateAndCheksum", ReplyAction="*")]
        System.Threading.Tasks.Task<GetLastModifyDateAndCheksumResponse> GetLastModifyDateAndCheksumAsync(GetLastModifyDateAndCheksumRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetLastModifyDateAndCheksumFromFiles", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetLastModifyDateAndCheksumFromFilesResponse GetLastModifyDateAndCheksumFromFiles(GetLastModifyDateAndCheksumFromFilesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetLastModifyDateAndCheksumFromFiles", ReplyAction="*")]
        System.Threading.Tasks.Task<GetLastModifyDateAndCheksumFromFilesResponse> GetLastModifyDateAndCheksumFromFilesAsync(GetLastModifyDateAndCheksumFromFilesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/FolderExists", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool FolderExists(string strDirectory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/FolderExists", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> FolderExistsAsync(string strDirectory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/IsFolderBeenUpdater", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool IsFolderBeenUpdater(string strDirectory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/IsFolderBeenUpdater", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> IsFolderBeenUpdaterAsync(string strDirectory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/FileExists", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool FileExists(string strRootFolder, string strDirectory, string strFileToReview);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/FileExists", ReplyAction="*")]
        System.Threading.Tasks.Task<bool> FileExistsAsync(string strRootFolder, string strDirectory, string strFileToReview);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/DeleteFiles", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DeleteFilesResponse DeleteFiles(DeleteFilesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/DeleteFiles", ReplyAction="*")]
        System.Threading.Tasks.Task<DeleteFilesResponse> DeleteFilesAsync(DeleteFilesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetMapPath", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetMapPath(string strRootFolder, string strDirectory, string strFileToReview);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetMapPath", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetMapPathAsync(string strRootFolder, string strDirectory, string strFileToReview);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/FileExists2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        FileExists2Response FileExists2(FileExists2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/FileExists2", ReplyAction="*")]
        System.Threading.Tasks.Task<FileExists2Response> FileExists2Async(FileExists2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetProductVersionFromTextFile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetProductVersionFromTextFile(string strRootFolder, string strDirectory, string strFileToReview);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetProductVersionFromTextFile", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetProductVersionFromTextFileAsync(string strRootFolder, string strDirectory, string strFileToReview);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetFilesInformationOfDirectory", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataSet GetFilesInformationOfDirectory(string strRootFolder, string strDirectoryName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetFilesInformationOfDirectory", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Data.DataSet> GetFilesInformationOfDirectoryAsync(string strRootFolder, string strDirectoryName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetFilesOfDirectoryTreeX", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetFilesOfDirectoryTreeXResponse GetFilesOfDirectoryTreeX(GetFilesOfDirectoryTreeXRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetFilesOfDirectoryTreeX", ReplyAction="*")]
        System.Threading.Tasks.Task<GetFilesOfDirectoryTreeXResponse> GetFilesOfDirectoryTreeXAsync(GetFilesOfDirectoryTreeXRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetFilesOfDirectoryTree", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetFilesOfDirectoryTreeResponse GetFilesOfDirectoryTree(GetFilesOfDirectoryTreeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetFilesOfDirectoryTree", ReplyAction="*")]
        System.Threading.Tasks.Task<GetFilesOfDirectoryTreeResponse> GetFilesOfDirectoryTreeAsync(GetFilesOfDirectoryTreeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetAllFilesOfDirectory", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetAllFilesOfDirectoryResponse GetAllFilesOfDirectory(GetAllFilesOfDirectoryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetAllFilesOfDirectory", ReplyAction="*")]
        System.Threading.Tasks.Task<GetAllFilesOfDirectoryResponse> GetAllFilesOfDirectoryAsync(GetAllFilesOfDirectoryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetUserFileKey", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetUserFileKeyResponse GetUserFileKey(GetUserFileKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetUserFileKey", ReplyAction="*")]
        System.Threading.Tasks.Task<GetUserFileKeyResponse> GetUserFileKeyAsync(GetUserFileKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetFoldersList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetFoldersListResponse GetFoldersList(GetFoldersListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetFoldersList", ReplyAction="*")]
        System.Threading.Tasks.Task<GetFoldersListResponse> GetFoldersListAsync(GetFoldersListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetSetupFolderInternalPath", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetSetupFolderInternalPath(string strRootFolder, string strSetupProductInternalFolderPath, string strSetupDisplayNameWithoutExt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetSetupFolderInternalPath", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetSetupFolderInternalPathAsync(string strRootFolder, string strSetupProductInternalFolderPath, string strSetupDisplayNameWithoutExt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetDaysToLicenseMaintenance", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetDaysToLicenseMaintenanceResponse GetDaysToLicenseMaintenance(GetDaysToLicenseMaintenanceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetDaysToLicenseMaintenance", ReplyAction="*")]
        System.Threading.Tasks.Task<GetDaysToLicenseMaintenanceResponse> GetDaysToLicenseMaintenanceAsync(GetDaysToLicenseMaintenanceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetUpdatingDatesToModulesOfLicenseId", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetUpdatingDatesToModulesOfLicenseIdResponse GetUpdatingDatesToModulesOfLicenseId(GetUpdatingDatesToModulesOfLicenseIdRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetUpdatingDatesToModulesOfLicenseId", ReplyAction="*")]
        System.Threading.Tasks.Task<GetUpdatingDatesToModulesOfLicenseIdResponse> GetUpdatingDatesToModulesOfLicenseIdAsync(GetUpdatingDatesToModulesOfLicenseIdRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/AddTextToTextFile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string AddTextToTextFile(string strRootFolder, string strDirectory, string strFileName, string strText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/AddTextToTextFile", ReplyAction="*")]
        System.Threading.Tasks.Task<string> AddTextToTextFileAsync(string strRootFolder, string strDirectory, string strFileName, string strText);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetLastUpdatingDateToFolder", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetLastUpdatingDateToFolderResponse GetLastUpdatingDateToFolder(GetLastUpdatingDateToFolderRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetLastUpdatingDateToFolder", ReplyAction="*")]
        System.Threading.Tasks.Task<GetLastUpdatingDateToFolderResponse> GetLastUpdatingDateToFolderAsync(GetLastUpdatingDateToFolderRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/IsFileServerNewer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IsFileServerNewerResponse IsFileServerNewer(IsFileServerNewerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/IsFileServerNewer", ReplyAction="*")]
        System.Threading.Tasks.Task<IsFileServerNewerResponse> IsFileServerNewerAsync(IsFileServerNewerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/IsFileServerNewer2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        IsFileServerNewer2Response IsFileServerNewer2(IsFileServerNewer2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/IsFileServerNewer2", ReplyAction="*")]
        System.Threading.Tasks.Task<IsFileServerNewer2Response> IsFileServerNewer2Async(IsFileServerNewer2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetUploadedFileServerPath", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetUploadedFileServerPath(string strRootFolder, string strDirectory, string strUploadedFileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetUploadedFileServerPath", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetUploadedFileServerPathAsync(string strRootFolder, string strDirectory, string strUploadedFileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/CopyUploadedFilesToSite", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CopyUploadedFilesToSiteResponse CopyUploadedFilesToSite(CopyUploadedFilesToSiteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/CopyUploadedFilesToSite", ReplyAction="*")]
        System.Threading.Tasks.Task<CopyUploadedFilesToSiteResponse> CopyUploadedFilesToSiteAsync(CopyUploadedFilesToSiteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/TempCopyUploadedFilesToSite", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        TempCopyUploadedFilesToSiteResponse TempCopyUploadedFilesToSite(TempCopyUploadedFilesToSiteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/TempCopyUploadedFilesToSite", ReplyAction="*")]
        System.Threading.Tasks.Task<TempCopyUploadedFilesToSiteResponse> TempCopyUploadedFilesToSiteAsync(TempCopyUploadedFilesToSiteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/CopyUploadedFilesBetweenSites", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CopyUploadedFilesBetweenSitesResponse CopyUploadedFilesBetweenSites(CopyUploadedFilesBetweenSitesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/CopyUploadedFilesBetweenSites", ReplyAction="*")]
        System.Threading.Tasks.Task<CopyUploadedFilesBetweenSitesResponse> CopyUploadedFilesBetweenSitesAsync(CopyUploadedFilesBetweenSitesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetGeneralFilesInfoForCustomer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetGeneralFilesInfoForCustomerResponse GetGeneralFilesInfoForCustomer(GetGeneralFilesInfoForCustomerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetGeneralFilesInfoForCustomer", ReplyAction="*")]
        System.Threading.Tasks.Task<GetGeneralFilesInfoForCustomerResponse> GetGeneralFilesInfoForCustomerAsync(GetGeneralFilesInfoForCustomerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetGeneralFilesInfoForOffice", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetGeneralFilesInfoForOfficeResponse GetGeneralFilesInfoForOffice(GetGeneralFilesInfoForOfficeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetGeneralFilesInfoForOffice", ReplyAction="*")]
        System.Threading.Tasks.Task<GetGeneralFilesInfoForOfficeResponse> GetGeneralFilesInfoForOfficeAsync(GetGeneralFilesInfoForOfficeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetPersonelFilesInfoForCustomer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetPersonelFilesInfoForCustomerResponse GetPersonelFilesInfoForCustomer(GetPersonelFilesInfoForCustomerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetPersonelFilesInfoForCustomer", ReplyAction="*")]
        System.Threading.Tasks.Task<GetPersonelFilesInfoForCustomerResponse> GetPersonelFilesInfoForCustomerAsync(GetPersonelFilesInfoForCustomerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetOfficeFilesInfoForCustomer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetOfficeFilesInfoForCustomerResponse GetOfficeFilesInfoForCustomer(GetOfficeFilesInfoForCustomerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetOfficeFilesInfoForCustomer", ReplyAction="*")]
        System.Threading.Tasks.Task<GetOfficeFilesInfoForCustomerResponse> GetOfficeFilesInfoForCustomerAsync(GetOfficeFilesInfoForCustomerRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetHsbCustomerFilesInfoToDownload", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataSet GetGalvatecCustomerFilesInfoToDownload(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strCustomerOffice, string strSearchPattern);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetHsbCustomerFilesInfoToDownload", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Data.DataSet> GetGalvatecCustomerFilesInfoToDownloadAsync(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strCustomerOffice, string strSearchPattern);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetCustomerOfficeByLicenseId", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetCustomerOfficeByLicenseId(int iLicenseId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetCustomerOfficeByLicenseId", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetCustomerOfficeByLicenseIdAsync(int iLicenseId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetCustomerSharedFilesList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetCustomerSharedFilesList(string strRootFolder, string strDirectory, string strCustomerFileKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetCustomerSharedFilesList", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetCustomerSharedFilesListAsync(string strRootFolder, string strDirectory, string strCustomerFileKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetFilesSize", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        double[] GetFilesSize(string strRootFolder, string strDirectory, string strFilesList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetFilesSize", ReplyAction="*")]
        System.Threading.Tasks.Task<double[]> GetFilesSizeAsync(string strRootFolder, string strDirectory, string strFilesList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetFilesSizeInBytes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        long[] GetFilesSizeInBytes(string strRootFolder, string strDirectory, string strFilesList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetFilesSizeInBytes", ReplyAction="*")]
        System.Threading.Tasks.Task<long[]> GetFilesSizeInBytesAsync(string strRootFolder, string strDirectory, string strFilesList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetFTPSubFolders", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string[] GetFTPSubFolders(string strRootFolder, string strDirectory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetFTPSubFolders", ReplyAction="*")]
        System.Threading.Tasks.Task<string[]> GetFTPSubFoldersAsync(string strRootFolder, string strDirectory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/SetLastModificationDatesToZipFiles", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetLastModificationDatesToZipFilesResponse SetLastModificationDatesToZipFiles(SetLastModificationDatesToZipFilesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/SetLastModificationDatesToZipFiles", ReplyAction="*")]
        System.Threading.Tasks.Task<SetLastModificationDatesToZipFilesResponse> SetLastModificationDatesToZipFilesAsync(SetLastModificationDatesToZipFilesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetXmlPathOfLicenseInfoAndStatusByFPQuery", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetXmlPathOfLicenseInfoAndStatusByFPQuery(string strLicensesSql);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetXmlPathOfLicenseInfoAndStatusByFPQuery", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetXmlPathOfLicenseInfoAndStatusByFPQueryAsync(string strLicensesSql);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetXmlHttpPathOfFPsByLicenseIdsQuery", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetXmlHttpPathOfFPsByLicenseIdsQuery(int[] lstLicenseIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetXmlHttpPathOfFPsByLicenseIdsQuery", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetXmlHttpPathOfFPsByLicenseIdsQueryAsync(int[] lstLicenseIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetLicensesInfoAndStatusByFP", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataSet GetLicensesInfoAndStatusByFP(string strLicensesSql);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetLicensesInfoAndStatusByFP", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Data.DataSet> GetLicensesInfoAndStatusByFPAsync(string strLicensesSql);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetProductStructureByProductsAndLicenses", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetProductStructureByProductsAndLicensesResponse GetProductStructureByProductsAndLicenses(GetProductStructureByProductsAndLicensesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetProductStructureByProductsAndLicenses", ReplyAction="*")]
        System.Threading.Tasks.Task<GetProductStructureByProductsAndLicensesResponse> GetProductStructureByProductsAndLicensesAsync(GetProductStructureByProductsAndLicensesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetProductStructureByLicense", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataSet GetProductStructureByLicense(int iLicenseId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetProductStructureByLicense", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Data.DataSet> GetProductStructureByLicenseAsync(int iLicenseId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetCommonProductsByCustomerIdsList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataSet GetCommonProductsByCustomerIdsList(int[] lstCustomerIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetCommonProductsByCustomerIdsList", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Data.DataSet> GetCommonProductsByCustomerIdsListAsync(int[] lstCustomerIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetProductStructureByCustomer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataSet GetProductStructureByCustomer(string strCustomer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetProductStructureByCustomer", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Data.DataSet> GetProductStructureByCustomerAsync(string strCustomer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetAllProductStructure", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataSet GetAllProductStructure();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetAllProductStructure", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Data.DataSet> GetAllProductStructureAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetAllPackageModuleAndOfficeStructure", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetAllPackageModuleAndOfficeStructureResponse GetAllPackageModuleAndOfficeStructure(GetAllPackageModuleAndOfficeStructureRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetAllPackageModuleAndOfficeStructure", ReplyAction="*")]
        System.Threading.Tasks.Task<GetAllPackageModuleAndOfficeStructureResponse> GetAllPackageModuleAndOfficeStructureAsync(GetAllPackageModuleAndOfficeStructureRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetLicensesAndPackagesDataByCustomer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataSet GetLicensesAndPackagesDataByCustomer(string strCustomerName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetLicensesAndPackagesDataByCustomer", ReplyAction="*")]
        System.Threading.Tasks.Task<System.Data.DataSet> GetLicensesAndPackagesDataByCustomerAsync(string strCustomerName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetCustomerDataByLicenseIdInJSONFormat", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetCustomerDataByLicenseIdInJSONFormat(string strLicId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetCustomerDataByLicenseIdInJSONFormat", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetCustomerDataByLicenseIdInJSONFormatAsync(string strLicId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetNewestHsbOnRevitWebSetupHttpPath", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetNewestGalvatecOnRevitWebSetupHttpPathResponse GetNewestGalvatecOnRevitWebSetupHttpPath(GetNewestGalvatecOnRevitWebSetupHttpPathRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetNewestHsbOnRevitWebSetupHttpPath", ReplyAction="*")]
        System.Threading.Tasks.Task<GetNewestGalvatecOnRevitWebSetupHttpPathResponse> GetNewestGalvatecOnRevitWebSetupHttpPathAsync(GetNewestGalvatecOnRevitWebSetupHttpPathRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetWebSetupsListInJSONFormat", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetWebSetupsListInJSONFormat(string strUser, string strPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.com/GetWebSetupsListInJSONFormat", ReplyAction="*")]
        System.Threading.Tasks.Task<string> GetWebSetupsListInJSONFormatAsync(string strUser, string strPassword);
    }
}
