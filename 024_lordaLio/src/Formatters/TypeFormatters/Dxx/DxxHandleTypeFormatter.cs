/*
 * Stores string entries in DXX text under keys prefixed with "5". EntryOut writes "5" plus the
 * key, then the string value. SetValueAndKey claims any key starting with "5", strips that single
 * character and adds the value, with null replaced by an empty string.
 */
namespace lordaLio.Formatters.TypeFormatters.Dxx
{
  using lordaLio.Collections;
  using lordaLio.Formatters.FormatterEngine;
  using lordaLio.Tools;
  
  /// A formatter for reading and writing a HsbMaps content to/from a dxx file.
  internal class DxxHandleTypeFormatter : DxxTypeFormatter
  {
    public DxxHandleTypeFormatter( HsbMap map, IFormatterEngine formatterEngine )
      : base( map, formatterEngine )
    { }

    /// Write a HsbMap entry.
    public override void EntryOut()
    {
      string key = "5" + GetMap().KeyAt( PositionInMap );
      Engine.ListEntry.WriteLine( key );
      Engine.ListEntry.WriteLine( GetMap().GetString( PositionInMap ) );
    }

    protected internal override bool IsMyCode( string key )
    {
      if ( StringFunctions.Left( key, 1 ) == "5" )
      {
        return true;
      }
      return false;
    }

    protected internal override bool SetValueAndKey( string key, string value )
    {
      if ( IsMyCode( key ) )
      {
        // Only the single "5" is removed, so "5Owner" with a null value is stored as key "Owner"
        // with value "".
        key = StringFunctions.Mid( key, 1 );
        if ( value == null )
        {
          value = "";
        }
        GetMap().Add( key, value, true );
        return true;
      }
      return false;
    }
  }
}
