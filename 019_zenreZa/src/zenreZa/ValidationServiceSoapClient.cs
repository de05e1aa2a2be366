namespace zenreZa {
    using System.ServiceModel;
    using System.Data;
    using System.Xml;
    using System.Xml.Linq;
    using System.IO;
    using System.Xml.Schema;
    using eldaLix;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    public class ValidationServiceSoapClient : System.ServiceModel.ClientBase<ValidationServiceSoap>, ValidationServiceSoap {
        
        #region Utility Methods
        private DataSet ToDataSet(ArrayOfXElement data)
        {
            DataSet dataSet = new DataSet();
            System.Xml.Linq.XElement dataNode = new System.Xml.Linq.XElement("Root", data.Nodes);
            using (var reader = new System.IO.StringReader(dataNode.ToString()))
            {
                dataSet.ReadXml(reader);
            }
            return dataSet;
        }
        public ArrayOfXElement ToArrayOfXElement(DataSet dataSet)
        {
            if (dataSet == null)
            {
                throw new System.ArgumentNullException(nameof(dataSet));
            }
            ArrayOfXElement dataNode = new ArrayOfXElement();
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream))
                {
                    dataSet.WriteXmlSchema(writer);
                }
                stream.Position = 0;
                dataNode.Nodes.Add(XElement.Load(stream));
            }
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream))
                {
                    dataSet.WriteXml(writer, XmlWriteMode.DiffGram);
                }
                stream.Position = 0;
                dataNode.Nodes.Add(XElement.Load(stream));
            }
            return dataNode;
        }
        #endregion

        public enum EndpointConfiguration
        {
            
            ValidationServiceSoap,
            
            ValidationServiceSoap12,
        }
        
        public ValidationServiceSoapClient(EndpointConfiguration endpointConfiguration) : 
                base(ValidationServiceSoapClient.GetBindingForEndpoint(endpointConfiguration), ValidationServiceSoapClient.GetEndpointAddress(endpointConfiguration)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public ValidationServiceSoapClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(ValidationServiceSoapClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public ValidationServiceSoapClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(ValidationServiceSoapClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public ValidationServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string GetWebFilesListInJSONFormat() {
            return base.Channel.GetWebFilesListInJSONFormat();
        }
        
        public System.Threading.Tasks.Task<string> GetWebFilesListInJSONFormatAsync() {
            return base.Channel.GetWebFilesListInJSONFormatAsync();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetCVSNumberResponse zenreZa.ValidationServiceSoap.GetCVSNumber(zenreZa.GetCVSNumberRequest request) {
            return base.Channel.GetCVSNumber(request);
        }
        
        public string GetCVSNumber(ref string strError) {
            zenreZa.GetCVSNumberRequest inValue = new zenreZa.GetCVSNumberRequest();
            inValue.strError = strError;
            zenreZa.GetCVSNumberResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetCVSNumber(inValue);
            strError = retVal.strError;
            return retVal.GetCVSNumberResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetCVSNumberResponse> GetCVSNumberAsync(zenreZa.GetCVSNumberRequest request) {
            return base.Channel.GetCVSNumberAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.ActivateLicenseResponse zenreZa.ValidationServiceSoap.ActivateLicense(zenreZa.ActivateLicenseRequest request) {
            return base.Channel.ActivateLicense(request);
        }
        
        public bool ActivateLicense(string strBaseCode, string strStringRequestFP, ref string strNewStringFP, ref int iLicenseId, ref string strReturnMsg) {
            zenreZa.ActivateLicenseRequest inValue = new zenreZa.ActivateLicenseRequest();
            inValue.strBaseCode = strBaseCode;
            inValue.strStringRequestFP = strStringRequestFP;
            inValue.strNewStringFP = strNewStringFP;
            inValue.iLicenseId = iLicenseId;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.ActivateLicenseResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).ActivateLicense(inValue);
            strNewStringFP = retVal.strNewStringFP;
            iLicenseId = retVal.iLicenseId;
            strReturnMsg = retVal.strReturnMsg;
            return retVal.ActivateLicenseResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.ActivateLicenseResponse> ActivateLicenseAsync(zenreZa.ActivateLicenseRequest request) {
            return base.Channel.ActivateLicenseAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.ExtendLicenseResponse zenreZa.ValidationServiceSoap.ExtendLicense(zenreZa.ExtendLicenseRequest request) {
            return base.Channel.ExtendLicense(request);
        }
        
        public bool ExtendLicense(string strStringRequestFP, ref string strNewStringFP, ref int iLicenseId, ref string strReturnMsg) {
            zenreZa.ExtendLicenseRequest inValue = new zenreZa.ExtendLicenseRequest();
            inValue.strStringRequestFP = strStringRequestFP;
            inValue.strNewStringFP = strNewStringFP;
            inValue.iLicenseId = iLicenseId;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.ExtendLicenseResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).ExtendLicense(inValue);
            strNewStringFP = retVal.strNewStringFP;
            iLicenseId = retVal.iLicenseId;
            strReturnMsg = retVal.strReturnMsg;
            return retVal.ExtendLicenseResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.ExtendLicenseResponse> ExtendLicenseAsync(zenreZa.ExtendLicenseRequest request) {
            return base.Channel.ExtendLicenseAsync(request);
        }
        
        public bool IsPieceOfBaseCodeValid(string strBaseCodePiece) {
            return base.Channel.IsPieceOfBaseCodeValid(strBaseCodePiece);
        }
        
        public System.Threading.Tasks.Task<bool> IsPieceOfBaseCodeValidAsync(string strBaseCodePiece) {
            return base.Channel.IsPieceOfBaseCodeValidAsync(strBaseCodePiece);
        }
        
        public bool IsBaseCodeInValidFormat(string strBaseCodeToCheck) {
            return base.Channel.IsBaseCodeInValidFormat(strBaseCodeToCheck);
        }
        
        public System.Threading.Tasks.Task<bool> IsBaseCodeInValidFormatAsync(string strBaseCodeToCheck) {
            return base.Channel.IsBaseCodeInValidFormatAsync(strBaseCodeToCheck);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetHttpFileInfoDSFromHttpFileWrapperDSResponse zenreZa.ValidationServiceSoap.GetHttpFileInfoDSFromHttpFileWrapperDS(zenreZa.GetHttpFileInfoDSFromHttpFileWrapperDSRequest request) {
            return base.Channel.GetHttpFileInfoDSFromHttpFileWrapperDS(request);
        }
        
        public System.Data.DataSet GetHttpFileInfoDSFromHttpFileWrapperDS(System.Data.DataSet dsHttpFileWrappers, ref string strReturnMsg) {
            zenreZa.GetHttpFileInfoDSFromHttpFileWrapperDSRequest inValue = new zenreZa.GetHttpFileInfoDSFromHttpFileWrapperDSRequest();
            inValue.dsHttpFileWrappers = dsHttpFileWrappers;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.GetHttpFileInfoDSFromHttpFileWrapperDSResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetHttpFileInfoDSFromHttpFileWrapperDS(inValue);
            strReturnMsg = retVal.strReturnMsg;
            return retVal.GetHttpFileInfoDSFromHttpFileWrapperDSResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetHttpFileInfoDSFromHttpFileWrapperDSResponse> GetHttpFileInfoDSFromHttpFileWrapperDSAsync(zenreZa.GetHttpFileInfoDSFromHttpFileWrapperDSRequest request) {
            return base.Channel.GetHttpFileInfoDSFromHttpFileWrapperDSAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetGalvatecWebFileDSFromGalvatecWebFolderDSResponse zenreZa.ValidationServiceSoap.GetGalvatecWebFileDSFromGalvatecWebFolderDS(zenreZa.GetGalvatecWebFileDSFromGalvatecWebFolderDSRequest request) {
            return base.Channel.GetGalvatecWebFileDSFromGalvatecWebFolderDS(request);
        }
        
        public System.Data.DataSet GetGalvatecWebFileDSFromGalvatecWebFolderDS(System.Data.DataSet dsGalvatecWebFolder, ref string strReturnMsg) {
            zenreZa.GetGalvatecWebFileDSFromGalvatecWebFolderDSRequest inValue = new zenreZa.GetGalvatecWebFileDSFromGalvatecWebFolderDSRequest();
            inValue.dsGalvatecWebFolder = dsGalvatecWebFolder;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.GetGalvatecWebFileDSFromGalvatecWebFolderDSResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetGalvatecWebFileDSFromGalvatecWebFolderDS(inValue);
            strReturnMsg = retVal.strReturnMsg;
            return retVal.GetGalvatecWebFileDSFromGalvatecWebFolderDSResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetGalvatecWebFileDSFromGalvatecWebFolderDSResponse> GetGalvatecWebFileDSFromGalvatecWebFolderDSAsync(zenreZa.GetGalvatecWebFileDSFromGalvatecWebFolderDSRequest request) {
            return base.Channel.GetGalvatecWebFileDSFromGalvatecWebFolderDSAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetGalvatecCustomerFileRefsResponse zenreZa.ValidationServiceSoap.GetGalvatecCustomerFileRefs(zenreZa.GetGalvatecCustomerFileRefsRequest request) {
            return base.Channel.GetGalvatecCustomerFileRefs(request);
        }
        
        public System.Data.DataSet GetGalvatecCustomerFileRefs(string strProductName, string strCustomerOrAccountName, ref string strReturnMsg) {
            zenreZa.GetGalvatecCustomerFileRefsRequest inValue = new zenreZa.GetGalvatecCustomerFileRefsRequest();
            inValue.strProductName = strProductName;
            inValue.strCustomerOrAccountName = strCustomerOrAccountName;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.GetGalvatecCustomerFileRefsResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetGalvatecCustomerFileRefs(inValue);
            strReturnMsg = retVal.strReturnMsg;
            return retVal.GetGalvatecCustomerFileRefsResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetGalvatecCustomerFileRefsResponse> GetGalvatecCustomerFileRefsAsync(zenreZa.GetGalvatecCustomerFileRefsRequest request) {
            return base.Channel.GetGalvatecCustomerFileRefsAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetGalvatecCustomerFileRefsXResponse zenreZa.ValidationServiceSoap.GetGalvatecCustomerFileRefsX(zenreZa.GetGalvatecCustomerFileRefsXRequest request) {
            return base.Channel.GetGalvatecCustomerFileRefsX(request);
        }
        
        public System.Data.DataSet GetGalvatecCustomerFileRefsX(string strProductName, string strDowLocName, string strCustomerOrAccountName, ref string strReturnMsg) {
            zenreZa.GetGalvatecCustomerFileRefsXRequest inValue = new zenreZa.GetGalvatecCustomerFileRefsXRequest();
            inValue.strProductName = strProductName;
            inValue.strDowLocName = strDowLocName;
            inValue.strCustomerOrAccountName = strCustomerOrAccountName;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.GetGalvatecCustomerFileRefsXResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetGalvatecCustomerFileRefsX(inValue);
            strReturnMsg = retVal.strReturnMsg;
            return retVal.GetGalvatecCustomerFileRefsXResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetGalvatecCustomerFileRefsXResponse> GetGalvatecCustomerFileRefsXAsync(zenreZa.GetGalvatecCustomerFileRefsXRequest request) {
            return base.Channel.GetGalvatecCustomerFileRefsXAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetGalvatecCustomerFileRefsByLicIdResponse zenreZa.ValidationServiceSoap.GetGalvatecCustomerFileRefsByLicId(zenreZa.GetGalvatecCustomerFileRefsByLicIdRequest request) {
            return base.Channel.GetGalvatecCustomerFileRefsByLicId(request);
        }
        
        public System.Data.DataSet GetGalvatecCustomerFileRefsByLicId(string strProductName, int iLicenseId, ref string strReturnMsg) {
            zenreZa.GetGalvatecCustomerFileRefsByLicIdRequest inValue = new zenreZa.GetGalvatecCustomerFileRefsByLicIdRequest();
            inValue.strProductName = strProductName;
            inValue.iLicenseId = iLicenseId;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.GetGalvatecCustomerFileRefsByLicIdResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetGalvatecCustomerFileRefsByLicId(inValue);
            strReturnMsg = retVal.strReturnMsg;
            return retVal.GetGalvatecCustomerFileRefsByLicIdResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetGalvatecCustomerFileRefsByLicIdResponse> GetGalvatecCustomerFileRefsByLicIdAsync(zenreZa.GetGalvatecCustomerFileRefsByLicIdRequest request) {
            return base.Channel.GetGalvatecCustomerFileRefsByLicIdAsync(request);
        }
        
        public string GetPCodeFromText(string strText) {
            return base.Channel.GetPCodeFromText(strText);
        }
        
        public System.Threading.Tasks.Task<string> GetPCodeFromTextAsync(string strText) {
            return base.Channel.GetPCodeFromTextAsync(strText);
        }
        
        public bool TestConnection() {
            return base.Channel.TestConnection();
        }
        
        public System.Threading.Tasks.Task<bool> TestConnectionAsync() {
            return base.Channel.TestConnectionAsync();
        }
        
        public string GetGalvatecValidationServicePhysicalPath() {
            return base.Channel.GetGalvatecValidationServicePhysicalPath();
        }
        
        public System.Threading.Tasks.Task<string> GetGalvatecValidationServicePhysicalPathAsync() {
            return base.Channel.GetGalvatecValidationServicePhysicalPathAsync();
        }
        
        public string getModulesForLicense(string strMdb, int iLicenseId, string strPassword) {
            return base.Channel.getModulesForLicense(strMdb, iLicenseId, strPassword);
        }
        
        public System.Threading.Tasks.Task<string> getModulesForLicenseAsync(string strMdb, int iLicenseId, string strPassword) {
            return base.Channel.getModulesForLicenseAsync(strMdb, iLicenseId, strPassword);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.getModuleNamesAndNameForLicenseResponse zenreZa.ValidationServiceSoap.getModuleNamesAndNameForLicense(zenreZa.getModuleNamesAndNameForLicenseRequest request) {
            return base.Channel.getModuleNamesAndNameForLicense(request);
        }
        
        public string getModuleNamesAndNameForLicense(string strMdb, int iLicenseId, string strPassword, ref string strModulesName) {
            zenreZa.getModuleNamesAndNameForLicenseRequest inValue = new zenreZa.getModuleNamesAndNameForLicenseRequest();
            inValue.strMdb = strMdb;
            inValue.iLicenseId = iLicenseId;
            inValue.strPassword = strPassword;
            inValue.strModulesName = strModulesName;
            zenreZa.getModuleNamesAndNameForLicenseResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).getModuleNamesAndNameForLicense(inValue);
            strModulesName = retVal.strModulesName;
            return retVal.getModuleNamesAndNameForLicenseResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.getModuleNamesAndNameForLicenseResponse> getModuleNamesAndNameForLicenseAsync(zenreZa.getModuleNamesAndNameForLicenseRequest request) {
            return base.Channel.getModuleNamesAndNameForLicenseAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.getModulesIdAndNameForLicenseResponse zenreZa.ValidationServiceSoap.getModulesIdAndNameForLicense(zenreZa.getModulesIdAndNameForLicenseRequest request) {
            return base.Channel.getModulesIdAndNameForLicense(request);
        }
        
        public string getModulesIdAndNameForLicense(string strMdb, int iLicenseId, string strPassword, ref string strModulesName) {
            zenreZa.getModulesIdAndNameForLicenseRequest inValue = new zenreZa.getModulesIdAndNameForLicenseRequest();
            inValue.strMdb = strMdb;
            inValue.iLicenseId = iLicenseId;
            inValue.strPassword = strPassword;
            inValue.strModulesName = strModulesName;
            zenreZa.getModulesIdAndNameForLicenseResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).getModulesIdAndNameForLicense(inValue);
            strModulesName = retVal.strModulesName;
            return retVal.getModulesIdAndNameForLicenseResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.getModulesIdAndNameForLicenseResponse> getModulesIdAndNameForLicenseAsync(zenreZa.getModulesIdAndNameForLicenseRequest request) {
            return base.Channel.getModulesIdAndNameForLicenseAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.NewGetModulesIdAndNameForProductAndLicenseTempResponse zenreZa.ValidationServiceSoap.NewGetModulesIdAndNameForProductAndLicenseTemp(zenreZa.NewGetModulesIdAndNameForProductAndLicenseTempRequest request) {
            return base.Channel.NewGetModulesIdAndNameForProductAndLicenseTemp(request);
        }
        
        public string NewGetModulesIdAndNameForProductAndLicenseTemp(string strMdb, int iLicenseId, ref string strModulesName) {
            zenreZa.NewGetModulesIdAndNameForProductAndLicenseTempRequest inValue = new zenreZa.NewGetModulesIdAndNameForProductAndLicenseTempRequest();
            inValue.strMdb = strMdb;
            inValue.iLicenseId = iLicenseId;
            inValue.strModulesName = strModulesName;
            zenreZa.NewGetModulesIdAndNameForProductAndLicenseTempResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).NewGetModulesIdAndNameForProductAndLicenseTemp(inValue);
            strModulesName = retVal.strModulesName;
            return retVal.NewGetModulesIdAndNameForProductAndLicenseTempResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.NewGetModulesIdAndNameForProductAndLicenseTempResponse> NewGetModulesIdAndNameForProductAndLicenseTempAsync(zenreZa.NewGetModulesIdAndNameForProductAndLicenseTempRequest request) {
            return base.Channel.NewGetModulesIdAndNameForProductAndLicenseTempAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.NewGetModulesIdAndNameForProductAndLicenseResponse zenreZa.ValidationServiceSoap.NewGetModulesIdAndNameForProductAndLicense(zenreZa.NewGetModulesIdAndNameForProductAndLicenseRequest request) {
            return base.Channel.NewGetModulesIdAndNameForProductAndLicense(request);
        }
        
        public string NewGetModulesIdAndNameForProductAndLicense(string strMdb, int iProductId, int iLicenseId, string strPassword, ref string strModulesName) {
            zenreZa.NewGetModulesIdAndNameForProductAndLicenseRequest inValue = new zenreZa.NewGetModulesIdAndNameForProductAndLicenseRequest();
            inValue.strMdb = strMdb;
            inValue.iProductId = iProductId;
            inValue.iLicenseId = iLicenseId;
            inValue.strPassword = strPassword;
            inValue.strModulesName = strModulesName;
            zenreZa.NewGetModulesIdAndNameForProductAndLicenseResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).NewGetModulesIdAndNameForProductAndLicense(inValue);
            strModulesName = retVal.strModulesName;
            return retVal.NewGetModulesIdAndNameForProductAndLicenseResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.NewGetModulesIdAndNameForProductAndLicenseResponse> NewGetModulesIdAndNameForProductAndLicenseAsync(zenreZa.NewGetModulesIdAndNameForProductAndLicenseRequest request) {
            return base.Channel.NewGetModulesIdAndNameForProductAndLicenseAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.NewGetModulesIdAndNameForLicenseResponse zenreZa.ValidationServiceSoap.NewGetModulesIdAndNameForLicense(zenreZa.NewGetModulesIdAndNameForLicenseRequest request) {
            return base.Channel.NewGetModulesIdAndNameForLicense(request);
        }
        
        public string NewGetModulesIdAndNameForLicense(string strMdb, int iLicenseId, string strPassword, ref string strModulesName) {
            zenreZa.NewGetModulesIdAndNameForLicenseRequest inValue = new zenreZa.NewGetModulesIdAndNameForLicenseRequest();
            inValue.strMdb = strMdb;
            inValue.iLicenseId = iLicenseId;
            inValue.strPassword = strPassword;
            inValue.strModulesName = strModulesName;
            zenreZa.NewGetModulesIdAndNameForLicenseResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).NewGetModulesIdAndNameForLicense(inValue);
            strModulesName = retVal.strModulesName;
            return retVal.NewGetModulesIdAndNameForLicenseResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.NewGetModulesIdAndNameForLicenseResponse> NewGetModulesIdAndNameForLicenseAsync(zenreZa.NewGetModulesIdAndNameForLicenseRequest request) {
            return base.Channel.NewGetModulesIdAndNameForLicenseAsync(request);
        }
        
        public string getZipsForModule(string strMdb, int iModuleId, string strAcadVersions) {
            return base.Channel.getZipsForModule(strMdb, iModuleId, strAcadVersions);
        }
        
        public System.Threading.Tasks.Task<string> getZipsForModuleAsync(string strMdb, int iModuleId, string strAcadVersions) {
            return base.Channel.getZipsForModuleAsync(strMdb, iModuleId, strAcadVersions);
        }
        
        public string executeNonQuery(string strMdb, string password, string myExecuteQuery) {
            return base.Channel.executeNonQuery(strMdb, password, myExecuteQuery);
        }
        
        public System.Threading.Tasks.Task<string> executeNonQueryAsync(string strMdb, string password, string myExecuteQuery) {
            return base.Channel.executeNonQueryAsync(strMdb, password, myExecuteQuery);
        }
        
        public string executeQuery(string strMdb, string password, string myQuery) {
            return base.Channel.executeQuery(strMdb, password, myQuery);
        }
        
        public System.Threading.Tasks.Task<string> executeQueryAsync(string strMdb, string password, string myQuery) {
            return base.Channel.executeQueryAsync(strMdb, password, myQuery);
        }
        
        public string executeQueryXml(string strMdb, string password, string myQuery) {
            return base.Channel.executeQueryXml(strMdb, password, myQuery);
        }
        
        public System.Threading.Tasks.Task<string> executeQueryXmlAsync(string strMdb, string password, string myQuery) {
            return base.Channel.executeQueryXmlAsync(strMdb, password, myQuery);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.ExecuteQueryAndReturnAsDSResponse zenreZa.ValidationServiceSoap.ExecuteQueryAndReturnAsDS(zenreZa.ExecuteQueryAndReturnAsDSRequest request) {
            return base.Channel.ExecuteQueryAndReturnAsDS(request);
        }
        
        public System.Data.DataSet ExecuteQueryAndReturnAsDS(string strMdb, string password, string myQuery, ref string strReturnMsg) {
            zenreZa.ExecuteQueryAndReturnAsDSRequest inValue = new zenreZa.ExecuteQueryAndReturnAsDSRequest();
            inValue.strMdb = strMdb;
            inValue.password = password;
            inValue.myQuery = myQuery;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.ExecuteQueryAndReturnAsDSResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).ExecuteQueryAndReturnAsDS(inValue);
            strReturnMsg = retVal.strReturnMsg;
            return retVal.ExecuteQueryAndReturnAsDSResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.ExecuteQueryAndReturnAsDSResponse> ExecuteQueryAndReturnAsDSAsync(zenreZa.ExecuteQueryAndReturnAsDSRequest request) {
            return base.Channel.ExecuteQueryAndReturnAsDSAsync(request);
        }
        
        public System.Data.DataSet executeQueryDs(string strMdb, string password, string myQuery) {
            return base.Channel.executeQueryDs(strMdb, password, myQuery);
        }
        
        public System.Threading.Tasks.Task<System.Data.DataSet> executeQueryDsAsync(string strMdb, string password, string myQuery) {
            return base.Channel.executeQueryDsAsync(strMdb, password, myQuery);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.ExecuteQueryAndReturnAsDataTableResponse zenreZa.ValidationServiceSoap.ExecuteQueryAndReturnAsDataTable(zenreZa.ExecuteQueryAndReturnAsDataTableRequest request) {
            return base.Channel.ExecuteQueryAndReturnAsDataTable(request);
        }
        
        public zenreZa.ExecuteQueryAndReturnAsDataTableResponseExecuteQueryAndReturnAsDataTableResult ExecuteQueryAndReturnAsDataTable(string strMdb, string strPassword, string strSql, ref string strReturnMsg) {
            zenreZa.ExecuteQueryAndReturnAsDataTableRequest inValue = new zenreZa.ExecuteQueryAndReturnAsDataTableRequest();
            inValue.strMdb = strMdb;
            inValue.strPassword = strPassword;
            inValue.strSql = strSql;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.ExecuteQueryAndReturnAsDataTableResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).ExecuteQueryAndReturnAsDataTable(inValue);
            strReturnMsg = retVal.strReturnMsg;
            return retVal.ExecuteQueryAndReturnAsDataTableResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.ExecuteQueryAndReturnAsDataTableResponse> ExecuteQueryAndReturnAsDataTableAsync(zenreZa.ExecuteQueryAndReturnAsDataTableRequest request) {
            return base.Channel.ExecuteQueryAndReturnAsDataTableAsync(request);
        }
        
        public string ExecuteQueryWithUniqueResultAsString(string strMdb, string strPassword, string strSqlQueryWithUniqueResult) {
            return base.Channel.ExecuteQueryWithUniqueResultAsString(strMdb, strPassword, strSqlQueryWithUniqueResult);
        }
        
        public System.Threading.Tasks.Task<string> ExecuteQueryWithUniqueResultAsStringAsync(string strMdb, string strPassword, string strSqlQueryWithUniqueResult) {
            return base.Channel.ExecuteQueryWithUniqueResultAsStringAsync(strMdb, strPassword, strSqlQueryWithUniqueResult);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.ExecuteQueryDsResponse zenreZa.ValidationServiceSoap.ExecuteQueryDs(zenreZa.ExecuteQueryDsRequest request) {
            return base.Channel.ExecuteQueryDs(request);
        }
        
        public System.Data.DataSet ExecuteQueryDs(string strMdb, string strPassword, string strSql, ref int iResult, ref string strReturnMsg) {
            zenreZa.ExecuteQueryDsRequest inValue = new zenreZa.ExecuteQueryDsRequest();
            inValue.strMdb = strMdb;
            inValue.strPassword = strPassword;
            inValue.strSql = strSql;
            inValue.iResult = iResult;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.ExecuteQueryDsResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).ExecuteQueryDs(inValue);
            iResult = retVal.iResult;
            strReturnMsg = retVal.strReturnMsg;
            return retVal.ExecuteQueryDsResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.ExecuteQueryDsResponse> ExecuteQueryDsAsync(zenreZa.ExecuteQueryDsRequest request) {
            return base.Channel.ExecuteQueryDsAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.ExecuteQueryDsFromBase64SqlResponse zenreZa.ValidationServiceSoap.ExecuteQueryDsFromBase64Sql(zenreZa.ExecuteQueryDsFromBase64SqlRequest request) {
            return base.Channel.ExecuteQueryDsFromBase64Sql(request);
        }
        
        public System.Data.DataSet ExecuteQueryDsFromBase64Sql(string strMdb, string strPassword, string strBase64Sql, ref int iResult, ref string strReturnMsg) {
            zenreZa.ExecuteQueryDsFromBase64SqlRequest inValue = new zenreZa.ExecuteQueryDsFromBase64SqlRequest();
            inValue.strMdb = strMdb;
            inValue.strPassword = strPassword;
            inValue.strBase64Sql = strBase64Sql;
            inValue.iResult = iResult;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.ExecuteQueryDsFromBase64SqlResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).ExecuteQueryDsFromBase64Sql(inValue);
            iResult = retVal.iResult;
            strReturnMsg = retVal.strReturnMsg;
            return retVal.ExecuteQueryDsFromBase64SqlResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.ExecuteQueryDsFromBase64SqlResponse> ExecuteQueryDsFromBase64SqlAsync(zenreZa.ExecuteQueryDsFromBase64SqlRequest request) {
            return base.Channel.ExecuteQueryDsFromBase64SqlAsync(request);
        }
        
        public bool executeBatchCommand(string strMdb, string password, string[] myQuery) {
            return base.Channel.executeBatchCommand(strMdb, password, myQuery);
        }
        
        public System.Threading.Tasks.Task<bool> executeBatchCommandAsync(string strMdb, string password, string[] myQuery) {
            return base.Channel.executeBatchCommandAsync(strMdb, password, myQuery);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.ExecuteBatchCommand2Response zenreZa.ValidationServiceSoap.ExecuteBatchCommand2(zenreZa.ExecuteBatchCommand2Request request) {
            return base.Channel.ExecuteBatchCommand2(request);
        }
        
        public bool ExecuteBatchCommand2(string strMdb, string password, string[] myQuery, ref string strError) {
            zenreZa.ExecuteBatchCommand2Request inValue = new zenreZa.ExecuteBatchCommand2Request();
            inValue.strMdb = strMdb;
            inValue.password = password;
            inValue.myQuery = myQuery;
            inValue.strError = strError;
            zenreZa.ExecuteBatchCommand2Response retVal = ((zenreZa.ValidationServiceSoap)(this)).ExecuteBatchCommand2(inValue);
            strError = retVal.strError;
            return retVal.ExecuteBatchCommand2Result;
        }
        
        public System.Threading.Tasks.Task<zenreZa.ExecuteBatchCommand2Response> ExecuteBatchCommand2Async(zenreZa.ExecuteBatchCommand2Request request) {
            return base.Channel.ExecuteBatchCommand2Async(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.ExeNonQueriesInTransactionResponse zenreZa.ValidationServiceSoap.ExeNonQueriesInTransaction(zenreZa.ExeNonQueriesInTransactionRequest request) {
            return base.Channel.ExeNonQueriesInTransaction(request);
        }
        
        public bool ExeNonQueriesInTransaction(string strMdb, string[] arSqlSentences, ref string strMsg) {
            zenreZa.ExeNonQueriesInTransactionRequest inValue = new zenreZa.ExeNonQueriesInTransactionRequest();
            inValue.strMdb = strMdb;
            inValue.arSqlSentences = arSqlSentences;
            inValue.strMsg = strMsg;
            zenreZa.ExeNonQueriesInTransactionResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).ExeNonQueriesInTransaction(inValue);
            strMsg = retVal.strMsg;
            return retVal.ExeNonQueriesInTransactionResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.ExeNonQueriesInTransactionResponse> ExeNonQueriesInTransactionAsync(zenreZa.ExeNonQueriesInTransactionRequest request) {
            return base.Channel.ExeNonQueriesInTransactionAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.ExecuteSeveralDSQueriesResponse zenreZa.ValidationServiceSoap.ExecuteSeveralDSQueries(zenreZa.ExecuteSeveralDSQueriesRequest request) {
            return base.Channel.ExecuteSeveralDSQueries(request);
        }
        
        public System.Data.DataSet ExecuteSeveralDSQueries(string strMdb, string[] arSqlSentences, ref string strMsg) {
            zenreZa.ExecuteSeveralDSQueriesRequest inValue = new zenreZa.ExecuteSeveralDSQueriesRequest();
            inValue.strMdb = strMdb;
            inValue.arSqlSentences = arSqlSentences;
            inValue.strMsg = strMsg;
            zenreZa.ExecuteSeveralDSQueriesResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).ExecuteSeveralDSQueries(inValue);
            strMsg = retVal.strMsg;
            return retVal.ExecuteSeveralDSQueriesResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.ExecuteSeveralDSQueriesResponse> ExecuteSeveralDSQueriesAsync(zenreZa.ExecuteSeveralDSQueriesRequest request) {
            return base.Channel.ExecuteSeveralDSQueriesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.ExecuteQueryAndReturnAsDataSetResponse zenreZa.ValidationServiceSoap.ExecuteQueryAndReturnAsDataSet(zenreZa.ExecuteQueryAndReturnAsDataSetRequest request) {
            return base.Channel.ExecuteQueryAndReturnAsDataSet(request);
        }
        
        public System.Data.DataSet ExecuteQueryAndReturnAsDataSet(string strMdb, string password, string strSql, ref string strReturnMsg) {
            zenreZa.ExecuteQueryAndReturnAsDataSetRequest inValue = new zenreZa.ExecuteQueryAndReturnAsDataSetRequest();
            inValue.strMdb = strMdb;
            inValue.password = password;
            inValue.strSql = strSql;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.ExecuteQueryAndReturnAsDataSetResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).ExecuteQueryAndReturnAsDataSet(inValue);
            strReturnMsg = retVal.strReturnMsg;
            return retVal.ExecuteQueryAndReturnAsDataSetResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.ExecuteQueryAndReturnAsDataSetResponse> ExecuteQueryAndReturnAsDataSetAsync(zenreZa.ExecuteQueryAndReturnAsDataSetRequest request) {
            return base.Channel.ExecuteQueryAndReturnAsDataSetAsync(request);
        }
        
        public System.DateTime[] GetLastModifyDate(string strDirectory, string strZipFiles) {
            return base.Channel.GetLastModifyDate(strDirectory, strZipFiles);
        }
        
        public System.Threading.Tasks.Task<System.DateTime[]> GetLastModifyDateAsync(string strDirectory, string strZipFiles) {
            return base.Channel.GetLastModifyDateAsync(strDirectory, strZipFiles);
        }
        
        public System.DateTime[] GetLastModifyDate2(string strRootFolder, string strDirectory, string strFiles) {
            return base.Channel.GetLastModifyDate2(strRootFolder, strDirectory, strFiles);
        }
        
        public System.Threading.Tasks.Task<System.DateTime[]> GetLastModifyDate2Async(string strRootFolder, string strDirectory, string strFiles) {
            return base.Channel.GetLastModifyDate2Async(strRootFolder, strDirectory, strFiles);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetLastModifyDateAndCheksumResponse zenreZa.ValidationServiceSoap.GetLastModifyDateAndCheksum(zenreZa.GetLastModifyDateAndCheksumRequest request) {
            return base.Channel.GetLastModifyDateAndCheksum(request);
        }
        
        public bool GetLastModifyDateAndCheksum(string strDirectory, string strZipFiles, ref System.DateTime[] dtLastModifyDates, ref string[] strChekSums) {
            zenreZa.GetLastModifyDateAndCheksumRequest inValue = new zenreZa.GetLastModifyDateAndCheksumRequest();
            inValue.strDirectory = strDirectory;
            inValue.strZipFiles = strZipFiles;
            inValue.dtLastModifyDates = dtLastModifyDates;
            inValue.strChekSums = strChekSums;
            zenreZa.GetLastModifyDateAndCheksumResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetLastModifyDateAndCheksum(inValue);
            dtLastModifyDates = retVal.dtLastModifyDates;
            strChekSums = retVal.strChekSums;
            return retVal.GetLastModifyDateAndCheksumResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetLastModifyDateAndCheksumResponse> GetLastModifyDateAndCheksumAsync(zenreZa.GetLastModifyDateAndCheksumRequest request) {
            return base.Channel.GetLastModifyDateAndCheksumAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetLastModifyDateAndCheksumFromFilesResponse zenreZa.ValidationServiceSoap.GetLastModifyDateAndCheksumFromFiles(zenreZa.GetLastModifyDateAndCheksumFromFilesRequest request) {
            return base.Channel.GetLastModifyDateAndCheksumFromFiles(request);
        }
        
        public bool GetLastModifyDateAndCheksumFromFiles(string strDirectory, string strFileNames, ref System.Data.DataTable dtFilesInfo, ref string strReturnMsg) {
            zenreZa.GetLastModifyDateAndCheksumFromFilesRequest inValue = new zenreZa.GetLastModifyDateAndCheksumFromFilesRequest();
            inValue.strDirectory = strDirectory;
            inValue.strFileNames = strFileNames;
            inValue.dtFilesInfo = dtFilesInfo;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.GetLastModifyDateAndCheksumFromFilesResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetLastModifyDateAndCheksumFromFiles(inValue);
            dtFilesInfo = retVal.dtFilesInfo;
            strReturnMsg = retVal.strReturnMsg;
            return retVal.GetLastModifyDateAndCheksumFromFilesResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetLastModifyDateAndCheksumFromFilesResponse> GetLastModifyDateAndCheksumFromFilesAsync(zenreZa.GetLastModifyDateAndCheksumFromFilesRequest request) {
            return base.Channel.GetLastModifyDateAndCheksumFromFilesAsync(request);
        }
        
        public bool FolderExists(string strDirectory) {
            return base.Channel.FolderExists(strDirectory);
        }
        
        public System.Threading.Tasks.Task<bool> FolderExistsAsync(string strDirectory) {
            return base.Channel.FolderExistsAsync(strDirectory);
        }
        
        public bool IsFolderBeenUpdater(string strDirectory) {
            return base.Channel.IsFolderBeenUpdater(strDirectory);
        }
        
        public System.Threading.Tasks.Task<bool> IsFolderBeenUpdaterAsync(string strDirectory) {
            return base.Channel.IsFolderBeenUpdaterAsync(strDirectory);
        }
        
        public bool FileExists(string strRootFolder, string strDirectory, string strFileToReview) {
            return base.Channel.FileExists(strRootFolder, strDirectory, strFileToReview);
        }
        
        public System.Threading.Tasks.Task<bool> FileExistsAsync(string strRootFolder, string strDirectory, string strFileToReview) {
            return base.Channel.FileExistsAsync(strRootFolder, strDirectory, strFileToReview);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.DeleteFilesResponse zenreZa.ValidationServiceSoap.DeleteFiles(zenreZa.DeleteFilesRequest request) {
            return base.Channel.DeleteFiles(request);
        }
        
        public bool DeleteFiles(string strRootDirName, string[] lstFileInternalPathsBelowRootDir_ToDelete, ref string strReturnMsg) {
            zenreZa.DeleteFilesRequest inValue = new zenreZa.DeleteFilesRequest();
            inValue.strRootDirName = strRootDirName;
            inValue.lstFileInternalPathsBelowRootDir_ToDelete = lstFileInternalPathsBelowRootDir_ToDelete;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.DeleteFilesResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).DeleteFiles(inValue);
            strReturnMsg = retVal.strReturnMsg;
            return retVal.DeleteFilesResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.DeleteFilesResponse> DeleteFilesAsync(zenreZa.DeleteFilesRequest request) {
            return base.Channel.DeleteFilesAsync(request);
        }
        
        public string GetMapPath(string strRootFolder, string strDirectory, string strFileToReview) {
            return base.Channel.GetMapPath(strRootFolder, strDirectory, strFileToReview);
        }
        
        public System.Threading.Tasks.Task<string> GetMapPathAsync(string strRootFolder, string strDirectory, string strFileToReview) {
            return base.Channel.GetMapPathAsync(strRootFolder, strDirectory, strFileToReview);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.FileExists2Response zenreZa.ValidationServiceSoap.FileExists2(zenreZa.FileExists2Request request) {
            return base.Channel.FileExists2(request);
        }
        
        public bool FileExists2(string strInternalDirectoryPath, string strFileName, ref string strReturnMsg) {
            zenreZa.FileExists2Request inValue = new zenreZa.FileExists2Request();
            inValue.strInternalDirectoryPath = strInternalDirectoryPath;
            inValue.strFileName = strFileName;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.FileExists2Response retVal = ((zenreZa.ValidationServiceSoap)(this)).FileExists2(inValue);
            strReturnMsg = retVal.strReturnMsg;
            return retVal.FileExists2Result;
        }
        
        public System.Threading.Tasks.Task<zenreZa.FileExists2Response> FileExists2Async(zenreZa.FileExists2Request request) {
            return base.Channel.FileExists2Async(request);
        }
        
        public string GetProductVersionFromTextFile(string strRootFolder, string strDirectory, string strFileToReview) {
            return base.Channel.GetProductVersionFromTextFile(strRootFolder, strDirectory, strFileToReview);
        }
        
        public System.Threading.Tasks.Task<string> GetProductVersionFromTextFileAsync(string strRootFolder, string strDirectory, string strFileToReview) {
            return base.Channel.GetProductVersionFromTextFileAsync(strRootFolder, strDirectory, strFileToReview);
        }
        
        public System.Data.DataSet GetFilesInformationOfDirectory(string strRootFolder, string strDirectoryName) {
            return base.Channel.GetFilesInformationOfDirectory(strRootFolder, strDirectoryName);
        }
        
        public System.Threading.Tasks.Task<System.Data.DataSet> GetFilesInformationOfDirectoryAsync(string strRootFolder, string strDirectoryName) {
            return base.Channel.GetFilesInformationOfDirectoryAsync(strRootFolder, strDirectoryName);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetFilesOfDirectoryTreeXResponse zenreZa.ValidationServiceSoap.GetFilesOfDirectoryTreeX(zenreZa.GetFilesOfDirectoryTreeXRequest request) {
            return base.Channel.GetFilesOfDirectoryTreeX(request);
        }
        
        public System.Data.DataSet GetFilesOfDirectoryTreeX(string strRootFolder, string strInternalDirectoryPath, string strSearchPattern, bool bGetDateInUTC, ref string strMsg) {
            zenreZa.GetFilesOfDirectoryTreeXRequest inValue = new zenreZa.GetFilesOfDirectoryTreeXRequest();
            inValue.strRootFolder = strRootFolder;
            inValue.strInternalDirectoryPath = strInternalDirectoryPath;
            inValue.strSearchPattern = strSearchPattern;
            inValue.bGetDateInUTC = bGetDateInUTC;
            inValue.strMsg = strMsg;
            zenreZa.GetFilesOfDirectoryTreeXResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetFilesOfDirectoryTreeX(inValue);
            strMsg = retVal.strMsg;
            return retVal.GetFilesOfDirectoryTreeXResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetFilesOfDirectoryTreeXResponse> GetFilesOfDirectoryTreeXAsync(zenreZa.GetFilesOfDirectoryTreeXRequest request) {
            return base.Channel.GetFilesOfDirectoryTreeXAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetFilesOfDirectoryTreeResponse zenreZa.ValidationServiceSoap.GetFilesOfDirectoryTree(zenreZa.GetFilesOfDirectoryTreeRequest request) {
            return base.Channel.GetFilesOfDirectoryTree(request);
        }
        
        public System.Data.DataSet GetFilesOfDirectoryTree(string strRootFolder, string strInternalDirectoryPath, string strSearchPattern, ref string strMsg) {
            zenreZa.GetFilesOfDirectoryTreeRequest inValue = new zenreZa.GetFilesOfDirectoryTreeRequest();
            inValue.strRootFolder = strRootFolder;
            inValue.strInternalDirectoryPath = strInternalDirectoryPath;
            inValue.strSearchPattern = strSearchPattern;
            inValue.strMsg = strMsg;
            zenreZa.GetFilesOfDirectoryTreeResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetFilesOfDirectoryTree(inValue);
            strMsg = retVal.strMsg;
            return retVal.GetFilesOfDirectoryTreeResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetFilesOfDirectoryTreeResponse> GetFilesOfDirectoryTreeAsync(zenreZa.GetFilesOfDirectoryTreeRequest request) {
            return base.Channel.GetFilesOfDirectoryTreeAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetAllFilesOfDirectoryResponse zenreZa.ValidationServiceSoap.GetAllFilesOfDirectory(zenreZa.GetAllFilesOfDirectoryRequest request) {
            return base.Channel.GetAllFilesOfDirectory(request);
        }
        
        public bool GetAllFilesOfDirectory(string strRootFolder, string strDirectoryName, ref string strFiles) {
            zenreZa.GetAllFilesOfDirectoryRequest inValue = new zenreZa.GetAllFilesOfDirectoryRequest();
            inValue.strRootFolder = strRootFolder;
            inValue.strDirectoryName = strDirectoryName;
            inValue.strFiles = strFiles;
            zenreZa.GetAllFilesOfDirectoryResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetAllFilesOfDirectory(inValue);
            strFiles = retVal.strFiles;
            return retVal.GetAllFilesOfDirectoryResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetAllFilesOfDirectoryResponse> GetAllFilesOfDirectoryAsync(zenreZa.GetAllFilesOfDirectoryRequest request) {
            return base.Channel.GetAllFilesOfDirectoryAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetUserFileKeyResponse zenreZa.ValidationServiceSoap.GetUserFileKey(zenreZa.GetUserFileKeyRequest request) {
            return base.Channel.GetUserFileKey(request);
        }
        
        public bool GetUserFileKey(ref string strFileKey, string strLicenseId) {
            zenreZa.GetUserFileKeyRequest inValue = new zenreZa.GetUserFileKeyRequest();
            inValue.strFileKey = strFileKey;
            inValue.strLicenseId = strLicenseId;
            zenreZa.GetUserFileKeyResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetUserFileKey(inValue);
            strFileKey = retVal.strFileKey;
            return retVal.GetUserFileKeyResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetUserFileKeyResponse> GetUserFileKeyAsync(zenreZa.GetUserFileKeyRequest request) {
            return base.Channel.GetUserFileKeyAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetFoldersListResponse zenreZa.ValidationServiceSoap.GetFoldersList(zenreZa.GetFoldersListRequest request) {
            return base.Channel.GetFoldersList(request);
        }
        
        public bool GetFoldersList(string strRootFolder, string strDirectoryName, ref string strFolders) {
            zenreZa.GetFoldersListRequest inValue = new zenreZa.GetFoldersListRequest();
            inValue.strRootFolder = strRootFolder;
            inValue.strDirectoryName = strDirectoryName;
            inValue.strFolders = strFolders;
            zenreZa.GetFoldersListResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetFoldersList(inValue);
            strFolders = retVal.strFolders;
            return retVal.GetFoldersListResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetFoldersListResponse> GetFoldersListAsync(zenreZa.GetFoldersListRequest request) {
            return base.Channel.GetFoldersListAsync(request);
        }
        
        public string GetSetupFolderInternalPath(string strRootFolder, string strSetupProductInternalFolderPath, string strSetupDisplayNameWithoutExt) {
            return base.Channel.GetSetupFolderInternalPath(strRootFolder, strSetupProductInternalFolderPath, strSetupDisplayNameWithoutExt);
        }
        
        public System.Threading.Tasks.Task<string> GetSetupFolderInternalPathAsync(string strRootFolder, string strSetupProductInternalFolderPath, string strSetupDisplayNameWithoutExt) {
            return base.Channel.GetSetupFolderInternalPathAsync(strRootFolder, strSetupProductInternalFolderPath, strSetupDisplayNameWithoutExt);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetDaysToLicenseMaintenanceResponse zenreZa.ValidationServiceSoap.GetDaysToLicenseMaintenance(zenreZa.GetDaysToLicenseMaintenanceRequest request) {
            return base.Channel.GetDaysToLicenseMaintenance(request);
        }
        
        public int GetDaysToLicenseMaintenance(int iLicenseId, ref string strStatus) {
            zenreZa.GetDaysToLicenseMaintenanceRequest inValue = new zenreZa.GetDaysToLicenseMaintenanceRequest();
            inValue.iLicenseId = iLicenseId;
            inValue.strStatus = strStatus;
            zenreZa.GetDaysToLicenseMaintenanceResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetDaysToLicenseMaintenance(inValue);
            strStatus = retVal.strStatus;
            return retVal.GetDaysToLicenseMaintenanceResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetDaysToLicenseMaintenanceResponse> GetDaysToLicenseMaintenanceAsync(zenreZa.GetDaysToLicenseMaintenanceRequest request) {
            return base.Channel.GetDaysToLicenseMaintenanceAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetUpdatingDatesToModulesOfLicenseIdResponse zenreZa.ValidationServiceSoap.GetUpdatingDatesToModulesOfLicenseId(zenreZa.GetUpdatingDatesToModulesOfLicenseIdRequest request) {
            return base.Channel.GetUpdatingDatesToModulesOfLicenseId(request);
        }
        
        public System.DateTime[] GetUpdatingDatesToModulesOfLicenseId(int iLicensesId, string strAcadVersions, string strDirectory, ref string strModules) {
            zenreZa.GetUpdatingDatesToModulesOfLicenseIdRequest inValue = new zenreZa.GetUpdatingDatesToModulesOfLicenseIdRequest();
            inValue.iLicensesId = iLicensesId;
            inValue.strAcadVersions = strAcadVersions;
            inValue.strDirectory = strDirectory;
            inValue.strModules = strModules;
            zenreZa.GetUpdatingDatesToModulesOfLicenseIdResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetUpdatingDatesToModulesOfLicenseId(inValue);
            strModules = retVal.strModules;
            return retVal.GetUpdatingDatesToModulesOfLicenseIdResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetUpdatingDatesToModulesOfLicenseIdResponse> GetUpdatingDatesToModulesOfLicenseIdAsync(zenreZa.GetUpdatingDatesToModulesOfLicenseIdRequest request) {
            return base.Channel.GetUpdatingDatesToModulesOfLicenseIdAsync(request);
        }
        
        public string AddTextToTextFile(string strRootFolder, string strDirectory, string strFileName, string strText) {
            return base.Channel.AddTextToTextFile(strRootFolder, strDirectory, strFileName, strText);
        }
        
        public System.Threading.Tasks.Task<string> AddTextToTextFileAsync(string strRootFolder, string strDirectory, string strFileName, string strText) {
            return base.Channel.AddTextToTextFileAsync(strRootFolder, strDirectory, strFileName, strText);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetLastUpdatingDateToFolderResponse zenreZa.ValidationServiceSoap.GetLastUpdatingDateToFolder(zenreZa.GetLastUpdatingDateToFolderRequest request) {
            return base.Channel.GetLastUpdatingDateToFolder(request);
        }
        
        public System.DateTime GetLastUpdatingDateToFolder(string strRootFolder, string strDirectory, ref string strReturn) {
            zenreZa.GetLastUpdatingDateToFolderRequest inValue = new zenreZa.GetLastUpdatingDateToFolderRequest();
            inValue.strRootFolder = strRootFolder;
            inValue.strDirectory = strDirectory;
            inValue.strReturn = strReturn;
            zenreZa.GetLastUpdatingDateToFolderResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetLastUpdatingDateToFolder(inValue);
            strReturn = retVal.strReturn;
            return retVal.GetLastUpdatingDateToFolderResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetLastUpdatingDateToFolderResponse> GetLastUpdatingDateToFolderAsync(zenreZa.GetLastUpdatingDateToFolderRequest request) {
            return base.Channel.GetLastUpdatingDateToFolderAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.IsFileServerNewerResponse zenreZa.ValidationServiceSoap.IsFileServerNewer(zenreZa.IsFileServerNewerRequest request) {
            return base.Channel.IsFileServerNewer(request);
        }
        
        public bool IsFileServerNewer(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, ref string strReturn, ref System.DateTime dtUTCFile) {
            zenreZa.IsFileServerNewerRequest inValue = new zenreZa.IsFileServerNewerRequest();
            inValue.strRootFolder = strRootFolder;
            inValue.strDirectory = strDirectory;
            inValue.strServerFileName = strServerFileName;
            inValue.strUTCDateToCampare = strUTCDateToCampare;
            inValue.strReturn = strReturn;
            inValue.dtUTCFile = dtUTCFile;
            zenreZa.IsFileServerNewerResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).IsFileServerNewer(inValue);
            strReturn = retVal.strReturn;
            dtUTCFile = retVal.dtUTCFile;
            return retVal.IsFileServerNewerResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.IsFileServerNewerResponse> IsFileServerNewerAsync(zenreZa.IsFileServerNewerRequest request) {
            return base.Channel.IsFileServerNewerAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.IsFileServerNewer2Response zenreZa.ValidationServiceSoap.IsFileServerNewer2(zenreZa.IsFileServerNewer2Request request) {
            return base.Channel.IsFileServerNewer2(request);
        }
        
        public bool IsFileServerNewer2(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, ref string strUTCFile, ref string strReturn) {
            zenreZa.IsFileServerNewer2Request inValue = new zenreZa.IsFileServerNewer2Request();
            inValue.strRootFolder = strRootFolder;
            inValue.strDirectory = strDirectory;
            inValue.strServerFileName = strServerFileName;
            inValue.strUTCDateToCampare = strUTCDateToCampare;
            inValue.strUTCFile = strUTCFile;
            inValue.strReturn = strReturn;
            zenreZa.IsFileServerNewer2Response retVal = ((zenreZa.ValidationServiceSoap)(this)).IsFileServerNewer2(inValue);
            strUTCFile = retVal.strUTCFile;
            strReturn = retVal.strReturn;
            return retVal.IsFileServerNewer2Result;
        }
        
        public System.Threading.Tasks.Task<zenreZa.IsFileServerNewer2Response> IsFileServerNewer2Async(zenreZa.IsFileServerNewer2Request request) {
            return base.Channel.IsFileServerNewer2Async(request);
        }
        
        public string GetUploadedFileServerPath(string strRootFolder, string strDirectory, string strUploadedFileName) {
            return base.Channel.GetUploadedFileServerPath(strRootFolder, strDirectory, strUploadedFileName);
        }
        
        public System.Threading.Tasks.Task<string> GetUploadedFileServerPathAsync(string strRootFolder, string strDirectory, string strUploadedFileName) {
            return base.Channel.GetUploadedFileServerPathAsync(strRootFolder, strDirectory, strUploadedFileName);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.CopyUploadedFilesToSiteResponse zenreZa.ValidationServiceSoap.CopyUploadedFilesToSite(zenreZa.CopyUploadedFilesToSiteRequest request) {
            return base.Channel.CopyUploadedFilesToSite(request);
        }
        
        public bool CopyUploadedFilesToSite(string strRootFolder, string strSiteDir, string strFiles, ref string strCopiedFiles, ref string strReturn) {
            zenreZa.CopyUploadedFilesToSiteRequest inValue = new zenreZa.CopyUploadedFilesToSiteRequest();
            inValue.strRootFolder = strRootFolder;
            inValue.strSiteDir = strSiteDir;
            inValue.strFiles = strFiles;
            inValue.strCopiedFiles = strCopiedFiles;
            inValue.strReturn = strReturn;
            zenreZa.CopyUploadedFilesToSiteResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).CopyUploadedFilesToSite(inValue);
            strCopiedFiles = retVal.strCopiedFiles;
            strReturn = retVal.strReturn;
            return retVal.CopyUploadedFilesToSiteResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.CopyUploadedFilesToSiteResponse> CopyUploadedFilesToSiteAsync(zenreZa.CopyUploadedFilesToSiteRequest request) {
            return base.Channel.CopyUploadedFilesToSiteAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.TempCopyUploadedFilesToSiteResponse zenreZa.ValidationServiceSoap.TempCopyUploadedFilesToSite(zenreZa.TempCopyUploadedFilesToSiteRequest request) {
            return base.Channel.TempCopyUploadedFilesToSite(request);
        }
        
        public bool TempCopyUploadedFilesToSite(string strRootFolder, string strSiteDir, string strFiles, ref string strCopiedFiles, ref string strReturn) {
            zenreZa.TempCopyUploadedFilesToSiteRequest inValue = new zenreZa.TempCopyUploadedFilesToSiteRequest();
            inValue.strRootFolder = strRootFolder;
            inValue.strSiteDir = strSiteDir;
            inValue.strFiles = strFiles;
            inValue.strCopiedFiles = strCopiedFiles;
            inValue.strReturn = strReturn;
            zenreZa.TempCopyUploadedFilesToSiteResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).TempCopyUploadedFilesToSite(inValue);
            strCopiedFiles = retVal.strCopiedFiles;
            strReturn = retVal.strReturn;
            return retVal.TempCopyUploadedFilesToSiteResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.TempCopyUploadedFilesToSiteResponse> TempCopyUploadedFilesToSiteAsync(zenreZa.TempCopyUploadedFilesToSiteRequest request) {
            return base.Channel.TempCopyUploadedFilesToSiteAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.CopyUploadedFilesBetweenSitesResponse zenreZa.ValidationServiceSoap.CopyUploadedFilesBetweenSites(zenreZa.CopyUploadedFilesBetweenSitesRequest request) {
            return base.Channel.CopyUploadedFilesBetweenSites(request);
        }
        
        public bool CopyUploadedFilesBetweenSites(string strSourceRootFolder, string strDestRootFolder, string strDownloadLocationName, string strFiles, ref string strCopiedFiles, ref string strReturn) {
            zenreZa.CopyUploadedFilesBetweenSitesRequest inValue = new zenreZa.CopyUploadedFilesBetweenSitesRequest();
            inValue.strSourceRootFolder = strSourceRootFolder;
            inValue.strDestRootFolder = strDestRootFolder;
            inValue.strDownloadLocationName = strDownloadLocationName;
            inValue.strFiles = strFiles;
            inValue.strCopiedFiles = strCopiedFiles;
            inValue.strReturn = strReturn;
            zenreZa.CopyUploadedFilesBetweenSitesResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).CopyUploadedFilesBetweenSites(inValue);
            strCopiedFiles = retVal.strCopiedFiles;
            strReturn = retVal.strReturn;
            return retVal.CopyUploadedFilesBetweenSitesResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.CopyUploadedFilesBetweenSitesResponse> CopyUploadedFilesBetweenSitesAsync(zenreZa.CopyUploadedFilesBetweenSitesRequest request) {
            return base.Channel.CopyUploadedFilesBetweenSitesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetGeneralFilesInfoForCustomerResponse zenreZa.ValidationServiceSoap.GetGeneralFilesInfoForCustomer(zenreZa.GetGeneralFilesInfoForCustomerRequest request) {
            return base.Channel.GetGeneralFilesInfoForCustomer(request);
        }
        
        public System.Data.DataSet GetGeneralFilesInfoForCustomer(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strFileSearchPattern, ref string strMsg) {
            zenreZa.GetGeneralFilesInfoForCustomerRequest inValue = new zenreZa.GetGeneralFilesInfoForCustomerRequest();
            inValue.strRootFolder = strRootFolder;
            inValue.strInternalDirectoryPath = strInternalDirectoryPath;
            inValue.strCustomerFileKey = strCustomerFileKey;
            inValue.strFileSearchPattern = strFileSearchPattern;
            inValue.strMsg = strMsg;
            zenreZa.GetGeneralFilesInfoForCustomerResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetGeneralFilesInfoForCustomer(inValue);
            strMsg = retVal.strMsg;
            return retVal.GetGeneralFilesInfoForCustomerResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetGeneralFilesInfoForCustomerResponse> GetGeneralFilesInfoForCustomerAsync(zenreZa.GetGeneralFilesInfoForCustomerRequest request) {
            return base.Channel.GetGeneralFilesInfoForCustomerAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetGeneralFilesInfoForOfficeResponse zenreZa.ValidationServiceSoap.GetGeneralFilesInfoForOffice(zenreZa.GetGeneralFilesInfoForOfficeRequest request) {
            return base.Channel.GetGeneralFilesInfoForOffice(request);
        }
        
        public System.Data.DataSet GetGeneralFilesInfoForOffice(string strRootFolder, string strInternalDirectoryPath, string strOffice, string strFileSearchPattern, ref string strMsg) {
            zenreZa.GetGeneralFilesInfoForOfficeRequest inValue = new zenreZa.GetGeneralFilesInfoForOfficeRequest();
            inValue.strRootFolder = strRootFolder;
            inValue.strInternalDirectoryPath = strInternalDirectoryPath;
            inValue.strOffice = strOffice;
            inValue.strFileSearchPattern = strFileSearchPattern;
            inValue.strMsg = strMsg;
            zenreZa.GetGeneralFilesInfoForOfficeResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetGeneralFilesInfoForOffice(inValue);
            strMsg = retVal.strMsg;
            return retVal.GetGeneralFilesInfoForOfficeResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetGeneralFilesInfoForOfficeResponse> GetGeneralFilesInfoForOfficeAsync(zenreZa.GetGeneralFilesInfoForOfficeRequest request) {
            return base.Channel.GetGeneralFilesInfoForOfficeAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetPersonelFilesInfoForCustomerResponse zenreZa.ValidationServiceSoap.GetPersonelFilesInfoForCustomer(zenreZa.GetPersonelFilesInfoForCustomerRequest request) {
            return base.Channel.GetPersonelFilesInfoForCustomer(request);
        }
        
        public System.Data.DataSet GetPersonelFilesInfoForCustomer(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strSearchPattern, ref string strMsg) {
            zenreZa.GetPersonelFilesInfoForCustomerRequest inValue = new zenreZa.GetPersonelFilesInfoForCustomerRequest();
            inValue.strRootFolder = strRootFolder;
            inValue.strInternalDirectoryPath = strInternalDirectoryPath;
            inValue.strCustomerFileKey = strCustomerFileKey;
            inValue.strSearchPattern = strSearchPattern;
            inValue.strMsg = strMsg;
            zenreZa.GetPersonelFilesInfoForCustomerResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetPersonelFilesInfoForCustomer(inValue);
            strMsg = retVal.strMsg;
            return retVal.GetPersonelFilesInfoForCustomerResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetPersonelFilesInfoForCustomerResponse> GetPersonelFilesInfoForCustomerAsync(zenreZa.GetPersonelFilesInfoForCustomerRequest request) {
            return base.Channel.GetPersonelFilesInfoForCustomerAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetOfficeFilesInfoForCustomerResponse zenreZa.ValidationServiceSoap.GetOfficeFilesInfoForCustomer(zenreZa.GetOfficeFilesInfoForCustomerRequest request) {
            return base.Channel.GetOfficeFilesInfoForCustomer(request);
        }
        
        public System.Data.DataSet GetOfficeFilesInfoForCustomer(string strRootFolder, string strInternalDirectoryPath, string strOffice, string strSearchPattern, ref string strMsg) {
            zenreZa.GetOfficeFilesInfoForCustomerRequest inValue = new zenreZa.GetOfficeFilesInfoForCustomerRequest();
            inValue.strRootFolder = strRootFolder;
            inValue.strInternalDirectoryPath = strInternalDirectoryPath;
            inValue.strOffice = strOffice;
            inValue.strSearchPattern = strSearchPattern;
            inValue.strMsg = strMsg;
            zenreZa.GetOfficeFilesInfoForCustomerResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetOfficeFilesInfoForCustomer(inValue);
            strMsg = retVal.strMsg;
            return retVal.GetOfficeFilesInfoForCustomerResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetOfficeFilesInfoForCustomerResponse> GetOfficeFilesInfoForCustomerAsync(zenreZa.GetOfficeFilesInfoForCustomerRequest request) {
            return base.Channel.GetOfficeFilesInfoForCustomerAsync(request);
        }
        
        public System.Data.DataSet GetGalvatecCustomerFilesInfoToDownload(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strCustomerOffice, string strSearchPattern) {
            return base.Channel.GetGalvatecCustomerFilesInfoToDownload(strRootFolder, strInternalDirectoryPath, strCustomerFileKey, strCustomerOffice, strSearchPattern);
        }
        
        public System.Threading.Tasks.Task<System.Data.DataSet> GetGalvatecCustomerFilesInfoToDownloadAsync(string strRootFolder, string strInternalDirectoryPath, string strCustomerFileKey, string strCustomerOffice, string strSearchPattern) {
            return base.Channel.GetGalvatecCustomerFilesInfoToDownloadAsync(strRootFolder, strInternalDirectoryPath, strCustomerFileKey, strCustomerOffice, strSearchPattern);
        }
        
        public string GetCustomerOfficeByLicenseId(int iLicenseId) {
            return base.Channel.GetCustomerOfficeByLicenseId(iLicenseId);
        }
        
        public System.Threading.Tasks.Task<string> GetCustomerOfficeByLicenseIdAsync(int iLicenseId) {
            return base.Channel.GetCustomerOfficeByLicenseIdAsync(iLicenseId);
        }
        
        public string GetCustomerSharedFilesList(string strRootFolder, string strDirectory, string strCustomerFileKey) {
            return base.Channel.GetCustomerSharedFilesList(strRootFolder, strDirectory, strCustomerFileKey);
        }
        
        public System.Threading.Tasks.Task<string> GetCustomerSharedFilesListAsync(string strRootFolder, string strDirectory, string strCustomerFileKey) {
            return base.Channel.GetCustomerSharedFilesListAsync(strRootFolder, strDirectory, strCustomerFileKey);
        }
        
        public double[] GetFilesSize(string strRootFolder, string strDirectory, string strFilesList) {
            return base.Channel.GetFilesSize(strRootFolder, strDirectory, strFilesList);
        }
        
        public System.Threading.Tasks.Task<double[]> GetFilesSizeAsync(string strRootFolder, string strDirectory, string strFilesList) {
            return base.Channel.GetFilesSizeAsync(strRootFolder, strDirectory, strFilesList);
        }
        
        public long[] GetFilesSizeInBytes(string strRootFolder, string strDirectory, string strFilesList) {
            return base.Channel.GetFilesSizeInBytes(strRootFolder, strDirectory, strFilesList);
        }
        
        public System.Threading.Tasks.Task<long[]> GetFilesSizeInBytesAsync(string strRootFolder, string strDirectory, string strFilesList) {
            return base.Channel.GetFilesSizeInBytesAsync(strRootFolder, strDirectory, strFilesList);
        }
        
        public string[] GetFTPSubFolders(string strRootFolder, string strDirectory) {
            return base.Channel.GetFTPSubFolders(strRootFolder, strDirectory);
        }
        
        public System.Threading.Tasks.Task<string[]> GetFTPSubFoldersAsync(string strRootFolder, string strDirectory) {
            return base.Channel.GetFTPSubFoldersAsync(strRootFolder, strDirectory);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.SetLastModificationDatesToZipFilesResponse zenreZa.ValidationServiceSoap.SetLastModificationDatesToZipFiles(zenreZa.SetLastModificationDatesToZipFilesRequest request) {
            return base.Channel.SetLastModificationDatesToZipFiles(request);
        }
        
        public bool SetLastModificationDatesToZipFiles(string strRootDirName, string strInternalDirectoryPath, string strZipFilesModDatesLstInJSONFormat, ref string strReturnMsg) {
            zenreZa.SetLastModificationDatesToZipFilesRequest inValue = new zenreZa.SetLastModificationDatesToZipFilesRequest();
            inValue.strRootDirName = strRootDirName;
            inValue.strInternalDirectoryPath = strInternalDirectoryPath;
            inValue.strZipFilesModDatesLstInJSONFormat = strZipFilesModDatesLstInJSONFormat;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.SetLastModificationDatesToZipFilesResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).SetLastModificationDatesToZipFiles(inValue);
            strReturnMsg = retVal.strReturnMsg;
            return retVal.SetLastModificationDatesToZipFilesResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.SetLastModificationDatesToZipFilesResponse> SetLastModificationDatesToZipFilesAsync(zenreZa.SetLastModificationDatesToZipFilesRequest request) {
            return base.Channel.SetLastModificationDatesToZipFilesAsync(request);
        }
        
        public string GetXmlPathOfLicenseInfoAndStatusByFPQuery(string strLicensesSql) {
            return base.Channel.GetXmlPathOfLicenseInfoAndStatusByFPQuery(strLicensesSql);
        }
        
        public System.Threading.Tasks.Task<string> GetXmlPathOfLicenseInfoAndStatusByFPQueryAsync(string strLicensesSql) {
            return base.Channel.GetXmlPathOfLicenseInfoAndStatusByFPQueryAsync(strLicensesSql);
        }
        
        public string GetXmlHttpPathOfFPsByLicenseIdsQuery(int[] lstLicenseIds) {
            return base.Channel.GetXmlHttpPathOfFPsByLicenseIdsQuery(lstLicenseIds);
        }
        
        public System.Threading.Tasks.Task<string> GetXmlHttpPathOfFPsByLicenseIdsQueryAsync(int[] lstLicenseIds) {
            return base.Channel.GetXmlHttpPathOfFPsByLicenseIdsQueryAsync(lstLicenseIds);
        }
        
        public System.Data.DataSet GetLicensesInfoAndStatusByFP(string strLicensesSql) {
            return base.Channel.GetLicensesInfoAndStatusByFP(strLicensesSql);
        }
        
        public System.Threading.Tasks.Task<System.Data.DataSet> GetLicensesInfoAndStatusByFPAsync(string strLicensesSql) {
            return base.Channel.GetLicensesInfoAndStatusByFPAsync(strLicensesSql);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetProductStructureByProductsAndLicensesResponse zenreZa.ValidationServiceSoap.GetProductStructureByProductsAndLicenses(zenreZa.GetProductStructureByProductsAndLicensesRequest request) {
            return base.Channel.GetProductStructureByProductsAndLicenses(request);
        }
        
        public System.Data.DataSet GetProductStructureByProductsAndLicenses(System.Data.DataSet dsProductLicenseReferencesList, ref string strReturnMsg) {
            zenreZa.GetProductStructureByProductsAndLicensesRequest inValue = new zenreZa.GetProductStructureByProductsAndLicensesRequest();
            inValue.dsProductLicenseReferencesList = dsProductLicenseReferencesList;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.GetProductStructureByProductsAndLicensesResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetProductStructureByProductsAndLicenses(inValue);
            strReturnMsg = retVal.strReturnMsg;
            return retVal.GetProductStructureByProductsAndLicensesResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetProductStructureByProductsAndLicensesResponse> GetProductStructureByProductsAndLicensesAsync(zenreZa.GetProductStructureByProductsAndLicensesRequest request) {
            return base.Channel.GetProductStructureByProductsAndLicensesAsync(request);
        }
        
        public System.Data.DataSet GetProductStructureByLicense(int iLicenseId) {
            return base.Channel.GetProductStructureByLicense(iLicenseId);
        }
        
        public System.Threading.Tasks.Task<System.Data.DataSet> GetProductStructureByLicenseAsync(int iLicenseId) {
            return base.Channel.GetProductStructureByLicenseAsync(iLicenseId);
        }
        
        public System.Data.DataSet GetCommonProductsByCustomerIdsList(int[] lstCustomerIds) {
            return base.Channel.GetCommonProductsByCustomerIdsList(lstCustomerIds);
        }
        
        public System.Threading.Tasks.Task<System.Data.DataSet> GetCommonProductsByCustomerIdsListAsync(int[] lstCustomerIds) {
            return base.Channel.GetCommonProductsByCustomerIdsListAsync(lstCustomerIds);
        }
        
        public System.Data.DataSet GetProductStructureByCustomer(string strCustomer) {
            return base.Channel.GetProductStructureByCustomer(strCustomer);
        }
        
        public System.Threading.Tasks.Task<System.Data.DataSet> GetProductStructureByCustomerAsync(string strCustomer) {
            return base.Channel.GetProductStructureByCustomerAsync(strCustomer);
        }
        
        public System.Data.DataSet GetAllProductStructure() {
            return base.Channel.GetAllProductStructure();
        }
        
        public System.Threading.Tasks.Task<System.Data.DataSet> GetAllProductStructureAsync() {
            return base.Channel.GetAllProductStructureAsync();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetAllPackageModuleAndOfficeStructureResponse zenreZa.ValidationServiceSoap.GetAllPackageModuleAndOfficeStructure(zenreZa.GetAllPackageModuleAndOfficeStructureRequest request) {
            return base.Channel.GetAllPackageModuleAndOfficeStructure(request);
        }
        
        public System.Data.DataSet GetAllPackageModuleAndOfficeStructure(ref string strMsg) {
            zenreZa.GetAllPackageModuleAndOfficeStructureRequest inValue = new zenreZa.GetAllPackageModuleAndOfficeStructureRequest();
            inValue.strMsg = strMsg;
            zenreZa.GetAllPackageModuleAndOfficeStructureResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetAllPackageModuleAndOfficeStructure(inValue);
            strMsg = retVal.strMsg;
            return retVal.GetAllPackageModuleAndOfficeStructureResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetAllPackageModuleAndOfficeStructureResponse> GetAllPackageModuleAndOfficeStructureAsync(zenreZa.GetAllPackageModuleAndOfficeStructureRequest request) {
            return base.Channel.GetAllPackageModuleAndOfficeStructureAsync(request);
        }
        
        public System.Data.DataSet GetLicensesAndPackagesDataByCustomer(string strCustomerName) {
            return base.Channel.GetLicensesAndPackagesDataByCustomer(strCustomerName);
        }
        
        public System.Threading.Tasks.Task<System.Data.DataSet> GetLicensesAndPackagesDataByCustomerAsync(string strCustomerName) {
            return base.Channel.GetLicensesAndPackagesDataByCustomerAsync(strCustomerName);
        }
        
        public string GetCustomerDataByLicenseIdInJSONFormat(string strLicId) {
            return base.Channel.GetCustomerDataByLicenseIdInJSONFormat(strLicId);
        }
        
        public System.Threading.Tasks.Task<string> GetCustomerDataByLicenseIdInJSONFormatAsync(string strLicId) {
            return base.Channel.GetCustomerDataByLicenseIdInJSONFormatAsync(strLicId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        zenreZa.GetNewestGalvatecOnRevitWebSetupHttpPathResponse zenreZa.ValidationServiceSoap.GetNewestGalvatecOnRevitWebSetupHttpPath(zenreZa.GetNewestGalvatecOnRevitWebSetupHttpPathRequest request) {
            return base.Channel.GetNewestGalvatecOnRevitWebSetupHttpPath(request);
        }
        
        public string GetNewestGalvatecOnRevitWebSetupHttpPath(string strGalvatecOnRevitProductName, ref string strAdditionalSetupInfo, ref string strReturnMsg) {
            zenreZa.GetNewestGalvatecOnRevitWebSetupHttpPathRequest inValue = new zenreZa.GetNewestGalvatecOnRevitWebSetupHttpPathRequest();
            inValue.strGalvatecOnRevitProductName = strGalvatecOnRevitProductName;
            inValue.strAdditionalSetupInfo = strAdditionalSetupInfo;
            inValue.strReturnMsg = strReturnMsg;
            zenreZa.GetNewestGalvatecOnRevitWebSetupHttpPathResponse retVal = ((zenreZa.ValidationServiceSoap)(this)).GetNewestGalvatecOnRevitWebSetupHttpPath(inValue);
            strAdditionalSetupInfo = retVal.strAdditionalSetupInfo;
            strReturnMsg = retVal.strReturnMsg;
            return retVal.GetNewestGalvatecOnRevitWebSetupHttpPathResult;
        }
        
        public System.Threading.Tasks.Task<zenreZa.GetNewestGalvatecOnRevitWebSetupHttpPathResponse> GetNewestGalvatecOnRevitWebSetupHttpPathAsync(zenreZa.GetNewestGalvatecOnRevitWebSetupHttpPathRequest request) {
            return base.Channel.GetNewestGalvatecOnRevitWebSetupHttpPathAsync(request);
        }
        
        public string GetWebSetupsListInJSONFormat(string strUser, string strPassword) {
            return base.Channel.GetWebSetupsListInJSONFormat(strUser, strPassword);
        }
        
        public System.Threading.Tasks.Task<string> GetWebSetupsListInJSONFormatAsync(string strUser, string strPassword) {
            return base.Channel.GetWebSetupsListInJSONFormatAsync(strUser, strPassword);
        }
        
        public virtual System.Threading.Tasks.Task OpenAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.ValidationServiceSoap)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                result.MaxReceivedMessageSize = 2147483647;
                result.AllowCookies = true;
                result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;
                result.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.Basic;
                return result;
            }
            if ((endpointConfiguration == EndpointConfiguration.ValidationServiceSoap12)) {
                System.ServiceModel.Channels.CustomBinding result = new System.ServiceModel.Channels.CustomBinding();
                System.ServiceModel.Channels.TextMessageEncodingBindingElement textBindingElement = new System.ServiceModel.Channels.TextMessageEncodingBindingElement();
                textBindingElement.MessageVersion = System.ServiceModel.Channels.MessageVersion.CreateVersion(System.ServiceModel.EnvelopeVersion.Soap12, System.ServiceModel.Channels.AddressingVersion.None);
                result.Elements.Add(textBindingElement);
                System.ServiceModel.Channels.HttpsTransportBindingElement httpsBindingElement = new System.ServiceModel.Channels.HttpsTransportBindingElement();
                httpsBindingElement.AllowCookies = true;
                httpsBindingElement.MaxBufferSize = int.MaxValue;
                httpsBindingElement.MaxReceivedMessageSize = 2147483647;
                result.Elements.Add(httpsBindingElement);
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.ValidationServiceSoap)) {
                return new System.ServiceModel.EndpointAddress("https://www.validation.example/ValidationService/Service1.asmx");
            }
            if ((endpointConfiguration == EndpointConfiguration.ValidationServiceSoap12)) {
                return new System.ServiceModel.EndpointAddress("https://www.validation.example/ValidationService/Service1.asmx");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
    }
}
