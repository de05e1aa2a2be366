namespace zenreZa
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetLastModificationDatesToZipFiles", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
  public class SetLastModificationDatesToZipFilesRequest {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
    public string strRootDirName;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
    public string strInternalDirectoryPath;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
    public string strZipFilesModDatesLstInJSONFormat;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
    public string strReturnMsg;
    
    public SetLastModificationDatesToZipFilesRequest() {
    }
    
    public SetLastModificationDatesToZipFilesRequest(string strRootDirName, string strInternalDirectoryPath, string strZipFilesModDatesLstInJSONFormat, string strReturnMsg) {
      this.strRootDirName = strRootDirName;
      this.strInternalDirectoryPath = strInternalDirectoryPath;
      this.strZipFilesModDatesLstInJSONFormat = strZipFilesModDatesLstInJSONFormat;
      this.strReturnMsg = strReturnMsg;
    }
  }
}
