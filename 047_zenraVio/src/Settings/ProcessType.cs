namespace zenraVio.Settings
{
   /// <summary>
   /// This enumeration provides the neccesary information to know which kind of 
   /// operation ( write data ) is to performe in the case of customer settings.
   /// </summary>
   public enum ProcessType
   {
      /// <summary>
      /// Is to add a new print process type ( written out )
      /// </summary>
      Create,

      /// <summary>
      /// Removes a print process type.
      /// </summary>
      Delete,

      /// <summary>
      /// Is to update a print process type.
      /// </summary>
      Update,

      /// <summary>
      /// Unknown value.
      /// </summary>
      Unknown
   }
}
