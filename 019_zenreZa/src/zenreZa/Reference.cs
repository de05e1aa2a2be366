#pragma warning disable 1591

namespace zenreZa {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteQueryDs", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class ExecuteQueryDsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strPassword;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strSql;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public int iResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=4)]
        public string strReturnMsg;
        
        public ExecuteQueryDsRequest() {
        }
        
        public ExecuteQueryDsRequest(string strMdb, string strPassword, string strSql, int iResult, string strReturnMsg) {
            this.strMdb = strMdb;
            this.strPassword = strPassword;
            this.strSql = strSql;
            this.iResult = iResult;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteQueryDsResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class ExecuteQueryDsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.Data.DataSet ExecuteQueryDsResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public int iResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strReturnMsg;
        
        public ExecuteQueryDsResponse() {
        }
        
        public ExecuteQueryDsResponse(System.Data.DataSet ExecuteQueryDsResult, int iResult, string strReturnMsg) {
            this.ExecuteQueryDsResult = ExecuteQueryDsResult;
            this.iResult = iResult;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteQueryDsFromBase64Sql", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class ExecuteQueryDsFromBase64SqlRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strPassword;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strBase64Sql;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public int iResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=4)]
        public string strReturnMsg;
        
        public ExecuteQueryDsFromBase64SqlRequest() {
        }
        
        public ExecuteQueryDsFromBase64SqlRequest(string strMdb, string strPassword, string strBase64Sql, int iResult, string strReturnMsg) {
            this.strMdb = strMdb;
            this.strPassword = strPassword;
            this.strBase64Sql = strBase64Sql;
            this.iResult = iResult;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteQueryDsFromBase64SqlResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class ExecuteQueryDsFromBase64SqlResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.Data.DataSet ExecuteQueryDsFromBase64SqlResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public int iResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strReturnMsg;
        
        public ExecuteQueryDsFromBase64SqlResponse() {
        }
        
        public ExecuteQueryDsFromBase64SqlResponse(System.Data.DataSet ExecuteQueryDsFromBase64SqlResult, int iResult, string strReturnMsg) {
            this.ExecuteQueryDsFromBase64SqlResult = ExecuteQueryDsFromBase64SqlResult;
            this.iResult = iResult;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteBatchCommand2", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class ExecuteBatchCommand2Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string password;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string[] myQuery;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public string strError;
        
        public ExecuteBatchCommand2Request() {
        }
        
        public ExecuteBatchCommand2Request(string strMdb, string password, string[] myQuery, string strError) {
            this.strMdb = strMdb;
            this.password = password;
            this.myQuery = myQuery;
            this.strError = strError;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteBatchCommand2Response", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class ExecuteBatchCommand2Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public bool ExecuteBatchCommand2Result;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strError;
        
        public ExecuteBatchCommand2Response() {
        }
        
        public ExecuteBatchCommand2Response(bool ExecuteBatchCommand2Result, string strError) {
            this.ExecuteBatchCommand2Result = ExecuteBatchCommand2Result;
            this.strError = strError;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExeNonQueriesInTransaction", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class ExeNonQueriesInTransactionRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string[] arSqlSentences;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strMsg;
        
        public ExeNonQueriesInTransactionRequest() {
        }
        
        public ExeNonQueriesInTransactionRequest(string strMdb, string[] arSqlSentences, string strMsg) {
            this.strMdb = strMdb;
            this.arSqlSentences = arSqlSentences;
            this.strMsg = strMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExeNonQueriesInTransactionResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class ExeNonQueriesInTransactionResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public bool ExeNonQueriesInTransactionResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strMsg;
        
        public ExeNonQueriesInTransactionResponse() {
        }
        
        public ExeNonQueriesInTransactionResponse(bool ExeNonQueriesInTransactionResult, string strMsg) {
            this.ExeNonQueriesInTransactionResult = ExeNonQueriesInTransactionResult;
            this.strMsg = strMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteSeveralDSQueries", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class ExecuteSeveralDSQueriesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string[] arSqlSentences;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strMsg;
        
        public ExecuteSeveralDSQueriesRequest() {
        }
        
        public ExecuteSeveralDSQueriesRequest(string strMdb, string[] arSqlSentences, string strMsg) {
            this.strMdb = strMdb;
            this.arSqlSentences = arSqlSentences;
            this.strMsg = strMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteSeveralDSQueriesResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class ExecuteSeveralDSQueriesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.Data.DataSet ExecuteSeveralDSQueriesResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strMsg;
        
        public ExecuteSeveralDSQueriesResponse() {
        }
        
        public ExecuteSeveralDSQueriesResponse(System.Data.DataSet ExecuteSeveralDSQueriesResult, string strMsg) {
            this.ExecuteSeveralDSQueriesResult = ExecuteSeveralDSQueriesResult;
            this.strMsg = strMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteQueryAndReturnAsDataSet", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class ExecuteQueryAndReturnAsDataSetRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string password;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strSql;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public string strReturnMsg;
        
        public ExecuteQueryAndReturnAsDataSetRequest() {
        }
        
        public ExecuteQueryAndReturnAsDataSetRequest(string strMdb, string password, string strSql, string strReturnMsg) {
            this.strMdb = strMdb;
            this.password = password;
            this.strSql = strSql;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteQueryAndReturnAsDataSetResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class ExecuteQueryAndReturnAsDataSetResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.Data.DataSet ExecuteQueryAndReturnAsDataSetResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strReturnMsg;
        
        public ExecuteQueryAndReturnAsDataSetResponse() {
        }
        
        public ExecuteQueryAndReturnAsDataSetResponse(System.Data.DataSet ExecuteQueryAndReturnAsDataSetResult, string strReturnMsg) {
            this.ExecuteQueryAndReturnAsDataSetResult = ExecuteQueryAndReturnAsDataSetResult;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLastModifyDateAndCheksum", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetLastModifyDateAndCheksumRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strDirectory;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strZipFiles;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public System.DateTime[] dtLastModifyDates;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public string[] strChekSums;
        
        public GetLastModifyDateAndCheksumRequest() {
        }
        
        public GetLastModifyDateAndCheksumRequest(string strDirectory, string strZipFiles, System.DateTime[] dtLastModifyDates, string[] strChekSums) {
            this.strDirectory = strDirectory;
            this.strZipFiles = strZipFiles;
            this.dtLastModifyDates = dtLastModifyDates;
            this.strChekSums = strChekSums;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLastModifyDateAndCheksumResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetLastModifyDateAndCheksumResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public bool GetLastModifyDateAndCheksumResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public System.DateTime[] dtLastModifyDates;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string[] strChekSums;
        
        public GetLastModifyDateAndCheksumResponse() {
        }
        
        public GetLastModifyDateAndCheksumResponse(bool GetLastModifyDateAndCheksumResult, System.DateTime[] dtLastModifyDates, string[] strChekSums) {
            this.GetLastModifyDateAndCheksumResult = GetLastModifyDateAndCheksumResult;
            this.dtLastModifyDates = dtLastModifyDates;
            this.strChekSums = strChekSums;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLastModifyDateAndCheksumFromFiles", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetLastModifyDateAndCheksumFromFilesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strDirectory;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strFileNames;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public System.Data.DataTable dtFilesInfo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public string strReturnMsg;
        
        public GetLastModifyDateAndCheksumFromFilesRequest() {
        }
        
        public GetLastModifyDateAndCheksumFromFilesRequest(string strDirectory, string strFileNames, ref System.Data.DataTable dtFilesInfo, string strReturnMsg) {
            this.strDirectory = strDirectory;
            this.strFileNames = strFileNames;
            this.dtFilesInfo = dtFilesInfo;
            this.strReturnMsg = strReturnMsg;
        }
    }
}

#pragma warning restore 1591
