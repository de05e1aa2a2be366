/*
 * Converts CSG tools to and from nested HsbMap entries, one child map per tool. On the write path,
 * ToMap or AddCsgTool hands each tool to CsgToolFactory.AddToMap, which picks the typed Add method
 * by the tool's runtime type. Each typed Add method builds a child map keyed by that tool's
 * constant, has the matching helper fill it, names it and appends it to the parent. On the read
 * path, child maps are recognised by their key and decoded by the same helpers, so the key
 * constants below are the only link between writing and reading.
 */
using lordaLio.Collections;
using lordaLio.Geometry.CSGBody;
using System.Collections.Generic;

namespace briraZo.CSGBody
{

  //CsgTool
  public static class CsgToolExt
  {
    /// <summary>
    /// Each tool type is written under one of these keys and recognised by them on reading
    /// (case-insensitive, in CsgToolFactory), so renaming one makes maps written earlier unreadable
    /// as that tool type.
    /// </summary>
    public const string CsgPlanarCutToolMapKey = "CsgPlanarCutTool";
    public const string CsgDrillToolMapKey = "CsgDrillTool";
    public const string CsgBeamCutToolMapKey = "CsgBeamCutTool";
    public const string CsgBooleanToolMapKey = "CsgBooleanTool";
    public const string CsgRoundedPocketToolMapKey = "CsgRoundedPocketTool";
    public const string CsgConeToolMapKey = "CsgConeTool";
    public const string CsgDoveTailToolMapKey = "CsgDoveTailTool";
    public const string CsgPLineToolMapKey = "CsgPLineTool";

    /// <summary>
    /// Creates a new parent map with key strKey and appends one child map per tool in enumeration
    /// order. An empty sequence gives a parent with no children. A tool whose runtime type is none
    /// of the eight handled types adds nothing, because AddToMap has no fallback branch.
    /// </summary>
    public static HsbMap ToMap(this IEnumerable<ICsgTool> tools, string strKey, TransformationType tt)
    {
      HsbMap map = new HsbMap(strKey);
      foreach (ICsgTool body in tools)
      {
        // Children get an empty name, so they can later be found by key alone, or read back in
        // order by CsgToolsFromMap.
        map.AddCsgTool("", body, tt);
      }
      return map;
    }

    /// <summary>
    /// Lazily yields the tools decoded from the direct children of sourceMap, in child order. The
    /// children are only read as the caller enumerates, so changes to sourceMap before or during
    /// enumeration affect what is yielded.
    /// </summary>
    public static IEnumerable<ICsgTool> CsgToolsFromMap(this HsbMap sourceMap)
    {
      for (int i = 0; i < sourceMap.Count; i++)
      {
        // Each child is decoded only by its own key. Children with unknown keys, or whose content
        // fails to decode, give null and are skipped rather than ending the sequence.
        ICsgTool iTool = sourceMap.GetMap(i).GetCgsToolFromMe();
        if (iTool != null)
        {
          yield return iTool;
        }
      }
    }

    #region CsgTool

    /// <summary>
    /// The tool's runtime type decides which typed Add method and key are used; strName becomes the
    /// child map's name.
    /// </summary>
    public static void AddCsgTool(this HsbMap mapParent, string strName, ICsgTool part, TransformationType tt)
    {
      CsgToolFactory.AddToMap(mapParent, strName, part, tt);
    }


