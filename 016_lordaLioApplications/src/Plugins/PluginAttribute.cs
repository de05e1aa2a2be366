/*
 * Attribute that marks a class as a plugin and carries its name, description, module and licensed
 * flag. The plugin managers read only Name and Description from it when they build a PluginInfo.
 */
using System;

namespace lordaLio.Applications.Plugins
{
    /// <summary>
    /// AllowMultiple is false, so a class carries at most one, and the managers read the first
    /// entry that GetCustomAttributes returns.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple =false)]
    public sealed class PluginAttribute : Attribute 
    {
        private string pluginName;
        private string pluginDescription;
        private string module;
        private bool licensed;

        #region Constructor
        /// <summary>
        /// Arguments map by position to Name, Description, Module and Licensed, and none is
        /// checked, so nulls are stored as given.
        /// </summary>
        public PluginAttribute(
            string name,
            string description,
            string galvatecModule,
            bool licensed)
        {
            pluginName = name;
            pluginDescription = description;
            this.module = galvatecModule;
            this.licensed = licensed;
        }
        #endregion

        public bool Licensed
        {
            get { return this.licensed; }
            set { this.licensed = value;}
        }

        public string Module
        {
            get { return this.module; }
            set { this.module = value; }
        }

        public string Name
        {
            get { return this.pluginName; }
            set { this.pluginName = value; }
        }

        public string Description
        {
            get { return this.pluginDescription; }
            set { this.pluginDescription = value; }
        }
    }
}
