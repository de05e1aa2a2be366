namespace zenraVio.DataBase 
{
   /// <summary>
   /// Defines the database source will be used, either local or web.
   /// </summary>
    public enum DataBaseSource
    {
      /// <summary>
      /// Specifies local source.
      /// </summary>
        Local,

      /// <summary>
      /// Specifies web source.
      /// </summary>
        Web
    }
}
