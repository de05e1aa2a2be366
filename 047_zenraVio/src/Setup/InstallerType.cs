/*
 * Setup or Bundle installer; Unknown is 0 and therefore the default.
 */
namespace zenraVio.Setup
{

   public enum InstallerType
   {
      Setup = 1,
      Bundle = 2,

      Unknown = 0
   }
}
