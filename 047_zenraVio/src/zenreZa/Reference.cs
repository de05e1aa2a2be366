namespace zenreZa
{
    using System.Diagnostics;
    using System.Windows;
    using System.Data;
    using System.Xml.Serialization;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCVSNumber", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    [DebuggerStepThrough()]
    public class GetCVSNumberRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strError;

        public GetCVSNumberRequest()
        {

            // Constructor
        }

        public GetCVSNumberRequest(string strError)
        {
            this.strError = strError;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCVSNumberResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    [DebuggerStepThrough()]
    public class GetCVSNumberResponse
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string GetCVSNumberResult;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=1)]
        public string strError;
        public GetCVSNumberResponse()
        {

            // Constructor
        }

        public GetCVSNumberResponse(string GetCVSNumberResult, string strError)
        {
            this.GetCVSNumberResult = GetCVSNumberResult;
            this.strError = strError;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ActivateLicense", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    [DebuggerStepThrough()]
    public class ActivateLicenseRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strBaseCode;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.garvinix.com/", Order = 1)]
        public string strStringRequestFP;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.garvinix.com/", Order = 2)]
        public string strNewStringFP;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=3)]
        public int iLicenseId;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.garvinix.com/", Order = 4)]
        public string strReturnMsg;
        public ActivateLicenseRequest()
        {

            // Constructor
        }

        public ActivateLicenseRequest(string strBaseCode, string strStringRequestFP, string strNewStringFP, int iLicenseId, string strReturnMsg)
        {
            this.strBaseCode = strBaseCode;
            this.strStringRequestFP = strStringRequestFP;
            this.strNewStringFP = strNewStringFP;
            this.iLicenseId = iLicenseId;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ActivateLicenseResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    [DebuggerStepThrough()]
    public class ActivateLicenseResponse
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public bool ActivateLicenseResult;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.garvinix.com/", Order = 1)]
        public string strNewStringFP;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public int iLicenseId;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.garvinix.com/", Order = 3)]
        public string strReturnMsg;
        public ActivateLicenseResponse()
        {

            // Constructor
        }

        public ActivateLicenseResponse(bool ActivateLicenseResult, string strNewStringFP, int iLicenseId, string strReturnMsg)
        {
            this.ActivateLicenseResult = ActivateLicenseResult;
            this.strNewStringFP = strNewStringFP;
            this.iLicenseId = iLicenseId;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExtendLicense", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    [DebuggerStepThrough()]
    public class ExtendLicenseRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public string strStringRequestFP;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.garvinix.com/", Order = 1)]
        public string strNewStringFP;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public int iLicenseId;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.garvinix.com/", Order = 3)]
        public string strReturnMsg;
        public ExtendLicenseRequest()
        {

            // Constructor
        }

        public ExtendLicenseRequest(string strStringRequestFP, string strNewStringFP, int iLicenseId, string strReturnMsg)
        {
            this.strStringRequestFP = strStringRequestFP;
            this.strNewStringFP = strNewStringFP;
            this.iLicenseId = iLicenseId;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExtendLicenseResponse", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    [DebuggerStepThrough()]
    public class ExtendLicenseResponse
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public bool ExtendLicenseResult;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.garvinix.com/", Order = 1)]
        public string strNewStringFP;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=2)]
        public int iLicenseId;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.garvinix.com/", Order = 3)]
        public string strReturnMsg;
        public ExtendLicenseResponse()
        {

            // Constructor
        }

        public ExtendLicenseResponse(bool ExtendLicenseResult, string strNewStringFP, int iLicenseId, string strReturnMsg)
        {
            this.ExtendLicenseResult = ExtendLicenseResult;
            this.strNewStringFP = strNewStringFP;
            this.iLicenseId = iLicenseId;
            this.strReturnMsg = strReturnMsg;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetHttpFileInfoDSFromHttpFileWrapperDS", WrapperNamespace="http://www.garvinix.com/", IsWrapped=true)]
    [DebuggerStepThrough()]
    public class GetHttpFileInfoDSFromHttpFileWrapperDSRequest
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.garvinix.com/", Order=0)]
        public System.Data.DataSet dsHttpFileWrappers;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "http://www.garvinix.com/", Order = 1)]
        public string strReturnMsg;
        public GetHttpFileInfoDSFromHttpFileWrapperDSRequest()
        {

            // Constructor
        }

        public GetHttpFileInfoDSFromHttpFileWrapperDSRequest(System.Data.DataSet dsHttpFileWrappers, string strReturnMsg)
        {
            this.dsHttpFileWrappers = dsHttpFileWrappers;
            this.strReturnMsg = strReturnMsg;
        }
    }
}
