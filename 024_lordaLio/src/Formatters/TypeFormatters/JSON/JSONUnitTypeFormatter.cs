/*
 * Converts between a map's unit setting and a JSON object with "ut", "ty" and "uv" members. On
 * read, EntryIn takes the unit type from "ut" and the unit name from "uv". Length, area and volume
 * types accept length names, and the angle type accepts angle names. A match sets the map's
 * UnitSystem and adds the equivalent UnitsOfMeasurement entry. On write, GetUnitTypeCode and
 * GetUnitValueCode turn the entry's UnitsOfMeasurement back into those two codes. IsMyCode claims
 * objects whose type keyword is "unit".
 */
namespace lordaLio.Formatters.TypeFormatters.JSON
{
  using lordaLio.Collections;
  using lordaLio.Formatters.FormatterEngine;
  using lordaLio.Collections.MapPrimitives;
  
  /// Formatter for JSON unit types.
  internal class JSONUnitTypeFormatter : JSONTypeFormatter
  {
    public JSONUnitTypeFormatter( HsbMap map, JSONMapFormat formatterEngine )
      : base( map, formatterEngine )
    { }
    
    /// Entry In.
    public override bool EntryIn()
    {
      string unitTypeCode = ParentJSONObject.GetString( "ut" );
      string unitValueCode = ParentJSONObject.GetString( "uv" );
      UnitType unitType = JSONShared.GetUnitType( unitTypeCode );
      // Any other unit type, or a name the Is...Unit methods reject, falls through to false and
      // leaves the map untouched.
      switch( unitType )
      {
        case UnitType.Length:
        // Area and volume share the length names, so "uv" "meter" under an area type sets
        // LengthUnit.Meter.
        case UnitType.Area:
        case UnitType.Volume:
          bool lengthUnitOk = IsLengthUnit( unitValueCode, out LengthUnit lengthUnit );
          if( lengthUnitOk )
          {
            GetMap().UnitSystem.LengthUnit = lengthUnit;
            UnitsOfMeasurement  unit = UnitSystem.GetEquivalent( lengthUnit );
            GetMap().Add( unit );
            return true;
          }
          break;
        case UnitType.Angle:
          bool angleUnitOk = IsAngleUnit( unitValueCode, out AngleUnit angleUnit );
          if( angleUnitOk )
          {
            GetMap().UnitSystem.AngleUnit = angleUnit;
            UnitsOfMeasurement  unit = UnitSystem.GetEquivalent( angleUnit );
            GetMap().Add( unit );
            return true;
          }
          break;
        default:
          break;
      }
      return false;
    }
    
    /// Is my code.
    protected internal override bool IsMyCode( string key )
    {
      bool isUnitType = AreJSONKeywordsEqual( key, "unit" );
      return isUnitType;
    }
    
    /// Is length unit.
    protected bool IsLengthUnit( string code, out LengthUnit lengthUnit )
    {
      // The out value defaults to Millimeter so that it is assigned even when false is returned.
      // Names are compared exactly and case-sensitively, so "Meter" or "inch" return false.
      lengthUnit = LengthUnit.Millimeter;
      if( code == "millimeter" )
      {
        lengthUnit = LengthUnit.Millimeter;
        return true;
      }
      if( code == "centimeter" )
      {
        lengthUnit = LengthUnit.Centimeter;
        return true;
      }
      if( code == "meter" )
      {
        lengthUnit = LengthUnit.Meter;
        return true;
      }
      if( code == "inches" )
      {
        lengthUnit = LengthUnit.Inch;
        return true;
      }
      if( code == "foot" )
      {
        lengthUnit = LengthUnit.Foot;
        return true;
      }
      return false;
    }
    
    /// Is angle unit.
    protected bool IsAngleUnit( string code, out AngleUnit angleUnit )
    {
      // As with lengths, the out value is Degrees whenever false is returned.
      angleUnit = AngleUnit.Degrees;
      if( code == "angle_degree" )
      {
        angleUnit = AngleUnit.Degrees;
        return true;
      }
      if( code == "radian" )
      {
        angleUnit = AngleUnit.Radians;
        return true;
      }
      return false;
    }

    internal string GetUnitValueCode( UnitsOfMeasurement unitType )
    {
      switch( unitType )
      {
        // Unknown and any unlisted value give "", and on read neither IsLengthUnit nor IsAngleUnit
        // accepts an empty name.
        case UnitsOfMeasurement.Unknown:
          return "";
        case UnitsOfMeasurement.Centimeter:
          return "centimeter";
        case UnitsOfMeasurement.Meter:
          return "meter";
        case UnitsOfMeasurement.Millimeter:
          return "millimeter";
        case UnitsOfMeasurement.Inch:
          return "inches";
        case UnitsOfMeasurement.Foot:
          return "foot";
        case UnitsOfMeasurement.Degrees:
          return "angle_degree";
        case UnitsOfMeasurement.Radians:
          return "radian";
        default:
          return "";
      }
    }

    internal string GetUnitTypeCode( UnitsOfMeasurement unit  )
    {
      switch( unit )
      {
        // All five length units give "L", both angle units give "A", and anything else gives "N".
        // The read side passes "ut" to JSONShared.GetUnitType, so these letters are what it
        // receives.
        case UnitsOfMeasurement.Unknown:
          return "N";
        case UnitsOfMeasurement.Centimeter:
          return "L";
        case UnitsOfMeasurement.Meter:
          return "L";
        case UnitsOfMeasurement.Millimeter:
          return "L";
        case UnitsOfMeasurement.Inch:
          return "L";
        case UnitsOfMeasurement.Foot:
          return "L";
        case UnitsOfMeasurement.Degrees:
          return "A";
        case UnitsOfMeasurement.Radians:
          return "A";
        default:
          return "N";
      }
    }

    public override void EntryOut()
    {
      JSONMapFormat JSONEngine = Parent;
      ListEntry ListEntry = Parent.ListEntry;
      // OutMapEntry must be a HsbUnitMapEntry; otherwise the as-cast gives null and the next
      // line throws.
      HsbUnitMapEntry unitEntry = OutMapEntry as HsbUnitMapEntry;
      UnitsOfMeasurement unitsOfMeasurement = unitEntry.GetUnitsOfMeasurement();
      string unitTypeCodeOut = GetUnitTypeCode( unitsOfMeasurement );
      string unitValueCodeOut = GetUnitValueCode( unitsOfMeasurement );
      
      // Example: Inch writes the pairs ut "L", ty "unit" and uv "inches" inside braces; only the
      // last pair is written without a trailing comma.
      ListEntry.Write( '{' );
      JSONEngine.WriteStringKeyStringValueWithComa( "ut", unitTypeCodeOut, ListEntry );
      JSONEngine.WriteStringKeyStringValueWithComa( "ty", "unit", ListEntry );
      JSONEngine.WriteStringKeyStringValue( "uv", unitValueCodeOut, ListEntry );
      ListEntry.Write( '}' );
    }
  }
}
