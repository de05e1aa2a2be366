namespace zenraVio.Licensing
{
   /// <summary>
   /// Allows to specifies the kind of values to return, take care this filter 
   /// is related to field of Restriction license.
   /// </summary>
   public enum AllowFixedGuidUseFilter
   {
      /// <summary>
      /// All is zero, so an unset filter of this type means All.
      /// </summary>
      All = 0,
      Enabled = 1,
      Disabled = 2
   }
}
