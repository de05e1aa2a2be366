namespace zenreZa {
  using System.ServiceModel;
  using System.Diagnostics;
  
  
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
  [System.ServiceModel.MessageContractAttribute(WrapperName="CopyUploadedFilesBetweenSites", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
  public class CopyUploadedFilesBetweenSitesRequest {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
    public string strSourceRootFolder;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
    public string strDestRootFolder;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
    public string strDownloadLocationName;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
    public string strFiles;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=4)]
    public string strCopiedFiles;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=5)]
    public string strReturn;
    
    public CopyUploadedFilesBetweenSitesRequest() {
    }
    
    public CopyUploadedFilesBetweenSitesRequest(string strSourceRootFolder, string strDestRootFolder, string strDownloadLocationName, string strFiles, string strCopiedFiles, string strReturn) {
      this.strSourceRootFolder = strSourceRootFolder;
      this.strDestRootFolder = strDestRootFolder;
      this.strDownloadLocationName = strDownloadLocationName;
      this.strFiles = strFiles;
      this.strCopiedFiles = strCopiedFiles;
      this.strReturn = strReturn;
    }
  }
}
