using System.Data;

namespace zenreZa {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProductStructureByProductsAndLicensesResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public class GetProductStructureByProductsAndLicensesResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.Data.DataSet GetProductStructureByProductsAndLicensesResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strReturnMsg;
        
        public GetProductStructureByProductsAndLicensesResponse() {
        }
        
        public GetProductStructureByProductsAndLicensesResponse(System.Data.DataSet GetProductStructureByProductsAndLicensesResult, string strReturnMsg) {
            this.GetProductStructureByProductsAndLicensesResult = GetProductStructureByProductsAndLicensesResult;
            this.strReturnMsg = strReturnMsg;
        }
    }
}
