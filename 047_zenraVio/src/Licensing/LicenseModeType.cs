/*
 * License modes numbered from 1; zero, the default, matches no member.
 */
namespace zenraVio.Licensing
{
   public enum LicenseModeType
   {
      NORMAL = 1,
      RENTAL = 2,
      TRIAL = 3,
      SITE = 4
   }
}
