//------------------------------------------------------------------------------
// Message contracts of the licence service client (I_CYBEVANServiceClient) for the operations
// whose generated classes were missing; shaped like the ActivateLicense ones, fields as the
// client sets and reads them.
//------------------------------------------------------------------------------

namespace belmeVel
{
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class DecreaseAvailableAuthorizationForLicenseResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="DecreaseAvailableAuthorizationForLicenseResponse", Namespace="http://tempuri.org/", Order=0)]
        public DecreaseAvailableAuthorizationForLicenseResponseBody Body;
        
        public DecreaseAvailableAuthorizationForLicenseResponse() {
        }
        
        public DecreaseAvailableAuthorizationForLicenseResponse(DecreaseAvailableAuthorizationForLicenseResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class DecreaseAvailableAuthorizationForLicenseResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool DecreaseAvailableAuthorizationForLicenseResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string strReturnMsg;
        
        public DecreaseAvailableAuthorizationForLicenseResponseBody() {
        }
        
        public DecreaseAvailableAuthorizationForLicenseResponseBody(bool DecreaseAvailableAuthorizationForLicenseResult, string strReturnMsg) {
            this.DecreaseAvailableAuthorizationForLicenseResult = DecreaseAvailableAuthorizationForLicenseResult;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class ExtendLicenseRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ExtendLicense", Namespace="http://tempuri.org/", Order=0)]
        public ExtendLicenseRequestBody Body;
        
        public ExtendLicenseRequest() {
        }
        
        public ExtendLicenseRequest(ExtendLicenseRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class ExtendLicenseRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string strStringRequestFPEncodedAsHex;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string strNewStringFPEncodedAsHex;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int iLicenseId;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string strReturnMsg;
        
        public ExtendLicenseRequestBody() {
        }
        
        public ExtendLicenseRequestBody(string strStringRequestFPEncodedAsHex, string strNewStringFPEncodedAsHex, int iLicenseId, string strReturnMsg) {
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
    public partial class ExtendLicenseResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="ExtendLicenseResponse", Namespace="http://tempuri.org/", Order=0)]
        public ExtendLicenseResponseBody Body;
        
        public ExtendLicenseResponse() {
        }
        
        public ExtendLicenseResponse(ExtendLicenseResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class ExtendLicenseResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool ExtendLicenseResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string strNewStringFPEncodedAsHex;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int iLicenseId;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string strReturnMsg;
        
        public ExtendLicenseResponseBody() {
        }
        
        public ExtendLicenseResponseBody(bool ExtendLicenseResult, string strNewStringFPEncodedAsHex, int iLicenseId, string strReturnMsg) {
            this.ExtendLicenseResult = ExtendLicenseResult;
            this.strNewStringFPEncodedAsHex = strNewStringFPEncodedAsHex;
            this.iLicenseId = iLicenseId;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KillCodeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KillCode", Namespace="http://tempuri.org/", Order=0)]
        public KillCodeRequestBody Body;
        
        public KillCodeRequest() {
        }
        
        public KillCodeRequest(KillCodeRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class KillCodeRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string strStringRequestFPEncodedAsHex;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int iLicenseId;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string strReturnMsg;
        
        public KillCodeRequestBody() {
        }
        
        public KillCodeRequestBody(string strStringRequestFPEncodedAsHex, int iLicenseId, string strReturnMsg) {
            this.strStringRequestFPEncodedAsHex = strStringRequestFPEncodedAsHex;
            this.iLicenseId = iLicenseId;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class KillCodeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="KillCodeResponse", Namespace="http://tempuri.org/", Order=0)]
        public KillCodeResponseBody Body;
        
        public KillCodeResponse() {
        }
        
        public KillCodeResponse(KillCodeResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class KillCodeResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool KillCodeResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int iLicenseId;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string strReturnMsg;
        
        public KillCodeResponseBody() {
        }
        
        public KillCodeResponseBody(bool KillCodeResult, int iLicenseId, string strReturnMsg) {
            this.KillCodeResult = KillCodeResult;
            this.iLicenseId = iLicenseId;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class IsPieceOfBaseCodeValidRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="IsPieceOfBaseCodeValid", Namespace="http://tempuri.org/", Order=0)]
        public IsPieceOfBaseCodeValidRequestBody Body;
        
        public IsPieceOfBaseCodeValidRequest() {
        }
        
        public IsPieceOfBaseCodeValidRequest(IsPieceOfBaseCodeValidRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class IsPieceOfBaseCodeValidRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string strBaseCodePiece;
        
        public IsPieceOfBaseCodeValidRequestBody() {
        }
        
        public IsPieceOfBaseCodeValidRequestBody(string strBaseCodePiece) {
            this.strBaseCodePiece = strBaseCodePiece;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class IsPieceOfBaseCodeValidResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="IsPieceOfBaseCodeValidResponse", Namespace="http://tempuri.org/", Order=0)]
        public IsPieceOfBaseCodeValidResponseBody Body;
        
        public IsPieceOfBaseCodeValidResponse() {
        }
        
        public IsPieceOfBaseCodeValidResponse(IsPieceOfBaseCodeValidResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class IsPieceOfBaseCodeValidResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool IsPieceOfBaseCodeValidResult;
        
        public IsPieceOfBaseCodeValidResponseBody() {
        }
        
        public IsPieceOfBaseCodeValidResponseBody(bool IsPieceOfBaseCodeValidResult) {
            this.IsPieceOfBaseCodeValidResult = IsPieceOfBaseCodeValidResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class IsBaseCodeInValidFormatRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="IsBaseCodeInValidFormat", Namespace="http://tempuri.org/", Order=0)]
        public IsBaseCodeInValidFormatRequestBody Body;
        
        public IsBaseCodeInValidFormatRequest() {
        }
        
        public IsBaseCodeInValidFormatRequest(IsBaseCodeInValidFormatRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class IsBaseCodeInValidFormatRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string strBaseCodeToCheck;
        
        public IsBaseCodeInValidFormatRequestBody() {
        }
        
        public IsBaseCodeInValidFormatRequestBody(string strBaseCodeToCheck) {
            this.strBaseCodeToCheck = strBaseCodeToCheck;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class IsBaseCodeInValidFormatResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="IsBaseCodeInValidFormatResponse", Namespace="http://tempuri.org/", Order=0)]
        public IsBaseCodeInValidFormatResponseBody Body;
        
        public IsBaseCodeInValidFormatResponse() {
        }
        
        public IsBaseCodeInValidFormatResponse(IsBaseCodeInValidFormatResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class IsBaseCodeInValidFormatResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool IsBaseCodeInValidFormatResult;
        
        public IsBaseCodeInValidFormatResponseBody() {
        }
        
        public IsBaseCodeInValidFormatResponseBody(bool IsBaseCodeInValidFormatResult) {
            this.IsBaseCodeInValidFormatResult = IsBaseCodeInValidFormatResult;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class IsBaseCodeValidToUniqueLicenseActivationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="IsBaseCodeValidToUniqueLicenseActivation", Namespace="http://tempuri.org/", Order=0)]
        public IsBaseCodeValidToUniqueLicenseActivationRequestBody Body;
        
        public IsBaseCodeValidToUniqueLicenseActivationRequest() {
        }
        
        public IsBaseCodeValidToUniqueLicenseActivationRequest(IsBaseCodeValidToUniqueLicenseActivationRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class IsBaseCodeValidToUniqueLicenseActivationRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string strBaseCodeToCheck;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string strReturnMsg;
        
        public IsBaseCodeValidToUniqueLicenseActivationRequestBody() {
        }
        
        public IsBaseCodeValidToUniqueLicenseActivationRequestBody(string strBaseCodeToCheck, string strReturnMsg) {
            this.strBaseCodeToCheck = strBaseCodeToCheck;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class IsBaseCodeValidToUniqueLicenseActivationResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="IsBaseCodeValidToUniqueLicenseActivationResponse", Namespace="http://tempuri.org/", Order=0)]
        public IsBaseCodeValidToUniqueLicenseActivationResponseBody Body;
        
        public IsBaseCodeValidToUniqueLicenseActivationResponse() {
        }
        
        public IsBaseCodeValidToUniqueLicenseActivationResponse(IsBaseCodeValidToUniqueLicenseActivationResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class IsBaseCodeValidToUniqueLicenseActivationResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool IsBaseCodeValidToUniqueLicenseActivationResult;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string strReturnMsg;
        
        public IsBaseCodeValidToUniqueLicenseActivationResponseBody() {
        }
        
        public IsBaseCodeValidToUniqueLicenseActivationResponseBody(bool IsBaseCodeValidToUniqueLicenseActivationResult, string strReturnMsg) {
            this.IsBaseCodeValidToUniqueLicenseActivationResult = IsBaseCodeValidToUniqueLicenseActivationResult;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
}
