namespace zenreZa {
  using System.ServiceModel;
  using System.Diagnostics;
  
  
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
  [System.ServiceModel.MessageContractAttribute(WrapperName="CopyUploadedFilesToSite", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
  public class CopyUploadedFilesToSiteRequest {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
    public string strRootFolder;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
    public string strSiteDir;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
    public string strFiles;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
    public string strCopiedFiles;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=4)]
    public string strReturn;
    
    public CopyUploadedFilesToSiteRequest() {
    }
    
    public CopyUploadedFilesToSiteRequest(string strRootFolder, string strSiteDir, string strFiles, string strCopiedFiles, string strReturn) {
      this.strRootFolder = strRootFolder;
      this.strSiteDir = strSiteDir;
      this.strFiles = strFiles;
      this.strCopiedFiles = strCopiedFiles;
      this.strReturn = strReturn;
    }
  }
}