    /// <summary>
    /// An empty name makes the lookup go by key alone in GetNamedMapOrDefault.
    /// </summary>
    public static ICsgTool GetCgsTool(this HsbMap mapParent)
    {
      return GetCgsTool(mapParent, "");
    }
    /// <summary>
    /// Searches the children of mapParent for any of the eight tool keys in a fixed order and
    /// returns null if none matches or decoding fails. If several tool types are stored, the first
    /// type in that order wins, not the first child.
    /// </summary>
    public static ICsgTool GetCgsTool(this HsbMap mapParent, string strName)
    {
      ICsgTool iTool;
      CsgToolFactory.GetCgsTool(mapParent, strName, out iTool);
      return iTool;
    }
    /// <summary>
    /// True when this map's own key equals one of the tool keys, ignoring case; its content is not
    /// checked.
    /// </summary>
    public static bool MyKeyIdentifiesCsgTool(this HsbMap map)
    {
      return CsgToolFactory.KeyIdentifiesCsgTool(map);
    }
    /// <summary>
    /// Decodes this map itself, not one of its children, choosing the helper from its own key.
    /// Returns null for an unknown key or failed decoding.
    /// </summary>
    public static ICsgTool GetCgsToolFromMe(this HsbMap mapThis)
    {
      ICsgTool iTool;
      CsgToolFactory.GetCgsToolFromMe(mapThis, out iTool);
      return iTool;
    }
    #endregion

    #region CsgPlanarCutTool

    /// <summary>
    /// Typical write path for one tool type: fresh child keyed by the constant, content filled by
    /// the helper under transformation tt, name set, then appended to map. The other seven Add
    /// methods follow the same steps with their own key and helper.
    /// </summary>
    public static void AddCsgPlanarCutTool(this HsbMap map, string strName, CsgPlanarCutTool tool, TransformationType tt)
    {
      HsbMap galvatecMap = new HsbMap(CsgPlanarCutToolMapKey);
      CsgPlanarCutToolHelper.AddCsgPlanarCutToolContent(galvatecMap, tool, tt);
      // The name stored here is what the named overload of the getter matches against later.
      galvatecMap.SetMapName(strName);
      map.Add(galvatecMap);
    }

    /// <summary>
    /// Null or empty names fall back to the first match by key alone.
    /// </summary>
    public static CsgPlanarCutTool GetCsgPlanarCutTool(this HsbMap map)
    {
      return GetCsgPlanarCutTool(map, "");
    }
    /// <summary>
    /// Typical typed read: find the child by key (and by name when one is given), return null if
    /// absent, else decode. The other typed getters below repeat this with their own key and
    /// helper.
    /// </summary>
    public static CsgPlanarCutTool GetCsgPlanarCutTool(this HsbMap map, string strName)
    {
      HsbMap galvatecMap = CsgToolFactory.GetNamedMapOrDefault(map, CsgPlanarCutToolMapKey, strName);
      if (galvatecMap == null)
      {
        return null;
      }

      CsgPlanarCutTool tool;
      // The helper's success flag is not checked, so the result is whatever the helper places in
      // its out parameter.
      CsgPlanarCutToolHelper.TryGetCsgPlanarCutToolContent(galvatecMap, out tool);
      return tool;
    }

    #endregion

    #region CsgDrillTool
    /// <summary>
    /// Same write steps as the planar cut, under CsgDrillToolMapKey.
    /// </summary>
    public static void AddCsgDrillTool(this HsbMap map, string strName, CsgDrillTool tool, TransformationType tt)
    {
      HsbMap galvatecMap = new HsbMap(CsgDrillToolMapKey);
      CsgDrillToolHelper.AddCsgDrillToolContent(galvatecMap, tool, tt);
      galvatecMap.SetMapName(strName);
      map.Add(galvatecMap);
    }

    public static CsgDrillTool GetCsgDrillTool(this HsbMap map)
    {
      return GetCsgDrillTool(map, "");
    }
    /// <summary>
    /// Finds the drill child by key, or by key and name; null when absent.
    /// </summary>
    public static CsgDrillTool GetCsgDrillTool(this HsbMap map, string strName)
    {
      HsbMap galvatecMap = CsgToolFactory.GetNamedMapOrDefault(map, CsgDrillToolMapKey, strName);
      if (galvatecMap == null)
      {
        return null;
      }

      CsgDrillTool tool;
      CsgDrillToolHelper.TryGetCsgDrillToolContent(galvatecMap, out tool);
      return tool;
    }
    #endregion

