/*
 * Holds a pair of length and angle units that describe how coordinates are expressed, and converts
 * numbers, points and vectors from one such pair to another. An instance keeps the two units in
 * fields, and its setters raise a change event for each; equality, hashing and ToString are all
 * derived from the same two units. Conversion is static: the point and vector overloads of
 * ConvertUnitSystem split a value into X, Y and Z and pass each component to the scalar overload,
 * which applies the angle conversion and then the length conversion. Length, area and volume
 * conversions pick a helper by source and target unit, and many helpers chain through millimetres
 * or inches instead of using a direct factor.
 */
using System;
using lordaLio.Geometry;

namespace lordaLio.Collections
{
    /// <summary>
    /// Description: This class defines the unit system used
	///				 for positively, orientation, location. It expresses in what unit
	///				 the graphical objects are supposed to be expressed in so the all the comunication
	///				 container will convert in the same system.
	///  Dependencies: Almost no dependencies at all. a bit of Dependency from Geometry.
	/// </summary>
	[Serializable()]
	[VersioningAttribute
	("Diabolo",                       // Module name
     "1.0.0.1",                       // Version
     Tested = true,                   // Is it tested?
     LastModified = "08/02/07",       // Date of last change
     Remarks = "Developed by: Sam Porter, Design: Alex Morgan, Sam Porter, Chris Dale", // Remarks
	 Url = "http://www.vendor.example", // home page
	 Contact = "contact@vendor.example")]// contact email adress
    public class UnitSystem : garviNix.Unit.IUnitSystem
    {
        #region Angle

        public const double  Pi  = 3.141592653589793;
		/// <summary>
		/// Factor that DegreeToRadian multiplies by; 90 degrees times this gives about 1.5708
		/// radians.
		/// </summary>
		public const double PiOver180 = 0.017453292519943295;
		/// <summary>
		/// Reciprocal factor used by RadianToDegree; Pi radians times this gives 180 degrees,
		/// within double rounding.
		/// </summary>
		public const double K180OverPi = 57.29577951308232;

		#endregion

		/// <summary>
		/// Raised by the LengthUnit setter on each assignment, even when the new value equals the
		/// old one; the constructors write the field directly and so raise nothing.
		/// </summary>
		public  event System.EventHandler LengthUnitChanged;
		protected void OnLengthUnitChanged(object sender, System.EventArgs e) 
		{
			// Invoking an event with no subscribers would throw NullReferenceException, so the
			// handler list is checked first; the sender is passed through as given, and the
			// setters pass this instance.
			if(LengthUnitChanged != null) LengthUnitChanged(sender, e);
		} 
		/// <summary>
		/// Counterpart of LengthUnitChanged for the angle unit, raised from the AngleUnit setter
		/// under the same rules.
		/// </summary>
		public event System.EventHandler AngleUnitChanged;
		protected void OnAngleUnitChanged(object sender, System.EventArgs e)  
		{
			if(AngleUnitChanged != null) AngleUnitChanged(sender, e);
		} 
		
		/// <summary>
		/// Default constructor
		/// </summary>
		public UnitSystem() {}

		/// <summary>
		/// Constructor
		/// </summary>
		public UnitSystem(LengthUnit lengthUnit) : this(lengthUnit, AngleUnit.Degrees) {}

		/// <summary>
		/// Fields are assigned directly rather than through the properties, so building an instance
		/// never raises either change event; the one-argument constructor arrives here with
		/// Degrees, while the parameterless one leaves both fields at their enum default (zero)
		/// values.
		/// </summary>
		public UnitSystem(LengthUnit lengthUnit, AngleUnit angleUnit)
		{
			this.lengthUnit = lengthUnit;
			this.angleUnit  = angleUnit;
		}

        #region Unit properties

		/// <summary>
		/// The units to specify the lenght of objects
		/// </summary>
        private LengthUnit lengthUnit;

		/// <summary>
		/// The unit to specified the angles of objects
		/// </summary>
		private AngleUnit angleUnit;

		/// <summary>
		/// Sets the LengthUnit property
		/// </summary>
        public LengthUnit LengthUnit
        {
            get { return lengthUnit; }
            set
			{
				lengthUnit = value;
				// The field is written before the event fires, so a handler that reads the
				// sender's LengthUnit already sees the new unit.
				OnLengthUnitChanged(this, System.EventArgs.Empty);
			}
        }

		/// <summary>
		/// Sets the AngleUnit property
		/// </summary>
        public AngleUnit AngleUnit
        {
            get { return angleUnit; }
			set
			{
				angleUnit = value;
				// As with LengthUnit, the value is stored first so handlers observe the new angle
				// unit.
				OnAngleUnitChanged(this, System.EventArgs.Empty);
			}
        }

