/*
 * Filter over logging tries: All (0, the default), Failed or Successful.
 */
namespace zenraVio.Logging
{
   public enum LoggingTryType
   {
      All = 0,
      Failed = 1,
      Successful = 2
   }
}
