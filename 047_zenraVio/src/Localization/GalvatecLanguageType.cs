/*
 * Language build kinds: Debug (0, the default) or Official (1).
 */
namespace zenraVio.Localization
{
   public enum GalvatecLanguageType
   {
      Debug = 0,
      Official = 1
   }
}