		/// <summary>
		/// This convert our unit to Unknwon or to the AcEd.Ap unit system
		/// </summary>
		/// <param name="angleUnit">The unit</param>
		/// <returns>The equivalent unit</returns>
		internal static UnitsOfMeasurement GetEquivalent(AngleUnit angleUnit)
		{
			// Maps Degrees and Radians to their UnitsOfMeasurement counterparts; any other
			// AngleUnit value falls to Unknown instead of throwing.
			switch(angleUnit)
			{
				case AngleUnit.Degrees:
					return UnitsOfMeasurement.Degrees;
				case AngleUnit.Radians:
					return UnitsOfMeasurement.Radians;
				default:
					return UnitsOfMeasurement.Unknown;
			}
		}

		/// <summary>
		/// This convert our unit to Unknwon or to the AcEd.Ap unit system
		/// </summary>
		/// <param name="lenghtUnit">The unit</param>
		/// <returns>The equivalent unit</returns>
		internal static UnitsOfMeasurement GetEquivalent(LengthUnit lenghtUnit)
		{
			// The five concrete length units map one to one by name; LengthUnit.Unknown and any
			// other value yield UnitsOfMeasurement.Unknown.
			switch(lenghtUnit)
			{
				case LengthUnit.Millimeter:
					return UnitsOfMeasurement.Millimeter;
				case LengthUnit.Centimeter:
					return UnitsOfMeasurement.Centimeter;					
				case LengthUnit.Meter:
					return UnitsOfMeasurement.Meter;
				case LengthUnit.Inch:
					return UnitsOfMeasurement.Inch;
				case LengthUnit.Foot:
					return UnitsOfMeasurement.Foot;
				default:
					return UnitsOfMeasurement.Unknown;
			}
		}

        #endregion

        #region Operator Overloads

		public override bool Equals(Object obj) 
		{
			// The as cast yields null both for a null argument and for an object that is not a
			// UnitSystem, so either case compares unequal; two instances are equal when both units
			// match, regardless of their event subscribers.
			UnitSystem us = obj as UnitSystem;
			if(us == null) return false;
			return (us.AngleUnit == this.AngleUnit && us.LengthUnit == this.LengthUnit);
		}
    
		public override int GetHashCode() 
		{
			// Combines the same two units that Equals compares, so equal instances hash alike;
			// because both properties have setters, the hash follows the current units and changes
			// whenever either is reassigned.
			return this.AngleUnit.GetHashCode() ^ this.LengthUnit.GetHashCode();
		}

		public static bool operator == (UnitSystem entry1, UnitSystem entry2)
		{
			// The casts to object force reference comparison with null; comparing the UnitSystem
			// operands directly would call this operator again and recurse without end. Two nulls
			// are equal, exactly one null is unequal, otherwise Equals decides.
			if(( (object) entry1 == null) && ( (object) entry2 == null) ) 
				return true;
			else if( (object) entry1 == null || (object) entry2 == null) 
				return false;
			return entry1.Equals((object)entry2);
		}

		public static bool operator != (UnitSystem entry1, UnitSystem entry2)
		{
			// Defined as the negation of == so the two operators cannot disagree, including for
			// null operands.
			return !(entry1 == entry2);
		}

		public override string  ToString() 
		{
			// Angle unit first, then length unit, separated by a semicolon, for example
			// "Degrees;Millimeter".
			return AngleUnit.ToString() + ";" + LengthUnit.ToString();
		}

        #endregion

        #region Conversion

		#region General conversion

		/// <summary>
		/// Converts each coordinate independently through the scalar overload; the ref parameters
		/// are only read and forwarded, never reassigned, so the caller's variables keep the same
		/// instances.
		/// </summary>
		public static Point3d ConvertUnitSystem(ref UnitSystem unitSystemFrom, ref UnitSystem unitSystemTo, Point3d pointToConvert)
		{
			double resultX = UnitSystem.ConvertUnitSystem(ref unitSystemFrom, ref unitSystemTo, pointToConvert.X);
			double resultY = UnitSystem.ConvertUnitSystem(ref unitSystemFrom, ref unitSystemTo, pointToConvert.Y);
			double resultZ = UnitSystem.ConvertUnitSystem(ref unitSystemFrom, ref unitSystemTo, pointToConvert.Z);
			return new Point3d(resultX, resultY, resultZ);
		}

