/*
 * Hooks the app domain's assembly resolve events so that an assembly missed by normal probing is
 * looked up by simple name in a list of relative search folders. Those folders are tried under the
 * resolver assembly's own directory and under each parent directory up to the root.
 * ResolveAssemblies builds the folder list, which starts with NetAc and adds a platform subfolder
 * for each entry, and it registers the handlers on its first call; later calls merge more folders
 * in. Any assembly loaded afterwards can add folders through ResolverSearchPathAttribute.
 * GetFolders works out the candidate directories lazily and caches them until the folder list
 * changes.
 */
namespace lordaLio {
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Reflection;

  public static class GalvatecResolver {
    /// <summary>
    /// Field initializers run before the static constructor body, so this is already set when
    /// platformFolder is chosen from it.
    /// </summary>
    static bool is64BitProcess = (System.IntPtr.Size == 8);
    private static string platformFolder;
    private static Dictionary<string, string> directoryCache = new Dictionary<string, string>();
    private static IEnumerable<string> directoriesCache = null;
    private static IEnumerable<string> folders;
    static bool initialised = false;
    private static DirectoryInfo currentFolder;

    static GalvatecResolver() {
      platformFolder = is64BitProcess ? "x64" : "x86";

      // The directory of the resolver's own assembly is where FindFolders starts its upward
      // search.
      var file = new FileInfo(typeof(GalvatecResolver).Assembly.Location);
      currentFolder = file.Directory;
    }

    #region ResolveAssemblies
    public static void ResolveAssemblies() {
      ResolveAssemblies(new string[] { });
    }


    public static void ResolveAssemblies(Assembly assembly) {
      var searchPaths = new string[] { };
      // A reflection-only assembly cannot create attribute instances, so its attribute is found
      // through the raw attribute data, matched by the type name at the start of its text.
      if (assembly.ReflectionOnly) {
        var attribute = assembly
          .GetCustomAttributesData()
          .Where(a => a.ToString().StartsWith("[lordaLio.ResolverSearchPathAttribute"))
          .FirstOrDefault();

        if (attribute == null)
          return;

        // The constructor takes a params string array, so its first argument holds the array as a
        // collection of typed arguments, one for each path.
        searchPaths = (
          attribute.ConstructorArguments.First()
            .Value as IEnumerable<CustomAttributeTypedArgument>)
           .Select(e => e.Value.ToString()).ToArray();

      } else {
        var attribute = assembly
          .GetCustomAttributes(typeof(ResolverSearchPathAttribute), true)
          .Select(a => a as ResolverSearchPathAttribute)
          .FirstOrDefault();
        if (attribute == null)
          return;
        searchPaths = attribute.SearchPaths;
      }

      ResolveAssemblies(searchPaths);
    }

    public static void ResolveAssemblies(params string[] searchFolders) {
      // Entries with a slash, colon, wildcard, quote or pipe are dropped, so only plain relative
      // names such as "lib" are kept. Blank entries and NetAc are removed here because NetAc is
      // added once, on the first call.
      var folderList = searchFolders
       .Where(f => f.IndexOfAny(new char[] { '/', ':', '*', '?', '"', '<', '>', '|' }) < 0)
       .Where(f => f.Trim() != string.Empty && ! f.Equals("NetAc", System.StringComparison.OrdinalIgnoreCase))
       .ToList();

      if (!initialised) {
        folderList.Add("NetAc");
        folders = AppendPlatformPath(folderList.Distinct()).ToArray();
      } else {
        // On later calls the earlier list already holds platform subfolders. AppendPlatformPath
        // skips those and rebuilds them from their base entries, so nothing is doubled.
        var currentFolders = new List<string>(folders);
        currentFolders.AddRange(folderList);
        folders = AppendPlatformPath(currentFolders.Distinct().ToArray());
      }

      // The handlers are registered only once, however many times this method runs.
      if (initialised == false) {
        System.AppDomain.CurrentDomain.AssemblyResolve += new System.ResolveEventHandler(CurrentDomain_AssemblyResolve);
        System.AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += new System.ResolveEventHandler(CurrentDomain_ReflectionOnlyAssemblyResolve);

        System.AppDomain.CurrentDomain.AssemblyLoad += CurrentDomain_AssemblyLoad;
      }

      initialised = true;

      // Clearing the cache makes the next resolve rescan the directories with the new folder list.
      directoriesCache = null;
    }

    private static void CurrentDomain_AssemblyLoad(object sender, System.AssemblyLoadEventArgs args) {
      // Assemblies whose public key token is one of the listed values are skipped. Every other
      // loaded assembly may add its own search paths.
      var key = args.LoadedAssembly.GetName().GetPublicKeyToken();
      if (key != null) {
        var keyText = ToStringBase16(key);
        if (
          keyText.Equals("31bf3856ad364e35", System.StringComparison.OrdinalIgnoreCase) ||
          keyText.Equals("b77a5c561934e089", System.StringComparison.OrdinalIgnoreCase) ||
          keyText.Equals("89845dcd8080cc91", System.StringComparison.OrdinalIgnoreCase) ||
          keyText.Equals("b03f5f7f11d50a3a", System.StringComparison.OrdinalIgnoreCase) ||
          keyText.Equals("b03f5f7f11d50a3a ", System.StringComparison.OrdinalIgnoreCase)
          )
          // Do not need to resolve framework assemblies
          return;
      }

      ResolveAssemblies(args.LoadedAssembly);
    }

    private static string ToStringBase16(this byte[] buffer) {
      // Each byte becomes two uppercase hex digits, so {0x0A, 0xFF} gives "0AFF", and the
      // comparisons above ignore case.
      return buffer.Aggregate(string.Empty, (result, item) => result += item.ToString("X2"));
    }

