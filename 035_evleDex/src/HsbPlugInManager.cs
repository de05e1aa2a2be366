/*
 * Discovers and runs plug-in DLLs in separate AppDomains. HsbPlugInManager scans directories
 * recursively for *.dll files and asks HsbPlugInDllsManager which of the requested interface names
 * each DLL implements. Every match becomes an HsbPlugIn descriptor made of an interface name and a
 * file path. To check or run a DLL, HsbPlugInDllsManager creates a fresh AppDomain, unwraps an
 * HsbPlugInAgentForAppDomain proxy in it, and lets the agent load the DLL and inspect, instantiate
 * and execute the matching types there. Each such domain is unloaded in a finally block, so what
 * the agent loads goes away with it, and results come back as a bool plus a ref message string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace evleDex
{
  /// <summary>
  /// Contract every executable plug-in type is cast to before its Execute is called by the agent.
  /// </summary>
  public interface IHsbPlugIn
  {
    bool Execute();
  } //End of Interface IHsbPlugIn

  /// <summary>
  /// Serializable so a descriptor can be passed by value as an argument to the agent proxy living
  /// in another AppDomain; it only carries the interface name to match and the DLL to load.
  /// </summary>
  [Serializable]
  public class HsbPlugIn : IHsbPlugIn
  {
    private string m_strInterfaceFullName = "";
    private string m_strDllFilePath = "";

    public string InterfaceFullName { get { return m_strInterfaceFullName; } }
    public string DllFilePath { get { return m_strDllFilePath; } }

    #region Constructor

    public HsbPlugIn( string strInterfaceFullName, string strDllFilePath )
    {
      m_strInterfaceFullName = strInterfaceFullName;
      m_strDllFilePath = strDllFilePath;
    } //End of Constructor

    #endregion

    #region IHsbPlugIn Members

    /// <summary>
    /// Always succeeds; the descriptor itself does no plug-in work.
    /// </summary>
    public bool Execute()
    {
      return true;
    } //End of Execute

    #endregion

  } //End of Class HsbPlugIn


  /// <summary>
  /// Deriving from MarshalByRefObject makes CreateInstanceAndUnwrap hand back a proxy, so every
  /// call on the agent runs, and loads its assemblies, inside the created AppDomain rather than the
  /// caller's.
  /// </summary>
  public class HsbPlugInAgentForAppDomain : MarshalByRefObject
  {
    /// <summary>
    /// Static fields are per AppDomain, so each created domain has its own copy; RunPlugIns sets it
    /// and the resolver reads it, while DllImplementsInterface leaves it empty.
    /// </summary>
    private static string m_strReferencesDirPath = "";

    static HsbPlugInAgentForAppDomain()
    {
      m_strReferencesDirPath = "";

      // Registering in the static constructor hooks the resolver once per domain, on the domain
      // where the agent is first touched, which is the created plug-in domain.
      AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(MyResolveEventHandler);
    } //End of constructor

    /// <summary>
    /// Filters the types by interface name through Type.GetInterface, skipping null entries and
    /// repeats; a null or empty array gives an empty list rather than null.
    /// </summary>
    private List<Type> GetTypesThatImplementsInterface(Type[] arType,
                                                       string strInterfaceFullName)
    {
      List<Type> lstFilteredTypes = new List<Type>();

      //If the array of types does not have any element the function returns an empty list
      if (arType == null)
        return lstFilteredTypes;

      if (arType.Length == 0)
        return lstFilteredTypes;

      //Return the Types where the specified interface resides in one of the
      //interfaces that the type implements.	
      foreach (Type type in arType)
      {
        if (type == null)
          continue;

        if (type.GetInterface(strInterfaceFullName) == null)
          continue;

        if (lstFilteredTypes.Contains(type) == true)
          continue;

        lstFilteredTypes.Add(type);
      } //End of foreach

      return lstFilteredTypes;
    } //End of function GetTypesThatImplementsInterface

    /// <summary>
    /// Loads the plug-in DLL, instantiates each type implementing the named interface and calls
    /// Execute; returns false on the first structural problem, but only after trying all types when
    /// individual instances fail.
    /// </summary>
    private bool RunPlugIns_Helper(HsbPlugIn hsbPlugIn, 
                                      ref string strReturnMsg)
    {
      strReturnMsg = "";

      if (hsbPlugIn == null)
        return false;

      // With no existing reference directory nothing is loaded, since the resolver could not find
      // dependencies either.
      if (Directory.Exists(m_strReferencesDirPath) == false)
        return false;

      Assembly assembly = System.Reflection.Assembly.LoadFile(hsbPlugIn.DllFilePath);
      if (assembly == null)
      {
        strReturnMsg = string.Format(zenraVio.Translator.TM("|The dll {0} is not a valid assembly|"), hsbPlugIn.DllFilePath);
        return false;
      }

      //Get all the Types in the Assembly
      Type[] arTypes = assembly.GetTypes();
      if (arTypes == null)
      {
        strReturnMsg = string.Format(zenraVio.Translator.TM("|The assembly {0} does not have any type|"), hsbPlugIn.DllFilePath);
        return false;
      }

      if (arTypes.Length == 0)
      {
        strReturnMsg = string.Format(zenraVio.Translator.TM("|The assembly {0} does not have any type|"), hsbPlugIn.DllFilePath);
        return false;
      }
      // The helper never returns null, so in practice only the Count check below can reject.
      List<Type> lstTypes = this.GetTypesThatImplementsInterface(arTypes,
                                                                 hsbPlugIn.InterfaceFullName);

      if (lstTypes == null)
      {
        strReturnMsg = string.Format(zenraVio.Translator.TM("|There are not types that implement the {0} interface in the {1} dll|"), hsbPlugIn.InterfaceFullName, hsbPlugIn.DllFilePath);
        return false;
      }

      if (lstTypes.Count == 0)
      {
        strReturnMsg = string.Format(zenraVio.Translator.TM("|There are not types that implement the interface {0} in the {1} dll|"), hsbPlugIn.InterfaceFullName, hsbPlugIn.DllFilePath);
        return false;
      }

      bool bOk = true;
      IHsbPlugIn hsbIHsbPlugIn = null;
      foreach (Type plugInType in lstTypes)
      {
        if (plugInType == null)
          continue;

        // Each type is built with the DLL path as its single constructor argument, so plug-in
        // types need a constructor taking one string.
        hsbIHsbPlugIn = (IHsbPlugIn)assembly.CreateInstance(plugInType.ToString(), true,
                                    BindingFlags.CreateInstance, null, new Object[] { hsbPlugIn.DllFilePath },
                                    System.Threading.Thread.CurrentThread.CurrentCulture, new object[0]);
        if (hsbIHsbPlugIn == null)
        {
          // Failures are appended with a blank line between them and the loop continues, so one
          // broken type does not stop the others from running.
          strReturnMsg += string.Format(zenraVio.Translator.TM("|The {0} Plug In could not create an instance to the {1} type|"), hsbPlugIn.DllFilePath, plugInType.ToString()) + "\n\n";
          bOk = false;
          continue;
        }

        if (hsbIHsbPlugIn.Execute() == false)
        {
          strReturnMsg += string.Format(zenraVio.Translator.TM("|The {0} Plug In could not execute successfully the implementation of the {1} type|"), hsbPlugIn.DllFilePath, plugInType.ToString()) + "\n\n";
          bOk = false;
          continue;
        }
      } //End of foreach

      // True only if every matching type was created and executed successfully.
      return bOk;
    } //End of function RunPlugIns_Helper

    /// <summary>
    /// Entry point called through the proxy; any exception thrown while loading, reflecting or
    /// executing is caught here and turned into a false result with a composed message.
    /// </summary>
    public bool RunPlugIns(HsbPlugIn hsbPlugIn,
                           string strReferencesDirPath,
                           ref string strReturnMsg)
    {
      try
      {
        // Must be set before the helper runs, because both the helper's directory check and the
        // AssemblyResolve handler read this static path.
        m_strReferencesDirPath = strReferencesDirPath;

        strReturnMsg = "";

        return RunPlugIns_Helper(hsbPlugIn,
                                 ref strReturnMsg);
      }
      catch (Exception ex)
      {
        // Any message gathered before the exception is kept and placed ahead of the exception
        // text, under the general failure heading.
        string strException = zenraVio.Utilities.GetExceptionMsg(ex);
        if (strReturnMsg.Trim().Length > 0)
        {
          strException = zenraVio.Translator.TM("|Return Message|" + " = ") +
                           strReturnMsg + "\n\n" + strException;
        } //End of if (strReturnMsg.Trim().Length > 0)

        strException = zenraVio.Translator.TM("|The Execution of Hsb PlugIns has failed.|") + "\n\n" + strException;
        strReturnMsg = strException;
        return false;
      }
    } //End of function RunPlugIns

    /// <summary>
    /// Read-only check run inside the created domain: loads the DLL and reports whether any of its
    /// types implements the interface named, with the reason in strReturnMsg when not.
    /// </summary>
    public bool DllImplementsInterface(string strDllFilePath,
                                       string strInterfaceFullName,
                                       ref string strReturnMsg)
    {
      strReturnMsg = "";

      if (System.IO.File.Exists(strDllFilePath) == false)
      {
        strReturnMsg = string.Format(zenraVio.Translator.TM("|The Assembly file {0} does not exist|"), strDllFilePath);
        return false;
      }

      // A null interface name throws here rather than returning false.
      if (strInterfaceFullName.Trim().Length == 0)
      {
        strReturnMsg = string.Format(zenraVio.Translator.TM("|The Interface Name to check in Assembly {0} is empty|"), strDllFilePath);
        return false;
      }

      Assembly assembly = System.Reflection.Assembly.LoadFile(strDllFilePath);
      if (assembly == null)
      {
        strReturnMsg = string.Format(zenraVio.Translator.TM("|The Assembly {0} could not be loaded|"), strDllFilePath);
        return false;
      }

      //Get all the Types in the Assembly
      Type[] arTypes = assembly.GetTypes();
      if (arTypes == null)
      {
        strReturnMsg = string.Format(zenraVio.Translator.TM("|The Types of the Assembly {0} could not be recovered|"), strDllFilePath);
        return false;
      }

      if (arTypes.Length == 0)
      {
        strReturnMsg = string.Format(zenraVio.Translator.TM("|The Assembly {0} does not contain any Interface Type {1}|"), strDllFilePath, strInterfaceFullName);
        return false;
      }

      List<Type> lstTypes = this.GetTypesThatImplementsInterface(arTypes,
                     strInterfaceFullName);

      // Built once because both the null and the empty result below report the same text.
      string strMsg = string.Format(zenraVio.Translator.TM("|The Assembly {0} does not implement the Interface {1}|"), strDllFilePath, strInterfaceFullName);
        
      if (lstTypes == null)
      {
        strReturnMsg = strMsg;
        return false;
      }
      if (lstTypes.Count == 0)
      {
        strReturnMsg = strMsg;
        return false;
      }

      return true;
    }//End of function DllImplementsInterface

    public static Assembly MyResolveEventHandler(object sender, ResolveEventArgs args)
    {
      try
      {
        // When the directory is empty or missing, null tells the runtime to fall back to its
        // normal failure.
        if (Directory.Exists(m_strReferencesDirPath) == false)
          return null;

        if (args == null)
          return null;

        if (args.Name.Trim().Length == 0)
          return null;

        System.Reflection.AssemblyName asmName = new AssemblyName(args.Name);
        if (asmName == null)
          return null;

        // Only the simple name is used, so version, culture and public key in the request are
        // ignored when picking the file.
        string strDllFilePath = m_strReferencesDirPath + "\\" + asmName.Name + ".dll";

        if (File.Exists(strDllFilePath) == false)
          return null;

        // Load errors are swallowed and turned into null so a failed resolve never raises out of
        // the event handler.
        try
        {
          return Assembly.LoadFile(strDllFilePath);
        }
        catch (Exception ex)
        {
          string strException = ex.Message;
          return null;
        }
      }
      catch (Exception ex)
      {
        string strException = ex.Message;
        return null;
      }
    } //End of function MyResolveEventHandler
  } //End of Class HsbPlugInAgentForAppDomain


  /// <summary>
  /// Host-side helper that owns the AppDomain lifecycle for checking and executing plug-ins;
  /// reached through the static Instance.
  /// </summary>
  class HsbPlugInDllsManager
  {
    #region Private Attributes

    private static HsbPlugInDllsManager m_Instance = new HsbPlugInDllsManager();

    #endregion


    #region Accessors

    public static HsbPlugInDllsManager Instance { get { return m_Instance; } }

    #endregion


    /// <summary>
    /// Checks one DLL against one interface name in a throwaway AppDomain, so the DLL is not left
    /// loaded in the caller's domain.
    /// </summary>
    public bool DllImplementsInterface(string strDllFilePath,
                             string strInterfaceFullName)
    {
      //Check the input variable
      if (File.Exists(strDllFilePath) == false)
      {
        return false;
      }

      if (strInterfaceFullName.Trim().Length == 0)
      {
        return false;
      }

      // The agent's reason text lands in this local and is not returned, so callers only see the
      // bool.
      string strReturnMsg = "";

      AppDomain appDomain = null;
      try
      {
        appDomain = AppDomain.CreateDomain("AppDomainHsbPlugIn");

        // Creates the agent inside the new domain from this same assembly and returns a proxy to
        // it; the cast works because the agent derives from MarshalByRefObject.
        HsbPlugInAgentForAppDomain hsbPlugInAgentForAppDomain = (HsbPlugInAgentForAppDomain)appDomain.CreateInstanceAndUnwrap(typeof(HsbPlugInAgentForAppDomain).Assembly.GetName().FullName, typeof(HsbPlugInAgentForAppDomain).FullName);
        if (hsbPlugInAgentForAppDomain == null)
        {
          strReturnMsg = string.Format(zenraVio.Translator.TM("|The Hsb PlugIn Agent could not be loaded to check Hsb PlugIns."));
          return false;
        }

        strReturnMsg = "";

        return hsbPlugInAgentForAppDomain.DllImplementsInterface(strDllFilePath,
                                               strInterfaceFullName,
                                               ref strReturnMsg);
      }
      catch (Exception ex)
      {
        string strException = zenraVio.Utilities.GetExceptionMsg(ex);
        if (strReturnMsg.Trim().Length > 0)
        {
          strException = zenraVio.Translator.TM("|Return Message|" + " = ") +
                           strReturnMsg + "\n\n" + strException;
        } //End of if (strReturnMsg.Trim().Length > 0)

        strException = zenraVio.Translator.TM("|The Hsb PlugIn Agent failed to run Hsb PlugIns.|") + "\n\n" + strException;

        strReturnMsg = strException;

        return false;
      }
      finally
      {
        // Unloading the domain in finally releases the assemblies the agent loaded, whether the
        // check succeeded, failed or threw.
        if (appDomain != null)
        {
          AppDomain.Unload(appDomain);
          appDomain = null;
        } //End of if (appDomain != null)
      } //End of finally
    }//End of function DllImplementsInterface

    /// <summary>
    /// Returns the subset of requested interface names the DLL implements, without blanks or
    /// repeats, in request order.
    /// </summary>
    public List<string> GetInterfacesThatDllImplements(string strDllFilePath,
                                 List<string> lstInterfaceFullName)
    {
      List<string> lstFilteredFullName = new List<string>();

      //Check the input variable
      if (File.Exists(strDllFilePath) == false)
      {
        return lstFilteredFullName;
      }

      if (lstInterfaceFullName == null)
      {
        return lstFilteredFullName;
      }
      if (lstInterfaceFullName.Count == 0)
      {
        return lstFilteredFullName;
      }

      foreach (string strInterfaceFullName in lstInterfaceFullName)
      {
        if (strInterfaceFullName.Trim().Length == 0)
          continue;

        // Each name costs a separate AppDomain create and unload; with three names the DLL is
        // loaded three times in three domains.
        if (this.DllImplementsInterface(strDllFilePath, strInterfaceFullName) == false)
          continue;

        if (lstFilteredFullName.Contains(strInterfaceFullName) == true)
          continue;

        lstFilteredFullName.Add(strInterfaceFullName);
      } //End of foreach

      return lstFilteredFullName;
    }

    /// <summary>
    /// Wraps the helper so any exception becomes a false result with the DLL path and the exception
    /// text in strReturnMsg.
    /// </summary>
    public bool ExecuteHsbPlugIn(HsbPlugIn hsbPlugIn,                     
                                 ref string strReturnMsg)
    {
      strReturnMsg = "";

      try
      {
        return ExecuteHsbPlugIn_Helper(hsbPlugIn,                                                    
                                       ref strReturnMsg);

      } //End of try
      catch (Exception ex)
      {
        strReturnMsg = string.Format(zenraVio.Translator.TM("|The hsbPlugIn {0} could not be executed successfully|"), hsbPlugIn.DllFilePath);
        strReturnMsg = strReturnMsg + "\n\n" + zenraVio.Utilities.GetExceptionMsg(ex);
        return false;
      } //End of catch
    } //End of function ExecuteHsbPlugIn

    /// <summary>
    /// Validates the descriptor in the calling domain, then runs it through the agent in a new
    /// AppDomain, passing the DLL's own folder as the reference directory for dependency
    /// resolution.
    /// </summary>
    public bool ExecuteHsbPlugIn_Helper(HsbPlugIn hsbPlugIn,                                        
                                        ref string strReturnMsg)
    {
      strReturnMsg = "";

      //Check the input variables
      if (hsbPlugIn == null)
      {
        strReturnMsg = zenraVio.Translator.TM("|The hsbPlugIn is empty|");
        return false;
      }

      if (File.Exists(hsbPlugIn.DllFilePath) == false)
      {
        strReturnMsg = string.Format(zenraVio.Translator.TM("|The {0} file does not exist|"), hsbPlugIn.DllFilePath);
        return false;
      }

      if (hsbPlugIn.InterfaceFullName.Trim().Length == 0)
      {
        strReturnMsg = zenraVio.Translator.TM("|The Interface Full Name for the PlugIn is empty|");
        return false;
      }

      //Try to get the type
      Type interfaceType = Type.GetType(hsbPlugIn.InterfaceFullName);
      // Type.GetType resolves the name in the calling domain, so a name that is not
      // assembly-qualified must refer to a type in the calling assembly or mscorlib to pass this
      // check.
      if (interfaceType == null)
      {
        strReturnMsg = string.Format(zenraVio.Translator.TM("|The Interface Full Name {0} does not corresponde to a valid Type|"), hsbPlugIn.InterfaceFullName);
        return false;
      }

      AppDomain appDomain = null;
      try
      {
        appDomain = AppDomain.CreateDomain("AppDomainHsbPlugIn");

        HsbPlugInAgentForAppDomain hsbPlugInAgentForAppDomain = (HsbPlugInAgentForAppDomain)appDomain.CreateInstanceAndUnwrap(typeof(HsbPlugInAgentForAppDomain).Assembly.GetName().FullName, typeof(HsbPlugInAgentForAppDomain).FullName);
        if (hsbPlugInAgentForAppDomain == null)
        {
          strReturnMsg = string.Format(zenraVio.Translator.TM("|The Hsb PlugIn Agent could not be loaded to run Hsb PlugIns."));
          return false;
        }

        // The plug-in's containing folder becomes the reference directory, so dependencies placed
        // beside the DLL can be resolved inside the new domain.
        FileInfo fileInfo = new FileInfo(hsbPlugIn.DllFilePath);
        if (fileInfo.Directory == null)
        {
          strReturnMsg = string.Format(zenraVio.Translator.TM("|The Hsb PlugIn Directory Path could not be gotten."));
          return false;
        }
        if (fileInfo.Directory.Exists == false)
        {
          strReturnMsg = string.Format(zenraVio.Translator.TM("|The Hsb PlugIn Directory Path {0} could not be found."), fileInfo.Directory.FullName);
          return false;
        }

        strReturnMsg = "";
        
        // The descriptor is serialized into the new domain; the message set by the agent flows
        // back through the ref parameter.
        return hsbPlugInAgentForAppDomain.RunPlugIns(hsbPlugIn, 
                                 fileInfo.Directory.FullName,
                                 ref strReturnMsg);
      }
      catch (Exception ex)
      {
        string strException = zenraVio.Utilities.GetExceptionMsg(ex);
        if (strReturnMsg.Trim().Length > 0)
        {
          strException = zenraVio.Translator.TM("|Return Message|" + " = ") +
                           strReturnMsg + "\n\n" + strException;
        } //End of if (strReturnMsg.Trim().Length > 0)

        strException = zenraVio.Translator.TM("|The Hsb PlugIn Agent failed to run Hsb PlugIns.|") + "\n\n" + strException;

        strReturnMsg = strException;

        return false;
      }
      finally
      {
        // As in DllImplementsInterface, the domain and everything the plug-in loaded are discarded
        // after each run.
        if (appDomain != null)
        {
          AppDomain.Unload(appDomain);
          appDomain = null;
        } //End of if (appDomain != null)
      } //End of finally
    } //End of function ExecuteHsbPlugIn_Helper

  } //End of Class HsbPlugInDllsManager

  
  /// <summary>
  /// Public facade: discovers plug-ins in directories and executes lists of them, collecting their
  /// messages; reached through the static Instance.
  /// </summary>
  public class HsbPlugInManager
  {
    #region Private Attributes

    private static HsbPlugInManager m_Instance = new HsbPlugInManager();

    #endregion


    #region Accessors

    public static HsbPlugInManager Instance { get { return m_Instance; } }

    #endregion


    /// <summary>
    /// Scans one directory tree and produces one descriptor per implemented interface per DLL; a
    /// DLL implementing two requested interfaces yields two entries with the same path.
    /// </summary>
    private List<HsbPlugIn> GetHsbPlugIns(List<string> lstInterfaceFullName,
                                              string strDllsDirectoryPath)
    {
      List<HsbPlugIn> lstHsbPlugIns = new List<HsbPlugIn>();

      //Check the input variables
      if (lstInterfaceFullName == null)
      {
        return lstHsbPlugIns;
      }

      if (lstInterfaceFullName.Count == 0)
        return lstHsbPlugIns;

      if (System.IO.Directory.Exists(strDllsDirectoryPath) == false)
      {
        return lstHsbPlugIns;
      }

      FileInfo[] arFileInfo = null;
      DirectoryInfo directoryInfo = new DirectoryInfo(strDllsDirectoryPath);
      // AllDirectories makes the scan recursive, so DLLs in subfolders are picked up too.
      arFileInfo = directoryInfo.GetFiles("*.dll", SearchOption.AllDirectories);
      if (arFileInfo == null)
      {
        return lstHsbPlugIns;
      }

      if (arFileInfo.Length == 0)
        return lstHsbPlugIns;

      List<string> lstImplementedInterfaceFullName = null;
      foreach (FileInfo fileInfo in arFileInfo)
      {
        if (fileInfo == null)
          continue;

        if (fileInfo.Exists == false)
          continue;

        // Each DLL is checked in separate AppDomains, one per requested interface name, so nothing
        // scanned stays loaded here.
        lstImplementedInterfaceFullName = HsbPlugInDllsManager.Instance.GetInterfacesThatDllImplements(fileInfo.FullName, lstInterfaceFullName);
        if (lstImplementedInterfaceFullName == null)
          continue;

        if (lstImplementedInterfaceFullName.Count == 0)
          continue;

        foreach (string strImplementedInterfaceFullName in lstImplementedInterfaceFullName)
        {
          if (strImplementedInterfaceFullName.Trim().Length == 0)
            continue;

          HsbPlugIn hsbPlugInFound = new HsbPlugIn(strImplementedInterfaceFullName, fileInfo.FullName);
          lstHsbPlugIns.Add(hsbPlugInFound);
        } //End of foreach
      } //End of foreach


      return lstHsbPlugIns;
    } //End of function GetHsbPlugIns


    /// <summary>
    /// Merges the results for each existing directory in list order; missing directories are
    /// skipped, and entries are not de-duplicated, so overlapping or nested directories list the
    /// same DLL more than once.
    /// </summary>
    public List<HsbPlugIn> GetHsbPlugIns( List<string> lstInterfaceFullName,
                                              List<string> lstDllDirectoryPaths)
    {
      List<HsbPlugIn> lstHsbPlugIns = new List<HsbPlugIn>();

      //Check the input variables
      if (lstInterfaceFullName == null)
      {
        return lstHsbPlugIns;
      }

      if (lstInterfaceFullName.Count == 0)
        return lstHsbPlugIns;

      if (lstDllDirectoryPaths == null)
      {
        return lstHsbPlugIns;
      }

      if (lstDllDirectoryPaths.Count == 0)
      {
        return lstHsbPlugIns;
      }

      foreach (string strDllDirectoryPath in lstDllDirectoryPaths)
      {
        if (System.IO.Directory.Exists(strDllDirectoryPath) == false)
        {
          continue;
        }

        List<HsbPlugIn> lstHsbPlugInsInDirectory = GetHsbPlugIns(lstInterfaceFullName, strDllDirectoryPath);
        if (lstHsbPlugInsInDirectory == null)
        {
          continue;
        }
        if (lstHsbPlugInsInDirectory.Count == 0)
          continue;

        lstHsbPlugIns.AddRange(lstHsbPlugInsInDirectory);
      } //End of foreach

      return lstHsbPlugIns;
    } //End of function GetHsbPlugIns

    /// <summary>
    /// Runs each descriptor in its own AppDomain and joins their messages into strProcessInfo; a
    /// null or empty list returns false with empty info.
    /// </summary>
    public bool ExecuteHsbPlugIns(List<HsbPlugIn> lstHsbPlugIns,
                                 ref string strProcessInfo)
    {
      strProcessInfo = "";

      
      //Check the input variables
      if (lstHsbPlugIns == null)
        return false;

      if (lstHsbPlugIns.Count == 0)
        return false;



      string strReturnMsg = "";
      bool bOk = true;
      foreach (HsbPlugIn hsbPlugIn in lstHsbPlugIns)
      {
        if (hsbPlugIn == null)
          continue;

        strReturnMsg = "";
        // Every plug-in is run even after an earlier one fails.
        bool bPlugInOk = HsbPlugInDllsManager.Instance.ExecuteHsbPlugIn(hsbPlugIn, 
                                     ref strReturnMsg);
        // Only non-blank messages are kept, separated by a blank line, so successful silent runs
        // add nothing.
        if (strReturnMsg.Trim().Length > 0)
        {
          if (strProcessInfo.Trim().Length > 0)
          {
            strProcessInfo += "\n\n";
          }

          strProcessInfo += strReturnMsg;
        } //End of if (strReturnMsg.Trim().Length > 0)

        // One failure makes the overall result false, while later plug-ins still execute.
        if (bPlugInOk == false)
          bOk = false;
      }

      return bOk;
    } //End of function ExecuteHsbPlugIns
  } //End of Class HsbPlugInManager
} //End of namespace
