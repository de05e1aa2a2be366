/*
 * Reads and writes a sub-assembly's name as part of the base instance's map, under the
 * "SubAssemblyName" key, using ScriptName when the key is missing.
 */
using lordaLio.Collections;

namespace lordaLio.BraneFen
{
  public class TslSubAssembly: TslInstance
  {
    public TslSubAssembly()
    {
      Name = string.Empty;
    }

    public TslSubAssembly(HsbMap map, Project parentProject) : base(map, parentProject) { }


    protected override void FromMap(HsbMap map)
    {
      base.FromMap(map);
      Name = map.Get("SubAssemblyName", ScriptName);
    }

    public override HsbMap ToMap()
    {
      var map = base.ToMap();
      // An empty or null Name is saved as ScriptName, so reading the map back never gives an empty
      // name.
      map.Add("SubAssemblyName", string.IsNullOrEmpty(Name) ? ScriptName : Name);
      return map;
    }

    public string Name { get; set; }
  }
}
