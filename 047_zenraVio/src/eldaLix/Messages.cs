namespace eldaLix {
    // Message contracts of the belviTorShareSoap operations that the client wraps (eldaLix.cs).

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="uploadFileRequest", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class uploadFileRequest {
        
        /// <summary>
        /// Every class in this file is a wrapped message contract. The body members are serialized
        /// inside one element named by WrapperName in the wrapper namespace, in ascending Order.
        /// Renaming a field, or changing an Order or Namespace value, changes the XML the service
        /// receives, so these must stay identical to the service's contract.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string strFileName;
        
        /// <summary>
        /// A byte[] body member is written as base64 text, so the whole file travels inside this
        /// single message. That makes its size count against the binding's message size quotas.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public byte[] objFile;
        
        /// <summary>
        /// strReturn is sent in the request and comes back in uploadFileResponse. A value set here
        /// goes out to the service, and the value the caller reads afterwards is the one in the
        /// response.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strReturn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=3)]
        public string strInternalFolder;
        
        /// <summary>
        /// strServerFilePath is also a member of the response, at Order=2 instead of 4. Order is
        /// counted per message, so the same field can sit at different positions in the request and
        /// the response.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=4)]
        public string strServerFilePath;
        
        /// <summary>
        /// Leaves every field at its default: the strings and the array are null.
        /// </summary>
        public uploadFileRequest() {
        }
        
        /// <summary>
        /// Parameters follow the Order sequence of the body members. The array reference is stored
        /// as given, so changes the caller makes to it before the send are what gets serialized.
        /// </summary>
        public uploadFileRequest(string strFileName, byte[] objFile, string strReturn, string strInternalFolder, string strServerFilePath) {
            this.strFileName = strFileName;
            this.objFile = objFile;
            this.strReturn = strReturn;
            this.strInternalFolder = strInternalFolder;
            this.strServerFilePath = strServerFilePath;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="uploadFileResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class uploadFileResponse {
        
        /// <summary>
        /// The operation's result member is always first, at Order=0, and the values echoed back
        /// from the request follow it. This holds for every response in this file.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public bool uploadFileResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strReturn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strServerFilePath;
        
        public uploadFileResponse() {
        }
        
        public uploadFileResponse(bool uploadFileResult, string strReturn, string strServerFilePath) {
            this.uploadFileResult = uploadFileResult;
            this.strReturn = strReturn;
            this.strServerFilePath = strServerFilePath;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="readTslFileRequest", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class readTslFileRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string strPath;
        
        /// <summary>
        /// strContents and strStatus are part of the request as well as the response. A request
        /// built with the parameterless constructor sends them as null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strContents;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strStatus;
        
        public readTslFileRequest() {
        }
        
        /// <summary>
        /// Argument order matches Order 0 to 2. Swapping the two string arguments still compiles
        /// but puts each value in the other element.
        /// </summary>
        public readTslFileRequest(string strPath, string strContents, string strStatus) {
            this.strPath = strPath;
            this.strContents = strContents;
            this.strStatus = strStatus;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="readTslFileResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class readTslFileResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public bool readTslFileResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strContents;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strStatus;
        
        public readTslFileResponse() {
        }
        
        public readTslFileResponse(bool readTslFileResult, string strContents, string strStatus) {
            this.readTslFileResult = readTslFileResult;
            this.strContents = strContents;
            this.strStatus = strStatus;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="deleteBadFilesRequest", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class deleteBadFilesRequest {
        
        /// <summary>
        /// strInitialFolder is the first element of the deleteBadFilesRequest wrapper. The five
        /// string parameters of the constructor follow the same Order sequence and share one type,
        /// so the compiler cannot catch a swapped pair.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string strInitialFolder;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strReturn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=3)]
        public string password;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=4)]
        public string strSql;
        
        public deleteBadFilesRequest() {
        }
        
        public deleteBadFilesRequest(string strInitialFolder, string strReturn, string strMdb, string password, string strSql) {
            this.strInitialFolder = strInitialFolder;
            this.strReturn = strReturn;
            this.strMdb = strMdb;
            this.password = password;
            this.strSql = strSql;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="deleteBadFilesResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class deleteBadFilesResponse {
        
        /// <summary>
        /// deleteBadFilesResult and strReturn are the only members returned. None of the other
        /// request fields come back in the response.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public bool deleteBadFilesResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strReturn;
        
        public deleteBadFilesResponse() {
        }
        
        public deleteBadFilesResponse(bool deleteBadFilesResult, string strReturn) {
            this.deleteBadFilesResult = deleteBadFilesResult;
            this.strReturn = strReturn;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="deleteTSLFileRequest", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class deleteTSLFileRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string strTslFile;
        
        /// <summary>
        /// strDwgZipFile follows strTslFile at Order=1. Both are plain strings, and the constructor
        /// takes them in this order.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strDwgZipFile;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=3)]
        public string strPassword;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=4)]
        public string strReturn;
        
        public deleteTSLFileRequest() {
        }
        
        public deleteTSLFileRequest(string strTslFile, string strDwgZipFile, string strMdb, string strPassword, string strReturn) {
            this.strTslFile = strTslFile;
            this.strDwgZipFile = strDwgZipFile;
            this.strMdb = strMdb;
            this.strPassword = strPassword;
            this.strReturn = strReturn;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="deleteTSLFileResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class deleteTSLFileResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public bool deleteTSLFileResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strReturn;
        
        public deleteTSLFileResponse() {
        }
        
        public deleteTSLFileResponse(bool deleteTSLFileResult, string strReturn) {
            this.deleteTSLFileResult = deleteTSLFileResult;
            this.strReturn = strReturn;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getNumFilesRequest", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class getNumFilesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string strInitialFolder;
        
        /// <summary>
        /// intNumFiles is an int in both messages, so a request built with the parameterless
        /// constructor carries 0 rather than no value. The count the caller uses is the one in
        /// getNumFilesResponse.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public int intNumFiles;
        
        public getNumFilesRequest() {
        }
        
        public getNumFilesRequest(string strInitialFolder, int intNumFiles) {
            this.strInitialFolder = strInitialFolder;
            this.intNumFiles = intNumFiles;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getNumFilesResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class getNumFilesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public bool getNumFilesResult;
        
        /// <summary>
        /// This count is meaningful together with getNumFilesResult. A false result still carries
        /// an int, 0 unless the service set another value.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public int intNumFiles;
        
        public getNumFilesResponse() {
        }
        
        public getNumFilesResponse(bool getNumFilesResult, int intNumFiles) {
            this.getNumFilesResult = getNumFilesResult;
            this.intNumFiles = intNumFiles;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="downloadFileRequest", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class downloadFileRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string strFileName;
        
        /// <summary>
        /// strReturn sits between strFileName and strInternalFolder at Order=1. This differs from
        /// uploadFileRequest, where it is third, so the two contracts cannot share a constructor
        /// call pattern.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strReturn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strInternalFolder;
        
        public downloadFileRequest() {
        }
        
        public downloadFileRequest(string strFileName, string strReturn, string strInternalFolder) {
            this.strFileName = strFileName;
            this.strReturn = strReturn;
            this.strInternalFolder = strInternalFolder;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="downloadFileResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class downloadFileResponse {
        
        /// <summary>
        /// The file content is the result member itself, as a byte[] written in base64. The whole
        /// file arrives in one response, subject to the binding's receive quotas.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public byte[] downloadFileResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strReturn;
        
        public downloadFileResponse() {
        }
        
        public downloadFileResponse(byte[] downloadFileResult, string strReturn) {
            this.downloadFileResult = downloadFileResult;
            this.strReturn = strReturn;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="executeQueryRequest", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class executeQueryRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string password;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string myQuery;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=3)]
        public string strReturn;
        
        public executeQueryRequest() {
        }
        
        public executeQueryRequest(string strMdb, string password, string myQuery, string strReturn) {
            this.strMdb = strMdb;
            this.password = password;
            this.myQuery = myQuery;
            this.strReturn = strReturn;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="executeQueryResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class executeQueryResponse {
        
        /// <summary>
        /// executeQueryResult is a string, not a structured result. Any rows come back as text
        /// inside this element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string executeQueryResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strReturn;
        
        public executeQueryResponse() {
        }
        
        public executeQueryResponse(string executeQueryResult, string strReturn) {
            this.executeQueryResult = executeQueryResult;
            this.strReturn = strReturn;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="QueryCategoriesRequest", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class QueryCategoriesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strPassword;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strReturn;
        
        public QueryCategoriesRequest() {
        }
        
        /// <summary>
        /// Parameters follow Order 0 to 2. strMdb and strPassword are adjacent strings, so swapping
        /// them still compiles.
        /// </summary>
        public QueryCategoriesRequest(string strMdb, string strPassword, string strReturn) {
            this.strMdb = strMdb;
            this.strPassword = strPassword;
            this.strReturn = strReturn;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="QueryCategoriesResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class QueryCategoriesResponse {
        
        /// <summary>
        /// QueryCategoriesResult is the first element of the response, ahead of strReturn. Its
        /// member type has to match the element the service writes there.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public eldaLix.ArrayOfXElement QueryCategoriesResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strReturn;
        
        public QueryCategoriesResponse() {
        }
        
        public QueryCategoriesResponse(eldaLix.ArrayOfXElement QueryCategoriesResult, string strReturn) {
            this.QueryCategoriesResult = QueryCategoriesResult;
            this.strReturn = strReturn;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="QueryTslsInfoUpdatedRequest", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class QueryTslsInfoUpdatedRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strPassword;
        
        /// <summary>
        /// DateTime is a value type, so an unset dtLastUpdatingDate is sent as DateTime.MinValue,
        /// never as null. The service cannot tell "not set" from that date.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public System.DateTime dtLastUpdatingDate;
        
        /// <summary>
        /// strTslsInfoNotUpdated is sent in the request and returned in the response at Order=1,
        /// after the result.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=3)]
        public string strTslsInfoNotUpdated;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=4)]
        public string strReturn;
        
        public QueryTslsInfoUpdatedRequest() {
        }
        
        /// <summary>
        /// The DateTime parameter sits between the strings in the same place as its Order=2 member.
        /// Keep this order when adding parameters.
        /// </summary>
        public QueryTslsInfoUpdatedRequest(string strMdb, string strPassword, System.DateTime dtLastUpdatingDate, string strTslsInfoNotUpdated, string strReturn) {
            this.strMdb = strMdb;
            this.strPassword = strPassword;
            this.dtLastUpdatingDate = dtLastUpdatingDate;
            this.strTslsInfoNotUpdated = strTslsInfoNotUpdated;
            this.strReturn = strReturn;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="QueryTslsInfoUpdatedResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class QueryTslsInfoUpdatedResponse {
        
        /// <summary>
        /// The result member's type decides how the body element is read back. It must stay the
        /// same type that QueryCategoriesResponse uses for its result.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public eldaLix.ArrayOfXElement QueryTslsInfoUpdatedResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strTslsInfoNotUpdated;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strReturn;
        
        public QueryTslsInfoUpdatedResponse() {
        }
        
        /// <summary>
        /// Argument order matches the response's Order sequence: the result, then
        /// strTslsInfoNotUpdated, then strReturn.
        /// </summary>
        public QueryTslsInfoUpdatedResponse(eldaLix.ArrayOfXElement QueryTslsInfoUpdatedResult, string strTslsInfoNotUpdated, string strReturn) {
            this.QueryTslsInfoUpdatedResult = QueryTslsInfoUpdatedResult;
            this.strTslsInfoNotUpdated = strTslsInfoNotUpdated;
            this.strReturn = strReturn;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IsFileServerNewerRequest", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class IsFileServerNewerRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string strRootFolder;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strDirectory;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strServerFileName;
        
        /// <summary>
        /// strUTCDateToCampare is passed as a string, while the file time in dtUTCFile is a
        /// DateTime. The two reach the service in different forms.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=3)]
        public string strUTCDateToCampare;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=4)]
        public string strReturn;
        
        /// <summary>
        /// dtUTCFile is last in the request (Order=5) but third in the response (Order=2). If unset
        /// here, it is sent as DateTime.MinValue.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=5)]
        public System.DateTime dtUTCFile;
        
        public IsFileServerNewerRequest() {
        }
        
        /// <summary>
        /// The constructor parameters are in Order sequence, with the DateTime last. Three of the
        /// string parameters are adjacent, so a misplaced argument still compiles.
        /// </summary>
        public IsFileServerNewerRequest(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, string strReturn, System.DateTime dtUTCFile) {
            this.strRootFolder = strRootFolder;
            this.strDirectory = strDirectory;
            this.strServerFileName = strServerFileName;
            this.strUTCDateToCampare = strUTCDateToCampare;
            this.strReturn = strReturn;
            this.dtUTCFile = dtUTCFile;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IsFileServerNewerResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public partial class IsFileServerNewerResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public bool IsFileServerNewerResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strReturn;
        
        /// <summary>
        /// dtUTCFile comes back from the service alongside the bool result. The caller reads the
        /// file time from here, not from the request object.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public System.DateTime dtUTCFile;
        
        public IsFileServerNewerResponse() {
        }
        
        public IsFileServerNewerResponse(bool IsFileServerNewerResult, string strReturn, System.DateTime dtUTCFile) {
            this.IsFileServerNewerResult = IsFileServerNewerResult;
            this.strReturn = strReturn;
            this.dtUTCFile = dtUTCFile;
        }
    }
    
}
