using System.ServiceModel;
using System;

namespace eldaLix
{
   [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
   [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.garvinix.example/", ConfigurationName="eldaLix.belviTorShareSoap")]
   public interface belviTorShareSoap
   {
      
      // CODEGEN: Generating message contract since the wrapper name (uploadFileRequest) of message uploadFileRequest does not match the default value (uploadFile)
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/uploadFile", ReplyAction="*")]
      [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
      uploadFileResponse uploadFile(uploadFileRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/uploadFile", ReplyAction="*")]
      System.Threading.Tasks.Task<uploadFileResponse> uploadFileAsync(uploadFileRequest request);
      
      // CODEGEN: Generating message contract since the wrapper name (readTslFileRequest) of message readTslFileRequest does not match the default value (readTslFile)
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/readTslFile", ReplyAction="*")]
      [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
      readTslFileResponse readTslFile(readTslFileRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/readTslFile", ReplyAction="*")]
      System.Threading.Tasks.Task<readTslFileResponse> readTslFileAsync(readTslFileRequest request);
      
      // CODEGEN: Generating message contract since the wrapper name (deleteBadFilesRequest) of message deleteBadFilesRequest does not match the default value (deleteBadFiles)
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/deleteBadFiles", ReplyAction="*")]
      [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
      deleteBadFilesResponse deleteBadFiles(deleteBadFilesRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/deleteBadFiles", ReplyAction="*")]
      System.Threading.Tasks.Task<deleteBadFilesResponse> deleteBadFilesAsync(deleteBadFilesRequest request);
      
      // CODEGEN: Generating message contract since the wrapper name (deleteTSLFileRequest) of message deleteTSLFileRequest does not match the default value (deleteTSLFile)
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/deleteTSLFile", ReplyAction="*")]
      [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
      deleteTSLFileResponse deleteTSLFile(deleteTSLFileRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/deleteTSLFile", ReplyAction="*")]
      System.Threading.Tasks.Task<deleteTSLFileResponse> deleteTSLFileAsync(deleteTSLFileRequest request);
      
      // CODEGEN: Generating message contract since the wrapper name (getNumFilesRequest) of message getNumFilesRequest does not match the default value (getNumFiles)
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/getNumFiles", ReplyAction="*")]
      [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
      getNumFilesResponse getNumFiles(getNumFilesRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/getNumFiles", ReplyAction="*")]
      System.Threading.Tasks.Task<getNumFilesResponse> getNumFilesAsync(getNumFilesRequest request);
      
      // CODEGEN: Generating message contract since the wrapper name (downloadFileRequest) of message downloadFileRequest does not match the default value (downloadFile)
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/downloadFile", ReplyAction="*")]
      [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
      downloadFileResponse downloadFile(downloadFileRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/downloadFile", ReplyAction="*")]
      System.Threading.Tasks.Task<downloadFileResponse> downloadFileAsync(downloadFileRequest request);
      
      // CODEGEN: Generating message contract since the operation executeQueryDs is neither RPC nor document wrapped.
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/executeQueryDs", ReplyAction="*")]
      [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
      ArrayOfXElement executeQueryDs(string strMdb, string password, string myQuery);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/executeQueryDs", ReplyAction="*")]
      System.Threading.Tasks.Task<ArrayOfXElement> executeQueryDsAsync(string strMdb, string password, string myQuery);
      
      // CODEGEN: Generating message contract since the wrapper name (executeQueryRequest) of message executeQueryRequest does not match the default value (executeQuery)
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/executeQuery", ReplyAction="*")]
      [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
      executeQueryResponse executeQuery(executeQueryRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/executeQuery", ReplyAction="*")]
      System.Threading.Tasks.Task<executeQueryResponse> executeQueryAsync(executeQueryRequest request);
      
      // CODEGEN: Generating message contract since the operation sendMailTemp is neither RPC nor document wrapped.
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/sendMailTemp", ReplyAction="*")]
      [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
      string sendMailTemp(string strFrom, string strTo, string strCc, string strBcc, string strSubject, string strBody, string strInternalFolder, string strAttachFile);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/sendMailTemp", ReplyAction="*")]
      System.Threading.Tasks.Task<string> sendMailTempAsync(string strFrom, string strTo, string strCc, string strBcc, string strSubject, string strBody, string strInternalFolder, string strAttachFile);
      
      // CODEGEN: Generating message contract since the operation sendMail is neither RPC nor document wrapped.
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/sendMail", ReplyAction="*")]
      [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
      string sendMail(string strFrom, string strTo, string strCc, string strSubject, string strBody, string strInternalFolder, string strAttachFile);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/sendMail", ReplyAction="*")]
      System.Threading.Tasks.Task<string> sendMailAsync(string strFrom, string strTo, string strCc, string strSubject, string strBody, string strInternalFolder, string strAttachFile);
      
      // CODEGEN: Generating message contract since the operation sendMail2 is neither RPC nor document wrapped.
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/sendMail2", ReplyAction="*")]
      [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
      string sendMail2(string strFrom, string strTo, string strCc, string strBcc, string strSubject, string strBody, string strInternalFolder, string strAttachFiles);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/sendMail2", ReplyAction="*")]
      System.Threading.Tasks.Task<string> sendMail2Async(string strFrom, string strTo, string strCc, string strBcc, string strSubject, string strBody, string strInternalFolder, string strAttachFiles);
      
      // CODEGEN: Generating message contract since the wrapper name (QueryCategoriesRequest) of message QueryCategoriesRequest does not match the default value (QueryCategories)
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/QueryCategories", ReplyAction="*")]
      [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
      QueryCategoriesResponse QueryCategories(QueryCategoriesRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/QueryCategories", ReplyAction="*")]
      System.Threading.Tasks.Task<QueryCategoriesResponse> QueryCategoriesAsync(QueryCategoriesRequest request);
      
      // CODEGEN: Generating message contract since the wrapper name (QueryTslsInfoUpdatedRequest) of message QueryTslsInfoUpdatedRequest does not match the default value (QueryTslsInfoUpdated)
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/QueryTslsInfoUpdated", ReplyAction="*")]
      [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
      QueryTslsInfoUpdatedResponse QueryTslsInfoUpdated(QueryTslsInfoUpdatedRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/QueryTslsInfoUpdated", ReplyAction="*")]
      System.Threading.Tasks.Task<QueryTslsInfoUpdatedResponse> QueryTslsInfoUpdatedAsync(QueryTslsInfoUpdatedRequest request);
      
      // CODEGEN: Generating message contract since the wrapper name (IsFileServerNewerRequest) of message IsFileServerNewerRequest does not match the default value (IsFileServerNewer)
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/IsFileServerNewer", ReplyAction="*")]
      [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
      IsFileServerNewerResponse IsFileServerNewer(IsFileServerNewerRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/IsFileServerNewer", ReplyAction="*")]
      System.Threading.Tasks.Task<IsFileServerNewerResponse> IsFileServerNewerAsync(IsFileServerNewerRequest request);
      
      // CODEGEN: Generating message contract since the operation TestConnection is neither RPC nor document wrapped.
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/TestConnection", ReplyAction="*")]
      [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
      bool TestConnection();
      
      [System.ServiceModel.OperationContractAttribute(Action="http://www.garvinix.example/TestConnection", ReplyAction="*")]
      System.Threading.Tasks.Task<bool> TestConnectionAsync();
   }
}
