namespace zenreZa {
  using System.Data;
  using System.ServiceModel;
  using System.Diagnostics;
  
  
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
  [System.ServiceModel.MessageContractAttribute(WrapperName="GetOfficeFilesInfoForCustomerResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
  public class GetOfficeFilesInfoForCustomerResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
    public System.Data.DataSet GetOfficeFilesInfoForCustomerResult;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
    public string strMsg;
    
    public GetOfficeFilesInfoForCustomerResponse() {
    }
    
    public GetOfficeFilesInfoForCustomerResponse(System.Data.DataSet GetOfficeFilesInfoForCustomerResult, string strMsg) {
      this.GetOfficeFilesInfoForCustomerResult = GetOfficeFilesInfoForCustomerResult;
      this.strMsg = strMsg;
    }
  }
}
