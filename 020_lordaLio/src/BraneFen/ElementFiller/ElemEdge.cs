using lordaLio.Collections;
using lordaLio.Geometry;
using System;

namespace lordaLio.BraneFen.ElementFiller
{
  /// <summary>
  /// One edge of an ElemPLine: a line from PtStart to PtEnd, or an arc when Bulge is not zero.
  /// </summary>
  public class ElemEdge: ICloneable
  {
    public Point3d PtStart { get; set; }
    public Point3d PtEnd { get; set; }
    public double Bulge { get; set; }

    internal void LoadFromMap(HsbMap map)
    {
      PtStart = map.GetPoint3d("ptStart");
      PtEnd = map.GetPoint3d("ptEnd");
      // A map without "bulge" loads as a straight edge, with bulge 0.
      Bulge = map.Get<double>("bulge", 0.0);
    }

    internal HsbMap SaveToMap()
    {
      var map = GarviNix.WithKey(new HsbMap(), "ElemEdge");
      map.Add("ptStart", PtStart);
      map.Add("ptEnd", PtEnd);
      map.Add("bulge", Bulge);
      return map;
    }

    public object Clone()
    {
      return new ElemEdge { PtStart = PtStart, PtEnd = PtEnd, Bulge = Bulge };
    }

    public void TransformBy(CoordSys coordSys)
    {
      // Each point is transformed on a local and written back, so the change reaches the property
      // even when the getter returns a copy. Bulge is left as it is.
      var ptStart = PtStart; ptStart.TransformBy(coordSys); PtStart = ptStart;
      var ptEnd = PtEnd; ptEnd.TransformBy(coordSys); PtEnd = ptEnd;
    }

    public void TransformBy(Vector3d vector)
    {
      PtStart = PtStart + vector;
      PtEnd = PtEnd + vector;
    }
  }
}