    #region CsgBeamCutTool

    /// <summary>
    /// Same write steps, under CsgBeamCutToolMapKey.
    /// </summary>
    public static void AddCsgBeamCutTool(this HsbMap map, string strName, CsgBeamCutTool tool, TransformationType tt)
    {
      HsbMap galvatecMap = new HsbMap(CsgBeamCutToolMapKey);
      CsgBeamCutToolHelper.AddCsgBeamCutToolContent(galvatecMap, tool, tt);
      galvatecMap.SetMapName(strName);
      map.Add(galvatecMap);
    }
    public static CsgBeamCutTool GetCsgBeamCutTool(this HsbMap map)
    {
      return GetCsgBeamCutTool(map, "");
    }
    /// <summary>
    /// Finds the beam cut child by key, or by key and name; null when absent.
    /// </summary>
    public static CsgBeamCutTool GetCsgBeamCutTool(this HsbMap map, string strName)
    {
      HsbMap galvatecMap = CsgToolFactory.GetNamedMapOrDefault(map, CsgBeamCutToolMapKey, strName);
      if (galvatecMap == null)
      {
        return null;
      }

      CsgBeamCutTool tool;
      CsgBeamCutToolHelper.TryGetCsgBeamCutToolContent(galvatecMap, out tool);
      return tool;
    }
    #endregion

    #region CsgBooleanTool

    /// <summary>
    /// Same write steps, under CsgBooleanToolMapKey.
    /// </summary>
    public static void AddCsgBooleanTool(this HsbMap map, string strName, CsgBooleanTool tool, TransformationType tt)
    {
      HsbMap galvatecMap = new HsbMap(CsgBooleanToolMapKey);
      CsgBooleanToolHelper.AddCsgBooleanToolContent(galvatecMap, tool, tt);
      galvatecMap.SetMapName(strName);
      map.Add(galvatecMap);
    }
    public static CsgBooleanTool GetCsgBooleanTool(this HsbMap map)
    {
      return GetCsgBooleanTool(map, "");
    }
    /// <summary>
    /// Finds the boolean child by key, or by key and name; null when absent.
    /// </summary>
    public static CsgBooleanTool GetCsgBooleanTool(this HsbMap map, string strName)
    {
      HsbMap galvatecMap = CsgToolFactory.GetNamedMapOrDefault(map, CsgBooleanToolMapKey, strName);
      if (galvatecMap == null)
      {
        return null;
      }

      CsgBooleanTool tool;
      CsgBooleanToolHelper.TryGetCsgBooleanToolContent(galvatecMap, out tool);
      return tool;
    }
    #endregion

    #region CsgRoundedPocketTool

    /// <summary>
    /// Same write steps, under CsgRoundedPocketToolMapKey.
    /// </summary>
    public static void AddCsgRoundedPocketTool(this HsbMap map, string strName, CsgRoundedPocketTool tool, TransformationType tt)
    {
      HsbMap galvatecMap = new HsbMap(CsgRoundedPocketToolMapKey);
      CsgRoundedPocketToolHelper.AddCsgRoundedPocketToolContent(galvatecMap, tool, tt);
      galvatecMap.SetMapName(strName);
      map.Add(galvatecMap);
    }
    public static CsgRoundedPocketTool GetCsgRoundedPocketTool(this HsbMap map)
    {
      return GetCsgRoundedPocketTool(map, "");
    }
    /// <summary>
    /// Finds the rounded pocket child by key, or by key and name; null when absent.
    /// </summary>
    public static CsgRoundedPocketTool GetCsgRoundedPocketTool(this HsbMap map, string strName)
    {
      HsbMap galvatecMap = CsgToolFactory.GetNamedMapOrDefault(map, CsgRoundedPocketToolMapKey, strName);
      if (galvatecMap == null)
      {
        return null;
      }

      CsgRoundedPocketTool tool;
      CsgRoundedPocketToolHelper.TryGetCsgRoundedPocketToolContent(galvatecMap, out tool);
      return tool;
    }
    #endregion