    /// <summary>
    /// On a 64-bit process, "NetAc" yields "NetAc" and then "NetAc\x64". An entry that already ends
    /// in the platform name yields nothing here.
    /// </summary>
    private static IEnumerable<string> AppendPlatformPath(IEnumerable<string> paths) {
      foreach (var path in paths) {
        if (!path.EndsWith(platformFolder, System.StringComparison.OrdinalIgnoreCase)) {
          yield return path;
          yield return Path.Combine(path, platformFolder);

        }
      }
    }

    static Assembly CurrentDomain_ReflectionOnlyAssemblyResolve(object sender, System.ResolveEventArgs args) {
      var folders = GetFolders();
      if (folders.Count() == 0)
        return null;

      var assemblyName = args.Name.Split(',')[0].Trim();
      // An already loaded assembly with that simple name is returned first, before any file is
      // loaded a second time.
      var assembly = System.AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies()
        .Where(a => a.FullName.StartsWith(assemblyName + ","))
        .FirstOrDefault();

      if (assembly != null)
        return assembly;

      foreach (var folder in folders) {
        var returnAssembly = FindReflectionOnlyAssembly(Path.Combine(folder, assemblyName));
        if (returnAssembly != null)
          return returnAssembly;
      }

      // Unlike the normal handler, which returns null, this one finally falls back to a standard
      // reflection-only load by the full name.
      return Assembly.ReflectionOnlyLoad(args.Name);
    }

    static Assembly CurrentDomain_AssemblyResolve(object sender, System.ResolveEventArgs args) {
      var folders = GetFolders();
      if (folders.Count() == 0)
        return null;

      var assemblyName = args.Name.Split(',')[0].Trim();
      var assembly = System.AppDomain.CurrentDomain.GetAssemblies()
        .Where( a => a.FullName.StartsWith( assemblyName + ",")) 
        .FirstOrDefault();

      if ( assembly != null)
        return assembly;

      // Folders are tried in the order FindFolders yields them: nearest directory first, and
      // within each directory in search-list order. The first .dll or .exe found wins.
      foreach (var folder in folders) {
        var returnAssembly = FindAssembly(Path.Combine(folder, assemblyName));
        if (returnAssembly != null)
          return returnAssembly;
      }

      return null;
    }


    static Assembly FindAssembly(string assemblyFile) {
      // A .dll is preferred over an .exe of the same name.
      if (File.Exists(assemblyFile + ".dll"))
        return Assembly.LoadFrom(assemblyFile + ".dll");

      if (File.Exists(assemblyFile + ".exe")) {
        try {
          // LoadFrom is tried first; LoadFile is used for the .exe only when LoadFrom throws
          // BadImageFormatException.
          return Assembly.LoadFrom(assemblyFile + ".exe");
        } catch (System.BadImageFormatException) {
          // If badly formatted, try another way to load
          return Assembly.LoadFile(assemblyFile + ".exe");
        }
      }
      return null;
    }
    static Assembly FindReflectionOnlyAssembly(string assemblyFile) {
      if (File.Exists(assemblyFile + ".dll"))
        return Assembly.ReflectionOnlyLoadFrom(assemblyFile + ".dll");

      if (File.Exists(assemblyFile + ".exe"))
        return Assembly.ReflectionOnlyLoadFrom(assemblyFile + ".exe");

      return null;
    }
    #endregion
    #region GetFolders 
    /// <summary>
    /// Finds eligible folders based on a specified set of directories
    /// </summary>
    static IEnumerable<string> GetFolders() {
      // On first call, find the list of eligible folders
      if (directoriesCache == null) {
        // The result is turned into an array so the directory walk runs once per cache reset, not
        // once per enumeration.
        directoriesCache = FindFolders(
          currentFolder
          ).ToArray();
      }

      // Return the list
      return directoriesCache;
    }

    /// <summary>
    /// Finds eligible folders starting at the given folder
    /// </summary>
    /// <param name="directory">Starting folder</param>
    static IEnumerable<string> FindFolders(DirectoryInfo directory) {
      // Loop until the root has been reached
      do {

        // Search the list of search paths for a normallised path (the resulting string)
        foreach (var folder in folders) {
          // Search the directory cache with the folder string
          string foundFolder;
          if (directoryCache.TryGetValue(folder, out foundFolder)) {
            yield return foundFolder;
          }

          // Each search folder is joined to the current directory and yielded only if it exists,
          // so one folder can produce a match at several levels.
          var foundPath = Path.Combine(
            directory.FullName, folder);

          if (Directory.Exists(foundPath)) {
            yield return foundPath;
          }
        }

        // Moving to the parent repeats the search at every level until Parent is null at the root.
        directory = directory.Parent;
      } while (directory != null);
    }
    #endregion
  }

  /// <summary>
  /// A custom attribute to add to an assembly, used by the dynamic load embedded resolver.
  /// This attribute allows you to add addditional path(s) to search along.
  ///
  /// The values passed should be a RELATIVE path, the resolver will find the absolute path.
  ///
  /// You do not need to add a relative path to the embedded resource location as this default is already included.
  ///
  /// e.g. [assembly: ResolverSearchPath("path/lib")]
  /// </summary>
  [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = false)]
  public class ResolverSearchPathAttribute : System.Attribute {
    /// <summary>
    /// These paths are read back by ResolveAssemblies(Assembly) when the marked assembly is loaded.
    /// </summary>
    public ResolverSearchPathAttribute(params string[] searchPaths) {
      this.SearchPaths = searchPaths;
    }
    public string[] SearchPaths { get; private set; }
  }
}
