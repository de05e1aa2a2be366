namespace zenraVio.belviTorShareService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Data;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="belviTorShareSoap", Namespace="http://www.garvinix.com/")]
    public class belviTorShare : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback uploadFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback readTslFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteBadFilesOperationCompleted;
        
        private System.Threading.SendOrPostCallback deleteTSLFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback getNumFilesOperationCompleted;
        
        private System.Threading.SendOrPostCallback downloadFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback executeQueryDsOperationCompleted;
        
        private System.Threading.SendOrPostCallback executeQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback sendMailTempOperationCompleted;
        
        private System.Threading.SendOrPostCallback sendMailOperationCompleted;
        
        private System.Threading.SendOrPostCallback sendMail2OperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryCategoriesOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryTslsInfoUpdatedOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsFileServerNewerOperationCompleted;
        
        private System.Threading.SendOrPostCallback TestConnectionOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public belviTorShare() {
            this.Url = global::zenraVio.Properties.Settings.Default.belviTorShareService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event uploadFileCompletedEventHandler uploadFileCompleted;
        
        public event readTslFileCompletedEventHandler readTslFileCompleted;
        
        public event deleteBadFilesCompletedEventHandler deleteBadFilesCompleted;
        
        public event deleteTSLFileCompletedEventHandler deleteTSLFileCompleted;
        
        public event getNumFilesCompletedEventHandler getNumFilesCompleted;
        
        public event downloadFileCompletedEventHandler downloadFileCompleted;
        
        public event executeQueryDsCompletedEventHandler executeQueryDsCompleted;
        
        public event executeQueryCompletedEventHandler executeQueryCompleted;
        
        public event sendMailTempCompletedEventHandler sendMailTempCompleted;
        
        public event sendMailCompletedEventHandler sendMailCompleted;
        
        public event sendMail2CompletedEventHandler sendMail2Completed;
        
        public event QueryCategoriesCompletedEventHandler QueryCategoriesCompleted;
        
        public event QueryTslsInfoUpdatedCompletedEventHandler QueryTslsInfoUpdatedCompleted;
        
        public event IsFileServerNewerCompletedEventHandler IsFileServerNewerCompleted;
        
        public event TestConnectionCompletedEventHandler TestConnectionCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/uploadFile", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool uploadFile(string strFileName, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] objFile, ref string strReturn, string strInternalFolder, ref string strServerFilePath) {
            object[] results = this.Invoke("uploadFile", new object[] {
                        strFileName,
                        objFile,
                        strReturn,
                        strInternalFolder,
                        strServerFilePath});
            strReturn = ((string)(results[1]));
            strServerFilePath = ((string)(results[2]));
            return ((bool)(results[0]));
        }

        public System.IAsyncResult BeginuploadFile(string strFileName, byte[] objFile, string strReturn, string strInternalFolder, string strServerFilePath, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("uploadFile", new object[] {
                        strFileName,
                        objFile,
                        strReturn,
                        strInternalFolder,
                        strServerFilePath}, callback, asyncState);
        }
        
        public bool EnduploadFile(System.IAsyncResult asyncResult, out string strReturn, out string strServerFilePath) {
            object[] results = this.EndInvoke(asyncResult);
            strReturn = ((string)(results[1]));
            strServerFilePath = ((string)(results[2]));
            return ((bool)(results[0]));
        }
        
        public void uploadFileAsync(string strFileName, byte[] objFile, string strReturn, string strInternalFolder, string strServerFilePath) {
            this.uploadFileAsync(strFileName, objFile, strReturn, strInternalFolder, strServerFilePath, null);
        }
        
        public void uploadFileAsync(string strFileName, byte[] objFile, string strReturn, string strInternalFolder, string strServerFilePath, object userState) {
            if ((this.uploadFileOperationCompleted == null)) {
                this.uploadFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnuploadFileOperationCompleted);
            }
            this.InvokeAsync("uploadFile", new object[] {
                        strFileName,
                        objFile,
                        strReturn,
                        strInternalFolder,
                        strServerFilePath}, this.uploadFileOperationCompleted, userState);
        }
        
        private void OnuploadFileOperationCompleted(object arg) {
            if ((this.uploadFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.uploadFileCompleted(this, new uploadFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/readTslFile", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool readTslFile(string strPath, ref string strContents, ref string strStatus) {
            object[] results = this.Invoke("readTslFile", new object[] {
                        strPath,
                        strContents,
                        strStatus});
            strContents = ((string)(results[1]));
            strStatus = ((string)(results[2]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginreadTslFile(string strPath, string strContents, string strStatus, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("readTslFile", new object[] {
                        strPath,
                        strContents,
                        strStatus}, callback, asyncState);
        }
        
        public bool EndreadTslFile(System.IAsyncResult asyncResult, out string strContents, out string strStatus) {
            object[] results = this.EndInvoke(asyncResult);
            strContents = ((string)(results[1]));
            strStatus = ((string)(results[2]));
            return ((bool)(results[0]));
        }
        
        public void readTslFileAsync(string strPath, string strContents, string strStatus) {
            this.readTslFileAsync(strPath, strContents, strStatus, null);
        }
        
        public void readTslFileAsync(string strPath, string strContents, string strStatus, object userState) {
            if ((this.readTslFileOperationCompleted == null)) {
                this.readTslFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnreadTslFileOperationCompleted);
            }
            this.InvokeAsync("readTslFile", new object[] {
                        strPath,
                        strContents,
                        strStatus}, this.readTslFileOperationCompleted, userState);
        }
        
        private void OnreadTslFileOperationCompleted(object arg) {
            if ((this.readTslFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.readTslFileCompleted(this, new readTslFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/deleteBadFiles", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool deleteBadFiles(string strInitialFolder, ref string strReturn, string strMdb, string password, string strSql) {
            object[] results = this.Invoke("deleteBadFiles", new object[] {
                        strInitialFolder,
                        strReturn,
                        strMdb,
                        password,
                        strSql});
            strReturn = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BegindeleteBadFiles(string strInitialFolder, string strReturn, string strMdb, string password, string strSql, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteBadFiles", new object[] {
                        strInitialFolder,
                        strReturn,
                        strMdb,
                        password,
                        strSql}, callback, asyncState);
        }
        
        public bool EnddeleteBadFiles(System.IAsyncResult asyncResult, out string strReturn) {
            object[] results = this.EndInvoke(asyncResult);
            strReturn = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void deleteBadFilesAsync(string strInitialFolder, string strReturn, string strMdb, string password, string strSql) {
            this.deleteBadFilesAsync(strInitialFolder, strReturn, strMdb, password, strSql, null);
        }
        
        public void deleteBadFilesAsync(string strInitialFolder, string strReturn, string strMdb, string password, string strSql, object userState) {
            if ((this.deleteBadFilesOperationCompleted == null)) {
                this.deleteBadFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteBadFilesOperationCompleted);
            }
            this.InvokeAsync("deleteBadFiles", new object[] {
                        strInitialFolder,
                        strReturn,
                        strMdb,
                        password,
                        strSql}, this.deleteBadFilesOperationCompleted, userState);
        }
        
        private void OndeleteBadFilesOperationCompleted(object arg) {
            if ((this.deleteBadFilesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteBadFilesCompleted(this, new deleteBadFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/deleteTSLFile", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool deleteTSLFile(string strTslFile, string strDwgZipFile, string strMdb, string strPassword, ref string strReturn) {
            object[] results = this.Invoke("deleteTSLFile", new object[] {
                        strTslFile,
                        strDwgZipFile,
                        strMdb,
                        strPassword,
                        strReturn});
            strReturn = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BegindeleteTSLFile(string strTslFile, string strDwgZipFile, string strMdb, string strPassword, string strReturn, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("deleteTSLFile", new object[] {
                        strTslFile,
                        strDwgZipFile,
                        strMdb,
                        strPassword,
                        strReturn}, callback, asyncState);
        }
        
        public bool EnddeleteTSLFile(System.IAsyncResult asyncResult, out string strReturn) {
            object[] results = this.EndInvoke(asyncResult);
            strReturn = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void deleteTSLFileAsync(string strTslFile, string strDwgZipFile, string strMdb, string strPassword, string strReturn) {
            this.deleteTSLFileAsync(strTslFile, strDwgZipFile, strMdb, strPassword, strReturn, null);
        }
        
        public void deleteTSLFileAsync(string strTslFile, string strDwgZipFile, string strMdb, string strPassword, string strReturn, object userState) {
            if ((this.deleteTSLFileOperationCompleted == null)) {
                this.deleteTSLFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OndeleteTSLFileOperationCompleted);
            }
            this.InvokeAsync("deleteTSLFile", new object[] {
                        strTslFile,
                        strDwgZipFile,
                        strMdb,
                        strPassword,
                        strReturn}, this.deleteTSLFileOperationCompleted, userState);
        }
        
        private void OndeleteTSLFileOperationCompleted(object arg) {
            if ((this.deleteTSLFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.deleteTSLFileCompleted(this, new deleteTSLFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/getNumFiles", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool getNumFiles(string strInitialFolder, ref int intNumFiles) {
            object[] results = this.Invoke("getNumFiles", new object[] {
                        strInitialFolder,
                        intNumFiles});
            intNumFiles = ((int)(results[1]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BegingetNumFiles(string strInitialFolder, int intNumFiles, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getNumFiles", new object[] {
                        strInitialFolder,
                        intNumFiles}, callback, asyncState);
        }
        
        public bool EndgetNumFiles(System.IAsyncResult asyncResult, out int intNumFiles) {
            object[] results = this.EndInvoke(asyncResult);
            intNumFiles = ((int)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void getNumFilesAsync(string strInitialFolder, int intNumFiles) {
            this.getNumFilesAsync(strInitialFolder, intNumFiles, null);
        }
        
        public void getNumFilesAsync(string strInitialFolder, int intNumFiles, object userState) {
            if ((this.getNumFilesOperationCompleted == null)) {
                this.getNumFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetNumFilesOperationCompleted);
            }
            this.InvokeAsync("getNumFiles", new object[] {
                        strInitialFolder,
                        intNumFiles}, this.getNumFilesOperationCompleted, userState);
        }
        
        private void OngetNumFilesOperationCompleted(object arg) {
            if ((this.getNumFilesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getNumFilesCompleted(this, new getNumFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/downloadFile", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] downloadFile(string strFileName, ref string strReturn, string strInternalFolder) {
            object[] results = this.Invoke("downloadFile", new object[] {
                        strFileName,
                        strReturn,
                        strInternalFolder});
            strReturn = ((string)(results[1]));
            return ((byte[])(results[0]));
        }
        
        public System.IAsyncResult BegindownloadFile(string strFileName, string strReturn, string strInternalFolder, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("downloadFile", new object[] {
                        strFileName,
                        strReturn,
                        strInternalFolder}, callback, asyncState);
        }
        
        public byte[] EnddownloadFile(System.IAsyncResult asyncResult, out string strReturn) {
            object[] results = this.EndInvoke(asyncResult);
            strReturn = ((string)(results[1]));
            return ((byte[])(results[0]));
        }
        
        public void downloadFileAsync(string strFileName, string strReturn, string strInternalFolder) {
            this.downloadFileAsync(strFileName, strReturn, strInternalFolder, null);
        }
        
        public void downloadFileAsync(string strFileName, string strReturn, string strInternalFolder, object userState) {
            if ((this.downloadFileOperationCompleted == null)) {
                this.downloadFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OndownloadFileOperationCompleted);
            }
            this.InvokeAsync("downloadFile", new object[] {
                        strFileName,
                        strReturn,
                        strInternalFolder}, this.downloadFileOperationCompleted, userState);
        }
        
        private void OndownloadFileOperationCompleted(object arg) {
            if ((this.downloadFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.downloadFileCompleted(this, new downloadFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/executeQueryDs", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet executeQueryDs(string strMdb, string password, string myQuery) {
            object[] results = this.Invoke("executeQueryDs", new object[] {
                        strMdb,
                        password,
                        myQuery});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginexecuteQueryDs(string strMdb, string password, string myQuery, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("executeQueryDs", new object[] {
                        strMdb,
                        password,
                        myQuery}, callback, asyncState);
        }
        
        public System.Data.DataSet EndexecuteQueryDs(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void executeQueryDsAsync(string strMdb, string password, string myQuery) {
            this.executeQueryDsAsync(strMdb, password, myQuery, null);
        }
        
        public void executeQueryDsAsync(string strMdb, string password, string myQuery, object userState) {
            if ((this.executeQueryDsOperationCompleted == null)) {
                this.executeQueryDsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnexecuteQueryDsOperationCompleted);
            }
            this.InvokeAsync("executeQueryDs", new object[] {
                        strMdb,
                        password,
                        myQuery}, this.executeQueryDsOperationCompleted, userState);
        }
        
        private void OnexecuteQueryDsOperationCompleted(object arg) {
            if ((this.executeQueryDsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.executeQueryDsCompleted(this, new executeQueryDsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/executeQuery", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string executeQuery(string strMdb, string password, string myQuery, ref string strReturn) {
            object[] results = this.Invoke("executeQuery", new object[] {
                        strMdb,
                        password,
                        myQuery,
                        strReturn});
            strReturn = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginexecuteQuery(string strMdb, string password, string myQuery, string strReturn, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("executeQuery", new object[] {
                        strMdb,
                        password,
                        myQuery,
                        strReturn}, callback, asyncState);
        }
        
        public string EndexecuteQuery(System.IAsyncResult asyncResult, out string strReturn) {
            object[] results = this.EndInvoke(asyncResult);
            strReturn = ((string)(results[1]));
            return ((string)(results[0]));
        }
        
        public void executeQueryAsync(string strMdb, string password, string myQuery, string strReturn) {
            this.executeQueryAsync(strMdb, password, myQuery, strReturn, null);
        }
        
        public void executeQueryAsync(string strMdb, string password, string myQuery, string strReturn, object userState) {
            if ((this.executeQueryOperationCompleted == null)) {
                this.executeQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnexecuteQueryOperationCompleted);
            }
            this.InvokeAsync("executeQuery", new object[] {
                        strMdb,
                        password,
                        myQuery,
                        strReturn}, this.executeQueryOperationCompleted, userState);
        }
        
        private void OnexecuteQueryOperationCompleted(object arg) {
            if ((this.executeQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.executeQueryCompleted(this, new executeQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/sendMailTemp", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string sendMailTemp(string strFrom, string strTo, string strCc, string strBcc, string strSubject, string strBody, string strInternalFolder, string strAttachFile) {
            object[] results = this.Invoke("sendMailTemp", new object[] {
                        strFrom,
                        strTo,
                        strCc,
                        strBcc,
                        strSubject,
                        strBody,
                        strInternalFolder,
                        strAttachFile});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginsendMailTemp(string strFrom, string strTo, string strCc, string strBcc, string strSubject, string strBody, string strInternalFolder, string strAttachFile, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("sendMailTemp", new object[] {
                        strFrom,
                        strTo,
                        strCc,
                        strBcc,
                        strSubject,
                        strBody,
                        strInternalFolder,
                        strAttachFile}, callback, asyncState);
        }
        
        public string EndsendMailTemp(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void sendMailTempAsync(string strFrom, string strTo, string strCc, string strBcc, string strSubject, string strBody, string strInternalFolder, string strAttachFile) {
            this.sendMailTempAsync(strFrom, strTo, strCc, strBcc, strSubject, strBody, strInternalFolder, strAttachFile, null);
        }
        
        public void sendMailTempAsync(string strFrom, string strTo, string strCc, string strBcc, string strSubject, string strBody, string strInternalFolder, string strAttachFile, object userState) {
            if ((this.sendMailTempOperationCompleted == null)) {
                this.sendMailTempOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsendMailTempOperationCompleted);
            }
            this.InvokeAsync("sendMailTemp", new object[] {
                        strFrom,
                        strTo,
                        strCc,
                        strBcc,
                        strSubject,
                        strBody,
                        strInternalFolder,
                        strAttachFile}, this.sendMailTempOperationCompleted, userState);
        }
        
        private void OnsendMailTempOperationCompleted(object arg) {
            if ((this.sendMailTempCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.sendMailTempCompleted(this, new sendMailTempCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/sendMail", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string sendMail(string strFrom, string strTo, string strCc, string strSubject, string strBody, string strInternalFolder, string strAttachFile) {
            object[] results = this.Invoke("sendMail", new object[] {
                        strFrom,
                        strTo,
                        strCc,
                        strSubject,
                        strBody,
                        strInternalFolder,
                        strAttachFile});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginsendMail(string strFrom, string strTo, string strCc, string strSubject, string strBody, string strInternalFolder, string strAttachFile, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("sendMail", new object[] {
                        strFrom,
                        strTo,
                        strCc,
                        strSubject,
                        strBody,
                        strInternalFolder,
                        strAttachFile}, callback, asyncState);
        }
        
        public string EndsendMail(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void sendMailAsync(string strFrom, string strTo, string strCc, string strSubject, string strBody, string strInternalFolder, string strAttachFile) {
            this.sendMailAsync(strFrom, strTo, strCc, strSubject, strBody, strInternalFolder, strAttachFile, null);
        }
        
        public void sendMailAsync(string strFrom, string strTo, string strCc, string strSubject, string strBody, string strInternalFolder, string strAttachFile, object userState) {
            if ((this.sendMailOperationCompleted == null)) {
                this.sendMailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsendMailOperationCompleted);
            }
            this.InvokeAsync("sendMail", new object[] {
                        strFrom,
                        strTo,
                        strCc,
                        strSubject,
                        strBody,
                        strInternalFolder,
                        strAttachFile}, this.sendMailOperationCompleted, userState);
        }
        
        private void OnsendMailOperationCompleted(object arg) {
            if ((this.sendMailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.sendMailCompleted(this, new sendMailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/sendMail2", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string sendMail2(string strFrom, string strTo, string strCc, string strBcc, string strSubject, string strBody, string strInternalFolder, string strAttachFiles) {
            object[] results = this.Invoke("sendMail2", new object[] {
                        strFrom,
                        strTo,
                        strCc,
                        strBcc,
                        strSubject,
                        strBody,
                        strInternalFolder,
                        strAttachFiles});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginsendMail2(string strFrom, string strTo, string strCc, string strBcc, string strSubject, string strBody, string strInternalFolder, string strAttachFiles, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("sendMail2", new object[] {
                        strFrom,
                        strTo,
                        strCc,
                        strBcc,
                        strSubject,
                        strBody,
                        strInternalFolder,
                        strAttachFiles}, callback, asyncState);
        }
        
        public string EndsendMail2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        public void sendMail2Async(string strFrom, string strTo, string strCc, string strBcc, string strSubject, string strBody, string strInternalFolder, string strAttachFiles) {
            this.sendMail2Async(strFrom, strTo, strCc, strBcc, strSubject, strBody, strInternalFolder, strAttachFiles, null);
        }
        
        public void sendMail2Async(string strFrom, string strTo, string strCc, string strBcc, string strSubject, string strBody, string strInternalFolder, string strAttachFiles, object userState) {
            if ((this.sendMail2OperationCompleted == null)) {
                this.sendMail2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnsendMail2OperationCompleted);
            }
            this.InvokeAsync("sendMail2", new object[] {
                        strFrom,
                        strTo,
                        strCc,
                        strBcc,
                        strSubject,
                        strBody,
                        strInternalFolder,
                        strAttachFiles}, this.sendMail2OperationCompleted, userState);
        }
        
        private void OnsendMail2OperationCompleted(object arg) {
            if ((this.sendMail2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.sendMail2Completed(this, new sendMail2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/QueryCategories", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet QueryCategories(string strMdb, string strPassword, ref string strReturn) {
            object[] results = this.Invoke("QueryCategories", new object[] {
                        strMdb,
                        strPassword,
                        strReturn});
            strReturn = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginQueryCategories(string strMdb, string strPassword, string strReturn, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("QueryCategories", new object[] {
                        strMdb,
                        strPassword,
                        strReturn}, callback, asyncState);
        }
        
        public System.Data.DataSet EndQueryCategories(System.IAsyncResult asyncResult, out string strReturn) {
            object[] results = this.EndInvoke(asyncResult);
            strReturn = ((string)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void QueryCategoriesAsync(string strMdb, string strPassword, string strReturn) {
            this.QueryCategoriesAsync(strMdb, strPassword, strReturn, null);
        }
        
        public void QueryCategoriesAsync(string strMdb, string strPassword, string strReturn, object userState) {
            if ((this.QueryCategoriesOperationCompleted == null)) {
                this.QueryCategoriesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryCategoriesOperationCompleted);
            }
            this.InvokeAsync("QueryCategories", new object[] {
                        strMdb,
                        strPassword,
                        strReturn}, this.QueryCategoriesOperationCompleted, userState);
        }
        
        private void OnQueryCategoriesOperationCompleted(object arg) {
            if ((this.QueryCategoriesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.QueryCategoriesCompleted(this, new QueryCategoriesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/QueryTslsInfoUpdated", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet QueryTslsInfoUpdated(string strMdb, string strPassword, System.DateTime dtLastUpdatingDate, ref string strTslsInfoNotUpdated, ref string strReturn) {
            object[] results = this.Invoke("QueryTslsInfoUpdated", new object[] {
                        strMdb,
                        strPassword,
                        dtLastUpdatingDate,
                        strTslsInfoNotUpdated,
                        strReturn});
            strTslsInfoNotUpdated = ((string)(results[1]));
            strReturn = ((string)(results[2]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        public System.IAsyncResult BeginQueryTslsInfoUpdated(string strMdb, string strPassword, System.DateTime dtLastUpdatingDate, string strTslsInfoNotUpdated, string strReturn, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("QueryTslsInfoUpdated", new object[] {
                        strMdb,
                        strPassword,
                        dtLastUpdatingDate,
                        strTslsInfoNotUpdated,
                        strReturn}, callback, asyncState);
        }
        
        public System.Data.DataSet EndQueryTslsInfoUpdated(System.IAsyncResult asyncResult, out string strTslsInfoNotUpdated, out string strReturn) {
            object[] results = this.EndInvoke(asyncResult);
            strTslsInfoNotUpdated = ((string)(results[1]));
            strReturn = ((string)(results[2]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void QueryTslsInfoUpdatedAsync(string strMdb, string strPassword, System.DateTime dtLastUpdatingDate, string strTslsInfoNotUpdated, string strReturn) {
            this.QueryTslsInfoUpdatedAsync(strMdb, strPassword, dtLastUpdatingDate, strTslsInfoNotUpdated, strReturn, null);
        }
        
        public void QueryTslsInfoUpdatedAsync(string strMdb, string strPassword, System.DateTime dtLastUpdatingDate, string strTslsInfoNotUpdated, string strReturn, object userState) {
            if ((this.QueryTslsInfoUpdatedOperationCompleted == null)) {
                this.QueryTslsInfoUpdatedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryTslsInfoUpdatedOperationCompleted);
            }
            this.InvokeAsync("QueryTslsInfoUpdated", new object[] {
                        strMdb,
                        strPassword,
                        dtLastUpdatingDate,
                        strTslsInfoNotUpdated,
                        strReturn}, this.QueryTslsInfoUpdatedOperationCompleted, userState);
        }
        
        private void OnQueryTslsInfoUpdatedOperationCompleted(object arg) {
            if ((this.QueryTslsInfoUpdatedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.QueryTslsInfoUpdatedCompleted(this, new QueryTslsInfoUpdatedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/IsFileServerNewer", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsFileServerNewer(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, ref string strReturn, ref System.DateTime dtUTCFile) {
            object[] results = this.Invoke("IsFileServerNewer", new object[] {
                        strRootFolder,
                        strDirectory,
                        strServerFileName,
                        strUTCDateToCampare,
                        strReturn,
                        dtUTCFile});
            strReturn = ((string)(results[1]));
            dtUTCFile = ((System.DateTime)(results[2]));
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginIsFileServerNewer(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, string strReturn, System.DateTime dtUTCFile, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsFileServerNewer", new object[] {
                        strRootFolder,
                        strDirectory,
                        strServerFileName,
                        strUTCDateToCampare,
                        strReturn,
                        dtUTCFile}, callback, asyncState);
        }
        
        public bool EndIsFileServerNewer(System.IAsyncResult asyncResult, out string strReturn, out System.DateTime dtUTCFile) {
            object[] results = this.EndInvoke(asyncResult);
            strReturn = ((string)(results[1]));
            dtUTCFile = ((System.DateTime)(results[2]));
            return ((bool)(results[0]));
        }
        
        public void IsFileServerNewerAsync(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, string strReturn, System.DateTime dtUTCFile) {
            this.IsFileServerNewerAsync(strRootFolder, strDirectory, strServerFileName, strUTCDateToCampare, strReturn, dtUTCFile, null);
        }
        
        public void IsFileServerNewerAsync(string strRootFolder, string strDirectory, string strServerFileName, string strUTCDateToCampare, string strReturn, System.DateTime dtUTCFile, object userState) {
            if ((this.IsFileServerNewerOperationCompleted == null)) {
                this.IsFileServerNewerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsFileServerNewerOperationCompleted);
            }
            this.InvokeAsync("IsFileServerNewer", new object[] {
                        strRootFolder,
                        strDirectory,
                        strServerFileName,
                        strUTCDateToCampare,
                        strReturn,
                        dtUTCFile}, this.IsFileServerNewerOperationCompleted, userState);
        }
        
        private void OnIsFileServerNewerOperationCompleted(object arg) {
            if ((this.IsFileServerNewerCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsFileServerNewerCompleted(this, new IsFileServerNewerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.garvinix.com/TestConnection", RequestNamespace="http://www.garvinix.com/", ResponseNamespace="http://www.garvinix.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool TestConnection() {
            object[] results = this.Invoke("TestConnection", new object[0]);
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginTestConnection(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TestConnection", new object[0], callback, asyncState);
        }
        
        public bool EndTestConnection(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        public void TestConnectionAsync() {
            this.TestConnectionAsync(null);
        }
        
        public void TestConnectionAsync(object userState) {
            if ((this.TestConnectionOperationCompleted == null)) {
                this.TestConnectionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTestConnectionOperationCompleted);
            }
            this.InvokeAsync("TestConnection", new object[0], this.TestConnectionOperationCompleted, userState);
        }
        
        private void OnTestConnectionOperationCompleted(object arg) {
            if ((this.TestConnectionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TestConnectionCompleted(this, new TestConnectionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
