/*
 * Stores a cluster of nail points: a zone index, a tool index and a set of 3D locations. It loads
 * from a map, moves the points with the base tool data and writes itself under the key
 * "ElementNailCluster". Clone copies the point set, so the two tools can be transformed
 * separately.
 */
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
  public class ElementNailCluster : ElementTool
  {
    public ElementNailCluster()
      : this(null)
    {

    }

    internal ElementNailCluster(ToolEntity toolEntity)
      : base(toolEntity)
    {
    }

    public ElementNailCluster(HsbMap toolMap, Entity targetEntity)
      : base(toolMap, targetEntity)
    {
      LoadToolFromMap(toolMap, this);
    }

    private static void LoadToolFromMap(HsbMap toolMap, ElementNailCluster tool)
    {
      // Missing keys load as 0.
      tool.ZoneIndex = toolMap.Get<int>("ZoneIndex", 0);
      tool.ToolIndex = toolMap.Get<int>("ToolIndex", 0);

      if (toolMap.ContainsKey("Coord3"))
      {
        // Without "Coord3", Locations stays null, and the transforms skip it.
        tool.Locations = toolMap.GetPoint3dCollection("Coord3");
      }
    }

    public int ToolIndex
    {
      get;
      set;
    }

    public Point3dCollection Locations
    {
      get;
      set;
    }

    public override void TransformBy(Vector3d vector)
    {
      base.TransformBy(vector);
      if (Locations != null)
        Locations.TransformBy(vector);
    }

    public override void TransformBy(CoordSys coordSys)
    {
      base.TransformBy(coordSys);
      if (Locations != null)
        Locations.TransformBy(coordSys);
    }

    public override HsbMap ToMap()
    {
      var map = base.ToMap();
      map.Add("ToolIndex", ToolIndex);
      map.Add("COORD3", this.Locations, SpaceType.Point3d);

      map.Key = "ElementNailCluster";
      return map;
    }

    public override object Clone()
    {
      ElementNailCluster cpy = new ElementNailCluster();

      CopyMembersTo(cpy);

      // The locations are cloned, or stay null when there are none.
      cpy.Locations = this.Locations == null ? null : this.Locations.Clone() as Point3dCollection;
      cpy.ToolIndex = this.ToolIndex;

      return cpy;
    }
  }
}
