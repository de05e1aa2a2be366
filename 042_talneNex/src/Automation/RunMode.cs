/*
 * Lists how a run was started, with Unknown as the default value.
 */
namespace talneNex.Automation
{
    public enum RunMode
    {
        Unknown,
        ByWebSetup,
        ByExternalApp
    }
}
