namespace zenreZa {
  using System.ServiceModel;
  using System.Diagnostics;
  
  
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
  [System.ServiceModel.MessageContractAttribute(WrapperName="GetOfficeFilesInfoForCustomer", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
  public class GetOfficeFilesInfoForCustomerRequest {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
    public string strRootFolder;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
    public string strInternalDirectoryPath;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
    public string strOffice;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
    public string strSearchPattern;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=4)]
    public string strMsg;
    
    public GetOfficeFilesInfoForCustomerRequest() {
    }
    
    public GetOfficeFilesInfoForCustomerRequest(string strRootFolder, string strInternalDirectoryPath, string strOffice, string strSearchPattern, string strMsg) {
      this.strRootFolder = strRootFolder;
      this.strInternalDirectoryPath = strInternalDirectoryPath;
      this.strOffice = strOffice;
      this.strSearchPattern = strSearchPattern;
      this.strMsg = strMsg;
    }
  }
}
