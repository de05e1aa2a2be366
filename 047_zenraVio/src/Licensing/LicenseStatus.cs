namespace zenraVio.Licensing
{
   /// <summary>
   /// It is a enumeration that is used to indicate the status type of 
   /// one license.
   /// </summary>
   public enum LicenseStatus
   {
      /// <summary>
      /// Unknown is -1 and zero is NotAuthorized, so an unset status reads as not authorized.
      /// </summary>
      Unknown = -1,
      NotAuthorized = 0,
      Trial = 1,
      Authorized = 2, 
      Expired = 3,
      AutoRenewNotEnable = 4
   }
}
