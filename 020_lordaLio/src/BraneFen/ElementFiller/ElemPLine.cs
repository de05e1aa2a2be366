using lordaLio.Collections;
using lordaLio.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.BraneFen.ElementFiller
{
  public class ElemPLine: ICloneable
  {
    /// <summary>
    /// A collection of linear / arc edges defining the polyline
    /// </summary>
    public LinkedList<ElemEdge> Edges { get; set; }

    /// <summary>
    /// PolyLine type: 'Contour' or 'Line' or 'Inner'
    /// </summary>
    public ElemPLineType PLineType { get; set; }

    /// <summary>
    /// Plain constructor
    /// </summary>
    public ElemPLine()
    {
      Edges = new LinkedList<ElemEdge>();
      PLineType = ElemPLineType.Line;
    }

    /// <summary>
    /// Writes the persisted name of a type; any value other than Contour or Inner is saved as a
    /// plain line.
    /// </summary>
    private string getPLineTypeAsString(ElemPLineType pltype)
    {
      switch(pltype)
      {
        case ElemPLineType.Contour: return "_kPTContour";
        case ElemPLineType.Inner: return "_kPTInner";
        default: return "_kPTLine";
      }
    }

    /// <summary>
    /// Case-insensitive reverse of getPLineTypeAsString; an unknown or empty string falls back to
    /// Line.
    /// </summary>
    private ElemPLineType getPLineTypeFromString(string str)
    {
      if (string.Compare(str, "_kPTContour", true)==0)
        return ElemPLineType.Contour;
      if (string.Compare(str, "_kPTInner", true) == 0)
        return ElemPLineType.Inner;
      return ElemPLineType.Line;
    }

    /// <summary>
    /// Load this object from Map structure
    /// </summary>
    internal void LoadFromMap(HsbMap map)
    {
      // A missing plineType key yields the empty default, so the outline loads as Line.
      PLineType = getPLineTypeFromString(map.Get<string>("plineType", ""));

      // Edges are appended to the existing list, not replacing it, so loading twice duplicates
      // them.
      var mapEdges = map.Get<HsbMap>("ElemEdge[]");
      if (mapEdges!=null)
      {
        foreach(HsbMap me in mapEdges.GetEntries<HsbMap>("ElemEdge"))
        {
          var e = new ElemEdge();
          e.LoadFromMap(me);
          Edges.AddLast(e);
        }
      }
    }

    /// <summary>
    /// Save this object to Map structure
    /// </summary>
    internal HsbMap SaveToMap()
    {
      // Keyed "ElemPLine" because ElemPLineSet.LoadFromMap reads entries under that key.
      var map = GarviNix.WithKey(new HsbMap(), "ElemPLine");
      map.Add("MAV", 1);
      map.Add("plineType", getPLineTypeAsString(PLineType));

      // The "ElemEdge[]" key and per-edge "ElemEdge" entries must match what LoadFromMap reads.
      var mapEdges = new HsbMap("ElemEdge[]");
      foreach(var e in Edges)
        mapEdges.Add(e.SaveToMap());
      map.Add(mapEdges);

      return map;
    }


    /// <summary>
    /// Clone this object
    /// </summary>
    public object Clone()
    {
      // Deep copy: each edge is cloned, so transforming the copy leaves this outline unchanged.
      var z = new ElemPLine();
      z.PLineType = this.PLineType;
      foreach (var e in this.Edges)
      {
        z.Edges.AddLast(e.Clone() as ElemEdge);
      }
      return z;
    }

    /// <summary>
    /// Transform by CoordSys
    /// </summary>
    public void TransformBy(CoordSys coordSys)
    {
      foreach (var e in Edges)
        e.TransformBy(coordSys);
    }


    /// <summary>
    /// Transform by the vector
    /// </summary>
    public void TransformBy(Vector3d vector)
    {
      foreach (var e in Edges)
        e.TransformBy(vector);
    }
  }
}
