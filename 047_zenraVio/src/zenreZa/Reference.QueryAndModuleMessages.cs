namespace zenreZa {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetHttpFileInfoDSFromHttpFileWrapperDSResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetHttpFileInfoDSFromHttpFileWrapperDSResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.Data.DataSet GetHttpFileInfoDSFromHttpFileWrapperDSResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strReturnMsg;
        
        public GetHttpFileInfoDSFromHttpFileWrapperDSResponse() {
        }
        
        public GetHttpFileInfoDSFromHttpFileWrapperDSResponse(System.Data.DataSet GetHttpFileInfoDSFromHttpFileWrapperDSResult, string strReturnMsg) {
            this.GetHttpFileInfoDSFromHttpFileWrapperDSResult = GetHttpFileInfoDSFromHttpFileWrapperDSResult;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteQueryAndReturnAsDataTableResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class ExecuteQueryAndReturnAsDataTableResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public zenreZa.ExecuteQueryAndReturnAsDataTableResponseExecuteQueryAndReturnAsDataTableResult ExecuteQueryAndReturnAsDataTableResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strReturnMsg;
        
        public ExecuteQueryAndReturnAsDataTableResponse() {
        }
        
        public ExecuteQueryAndReturnAsDataTableResponse(zenreZa.ExecuteQueryAndReturnAsDataTableResponseExecuteQueryAndReturnAsDataTableResult ExecuteQueryAndReturnAsDataTableResult, string strReturnMsg) {
            this.ExecuteQueryAndReturnAsDataTableResult = ExecuteQueryAndReturnAsDataTableResult;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteQueryAndReturnAsDataTable", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class ExecuteQueryAndReturnAsDataTableRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strPassword;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strSql;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public string strReturnMsg;
        
        public ExecuteQueryAndReturnAsDataTableRequest() {
        }
        
        public ExecuteQueryAndReturnAsDataTableRequest(string strMdb, string strPassword, string strSql, string strReturnMsg) {
            this.strMdb = strMdb;
            this.strPassword = strPassword;
            this.strSql = strSql;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.garvinix.com/")]
    public partial class ExecuteQueryAndReturnAsDataTableResponseExecuteQueryAndReturnAsDataTableResult {
        
        private System.Xml.XmlElement[] anyField;
        
        private System.Xml.XmlElement any1Field;
        
        [System.Xml.Serialization.XmlAnyElementAttribute(Namespace="http://www.w3.org/2001/XMLSchema", Order=0)]
        public System.Xml.XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAnyElementAttribute(Namespace="urn:schemas-microsoft-com:xml-diffgram-v1", Order=1)]
        public System.Xml.XmlElement Any1 {
            get {
                return this.any1Field;
            }
            set {
                this.any1Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetGalvatecWebFileDSFromGalvatecWebFolderDS", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetGalvatecWebFileDSFromGalvatecWebFolderDSRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.Data.DataSet dsGalvatecWebFolder;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strReturnMsg;
        
        public GetGalvatecWebFileDSFromGalvatecWebFolderDSRequest() {
        }
        
        public GetGalvatecWebFileDSFromGalvatecWebFolderDSRequest(System.Data.DataSet dsGalvatecWebFolder, string strReturnMsg) {
            this.dsGalvatecWebFolder = dsGalvatecWebFolder;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetGalvatecWebFileDSFromGalvatecWebFolderDSResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetGalvatecWebFileDSFromGalvatecWebFolderDSResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.Data.DataSet GetGalvatecWebFileDSFromGalvatecWebFolderDSResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strReturnMsg;
        
        public GetGalvatecWebFileDSFromGalvatecWebFolderDSResponse() {
        }
        
        public GetGalvatecWebFileDSFromGalvatecWebFolderDSResponse(System.Data.DataSet GetGalvatecWebFileDSFromGalvatecWebFolderDSResult, string strReturnMsg) {
            this.GetGalvatecWebFileDSFromGalvatecWebFolderDSResult = GetGalvatecWebFileDSFromGalvatecWebFolderDSResult;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetGalvatecCustomerFileRefs", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetGalvatecCustomerFileRefsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strProductName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strCustomerOrAccountName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strReturnMsg;
        
        public GetGalvatecCustomerFileRefsRequest() {
        }
        
        public GetGalvatecCustomerFileRefsRequest(string strProductName, string strCustomerOrAccountName, string strReturnMsg) {
            this.strProductName = strProductName;
            this.strCustomerOrAccountName = strCustomerOrAccountName;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetGalvatecCustomerFileRefsResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetGalvatecCustomerFileRefsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.Data.DataSet GetGalvatecCustomerFileRefsResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strReturnMsg;
        
        public GetGalvatecCustomerFileRefsResponse() {
        }
        
        public GetGalvatecCustomerFileRefsResponse(System.Data.DataSet GetGalvatecCustomerFileRefsResult, string strReturnMsg) {
            this.GetGalvatecCustomerFileRefsResult = GetGalvatecCustomerFileRefsResult;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetGalvatecCustomerFileRefsX", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetGalvatecCustomerFileRefsXRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strProductName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strDowLocName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strCustomerOrAccountName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public string strReturnMsg;
        
        public GetGalvatecCustomerFileRefsXRequest() {
        }
        
        public GetGalvatecCustomerFileRefsXRequest(string strProductName, string strDowLocName, string strCustomerOrAccountName, string strReturnMsg) {
            this.strProductName = strProductName;
            this.strDowLocName = strDowLocName;
            this.strCustomerOrAccountName = strCustomerOrAccountName;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetGalvatecCustomerFileRefsXResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetGalvatecCustomerFileRefsXResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.Data.DataSet GetGalvatecCustomerFileRefsXResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strReturnMsg;
        
        public GetGalvatecCustomerFileRefsXResponse() {
        }
        
        public GetGalvatecCustomerFileRefsXResponse(System.Data.DataSet GetGalvatecCustomerFileRefsXResult, string strReturnMsg) {
            this.GetGalvatecCustomerFileRefsXResult = GetGalvatecCustomerFileRefsXResult;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetGalvatecCustomerFileRefsByLicId", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetGalvatecCustomerFileRefsByLicIdRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strProductName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public int iLicenseId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strReturnMsg;
        
        public GetGalvatecCustomerFileRefsByLicIdRequest() {
        }
        
        public GetGalvatecCustomerFileRefsByLicIdRequest(string strProductName, int iLicenseId, string strReturnMsg) {
            this.strProductName = strProductName;
            this.iLicenseId = iLicenseId;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetGalvatecCustomerFileRefsByLicIdResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class GetGalvatecCustomerFileRefsByLicIdResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.Data.DataSet GetGalvatecCustomerFileRefsByLicIdResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strReturnMsg;
        
        public GetGalvatecCustomerFileRefsByLicIdResponse() {
        }
        
        public GetGalvatecCustomerFileRefsByLicIdResponse(System.Data.DataSet GetGalvatecCustomerFileRefsByLicIdResult, string strReturnMsg) {
            this.GetGalvatecCustomerFileRefsByLicIdResult = GetGalvatecCustomerFileRefsByLicIdResult;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getModuleNamesAndNameForLicense", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class getModuleNamesAndNameForLicenseRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public int iLicenseId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strPassword;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public string strModulesName;
        
        public getModuleNamesAndNameForLicenseRequest() {
        }
        
        public getModuleNamesAndNameForLicenseRequest(string strMdb, int iLicenseId, string strPassword, string strModulesName) {
            this.strMdb = strMdb;
            this.iLicenseId = iLicenseId;
            this.strPassword = strPassword;
            this.strModulesName = strModulesName;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getModuleNamesAndNameForLicenseResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class getModuleNamesAndNameForLicenseResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string getModuleNamesAndNameForLicenseResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strModulesName;
        
        public getModuleNamesAndNameForLicenseResponse() {
        }
        
        public getModuleNamesAndNameForLicenseResponse(string getModuleNamesAndNameForLicenseResult, string strModulesName) {
            this.getModuleNamesAndNameForLicenseResult = getModuleNamesAndNameForLicenseResult;
            this.strModulesName = strModulesName;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getModulesIdAndNameForLicense", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class getModulesIdAndNameForLicenseRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public int iLicenseId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strPassword;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public string strModulesName;
        
        public getModulesIdAndNameForLicenseRequest() {
        }
        
        public getModulesIdAndNameForLicenseRequest(string strMdb, int iLicenseId, string strPassword, string strModulesName) {
            this.strMdb = strMdb;
            this.iLicenseId = iLicenseId;
            this.strPassword = strPassword;
            this.strModulesName = strModulesName;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getModulesIdAndNameForLicenseResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class getModulesIdAndNameForLicenseResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string getModulesIdAndNameForLicenseResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strModulesName;
        
        public getModulesIdAndNameForLicenseResponse() {
        }
        
        public getModulesIdAndNameForLicenseResponse(string getModulesIdAndNameForLicenseResult, string strModulesName) {
            this.getModulesIdAndNameForLicenseResult = getModulesIdAndNameForLicenseResult;
            this.strModulesName = strModulesName;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="NewGetModulesIdAndNameForProductAndLicenseTemp", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class NewGetModulesIdAndNameForProductAndLicenseTempRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public int iLicenseId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strModulesName;
        
        public NewGetModulesIdAndNameForProductAndLicenseTempRequest() {
        }
        
        public NewGetModulesIdAndNameForProductAndLicenseTempRequest(string strMdb, int iLicenseId, string strModulesName) {
            this.strMdb = strMdb;
            this.iLicenseId = iLicenseId;
            this.strModulesName = strModulesName;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="NewGetModulesIdAndNameForProductAndLicenseTempResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class NewGetModulesIdAndNameForProductAndLicenseTempResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string NewGetModulesIdAndNameForProductAndLicenseTempResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strModulesName;
        
        public NewGetModulesIdAndNameForProductAndLicenseTempResponse() {
        }
        
        public NewGetModulesIdAndNameForProductAndLicenseTempResponse(string NewGetModulesIdAndNameForProductAndLicenseTempResult, string strModulesName) {
            this.NewGetModulesIdAndNameForProductAndLicenseTempResult = NewGetModulesIdAndNameForProductAndLicenseTempResult;
            this.strModulesName = strModulesName;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="NewGetModulesIdAndNameForProductAndLicense", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class NewGetModulesIdAndNameForProductAndLicenseRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public int iProductId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public int iLicenseId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public string strPassword;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=4)]
        public string strModulesName;
        
        public NewGetModulesIdAndNameForProductAndLicenseRequest() {
        }
        
        public NewGetModulesIdAndNameForProductAndLicenseRequest(string strMdb, int iProductId, int iLicenseId, string strPassword, string strModulesName) {
            this.strMdb = strMdb;
            this.iProductId = iProductId;
            this.iLicenseId = iLicenseId;
            this.strPassword = strPassword;
            this.strModulesName = strModulesName;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="NewGetModulesIdAndNameForProductAndLicenseResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class NewGetModulesIdAndNameForProductAndLicenseResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string NewGetModulesIdAndNameForProductAndLicenseResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strModulesName;
        
        public NewGetModulesIdAndNameForProductAndLicenseResponse() {
        }
        
        public NewGetModulesIdAndNameForProductAndLicenseResponse(string NewGetModulesIdAndNameForProductAndLicenseResult, string strModulesName) {
            this.NewGetModulesIdAndNameForProductAndLicenseResult = NewGetModulesIdAndNameForProductAndLicenseResult;
            this.strModulesName = strModulesName;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="NewGetModulesIdAndNameForLicense", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class NewGetModulesIdAndNameForLicenseRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public int iLicenseId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strPassword;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public string strModulesName;
        
        public NewGetModulesIdAndNameForLicenseRequest() {
        }
        
        public NewGetModulesIdAndNameForLicenseRequest(string strMdb, int iLicenseId, string strPassword, string strModulesName) {
            this.strMdb = strMdb;
            this.iLicenseId = iLicenseId;
            this.strPassword = strPassword;
            this.strModulesName = strModulesName;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="NewGetModulesIdAndNameForLicenseResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class NewGetModulesIdAndNameForLicenseResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string NewGetModulesIdAndNameForLicenseResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strModulesName;
        
        public NewGetModulesIdAndNameForLicenseResponse() {
        }
        
        public NewGetModulesIdAndNameForLicenseResponse(string NewGetModulesIdAndNameForLicenseResult, string strModulesName) {
            this.NewGetModulesIdAndNameForLicenseResult = NewGetModulesIdAndNameForLicenseResult;
            this.strModulesName = strModulesName;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteQueryAndReturnAsDS", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class ExecuteQueryAndReturnAsDSRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strMdb;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string password;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string myQuery;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public string strReturnMsg;
        
        public ExecuteQueryAndReturnAsDSRequest() {
        }
        
        public ExecuteQueryAndReturnAsDSRequest(string strMdb, string password, string myQuery, string strReturnMsg) {
            this.strMdb = strMdb;
            this.password = password;
            this.myQuery = myQuery;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteQueryAndReturnAsDSResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public partial class ExecuteQueryAndReturnAsDSResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.Data.DataSet ExecuteQueryAndReturnAsDSResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strReturnMsg;
        
        public ExecuteQueryAndReturnAsDSResponse() {
        }
        
        public ExecuteQueryAndReturnAsDSResponse(System.Data.DataSet ExecuteQueryAndReturnAsDSResult, string strReturnMsg) {
            this.ExecuteQueryAndReturnAsDSResult = ExecuteQueryAndReturnAsDSResult;
            this.strReturnMsg = strReturnMsg;
        }
    }
}
