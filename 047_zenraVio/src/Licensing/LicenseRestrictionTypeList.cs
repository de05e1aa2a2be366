namespace zenraVio.Licensing
{
   /// <summary>
   /// Types of restrictions are allow an activation code. For now this enumeration has been used as restriction 
   /// run in adschedulerservice, pagenerate service.
   /// </summary>
   public enum LicenseRestrictionTypeList
   {
      /// <summary>
      /// NONE is 1, not 0, so an unset value matches no member.
      /// </summary>
      NONE = 1,
      TIME_LIMITED = 2,
      RUN_LIMITED = 3
   }
}
