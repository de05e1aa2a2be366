namespace zenraVio.Licensing
{
   /// <summary>
   /// Types for license activation filter.
   /// </summary>
   public enum LicenseActivationFilter
   {
      /// <summary>
      /// All is zero, so an unset filter of this type means All.
      /// </summary>
      All = 0,
      Active = 1,
      Inactive = 2
   }
}
