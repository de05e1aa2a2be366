/*
 * Stores a wall element in a map and reads it back: ToMap wraps the base wall map in an object
 * keyed "ElementLog" with a "MAV" entry of 1, and FromMap reads the base wall fields from a nested
 * "ElementWall" map.
 */
using lordaLio.Collections;
using System;

namespace lordaLio.BraneFen
{
  public class ElementLog : ElementWall
  {
    internal ElementLog(Handle handle)
      : base(handle)
    { }
    public ElementLog(HsbMap elementLogMap, Project parentProject)
      : base(elementLogMap, parentProject)
    { }
    protected override void FromMap(HsbMap map)
    {
      base.FromMap(map.GetMap("ElementWall"));
    }
    /// <summary>
    /// Overridden with an empty body, so no defaults are applied from a wall type code.
    /// </summary>
    protected override void SetDefaultFromWallType(string code, ProjectInfo info) { }
    public override HsbMap ToMap()
    {
      HsbMap elementLogMap = new HsbMap(MapType.Object);
      elementLogMap.UnitSystem = this.UnitSystem;
      elementLogMap.Add("MAV", 1);
      elementLogMap.Add(base.ToMap());
      elementLogMap.Key = "ElementLog";
      return elementLogMap;
    }
    #region ICloneable Members
    public override object Clone()
    {
      // A fresh handle keeps the clone from sharing this instance's handle.
      ElementLog _log = new ElementLog(new Handle());
      this.CopyMembersTo(_log);
      return _log;
    }
    #endregion
  }
}