		/// <summary>
		/// By-value variant: its parameters are local copies of the references, which it passes by
		/// ref to the scalar overload; a null system throws NullReferenceException when its units
		/// are read.
		/// </summary>
		public static Point3d ConvertUnitSystem(UnitSystem unitSystemFrom, UnitSystem unitSystemTo, Point3d pointToConvert)
		{
			double resultX = UnitSystem.ConvertUnitSystem(ref unitSystemFrom, ref unitSystemTo, pointToConvert.X);
			double resultY = UnitSystem.ConvertUnitSystem(ref unitSystemFrom, ref unitSystemTo, pointToConvert.Y);
			double resultZ = UnitSystem.ConvertUnitSystem(ref unitSystemFrom, ref unitSystemTo, pointToConvert.Z);
			return new Point3d(resultX, resultY, resultZ);
		}

		/// <summary>
		/// Same per-component scheme as the point overloads, producing a Vector3d.
		/// </summary>
		public static Vector3d ConvertUnitSystem(ref UnitSystem unitSystemFrom, ref UnitSystem unitSystemTo, Vector3d vectorToConvert)
		{
			double resultX = UnitSystem.ConvertUnitSystem(ref unitSystemFrom, ref unitSystemTo, vectorToConvert.X);
			double resultY = UnitSystem.ConvertUnitSystem(ref unitSystemFrom, ref unitSystemTo, vectorToConvert.Y);
			double resultZ = UnitSystem.ConvertUnitSystem(ref unitSystemFrom, ref unitSystemTo, vectorToConvert.Z);
			return new Vector3d(resultX, resultY, resultZ);
		}

		public static Vector3d ConvertUnitSystem(UnitSystem unitSystemFrom, UnitSystem unitSystemTo, Vector3d vectorToConvert)
		{
			double resultX = UnitSystem.ConvertUnitSystem(ref unitSystemFrom, ref unitSystemTo, vectorToConvert.X);
			double resultY = UnitSystem.ConvertUnitSystem(ref unitSystemFrom, ref unitSystemTo, vectorToConvert.Y);
			double resultZ = UnitSystem.ConvertUnitSystem(ref unitSystemFrom, ref unitSystemTo, vectorToConvert.Z);
			return new Vector3d(resultX, resultY, resultZ);
		}


		public static double ConvertUnitSystem(ref UnitSystem unitSystemFrom, ref UnitSystem unitSystemTo, double valueToConvert)
		{
			// Angle conversion runs first and its result feeds the length conversion, so one
			// number goes through both. For example, converting 100 from Degrees and Millimeter to
			// Radians and Centimeter gives 100 × PiOver180 ≈ 1.7453, then 1.7453 / 10 ≈ 0.17453;
			// with matching angle units only the length step changes the value.
			double angleUnitResult = ConvertAngleUnit(unitSystemFrom.AngleUnit, unitSystemTo.AngleUnit, valueToConvert); 
			double lengthUnitResult = ConvertLengthUnit(unitSystemFrom.LengthUnit, unitSystemTo.LengthUnit, angleUnitResult);
			return lengthUnitResult;
		}

		/// <summary>
		/// Same body as the ref overload; only the parameter passing differs.
		/// </summary>
		public static double ConvertUnitSystem(UnitSystem unitSystemFrom, UnitSystem unitSystemTo, double valueToConvert)
		{
			double angleUnitResult = ConvertAngleUnit(unitSystemFrom.AngleUnit, unitSystemTo.AngleUnit, valueToConvert); 
			double lengthUnitResult = ConvertLengthUnit(unitSystemFrom.LengthUnit, unitSystemTo.LengthUnit, angleUnitResult);
			return lengthUnitResult;
		}

		public static double ConvertAngleUnit(AngleUnit angleUnitFrom, AngleUnit angleUnitTo, double valueToConvert)
		{
			// Equal units return the value untouched. Otherwise only the source unit is examined:
			// Degrees goes to radians and Radians to degrees, and any other source value throws
			// ArgumentException.
			if(angleUnitFrom == angleUnitTo) return valueToConvert;
			switch(angleUnitFrom)
			{
				case (AngleUnit.Degrees):
					return DegreeToRadian(valueToConvert);
				case (AngleUnit.Radians):
					return RadianToDegree(valueToConvert);
				default:
					throw(new ArgumentException());
			}
		}

		/// <summary>
		/// Applies the scalar length conversion to X, Y and Z in turn; unlike ConvertUnitSystem, no
		/// angle conversion is involved here.
		/// </summary>
		public static Point3d ConvertLengthUnit(LengthUnit lengthUnitFrom, LengthUnit lengthUnitTo, Point3d point3dToConvert)
		{
			double resultX = ConvertLengthUnit(lengthUnitFrom, lengthUnitTo, point3dToConvert.X);
			double resultY = ConvertLengthUnit(lengthUnitFrom, lengthUnitTo, point3dToConvert.Y);
			double resultZ = ConvertLengthUnit(lengthUnitFrom, lengthUnitTo, point3dToConvert.Z);
			return new Point3d(resultX, resultY, resultZ);
		}

