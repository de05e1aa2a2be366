using System.Data;

namespace zenreZa {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProductStructureByProductsAndLicenses", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    public class GetProductStructureByProductsAndLicensesRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.Data.DataSet dsProductLicenseReferencesList;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strReturnMsg;
        
        public GetProductStructureByProductsAndLicensesRequest() {
        }
        
        public GetProductStructureByProductsAndLicensesRequest(System.Data.DataSet dsProductLicenseReferencesList, string strReturnMsg) {
            this.dsProductLicenseReferencesList = dsProductLicenseReferencesList;
            this.strReturnMsg = strReturnMsg;
        }
    }
}
