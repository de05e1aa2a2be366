/*
 * Stores a connection type number, an override reference, an optional Guid and a free-form map as
 * a dictionary object, and converts them to and from an HsbMap. The base object's state travels in
 * a "DictObject" sub-map: ToMap writes it, and the map constructor and FromMap read it back. Clone
 * fills a blank instance through CopyMembersTo.
 */
using lordaLio.BraneFen;
using lordaLio.Collections;
using System;

namespace lordaLio.BraneFen
{
  public class ElementsConnectionData : DictionaryObject
  {
    public int ConnectionType { get; set; }
    public string ConnectionOverrideRef { get; set; }
    public Guid? Guid { get; set; }
    public HsbMap Map { get; set; }

    /// <summary>
    /// Returns the given default when the text is not a valid Guid. For example, an empty string
    /// makes the Guid constructor throw FormatException and yields the default.
    /// </summary>
    private static Guid? TryParseGuid(string strGuid, Guid? defaultGuid)
    {
      try
      {
        return new Guid(strGuid);
      }
      catch (FormatException)
      {
        return defaultGuid;
      }
    }

    // Must have at least one empty constructor otherwise serializing 
    // using DataContractSerializer causes an exception.
    private ElementsConnectionData()
    {
      InitialiseDefinition();
    }

    private void InitialiseDefinition()
    {
      ConnectionType = 0;
      Map = new HsbMap();
    }

    /// <summary>
    /// parentProject is not used by this constructor.
    /// </summary>
    public ElementsConnectionData(HsbMap map, Project parentProject)
      : base(map.GetMap("DictObject"))
    {
      LoadConnectionDataFromMap(map, this);
    }

    private static void LoadConnectionDataFromMap(HsbMap map, ElementsConnectionData connectionData)
    {
      connectionData.ConnectionType = map.Get<int>("ConnectionType", 0);
      // A missing or empty "Guid" entry loads as null.
      connectionData.Guid = TryParseGuid(map.Get<string>("Guid", ""), null);
      connectionData.ConnectionOverrideRef = map.Get<string>("ConnectionOverrideRef", "");
      connectionData.Map = map.Get<HsbMap>("map", new HsbMap());
      // The key is cleared in memory; ToMap sets "map" on a clone instead.
      connectionData.Map.Key = "";
    }

    protected override void FromMap(HsbMap map)
    {
      base.FromMap(map.GetMap("DictObject"));
      LoadConnectionDataFromMap(map, this);
    }

    public override HsbMap ToMap()
    {
      HsbMap map = new HsbMap("ElementsConnectionData", MapType.Object);
      map.UnitSystem = UnitSystem;
      map.Add("MAV", 1); //Minimum Application Version
      map.Add("MIV", 1); //Minimum Interface Version
      map.Add("DictObject", base.ToMap());

      map.Add("ConnectionType", ConnectionType);
      // A null Guid is written as an empty string, which TryParseGuid reads back as null, so the
      // round trip keeps it null.
      map.Add("Guid", Guid.ToString());
      map.Add("ConnectionOverrideRef", ConnectionOverrideRef);
      var map2 = Map.Clone() as HsbMap;
      map2.Key = "map";
      map.Add("map", map2);

      return map;
    }

    protected void CopyMembersTo(ElementsConnectionData copy)
    {
      if (copy == null)
      {
        return;
      }
      base.CopyMembersTo(copy);

      copy.ConnectionType = ConnectionType;
      copy.ConnectionOverrideRef = ConnectionOverrideRef;
      copy.Guid = Guid;
      // Map is cloned so that source and copy do not share it.
      copy.Map = this.Map.Clone() as HsbMap;
    }

#pragma warning disable 1591
    public override object Clone()
#pragma warning restore
    {
      ElementsConnectionData copy = new ElementsConnectionData();
      this.CopyMembersTo(copy);
      return copy;
    }
  }
}
