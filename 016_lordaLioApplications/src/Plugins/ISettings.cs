using System;
using lordaLio.Collections;

namespace lordaLio.Applications.Plugins
{
    /// <summary>
    /// Summary description for ISettings.
    /// </summary>
    [Obsolete("ISettings has now been implemented in galvatecSystem. New usage should use that. Existing usage will be migrated on a case by case basis.")]
    public interface ISettings
    {
        /// <summary>
        /// Gets the <see cref="IMapObject"/> containing the current application Settings
        /// </summary>
        IMapObject Settings{ get; }
        /// <summary>
        /// occurs when the Settings has changed
        /// </summary>
        event EventHandler SettingsChanged;
    }


}
