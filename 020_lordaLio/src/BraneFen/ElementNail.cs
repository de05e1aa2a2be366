/*
 * Stores a nailing tool: a zone index, a tool index, a spacing and a polyline path along which
 * nails are placed. It can be built from points, from a polyline or from a saved map, and it moves
 * its path together with the base tool data. It is written to a map keyed "ElementNail".
 */
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
  public class ElementNail : ElementTool
  {
    public ElementNail()
      : this(null)
    {

    }

    internal ElementNail(ToolEntity toolEntity)
      : base(toolEntity)
    {
    }

    /// <summary>
    /// Makes a two-point path from startPoint to endPoint.
    /// </summary>
    public ElementNail(int zoneIndex, Point3d startPoint, Point3d endPoint, double spacing, int toolIndex)
    {
      ZoneIndex = zoneIndex;
      Path = new PLine(startPoint, endPoint);
      Spacing = spacing;
      ToolIndex = toolIndex;
    }

    public ElementNail(int zoneIndex, PLine nailLine, double spacing, int toolIndex)
    {
      ZoneIndex = zoneIndex;
      Path = nailLine;
      Spacing = spacing;
      ToolIndex = toolIndex;
    }

    public ElementNail(HsbMap toolMap, Entity targetEntity)
      : base(toolMap, targetEntity)
    {
      LoadToolFromMap(toolMap, this);
    }

    /// <summary>
    /// Missing keys load as zone 0, tool index 0 and spacing 0.0.
    /// </summary>
    private static void LoadToolFromMap(HsbMap toolMap, ElementNail tool)
    {
      tool.ZoneIndex = toolMap.Get<int>("ZoneIndex", 0);
      tool.ToolIndex = toolMap.Get<int>("ToolIndex", 0);
      tool.Spacing = toolMap.Get<double>("Spacing", 0.0);

      // "Coord3" wins when both keys exist; with neither, this method leaves Path unset.
      if (toolMap.ContainsKey("Coord3"))
      {
        var p3dColl = (Point3dCollection)(toolMap.GetPoint3dCollection("Coord3"));
        tool.Path = new PLine(p3dColl);
      }
      else if (toolMap.ContainsKey("plPath"))
      {
        tool.Path = toolMap.GetPLine("plPath");
      }
    }

    public int ToolIndex
    {
      get;
      set;
    }

    public PLine Path
    {
      get;
      set;
    }

    [UnitType(UnitType.Length)]
    public double Spacing
    {
      get;
      set;
    }

    public override void TransformBy(Vector3d vector)
    {
      base.TransformBy(vector);
      this.Path.TransformBy(vector);
    }

    public override void TransformBy(CoordSys coordSys)
    {
      base.TransformBy(coordSys);
      this.Path.TransformBy(coordSys);
    }

    public override HsbMap ToMap()
    {
      var map = base.ToMap();
      map.Add("Spacing", Spacing, UnitType.Length);
      map.Add("ToolIndex", ToolIndex);
      // Only "plPath" is written, so a map this method saves loads back through the "plPath"
      // branch.
      map.Add("plPath", Path);

      map.Key = "ElementNail";
      return map;
    }

    public override object Clone()
    {
      ElementNail cpy = new ElementNail();

      CopyMembersTo(cpy);

      // The path is cloned, so the copy can be transformed without moving this tool's path.
      cpy.Path = this.Path == null ? null : this.Path.Clone() as PLine;
      cpy.Spacing = this.Spacing;
      cpy.ToolIndex = this.ToolIndex;

      return cpy;
    }
  }
}
