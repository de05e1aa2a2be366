/*
 * Handles the map-key line. EntryOut writes "99KEY" and then the key at PositionInMap, and writes
 * nothing when that key is null or whitespace. SetValueAndKey takes the value line that follows
 * "99KEY" as the key to add to the map.
 */
namespace lordaLio.Formatters.TypeFormatters.Dxx
{
  using lordaLio.Collections;
  using lordaLio.Formatters.FormatterEngine;
  using lordaLio.Tools;

  /// Formatter for map key.
  internal class DxxKeyTypeFormatter : DxxTypeFormatter
  {
    public DxxKeyTypeFormatter( HsbMap map, IFormatterEngine formatterEngine )
      : base( map, formatterEngine )
    { }
    
    /// Entry out.
    public override void EntryOut()
    {
      string key = "99KEY";
      string mapKey = GetMap().KeyAt( PositionInMap );
      if ( mapKey != null && mapKey.Trim() != "" )
      {
        Engine.ListEntry.WriteLine( key );
        Engine.ListEntry.WriteLine( mapKey );
      }
    }
    
    /// Is it my code.
    protected internal override bool IsMyCode( string key )
    {
      // Any "99" code is claimed here, but SetValueAndKey accepts only one that equals "99KEY"
      // under AreKeywordsEqual and returns false for the rest.
      if ( StringFunctions.Left( key, 2 ) == "99" )
      {
        return true;
      }
      return false;
    }
    
    /// Set value and key.
    protected internal override bool SetValueAndKey( string key, string value )
    {
      if ( key == null )
      {
        key = "";
      }
      if ( AreKeywordsEqual( key, "99KEY" ) )
      {
        // The value line becomes the key; a null value is turned into "" before GetMap().Add.
        key = value;
        if ( key == null )
        {
          key = "";
        }
        GetMap().Add( key );
        return true;
      }
      return false;
    }
  }
}
