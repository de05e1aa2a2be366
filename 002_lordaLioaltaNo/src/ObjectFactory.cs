/*
 * Resolves type names to System.Type objects and builds instances of them through reflection.
 * Assemblies are registered once by full name onto a static stack, which CreateType searches
 * newest first after checking a name-to-type cache and the assembly that produced the last match.
 * The overloads that take an assembly register it before resolving. Unless told to use only that
 * assembly, they also register its references and every assembly already in the AppDomain, and
 * they set the shared OnlyUseOneAssembly and LastAssemblyUsed fields that later lookups read.
 * CreateInstance(Type) uses a parameterless constructor when one exists and otherwise tries each
 * constructor with placeholder arguments, recursing for class-typed parameters. All state is
 * static and shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace lordaLio.altaNo
{
    public static class ObjectFactory
    {
        #region Private Members

        private static LogHelper LogHelper = new LogHelper(typeof (ObjectFactory));
        /// <summary>
        /// Set in a finally block, so the AppDomain scan is attempted at most once even if it
        /// fails.
        /// </summary>
        private static bool loadedAppDomainAssemblies = false;

        /// <summary>
        /// Keys are the full names of registered assemblies and stop an assembly from being loaded
        /// or registered twice; each value is a class name from that assembly.
        /// </summary>
        private static Dictionary<string, string> LoadedAssemblyNames = new Dictionary<string, string>();
        /// <summary>
        /// Types found by name; once cached, a name resolves without any assembly search, whatever
        /// the single-assembly setting.
        /// </summary>
        private static Dictionary<string, Type> classNameTypeCash = new Dictionary<string, Type>();
        /// <summary>
        /// Full names of classes whose constructor arguments are being built, used to avoid
        /// recursing into them again.
        /// </summary>
        private static HashSet<string> typesUnderConstruction = new HashSet<string>();
        /// <summary>
        /// Enumerated from the most recently pushed assembly down to the first.
        /// </summary>
        private static Stack<Assembly> Assemblies = new Stack<Assembly>();
        private static Assembly LastAssemblyUsed;
        private static AssemblyName LastUsedAssembly;
        /// <summary>
        /// Stays as set by the last LoadAssemblies call, so it also governs later CreateType calls
        /// that pass only a name.
        /// </summary>
        private static bool OnlyUseOneAssembly;

        private static void LoadAppDomainAssemblies()
        {
            // An unloaded AppDomain is logged and left unscanned; any other exception propagates.
            try
            {
                if (!loadedAppDomainAssemblies)
                {
                    ReadLoadAppDomainAssemblies();
                }
            }
            catch (AppDomainUnloadedException e)
            {
                LogHelper.Log.Error("The operation is attempted on an unloaded application domain: + \n" +
                                          e.Message);
                return;
            }
            finally
            {
                loadedAppDomainAssemblies = true;
            }
        }

        internal static void ReadLoadAppDomainAssemblies()
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Assemblies that are already registered, or that have no loadable types, are
                // skipped by RegisterAssembly.
                RegisterAssembly(a);
            }
        }

        public static object CreateInstance(string typeFullName, Assembly assembly)
        {
            if (typeFullName == null || assembly == null)
            {
                return null;
            }


            return CreateInstance(typeFullName, assembly, false);
        }

        public static object CreateInstance(string typeFullName, Assembly assembly, bool onlyUseThisAssembly)
        {
            if (typeFullName == null || assembly == null)
            {
                return null;
            }

            // The assemblies are registered first so that the name-only lookup below can find the
            // type in them.
            LoadAssemblies(typeFullName, assembly, onlyUseThisAssembly);
            return CreateInstance(typeFullName);
        }

        /// <summary>
        /// Order matters: the AppDomain scan and the single-assembly flag must be in place before
        /// LoadAssembly, which reads the flag to decide whether to load references.
        /// LastAssemblyUsed is overwritten only in single-assembly mode; otherwise it keeps the
        /// assembly of the previous match.
        /// </summary>
        private static void LoadAssemblies(string typeFullName, Assembly assembly, bool onlyUseThisAssembly)
        {
            if (string.IsNullOrEmpty(typeFullName) || assembly == null)
            {
                return;
            }

            if (!onlyUseThisAssembly)
            {
                LoadAppDomainAssemblies();
            }

            OnlyUseOneAssembly = onlyUseThisAssembly;
            if (onlyUseThisAssembly)
            {
                LastAssemblyUsed = assembly;
            }
            LoadAssembly(typeFullName, assembly);
        }

        public static object CreateInstance(Type classType, Assembly assembly)
        {
            if (classType == null || assembly == null)
            {
                return null;
            }

            LoadAssemblies(classType.FullName, assembly, false);

            return CreateInstance(classType);
        }

        public static object CreateInstance(Type classType, Assembly assembly, bool onlyUseThisAssembly)
        {
            if (classType == null || assembly == null)
            {
                return null;
            }

            LoadAssemblies(classType.FullName, assembly, onlyUseThisAssembly);

            return CreateInstance(classType);
        }

        /// <summary>
        /// Example: for a class Foo whose only constructor is Foo(string s, int n, Bar b), the
        /// attempt passes an empty string, 0, and a Bar built the same way, or null if Bar cannot
        /// be resolved or created.
        /// </summary>
        public static object CreateInstance(Type classType)
        {
            if (classType == null)
            {
                return null;
            }

            if (classType.IsValueType)
            {
                // Value types cannot have a default constructor, since they are value 
                // types therefore we need to call the Activator utility to create an instance.
                return Activator.CreateInstance(classType);
            }

            // We have a class type
            // Get the default Ctor
            var info = classType.GetConstructor(BindingFlags.Public |
                                                BindingFlags.NonPublic |
                                                BindingFlags.Instance, null,
                new Type[0], // types of parameters
                null);

            if (info != null)
            {
                // Yes found it
                return info.Invoke(null);
            }


            // We need to get the class ctor that has the fewest parameters number and attempt to invoke it with sensible parameters. 
            var constructors = classType.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            if (constructors == null)
            {
                return null;
            }

            // We will just attempt to get as many ctor's as possible
            // We will attempt the ctor's until we find a match.
            foreach (var ctorInfo in constructors)
            {
                // Placeholder arguments are an empty string for strings, the default value for
                // value types, a recursively created instance for other classes, and null for
                // interfaces and anything else.
                var parameters = new List<object>();
                foreach (var parameterInfo in ctorInfo.GetParameters())
                {
                    // We will handle only the most obvious simple value types, integers, doubles, strings etc
                    if (parameterInfo.ParameterType == typeof (String))
                    {
                        parameters.Add(string.Empty);
                    }
                    else if (parameterInfo.ParameterType.IsValueType)
                    {
                        object valueTypeParameterInstance = Activator.CreateInstance(parameterInfo.ParameterType);
                        parameters.Add(valueTypeParameterInstance);
                    }
                    else if (parameterInfo.ParameterType.IsClass)
                    {
                        // A parameter of the class's own type, or of a class already being built
                        // further up the recursion, gets null instead of recursing. The current
                        // class is marked while its argument is created and unmarked in finally,
                        // even if that creation throws.
                        if (classType.FullName != parameterInfo.ParameterType.FullName &&
                            !typesUnderConstruction.Contains(parameterInfo.ParameterType.FullName))
                        {
                            typesUnderConstruction.Add(classType.FullName);
                            try
                            {
                                // Goes back through type-name resolution, so a parameter type that
                                // cannot be found yields a null argument.
                                parameters.Add(CreateInstance(parameterInfo.ParameterType.FullName));
                            }
                            finally
                            {
                                typesUnderConstruction.Remove(classType.FullName);
                            }
                        }
                        else
                        {
                            parameters.Add(null);
                        }
                    }
                    else
                    {
                        parameters.Add(null);
                    }
                }

                // We need to attempt the  invokation
                object instance;
                try
                {
                    // Only TargetInvocationException, which wraps an exception thrown by the
                    // constructor body, moves on to the next constructor; other exceptions from
                    // Invoke propagate to the caller.
                    instance = ctorInfo.Invoke(parameters.ToArray());
                }
                catch (TargetInvocationException)
                {
                    continue;
                }

                // on success return
                if (instance != null)
                {
                    return instance;
                }
                // on failure continue with next perhaps less sophisticated ctor ;)    
            }

            // Reached when every constructor threw.
            return null;
        }

        public static object CreateInstance(string typeFullName)
        {
            if (typeFullName == null)
            {
                return null;
            }

            return CreateInstance(CreateType(typeFullName));
        }

        private static void LoadAssembly(string className, Assembly assembly)
        {
            // It is OK not to have assembly
            if (className == null || assembly == null)
            {
                return;
            }

            // Once an assembly is registered, its references are not revisited.
            if (LoadedAssemblyNames.ContainsKey(assembly.FullName))
            {
                // Already
                return;
            }

            if (assembly != null && !string.IsNullOrEmpty(className))
            {
                // References are loaded first, so they are pushed before the assembly itself and
                // are therefore searched after it.
                if (!OnlyUseOneAssembly)
                {
                    foreach (var name in assembly.GetReferencedAssemblies())
                    {
                        LoadAssemblyToAppDomain(className, name.FullName);
                    }
                }
                LoadAssemblyToAppDomain(className, assembly.FullName);
            }
        }

        private static void LoadAssembly(Assembly assembly)
        {
            if (assembly != null)
            {
                foreach (var name in assembly.GetReferencedAssemblies())
                {
                    LoadAssemblyToAppDomain(name.FullName);
                }
                LoadAssemblyToAppDomain(assembly.FullName);
            }
        }

        private static void LoadAssemblyToAppDomain(string fullName)
        {
            // Loads by full name only when the assembly is not yet registered; registration then
            // records the name of the first loadable type.
            if (!LoadedAssemblyNames.ContainsKey(fullName))
            {
                RegisterAssembly(Assembly.Load(fullName));
            }
        }

        private static void LoadAssemblyToAppDomain(string className, string fullName)
        {
            if (!LoadedAssemblyNames.ContainsKey(fullName))
            {
                try
                {
                    // A load failure is rethrown wrapped with the assembly name and nothing is
                    // recorded, so a later call tries the load again.
                    var assembly = Assembly.Load(fullName);
                    RegisterAssembly(className, assembly);
                }
                catch (Exception e)
                {
                    // Throw this failure along.
                    throw new Exception("ObjectFactory: could not load assembly Assembly.Load(" + fullName + ");", e);
                }
            }
        }

        /// <summary>
        /// Records the assembly under its full name and pushes it onto the search stack; a second
        /// call for the same name is ignored.
        /// </summary>
        private static void RegisterAssembly(string className, Assembly assembly)
        {
            if (!LoadedAssemblyNames.ContainsKey(assembly.FullName))
            {
                LoadedAssemblyNames.Add(assembly.FullName, className);
                if (assembly != null)
                {
                    Assemblies.Push(assembly);
                }
            }
        }

        /// <summary>
        /// The first type's full name serves as the class name recorded for the assembly. An
        /// assembly with no loadable types is not registered and so is never searched.
        /// </summary>
        private static void RegisterAssembly(Assembly assembly)
        {
            if (assembly == null)
            {
                return;
            }

            if (LoadedAssemblyNames.ContainsKey(assembly.FullName))
            {
                return;
            }
            Type[] types = null;

            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                LogHelper.Log.Error("The assembly " + assembly.FullName +
                                          " contains one or more types that cannot be loaded. \n" + e.Message);
                // Registered with the types that do load (under Mono the library's WPF types do
                // not), so its references are not loaded one by one later.
                types = e.Types.Where(t => t != null).ToArray();
            }

            if (types != null && types.Length > 0)
            {
                RegisterAssembly(types.First().FullName, assembly);
            }
        }

        public static Type CreateType(string typeFullName, Assembly assembly)
        {
            return CreateType(typeFullName, assembly, false);
        }

        public static Type CreateType(string typeFullName, Assembly assembly, bool onlyUseThisAssembly)
        {
            LoadAssemblies(typeFullName, assembly, onlyUseThisAssembly);
            return CreateType(typeFullName);
        }

        /// <summary>
        /// Lookup order is the cache, then LastAssemblyUsed, then, outside single-assembly mode,
        /// the one-time AppDomain scan and the whole stack. In single-assembly mode, a name missing
        /// from LastAssemblyUsed returns null without touching other assemblies.
        /// </summary>
        public static Type CreateType(string typeFullName)
        {
            if (classNameTypeCash.ContainsKey(typeFullName))
            {
                return classNameTypeCash[typeFullName];
            }

            // Maybe the last used assembly contains it, as classes tend to cluster together.
            if(LastAssemblyUsed != null)
            {
                Type t = GetClassType(typeFullName, LastAssemblyUsed);
                if(t != null)
                {
                    return t;
                }
            }

            // We should only use one assembly as the search space of the class?
            if (OnlyUseOneAssembly)
            {
                return null;
            }

            // The AppDomain's assemblies are registered on the first search, so a first call by
            // type name alone finds the type too.
            LoadAppDomainAssemblies();
            foreach (var assembly in Assemblies)
            {
                Type t = GetClassType(typeFullName, assembly);
                if (t != null)
                {
                    LastAssemblyUsed = assembly;
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the class type.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <param name="assembly">The assembly.</param>
        /// <returns></returns>
        private static Type GetClassType(string className, Assembly assembly)
        {
            // Returns null rather than throwing when the type is absent; a hit is cached and
            // becomes LastAssemblyUsed for the next lookup.
            if (string.IsNullOrEmpty(className) || assembly == null)
            {
                return null;
            }

            Type type = assembly.GetType(className, false);

            if (type != null)
            {
                if (!classNameTypeCash.ContainsKey(className))
                {
                    classNameTypeCash.Add(className, type);
                }
                LastAssemblyUsed = assembly;
                return type;
            }
            return null;
        }

        #endregion

    }
}
