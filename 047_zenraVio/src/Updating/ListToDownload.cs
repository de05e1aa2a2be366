/*
 * Selects all modules (0, the default) or update modules (1).
 */
namespace zenraVio.Updating
{
   public enum ListToDownload
   {
      kAllModules = 0,
      kUpdateModules = 1
   }
}
