#pragma warning disable 1591

namespace belmeVel {
    
    
    /// <summary>
    /// This class implements the client-side interface for <see cref="I_CYBEVANService"/>.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    public class I_CYBEVANServiceClient : System.ServiceModel.ClientBase<I_CYBEVANService>, I_CYBEVANService {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="I_CYBEVANServiceClient"/> class.
        /// </summary>
        public I_CYBEVANServiceClient() : 
                base(I_CYBEVANServiceClient.GetDefaultBinding(), I_CYBEVANServiceClient.GetDefaultEndpointAddress()) {
            this.Endpoint.Name = EndpointConfiguration.WSHttpBinding_I_CYBEVANService.ToString();
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="I_CYBEVANServiceClient"/> class.
        /// </summary>
        /// <param name="endpointConfiguration">The endpoint configuration</param>
        public I_CYBEVANServiceClient(EndpointConfiguration endpointConfiguration) : 
                base(I_CYBEVANServiceClient.GetBindingForEndpoint(endpointConfiguration), I_CYBEVANServiceClient.GetEndpointAddress(endpointConfiguration)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="I_CYBEVANServiceClient"/> class.
        /// </summary>
        /// <param name="endpointConfiguration">The endpoint configuration</param>
        /// <param name="remoteAddress">The remote address</param>
        public I_CYBEVANServiceClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(I_CYBEVANServiceClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="I_CYBEVANServiceClient"/> class.
        /// </summary>
        /// <param name="endpointConfiguration">The endpoint configuration</param>
        /// <param name="remoteAddress">The remote address</param>
        public I_CYBEVANServiceClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(I_CYBEVANServiceClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="I_CYBEVANServiceClient"/> class.
        /// </summary>
        /// <param name="binding">The binding to be used to connect to the service.</param>
        /// <param name="remoteAddress">The remote address.</param>
        public I_CYBEVANServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool TestConnection() {
            return base.Channel.TestConnection();
        }
        
        public System.Threading.Tasks.Task<bool> TestConnectionAsync() {
            return base.Channel.TestConnectionAsync();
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
        System.Threading.Tasks.Task<TestCYBEVANAuthServiceResponse> I_CYBEVANService.TestCYBEVANAuthServiceAsync(TestCYBEVANAuthServiceRequest request) {
            return base.Channel.TestCYBEVANAuthServiceAsync(request);
        }
        
        public System.Threading.Tasks.Task<TestCYBEVANAuthServiceResponse> TestCYBEVANAuthServiceAsync(string strError) {
            TestCYBEVANAuthServiceRequest inValue = new TestCYBEVANAuthServiceRequest();
            inValue.Body = new TestCYBEVANAuthServiceRequestBody();
            inValue.Body.strError = strError;
            return ((I_CYBEVANService)(this)).TestCYBEVANAuthServiceAsync(inValue);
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
        System.Threading.Tasks.Task<GetCYBEVANSecurityServicePhysicalPathResponse> I_CYBEVANService.GetCYBEVANSecurityServicePhysicalPathAsync(GetCYBEVANSecurityServicePhysicalPathRequest request) {
            return base.Channel.GetCYBEVANSecurityServicePhysicalPathAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetCYBEVANSecurityServicePhysicalPathResponse> GetCYBEVANSecurityServicePhysicalPathAsync() {
            GetCYBEVANSecurityServicePhysicalPathRequest inValue = new GetCYBEVANSecurityServicePhysicalPathRequest();
            inValue.Body = new GetCYBEVANSecurityServicePhysicalPathRequestBody();
            return ((I_CYBEVANService)(this)).GetCYBEVANSecurityServicePhysicalPathAsync(inValue);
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
        System.Threading.Tasks.Task<ActivateLicenseResponse> I_CYBEVANService.ActivateLicenseAsync(ActivateLicenseRequest request) {
            return base.Channel.ActivateLicenseAsync(request);
        }
        
        public System.Threading.Tasks.Task<ActivateLicenseResponse> ActivateLicenseAsync(string strBaseCode, string strStringRequestFPEncodedAsHex, string strNewStringFPEncodedAsHex, int iLicenseId, string strReturnMsg) {
            ActivateLicenseRequest inValue = new ActivateLicenseRequest();
            inValue.Body = new ActivateLicenseRequestBody();
            inValue.Body.strBaseCode = strBaseCode;
            inValue.Body.strStringRequestFPEncodedAsHex = strStringRequestFPEncodedAsHex;
            inValue.Body.strNewStringFPEncodedAsHex = strNewStringFPEncodedAsHex;
            inValue.Body.iLicenseId = iLicenseId;
            inValue.Body.strReturnMsg = strReturnMsg;
            return ((I_CYBEVANService)(this)).ActivateLicenseAsync(inValue);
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
        System.Threading.Tasks.Task<DecreaseAvailableAuthorizationForLicenseResponse> I_CYBEVANService.DecreaseAvailableAuthorizationForLicenseAsync(DecreaseAvailableAuthorizationForLicenseRequest request) {
            return base.Channel.DecreaseAvailableAuthorizationForLicenseAsync(request);
        }
        
        public System.Threading.Tasks.Task<DecreaseAvailableAuthorizationForLicenseResponse> DecreaseAvailableAuthorizationForLicenseAsync(int iLicenseId, string strReturnMsg) {
            DecreaseAvailableAuthorizationForLicenseRequest inValue = new DecreaseAvailableAuthorizationForLicenseRequest();
            inValue.Body = new DecreaseAvailableAuthorizationForLicenseRequestBody();
            inValue.Body.iLicenseId = iLicenseId;
            inValue.Body.strReturnMsg = strReturnMsg;
            return ((I_CYBEVANService)(this)).DecreaseAvailableAuthorizationForLicenseAsync(inValue);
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
        System.Threading.Tasks.Task<ExtendLicenseResponse> I_CYBEVANService.ExtendLicenseAsync(ExtendLicenseRequest request) {
            return base.Channel.ExtendLicenseAsync(request);
        }
        
        public System.Threading.Tasks.Task<ExtendLicenseResponse> ExtendLicenseAsync(string strStringRequestFPEncodedAsHex, string strNewStringFPEncodedAsHex, int iLicenseId, string strReturnMsg) {
            ExtendLicenseRequest inValue = new ExtendLicenseRequest();
            inValue.Body = new ExtendLicenseRequestBody();
            inValue.Body.strStringRequestFPEncodedAsHex = strStringRequestFPEncodedAsHex;
            inValue.Body.strNewStringFPEncodedAsHex = strNewStringFPEncodedAsHex;
            inValue.Body.iLicenseId = iLicenseId;
            inValue.Body.strReturnMsg = strReturnMsg;
            return ((I_CYBEVANService)(this)).ExtendLicenseAsync(inValue);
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
        System.Threading.Tasks.Task<KillCodeResponse> I_CYBEVANService.KillCodeAsync(KillCodeRequest request) {
            return base.Channel.KillCodeAsync(request);
        }
        
        public System.Threading.Tasks.Task<KillCodeResponse> KillCodeAsync(string strStringRequestFPEncodedAsHex, int iLicenseId, string strReturnMsg) {
            KillCodeRequest inValue = new KillCodeRequest();
            inValue.Body = new KillCodeRequestBody();
            inValue.Body.strStringRequestFPEncodedAsHex = strStringRequestFPEncodedAsHex;
            inValue.Body.iLicenseId = iLicenseId;
            inValue.Body.strReturnMsg = strReturnMsg;
            return ((I_CYBEVANService)(this)).KillCodeAsync(inValue);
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
        System.Threading.Tasks.Task<IsPieceOfBaseCodeValidResponse> I_CYBEVANService.IsPieceOfBaseCodeValidAsync(IsPieceOfBaseCodeValidRequest request) {
            return base.Channel.IsPieceOfBaseCodeValidAsync(request);
        }
        
        public System.Threading.Tasks.Task<IsPieceOfBaseCodeValidResponse> IsPieceOfBaseCodeValidAsync(string strBaseCodePiece) {
            IsPieceOfBaseCodeValidRequest inValue = new IsPieceOfBaseCodeValidRequest();
            inValue.Body = new IsPieceOfBaseCodeValidRequestBody();
            inValue.Body.strBaseCodePiece = strBaseCodePiece;
            return ((I_CYBEVANService)(this)).IsPieceOfBaseCodeValidAsync(inValue);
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
        System.Threading.Tasks.Task<IsBaseCodeInValidFormatResponse> I_CYBEVANService.IsBaseCodeInValidFormatAsync(IsBaseCodeInValidFormatRequest request) {
            return base.Channel.IsBaseCodeInValidFormatAsync(request);
        }
        
        public System.Threading.Tasks.Task<IsBaseCodeInValidFormatResponse> IsBaseCodeInValidFormatAsync(string strBaseCodeToCheck) {
            IsBaseCodeInValidFormatRequest inValue = new IsBaseCodeInValidFormatRequest();
            inValue.Body = new IsBaseCodeInValidFormatRequestBody();
            inValue.Body.strBaseCodeToCheck = strBaseCodeToCheck;
            return ((I_CYBEVANService)(this)).IsBaseCodeInValidFormatAsync(inValue);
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
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<IsBaseCodeValidToUniqueLicenseActivationResponse> I_CYBEVANService.IsBaseCodeValidToUniqueLicenseActivationAsync(IsBaseCodeValidToUniqueLicenseActivationRequest request) {
            return base.Channel.IsBaseCodeValidToUniqueLicenseActivationAsync(request);
        }
        
        public System.Threading.Tasks.Task<IsBaseCodeValidToUniqueLicenseActivationResponse> IsBaseCodeValidToUniqueLicenseActivationAsync(string strBaseCodeToCheck, string strReturnMsg) {
            IsBaseCodeValidToUniqueLicenseActivationRequest inValue = new IsBaseCodeValidToUniqueLicenseActivationRequest();
            inValue.Body = new IsBaseCodeValidToUniqueLicenseActivationRequestBody();
            inValue.Body.strBaseCodeToCheck = strBaseCodeToCheck;
            inValue.Body.strReturnMsg = strReturnMsg;
            return ((I_CYBEVANService)(this)).IsBaseCodeValidToUniqueLicenseActivationAsync(inValue);
        }
        
        public bool Is64BitOS() {
            return base.Channel.Is64BitOS();
        }
        
        public System.Threading.Tasks.Task<bool> Is64BitOSAsync() {
            return base.Channel.Is64BitOSAsync();
        }
        
        public virtual System.Threading.Tasks.Task OpenAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WSHttpBinding_I_CYBEVANService)) {
                System.ServiceModel.WSHttpBinding result = new System.ServiceModel.WSHttpBinding();
                result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                result.MaxReceivedMessageSize = 2147483647;
                result.AllowCookies = true;
                result.Security.Mode = System.ServiceModel.SecurityMode.Transport;
                result.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.Basic;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.WSHttpBinding_I_CYBEVANService)) {
                return new System.ServiceModel.EndpointAddress(new System.Uri("https://www.licensing-host.example/LicensingService/LicenseService.svc"), new System.ServiceModel.DnsEndpointIdentity("LICENSING-WEB-01"), new System.ServiceModel.Channels.AddressHeader[0]);
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.Channels.Binding GetDefaultBinding() {
            return I_CYBEVANServiceClient.GetBindingForEndpoint(EndpointConfiguration.WSHttpBinding_I_CYBEVANService);
        }
        
        private static System.ServiceModel.EndpointAddress GetDefaultEndpointAddress() {
            return I_CYBEVANServiceClient.GetEndpointAddress(EndpointConfiguration.WSHttpBinding_I_CYBEVANService);
        }
        
        /// <summary>
        /// The endpoint configuration.
        /// </summary>
        public enum EndpointConfiguration {
            
            /// <summary>
            /// The endpoint configuration.
            /// </summary>
            WSHttpBinding_I_CYBEVANService,
        }
    }
}
#pragma warning restore 1591
