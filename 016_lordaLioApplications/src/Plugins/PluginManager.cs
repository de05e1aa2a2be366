/*
 * Finds classes that derive from Plugin and carry a PluginAttribute, describes each as a
 * PluginInfo, and creates instances of them. On first use the static constructor looks for
 * plugins.xml beside the entry assembly and loads it through LoadPlugins into the shared Plugins
 * list; without that file the list starts empty. The catalog path and GetPlugins both end in
 * TryGetPluginInfo(Type), which builds a SettingsPluginInfo when the class also has a
 * SettingsPluginAttribute. GetSettingsPlugins filters the shared list by group and orders the
 * matches by Sequence.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.XPath;

namespace lordaLio.Applications.Plugins
{
    /// <summary>
    /// Manages <see cref="Plugin"/>s : discovering them in assemblies, resolving their identity, creating their instances, and loading their catalog
    /// </summary>
    public static class PluginManager
    {
        #region Fields
        /// <summary>
        /// Filled once by the static constructor, and Plugins returns this same list, so every
        /// caller shares it and can change it.
        /// </summary>
        private static PluginInfoCollection plugins;
        #endregion

        #region [Constructor]
        static PluginManager()
        {
            string catalog = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "plugins.xml");
            if (File.Exists(catalog))
            {
                // An exception while parsing the catalog escapes the static constructor, and the
                // runtime then raises TypeInitializationException on every use of this class.
                plugins = LoadPlugins(catalog);
            }
            else
            {
                plugins = new PluginInfoCollection();
            }
        }
        #endregion

        public static PluginInfoCollection Plugins
        {
            get { return plugins; }
        }
        public static PluginInfoCollection GetPlugins(String assemblyFile)
        {
            //validate
            String extension = Path.GetExtension(assemblyFile);
            // Only the extension is checked, case-insensitively, so Tools.DLL passes and Tools.txt
            // throws before anything is loaded.
            if (!extension.Equals(".exe", StringComparison.CurrentCultureIgnoreCase) &&
                !extension.Equals(".dll", StringComparison.CurrentCultureIgnoreCase))
                throw new ArgumentException("exe or dll file expected.", "assemblyFile");

            // nuild a list
            PluginInfoCollection pluginInfoCollection = new PluginInfoCollection();
            // A bad image or a ReflectionTypeLoadException from GetTypes ends the scan before any
            // entry is added, so an empty list is returned; a missing file still throws.
            try
            {
                Assembly pluginsAssembly = Assembly.LoadFrom(assemblyFile);

                foreach (Type type in pluginsAssembly.GetTypes())
                {
                    PluginInfo info;

                    if (TryGetPluginInfo(type, out info))
                    {
                        pluginInfoCollection.Add(info);
                    }
                }
            }
            catch (ReflectionTypeLoadException)
            {
            }
            catch (BadImageFormatException)
            {
            }
            return pluginInfoCollection;
        }

        /// <summary>
        /// Reads every plugin element anywhere in the XML, using its assembly and type attributes;
        /// an entry whose DLL is missing or whose type is not a valid plugin is skipped silently.
        /// </summary>
        public static PluginInfoCollection LoadPlugins(String pluginFile)
        {
            string path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            PluginInfoCollection list = new PluginInfoCollection();
            XPathDocument doc = new XPathDocument(pluginFile);
            XPathNodeIterator iterator = doc.CreateNavigator().Select("//plugin");

            while (iterator.MoveNext())
            {
                string assembly = iterator.Current.GetAttribute("assembly", "");
                string type = iterator.Current.GetAttribute("type", "");

                // The attribute is an assembly name without extension, taken relative to the entry
                // assembly's folder, so assembly="Reports" becomes folder/Reports.dll.
                string assemblyFullPath = Path.Combine(path, assembly) + ".dll";

                PluginInfo info;
                if (File.Exists(assemblyFullPath) && TryGetPluginInfo(assemblyFullPath, type, out info))
                {
                    list.Add(info);
                }
            }

            return list;
        }

        /// <summary>
        /// Keeps SettingsPluginInfo entries whose Group equals the argument exactly (ordinal,
        /// case-sensitive), then sorts them by Sequence in ascending order.
        /// </summary>
        public static PluginInfoCollection GetSettingsPlugins(string group)
        {
            PluginInfoCollection collect = new PluginInfoCollection();

            foreach (PluginInfo info in plugins)
            {
                if (info is SettingsPluginInfo info2
                    && info2.Group == group)
                {
                    collect.Add(info);
                }
            }

            collect.Sort(delegate (PluginInfo a,PluginInfo b)
            {
                // Both casts succeed because only SettingsPluginInfo entries were collected.
                // Sequences 3 and 1 sort as 1, 3, and equal sequences may come out in any order.
                return (a as SettingsPluginInfo).Sequence - (b as SettingsPluginInfo).Sequence;
            });

            return collect;
        }
        
        private static Boolean TryGetPluginInfo(string assemblyFile, string pluginTypeName, out PluginInfo pluginInfo)
        {
            // With false and true, a missing type returns null instead of throwing, and letter
            // case in the name is ignored.
            Type pluginClass = Assembly.LoadFrom(assemblyFile).GetType(pluginTypeName, false, true); 

            if (pluginClass == null)
            {
                pluginInfo = null;
                return false;
            }
            return TryGetPluginInfo(pluginClass, out pluginInfo);
        }
        /// <summary>
        /// Accepts only types derived directly or indirectly from Plugin that carry a
        /// PluginAttribute; Plugin itself fails IsSubclassOf.
        /// </summary>
        internal static Boolean TryGetPluginInfo(Type pluginClass, out PluginInfo pluginInfo)
        {
            if (!pluginClass.IsSubclassOf(typeof(Plugin)))
            {
                pluginInfo = null;
                return false;
            }

            // Because inherit is false, the attribute must be declared on the class itself and not
            // on a base class.
            object[] attributes = pluginClass.GetCustomAttributes(typeof(PluginAttribute), false);

            // valid ?
            if (attributes != null && 
                attributes.Length > 0)
            {
                PluginAttribute attr = attributes[0] as PluginAttribute;

                // get settings plugin attribute
                PluginInfo info;
                // A SettingsPluginAttribute makes the entry a SettingsPluginInfo, which
                // GetSettingsPlugins can then find by group and sequence.
                var settingsAttributes = pluginClass.GetCustomAttributes(typeof(SettingsPluginAttribute), false);
                if(settingsAttributes != null && settingsAttributes.Length>0)
                {
                    SettingsPluginAttribute sattr = settingsAttributes[0] as SettingsPluginAttribute;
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
                // Stores the full file path of the assembly's manifest module, not the assembly's
                // display name.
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
        /// GetType here is case-sensitive and may return null, in which case null is returned.
        /// </summary>
        internal static PluginInfo GetPluginInfo(string assemblyPath, string pluginClass)
        {
            Type type = Assembly.LoadFrom(assemblyPath).GetType(pluginClass);
            if (type == null)
            {
                return null;
            }

            // A type that is found but is not a valid plugin also returns null, so callers cannot
            // tell the two cases apart.
            if (TryGetPluginInfo(type, out PluginInfo info))
            {
                return info;
            }

            return null;
        }

        public static Plugin CreatePlugin(PluginInfo pluginInfo)
        {
            return CreatePlugin(pluginInfo.Type);
        }
        /// <summary>
        /// Resolves the name like the catalog does, so "Reports" becomes folder/Reports.dll, and
        /// returns null when that file is absent.
        /// </summary>
        public static Plugin CreatePlugin(String assembly, String type)
        {
            string path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            string assemblyFullPath = Path.Combine(path, assembly) + ".dll";
            if (File.Exists(assemblyFullPath))
            {
                // The direct cast throws if the object is not a Plugin, and CreateInstanceFrom
                // throws if the type is missing.
                return (Plugin)Activator.CreateInstanceFrom(assemblyFullPath, type).Unwrap();
            }
            return null;
        }
        private static Plugin CreatePlugin(Type pluginType)
        {
            // Needs a public parameterless constructor; the as cast yields null for a type that
            // does not derive from Plugin.
            return Activator.CreateInstance(pluginType) as Plugin;
        }

    }
}
