namespace zenreZa {
  using System.ServiceModel;
  using System.Diagnostics;
  
  
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
  [System.ServiceModel.MessageContractAttribute(WrapperName="TempCopyUploadedFilesToSiteResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
  public class TempCopyUploadedFilesToSiteResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
    public bool TempCopyUploadedFilesToSiteResult;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
    public string strCopiedFiles;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
    public string strReturn;
    
    public TempCopyUploadedFilesToSiteResponse() {
    }
    
    public TempCopyUploadedFilesToSiteResponse(bool TempCopyUploadedFilesToSiteResult, string strCopiedFiles, string strReturn) {
      this.TempCopyUploadedFilesToSiteResult = TempCopyUploadedFilesToSiteResult;
      this.strCopiedFiles = strCopiedFiles;
      this.strReturn = strReturn;
    }
  }
}
