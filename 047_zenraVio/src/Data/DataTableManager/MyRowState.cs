namespace zenraVio.Data.DataTableManager
{
   /// <summary>
   /// Serves as enumeration to specifies what type of row state mode the newest 
   /// row test.
   /// </summary>
   public enum MyRowState
   {
      /// <summary>
      /// Default is zero, so an unset field of this type reads as Default.
      /// </summary>
      Default, Modified, Unknown
   }

}
