namespace zenreZa {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAllPackageModuleAndOfficeStructure", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public class GetAllPackageModuleAndOfficeStructureRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strMsg;
        
        public GetAllPackageModuleAndOfficeStructureRequest() {
        }
        
        public GetAllPackageModuleAndOfficeStructureRequest(string strMsg) {
            this.strMsg = strMsg;
        }
    }
}
