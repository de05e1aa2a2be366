namespace zenraVio.Text
{
   /// <summary>
   /// Defines the serach type for a key.
   /// </summary>
   public enum SearchType
   {
      /// <summary>
      /// ByName is zero, so it is the default search type.
      /// </summary>
      ByName = 0,
      ByPrefix = 1
   }
}
