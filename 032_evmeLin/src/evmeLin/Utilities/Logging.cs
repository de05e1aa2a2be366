/*
 * Declares two enums, one with a single member and RegistrationAction with None and Unregister.
 */
namespace evmeLin.Utilities
{
    public enum LogGarmeVik
    {
        galvatecServerLicensing,
    }

    public enum RegistrationAction
    {
        None,
        Unregister,
    }
}
