/*
 * Generic form of the plugin manager that accepts classes derived from T instead of Plugin. Each
 * instance starts with an empty list, which grows with every GetPlugins call and follows the same
 * attribute rules: a PluginAttribute is required, and a SettingsPluginAttribute produces a
 * SettingsPluginInfo. It reads no catalog file. The CreatePlugin overloads return default(T)
 * instead of throwing when a type does not derive from T.
 */
using System;
using System.IO;
using System.Reflection;

namespace lordaLio.Applications.Plugins
{
    /// <summary>
    /// Manages plugins of type <typeparamref name="T"/> : discovering them in assemblies, resolving their identity and creating their instances
    /// </summary>
    public class PluginManager<T>
    {
        #region Fields
        /// <summary>
        /// Grows across GetPlugins calls, so scanning the same assembly twice adds duplicate
        /// entries.
        /// </summary>
        private PluginInfoCollection plugins;
        #endregion

        #region [Constructor]
        public PluginManager()
        {
            this.plugins = new PluginInfoCollection();
        }
	    #endregion

        #region Properties
        public PluginInfoCollection Plugins
        {
            get{ return plugins; }
        }
	    #endregion

        #region Private methods
        /// <summary>
        /// GetType(name, false, true) returns null for a missing type instead of throwing, and
        /// ignores letter case.
        /// </summary>
        private Boolean TryGetPluginInfo(string assemblyFile, string pluginTypeName, out PluginInfo pluginInfo)
        {
            Type pluginClass = Assembly.LoadFrom(assemblyFile).GetType(pluginTypeName, false, true); 

            if (pluginClass == null)
            {
                pluginInfo = null;
                return false;
            }
            return TryGetPluginInfo(pluginClass, out pluginInfo);
        }
        private Boolean TryGetPluginInfo(Type pluginClass, out PluginInfo pluginInfo)
        {
            // T has to be a base class to match, because IsSubclassOf is false for T itself and
            // for interfaces that T might name.
            if (!pluginClass.IsSubclassOf(typeof(T)))
            {
                pluginInfo = null;
                return false;
            }

            // Because inherit is false, the attribute must sit on the class itself.
            object[] attributes = pluginClass.GetCustomAttributes(typeof(PluginAttribute), false);

            // valid ?
            if (attributes != null && 
                attributes.Length > 0)
            {
                PluginAttribute attr = attributes[0] as PluginAttribute;

                // get settings plugin attribute
                PluginInfo info;
                var attributes2 = pluginClass.GetCustomAttributes(typeof(SettingsPluginAttribute), false);
                if (attributes2 != null && attributes2.Length > 0)
                {
                    SettingsPluginAttribute sattr = attributes2[0] as SettingsPluginAttribute;
                    info = new SettingsPluginInfo
                    {
                        Group = sattr.Group,
                        Sequence = sattr.Sequence,
                        SettingsName = sattr.Name
                    };
                }
                else
                {
                    info = new PluginInfo();
                }

                info.Type = pluginClass;
                // Full file path of the assembly's manifest module.
                info.Assembly = pluginClass.Assembly.ManifestModule.FullyQualifiedName;
                info.Name = attr.Name;
                info.Description = attr.Description;
                pluginInfo = info;
                return true;
            }

            pluginInfo = null;
            return false;
        }

        /// <summary>
        /// A type that is found but does not derive from T or lacks a PluginAttribute also gives
        /// null.
        /// </summary>
        private PluginInfo GetPluginInfo(string assemblyPath, string pluginClass)
        {
            // GetType here is case-sensitive and may return null, unlike the three-argument lookup
            // above; null is then returned.
            Type type = Assembly.LoadFrom(assemblyPath).GetType(pluginClass);
            if (type == null)
            {
                return null;
            }

            PluginInfo info;
            if (TryGetPluginInfo(type, out info))
            {
                return info;
            }

            return null;
        }


	    #endregion

	    /// <summary>
	    /// Relies on Type, which discovery sets, and returns default(T) if that type does not
	    /// derive from T.
	    /// </summary>
	    public T CreatePlugin(PluginInfo pluginInfo)
        {
            return CreatePlugin(pluginInfo.Type);
        }
        public T CreatePlugin(String assembly, String type)
        {
            string path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            string assemblyFullPath = Path.Combine(path, assembly) + ".dll";
            if (File.Exists(assemblyFullPath))
            {
                // The path is resolved against the entry assembly's folder with .dll appended, so
                // "Reports" becomes folder/Reports.dll.
                object obj = Activator.CreateInstanceFrom(assemblyFullPath, type).Unwrap();

                // The check runs after construction, so the object's constructor has already run
                // even when default(T) is returned.
                if (obj.GetType().IsSubclassOf(typeof(T)))
                {
                    return (T)obj;
                }
            }
            return default(T);
        }
        public T CreatePlugin(Type pluginType)
        {
            if (pluginType.IsSubclassOf(typeof(T)))
            {
                // Activator needs a public parameterless constructor and throws without one.
                return (T)Activator.CreateInstance(pluginType);
            }
            return default(T);
        }

        /// <summary>
        /// Adds every matching type to the instance list. A ReflectionTypeLoadException from
        /// GetTypes is thrown before the loop, so that assembly adds nothing.
        /// </summary>
        public void GetPlugins(Assembly assembly)
        {
            try
            {
                foreach (Type type in assembly.GetTypes())
                {
                    PluginInfo info;

                    if (TryGetPluginInfo(type, out info))
                    {
                        plugins.Add(info);
                    }
                }
            }
            catch (ReflectionTypeLoadException)
            {
            }
            catch (BadImageFormatException)
            {
            }
        }
        /// <summary>
        /// Checks only the extension, case-insensitively. Errors from LoadFrom, such as a missing
        /// file, are raised here outside the try block and are not caught.
        /// </summary>
        public void GetPlugins(String assemblyFile)
        {
            //validate
            String extension = Path.GetExtension(assemblyFile);
            if (!extension.Equals(".exe", StringComparison.CurrentCultureIgnoreCase) &&
                !extension.Equals(".dll", StringComparison.CurrentCultureIgnoreCase))
                throw new ArgumentException("exe or dll file expected.", "assemblyFile");

            // nuild a list
            Assembly pluginsAssembly = Assembly.LoadFrom(assemblyFile);
            GetPlugins(pluginsAssembly);
        }
    }
}
