namespace belmeVel {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class GetCYBEVANSecurityServicePhysicalPathRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetCYBEVANSecurityServicePhysicalPath", Namespace="http://tempuri.org/", Order=0)]
        public GetCYBEVANSecurityServicePhysicalPathRequestBody Body;
        
        public GetCYBEVANSecurityServicePhysicalPathRequest() {
        }
        
        public GetCYBEVANSecurityServicePhysicalPathRequest(GetCYBEVANSecurityServicePhysicalPathRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class GetCYBEVANSecurityServicePhysicalPathRequestBody {
        
        public GetCYBEVANSecurityServicePhysicalPathRequestBody() {
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class GetCYBEVANSecurityServicePhysicalPathResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetCYBEVANSecurityServicePhysicalPathResponse", Namespace="http://tempuri.org/", Order=0)]
        public GetCYBEVANSecurityServicePhysicalPathResponseBody Body;
        
        public GetCYBEVANSecurityServicePhysicalPathResponse() {
        }
        
        public GetCYBEVANSecurityServicePhysicalPathResponse(GetCYBEVANSecurityServicePhysicalPathResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public partial class GetCYBEVANSecurityServicePhysicalPathResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetCYBEVANSecurityServicePhysicalPathResult;
        
        public GetCYBEVANSecurityServicePhysicalPathResponseBody() {
        }
        
        public GetCYBEVANSecurityServicePhysicalPathResponseBody(string GetCYBEVANSecurityServicePhysicalPathResult) {
            this.GetCYBEVANSecurityServicePhysicalPathResult = GetCYBEVANSecurityServicePhysicalPathResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ActivateLicenseRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ActivateLicense", Namespace="http://tempuri.org/", Order=0)]
        public ActivateLicenseRequestBody Body;
        
        public ActivateLicenseRequest() {
        }
        
        public ActivateLicenseRequest(ActivateLicenseRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class ActivateLicenseRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string strBaseCode;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string strStringRequestFPEncodedAsHex;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string strNewStringFPEncodedAsHex;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int iLicenseId;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string strReturnMsg;
        
        public ActivateLicenseRequestBody() {
        }
        
        public ActivateLicenseRequestBody(string strBaseCode, string strStringRequestFPEncodedAsHex, string strNewStringFPEncodedAsHex, int iLicenseId, string strReturnMsg) {
            this.strBaseCode = strBaseCode;
            this.strStringRequestFPEncodedAsHex = strStringRequestFPEncodedAsHex;
            this.strNewStringFPEncodedAsHex = strNewStringFPEncodedAsHex;
            this.iLicenseId = iLicenseId;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ActivateLicenseResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ActivateLicenseResponse", Namespace="http://tempuri.org/", Order=0)]
        public ActivateLicenseResponseBody Body;
        
        public ActivateLicenseResponse() {
        }
        
        public ActivateLicenseResponse(ActivateLicenseResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class ActivateLicenseResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool ActivateLicenseResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string strNewStringFPEncodedAsHex;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int iLicenseId;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string strReturnMsg;
        
        public ActivateLicenseResponseBody() {
        }
        
        public ActivateLicenseResponseBody(bool ActivateLicenseResult, string strNewStringFPEncodedAsHex, int iLicenseId, string strReturnMsg) {
            this.ActivateLicenseResult = ActivateLicenseResult;
            this.strNewStringFPEncodedAsHex = strNewStringFPEncodedAsHex;
            this.iLicenseId = iLicenseId;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DecreaseAvailableAuthorizationForLicenseRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DecreaseAvailableAuthorizationForLicense", Namespace="http://tempuri.org/", Order=0)]
        public DecreaseAvailableAuthorizationForLicenseRequestBody Body;
        
        public DecreaseAvailableAuthorizationForLicenseRequest() {
        }
        
        public DecreaseAvailableAuthorizationForLicenseRequest(DecreaseAvailableAuthorizationForLicenseRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class DecreaseAvailableAuthorizationForLicenseRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int iLicenseId;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string strReturnMsg;
        
        public DecreaseAvailableAuthorizationForLicenseRequestBody() {
        }
        
        public DecreaseAvailableAuthorizationForLicenseRequestBody(int iLicenseId, string strReturnMsg) {
            this.iLicenseId = iLicenseId;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class TestCYBEVANAuthServiceRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="TestCYBEVANAuthService", Namespace="http://tempuri.org/", Order=0)]
        public TestCYBEVANAuthServiceRequestBody Body;
        
        public TestCYBEVANAuthServiceRequest() {
        }
        
        public TestCYBEVANAuthServiceRequest(TestCYBEVANAuthServiceRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class TestCYBEVANAuthServiceRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string strError;
        
        public TestCYBEVANAuthServiceRequestBody() {
        }
        
        public TestCYBEVANAuthServiceRequestBody(string strError) {
            this.strError = strError;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class TestCYBEVANAuthServiceResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="TestCYBEVANAuthServiceResponse", Namespace="http://tempuri.org/", Order=0)]
        public TestCYBEVANAuthServiceResponseBody Body;
        
        public TestCYBEVANAuthServiceResponse() {
        }
        
        public TestCYBEVANAuthServiceResponse(TestCYBEVANAuthServiceResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class TestCYBEVANAuthServiceResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool TestCYBEVANAuthServiceResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string strError;
        
        public TestCYBEVANAuthServiceResponseBody() {
        }
        
        public TestCYBEVANAuthServiceResponseBody(bool TestCYBEVANAuthServiceResult, string strError) {
            this.TestCYBEVANAuthServiceResult = TestCYBEVANAuthServiceResult;
            this.strError = strError;
        }
    }
}
