namespace zenraVio.Licensing
{
   /// <summary>
   /// Enumeration that describes which kind of site license thwill be taking into account in the internal code.
   /// </summary>
   public enum SiteLicenseStateFilter
   {
      /// <summary>
      /// Unlike the other filters, All is 2 here and zero means Assigned.
      /// </summary>
      Assigned = 0,
      Unassigned = 1,
      All = 2
   }
}
