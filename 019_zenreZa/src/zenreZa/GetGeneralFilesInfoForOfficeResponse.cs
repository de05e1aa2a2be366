#pragma warning disable 1591

namespace zenreZa {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetGeneralFilesInfoForOfficeResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public class GetGeneralFilesInfoForOfficeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.Data.DataSet GetGeneralFilesInfoForOfficeResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strMsg;
        
        public GetGeneralFilesInfoForOfficeResponse() {
        }
        
        public GetGeneralFilesInfoForOfficeResponse(System.Data.DataSet GetGeneralFilesInfoForOfficeResult, string strMsg) {
            this.GetGeneralFilesInfoForOfficeResult = GetGeneralFilesInfoForOfficeResult;
            this.strMsg = strMsg;
        }
    }
}
