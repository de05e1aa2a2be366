namespace zenreZa
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetLastModificationDatesToZipFilesResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
  public class SetLastModificationDatesToZipFilesResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
    public bool SetLastModificationDatesToZipFilesResult;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
    public string strReturnMsg;
    
    public SetLastModificationDatesToZipFilesResponse() {
    }
    
    public SetLastModificationDatesToZipFilesResponse(bool SetLastModificationDatesToZipFilesResult, string strReturnMsg) {
      this.SetLastModificationDatesToZipFilesResult = SetLastModificationDatesToZipFilesResult;
      this.strReturnMsg = strReturnMsg;
    }
  }
}
