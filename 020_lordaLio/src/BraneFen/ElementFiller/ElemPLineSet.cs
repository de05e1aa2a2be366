using lordaLio.Collections;
using lordaLio.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.BraneFen.ElementFiller
{
  public class ElemPLineSet
  {
    /// <summary>
    /// Set of polylines
    /// </summary>
    public List<ElemPLine> PLines { get; set; }
    
    /// <summary>
    /// Plain constructor
    /// </summary>
    public ElemPLineSet()
    {
      PLines = new List<ElemPLine>();
    }

    /// <summary>
    /// Load this object fromm Map structure
    /// </summary>
    internal void LoadFromMap(HsbMap map)
    {
      // If the "ElemPLine[]" entry is absent, the current polylines are kept as they are.
      var mapPlines = map.Get<HsbMap>("ElemPLine[]");
      if (mapPlines!=null)
      {
        // A present entry replaces the list, so loading does not append to earlier polylines.
        PLines = new List<ElemPLine>();
        foreach(HsbMap mapPline in mapPlines.GetEntries<HsbMap>("ElemPLine"))
        {
          var pline = new ElemPLine();
          pline.LoadFromMap(mapPline);
          PLines.Add(pline);
        }
      }
    }

    /// <summary>
    /// Save this object to Map structure
    /// </summary>
    internal HsbMap SaveToMap()
    {
      // The key written here is "ElemPLines", while nested outlines use "ElemPLine" and
      // "ElemPLine[]".
      var map = GarviNix.WithKey(new HsbMap(), "ElemPLines");
      map.Add("MAV", 1);

      var mapPlines = new HsbMap("ElemPLine[]");
      foreach (var pline in PLines)
        mapPlines.Add(pline.SaveToMap());
      map.Add(mapPlines);

      return map;
    }


    /// <summary>
    /// Clone this object
    /// </summary>
    public object Clone()
    {
      // Each polyline is cloned through ElemPLine.Clone, so edges are copied as well.
      var z = new ElemPLineSet();
      foreach (var p in PLines)
      {
        z.PLines.Add(p.Clone() as ElemPLine);
      }
      return z;
    }

    ///<summary>
    ///Transform this object by the CoordSys.
    ///</summary>
    ///<param name="coordSys">
    ///A 3-dimensional transformation to apply to this object
    ///</param>
    public void TransformBy(CoordSys coordSys)
    {
      // Iterates over a snapshot of the list; each polyline is transformed in place.
      foreach (var p in PLines.ToList())
      {
        p.TransformBy(coordSys);
      }
    }

    ///<summary>
    ///Transform this object by the vector.
    ///</summary>
    ///<param name="vector">
    ///A 3-dimensional vector to apply to this object
    ///</param>
    public void TransformBy(Vector3d vector)
    {
      foreach (var p in PLines.ToList())
      {
        p.TransformBy(vector);
      }
    }

  }
}
