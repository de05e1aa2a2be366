/*
 * Setup modes; Client is 0, so it is the default, not Unknown.
 */
namespace zenraVio.Setup
{

   public enum InstallationMode
   {
      Unknown = -1,
      Office = 1,
      Client = 0,
      Server = 2
   }
}
