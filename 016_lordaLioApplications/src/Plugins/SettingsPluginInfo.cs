using System;

namespace lordaLio.Applications.Plugins
{
    /// <summary>
    /// Contains information about a SettingPlugin 
    /// </summary>
    public class SettingsPluginInfo : PluginInfo
    {
        #region Fields
        private String group;
        private String settingsName;
        private int sequence;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the sequence of the plugin used as additional identifier in the settings UI
        /// </summary>
        public int Sequence
        {
            // Items are ordered ascending by this value. Equal values leave the order unspecified,
            // because List.Sort is not stable.
            get { return this.sequence; }
            internal set { this.sequence = value; }
        }
        /// <summary>
        /// Gets or sets the name used in the settings UI
        /// </summary>
        public string SettingsName
        {
            get { return this.settingsName; }
            internal set { this.settingsName = value; }
        }
        /// <summary>
        /// Gets or sets the grouping identifier used in the settings UI
        /// </summary>
        public string Group
        {
            get { return this.group; }
            // Matched exactly, case-sensitively, when a settings group is requested.
            internal set { this.group = value; }
        }
	    #endregion
    }
}
