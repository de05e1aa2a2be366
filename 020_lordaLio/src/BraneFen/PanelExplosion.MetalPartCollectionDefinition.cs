/*
 * Adds no state to CollectionDefinition. On load it reads the base data from a nested
 * "CollectionDefinition" map, and on save it wraps the base map in an object map keyed
 * "MetalPartCollectionDef" with a "MAV" entry of 1.
 */
using System.Collections.Generic;
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
  public class MetalPartCollectionDefinition : CollectionDefinition
  {
    #region Construction

    /// <summary>
    /// Passes only the nested map to the base constructor, matching FromMap.
    /// </summary>
    public MetalPartCollectionDefinition(HsbMap metalPartMap, Project parentProject)
      : base(metalPartMap.GetMap("CollectionDefinition"), parentProject)
    {

    }
    protected override void FromMap(HsbMap map)
    {
      base.FromMap(map.GetMap("CollectionDefinition"));
    }

    #endregion Construction

    internal MetalPartCollectionDefinition(Handle handle)
      : base(handle)
    { }

    public MetalPartCollectionDefinition(string name)
      : base(name)
    { }

    public MetalPartCollectionDefinition(string name, IEnumerable<Entity> entities)
      : base(name, entities)
    { }

    #region ToMap

    public override HsbMap ToMap()
    {
      var map = GarviNix.WithKey(new HsbMap(MapType.Object), "MetalPartCollectionDef");
      map.UnitSystem = this.UnitSystem;

      map.Add("MAV", 1);
      map.Add(base.ToMap());
      return map;
    } 

    #endregion ToMap
  }
}