		public static Vector3d ConvertLengthUnit(LengthUnit lengthUnitFrom, LengthUnit lengthUnitTo, Vector3d vector3dToConvert)
		{
			double resultX = ConvertLengthUnit(lengthUnitFrom, lengthUnitTo, vector3dToConvert.X);
			double resultY = ConvertLengthUnit(lengthUnitFrom, lengthUnitTo, vector3dToConvert.Y);
			double resultZ = ConvertLengthUnit(lengthUnitFrom, lengthUnitTo, vector3dToConvert.Z);
			return new Vector3d(resultX, resultY, resultZ);
		}

		public static double ConvertLengthUnit(LengthUnit lengthUnitFrom, LengthUnit lengthUnitTo, double valueToConvert)
		{
			// Matching units skip the switch entirely, which also covers Unknown to Unknown.
			if(lengthUnitFrom == lengthUnitTo) 
				return valueToConvert;
			// The outer switch picks the source unit and the inner one the target. A pair with no
			// inner case, such as Meter to Unknown, breaks out of both and reaches the final
			// return, which hands back the input unchanged rather than failing. Example: Foot to
			// Meter with 2 calls FeetToMeter, which yields 0.6096.
			switch(lengthUnitFrom)
			{
				case (LengthUnit.Millimeter):
					switch(lengthUnitTo)
					{
						case (LengthUnit.Centimeter):
							return MilimeterToCentimeter(valueToConvert);
						case (LengthUnit.Meter):
							return MilimeterToMeter(valueToConvert);
						case (LengthUnit.Inch):
							return MilimeterToInch(valueToConvert);
						case (LengthUnit.Foot):
							return MilimeterToFeet(valueToConvert);
						default:
							break;
					}
					break;
				case (LengthUnit.Centimeter):
					switch(lengthUnitTo)
					{
						case (LengthUnit.Millimeter):
							return CentimeterToMilimeter(valueToConvert);
						case (LengthUnit.Meter):
							return CentimeterToMeter(valueToConvert);
						case (LengthUnit.Inch):
							return CentimeterToInch(valueToConvert);
						case (LengthUnit.Foot):
							return CentimeterToFeet(valueToConvert);
						default:
							break;
					}
					break;
				case (LengthUnit.Meter):
					switch(lengthUnitTo)
					{
						case (LengthUnit.Millimeter):
							return MeterToMilimeter(valueToConvert);
						case (LengthUnit.Centimeter):
							return MeterToCentimeter(valueToConvert);
						case (LengthUnit.Inch):
							return MeterToInch(valueToConvert);
						case (LengthUnit.Foot):
							return MeterToFeet(valueToConvert);
						default:
							break;
					}
					break;
				case (LengthUnit.Inch):
					switch(lengthUnitTo)
					{
						case (LengthUnit.Millimeter):
							return InchToMillimeter(valueToConvert);
						case (LengthUnit.Centimeter):
							return InchToCentimeter(valueToConvert);
						case (LengthUnit.Meter):
							return InchToMeter(valueToConvert);
						case (LengthUnit.Foot):
							return InchToFeet(valueToConvert);
						default:
							break;
					}
					break;
				case (LengthUnit.Foot):
					switch(lengthUnitTo)
					{
						case (LengthUnit.Millimeter):
							return FeetToMillimeter(valueToConvert);
						case (LengthUnit.Centimeter):
							return FeetToCentimeter(valueToConvert);
						case (LengthUnit.Meter):
							return FeetToMeter(valueToConvert);
						case (LengthUnit.Inch):
							return FeetToInch(valueToConvert);
						default:
							break;
					}
					break;
				// An Unknown source returns the value as given, the same outcome as the default
				// branch and the final return.
				case (LengthUnit.Unknown):
					return valueToConvert;
				default:
					return valueToConvert;
			}
			return valueToConvert;
		}

