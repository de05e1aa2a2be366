using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen.ElementFiller
{
  /// <summary>
  /// An element of no special kind; besides the element data it keeps its outlines as an ElemPLineSet.
  /// </summary>
  public class ElementGeneric : Element
  {
    public ElemPLineSet PLineSet { get; set; } = new ElemPLineSet();

    internal ElementGeneric(Handle handle)
      : base(handle)
    { }

    public ElementGeneric(HsbMap elementGenericMap, Project parentProject)
      : base(elementGenericMap, parentProject)
    { }

    protected override void FromMap(HsbMap map)
    {
      // Element data is read from the child map "Element". The outlines come from "ElemPLines",
      // which may be absent.
      base.FromMap(map.GetMap("Element"));
      // Reset first, so a map without "ElemPLines" leaves an empty set rather than the outlines
      // already held.
      PLineSet = new ElemPLineSet();
      if (map.ContainsKey("ElemPLines"))
        PLineSet.LoadFromMap(map.GetMap("ElemPLines"));
    }

    public override HsbMap ToMap()
    {
      var map = new HsbMap(MapType.Object);
      map.UnitSystem = UnitSystem;
      map.Add("MAV", 1);
      map.Add(base.ToMap());
      map.Add(PLineSet.SaveToMap());
      map.Key = "ElementGeneric";
      return map;
    }

    public override void TransformBy(CoordSys coordSys)
    {
      // Element and outlines are moved by the same transform so they stay in place relative to
      // each other.
      base.TransformBy(coordSys);
      PLineSet.TransformBy(coordSys);
    }

    public override void TransformBy(Vector3d vector)
    {
      base.TransformBy(vector);
      PLineSet.TransformBy(vector);
    }

    public override object Clone()
    {
      // A new handle keeps the copy from sharing the source's handle.
      var copy = new ElementGeneric(new Handle());
      CopyMembersTo(copy);
      // The outlines are replaced by their own clone, so transforming the copy leaves the source's
      // outlines unmoved.
      copy.PLineSet = PLineSet.Clone() as ElemPLineSet;
      return copy;
    }
  }
}
