namespace zenreZa {
  using System.Data;
  using System.ServiceModel;
  using System.Diagnostics;
  
  
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
  [System.ServiceModel.MessageContractAttribute(WrapperName="GetPersonelFilesInfoForCustomerResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
  public class GetPersonelFilesInfoForCustomerResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
    public System.Data.DataSet GetPersonelFilesInfoForCustomerResult;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
    public string strMsg;
    
    public GetPersonelFilesInfoForCustomerResponse() {
    }
    
    public GetPersonelFilesInfoForCustomerResponse(System.Data.DataSet GetPersonelFilesInfoForCustomerResult, string strMsg) {
      this.GetPersonelFilesInfoForCustomerResult = GetPersonelFilesInfoForCustomerResult;
      this.strMsg = strMsg;
    }
  }
}