		/// <summary>
		/// Same dispatch as ConvertLengthUnit but for squared units, using the Area helpers; there
		/// is no explicit Unknown case, yet the default break leads to the same unchanged return.
		/// Example: Meter to Millimeter with 2 gives 2 × 1,000,000 = 2,000,000.
		/// </summary>
		public static double ConvertLengthUnitArea(LengthUnit lengthUnitFrom, LengthUnit lengthUnitTo, double valueToConvert)
		{
			if(lengthUnitFrom == lengthUnitTo) 
				return valueToConvert;
			switch(lengthUnitFrom)
			{
				case (LengthUnit.Millimeter):
					switch(lengthUnitTo)
					{
						case (LengthUnit.Centimeter):
							return MilimeterToCentimeterArea(valueToConvert);
						case (LengthUnit.Meter):
							return MilimeterToMeterArea(valueToConvert);
						case (LengthUnit.Inch):
							return MilimeterToInchArea(valueToConvert);
						case (LengthUnit.Foot):
							return MilimeterToFeetArea(valueToConvert);
						default:
							break;
					}
					break;
				case (LengthUnit.Centimeter):
					switch(lengthUnitTo)
					{
						case (LengthUnit.Millimeter):
							return CentimeterToMilimeterArea(valueToConvert);
						case (LengthUnit.Meter):
							return CentimeterToMeterArea(valueToConvert);
						case (LengthUnit.Inch):
							return CentimeterToInchArea(valueToConvert);
						case (LengthUnit.Foot):
							return CentimeterToFeetArea(valueToConvert);
						default:
							break;
					}
					break;
				case (LengthUnit.Meter):
					switch(lengthUnitTo)
					{
						case (LengthUnit.Millimeter):
							return MeterToMilimeterArea(valueToConvert);
						case (LengthUnit.Centimeter):
							return MeterToCentimeterArea(valueToConvert);
						case (LengthUnit.Inch):
							return MeterToInchArea(valueToConvert);
						case (LengthUnit.Foot):
							return MeterToFeetArea(valueToConvert);
						default:
							break;
					}
					break;
				case (LengthUnit.Inch):
					switch(lengthUnitTo)
					{
						case (LengthUnit.Millimeter):
							return InchToMillimeterArea(valueToConvert);
						case (LengthUnit.Centimeter):
							return InchToCentimeterArea(valueToConvert);
						case (LengthUnit.Meter):
							return InchToMeterArea(valueToConvert);
						case (LengthUnit.Foot):
							return InchToFeetArea(valueToConvert);
						default:
							break;
					}
					break;
				case (LengthUnit.Foot):
					switch(lengthUnitTo)
					{
						case (LengthUnit.Millimeter):
							return FeetToMillimeterArea(valueToConvert);
						case (LengthUnit.Centimeter):
							return FeetToCentimeterArea(valueToConvert);
						case (LengthUnit.Meter):
							return FeetToMeterArea(valueToConvert);
						case (LengthUnit.Inch):
							return FeetToInchArea(valueToConvert);
						default:
							break;
					}
					break;
				default:
					break;
			}
			return valueToConvert;
		}

		/// <summary>
		/// Cubic counterpart of ConvertLengthUnitArea with the same fallback; Centimeter to
		/// Millimeter with 1 gives 1 × 1000 = 1000.
		/// </summary>
		public static double ConvertLengthUnitVolume(LengthUnit lengthUnitFrom, LengthUnit lengthUnitTo, double valueToConvert)
		{
			if(lengthUnitFrom == lengthUnitTo) 
				return valueToConvert;
			switch(lengthUnitFrom)
			{
				case (LengthUnit.Millimeter):
					switch(lengthUnitTo)
					{
						case (LengthUnit.Centimeter):
							return MilimeterToCentimeterVolume(valueToConvert);
						case (LengthUnit.Meter):
							return MilimeterToMeterVolume(valueToConvert);
						case (LengthUnit.Inch):
							return MilimeterToInchVolume(valueToConvert);
						case (LengthUnit.Foot):
							return MilimeterToFeetVolume(valueToConvert);
						default:
							break;
					}
					break;
				case (LengthUnit.Centimeter):
					switch(lengthUnitTo)
					{
						case (LengthUnit.Millimeter):
							return CentimeterToMilimeterVolume(valueToConvert);
						case (LengthUnit.Meter):
							return CentimeterToMeterVolume(valueToConvert);
						case (LengthUnit.Inch):
							return CentimeterToInchVolume(valueToConvert);
						case (LengthUnit.Foot):
							return CentimeterToFeetVolume(valueToConvert);
						default:
							break;
					}
					break;
				case (LengthUnit.Meter):
					switch(lengthUnitTo)
					{
						case (LengthUnit.Millimeter):
							return MeterToMilimeterVolume(valueToConvert);
						case (LengthUnit.Centimeter):
							return MeterToCentimeterVolume(valueToConvert);
						case (LengthUnit.Inch):
							return MeterToInchVolume(valueToConvert);
						case (LengthUnit.Foot):
							return MeterToFeetVolume(valueToConvert);
						default:
							break;
					}
					break;
				case (LengthUnit.Inch):
					switch(lengthUnitTo)
					{
						case (LengthUnit.Millimeter):
							return InchToMillimeterVolume(valueToConvert);
						case (LengthUnit.Centimeter):
							return InchToCentimeterVolume(valueToConvert);
						case (LengthUnit.Meter):
							return InchToMeterVolume(valueToConvert);
						case (LengthUnit.Foot):
							return InchToFeetVolume(valueToConvert);
						default:
							break;
					}
					break;
				case (LengthUnit.Foot):
					switch(lengthUnitTo)
					{
						case (LengthUnit.Millimeter):
							return FeetToMillimeterVolume(valueToConvert);
						case (LengthUnit.Centimeter):
							return FeetToCentimeterVolume(valueToConvert);
						case (LengthUnit.Meter):
							return FeetToMeterVolume(valueToConvert);
						case (LengthUnit.Inch):
							return FeetToInchVolume(valueToConvert);
						default:
							break;
					}
					break;
				default:
					break;
			}
			return valueToConvert;
		}

