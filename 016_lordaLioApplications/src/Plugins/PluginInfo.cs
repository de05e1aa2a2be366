using System;

namespace lordaLio.Applications.Plugins
{
    /// <summary>
    /// Contains information about a Plugin available in an assembly
    /// </summary>
    public class PluginInfo
    {
        /// <summary>
        /// Set by discovery to the loaded class. CreatePlugin(PluginInfo) depends on it being
        /// non-null.
        /// </summary>
        private Type pluginType;
        private string pluginName;
        private string assemblyPath;
        private string typeName;
        private string description;
        private string module;
        private bool licensed;

        /// <summary>
        /// Discovery never sets this value, so it defaults to false unless a caller assigns it.
        /// </summary>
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

        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Gets the name of the Plugin
        /// </summary>
        /// <value>The name of the Plugin.</value>
        public string Name
        {
            get { return this.pluginName; }
            // Internal setter, so only discovery in this assembly fills the name.
            internal set { this.pluginName = value; }
        }
        /// <summary>
        /// Gets the path of the Plugin's assembly
        /// </summary>
        /// <value>path of the Plugin's assembly.</value>
        public string Assembly
        {
            get { return this.assemblyPath; }
            // Holds the full path of the manifest module, for example the absolute path to the
            // add-in's dll.
            internal set { this.assemblyPath = value; }
        }
        /// <summary>
        /// Gets the name of the type of the Plugin implementation
        /// </summary>
        /// <value>The name of the type.</value>
        public string TypeName
        {
            get { return this.typeName; }
            // The discovery methods never assign TypeName, so it stays null for the entries they
            // build.
            internal set { this.typeName = value; }
        }
        /// <summary>
        /// Gets the <see cref="System.Type"/> of the Plugin implementation when the assembly has been loaded
        /// </summary>
        /// <value>The <see cref="System.Type"/>.</value>
        public Type Type
        {
            get { return this.pluginType; }
            internal set { this.pluginType = value; }
        }
    }
}
