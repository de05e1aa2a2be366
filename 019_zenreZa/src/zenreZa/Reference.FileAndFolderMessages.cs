namespace zenreZa {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLastModifyDateAndCheksumFromFilesResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetLastModifyDateAndCheksumFromFilesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public bool GetLastModifyDateAndCheksumFromFilesResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public System.Data.DataTable dtFilesInfo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strReturnMsg;
        
        public GetLastModifyDateAndCheksumFromFilesResponse() {
        }
        
        public GetLastModifyDateAndCheksumFromFilesResponse(bool GetLastModifyDateAndCheksumFromFilesResult, System.Data.DataTable dtFilesInfo, string strReturnMsg) {
            this.GetLastModifyDateAndCheksumFromFilesResult = GetLastModifyDateAndCheksumFromFilesResult;
            this.dtFilesInfo = dtFilesInfo;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteFiles", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class DeleteFilesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strRootDirName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string[] lstFileInternalPathsBelowRootDir_ToDelete;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strReturnMsg;
        
        public DeleteFilesRequest() {
        }
        
        public DeleteFilesRequest(string strRootDirName, string[] lstFileInternalPathsBelowRootDir_ToDelete, string strReturnMsg) {
            this.strRootDirName = strRootDirName;
            this.lstFileInternalPathsBelowRootDir_ToDelete = lstFileInternalPathsBelowRootDir_ToDelete;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DeleteFilesResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class DeleteFilesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public bool DeleteFilesResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strReturnMsg;
        
        public DeleteFilesResponse() {
        }
        
        public DeleteFilesResponse(bool DeleteFilesResult, string strReturnMsg) {
            this.DeleteFilesResult = DeleteFilesResult;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="FileExists2", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class FileExists2Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strInternalDirectoryPath;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strFileName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strReturnMsg;
        
        public FileExists2Request() {
        }
        
        public FileExists2Request(string strInternalDirectoryPath, string strFileName, string strReturnMsg) {
            this.strInternalDirectoryPath = strInternalDirectoryPath;
            this.strFileName = strFileName;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="FileExists2Response", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class FileExists2Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public bool FileExists2Result;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strReturnMsg;
        
        public FileExists2Response() {
        }
        
        public FileExists2Response(bool FileExists2Result, string strReturnMsg) {
            this.FileExists2Result = FileExists2Result;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetFilesOfDirectoryTreeX", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetFilesOfDirectoryTreeXRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strRootFolder;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strInternalDirectoryPath;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strSearchPattern;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public bool bGetDateInUTC;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=4)]
        public string strMsg;
        
        public GetFilesOfDirectoryTreeXRequest() {
        }
        
        public GetFilesOfDirectoryTreeXRequest(string strRootFolder, string strInternalDirectoryPath, string strSearchPattern, bool bGetDateInUTC, string strMsg) {
            this.strRootFolder = strRootFolder;
            this.strInternalDirectoryPath = strInternalDirectoryPath;
            this.strSearchPattern = strSearchPattern;
            this.bGetDateInUTC = bGetDateInUTC;
            this.strMsg = strMsg;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetFilesOfDirectoryTreeXResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetFilesOfDirectoryTreeXResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.Data.DataSet GetFilesOfDirectoryTreeXResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strMsg;
        
        public GetFilesOfDirectoryTreeXResponse() {
        }
        
        public GetFilesOfDirectoryTreeXResponse(System.Data.DataSet GetFilesOfDirectoryTreeXResult, string strMsg) {
            this.GetFilesOfDirectoryTreeXResult = GetFilesOfDirectoryTreeXResult;
            this.strMsg = strMsg;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetFilesOfDirectoryTree", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetFilesOfDirectoryTreeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strRootFolder;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strInternalDirectoryPath;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strSearchPattern;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public string strMsg;
        
        public GetFilesOfDirectoryTreeRequest() {
        }
        
        public GetFilesOfDirectoryTreeRequest(string strRootFolder, string strInternalDirectoryPath, string strSearchPattern, string strMsg) {
            this.strRootFolder = strRootFolder;
            this.strInternalDirectoryPath = strInternalDirectoryPath;
            this.strSearchPattern = strSearchPattern;
            this.strMsg = strMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetFilesOfDirectoryTreeResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetFilesOfDirectoryTreeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.Data.DataSet GetFilesOfDirectoryTreeResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strMsg;
        
        public GetFilesOfDirectoryTreeResponse() {
        }
        
        public GetFilesOfDirectoryTreeResponse(System.Data.DataSet GetFilesOfDirectoryTreeResult, string strMsg) {
            this.GetFilesOfDirectoryTreeResult = GetFilesOfDirectoryTreeResult;
            this.strMsg = strMsg;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAllFilesOfDirectory", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetAllFilesOfDirectoryRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strRootFolder;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strDirectoryName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strFiles;
        
        public GetAllFilesOfDirectoryRequest() {
        }
        
        public GetAllFilesOfDirectoryRequest(string strRootFolder, string strDirectoryName, string strFiles) {
            this.strRootFolder = strRootFolder;
            this.strDirectoryName = strDirectoryName;
            this.strFiles = strFiles;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAllFilesOfDirectoryResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetAllFilesOfDirectoryResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public bool GetAllFilesOfDirectoryResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strFiles;
        
        public GetAllFilesOfDirectoryResponse() {
        }
        
        public GetAllFilesOfDirectoryResponse(bool GetAllFilesOfDirectoryResult, string strFiles) {
            this.GetAllFilesOfDirectoryResult = GetAllFilesOfDirectoryResult;
            this.strFiles = strFiles;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUserFileKey", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetUserFileKeyRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strFileKey;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strLicenseId;
        
        public GetUserFileKeyRequest() {
        }
        
        public GetUserFileKeyRequest(string strFileKey, string strLicenseId) {
            this.strFileKey = strFileKey;
            this.strLicenseId = strLicenseId;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUserFileKeyResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetUserFileKeyResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public bool GetUserFileKeyResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strFileKey;
        
        public GetUserFileKeyResponse() {
        }
        
        public GetUserFileKeyResponse(bool GetUserFileKeyResult, string strFileKey) {
            this.GetUserFileKeyResult = GetUserFileKeyResult;
            this.strFileKey = strFileKey;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetFoldersList", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetFoldersListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strRootFolder;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strDirectoryName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strFolders;
        
        public GetFoldersListRequest() {
        }
        
        public GetFoldersListRequest(string strRootFolder, string strDirectoryName, string strFolders) {
            this.strRootFolder = strRootFolder;
            this.strDirectoryName = strDirectoryName;
            this.strFolders = strFolders;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetFoldersListResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetFoldersListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public bool GetFoldersListResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strFolders;
        
        public GetFoldersListResponse() {
        }
        
        public GetFoldersListResponse(bool GetFoldersListResult, string strFolders) {
            this.GetFoldersListResult = GetFoldersListResult;
            this.strFolders = strFolders;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDaysToLicenseMaintenance", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetDaysToLicenseMaintenanceRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public int iLicenseId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strStatus;
        
        public GetDaysToLicenseMaintenanceRequest() {
        }
        
        public GetDaysToLicenseMaintenanceRequest(int iLicenseId, string strStatus) {
            this.iLicenseId = iLicenseId;
            this.strStatus = strStatus;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDaysToLicenseMaintenanceResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetDaysToLicenseMaintenanceResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public int GetDaysToLicenseMaintenanceResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strStatus;
        
        public GetDaysToLicenseMaintenanceResponse() {
        }
        
        public GetDaysToLicenseMaintenanceResponse(int GetDaysToLicenseMaintenanceResult, string strStatus) {
            this.GetDaysToLicenseMaintenanceResult = GetDaysToLicenseMaintenanceResult;
            this.strStatus = strStatus;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUpdatingDatesToModulesOfLicenseId", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetUpdatingDatesToModulesOfLicenseIdRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public int iLicensesId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strAcadVersions;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strDirectory;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public string strModules;
        
        public GetUpdatingDatesToModulesOfLicenseIdRequest() {
        }
        
        public GetUpdatingDatesToModulesOfLicenseIdRequest(int iLicensesId, string strAcadVersions, string strDirectory, string strModules) {
            this.iLicensesId = iLicensesId;
            this.strAcadVersions = strAcadVersions;
            this.strDirectory = strDirectory;
            this.strModules = strModules;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUpdatingDatesToModulesOfLicenseIdResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetUpdatingDatesToModulesOfLicenseIdResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.DateTime[] GetUpdatingDatesToModulesOfLicenseIdResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strModules;
        
        public GetUpdatingDatesToModulesOfLicenseIdResponse() {
        }
        
        public GetUpdatingDatesToModulesOfLicenseIdResponse(System.DateTime[] GetUpdatingDatesToModulesOfLicenseIdResult, string strModules) {
            this.GetUpdatingDatesToModulesOfLicenseIdResult = GetUpdatingDatesToModulesOfLicenseIdResult;
            this.strModules = strModules;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLastUpdatingDateToFolder", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetLastUpdatingDateToFolderRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strRootFolder;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strDirectory;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strReturn;
        
        public GetLastUpdatingDateToFolderRequest() {
        }
        
        public GetLastUpdatingDateToFolderRequest(string strRootFolder, string strDirectory, string strReturn) {
            this.strRootFolder = strRootFolder;
            this.strDirectory = strDirectory;
            this.strReturn = strReturn;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLastUpdatingDateToFolderResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetLastUpdatingDateToFolderResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.DateTime GetLastUpdatingDateToFolderResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strReturn;
        
        public GetLastUpdatingDateToFolderResponse() {
        }
        
        public GetLastUpdatingDateToFolderResponse(System.DateTime GetLastUpdatingDateToFolderResult, string strReturn) {
            this.GetLastUpdatingDateToFolderResult = GetLastUpdatingDateToFolderResult;
            this.strReturn = strReturn;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IsFileServerNewer", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class IsFileServerNewerRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strRootFolder;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strDirectory;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strServerFileName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public string strUTCDateToCampare;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=4)]
        public string strReturn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=5)]
        public System.DateTime dtUTCFile;
        
        public IsFileServerNewerRequest() {
        }
        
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IsFileServerNewerResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class IsFileServerNewerResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public bool IsFileServerNewerResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strReturn;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public System.DateTime dtUTCFile;
        
        public IsFileServerNewerResponse() {
        }
        
        public IsFileServerNewerResponse(bool IsFileServerNewerResult, string strReturn, System.DateTime dtUTCFile) {
            this.IsFileServerNewerResult = IsFileServerNewerResult;
            this.strReturn = strReturn;
            this.dtUTCFile = dtUTCFile;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IsFileServerNewer2", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class IsFileServerNewer2Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strRootFolder;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strDirectory;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strServerFileName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public string strUTCDateToCampare;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=4)]
        public string strUTCFile;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=5)]
        public string strReturn;
        
        public IsFileServerNewer2Request() {
        }
        
        public IsFileServerNewer2Request(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, string strUTCFile, string strReturn) {
            this.strRootFolder = strRootFolder;
            this.strDirectory = strDirectory;
            this.strServerFileName = strServerFileName;
            this.strUTCDateToCampare = strUTCDateToCampare;
            this.strUTCFile = strUTCFile;
            this.strReturn = strReturn;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IsFileServerNewer2Response", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class IsFileServerNewer2Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public bool IsFileServerNewer2Result;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strUTCFile;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strReturn;
        
        public IsFileServerNewer2Response() {
        }
        
        public IsFileServerNewer2Response(bool IsFileServerNewer2Result, string strUTCFile, string strReturn) {
            this.IsFileServerNewer2Result = IsFileServerNewer2Result;
            this.strUTCFile = strUTCFile;
            this.strReturn = strReturn;
        }
    }
}
