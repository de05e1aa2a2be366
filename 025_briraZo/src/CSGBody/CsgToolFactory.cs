/*
 * Dispatches between the generic ICsgTool interface and the eight concrete tool types for
 * CsgToolExt. Writing branches on the tool's runtime type. Reading branches either on a map's own
 * key or by probing a parent for each key in turn. Every read branch decodes through the type's
 * helper and reports success as a bool, with the tool in an out parameter. The probe order is
 * planar cut, drill, cone, beam cut, rounded pocket, dovetail, PLine, boolean; it is shared by
 * AddToMap, GetCgsToolFromMe and GetCgsTool.
 */
using lordaLio.Collections;
using lordaLio.Geometry.CSGBody;
using System;

namespace briraZo.CSGBody
{
  internal static class CsgToolFactory
  {
    /// <summary>
    /// Compares ordinally and ignores case, so a key such as "csgdrilltool" still counts as a drill
    /// tool. A null key matches none of the constants and gives false.
    /// </summary>
    internal static bool KeyIdentifiesCsgTool(HsbMap map)
    {
      if (String.Compare(map.Key, CsgToolExt.CsgPlanarCutToolMapKey, StringComparison.OrdinalIgnoreCase) == 0
        || String.Compare(map.Key, CsgToolExt.CsgDrillToolMapKey, StringComparison.OrdinalIgnoreCase) == 0
        || String.Compare(map.Key, CsgToolExt.CsgConeToolMapKey, StringComparison.OrdinalIgnoreCase) == 0
        || String.Compare(map.Key, CsgToolExt.CsgBeamCutToolMapKey, StringComparison.OrdinalIgnoreCase) == 0
        || String.Compare(map.Key, CsgToolExt.CsgRoundedPocketToolMapKey, StringComparison.OrdinalIgnoreCase) == 0
        || String.Compare(map.Key, CsgToolExt.CsgDoveTailToolMapKey, StringComparison.OrdinalIgnoreCase) == 0
        || String.Compare(map.Key, CsgToolExt.CsgPLineToolMapKey, StringComparison.OrdinalIgnoreCase) == 0
        || String.Compare(map.Key, CsgToolExt.CsgBooleanToolMapKey, StringComparison.OrdinalIgnoreCase) == 0)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// The first matching type check wins. If one tool type derived from another listed type, the
    /// earlier branch would write it under the earlier key. A tool of any other type, or null,
    /// falls through every check and nothing is added.
    /// </summary>
    internal static void AddToMap(HsbMap map, string strName, ICsgTool tool, TransformationType tt)
    {
      if (tool is CsgPlanarCutTool)
      {
        map.AddCsgPlanarCutTool(strName, tool as CsgPlanarCutTool, tt);
      }
      else if (tool is CsgDrillTool)
      {
        map.AddCsgDrillTool(strName, tool as CsgDrillTool, tt);
      }
      else if (tool is CsgConeTool)
      {
        map.AddCsgConeTool(strName, tool as CsgConeTool, tt);
      }
      else if (tool is CsgBeamCutTool)
      {
        map.AddCsgBeamCutTool(strName, tool as CsgBeamCutTool, tt);
      }
      else if (tool is CsgRoundedPocketTool)
      {
        map.AddCsgRoundedPocketTool(strName, tool as CsgRoundedPocketTool, tt);
      }
      else if (tool is CsgDoveTailTool)
      {
        map.AddCsgDoveTailTool(strName, tool as CsgDoveTailTool, tt);
      }
      else if (tool is CsgPLineTool)
      {
        map.AddCsgPLineTool(strName, tool as CsgPLineTool, tt);
      }
      else if (tool is CsgBooleanTool)
      {
        map.AddCsgBooleanTool(strName, tool as CsgBooleanTool, tt);
      }
    }

    /// <summary>
    /// A null or empty strName means lookup by key alone through Get&lt;HsbMap&gt;. Any other name
    /// needs both key and name to match through GetNamedMap. Both paths may return null, which
    /// every caller treats as "not present".
    /// </summary>
    internal static HsbMap GetNamedMapOrDefault(HsbMap map, string strKey, string strName)
    {
      if (String.IsNullOrEmpty(strName))
      {
        return map.Get<HsbMap>(strKey);
      }

      return map.GetNamedMap(strKey, strName);
    }

    /// <summary>
    /// iTool is cleared first so that it is null whenever false is returned. The map's own key,
    /// compared ignoring case, picks exactly one helper. An unknown key returns false without
    /// calling any helper.
    /// </summary>
    internal static bool GetCgsToolFromMe(HsbMap map, out ICsgTool iTool)
    {
      iTool = null;
      if (String.Compare(map.Key, CsgToolExt.CsgPlanarCutToolMapKey, StringComparison.OrdinalIgnoreCase) == 0)
      {
        CsgPlanarCutTool tool;
        bool b = CsgPlanarCutToolHelper.TryGetCsgPlanarCutToolContent(map, out tool);
        // The tool is only published when the helper reports success, so a partly decoded value
        // never escapes.
        if (b)
          iTool = tool;
        return b;
      }
      else if (String.Compare(map.Key, CsgToolExt.CsgDrillToolMapKey, StringComparison.OrdinalIgnoreCase) == 0)
      {
        CsgDrillTool tool;
        bool b = CsgDrillToolHelper.TryGetCsgDrillToolContent(map, out tool);
        if (b)
          iTool = tool;
        return b;
      }
      else if (String.Compare(map.Key, CsgToolExt.CsgConeToolMapKey, StringComparison.OrdinalIgnoreCase) == 0)
      {
        CsgConeTool tool;
        bool b = CsgConeToolHelper.TryGetCsgConeToolContent(map, out tool);
        if (b)
          iTool = tool;
        return b;
      }
      else if (String.Compare(map.Key, CsgToolExt.CsgBeamCutToolMapKey, StringComparison.OrdinalIgnoreCase) == 0)
      {
        CsgBeamCutTool tool;
        bool b = CsgBeamCutToolHelper.TryGetCsgBeamCutToolContent(map, out tool);
        if (b)
          iTool = tool;
        return b;
      }
      else if (String.Compare(map.Key, CsgToolExt.CsgRoundedPocketToolMapKey, StringComparison.OrdinalIgnoreCase) == 0)
      {
        CsgRoundedPocketTool tool;
        bool b = CsgRoundedPocketToolHelper.TryGetCsgRoundedPocketToolContent(map, out tool);
        if (b)
          iTool = tool;
        return b;
      }
      else if (String.Compare(map.Key, CsgToolExt.CsgDoveTailToolMapKey, StringComparison.OrdinalIgnoreCase) == 0)
      {
        CsgDoveTailTool tool;
        bool b = CsgDoveTailToolHelper.TryGetCsgDoveTailToolContent(map, out tool);
        if (b)
          iTool = tool;
        return b;
      }
      else if (String.Compare(map.Key, CsgToolExt.CsgPLineToolMapKey, StringComparison.OrdinalIgnoreCase) == 0)
      {
        CsgPLineTool tool;
        bool b = CsgPLineToolHelper.TryGetCsgPLineToolContent(map, out tool);
        if (b)
          iTool = tool;
        return b;
      }
      else if (String.Compare(map.Key, CsgToolExt.CsgBooleanToolMapKey, StringComparison.OrdinalIgnoreCase) == 0)
      {
        CsgBooleanTool tool;
        bool b = CsgBooleanToolHelper.TryGetCsgBooleanToolContent(map, out tool);
        if (b)
          iTool = tool;
        return b;
      }
      return false;
    }

    /// <summary>
    /// Probes the children of map one key at a time in the fixed order. For example, a parent
    /// holding both a drill child and a boolean child returns the drill tool.
    /// </summary>
    internal static bool GetCgsTool(HsbMap map, string strName, out ICsgTool iTool)
    {
      iTool = null;
      HsbMap mapNamed = GetNamedMapOrDefault(map, CsgToolExt.CsgPlanarCutToolMapKey, strName);
      if (mapNamed != null)
      {
        CsgPlanarCutTool tool;
        bool b = CsgPlanarCutToolHelper.TryGetCsgPlanarCutToolContent(mapNamed, out tool);
        if (b)
          iTool = tool;
        // Once a child map is found for a key, its decoding result is final: a failed decode
        // returns false here and later keys are not tried.
        return b;
      }

      mapNamed = GetNamedMapOrDefault(map, CsgToolExt.CsgDrillToolMapKey, strName);
      if (mapNamed != null)
      {
        CsgDrillTool tool;
        bool b = CsgDrillToolHelper.TryGetCsgDrillToolContent(mapNamed, out tool);
        if (b)
          iTool = tool;
        return b;
      }

      mapNamed = GetNamedMapOrDefault(map, CsgToolExt.CsgConeToolMapKey, strName);
      if (mapNamed != null)
      {
        CsgConeTool tool;
        bool b = CsgConeToolHelper.TryGetCsgConeToolContent(mapNamed, out tool);
        if (b)
          iTool = tool;
        return b;
      }

      mapNamed = GetNamedMapOrDefault(map, CsgToolExt.CsgBeamCutToolMapKey, strName);
      if (mapNamed != null)
      {
        CsgBeamCutTool tool;
        bool b = CsgBeamCutToolHelper.TryGetCsgBeamCutToolContent(mapNamed, out tool);
        if (b)
          iTool = tool;
        return b;
      }
      
      mapNamed = GetNamedMapOrDefault(map, CsgToolExt.CsgRoundedPocketToolMapKey, strName);
      if (mapNamed != null)
      {
        CsgRoundedPocketTool tool;
        bool b = CsgRoundedPocketToolHelper.TryGetCsgRoundedPocketToolContent(mapNamed, out tool);
        if (b)
          iTool = tool;
        return b;
      }
      
      mapNamed = GetNamedMapOrDefault(map, CsgToolExt.CsgDoveTailToolMapKey, strName);
      if (mapNamed != null)
      {
        CsgDoveTailTool tool;
        bool b = CsgDoveTailToolHelper.TryGetCsgDoveTailToolContent(mapNamed, out tool);
        if (b)
          iTool = tool;
        return b;
      }
      mapNamed = GetNamedMapOrDefault(map, CsgToolExt.CsgPLineToolMapKey, strName);
      if (mapNamed != null)
      {
        CsgPLineTool tool;
        bool b = CsgPLineToolHelper.TryGetCsgPLineToolContent(mapNamed, out tool);
        if (b)
          iTool = tool;
        return b;
      }
      // Boolean is probed last, so it is returned only when no child matches any of the seven
      // other keys.
      mapNamed = GetNamedMapOrDefault(map, CsgToolExt.CsgBooleanToolMapKey, strName);
      if (mapNamed != null)
      {
        CsgBooleanTool tool;
        bool b = CsgBooleanToolHelper.TryGetCsgBooleanToolContent(mapNamed, out tool);
        if (b)
          iTool = tool;
        return b;
      }
      // Reached only when no child matches any key under the given name; iTool stays null.
      return false;
    }
  }
}
