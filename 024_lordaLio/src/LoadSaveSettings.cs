/*
 * Possible outcomes of loading settings, including failure.
 */
namespace lordaLio
{
  public enum LoadSaveSettings
  {
    LoadedOnlyDefaultValues,
    LoadedFromSettingsFile,
    LoadedDefaultandOverrideSavedSettings,
    ErrorLoading,
  }
}
