/*
 * Builds a truck load layout body from a dynamic, dictionary-shaped object, copying each field
 * only when its key is present, so absent keys leave null, zero or the preset instances. The box
 * and coordinate-system data go to TruckLoadingExtensions.FromObject together with this body's
 * existing instances as targets, and each loadSpaces entry becomes a TruckLoadSpace.
 */
using lordaLio.Geometry;
using System.Collections.Generic;

namespace garviNix.telbeNix
{
  public class TruckLoadLayoutBody
  {
    public string name { get; set; }
    public string id { get; set; }
    public double weight { get; set; }
    public double height { get; set; }
    public double maxWeight { get; set; }
    public double maxHeight { get; set; }
    public double heightOverall { get; set; }
    public string joinId { get; set; }
    public CoordSys coordSys { get; set; } = new CoordSys();
    /// <summary>
    /// Preset so the box target passed during parsing is never null.
    /// </summary>
    public Quader box { get; set; } = new Quader(new CoordSys(), 0, 0, 0);
    public IEnumerable<TruckLoadSpace> loadSpaces { get; set; }

    public static TruckLoadLayoutBody FromObject(dynamic data)
    {
      var layoutBody = new TruckLoadLayoutBody();
      var loadSpaces = new List<TruckLoadSpace>();
      // Assigned before filling, so a missing loadSpaces key still yields an empty sequence rather
      // than null.
      layoutBody.loadSpaces = loadSpaces;

      // The cast throws InvalidCastException unless data implements IDictionary<string, object>.
      if (((IDictionary<string, object>)data).ContainsKey("name"))
        layoutBody.name = data["name"];
      if (((IDictionary<string, object>)data).ContainsKey("id"))
        layoutBody.id = data["id"];
      // The dynamic assignment converts at runtime: a stored int widens to double, while a string
      // throws a binder exception.
      if (((IDictionary<string, object>)data).ContainsKey("weight"))
        layoutBody.weight = data["weight"];
      if (((IDictionary<string, object>)data).ContainsKey("height"))
        layoutBody.height = data["height"];
      if (((IDictionary<string, object>)data).ContainsKey("maxWeight"))
        layoutBody.maxWeight = data["maxWeight"];
      if (((IDictionary<string, object>)data).ContainsKey("maxHeight"))
        layoutBody.maxHeight = data["maxHeight"];
      if (((IDictionary<string, object>)data).ContainsKey("heightOverall"))
        layoutBody.heightOverall = data["heightOverall"];
      if (((IDictionary<string, object>)data).ContainsKey("joinId"))
        layoutBody.joinId = data["joinId"];
      if (((IDictionary<string, object>)data).ContainsKey("box"))
        TruckLoadingExtensions.FromObject(layoutBody.box, data["box"]);
      if (((IDictionary<string, object>)data).ContainsKey("coordSys"))
        TruckLoadingExtensions.FromObject(layoutBody.coordSys, data["coordSys"]);
      if (((IDictionary<string, object>)data).ContainsKey("loadSpaces"))
      {
        foreach (var loadSpaceData in data["loadSpaces"])
        {
          loadSpaces.Add(TruckLoadSpace.FromObject(loadSpaceData));
        }
      }

      return layoutBody;
    }
  }
}
