namespace eldaLix {
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlSchemaProviderAttribute(null, IsAny=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil-lib", "2.2.0.0")]
    public partial class ArrayOfXElement : object, System.Xml.Serialization.IXmlSerializable {
        private System.Collections.Generic.List<System.Xml.Linq.XElement> nodesField;
        
        public ArrayOfXElement() {
            nodesField = new System.Collections.Generic.List<System.Xml.Linq.XElement>();
        }
        
        public virtual System.Collections.Generic.List<System.Xml.Linq.XElement> Nodes {
            get {
                return this.nodesField;
            }
        }
        
        public virtual System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }
        
        public virtual void ReadXml(System.Xml.XmlReader reader) {
            while ((reader.NodeType != System.Xml.XmlNodeType.EndElement)) {
                if ((reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    System.Xml.Linq.XElement n = new System.Xml.Linq.XElement(((System.Xml.Linq.XName)("default")));
                    ((System.Xml.Serialization.IXmlSerializable)(n)).ReadXml(reader);
                    this.Nodes.Add(n);
                } else {
                    reader.Skip();
                }
            }
        }
        
        public virtual void WriteXml(System.Xml.XmlWriter writer) {
            System.Collections.Generic.IEnumerator<System.Xml.Linq.XElement> enumerator = this.Nodes.GetEnumerator();
            try {
                while (enumerator.MoveNext()) {
                    ((System.Xml.Serialization.IXmlSerializable)(enumerator.Current)).WriteXml(writer);
                }
            }
            finally {
                if ((enumerator != null)) {
                    ((System.IDisposable)(enumerator)).Dispose();
                }
            }
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
    public partial class belviTorShareSoapClient : System.ServiceModel.ClientBase<eldaLix.belviTorShareSoap>, eldaLix.belviTorShareSoap {
        
        /// <summary>
        /// Implement this partial method to configure the service endpoint.
        /// </summary>
        /// <param name="serviceEndpoint">The endpoint to configure</param>
        /// <param name="clientCredentials">The client credentials</param>
        static partial void ConfigureEndpoint(System.ServiceModel.Description.ServiceEndpoint serviceEndpoint, System.ServiceModel.Description.ClientCredentials clientCredentials);
        
        public belviTorShareSoapClient(EndpointConfiguration endpointConfiguration) : 
                base(belviTorShareSoapClient.GetBindingForEndpoint(endpointConfiguration), belviTorShareSoapClient.GetEndpointAddress(endpointConfiguration)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
            ConfigureEndpoint(this.Endpoint, this.ClientCredentials);
        }
        
        public belviTorShareSoapClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(belviTorShareSoapClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
            ConfigureEndpoint(this.Endpoint, this.ClientCredentials);
        }
        
        public belviTorShareSoapClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(belviTorShareSoapClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
            this.Endpoint.Name = endpointConfiguration.ToString();
            ConfigureEndpoint(this.Endpoint, this.ClientCredentials);
        }
        
        public belviTorShareSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eldaLix.uploadFileResponse eldaLix.belviTorShareSoap.uploadFile(eldaLix.uploadFileRequest request) {
            return base.Channel.uploadFile(request);
        }
        
        public bool uploadFile(string strFileName, byte[] objFile, ref string strReturn, string strInternalFolder, ref string strServerFilePath) {
            eldaLix.uploadFileRequest inValue = new eldaLix.uploadFileRequest();
            inValue.strFileName = strFileName;
            inValue.objFile = objFile;
            inValue.strReturn = strReturn;
            inValue.strInternalFolder = strInternalFolder;
            inValue.strServerFilePath = strServerFilePath;
            eldaLix.uploadFileResponse retVal = ((eldaLix.belviTorShareSoap)(this)).uploadFile(inValue);
            strReturn = retVal.strReturn;
            strServerFilePath = retVal.strServerFilePath;
            return retVal.uploadFileResult;
        }
        
        public System.Threading.Tasks.Task<eldaLix.uploadFileResponse> uploadFileAsync(eldaLix.uploadFileRequest request) {
            return base.Channel.uploadFileAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eldaLix.readTslFileResponse eldaLix.belviTorShareSoap.readTslFile(eldaLix.readTslFileRequest request) {
            return base.Channel.readTslFile(request);
        }
        
        public bool readTslFile(string strPath, ref string strContents, ref string strStatus) {
            eldaLix.readTslFileRequest inValue = new eldaLix.readTslFileRequest();
            inValue.strPath = strPath;
            inValue.strContents = strContents;
            inValue.strStatus = strStatus;
            eldaLix.readTslFileResponse retVal = ((eldaLix.belviTorShareSoap)(this)).readTslFile(inValue);
            strContents = retVal.strContents;
            strStatus = retVal.strStatus;
            return retVal.readTslFileResult;
        }
        
        public System.Threading.Tasks.Task<eldaLix.readTslFileResponse> readTslFileAsync(eldaLix.readTslFileRequest request) {
            return base.Channel.readTslFileAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eldaLix.deleteBadFilesResponse eldaLix.belviTorShareSoap.deleteBadFiles(eldaLix.deleteBadFilesRequest request) {
            return base.Channel.deleteBadFiles(request);
        }
        
        public bool deleteBadFiles(string strInitialFolder, ref string strReturn, string strMdb, string password, string strSql) {
            eldaLix.deleteBadFilesRequest inValue = new eldaLix.deleteBadFilesRequest();
            inValue.strInitialFolder = strInitialFolder;
            inValue.strReturn = strReturn;
            inValue.strMdb = strMdb;
            inValue.password = password;
            inValue.strSql = strSql;
            eldaLix.deleteBadFilesResponse retVal = ((eldaLix.belviTorShareSoap)(this)).deleteBadFiles(inValue);
            strReturn = retVal.strReturn;
            return retVal.deleteBadFilesResult;
        }
        
        public System.Threading.Tasks.Task<eldaLix.deleteBadFilesResponse> deleteBadFilesAsync(eldaLix.deleteBadFilesRequest request) {
            return base.Channel.deleteBadFilesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eldaLix.deleteTSLFileResponse eldaLix.belviTorShareSoap.deleteTSLFile(eldaLix.deleteTSLFileRequest request) {
            return base.Channel.deleteTSLFile(request);
        }
        
        public bool deleteTSLFile(string strTslFile, string strDwgZipFile, string strMdb, string strPassword, ref string strReturn) {
            eldaLix.deleteTSLFileRequest inValue = new eldaLix.deleteTSLFileRequest();
            inValue.strTslFile = strTslFile;
            inValue.strDwgZipFile = strDwgZipFile;
            inValue.strMdb = strMdb;
            inValue.strPassword = strPassword;
            inValue.strReturn = strReturn;
            eldaLix.deleteTSLFileResponse retVal = ((eldaLix.belviTorShareSoap)(this)).deleteTSLFile(inValue);
            strReturn = retVal.strReturn;
            return retVal.deleteTSLFileResult;
        }
        
        public System.Threading.Tasks.Task<eldaLix.deleteTSLFileResponse> deleteTSLFileAsync(eldaLix.deleteTSLFileRequest request) {
            return base.Channel.deleteTSLFileAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eldaLix.getNumFilesResponse eldaLix.belviTorShareSoap.getNumFiles(eldaLix.getNumFilesRequest request) {
            return base.Channel.getNumFiles(request);
        }
        
        public bool getNumFiles(string strInitialFolder, ref int intNumFiles) {
            eldaLix.getNumFilesRequest inValue = new eldaLix.getNumFilesRequest();
            inValue.strInitialFolder = strInitialFolder;
            inValue.intNumFiles = intNumFiles;
            eldaLix.getNumFilesResponse retVal = ((eldaLix.belviTorShareSoap)(this)).getNumFiles(inValue);
            intNumFiles = retVal.intNumFiles;
            return retVal.getNumFilesResult;
        }
        
        public System.Threading.Tasks.Task<eldaLix.getNumFilesResponse> getNumFilesAsync(eldaLix.getNumFilesRequest request) {
            return base.Channel.getNumFilesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eldaLix.downloadFileResponse eldaLix.belviTorShareSoap.downloadFile(eldaLix.downloadFileRequest request) {
            return base.Channel.downloadFile(request);
        }
        
        public byte[] downloadFile(string strFileName, ref string strReturn, string strInternalFolder) {
            eldaLix.downloadFileRequest inValue = new eldaLix.downloadFileRequest();
            inValue.strFileName = strFileName;
            inValue.strReturn = strReturn;
            inValue.strInternalFolder = strInternalFolder;
            eldaLix.downloadFileResponse retVal = ((eldaLix.belviTorShareSoap)(this)).downloadFile(inValue);
            strReturn = retVal.strReturn;
            return retVal.downloadFileResult;
        }
        
        public System.Threading.Tasks.Task<eldaLix.downloadFileResponse> downloadFileAsync(eldaLix.downloadFileRequest request) {
            return base.Channel.downloadFileAsync(request);
        }
        
        public eldaLix.ArrayOfXElement executeQueryDs(string strMdb, string password, string myQuery) {
            return base.Channel.executeQueryDs(strMdb, password, myQuery);
        }
        
        public System.Threading.Tasks.Task<eldaLix.ArrayOfXElement> executeQueryDsAsync(string strMdb, string password, string myQuery) {
            return base.Channel.executeQueryDsAsync(strMdb, password, myQuery);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eldaLix.executeQueryResponse eldaLix.belviTorShareSoap.executeQuery(eldaLix.executeQueryRequest request) {
            return base.Channel.executeQuery(request);
        }
        
        public string executeQuery(string strMdb, string password, string myQuery, ref string strReturn) {
            eldaLix.executeQueryRequest inValue = new eldaLix.executeQueryRequest();
            inValue.strMdb = strMdb;
            inValue.password = password;
            inValue.myQuery = myQuery;
            inValue.strReturn = strReturn;
            eldaLix.executeQueryResponse retVal = ((eldaLix.belviTorShareSoap)(this)).executeQuery(inValue);
            strReturn = retVal.strReturn;
            return retVal.executeQueryResult;
        }
        
        public System.Threading.Tasks.Task<eldaLix.executeQueryResponse> executeQueryAsync(eldaLix.executeQueryRequest request) {
            return base.Channel.executeQueryAsync(request);
        }
        
        public string sendMailTemp(string strFrom, string strTo, string strCc, string strBcc, string strSubject, string strBody, string strInternalFolder, string strAttachFile) {
            return base.Channel.sendMailTemp(strFrom, strTo, strCc, strBcc, strSubject, strBody, strInternalFolder, strAttachFile);
        }
        
        public System.Threading.Tasks.Task<string> sendMailTempAsync(string strFrom, string strTo, string strCc, string strBcc, string strSubject, string strBody, string strInternalFolder, string strAttachFile) {
            return base.Channel.sendMailTempAsync(strFrom, strTo, strCc, strBcc, strSubject, strBody, strInternalFolder, strAttachFile);
        }
        
        public string sendMail(string strFrom, string strTo, string strCc, string strSubject, string strBody, string strInternalFolder, string strAttachFile) {
            return base.Channel.sendMail(strFrom, strTo, strCc, strSubject, strBody, strInternalFolder, strAttachFile);
        }
        
        public System.Threading.Tasks.Task<string> sendMailAsync(string strFrom, string strTo, string strCc, string strSubject, string strBody, string strInternalFolder, string strAttachFile) {
            return base.Channel.sendMailAsync(strFrom, strTo, strCc, strSubject, strBody, strInternalFolder, strAttachFile);
        }
        
        public string sendMail2(string strFrom, string strTo, string strCc, string strBcc, string strSubject, string strBody, string strInternalFolder, string strAttachFiles) {
            return base.Channel.sendMail2(strFrom, strTo, strCc, strBcc, strSubject, strBody, strInternalFolder, strAttachFiles);
        }
        
        public System.Threading.Tasks.Task<string> sendMail2Async(string strFrom, string strTo, string strCc, string strBcc, string strSubject, string strBody, string strInternalFolder, string strAttachFiles) {
            return base.Channel.sendMail2Async(strFrom, strTo, strCc, strBcc, strSubject, strBody, strInternalFolder, strAttachFiles);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eldaLix.QueryCategoriesResponse eldaLix.belviTorShareSoap.QueryCategories(eldaLix.QueryCategoriesRequest request) {
            return base.Channel.QueryCategories(request);
        }
        
        public eldaLix.ArrayOfXElement QueryCategories(string strMdb, string strPassword, ref string strReturn) {
            eldaLix.QueryCategoriesRequest inValue = new eldaLix.QueryCategoriesRequest();
            inValue.strMdb = strMdb;
            inValue.strPassword = strPassword;
            inValue.strReturn = strReturn;
            eldaLix.QueryCategoriesResponse retVal = ((eldaLix.belviTorShareSoap)(this)).QueryCategories(inValue);
            strReturn = retVal.strReturn;
            return retVal.QueryCategoriesResult;
        }
        
        public System.Threading.Tasks.Task<eldaLix.QueryCategoriesResponse> QueryCategoriesAsync(eldaLix.QueryCategoriesRequest request) {
            return base.Channel.QueryCategoriesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eldaLix.QueryTslsInfoUpdatedResponse eldaLix.belviTorShareSoap.QueryTslsInfoUpdated(eldaLix.QueryTslsInfoUpdatedRequest request) {
            return base.Channel.QueryTslsInfoUpdated(request);
        }
        
        public eldaLix.ArrayOfXElement QueryTslsInfoUpdated(string strMdb, string strPassword, System.DateTime dtLastUpdatingDate, ref string strTslsInfoNotUpdated, ref string strReturn) {
            eldaLix.QueryTslsInfoUpdatedRequest inValue = new eldaLix.QueryTslsInfoUpdatedRequest();
            inValue.strMdb = strMdb;
            inValue.strPassword = strPassword;
            inValue.dtLastUpdatingDate = dtLastUpdatingDate;
            inValue.strTslsInfoNotUpdated = strTslsInfoNotUpdated;
            inValue.strReturn = strReturn;
            eldaLix.QueryTslsInfoUpdatedResponse retVal = ((eldaLix.belviTorShareSoap)(this)).QueryTslsInfoUpdated(inValue);
            strTslsInfoNotUpdated = retVal.strTslsInfoNotUpdated;
            strReturn = retVal.strReturn;
            return retVal.QueryTslsInfoUpdatedResult;
        }
        
        public System.Threading.Tasks.Task<eldaLix.QueryTslsInfoUpdatedResponse> QueryTslsInfoUpdatedAsync(eldaLix.QueryTslsInfoUpdatedRequest request) {
            return base.Channel.QueryTslsInfoUpdatedAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eldaLix.IsFileServerNewerResponse eldaLix.belviTorShareSoap.IsFileServerNewer(eldaLix.IsFileServerNewerRequest request) {
            return base.Channel.IsFileServerNewer(request);
        }
        
        public bool IsFileServerNewer(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, ref string strReturn, ref System.DateTime dtUTCFile) {
            eldaLix.IsFileServerNewerRequest inValue = new eldaLix.IsFileServerNewerRequest();
            inValue.strRootFolder = strRootFolder;
            inValue.strDirectory = strDirectory;
            inValue.strServerFileName = strServerFileName;
            inValue.strUTCDateToCampare = strUTCDateToCampare;
            inValue.strReturn = strReturn;
            inValue.dtUTCFile = dtUTCFile;
            eldaLix.IsFileServerNewerResponse retVal = ((eldaLix.belviTorShareSoap)(this)).IsFileServerNewer(inValue);
            strReturn = retVal.strReturn;
            dtUTCFile = retVal.dtUTCFile;
            return retVal.IsFileServerNewerResult;
        }
        
        public System.Threading.Tasks.Task<eldaLix.IsFileServerNewerResponse> IsFileServerNewerAsync(eldaLix.IsFileServerNewerRequest request) {
            return base.Channel.IsFileServerNewerAsync(request);
        }
        
        public bool TestConnection() {
            return base.Channel.TestConnection();
        }
        
        public System.Threading.Tasks.Task<bool> TestConnectionAsync() {
            return base.Channel.TestConnectionAsync();
        }
        
        public virtual System.Threading.Tasks.Task OpenAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.belviTorShareSoap)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                result.MaxReceivedMessageSize = 2147483647;
                result.AllowCookies = true;
                result.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;
                result.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.Basic;
                return result;
            }
            if ((endpointConfiguration == EndpointConfiguration.belviTorShareSoap12)) {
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
            if ((endpointConfiguration == EndpointConfiguration.belviTorShareSoap)) {
                return new System.ServiceModel.EndpointAddress("https://www.tslshare.example/eldaLix/belviTorShareService.asmx");
            }
            if ((endpointConfiguration == EndpointConfiguration.belviTorShareSoap12)) {
                return new System.ServiceModel.EndpointAddress("https://www.tslshare.example/eldaLix/belviTorShareService.asmx");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        public enum EndpointConfiguration {
            
            belviTorShareSoap,
            
            belviTorShareSoap12,
        }
    }
}
