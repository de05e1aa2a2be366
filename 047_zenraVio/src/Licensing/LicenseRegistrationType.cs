/*
 * Registration request kinds; ActivateLicense, valued 0, is the default.
 */
namespace zenraVio.Licensing
{
   public enum LicenseRegistrationType
   {
      ActivateLicense = 0,
      ExtendLicense = 1,
      RequestActivationCode = 2
   }
}
