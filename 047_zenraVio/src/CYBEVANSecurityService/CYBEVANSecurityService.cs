namespace zenraVio.CYBEVANSecurityService {
    using System;
    using System.ServiceModel;
    using System.Runtime.CompilerServices;
    using System.CodeDom.Compiler;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="CYBEVANSecurityService.I_CYBEVANService")]
    public interface I_CYBEVANService
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://licensing.example/Master/I_CYBEVANService/TestConnection", ReplyAction="http://licensing.example/Master/I_CYBEVANService/TestConnectionResponse")]
        bool TestConnection();
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="http://licensing.example/Master/I_CYBEVANService/TestCYBEVANAuthService", ReplyAction="http://licensing.example/Master/I_CYBEVANService/TestCYBEVANAuthServiceResponse")]
        TestCYBEVANAuthServiceResponse TestCYBEVANAuthService(TestCYBEVANAuthServiceRequest request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="http://licensing.example/Master/I_CYBEVANService/GetCYBEVANSecurityServicePhysicalPath", ReplyAction="http://licensing.example/Master/I_CYBEVANService/GetCYBEVANSecurityServicePhysicalPathR" +
            "esponse")]
        GetCYBEVANSecurityServicePhysicalPathResponse GetCYBEVANSecurityServicePhysicalPath(GetCYBEVANSecurityServicePhysicalPathRequest request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="http://licensing.example/Master/I_CYBEVANService/ActivateLicense", ReplyAction="http://licensing.example/Master/I_CYBEVANService/ActivateLicenseResponse")]
        ActivateLicenseResponse ActivateLicense(ActivateLicenseRequest request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="http://licensing.example/Master/I_CYBEVANService/DecreaseAvailableAuthorizationForLicense", ReplyAction="http://licensing.example/Master/I_CYBEVANService/DecreaseAvailableAuthorizationForLicens" +
            "eResponse")]
        DecreaseAvailableAuthorizationForLicenseResponse DecreaseAvailableAuthorizationForLicense(DecreaseAvailableAuthorizationForLicenseRequest request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="http://licensing.example/Master/I_CYBEVANService/ExtendLicense", ReplyAction="http://licensing.example/Master/I_CYBEVANService/ExtendLicenseResponse")]
        ExtendLicenseResponse ExtendLicense(ExtendLicenseRequest request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="http://licensing.example/Master/I_CYBEVANService/KillCode", ReplyAction="http://licensing.example/Master/I_CYBEVANService/KillCodeResponse")]
        KillCodeResponse KillCode(KillCodeRequest request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="http://licensing.example/Master/I_CYBEVANService/IsPieceOfBaseCodeValid", ReplyAction="http://licensing.example/Master/I_CYBEVANService/IsPieceOfBaseCodeValidResponse")]
        IsPieceOfBaseCodeValidResponse IsPieceOfBaseCodeValid(IsPieceOfBaseCodeValidRequest request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="http://licensing.example/Master/I_CYBEVANService/IsBaseCodeInValidFormat", ReplyAction="http://licensing.example/Master/I_CYBEVANService/IsBaseCodeInValidFormatResponse")]
        IsBaseCodeInValidFormatResponse IsBaseCodeInValidFormat(IsBaseCodeInValidFormatRequest request);
        
        // CODEGEN: Generating message contract since the operation has multiple return values.
        [System.ServiceModel.OperationContractAttribute(Action="http://licensing.example/Master/I_CYBEVANService/IsBaseCodeValidToUniqueLicenseActivation", ReplyAction="http://licensing.example/Master/I_CYBEVANService/IsBaseCodeValidToUniqueLicenseActivationR" +
            "esponse")]
        IsBaseCodeValidToUniqueLicenseActivationResponse IsBaseCodeValidToUniqueLicenseActivation(IsBaseCodeValidToUniqueLicenseActivationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://licensing.example/Master/I_CYBEVANService/Is64BitOS", ReplyAction="http://licensing.example/Master/I_CYBEVANService/Is64BitOSResponse")]
        bool Is64BitOS();
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class I_CYBEVANServiceClient : System.ServiceModel.ClientBase<I_CYBEVANService>, I_CYBEVANService {
        
        public I_CYBEVANServiceClient() {
        }
        
        public I_CYBEVANServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public I_CYBEVANServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public I_CYBEVANServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public I_CYBEVANServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool TestConnection() {
            return base.Channel.TestConnection();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        TestCYBEVANAuthServiceResponse I_CYBEVANService.TestCYBEVANAuthService(TestCYBEVANAuthServiceRequest request) {
            return base.Channel.TestCYBEVANAuthService(request);
        }
        
        public bool TestCYBEVANAuthService(ref string strError) {
            TestCYBEVANAuthServiceRequest inValue = new TestCYBEVANAuthServiceRequest();
            inValue.Body = new TestCYBEVANAuthServiceRequestBody();
            inValue.Body.strError = strError;
            TestCYBEVANAuthServiceResponse retVal = ((I_CYBEVANService)(this)).TestCYBEVANAuthService(inValue);
            strError = retVal.Body.strError;
            return retVal.Body.TestCYBEVANAuthServiceResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCYBEVANSecurityServicePhysicalPathResponse I_CYBEVANService.GetCYBEVANSecurityServicePhysicalPath(GetCYBEVANSecurityServicePhysicalPathRequest request) {
            return base.Channel.GetCYBEVANSecurityServicePhysicalPath(request);
        }
        
        public string GetCYBEVANSecurityServicePhysicalPath() {
            GetCYBEVANSecurityServicePhysicalPathRequest inValue = new GetCYBEVANSecurityServicePhysicalPathRequest();
            inValue.Body = new GetCYBEVANSecurityServicePhysicalPathRequestBody();
            GetCYBEVANSecurityServicePhysicalPathResponse retVal = ((I_CYBEVANService)(this)).GetCYBEVANSecurityServicePhysicalPath(inValue);
            return retVal.Body.GetCYBEVANSecurityServicePhysicalPathResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ActivateLicenseResponse I_CYBEVANService.ActivateLicense(ActivateLicenseRequest request) {
            return base.Channel.ActivateLicense(request);
        }
        
        public bool ActivateLicense(string strBaseCode, string strStringRequestFPEncodedAsHex, ref string strNewStringFPEncodedAsHex, ref int iLicenseId, ref string strReturnMsg) {
            ActivateLicenseRequest inValue = new ActivateLicenseRequest();
            inValue.Body = new ActivateLicenseRequestBody();
            inValue.Body.strBaseCode = strBaseCode;
            inValue.Body.strStringRequestFPEncodedAsHex = strStringRequestFPEncodedAsHex;
            inValue.Body.strNewStringFPEncodedAsHex = strNewStringFPEncodedAsHex;
            inValue.Body.iLicenseId = iLicenseId;
            inValue.Body.strReturnMsg = strReturnMsg;
            ActivateLicenseResponse retVal = ((I_CYBEVANService)(this)).ActivateLicense(inValue);
            strNewStringFPEncodedAsHex = retVal.Body.strNewStringFPEncodedAsHex;
            iLicenseId = retVal.Body.iLicenseId;
            strReturnMsg = retVal.Body.strReturnMsg;
            return retVal.Body.ActivateLicenseResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DecreaseAvailableAuthorizationForLicenseResponse I_CYBEVANService.DecreaseAvailableAuthorizationForLicense(DecreaseAvailableAuthorizationForLicenseRequest request) {
            return base.Channel.DecreaseAvailableAuthorizationForLicense(request);
        }
        
        public bool DecreaseAvailableAuthorizationForLicense(int iLicenseId, ref string strReturnMsg) {
            DecreaseAvailableAuthorizationForLicenseRequest inValue = new DecreaseAvailableAuthorizationForLicenseRequest();
            inValue.Body = new DecreaseAvailableAuthorizationForLicenseRequestBody();
            inValue.Body.iLicenseId = iLicenseId;
            inValue.Body.strReturnMsg = strReturnMsg;
            DecreaseAvailableAuthorizationForLicenseResponse retVal = ((I_CYBEVANService)(this)).DecreaseAvailableAuthorizationForLicense(inValue);
            strReturnMsg = retVal.Body.strReturnMsg;
            return retVal.Body.DecreaseAvailableAuthorizationForLicenseResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExtendLicenseResponse I_CYBEVANService.ExtendLicense(ExtendLicenseRequest request) {
            return base.Channel.ExtendLicense(request);
        }
        
        public bool ExtendLicense(string strStringRequestFPEncodedAsHex, ref string strNewStringFPEncodedAsHex, ref int iLicenseId, ref string strReturnMsg) {
            ExtendLicenseRequest inValue = new ExtendLicenseRequest();
            inValue.Body = new ExtendLicenseRequestBody();
            inValue.Body.strStringRequestFPEncodedAsHex = strStringRequestFPEncodedAsHex;
            inValue.Body.strNewStringFPEncodedAsHex = strNewStringFPEncodedAsHex;
            inValue.Body.iLicenseId = iLicenseId;
            inValue.Body.strReturnMsg = strReturnMsg;
            ExtendLicenseResponse retVal = ((I_CYBEVANService)(this)).ExtendLicense(inValue);
            strNewStringFPEncodedAsHex = retVal.Body.strNewStringFPEncodedAsHex;
            iLicenseId = retVal.Body.iLicenseId;
            strReturnMsg = retVal.Body.strReturnMsg;
            return retVal.Body.ExtendLicenseResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        KillCodeResponse I_CYBEVANService.KillCode(KillCodeRequest request) {
            return base.Channel.KillCode(request);
        }
        
        public bool KillCode(string strStringRequestFPEncodedAsHex, ref int iLicenseId, ref string strReturnMsg) {
            KillCodeRequest inValue = new KillCodeRequest();
            inValue.Body = new KillCodeRequestBody();
            inValue.Body.strStringRequestFPEncodedAsHex = strStringRequestFPEncodedAsHex;
            inValue.Body.iLicenseId = iLicenseId;
            inValue.Body.strReturnMsg = strReturnMsg;
            KillCodeResponse retVal = ((I_CYBEVANService)(this)).KillCode(inValue);
            iLicenseId = retVal.Body.iLicenseId;
            strReturnMsg = retVal.Body.strReturnMsg;
            return retVal.Body.KillCodeResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IsPieceOfBaseCodeValidResponse I_CYBEVANService.IsPieceOfBaseCodeValid(IsPieceOfBaseCodeValidRequest request) {
            return base.Channel.IsPieceOfBaseCodeValid(request);
        }
        
        public bool IsPieceOfBaseCodeValid(string strBaseCodePiece) {
            IsPieceOfBaseCodeValidRequest inValue = new IsPieceOfBaseCodeValidRequest();
            inValue.Body = new IsPieceOfBaseCodeValidRequestBody();
            inValue.Body.strBaseCodePiece = strBaseCodePiece;
            IsPieceOfBaseCodeValidResponse retVal = ((I_CYBEVANService)(this)).IsPieceOfBaseCodeValid(inValue);
            return retVal.Body.IsPieceOfBaseCodeValidResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IsBaseCodeInValidFormatResponse I_CYBEVANService.IsBaseCodeInValidFormat(IsBaseCodeInValidFormatRequest request) {
            return base.Channel.IsBaseCodeInValidFormat(request);
        }
        
        public bool IsBaseCodeInValidFormat(string strBaseCodeToCheck) {
            IsBaseCodeInValidFormatRequest inValue = new IsBaseCodeInValidFormatRequest();
            inValue.Body = new IsBaseCodeInValidFormatRequestBody();
            inValue.Body.strBaseCodeToCheck = strBaseCodeToCheck;
            IsBaseCodeInValidFormatResponse retVal = ((I_CYBEVANService)(this)).IsBaseCodeInValidFormat(inValue);
            return retVal.Body.IsBaseCodeInValidFormatResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IsBaseCodeValidToUniqueLicenseActivationResponse I_CYBEVANService.IsBaseCodeValidToUniqueLicenseActivation(IsBaseCodeValidToUniqueLicenseActivationRequest request) {
            return base.Channel.IsBaseCodeValidToUniqueLicenseActivation(request);
        }
        
        public bool IsBaseCodeValidToUniqueLicenseActivation(string strBaseCodeToCheck, ref string strReturnMsg) {
            IsBaseCodeValidToUniqueLicenseActivationRequest inValue = new IsBaseCodeValidToUniqueLicenseActivationRequest();
            inValue.Body = new IsBaseCodeValidToUniqueLicenseActivationRequestBody();
            inValue.Body.strBaseCodeToCheck = strBaseCodeToCheck;
            inValue.Body.strReturnMsg = strReturnMsg;
            IsBaseCodeValidToUniqueLicenseActivationResponse retVal = ((I_CYBEVANService)(this)).IsBaseCodeValidToUniqueLicenseActivation(inValue);
            strReturnMsg = retVal.Body.strReturnMsg;
            return retVal.Body.IsBaseCodeValidToUniqueLicenseActivationResult;
        }
        
        public bool Is64BitOS() {
            return base.Channel.Is64BitOS();
        }
    }
}
