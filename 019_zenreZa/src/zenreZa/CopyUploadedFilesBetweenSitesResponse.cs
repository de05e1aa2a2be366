namespace zenreZa {
  using System.ServiceModel;
  using System.Diagnostics;
  
  
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
  [System.ServiceModel.MessageContractAttribute(WrapperName="CopyUploadedFilesBetweenSitesResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
  public class CopyUploadedFilesBetweenSitesResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
    public bool CopyUploadedFilesBetweenSitesResult;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
    public string strCopiedFiles;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
    public string strReturn;
    
    public CopyUploadedFilesBetweenSitesResponse() {
    }
    
    public CopyUploadedFilesBetweenSitesResponse(bool CopyUploadedFilesBetweenSitesResult, string strCopiedFiles, string strReturn) {
      this.CopyUploadedFilesBetweenSitesResult = CopyUploadedFilesBetweenSitesResult;
      this.strCopiedFiles = strCopiedFiles;
      this.strReturn = strReturn;
    }
  }
}
