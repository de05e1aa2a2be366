namespace zenraVio.Network
{
   /// <summary>
   /// Defines the kind of protocol to use when accessing servers.
   /// </summary>
   public enum HttpProtocol
   {
      /// <summary>
      /// Unknown is zero, so it is the value of an unset field.
      /// </summary>
      Http = 1,
      Https = 2,
      Unknown = 0
   }
}
