namespace zenraVio.Updating.LocalServer
{
   /// <summary>
   /// Registry key names to local server paths represented as a enumeration.
   /// </summary>
   public enum RegKeyNameToLocalServerPath
   {
      /// <summary>
      /// DOWNLOAD_LOCAL_SERVER_PATH is zero and UPLOAD_LOCAL_SERVER_PATH is one, in declaration
      /// order.
      /// </summary>
      DOWNLOAD_LOCAL_SERVER_PATH,
      UPLOAD_LOCAL_SERVER_PATH
   }
}
