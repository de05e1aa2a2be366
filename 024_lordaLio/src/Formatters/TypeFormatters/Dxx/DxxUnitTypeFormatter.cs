/*
 * Reads and writes one unit-of-measurement map entry as a pair of text lines: a key line of the
 * form "98UNIT" plus a two-digit type code, then a line naming the unit. On output, EntryOut takes
 * the map's unit at PositionInMap and derives both lines with GetUnitTypeCode and
 * GetUnitValueCode. On input, IsMyCode decides whether a key line belongs here. EntryIn then reads
 * the value line and hands both lines to SetValueAndKey. That method maps the code to a UnitType,
 * parses the unit word, updates the map's UnitSystem and adds the matching UnitsOfMeasurement to
 * the map. The words written by GetUnitValueCode are the same ones the IsLengthUnit and
 * IsAngleUnit checks accept, so written units read back.
 */
using lordaLio.Collections;
using lordaLio.Formatters.FormatterEngine;
using lordaLio.Tools;

namespace lordaLio.Formatters.TypeFormatters.Dxx
{
	public class DxxUnitTypeFormatter 
		: DxxTypeFormatter
	{
		public DxxUnitTypeFormatter( HsbMap map, IFormatterEngine formatterEngine )
			: base( map, formatterEngine )
		{
		}
		

		// Out ==============================================================
		public override void EntryOut()
		{
			UnitsOfMeasurement unit = this.GetMap().GetUnit( this.PositionInMap );
			
			// Only length and angle units get their own codes here, 40 and 44; everything else
			// becomes 41.
			string info					= "98UNIT"+this.GetUnitTypeCode( unit );
			// The map key is fetched but then replaced by the type code, so each unit entry is
			// identified by its code alone.
			string key					= this.GetMap().KeyAt( this.PositionInMap );

			// The key line is the type code alone, whatever the map key. A centimeter unit gives the
			// line "98UNIT40" followed by the line "centimeter".
			key	= info;
			// Since key starts with "98UNIT", this test always passes.
			if ( key != null && key.Trim() != "") 
			{
			    this.Engine.ListEntry.WriteLine( key );
				this.Engine.ListEntry.WriteLine( GetUnitValueCode( unit ) );
			}
		}


		// In ===============================================================
		
		
		public override bool EntryIn()
		{
			int linePosition	= this.PositionInMap;
            string key			= currentReadLine;
            // The value line is consumed even when the pair is then rejected.
            string val          = this.Engine.ListEntry.ReadLine();

			if ( key != null 
				&& val != null
				&& this.SetValueAndKey( key, val )  )
			{
				return true;
			}

			return false;
		}


		protected internal override bool IsMyCode( string key )
		{
            // The key splits into a six-character keyword, compared with AreKeywordsEqual, and a
            // suffix that must exactly equal one of the five codes.
            string keyCode		= StringFunctions.Left( key, 6 );
			string unitCode		= null;

            unitCode = StringFunctions.Mid( key, 6 );

            if ( AreKeywordsEqual( keyCode, "98UNIT" ) )
			{
				// "41" is accepted here even though SetValueAndKey rejects it: "98UNIT41" maps to
				// NoUnit, falls through the switch and returns false.
				if ( unitCode == "40"
					|| unitCode == "41"
					|| unitCode == "42"
					|| unitCode == "43"
					|| unitCode == "44"
					)
				{
					return true;
				}
			}

			return false;
		}


		protected internal override bool SetValueAndKey( string key, string val )
		{
			// The key must be at least eight characters long, or Substring throws; a key that
			// passed IsMyCode has its code at this position.
			UnitType unitType			= this.GetUnitType( key.Substring( 6, 2 ) );

			switch ( unitType )
			{
				// Area and volume entries carry a length unit word and set the same LengthUnit as
				// length entries. For example, "98UNIT43" with "meter" sets the system length unit
				// to Meter.
				case UnitType.Length:
				case UnitType.Area:
				case UnitType.Volume:
					LengthUnit lunit;
					if ( this.IsLengthUnit( val, out lunit )  )
					{

						this.GetMap().UnitSystem.LengthUnit		= lunit;
						UnitsOfMeasurement hlunit				= UnitSystem.GetEquivalent( lunit );
		                
						this.GetMap().Add( hlunit );

						return true;
					}
					break;
				
				case UnitType.Angle:
					AngleUnit aunit;
					if ( this.IsAngleUnit( val, out aunit )  )
					{
						this.GetMap().UnitSystem.AngleUnit		= aunit;
						UnitsOfMeasurement haunit				= UnitSystem.GetEquivalent( aunit );
		                
						this.GetMap().Add( haunit );
		
						return true;
					}

					break;
			}



			return false;
		}


		#region Methods
		// ===================================================================
		protected bool IsLengthUnit( string code, out LengthUnit lengthUnit )
		{
			// Millimeter is only a placeholder for the out value; callers must check the return
			// value.
			lengthUnit = LengthUnit.Millimeter;

			if ( AreKeywordsEqual( code, "millimeter" ) )
			{
				lengthUnit = LengthUnit.Millimeter;
				return true;
			}
			if ( AreKeywordsEqual( code, "centimeter" ) )
			{
				lengthUnit = LengthUnit.Centimeter;
				return true;
			}
			if ( AreKeywordsEqual( code, "meter" ) )
			{
				lengthUnit = LengthUnit.Meter;
				return true;
			}
			if ( AreKeywordsEqual( code, "inches" ) )
			{
				lengthUnit = LengthUnit.Inch;
				return true;
			}
			if ( AreKeywordsEqual( code, "foot" ) )
			{
				lengthUnit = LengthUnit.Foot;
				return true;
			}
			// When no exact match is found, a prefix match follows, so values such as "meters" or
			// "inchesX" still parse. "inch" or "feet" do not, because the whole keyword must be
			// present. Reaching these checks with a null code would throw on code.Length.
			if ( code.Length >= 10 && AreKeywordsEqual( code.Substring(0, 10 ), "millimeter" ) )
			{
				lengthUnit = LengthUnit.Millimeter;
				return true;
			}
			if ( code.Length >= 10 && AreKeywordsEqual( code.Substring(0, 10 ), "centimeter" ) )
			{
				lengthUnit = LengthUnit.Centimeter;
				return true;
			}
			if ( code.Length >= 5 && AreKeywordsEqual( code.Substring(0, 5 ), "meter" ) )
			{
				lengthUnit = LengthUnit.Meter;
				return true;
			}
			if ( code.Length >= 6 && AreKeywordsEqual( code.Substring(0, 6 ), "inches" ) )
			{
				lengthUnit = LengthUnit.Inch;
				return true;
			}
			if ( code.Length >= 4 && AreKeywordsEqual( code.Substring(0, 4 ), "foot" ) )
			{
				lengthUnit = LengthUnit.Foot;
				return true;
			}
      
			return false;
		}
		
		
		protected bool IsAngleUnit( string code, out AngleUnit angleUnit )
		{
			// Degrees is the out value when the method returns false. The lookup also works as
			// exact match first, then prefix, so "radians" parses as Radians.
			angleUnit = AngleUnit.Degrees;

			if ( AreKeywordsEqual( code, "angle_degree" ) )
			{
				angleUnit = AngleUnit.Degrees;
				return true;
			}
			if ( AreKeywordsEqual( code, "radian" ) )
			{
				angleUnit = AngleUnit.Radians;
				return true;
			}
			if ( code.Length >= 12 && AreKeywordsEqual( code.Substring(0, 12 ), "angle_degree" ) )
			{
				angleUnit = AngleUnit.Degrees;
				return true;
			}
			if ( code.Length >= 6 && AreKeywordsEqual( code.Substring(0, 6 ), "radian" ) )
			{
				angleUnit = AngleUnit.Radians;
				return true;
			}
		
			return false;
		}
		#endregion

		/// <summary>Gets the UnitType for a code.</summary>
		protected UnitType GetUnitType( string code )
		{
			// Any unrecognised code, including null, falls to NoUnit, the same result as "41".
			if ( code == "40" )
			{
				return UnitType.Length;
			}
			if ( code == "41" )
			{
				return UnitType.NoUnit;
			}
			if ( code == "42" )
			{
				return UnitType.Area;
			}
			if ( code == "43" )
			{
				return UnitType.Volume;
			}
			if ( code == "44" )
			{
				return UnitType.Angle;
			}
			// default
			return UnitType.NoUnit;
		}


		/// <summary>Gets the code for the UnitTypes enum PropertyNames.</summary>
		protected string GetUnitCode( UnitType unitType )
		{
			// Reverses GetUnitType; any enum value without a case maps to "41".
			switch ( unitType)
			{
				case UnitType.Length:
					return "40";
				case UnitType.NoUnit:
					return "41";
				case UnitType.Area:
					return "42";
				case UnitType.Volume:
					return "43";
				case UnitType.Angle:
					return "44";
				default:
					return "41";
			}
		}


        internal string GetUnitValueCode(UnitsOfMeasurement unitType)
        {
            switch (unitType)
            {
                // Unknown and unlisted units give an empty value line. Read back with code 41,
                // that pair is rejected.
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

        internal string GetUnitTypeCode(UnitsOfMeasurement unitType)
        {
            // This method never produces 42 or 43; area and volume codes only arrive from input.
            switch (unitType)
            {
                case UnitsOfMeasurement.Unknown:
                    return "41"; // unknown
                case UnitsOfMeasurement.Centimeter:
                    return "40";
                case UnitsOfMeasurement.Meter:
                    return "40";
                case UnitsOfMeasurement.Millimeter:
                    return "40";
                case UnitsOfMeasurement.Inch:
                    return "40";
                case UnitsOfMeasurement.Foot:
                    return "40";
                case UnitsOfMeasurement.Degrees:
                    return "44";
                case UnitsOfMeasurement.Radians:
                    return "44";
                default:
                    return "41"; // unknown
            }
        }
    }
	
}
