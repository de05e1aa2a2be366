/*
 * Update only new information or all; numbered from 1, zero matches neither.
 */
namespace zenraVio.Updating
{
   public enum UpdateMode
   {
      UpdateOnlyNewInformation = 1,
      UpdateAll = 2
   }
}
