namespace zenreZa {
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CopyUploadedFilesBetweenSitesResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public class CopyUploadedFilesBetweenSitesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public bool CopyUploadedFilesBetweenSitesResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strCopiedFiles;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strReturn;
        
        public CopyUploadedFilesBetweenSitesResponse() {
        }
        
        public CopyUploadedFilesBetweenSitesResponse(bool CopyUploadedFilesBetweenSitesResult, string strCopiedFiles, string strReturn) {
            this.CopyUploadedFilesBetweenSitesResult = CopyUploadedFilesBetweenSitesResult;
            this.strCopiedFiles = strCopiedFiles;
            this.strReturn = strReturn;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetGeneralFilesInfoForCustomer", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public class GetGeneralFilesInfoForCustomerRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string strRootFolder;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strInternalDirectoryPath;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strCustomerFileKey;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=3)]
        public string strFileSearchPattern;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=4)]
        public string strMsg;
        
        public GetGeneralFilesInfoForCustomerRequest() {
        }
        
        public GetGeneralFilesInfoForCustomerRequest(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strFileSearchPattern, string strMsg) {
            this.strRootFolder = strRootFolder;
            this.strInternalDirectoryPath = strInternalDirectoryPath;
            this.strCustomerFileKey = strCustomerFileKey;
            this.strFileSearchPattern = strFileSearchPattern;
            this.strMsg = strMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetGeneralFilesInfoForCustomerResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public class GetGeneralFilesInfoForCustomerResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public System.Data.DataSet GetGeneralFilesInfoForCustomerResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strMsg;
        
        public GetGeneralFilesInfoForCustomerResponse() {
        }
        
        public GetGeneralFilesInfoForCustomerResponse(System.Data.DataSet GetGeneralFilesInfoForCustomerResult, string strMsg) {
            this.GetGeneralFilesInfoForCustomerResult = GetGeneralFilesInfoForCustomerResult;
            this.strMsg = strMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetGeneralFilesInfoForOffice", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public class GetGeneralFilesInfoForOfficeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string strRootFolder;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strInternalDirectoryPath;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strOffice;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=3)]
        public string strFileSearchPattern;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=4)]
        public string strMsg;
        
        public GetGeneralFilesInfoForOfficeRequest() {
        }
        
        public GetGeneralFilesInfoForOfficeRequest(string strRootFolder, string strInternalDirectoryPath, string strOffice, string strFileSearchPattern, string strMsg) {
            this.strRootFolder = strRootFolder;
            this.strInternalDirectoryPath = strInternalDirectoryPath;
            this.strOffice = strOffice;
            this.strFileSearchPattern = strFileSearchPattern;
            this.strMsg = strMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetGeneralFilesInfoForOfficeResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public class GetGeneralFilesInfoForOfficeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public System.Data.DataSet GetGeneralFilesInfoForOfficeResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strMsg;
        
        public GetGeneralFilesInfoForOfficeResponse() {
        }
        
        public GetGeneralFilesInfoForOfficeResponse(System.Data.DataSet GetGeneralFilesInfoForOfficeResult, string strMsg) {
            this.GetGeneralFilesInfoForOfficeResult = GetGeneralFilesInfoForOfficeResult;
            this.strMsg = strMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPersonelFilesInfoForCustomer", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public class GetPersonelFilesInfoForCustomerRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string strRootFolder;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strInternalDirectoryPath;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strCustomerFileKey;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=3)]
        public string strSearchPattern;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=4)]
        public string strMsg;
        
        public GetPersonelFilesInfoForCustomerRequest() {
        }
        
        public GetPersonelFilesInfoForCustomerRequest(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strSearchPattern, string strMsg) {
            this.strRootFolder = strRootFolder;
            this.strInternalDirectoryPath = strInternalDirectoryPath;
            this.strCustomerFileKey = strCustomerFileKey;
            this.strSearchPattern = strSearchPattern;
            this.strMsg = strMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetPersonelFilesInfoForCustomerResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public class GetPersonelFilesInfoForCustomerResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public System.Data.DataSet GetPersonelFilesInfoForCustomerResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strMsg;
        
        public GetPersonelFilesInfoForCustomerResponse() {
        }
        
        public GetPersonelFilesInfoForCustomerResponse(System.Data.DataSet GetPersonelFilesInfoForCustomerResult, string strMsg) {
            this.GetPersonelFilesInfoForCustomerResult = GetPersonelFilesInfoForCustomerResult;
            this.strMsg = strMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetOfficeFilesInfoForCustomer", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public class GetOfficeFilesInfoForCustomerRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string strRootFolder;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strInternalDirectoryPath;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strOffice;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=3)]
        public string strSearchPattern;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=4)]
        public string strMsg;
        
        public GetOfficeFilesInfoForCustomerRequest() {
        }
        
        public GetOfficeFilesInfoForCustomerRequest(string strRootFolder, string strInternalDirectoryPath, string strOffice, string strSearchPattern, string strMsg) {
            this.strRootFolder = strRootFolder;
            this.strInternalDirectoryPath = strInternalDirectoryPath;
            this.strOffice = strOffice;
            this.strSearchPattern = strSearchPattern;
            this.strMsg = strMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetOfficeFilesInfoForCustomerResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public class GetOfficeFilesInfoForCustomerResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public System.Data.DataSet GetOfficeFilesInfoForCustomerResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strMsg;
        
        public GetOfficeFilesInfoForCustomerResponse() {
        }
        
        public GetOfficeFilesInfoForCustomerResponse(System.Data.DataSet GetOfficeFilesInfoForCustomerResult, string strMsg) {
            this.GetOfficeFilesInfoForCustomerResult = GetOfficeFilesInfoForCustomerResult;
            this.strMsg = strMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetLastModificationDatesToZipFiles", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public class SetLastModificationDatesToZipFilesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string strRootDirName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strInternalDirectoryPath;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strZipFilesModDatesLstInJSONFormat;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=3)]
        public string strReturnMsg;
        
        public SetLastModificationDatesToZipFilesRequest() {
        }
        
        public SetLastModificationDatesToZipFilesRequest(string strRootDirName, string strInternalDirectoryPath, string strZipFilesModDatesLstInJSONFormat, string strReturnMsg) {
            this.strRootDirName = strRootDirName;
            this.strInternalDirectoryPath = strInternalDirectoryPath;
            this.strZipFilesModDatesLstInJSONFormat = strZipFilesModDatesLstInJSONFormat;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetLastModificationDatesToZipFilesResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public class SetLastModificationDatesToZipFilesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public bool SetLastModificationDatesToZipFilesResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strReturnMsg;
        
        public SetLastModificationDatesToZipFilesResponse() {
        }
        
        public SetLastModificationDatesToZipFilesResponse(bool SetLastModificationDatesToZipFilesResult, string strReturnMsg) {
            this.SetLastModificationDatesToZipFilesResult = SetLastModificationDatesToZipFilesResult;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProductStructureByProductsAndLicenses", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public class GetProductStructureByProductsAndLicensesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public System.Data.DataSet dsProductLicenseReferencesList;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strReturnMsg;
        
        public GetProductStructureByProductsAndLicensesRequest() {
        }
        
        public GetProductStructureByProductsAndLicensesRequest(System.Data.DataSet dsProductLicenseReferencesList, string strReturnMsg) {
            this.dsProductLicenseReferencesList = dsProductLicenseReferencesList;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProductStructureByProductsAndLicensesResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public class GetProductStructureByProductsAndLicensesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public System.Data.DataSet GetProductStructureByProductsAndLicensesResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strReturnMsg;
        
        public GetProductStructureByProductsAndLicensesResponse() {
        }
        
        public GetProductStructureByProductsAndLicensesResponse(System.Data.DataSet GetProductStructureByProductsAndLicensesResult, string strReturnMsg) {
            this.GetProductStructureByProductsAndLicensesResult = GetProductStructureByProductsAndLicensesResult;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAllPackageModuleAndOfficeStructure", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public class GetAllPackageModuleAndOfficeStructureRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string strMsg;
        
        public GetAllPackageModuleAndOfficeStructureRequest() {
        }
        
        public GetAllPackageModuleAndOfficeStructureRequest(string strMsg) {
            this.strMsg = strMsg;
        }
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAllPackageModuleAndOfficeStructureResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public class GetAllPackageModuleAndOfficeStructureResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public System.Data.DataSet GetAllPackageModuleAndOfficeStructureResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strMsg;
        
        public GetAllPackageModuleAndOfficeStructureResponse() {
        }
        
        public GetAllPackageModuleAndOfficeStructureResponse(System.Data.DataSet GetAllPackageModuleAndOfficeStructureResult, string strMsg) {
            this.GetAllPackageModuleAndOfficeStructureResult = GetAllPackageModuleAndOfficeStructureResult;
            this.strMsg = strMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetNewestHsbOnRevitWebSetupHttpPath", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public class GetNewestHsbOnRevitWebSetupHttpPathRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string strHsbOnRevitProductName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strAdditionalSetupInfo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strReturnMsg;
        
        public GetNewestHsbOnRevitWebSetupHttpPathRequest() {
        }
        
        public GetNewestHsbOnRevitWebSetupHttpPathRequest(string strHsbOnRevitProductName, string strAdditionalSetupInfo, string strReturnMsg) {
            this.strHsbOnRevitProductName = strHsbOnRevitProductName;
            this.strAdditionalSetupInfo = strAdditionalSetupInfo;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetNewestHsbOnRevitWebSetupHttpPathResponse", WrapperNamespace="http://www.garvinix.example/", IsWrapped=true)]
    public class GetNewestHsbOnRevitWebSetupHttpPathResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=0)]
        public string GetNewestHsbOnRevitWebSetupHttpPathResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=1)]
        public string strAdditionalSetupInfo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.example/", Order=2)]
        public string strReturnMsg;
        
        public GetNewestHsbOnRevitWebSetupHttpPathResponse() {
        }
        
        public GetNewestHsbOnRevitWebSetupHttpPathResponse(string GetNewestHsbOnRevitWebSetupHttpPathResult, string strAdditionalSetupInfo, string strReturnMsg) {
            this.GetNewestHsbOnRevitWebSetupHttpPathResult = GetNewestHsbOnRevitWebSetupHttpPathResult;
            this.strAdditionalSetupInfo = strAdditionalSetupInfo;
            this.strReturnMsg = strReturnMsg;
        }
    }
}
