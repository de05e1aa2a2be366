/*
 * Converts double entries between an HsbMap and DXX text by folding the entry's unit type into a
 * two-digit prefix on the key. On write, GetDxxDoubleKey reads the key and value at PositionInMap
 * and prepends "40" to "44" according to the unit, and EntryOut writes the prefixed key and the
 * formatted value as two lines. On read, IsMyCode claims keys that begin with any of those five
 * prefixes. SetValueAndKey maps the prefix back to a UnitType, strips it and stores the parsed
 * double.
 */
namespace lordaLio.Formatters.TypeFormatters.Dxx
{
  using lordaLio.Collections;
  using lordaLio.Formatters.FormatterEngine;
  using lordaLio.Tools;
  
  /// Formatter for DxxDouble TypeFormatters.
  internal class DxxDoubleTypeFormatter : DxxTypeFormatter
  {
    public DxxDoubleTypeFormatter( HsbMap map, IFormatterEngine formatterEngine )
      : base( map, formatterEngine )
    { }

    /// Entry out.
    public override void EntryOut()
    {
      string key = GetDxxDoubleKey( out double d );
      string value = TypeFormatter.FormatValue( d );
      Engine.ListEntry.WriteLine( key );
      Engine.ListEntry.WriteLine( value );
    }
    
    /// Is it my code.
    protected internal override bool IsMyCode( string key )
    {
      // Example: key "42Depth" gives left2 "42" and is claimed, while "45Depth" or a one-character
      // key is not.
      string left2 = StringFunctions.Left( key, 2 );
      if ( left2 == "40" || left2 == "41" || left2 == "42" || left2 == "43" || left2 == "44" )
        return true;
      return false;
    }
    
    /// Set value and key.
    protected internal override bool SetValueAndKey( string key, string value )
    {
      string left2 = StringFunctions.Left( key, 2 );
      UnitType unitType = UnitType.Length;
      bool result = true;
      if ( left2 == "40" )
      {
        unitType = UnitType.Length;
      }
      else if ( left2 == "41" )
      {
        unitType = UnitType.NoUnit;
      }
      else if ( left2 == "42" )
      {
        unitType = UnitType.Area;
      }
      else if ( left2 == "43" )
      {
        unitType = UnitType.Volume;
      }
      else if ( left2 == "44" )
      {
        unitType = UnitType.Angle;
      }
      else
      {
        result = false;
      }
      
      if ( result )
      {
        // Mid(key, 2) removes the two-digit prefix, so "43Vol" with value "2.5" is stored as key
        // "Vol", value 2.5 and UnitType.Volume; the value is parsed with
        // TypeFormatter.MapCultureInfo.
        GetMap().Add( StringFunctions.Mid( key, 2 ), TypeFormatter.DoubleParse(value, TypeFormatter.MapCultureInfo), unitType );
      }
      return result;
    }

    private string GetDxxDoubleKey( out double value )
    {
      string key = GetMap().KeyAt( PositionInMap );
      value = GetMap().GetDouble( PositionInMap, out UnitType unit );
      // A unit other than these five leaves the key without a prefix.
      switch( unit )
      {
        case UnitType.Length:
          key = "40" + key;
          break;
        case UnitType.NoUnit:
          key = "41" + key;
          break;
        case UnitType.Area:
          key = "42" + key;
          break;
        case UnitType.Volume:
          key = "43" + key;
          break;
        case UnitType.Angle:
          key = "44" + key;
          break;
      }
      return key;
    }
    
  }
}
