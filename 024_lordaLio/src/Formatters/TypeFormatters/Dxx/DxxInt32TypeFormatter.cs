/*
 * Writes int entries as a "70"-prefixed key line followed by the number, and reads them back by
 * stripping the two-character prefix and parsing the value.
 */
namespace lordaLio.Formatters.TypeFormatters.Dxx
{
  using lordaLio.Collections;
  using lordaLio.Formatters.FormatterEngine;
  using lordaLio.Tools;

  /// Formatter for int type for DXX format.
  internal class DxxInt32TypeFormatter : DxxTypeFormatter
  {
    public DxxInt32TypeFormatter( HsbMap map, IFormatterEngine formatterEngine )
      : base( map, formatterEngine )
    { }

    public override void EntryOut()
    {
      string key = "70" + GetMap().KeyAt( PositionInMap );
      Engine.ListEntry.WriteLine( key );
      Engine.ListEntry.WriteLine( GetMap().GetInt( PositionInMap ).ToString() );
    }

    protected internal override bool IsMyCode( string key )
    {
      if ( StringFunctions.Left( key, 2 ) == "70" )
      {
        return true;
      }
      return false;
    }

    protected internal override bool SetValueAndKey( string key, string value )
    {
      if ( IsMyCode( key ) )
      {
        key = StringFunctions.Mid( key, 2 );
        // Example: "70Count" with "12" stores Count = 12. Text that int.Parse cannot read in
        // MapCultureInfo throws, and a null value throws ArgumentNullException.
        GetMap().Add( key, int.Parse( value, TypeFormatter.MapCultureInfo ) );
        return true;
      }
      return false;
    }
  }
}