    #region CsgConeTool

    /// <summary>
    /// Same write steps, under CsgConeToolMapKey.
    /// </summary>
    public static void AddCsgConeTool(this HsbMap map, string strName, CsgConeTool tool, TransformationType tt)
    {
      HsbMap galvatecMap = new HsbMap(CsgConeToolMapKey);
      CsgConeToolHelper.AddCsgConeToolContent(galvatecMap, tool, tt);
      galvatecMap.SetMapName(strName);
      map.Add(galvatecMap);
    }
    public static CsgConeTool GetCsgConeTool(this HsbMap map)
    {
      return GetCsgConeTool(map, "");
    }
    /// <summary>
    /// Finds the cone child by key, or by key and name; null when absent.
    /// </summary>
    public static CsgConeTool GetCsgConeTool(this HsbMap map, string strName)
    {
      HsbMap galvatecMap = CsgToolFactory.GetNamedMapOrDefault(map, CsgConeToolMapKey, strName);
      if (galvatecMap == null)
      {
        return null;
      }

      CsgConeTool tool;
      CsgConeToolHelper.TryGetCsgConeToolContent(galvatecMap, out tool);
      return tool;
    }
    #endregion

    #region CsgDoveTailTool

    /// <summary>
    /// Same write steps, under CsgDoveTailToolMapKey.
    /// </summary>
    public static void AddCsgDoveTailTool(this HsbMap map, string strName, CsgDoveTailTool tool, TransformationType tt)
    {
      HsbMap galvatecMap = new HsbMap(CsgDoveTailToolMapKey);
      CsgDoveTailToolHelper.AddCsgDoveTailToolContent(galvatecMap, tool, tt);
      galvatecMap.SetMapName(strName);
      map.Add(galvatecMap);
    }
    public static CsgDoveTailTool GetCsgDoveTailTool(this HsbMap map)
    {
      return GetCsgDoveTailTool(map, "");
    }
    /// <summary>
    /// Finds the dovetail child by key, or by key and name; null when absent.
    /// </summary>
    public static CsgDoveTailTool GetCsgDoveTailTool(this HsbMap map, string strName)
    {
      HsbMap galvatecMap = CsgToolFactory.GetNamedMapOrDefault(map, CsgDoveTailToolMapKey, strName);
      if (galvatecMap == null)
      {
        return null;
      }

      CsgDoveTailTool tool;
      CsgDoveTailToolHelper.TryGetCsgDoveTailToolContent(galvatecMap, out tool);
      return tool;
    }
    #endregion

    #region CsgPLineTool

    /// <summary>
    /// Same write steps, under CsgPLineToolMapKey.
    /// </summary>
    public static void AddCsgPLineTool(this HsbMap map, string strName, CsgPLineTool tool, TransformationType tt)
    {
      HsbMap galvatecMap = new HsbMap(CsgPLineToolMapKey);
      CsgPLineToolHelper.AddCsgPLineToolContent(galvatecMap, tool, tt);
      galvatecMap.SetMapName(strName);
      map.Add(galvatecMap);
    }
    public static CsgPLineTool GetCsgPLineTool(this HsbMap map)
    {
      return GetCsgPLineTool(map, "");
    }
    /// <summary>
    /// Finds the PLine child by key, or by key and name; null when absent.
    /// </summary>
    public static CsgPLineTool GetCsgPLineTool(this HsbMap map, string strName)
    {
      HsbMap galvatecMap = CsgToolFactory.GetNamedMapOrDefault(map, CsgPLineToolMapKey, strName);
      if (galvatecMap == null)
      {
        return null;
      }

      CsgPLineTool tool;
      CsgPLineToolHelper.TryGetCsgPLineToolContent(galvatecMap, out tool);
      return tool;
    }
    #endregion
  }
}
