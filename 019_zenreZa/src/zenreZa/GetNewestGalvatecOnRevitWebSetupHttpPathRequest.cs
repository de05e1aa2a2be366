namespace zenreZa {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetNewestGalvatecOnRevitWebSetupHttpPath", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public class GetNewestGalvatecOnRevitWebSetupHttpPathRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strGalvatecOnRevitProductName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strAdditionalSetupInfo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public string strReturnMsg;
        
        public GetNewestGalvatecOnRevitWebSetupHttpPathRequest() {
        }
        
        public GetNewestGalvatecOnRevitWebSetupHttpPathRequest(string strGalvatecOnRevitProductName, string strAdditionalSetupInfo, string strReturnMsg) {
            this.strGalvatecOnRevitProductName = strGalvatecOnRevitProductName;
            this.strAdditionalSetupInfo = strAdditionalSetupInfo;
            this.strReturnMsg = strReturnMsg;
        }
    }
}
