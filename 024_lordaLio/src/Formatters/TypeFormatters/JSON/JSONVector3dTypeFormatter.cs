/*
 * Reads and writes Vector3d entries as JSON objects tagged with ty "vc". EntryIn accepts three
 * shapes: an explicit "nm"/"vl" pair, a two-member object whose second member holds the vector
 * under its own key, and a three-member object whose vector member is the one not named "ty" or
 * "trm". EntryOut writes the matching shape. It uses "nm"/"vl" when the key is empty and otherwise
 * names the vector member by the key itself, adding a "trm" scale only when a scale applies.
 */
namespace lordaLio.Formatters.TypeFormatters.JSON
{
  using lordaLio.Collections;
  using lordaLio.Collections.MapPrimitives;
  using lordaLio.Formatters.FormatterEngine;
  using lordaLio.Geometry;

  /// Formatter for JSON vector3d type.
  internal class JSONVector3dTypeFormatter : JSONTypeFormatter
  {
    public JSONVector3dTypeFormatter( HsbMap map, JSONMapFormat formatterEngine )
      : base( map, formatterEngine )
    { }

    /// Entry In.
    public override bool EntryIn()
    {
      if ( ParentJSONObject.ContainsKey( "nm" ) && ParentJSONObject.ContainsKey( "vl" ) )
      {
        Vector3d vector3D = JSONShared.GetVector3d( ParentJSONObject, "vl" );
        string nm = ParentJSONObject.GetString( "nm" );
        ScaleType scaleType = JSONShared.GetScaleType( ParentJSONObject );
  
        GetMap().Add( nm, vector3D, scaleType );
        return true;
      }

      // With two members, index 1 is taken as the vector member, on the assumption that "ty" comes
      // first; the scale is set to FixedSize because no "trm" is present.
      if ( ParentJSONObject.Count == 2 )
      {
        HsbMapEntry mapEntry = ParentJSONObject.GetMapEntry( 1 );
        Vector3d vector3D = JSONShared.GetVector3d( ParentJSONObject.GetMap( mapEntry.Key ) );
        ScaleType scaleType = ScaleType.FixedSize;
        GetMap().Add( mapEntry.Key, vector3D, scaleType );
        return true;
      }
      
      if ( ParentJSONObject.Count == 3 )
      {
        HsbMapEntry mapEntry = null;
        // The loop stops at the first key that is neither "ty" nor "trm"; for members ty, trm and
        // Dir it picks "Dir" at index 2, and if all three match it keeps the last one.
        for (int i = 0; i < 3; i++)
        {
          mapEntry = ParentJSONObject.GetMapEntry( i );
          if ( !( AreJSONKeywordsEqual( mapEntry.Key, "ty") || AreJSONKeywordsEqual( mapEntry.Key, "trm" ) ) )
            break;
        }
        Vector3d vector3D = JSONShared.GetVector3d( ParentJSONObject.GetMap( mapEntry.Key )  );
        ScaleType scaleType = JSONShared.GetScaleType( ParentJSONObject );
        GetMap().Add( mapEntry.Key, vector3D, scaleType );
        return true;
      }
      return false;
    }
    
    /// Indicates if this formatter recognizes the map (input file)read key.
    protected internal override bool IsMyCode( string key )
    {
      bool isVector3d = AreJSONKeywordsEqual( key, "vc" );
      return isVector3d;
    }
    
    /// Entry out.
    public override void EntryOut()
    {
      JSONMapFormat     JSONEngine    = Parent;
      ListEntry         ListEntry     = Parent.ListEntry;
      HsbMapEntry       mapEntry      = OutMapEntry;
      HsbVector3dMapEntry vector3dEntry = mapEntry as HsbVector3dMapEntry;
      string              scaleType     = JSONShared.GetScaleType( vector3dEntry.ScaleType );
      Vector3d            vector3d      = vector3dEntry.GetVector3d();

      // An empty key cannot name a member, so the entry is written with "nm" and the vector under
      // "vl", which EntryIn reads back through its first branch.
      if ( string.IsNullOrEmpty( mapEntry.Key ) )
      {
        ListEntry.Write( '{' );
        JSONEngine.WriteStringKeyStringValueWithComa( "nm", mapEntry.Key, ListEntry );
        JSONEngine.WriteStringKeyStringValueWithComa( "ty", "vc", ListEntry );
        JSONEngine.WriteStringKeyStringValueWithComa( "trm", scaleType, ListEntry );
        JSONEngine.WriteString( "vl", ListEntry );
        ListEntry.Write( ':' );
        JSONEngine.WriteVector3d( vector3d, ListEntry );
        ListEntry.Write( '}' );
        return;
      }
      
      // With a scale the object has three members (ty, trm, key), which matches the three-member
      // read branch; ty must be written before the key so that the two-member branch finds the
      // vector at index 1.
      if ( vector3dEntry.ScaleType != ScaleType.ScaleNotApplicable )
      {
        ListEntry.Write( '{' );
        JSONEngine.WriteStringKeyStringValueWithComa( "ty", "vc", ListEntry );
        JSONEngine.WriteStringKeyStringValueWithComa( "trm", scaleType, ListEntry );
        JSONEngine.WriteString( mapEntry.Key, ListEntry );
        ListEntry.Write( ':' );
        JSONEngine.WriteVector3d( vector3d, ListEntry );
        ListEntry.Write( '}' );
        return;
      }
      // ScaleNotApplicable leaves out "trm", so the object has two members and is read back with
      // ScaleType.FixedSize.
      ListEntry.Write( '{' );
      JSONEngine.WriteStringKeyStringValueWithComa( "ty", "vc", ListEntry );
      JSONEngine.WriteString( mapEntry.Key, ListEntry );
      ListEntry.Write( ':' );
      JSONEngine.WriteVector3d( vector3d, ListEntry );
      ListEntry.Write( '}' );
    }

  }
}
