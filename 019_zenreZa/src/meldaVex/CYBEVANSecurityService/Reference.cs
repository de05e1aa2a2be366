namespace meldaVex.CYBEVANSecurityService {
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class ActivateLicenseRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string strBaseCode;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string strStringRequestFPEncodedAsHex;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string strNewStringFPEncodedAsHex;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int iLicenseId;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string strReturnMsg;
        
        public ActivateLicenseRequestBody() {
        }
        
        public ActivateLicenseRequestBody(string strBaseCode, string strStringRequestFPEncodedAsHex, string strNewStringFPEncodedAsHex, int iLicenseId, string strReturnMsg) {
            this.strBaseCode = strBaseCode;
            this.strStringRequestFPEncodedAsHex = strStringRequestFPEncodedAsHex;
            this.strNewStringFPEncodedAsHex = strNewStringFPEncodedAsHex;
            this.iLicenseId = iLicenseId;
            this.strReturnMsg = strReturnMsg;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class ExtendLicenseRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string strStringRequestFPEncodedAsHex;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string strNewStringFPEncodedAsHex;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public int iLicenseId;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string strReturnMsg;
        
        public ExtendLicenseRequestBody() {
        }
        
        public ExtendLicenseRequestBody(string strStringRequestFPEncodedAsHex, string strNewStringFPEncodedAsHex, int iLicenseId, string strReturnMsg) {
            this.strStringRequestFPEncodedAsHex = strStringRequestFPEncodedAsHex;
            this.strNewStringFPEncodedAsHex = strNewStringFPEncodedAsHex;
            this.iLicenseId = iLicenseId;
            this.strReturnMsg = strReturnMsg;
        }
    }
}
