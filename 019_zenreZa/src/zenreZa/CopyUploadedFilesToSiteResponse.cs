namespace zenreZa {
  using System.ServiceModel;
  using System.Diagnostics;
  
  
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
  [System.ServiceModel.MessageContractAttribute(WrapperName="CopyUploadedFilesToSiteResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
  public class CopyUploadedFilesToSiteResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
    public bool CopyUploadedFilesToSiteResult;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
    public string strCopiedFiles;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
    public string strReturn;
    
    public CopyUploadedFilesToSiteResponse() {
    }
    
    public CopyUploadedFilesToSiteResponse(bool CopyUploadedFilesToSiteResult, string strCopiedFiles, string strReturn) {
      this.CopyUploadedFilesToSiteResult = CopyUploadedFilesToSiteResult;
      this.strCopiedFiles = strCopiedFiles;
      this.strReturn = strReturn;
    }
  }
}
