using System;

namespace lordaLio.Applications.Plugins
{
    /// <summary>
    /// One per class. Its presence makes discovery produce a SettingsPluginInfo.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class SettingsPluginAttribute : Attribute
    {
        string group;
        string name;
        int sequence;

        #region Constructor
        /// <summary>
        /// The argument order is name, group, sequence. This differs from the order of the
        /// properties below.
        /// </summary>
        public SettingsPluginAttribute(
            string name,
            string group,
            int sequence)
        {
            this.name = name;
            this.group = group;
            this.sequence = sequence;
        }
	    #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the settings plugin group
        /// </summary>
        public string Group
        {
            get { return this.group; }
            set { this.group = value; }
        }

        /// <summary>
        /// Gets or sets the settings plugin name
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Gets or sets the settings plugin sequence
        /// </summary>
        public int Sequence
        {
            // This is the sort key used by GetSettingsPlugins, with lower values listed first.
            get { return this.sequence; }
            set { this.sequence = value; }
        }
	    #endregion
    }
}
