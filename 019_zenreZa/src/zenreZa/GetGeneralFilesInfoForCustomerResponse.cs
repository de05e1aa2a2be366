namespace zenreZa {
  using System.Data;
  using System.ServiceModel;
  using System.Diagnostics;
  
  
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
  [System.ServiceModel.MessageContractAttribute(WrapperName="GetGeneralFilesInfoForCustomerResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
  public class GetGeneralFilesInfoForCustomerResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
    public System.Data.DataSet GetGeneralFilesInfoForCustomerResult;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
    public string strMsg;
    
    public GetGeneralFilesInfoForCustomerResponse() {
    }
    
    public GetGeneralFilesInfoForCustomerResponse(System.Data.DataSet GetGeneralFilesInfoForCustomerResult, string strMsg) {
      this.GetGeneralFilesInfoForCustomerResult = GetGeneralFilesInfoForCustomerResult;
      this.strMsg = strMsg;
    }
  }
}
