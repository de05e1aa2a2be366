/*
 * Stores an area where no nails or other tools of a given type may be placed. The area is a
 * polyline with a tool index and a type. The type is saved as the "_kTT" prefix plus the enum name
 * and is parsed back with a fallback to Nail. Loading, transforming and saving all skip the area
 * when it is null.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using System;

namespace lordaLio.BraneFen
{
  public class ElementNoNail : ElementTool
  {
    private const string ToolTypeKey = "ToolType";

    public ElementNoNail() : this(null) { }

    /// <summary>
    /// Defaults to Nail when the value is not set or cannot be read.
    /// </summary>
    public NoNailToolType ToolType { get; set; } = NoNailToolType.Nail;

    internal ElementNoNail(ToolEntity toolEntity) : base(toolEntity) { }

    public ElementNoNail(HsbMap toolMap, Entity targetEntity) : base(toolMap, targetEntity)
    {
      LoadToolFromMap(toolMap, this);
    }

    private static void LoadToolFromMap(HsbMap toolMap, ElementNoNail tool)
    {
      tool.ZoneIndex = toolMap.Get<int>("ZoneIndex", 0);
      tool.ToolIndex = toolMap.Get<int>("ToolIndex", 0);

      // When the key is missing, the default string "_kTTNail" is parsed and gives Nail.
      tool.ToolType = GetNoNailToolType(toolMap.Get<string>(ToolTypeKey, GetToolTypeString(NoNailToolType.Nail)));

      if (toolMap.ContainsKey("plArea"))
      {
        tool.Area = toolMap.GetPLine("plArea");
      }
    }

    public PLine Area { get; set; }

    public int ToolIndex { get; set; }

    public override void TransformBy(Vector3d vector)
    {
      base.TransformBy(vector);

      if (Area != null) Area.TransformBy(vector);
    }

    public override void TransformBy(CoordSys coordSys)
    {
      base.TransformBy(coordSys);

      if (Area != null) Area.TransformBy(coordSys);
    }

    /// <summary>
    /// For example, Nail becomes "_kTTNail".
    /// </summary>
    internal static string GetToolTypeString(NoNailToolType tt) => "_kTT" + tt.ToString();

    internal static NoNailToolType GetNoNailToolType(string str)
    {
      NoNailToolType tt;
      // Drops the four-character "_kTT" prefix and parses the rest. For example, "_kTTNail"
      // becomes "Nail", and any name that does not parse gives Nail.
      return TryParse(str.Substring(4), out tt) ? tt : NoNailToolType.Nail;
    }

    /// <summary>
    /// Enum.Parse is called without ignoring case here, so the name must match exactly. Any
    /// exception becomes false with a default result.
    /// </summary>
    private static bool TryParse<T>(string value, out T result)
    {
      try
      {
        result = (T)Enum.Parse(typeof(T), value);
      }
      catch (Exception)
      {
        result = default(T);
        return false;
      }
      return true;
    }

    public override HsbMap ToMap()
    {
      var map = base.ToMap();
      map.Key = "ElementNoNail";

      // The area is written only when it exists, so a missing "plArea" key loads back as no area.
      if (Area != null) map.Add("plArea", Area);
      map.Add(ToolIndexKey, ToolIndex);
      map.Add(ToolTypeKey, GetToolTypeString(ToolType));

      return map;
    }

    public override object Clone()
    {
      ElementNoNail cpy = new ElementNoNail();
      CopyMembersTo(cpy);

      cpy.Area = Area == null ? null : Area.Clone() as PLine;
      cpy.ToolType = ToolType;
      cpy.ToolIndex = ToolIndex;

      return cpy;
    }

    /// <summary>
    /// Equals the "ToolIndex" key that LoadToolFromMap reads.
    /// </summary>
    private static string ToolIndexKey = "ToolIndex";
  }
}
