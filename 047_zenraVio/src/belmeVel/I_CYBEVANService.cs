using System.ServiceModel;
using System;

namespace belmeVel
{
   [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.2.0-preview1.23462.5")]
   [System.ServiceModel.ServiceContractAttribute(ConfigurationName="belmeVel.I_CYBEVANService")]
   public interface I_CYBEVANService
   {
      
      // CODEGEN: Generating message contract since the wrapper name (TestConnection) of message TestConnection does not match the default value (TestConnection1)
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/TestConnection", ReplyAction="http://tempuri.org/I_CYBEVANService/TestConnectionResponse")]
      bool TestConnection();
      
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/TestConnection", ReplyAction="http://tempuri.org/I_CYBEVANService/TestConnectionResponse")]
      System.Threading.Tasks.Task<bool> TestConnectionAsync();
      
      // CODEGEN: Generating message contract since the wrapper name (TestCYBEVANAuthServiceRequest) of message TestCYBEVANAuthServiceRequest does not match the default value (TestCYBEVANAuthService)
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/TestCYBEVANAuthService", ReplyAction="http://tempuri.org/I_CYBEVANService/TestCYBEVANAuthServiceResponse")]
      TestCYBEVANAuthServiceResponse TestCYBEVANAuthService(TestCYBEVANAuthServiceRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/TestCYBEVANAuthService", ReplyAction="http://tempuri.org/I_CYBEVANService/TestCYBEVANAuthServiceResponse")]
      System.Threading.Tasks.Task<TestCYBEVANAuthServiceResponse> TestCYBEVANAuthServiceAsync(TestCYBEVANAuthServiceRequest request);
      
      // CODEGEN: Generating message contract since the wrapper name (GetCYBEVANSecurityServicePhysicalPathRequest) of message GetCYBEVANSecurityServicePhysicalPathRequest does not match the default value (GetCYBEVANSecurityServicePhysicalPath)
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/GetCYBEVANSecurityServicePhysicalPath", ReplyAction="http://tempuri.org/I_CYBEVANService/GetCYBEVANSecurityServicePhysicalPathResponse")]
      GetCYBEVANSecurityServicePhysicalPathResponse GetCYBEVANSecurityServicePhysicalPath(GetCYBEVANSecurityServicePhysicalPathRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/GetCYBEVANSecurityServicePhysicalPath", ReplyAction="http://tempuri.org/I_CYBEVANService/GetCYBEVANSecurityServicePhysicalPathResponse")]
      System.Threading.Tasks.Task<GetCYBEVANSecurityServicePhysicalPathResponse> GetCYBEVANSecurityServicePhysicalPathAsync(GetCYBEVANSecurityServicePhysicalPathRequest request);
      
      // CODEGEN: Generating message contract since the wrapper name (ActivateLicenseRequest) of message ActivateLicenseRequest does not match the default value (ActivateLicense)
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/ActivateLicense", ReplyAction="http://tempuri.org/I_CYBEVANService/ActivateLicenseResponse")]
      ActivateLicenseResponse ActivateLicense(ActivateLicenseRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/ActivateLicense", ReplyAction="http://tempuri.org/I_CYBEVANService/ActivateLicenseResponse")]
      System.Threading.Tasks.Task<ActivateLicenseResponse> ActivateLicenseAsync(ActivateLicenseRequest request);
      
      // CODEGEN: Generating message contract since the wrapper name (DecreaseAvailableAuthorizationForLicenseRequest) of message DecreaseAvailableAuthorizationForLicenseRequest does not match the default value (DecreaseAvailableAuthorizationForLicense)
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/DecreaseAvailableAuthorizationForLicense", ReplyAction="http://tempuri.org/I_CYBEVANService/DecreaseAvailableAuthorizationForLicenseResponse" +
          "")]
      DecreaseAvailableAuthorizationForLicenseResponse DecreaseAvailableAuthorizationForLicense(DecreaseAvailableAuthorizationForLicenseRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/DecreaseAvailableAuthorizationForLicense", ReplyAction="http://tempuri.org/I_CYBEVANService/DecreaseAvailableAuthorizationForLicenseResponse" +
          "")]
      System.Threading.Tasks.Task<DecreaseAvailableAuthorizationForLicenseResponse> DecreaseAvailableAuthorizationForLicenseAsync(DecreaseAvailableAuthorizationForLicenseRequest request);
      
      // CODEGEN: Generating message contract since the wrapper name (ExtendLicenseRequest) of message ExtendLicenseRequest does not match the default value (ExtendLicense)
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/ExtendLicense", ReplyAction="http://tempuri.org/I_CYBEVANService/ExtendLicenseResponse")]
      ExtendLicenseResponse ExtendLicense(ExtendLicenseRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/ExtendLicense", ReplyAction="http://tempuri.org/I_CYBEVANService/ExtendLicenseResponse")]
      System.Threading.Tasks.Task<ExtendLicenseResponse> ExtendLicenseAsync(ExtendLicenseRequest request);

      // CODEGEN: Generating message contract since the wrapper name (KillCodeRequest) of message KillCodeRequest does not match the default value (KillCode)
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/KillCode", ReplyAction="http://tempuri.org/I_CYBEVANService/KillCodeResponse")]
      KillCodeResponse KillCode(KillCodeRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/KillCode", ReplyAction="http://tempuri.org/I_CYBEVANService/KillCodeResponse")]
      System.Threading.Tasks.Task<KillCodeResponse> KillCodeAsync(KillCodeRequest request);
      
      // CODEGEN: Generating message contract since the wrapper name (IsPieceOfBaseCodeValidRequest) of message IsPieceOfBaseCodeValidRequest does not match the default value (IsPieceOfBaseCodeValid)
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/IsPieceOfBaseCodeValid", ReplyAction="http://tempuri.org/I_CYBEVANService/IsPieceOfBaseCodeValidResponse")]
      IsPieceOfBaseCodeValidResponse IsPieceOfBaseCodeValid(IsPieceOfBaseCodeValidRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/IsPieceOfBaseCodeValid", ReplyAction="http://tempuri.org/I_CYBEVANService/IsPieceOfBaseCodeValidResponse")]
      System.Threading.Tasks.Task<IsPieceOfBaseCodeValidResponse> IsPieceOfBaseCodeValidAsync(IsPieceOfBaseCodeValidRequest request);
      
      // CODEGEN: Generating message contract since the wrapper name (IsBaseCodeInValidFormatRequest) of message IsBaseCodeInValidFormatRequest does not match the default value (IsBaseCodeInValidFormat)
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/IsBaseCodeInValidFormat", ReplyAction="http://tempuri.org/I_CYBEVANService/IsBaseCodeInValidFormatResponse")]
      IsBaseCodeInValidFormatResponse IsBaseCodeInValidFormat(IsBaseCodeInValidFormatRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/IsBaseCodeInValidFormat", ReplyAction="http://tempuri.org/I_CYBEVANService/IsBaseCodeInValidFormatResponse")]
      System.Threading.Tasks.Task<IsBaseCodeInValidFormatResponse> IsBaseCodeInValidFormatAsync(IsBaseCodeInValidFormatRequest request);
      
      // CODEGEN: Generating message contract since the wrapper name (IsBaseCodeValidToUniqueLicenseActivationRequest) of message IsBaseCodeValidToUniqueLicenseActivationRequest does not match the default value (IsBaseCodeValidToUniqueLicenseActivation)
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/IsBaseCodeValidToUniqueLicenseActivati" +
          "on", ReplyAction="http://tempuri.org/I_CYBEVANService/IsBaseCodeValidToUniqueLicenseActivati" +
          "onResponse")]
      IsBaseCodeValidToUniqueLicenseActivationResponse IsBaseCodeValidToUniqueLicenseActivation(IsBaseCodeValidToUniqueLicenseActivationRequest request);
      
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/IsBaseCodeValidToUniqueLicenseActivati" +
          "on", ReplyAction="http://tempuri.org/I_CYBEVANService/IsBaseCodeValidToUniqueLicenseActivati" +
          "onResponse")]
      System.Threading.Tasks.Task<IsBaseCodeValidToUniqueLicenseActivationResponse> IsBaseCodeValidToUniqueLicenseActivationAsync(IsBaseCodeValidToUniqueLicenseActivationRequest request);
      
      // CODEGEN: Generating message contract since the wrapper name (Is64BitOSRequest) of message Is64BitOSRequest does not match the default value (Is64BitOS)
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/Is64BitOS", ReplyAction="http://tempuri.org/I_CYBEVANService/Is64BitOSResponse")]
      bool Is64BitOS();
      
      [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/I_CYBEVANService/Is64BitOS", ReplyAction="http://tempuri.org/I_CYBEVANService/Is64BitOSResponse")]
      System.Threading.Tasks.Task<bool> Is64BitOSAsync();
   }
}