		/// <summary>
		/// Squares a linear factor so the area helpers can reuse the linear constants; 10 mm per cm
		/// becomes 100 mm² per cm².
		/// </summary>
		private static double GetAreaFactor(double linearFactor)
		{
			return (linearFactor * linearFactor);
		}

		/// <summary>
		/// Cubes a linear factor for volumes; 12 inches per foot becomes 1728 cubic inches per
		/// cubic foot.
		/// </summary>
		private static double GetVolumeFactor(double linearFactor)
		{
			return (linearFactor * linearFactor * linearFactor);
		}

		#endregion

        #region Angle

		public static double DegreeToRadian(double degreeUnits)
		{
			try
			{
				// For example 180 degrees gives about 3.14159 radians.
				return degreeUnits * PiOver180;
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double RadianToDegree(double radianUnits)
		{
			try
			{
				// For example 1 radian gives about 57.2958 degrees.
				return radianUnits * K180OverPi;
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

        #endregion

        #region Inch conversion

		public static double InchToMillimeter(double inchUnits)
		{
			try
			{
				// 25.4 is the exact number of millimetres in an inch, so 2 inches give 50.8 mm;
				// MilimeterToInch divides by the same literal, so the two stay inverse.
				return inchUnits * 25.4;
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double InchToMillimeterArea(double inchUnits)
		{
			try
			{
				// The squared factor is 645.16, so 1 square inch gives 645.16 mm².
				return inchUnits * GetAreaFactor(25.4);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double InchToMillimeterVolume(double inchUnits)
		{
			try
			{
				// The cubed factor is 16387.064, so 1 cubic inch gives 16387.064 mm³.
				return inchUnits * GetVolumeFactor(25.4);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double InchToCentimeter(double inchUnits)
		{
			try
			{
				// Goes through millimetres rather than using a direct factor: 2 inches become 50.8
				// mm, then 5.08 cm.
				return MilimeterToCentimeter(InchToMillimeter(inchUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double InchToCentimeterArea(double inchUnits)
		{
			try
			{
				// Chained through square millimetres: 1 in² becomes 645.16 mm², which divided by
				// 100 gives 6.4516 cm².
				return MilimeterToCentimeterArea(InchToMillimeterArea(inchUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double InchToCentimeterVolume(double inchUnits)
		{
			try
			{
				// Cubic version of the same chain: 1 in³ gives 16387.064 mm³, then 16.387064 cm³.
				return MilimeterToCentimeterVolume(InchToMillimeterVolume(inchUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double InchToMeter(double inchUnits)
		{
			try
			{
				// 2 inches become 50.8 mm and then 0.0508 m.
				return MilimeterToMeter(InchToMillimeter(inchUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double InchToMeterArea(double inchUnits)
		{
			try
			{
				return MilimeterToMeterArea(InchToMillimeterArea(inchUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double InchToMeterVolume(double inchUnits)
		{
			try
			{
				return MilimeterToMeterVolume(InchToMillimeterVolume(inchUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double InchToFeet(double inchUnits)
		{
			try
			{
				// Twelve inches per foot; 30 inches give 2.5 feet.
				return inchUnits / 12d;
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double InchToFeetArea(double inchUnits)
		{
			try
			{
				// Divides by 144 square inches per square foot; 288 in² give 2 ft².
				return inchUnits / GetAreaFactor(12d);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double InchToFeetVolume(double inchUnits)
		{
			try
			{
				// Divides by 1728 cubic inches per cubic foot; 3456 in³ give 2 ft³.
				return inchUnits / GetVolumeFactor(12d);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

        #endregion

        #region Feet conversion

		public static double FeetToMillimeter(double feetUnits)
		{
			try
			{
				// Feet first become inches and then millimetres: 1 foot gives 12 inches, then
				// 304.8 mm.
				return InchToMillimeter(FeetToInch(feetUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double FeetToMillimeterArea(double feetUnits)
		{
			try
			{
				return InchToMillimeterArea(FeetToInchArea(feetUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double FeetToMillimeterVolume(double feetUnits)
		{
			try
			{
				return InchToMillimeterVolume(FeetToInchVolume(feetUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double FeetToCentimeter(double feetUnits)
		{
			try
			{
				return InchToCentimeter(FeetToInch(feetUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double FeetToCentimeterArea(double feetUnits)
		{
			try
			{
				return InchToCentimeterArea(FeetToInchArea(feetUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double FeetToCentimeterVolume(double feetUnits)
		{
			try
			{
				return InchToCentimeterVolume(FeetToInchVolume(feetUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double FeetToMeter(double feetUnits)
		{
			try
			{
				// Three steps deep: 2 feet give 24 inches, then 609.6 mm, then 0.6096 m.
				return InchToMeter(FeetToInch(feetUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double FeetToMeterArea(double feetUnits)
		{
			try
			{
				// 1 ft² gives 144 in², then 92,903.04 mm², then 0.09290304 m².
				return InchToMeterArea(FeetToInchArea(feetUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double FeetToMeterVolume(double feetUnits)
		{
			try
			{
				// 1 ft³ gives 1728 in³, then 28,316,846.592 mm³, then about 0.0283168 m³.
				return InchToMeterVolume(FeetToInchVolume(feetUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double FeetToInch(double feetUnits)
		{
			try
			{
				// 1 foot gives 12 inches; the linear foot-to-millimetre, centimetre and metre
				// helpers all start with this step.
				return feetUnits * 12d;
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double FeetToInchArea(double feetUnits)
		{
			try
			{
				return feetUnits * GetAreaFactor(12d);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double FeetToInchVolume(double feetUnits)
		{
			try
			{
				return feetUnits * GetVolumeFactor(12d);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

        #endregion

        #region Milimeter conversion

		public static double MilimeterToCentimeter(double mmUnits)
		{
			try
			{
				// Ten millimetres per centimetre; 25 mm give 2.5 cm.
				return mmUnits / 10d;
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MilimeterToCentimeterArea(double mmUnits)
		{
			try
			{
				// Divides by 100 mm² per cm².
				return mmUnits / GetAreaFactor(10d);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MilimeterToCentimeterVolume(double mmUnits)
		{
			try
			{
				// Divides by 1000 mm³ per cm³.
				return mmUnits / GetVolumeFactor(10d);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MilimeterToMeter(double mmUnits)
		{
			try
			{
				// 1500 mm give 1.5 m.
				return mmUnits / 1000d;
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MilimeterToMeterArea(double mmUnits)
		{
			try
			{
				// Divides by 1,000,000; 2,500,000 mm² give 2.5 m².
				return mmUnits / GetAreaFactor(1000d);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MilimeterToMeterVolume(double mmUnits)
		{
			try
			{
				// Divides by 1,000,000,000 mm³ per m³.
				return mmUnits / GetVolumeFactor(1000d);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MilimeterToInch(double mmUnits)
		{
			try
			{
				// Inverse of InchToMillimeter with the same literal; 50.8 mm give 2 inches.
				return mmUnits / 25.4;
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MilimeterToInchArea(double mmUnits)
		{
			try
			{
				return mmUnits / GetAreaFactor(25.4);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MilimeterToInchVolume(double mmUnits)
		{
			try
			{
				return mmUnits / GetVolumeFactor(25.4);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MilimeterToFeet(double mmUnits)
		{
			try
			{
				// Millimetres go to inches and then to feet: 304.8 mm give 12 inches, then 1 foot.
				return InchToFeet(MilimeterToInch(mmUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MilimeterToFeetArea(double mmUnits)
		{
			try
			{
				// 92,903.04 mm² give 144 in², then 1 ft².
				return InchToFeetArea(MilimeterToInchArea(mmUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MilimeterToFeetVolume(double mmUnits)
		{
			try
			{
				return InchToFeetVolume(MilimeterToInchVolume(mmUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

        #endregion

        #region CentiMeter conversion

		public static double CentimeterToMilimeter(double cmUnits)
		{
			try
			{
				// 2.5 cm give 25 mm; this is the first step of CentimeterToInch and
				// CentimeterToFeet.
				return cmUnits * 10d;
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double CentimeterToMilimeterArea(double cmUnits)
		{
			try
			{
				return cmUnits * GetAreaFactor(10d);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double CentimeterToMilimeterVolume(double cmUnits)
		{
			try
			{
				return cmUnits * GetVolumeFactor(10d);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double CentimeterToMeter(double cmUnits)
		{
			try
			{
				// 150 cm give 1.5 m.
				return cmUnits / 100d;
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double CentimeterToMeterArea(double cmUnits)
		{
			try
			{
				// Divides by 10,000 cm² per m².
				return cmUnits / GetAreaFactor(100d);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double CentimeterToMeterVolume(double cmUnits)
		{
			try
			{
				return cmUnits / GetVolumeFactor(100d);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double CentimeterToInch(double cmUnits)
		{
			try
			{
				// Centimetres pass through millimetres: 2.54 cm give 25.4 mm, then 1 inch.
				return MilimeterToInch(CentimeterToMilimeter(cmUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double CentimeterToInchArea(double cmUnits)
		{
			try
			{
				return MilimeterToInchArea(CentimeterToMilimeterArea(cmUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double CentimeterToInchVolume(double cmUnits)
		{
			try
			{
				return MilimeterToInchVolume(CentimeterToMilimeterVolume(cmUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double CentimeterToFeet(double cmUnits)
		{
			try
			{
				// 30.48 cm give 304.8 mm, then 12 inches, then 1 foot.
				return MilimeterToFeet(CentimeterToMilimeter(cmUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double CentimeterToFeetArea(double cmUnits)
		{
			try
			{
				return MilimeterToFeetArea(CentimeterToMilimeterArea(cmUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double CentimeterToFeetVolume(double cmUnits)
		{
			try
			{
				return MilimeterToFeetVolume(CentimeterToMilimeterVolume(cmUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

        #endregion

        #region Meter conversion

		public static double MeterToMilimeter(double meterUnits)
		{
			try
			{
				// 1.5 m give 1500 mm; the metre-to-inch and metre-to-foot helpers start here.
				return meterUnits * 1000d;
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MeterToMilimeterArea(double meterUnits)
		{
			try
			{
				return meterUnits * GetAreaFactor(1000d);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MeterToMilimeterVolume(double meterUnits)
		{
			try
			{
				return meterUnits * GetVolumeFactor(1000d);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MeterToCentimeter(double meterUnits)
		{
			try
			{
				return meterUnits * 100d;
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MeterToCentimeterArea(double meterUnits)
		{
			try
			{
				return meterUnits * GetAreaFactor(100d);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MeterToCentimeterVolume(double meterUnits)
		{
			try
			{
				return meterUnits * GetVolumeFactor(100d);
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MeterToInch(double meterUnits)
		{
			try
			{
				// 1 m gives 1000 mm, then about 39.3701 inches.
				return MilimeterToInch(MeterToMilimeter(meterUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MeterToInchArea(double meterUnits)
		{
			try
			{
				return MilimeterToInchArea(MeterToMilimeterArea(meterUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MeterToInchVolume(double meterUnits)
		{
			try
			{
				return MilimeterToInchVolume(MeterToMilimeterVolume(meterUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MeterToFeet(double meterUnits)
		{
			try
			{
				// 1 m gives 1000 mm, about 39.3701 inches, then about 3.2808 feet.
				return MilimeterToFeet(MeterToMilimeter(meterUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MeterToFeetArea(double meterUnits)
		{
			try
			{
				// Square version: 1 m² gives 1,000,000 mm², about 1550.0031 in², then about
				// 10.7639 ft².
				return MilimeterToFeetArea(MeterToMilimeterArea(meterUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

		public static double MeterToFeetVolume(double meterUnits)
		{
			try
			{
				return MilimeterToFeetVolume(MeterToMilimeterVolume(meterUnits));
			}
			catch(System.OverflowException)
			{
				return Double.NaN;
			}
		}

        #endregion

		#endregion

		public UnitSystem Clone()
		{
			// Builds a new instance from the current units through the two-argument constructor,
			// so the copy equals this one but has no event subscribers and raises no event while
			// being made.
			return new UnitSystem(LengthUnit,AngleUnit);
		}

		public static LengthUnit GetLengthUnit(string lengthUnitCode)
		{
			// The code is lowercased and trimmed before matching, so " CM " resolves to
			// Centimeter; a null code throws NullReferenceException at the ToLower call.
			switch(lengthUnitCode.ToLower().Trim())
			{
				case("centimeter"):
				case("cm"):
					return LengthUnit.Centimeter;
				case("meter"):
				case("m"):
					return LengthUnit.Meter;
				case("millimeter"):
				case("mm"):
					return LengthUnit.Millimeter;
				// Plural forms are listed only for inches and feet.
				case("inches"):
				case("inch"):
				case("in"):
					return LengthUnit.Inch;
				case("foot"):
				case("feet"):
				case("ft"):
					return LengthUnit.Foot;
				// Any other text, including an empty or all-space string and plurals such as
				// "meters", yields Unknown rather than an error.
				default:
					return LengthUnit.Unknown;
			}
		}
    }
}
