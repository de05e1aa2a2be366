namespace zenraVio.Updating
{
   /// <summary>
   /// Enumerae the types and options to show product information.
   /// </summary>
   public enum ProductInfoShowOption
   {
      /// <summary>
      /// Always show release notes.
      /// </summary>
      ShowAllways,
      /// <summary>
      /// Show new release notes information, new notes.
      /// </summary>
      ShowOnlyNewInfo
   }
}
