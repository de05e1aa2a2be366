namespace zenreZa {
  using System.Data;
  using System.ServiceModel;
  using System.Diagnostics;
  
  
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
  [System.ServiceModel.MessageContractAttribute(WrapperName="GetAllPackageModuleAndOfficeStructureResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
  public class GetAllPackageModuleAndOfficeStructureResponse {
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
    public System.Data.DataSet GetAllPackageModuleAndOfficeStructureResult;
    
    [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
    public string strMsg;
    
    public GetAllPackageModuleAndOfficeStructureResponse() {
    }
    
    public GetAllPackageModuleAndOfficeStructureResponse(System.Data.DataSet GetAllPackageModuleAndOfficeStructureResult, string strMsg) {
      this.GetAllPackageModuleAndOfficeStructureResult = GetAllPackageModuleAndOfficeStructureResult;
      this.strMsg = strMsg;
    }
  }
}
