/*
 * Account kinds; UNKNOWN is 0 and so the default value.
 */
namespace zenraVio.Users
{
   public enum AccountTypeList
   {
      CUSTOMER = 1,
      DEVELOPER = 2,
      UNKNOWN = 0
   }
}
