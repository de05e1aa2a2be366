/*
 * Holds the single active updater plugin and chooses it by product name through reflection.
 * LoadUpdaterPlugin scans this assembly's evmeDex types for classes that implement IUpdaterPlugin
 * and carry UpdaterPluginDataAttribute, then matches the name. It creates the matching class and
 * stores it as the current plugin. The field starts as DefaultUpdaterPlugin and is only ever
 * assigned non-null plugins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

//----------------------------------------------------------------------------
namespace evmeDex
{
  public class UpdaterPluginsManager
  {
    public static UpdaterPluginsManager Instance { get; set; } = new UpdaterPluginsManager();

    private IUpdaterPlugin m_CurrentUpdaterPlugin = new DefaultUpdaterPlugin();

    private UpdaterPluginsManager() { }
    
    public IUpdaterPlugin CurrentUpdaterPlugin { get { return m_CurrentUpdaterPlugin; } }

    /// <summary>
    /// Null unless the current plugin is a production controller plugin; the default and
    /// galvatecOnRevit plugins yield null.
    /// </summary>
    public IhsbProductionControllerUpdaterPlugin CurrentProductionControllerUpdaterPlugin { get { return GetGalvatecProductionControllerUpdaterPlugin(); } }
    
    /// <summary>
    /// The types of this part (evmeDex) in the assembly it is built into. That library also holds
    /// WPF types, which cannot be loaded under Mono; only the loadable ones are searched.
    /// </summary>
    private static Type[] LoadableTypes(Assembly assembly)
    {
      Type[] types;
      try
      {
        types = assembly.GetTypes();
      }
      catch (ReflectionTypeLoadException e)
      {
        // When some types fail to load, the exception still holds the ones that loaded, with nulls
        // for the rest; keeping the non-null entries lets the search go on.
        types = e.Types.Where(type => type != null).ToArray();
      }
      return types.Where(type => type.Namespace == typeof(UpdaterPluginsManager).Namespace).ToArray();
    }

    private List<Type> GetUpdaterPlugins()
    {
      List<Type> lstUpdaterPluginTypes = new List<Type>();

      Assembly currentAssembly = Assembly.GetExecutingAssembly();
      if (currentAssembly == null || LoadableTypes(currentAssembly).Count() == 0)
        return lstUpdaterPluginTypes;

      // DefaultUpdaterPlugin and the interfaces carry no attribute, so none of them is returned
      // here; the default is reached only through the fallback below.
      var plugins = LoadableTypes(currentAssembly).Where(type => typeof(IUpdaterPlugin).IsAssignableFrom(type) && Attribute.GetCustomAttribute(type, typeof(UpdaterPluginDataAttribute)) != null);
      if (plugins == null || plugins.Count() == 0)
        return lstUpdaterPluginTypes;

      lstUpdaterPluginTypes = plugins.Cast<Type>().ToList();

      return lstUpdaterPluginTypes;
    }

    /// <param name="lstUpdaterPluginTypes"></param>
    /// <param name="strProductName"></param>
    private Type GetUpdaterPlugInByProductName(List<Type> lstUpdaterPluginTypes, string strProductName)
    {
      if (lstUpdaterPluginTypes == null || lstUpdaterPluginTypes.Count() == 0)
        return null;

      if (string.IsNullOrEmpty(strProductName))
        return null;

      foreach (Type type in lstUpdaterPluginTypes)
      {
        if (type == null)
          continue;

        Attribute attribute = Attribute.GetCustomAttribute(type, typeof(UpdaterPluginDataAttribute));
        if (attribute is UpdaterPluginDataAttribute)
        {
          // The third argument makes the comparison ignore case, so "GalvatecOnRevit24" finds the
          // class tagged "galvatecOnRevit24"; the first match in type order wins.
          if (string.Compare(((UpdaterPluginDataAttribute)attribute).ProductName, strProductName, true) == 0)
            return type;
        }
      }

      return null;
    }

    /// <param name="strProductName"></param>
    public bool LoadUpdaterPlugin(string strProductName)
    {
      if (string.IsNullOrEmpty(strProductName))
        return false;

      List<Type> lstUpdaterPluginTypes = GetUpdaterPlugins();
      if (lstUpdaterPluginTypes == null || lstUpdaterPluginTypes.Count() == 0)
        return false;

      Type type = GetUpdaterPlugInByProductName(lstUpdaterPluginTypes, strProductName);
      if (type == null)
      {
        // A name with no tagged plugin is not an error: the default plugin, which filters nothing,
        // replaces any earlier one and the call reports success.
        m_CurrentUpdaterPlugin = new DefaultUpdaterPlugin();

        return true;
      }

      Assembly currentAssembly = Assembly.GetExecutingAssembly();
      if (currentAssembly == null)
        return false;

      // Creates an instance of the interface     
      object updaterPluginObject = currentAssembly.CreateInstance(type.FullName);
      // A null result fails this check, so false is returned and the previous plugin stays
      // current.
      if (!(updaterPluginObject is IUpdaterPlugin))
        return false;

      IUpdaterPlugin updaterPlugin = (IUpdaterPlugin)updaterPluginObject;

      m_CurrentUpdaterPlugin = updaterPlugin;
      
      return true;
    }

    public IhsbProductionControllerUpdaterPlugin GetGalvatecProductionControllerUpdaterPlugin()
    {
      // Reads through the static Instance rather than this object, so it reflects whichever
      // manager Instance currently points to.
      if (!(Instance.CurrentUpdaterPlugin is IhsbProductionControllerUpdaterPlugin))
        return null;
      
      return (IhsbProductionControllerUpdaterPlugin) Instance.CurrentUpdaterPlugin;
    }
  }
}
