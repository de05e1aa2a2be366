using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using lordaLio.BraneFen;
using lordaLio.Collections;

namespace garviNix.Unit
{
	/// <summary>
	/// Collects methods which can be accessed statically, that is without an instance of the class
	/// to convert LengthUnit and AngleUnit into a string used by TSL
	/// </summary>
	public static class HsbConvert
	{
		#region Length, Area and Volume Unit Conversion

		/// <summary>
		/// Converts a length value from one unit to another. 
		/// </summary>
		/// <param name="luFrom"></param>
		/// <param name="dd"></param>
		/// <param name="luTo"></param>
		/// <returns></returns>
		public static double LengthUnitConvert(LengthUnit luFrom, double dd, LengthUnit luTo)
		{
			// Unknown on either side means the unit is not known, so the value is returned
			// unchanged rather than scaled.
			if (luFrom == luTo || luFrom == LengthUnit.Unknown || luTo == LengthUnit.Unknown)
				return dd;

			// Every conversion goes through millimetres, so only one factor per unit is needed;
			// e.g. 2 ft is 2 * 12 * 25.4 = 609.6 mm, then 609.6 / 1000 = 0.6096 m.
			return LengthUnitFromMM(LengthUnitToMM(luFrom, dd), luTo);
		}

		/// <summary>
		/// Converts an area or volume value from one unit to another.
		/// </summary>
		/// <param name="luFrom"></param>
		/// <param name="dd"></param>
		/// <param name="luTo"></param>
		/// <param name="dimNumber">1 for no conversion 2 for area conversion (e.g. m2 to ft2) and 3 for a volume conversion (e.g. m3 to ft3)</param>
		/// <returns></returns>
		public static double DoubleUnitConvert(LengthUnit luFrom, double dd, LengthUnit luTo, int dimNumber = 1)
		{
			if (luFrom == luTo || luFrom == LengthUnit.Unknown || luTo == LengthUnit.Unknown)
				return dd;

			// The factor for one length unit is raised to the power of the dimension; e.g. 1 m is
			// 3.2808 ft, so 1 m2 is 3.2808 squared, about 10.764 ft2. Any dimNumber other than 2
			// or 3 scales linearly.
			double lengthConversion = LengthUnitConvert(luFrom, 1d, luTo);

			// what is operation?
			if (dimNumber == 2)
				return dd * lengthConversion * lengthConversion;
			else if (dimNumber == 3)
				return dd * lengthConversion * lengthConversion * lengthConversion;
			else
				return dd * lengthConversion;
		}

		/// <summary>
		/// Millimetre and any unit not listed here pass through unchanged, so this also acts as the
		/// millimetre case.
		/// </summary>
		static double LengthUnitToMM(LengthUnit luFrom, double dd)
		{
			if (luFrom == LengthUnit.Inch)
				return dd * 25.4;
			else if (luFrom == LengthUnit.Foot)
				return dd * 12.0d * 25.4;
			else if (luFrom == LengthUnit.Centimeter)
				return dd * 10.0d;
			else if (luFrom == LengthUnit.Meter)
				return dd * 1000.0d;
			
			return dd;
		}

		/// <summary>
		/// Mirror of LengthUnitToMM; the two must list the same units with the same factors, or a
		/// round trip will not return the input.
		/// </summary>
		static double LengthUnitFromMM(double dd, LengthUnit luTo)
		{
			if (luTo == LengthUnit.Inch)
				return dd / 25.4;
			else if (luTo == LengthUnit.Foot)
				return dd / (12.0d * 25.4);
			else if (luTo == LengthUnit.Centimeter)
				return dd / 10.0d;
			else if (luTo == LengthUnit.Meter)
				return dd / 1000.0d;
			
			return dd;
		}
		#endregion

		#region Millimeter Conversions

		/// <summary>
		/// Converts millimeter to inch
		/// </summary>
		/// <param name="mmUnits"></param>
		/// <returns></returns>
		public static double MillimeterToInch(double mmUnits)
		{
			return MilimeterToInch(mmUnits);
		}
		/// <summary>
		/// Converts milimeter to inch
		/// </summary>
		/// <param name="mmUnits"></param>
		/// <returns></returns>
		public static double MilimeterToInch(double mmUnits)
		{
			//Conversion from mm to inch : divides millimeter by 25.4
			try 
			{
				// Double division never throws OverflowException, so this always returns the
				// quotient; infinities and NaN pass through as they are.
				return mmUnits / 25.4;
			}
			catch (OverflowException)
			{
				return double.NaN;
			}
		}

		/// <summary>
		/// Converts a mm value into a string value with fractional inches
		/// </summary>
		/// <param name="millimetre">The mm value to convert</param>
		/// <returns>The converted value</returns>
		public static string MillimetreToFeetInchesSixteen(double millimetre)
		{
			// Resolves to the nearest 1/16 inch; outputEight is also set, so the sixteenths are
			// only the odd ones and even sixteenths come out as eighths.
			return HsbConvert.ToFormattedImperial(MilimeterToInch(millimetre), true, true, true, true, true, true);
		}
		/// <summary>
		/// Converts a mm value into a string value with fractional inches
		/// </summary>
		/// <param name="millimetre">The mm value to convert</param>
		/// <returns>The converted value</returns>
		public static string MillimetreToFeetInchesThirtyTwo(double millimetre)
		{
			// Both sixteenths and thirty-seconds are set, so the thirty-seconds step by 2 and only
			// the odd ones are added, keeping the fraction reduced.
			return HsbConvert.ToFormattedImperial(MilimeterToInch(millimetre), true, true, true, true, true, true, true);
		}
		/// <summary>
		/// Converts a mm value into a string value with fractional inches
		/// </summary>
		/// <param name="millimetre">The mm value to convert</param>
		/// <returns>The converted value</returns>
		public static string MillimetreToFeetInchesEight(double millimetre)
		{
			return HsbConvert.ToFormattedImperial(MilimeterToInch(millimetre), true, true, true, true, true, false);
		}
		/// <summary>
		/// Converts a mm value into a string value with fractional inches
		/// </summary>
		/// <param name="millimetre">The mm value to convert</param>
		/// <returns>The converted value</returns>
		public static string MillimetreToEvenInches(double millimetre)
		{
			// Whole inches only, with odd inch counts rounded up to the next even number; no feet
			// are written.
			return HsbConvert.ToFormattedImperial(MilimeterToInch(millimetre), outputInch: true, evenInch: true);
		}

		#endregion 

		/// <summary>
		/// Invariant culture keeps '.' as the decimal separator whatever the machine locale, so
		/// text written here parses back elsewhere.
		/// </summary>
		private static readonly NumberFormatInfo numberFormat = CultureInfo.InvariantCulture.NumberFormat;
		private static readonly char[] digits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
		private static readonly string quotes = "\"";

		#region Even Inches

		/// <summary>
		/// Converts whole imperial inches into even inches unless it has a fractional part
		/// </summary>
		/// <param name="inches">The imperial feet and fractional inches</param>
		/// <returns>Even inches</returns>
		public static double ToEvenInches(double inches)
		{
			// Odd values are rounded up to the next even number, e.g. 7 gives round(3.5 + 0.5) * 2
			// = 8. Exact even values are returned unchanged.
			if ((inches % 2) > 0)
				inches = (Math.Round(inches / 2d + .5)) * 2d;

			return inches;
		}

		#endregion Even Inches

		// Converts whole imperial inches into truss format.
		internal static string ToTruss(double number)
		{
			// Truss text is feet, whole inches and sixteenths joined by dashes, e.g. 126.5 inches
			// gives "10-6-8". Eighths are off, so the numerator may be even.
			return HsbConvert.ToFormattedImperial(number, true, true, false, false, false, true, false, false, "%NF-%NI-%NN");
		}

		/// <summary>
		/// Converts whole imperial inches into an formatted imperial value for feet, inch and fractional inch.
		/// </summary>
		/// <param name="number">The imperial inches</param>
		/// <param name="precision">0 = no fraction, 1 = Half/0.5, 2 = 1/4 and 3 = 1/8, 4 = 1/16, 5 = 1/32.</param>
		/// <returns>The formatted string</returns> 
		private static string ToImperial(double number, int precision)
		{
			// Each precision level turns on every coarser fraction too, e.g. precision 3 allows
			// halves, quarters and eighths.
			return HsbConvert.ToFormattedImperial(number, true, true, precision > 0, precision > 1, precision > 2, precision > 3, precision > 4);
		}

		/// <summary>
		/// Converts whole imperial inches into an formatted imperial value
		/// </summary>
		/// <param name="inchValue">The imperial inches</param>
		/// <param name="outputFeet">true then use a fractional feet followed by apostrophe, otherwise not</param>
		/// <param name="outputInch">true then use a fractional inch followed by quote, otherwise not</param> 
		/// <param name="outputHalf">true then use usually a ‚Äö, otherwise not</param> 
		/// <param name="outputQuater">true then use 1/4</param> 
		/// <param name="outputEight">true then use  1/8</param> 
		/// <param name="outputSixteen">true then use  1/16</param> 
		/// <param name="outputThirtyTwo">true then use  1/32</param> 
		/// <param name="evenInch">true then use truncate every value after one fractional inch </param> 
		/// <returns>The formatted imperial value for truss element output, may be changed to free format.</returns>
		public static string ToFormattedImperial(double inchValue,  bool outputFeet = false, bool outputInch = false, bool outputHalf = false,
			bool outputQuater = false, bool outputEight = false, bool outputSixteen = false, bool outputThirtyTwo = false, bool evenInch = false, string format = "%f %i")
		{
			// The sign is kept apart and the rest of the work uses the absolute value, so feet and
			// inch splitting never sees a negative number.
			int sign = Math.Sign(inchValue);
			inchValue = Math.Abs(inchValue);

			double rest = inchValue;

			int feet = 0;
			double inch = 0;
			string fraction = string.Empty;
			string outputInchStr = string.Empty;
			string fractionText = string.Empty;

			// FEET
			if (outputFeet) 
			{
				// Whole feet by truncation; e.g. 126.5 inches gives 10 feet with 6.5 inches left
				// over.
				feet = (int)(inchValue / 12.0);
				rest = inchValue % 12.0;
				if (feet > 0)
					fractionText = feet.ToString();
			}

			// INCH and it's FRACTION
			if (outputInch) 
			{
				// Whole inches are truncated here; the fraction search may still round them up by
				// one.
				inch = (int)rest;
				if (evenInch && (inch % 2) > 0)
					inch = (Math.Round(inch / 2d + .5)) * 2d;
				rest =  rest - inch;

				double part = rest;

				fraction = string.Empty;
				if (part > 0 && (outputHalf || outputQuater || outputEight || outputSixteen || outputThirtyTwo)) 
				{
					// Keys are the fraction as a number; each flag adds only keys that no coarser
					// flag already added, since a duplicate key would make Add throw.
					var possibleFractions = new Dictionary<double, string>();

					// add possible values
					if ( outputHalf || outputQuater)
						for (double i = 0; i <= 2; i++)
							possibleFractions.Add(i / 2.0, string.Format("{0}/{1}", i.ToString(), 2));
					if (outputQuater)
						for (double i = 1; i <= 4; i+=2)
							possibleFractions.Add(i / 4.0, string.Format("{0}/{1}", i.ToString(), 4));
					if (outputEight)
						for (double i = 1; i <= 8; i+=2)
							possibleFractions.Add(i / 8.0, string.Format("{0}/{1}", i.ToString(), 8));
					if (outputSixteen)
					{
						// When eighths are present the even sixteenths already exist as eighths,
						// so only odd sixteenths are added.
						int maximum = outputEight ? 2 : 1; // Can be in steps of 1/16 or 2/16 -> 1/8
						for (double i = 1; i <= 16; i+=maximum)
							possibleFractions.Add(i / 16.0, string.Format("{0}/{1}", i.ToString(), 16));
					}
					if (outputThirtyTwo)
					{
						// Same rule as the sixteenths: with sixteenths present, only odd
						// thirty-seconds are added.
						int maximum = outputSixteen ? 2 : 1; // Can be in steps of 1/32 or 2/32 -> 1/16
						for (double i = 1; i <= 32; i += maximum)
							possibleFractions.Add(i / 32.0, string.Format("{0}/{1}", i.ToString(), 32));
					}

					// search for the nearest possible value
					double nearest = double.MaxValue;
					double lastValue = 0;
					foreach (KeyValuePair<double, string> item in possibleFractions)
					{
						var difference = Math.Abs(part - item.Key);
						// Strictly less-than keeps the first of two equal distances, and keys are
						// listed from coarse to fine, so a tie goes to the coarser fraction.
						if (difference < nearest)
						{
							fraction = item.Value;
							nearest = difference;
							lastValue = item.Key;
						}
					}

					// adjust if required
					if (lastValue > 0)
					{
						// A rest that rounds to a full inch is carried, e.g. 5.98 inches to the
						// nearest eighth gives 6 inches and no fraction.
						if (lastValue == 1)
						{
							inch++;
							fraction = string.Empty;
							// A carry that reaches 12 inches moves on to the feet. This only
							// happens when feet are being written.
							if (inch == 12)
							{
								inch = 0;
								feet++;
								fractionText = feet.ToString();
							}
						}
					}
					else
						fraction = string.Empty;
				}

				// Writing
				// Inch
				outputInchStr = string.Empty;
				if (inch > 0)
					outputInchStr += inch.ToString();
				if (fraction != string.Empty)
				{
					if (outputInchStr != string.Empty)
						outputInchStr = outputInchStr + " " + fraction;
					else
						outputInchStr = fraction;
				}
			}

			// Lower-case tokens vanish when zero and upper-case tokens print 0. The %N tokens give
			// bare numbers for truss notation.
			var replaceValues = new Dictionary<string, string>
			{
				{"%i",  outputInchStr.Trim()==string.Empty ? string.Empty : outputInchStr + quotes},        
				{"%I",  outputInchStr.Trim()==string.Empty ? "0" + quotes : outputInchStr + quotes}, // output also when 0       
				{"%f",  fractionText.Trim()==string.Empty ? string.Empty : fractionText + "'"},
				{"%F",  fractionText.Trim()==string.Empty ? "0'" : fractionText + "'"}, // output also when 0
				{"%NF", feet.ToString()},
				{"%NI", inch.ToString()},
			};

			// The fraction is always "n/d" text built above, so a split on '/' yields exactly two
			// parts.
			if (fraction != string.Empty)
			{
				string[] parts = fraction.Split('/');
				replaceValues.Add("%NN", parts[0]);
				replaceValues.Add("%ND", parts[1]);
			}
			else
			{
				replaceValues.Add("%NN", "0");
				replaceValues.Add("%ND", "0");
			}


			// Replacements run in the dictionary's insertion order, so %i and %f are replaced
			// before %NI and %NF. Moving the %N entries first would change the output.
			foreach (var item in replaceValues)
				format = format.Replace(item.Key, item.Value);

			// adding the sign
			if (sign == -1)
				format = "-" + format;

			// If every token came out empty, a single zero with the matching unit mark is returned
			// instead of an empty string.
			format = format.Trim();
			if (string.IsNullOrEmpty(format))
			{
				if (outputInch)
					format = "0\"";
				else if (outputFeet)
					format = "0'";
				else
					format = "0";
			}
			
			return format;
		}
		#region Methods to parse a string as imperial inch


		/// <summary>
		/// Returns the next item in the input string that is not a floating point value, or
		/// a defaultChar if there are no such items, skipping over floating point whitespace.
		/// For example, FirstNonFloat("123.45E+5xyz",'\0') is 'x'
		/// </summary>
		/// <param name="input"></param>
		/// <param name="cDefault"></param>
		/// <returns></returns>
		static char NextNonFloatChar(string input, char defaultChar)
		{
			// Skips leading digits, dots, E, signs and blanks, so the result tells whether a feet
			// mark, slash or '*' follows the first number.
			input = input.TrimStart(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', 'E', '+', '-', ' ', '\t' });
			if (input.Length == 0)
				return defaultChar;
			return input[0];

		}

		/// <summary>
		/// Returns the prefix of the input string, consisting of just the characters specified,
		/// or an empty string if the string starts with something else
		/// </summary>
		/// <param name="input"></param>
		/// <param name="sChars"></param>
		/// <returns></returns>
		static string SpanIncluding(this string input, string chars)
		{
			if (input.Length == 0)
				return string.Empty;
			StringBuilder sb = new StringBuilder();
			int i;
			// Only leading characters are taken; the scan stops at the first character that is not
			// in chars.
			for (i = 0; i < input.Length && chars.Contains(input[i]); i++)
				sb.Append(input[i]);
			return sb.ToString();
		}

		/// <summary>
		/// Returns the next item in the input string, or defaultChar if there are no such items.
		/// For example, FirstNonFloat("x123.45E+5xyz", defaultChar: '\0') is 'x'
		/// </summary>
		/// <param name="input"></param>
		/// <param name="defaultChar"></param>
		/// <returns></returns>
		static char NextChar(string input, char defaultChar)
		{
			if (input.Length == 0)
				return defaultChar;
			return input[0];
		}

		/// <summary>
		/// If the input starts with digits, removes them and parses the digit characters 
		/// into an integer. For example, RemoveNumber ("123.45e+5xyz",...) returns 123
		/// </summary>
		/// <param name="strIn"></param>
		/// <returns></returns>
		static int RemoveNumber(ref string strIn)
		{
			int retInt = 0;
			string strNumber = SpanIncluding(strIn, 
				"0123456789");
			if (strNumber.Length > 0)
			{
				strIn = strIn.Substring(strNumber.Length);
				// int.Parse throws OverflowException for digit runs longer than an int can hold.
				retInt = int.Parse(strNumber);
			}
			return retInt;
		}

		/// <summary>
		/// Removes an exponent E+nnn or E-nn from the start of the string,
		/// and returns it without the E. Returns 0 if the exponent is
		/// empty or missing.
		/// </summary>
		/// <param name="strIn"></param>
		/// <returns></returns>
		static int RemoveExponent(ref string strIn)
		{
			int retInt = 0;
			char cNext = NextChar(strIn, ' ');
			if (cNext == 'e' || cNext == 'E')
			{
				// A bare E with no digits after it gives an exponent of 0, and the E is still
				// consumed.
				strIn = strIn.Substring(1);
				int cMultiplier = 1;
				char cPlusMinus = NextChar(strIn, ' ');
				if (cPlusMinus == '+') { cMultiplier = 1; strIn = strIn.Substring(1); }
				if (cPlusMinus == '-') { cMultiplier = -1; strIn = strIn.Substring(1); }
				retInt = RemoveNumber(ref strIn);
				retInt = retInt * cMultiplier;
			}
			return retInt;
		}
		/// <summary>
		///  Removes a floating point value including a decimal point from
		/// the start of the input string.
		/// </summary>
		/// <param name="strIn"></param>
		/// <returns></returns>
		static double RemoveMantisse(ref string strIn)
		{
			// NaN means no digits were found. A run such as "1.2.3" makes Double.Parse throw
			// FormatException.
			double retDouble = Double.NaN;
			string sDigits = SpanIncluding(strIn, "0123456789.");
			if (sDigits.Length > 0)
			{
				strIn = strIn.Substring(sDigits.Length);
				retDouble = Double.Parse(sDigits, numberFormat);
			}
			return retDouble;
		}

		/// <summary>
		/// Removes a floating point value including a decimal point and an exponent E+nn
		/// from the start of the input string.
		/// </summary>
		/// <param name="strIn"></param>
		/// <returns></returns>
		static double RemoveFloatingPointValue(ref string strIn)
		{
			double retDouble = RemoveMantisse(ref strIn);
			int nExponent = RemoveExponent(ref strIn);
			// An exponent of 0 skips the multiplication, so a NaN mantissa stays NaN.
			if (nExponent != 0) { retDouble = retDouble * Math.Pow(10, nExponent); }
			return retDouble;
		}

		/// <summary>
		/// Removes a floating point value including a decimal point, an exponent E+nn
		/// and trailing whitespace from the start of a string, if it is immediately
		/// followed by the cNextReq character. The character is also skipped, along with
		/// trailing whitespace
		///
		/// Returns TRUE and removes the items, if they are found.
		/// IF MustBe is TRUE, the next character is required to be cNextReq.
		/// IF MustBe is FALSE, the next character is required to be anything but cNextReq.
		/// </summary>
		/// <param name="strInput"></param>
		/// <param name="dValue"></param>
		/// <param name="cNextReq"></param>
		/// <param name="bMustBe"></param>
		/// <returns></returns>
		static bool RemoveFloatingPointValueIfNextChar(ref string strInput, out double dValue, char cNextReq, bool bMustBe)
		{
			bool retBool = false;
			dValue = 0;

			// The caller's string is only replaced when the test on the next character passes;
			// otherwise the input is left as it was and the value is reset to 0.
			string strLocal = strInput.TrimStart();
			if (strLocal == string.Empty) return false;

			dValue = RemoveFloatingPointValue(ref strLocal);
			strLocal = strLocal.TrimStart();

			char cNext = NextChar(strLocal, ' ');
			if ((bMustBe && cNext == cNextReq) || (!bMustBe && cNext != cNextReq))
			{
				// With bMustBe the required character is consumed; without it, whatever follows is
				// left for the next step.
				if (bMustBe) strLocal = strLocal.Substring(1);
				strLocal = strLocal.TrimStart();
				strInput = strLocal;
				retBool = true;
			}
			else
			{
				dValue = 0;
			}

			return retBool;
		}
		#endregion

		#region Number Conversion

		#region Notation-specific conversions

		/// <summary>
		/// Converts three different imperial descriptions into an unit number "as is"
		/// </summary>
		/// <param name="value">the unit number as string</param>
		/// <param name="notation">the unit notations</param>
		/// <returns>the numeric value</returns>
		public static double ToUnitNumber(string number, UnitNotation notation)
		{
			switch (notation)
			{
				case UnitNotation.Scientific:
				case UnitNotation.Decimal:
				case UnitNotation.Engineering:
					// Parsing uses invariant culture and throws on bad input, unlike the imperial
					// parsers which return NaN.
					return double.Parse(number, numberFormat);

				case UnitNotation.Architectural:
				case UnitNotation.Truss:
					// The imperial parsers return NaN for input they do not understand; this turns
					// that into a FormatException so all notations fail the same way.
					var opening = notation == UnitNotation.Truss ? HsbConvert.ParseTruss(number) : HsbConvert.ParseImperial(number);
					if (double.IsNaN(opening))
						throw new FormatException();
					return opening;

				case UnitNotation.Fractional:
					return FractionalStringToDouble(number);
			}

			// This is the default behaviour and must be reached when an value is selected in regard to the selection which is out of "normal value" range
			return 0;
		}
		#endregion Notation-specific conversions

		/// <summary>
		/// Converts a number into a string whose format depends on the unit notation, decimal values always in invariant notation for instance for file exchange
		/// </summary>
		/// <param name="number">The unit number</param>
		/// <param name="notation">the unit notations</param>
		/// <returns>the formatted unit</returns>
		public static string ToUnitString(double number, UnitNotation notation, int precision)
		{
			switch (notation)
			{
				case UnitNotation.Default:
				case UnitNotation.Decimal:
					// The mask is "0." followed by one '#' per decimal place, e.g. precision 3
					// gives "0.###" and 2.5 prints as "2.5".
					return number.ToString("0.".PadRight(precision + 2, '#'), numberFormat);

				case UnitNotation.Architectural:
					return ToImperial(number, precision);

				case UnitNotation.Scientific:
				case UnitNotation.Engineering:
					// e.g. precision 2 gives "0.##E+0", so 1234 prints as "1.23E+3".
					string engineeringFormat = "0." + "".PadLeft(precision, '#') + "E+0";
					return number.ToString(engineeringFormat, numberFormat);
				case UnitNotation.Fractional:
					return DoubleToFractionalString(number, precision);

				case UnitNotation.Truss:
					return ToTruss(number);
			}

			// This is the default behaviour and must be reached when an value is selected in regard to the selection which is out of "normal value" range
			return string.Empty;
		}

		#region Imperial converter

		/// <summary>
		/// Converts an imperial inch descripton into double inch
		/// </summary>
		/// <param name="imperial">Example: "1 3/8"</param>
		/// <returns>In this example 1.375</returns>
		public static double ParseImperial(string imperial)
		{
			// A comma is read as a decimal point, so "1,5" parses as 1.5.
			imperial = imperial.Replace(',', '.');
			// Fraction slash
			imperial = imperial.Replace('⁄', '/');
			// Sign
			double sign = 1;

			double lret = double.NaN;

			imperial = imperial.TrimStart(new char[] { });
			if (imperial.Length == 0)
				return lret;

			// for fraction input special case if starts with -
			if (imperial.StartsWith("*-"))
				imperial = imperial.Replace("*-", "-*");
			if (imperial.StartsWith("*+"))
				imperial = imperial.Replace("*+", "+*");

			if (imperial[0] == '+')
			{
				sign = 1.0;
				imperial = imperial.Substring(1);
			}

			if (imperial[0] == '-')
			{
				sign = -1.0;
				imperial = imperial.Substring(1);
			}

			imperial = imperial.TrimStart(new char[] { });
			if (imperial.Length == 0)
				return lret;


			// Things change depending on whether we see '
			char nextFloatChar = NextNonFloatChar(imperial, ' ');

			// Packed digit form after '*': the last two digits are sixteenths, the two before them
			// are inches, and anything earlier is feet. e.g. "*10608" is 1*12 + 6 + 8/16 = 18.5
			// inches.
			if (nextFloatChar == '*')
			{
				imperial = imperial.TrimStart(new char[] { '*', ' ', '\t' });
				imperial = SpanIncluding(imperial,
					"0123456789");

				string strInches = string.Empty;
				string strCentInches = string.Empty;
				string strQuarters = string.Empty;
				// Two digits or fewer are taken as feet alone.
				if (imperial.Length <= 2)
				{
					strInches = imperial;
				}
				else
				{
					if (imperial.Length > 4)
					{
						strInches = imperial.Substring(0, imperial.Length - 4);
						imperial = imperial.Substring(imperial.Length - 4);
					}
					if (imperial.Length > 2)
					{
						strCentInches = imperial.Substring(0, imperial.Length - 2);
						imperial = imperial.Substring(imperial.Length - 2);
					}
					strQuarters = imperial;
				}

				strInches = strInches.TrimStart(new char[] { '0' });
				strCentInches = strCentInches.TrimStart(new char[] { '0' });
				strQuarters = strQuarters.TrimStart(new char[] { '0' });

				double dInches = string.IsNullOrEmpty(strInches) ? 0 : Double.Parse(strInches);
				double dCentInches = string.IsNullOrEmpty(strCentInches) ? 0 : Double.Parse(strCentInches);
				double dQuarters = string.IsNullOrEmpty(strQuarters) ? 0 : Double.Parse(strQuarters);

				lret = 12 * dInches + dCentInches + dQuarters / 16.0;
				lret = lret * sign;
			}
			else
			{
				// Feet
				double foot = 0;
				// Feet are read only when the first number is directly followed by a feet mark.
				if (nextFloatChar == '\'' &&
					RemoveFloatingPointValueIfNextChar(ref imperial, out foot, '\'', true))
				{
					// remove optional spaces or dashes
					imperial = imperial.TrimStart(new char[] { ' ', '-', '\t' });
					lret = foot * 12.0; // Add feet to inches
				}

				// Numerator
				double numerator = 0;
				// Picks up a number that is not followed by '/': whole inches, or feet plus inches
				// after the feet step.
				if (RemoveFloatingPointValueIfNextChar(ref imperial, out numerator, '/', false))
				{
					// remove optional spaces or dashes
					imperial = imperial.TrimStart(new char[] { ' ', '-', '\t' });
					// lret stays NaN until some part is found, so input with no recognised number
					// still returns NaN.
					lret = double.IsNaN(lret) ? numerator : lret + numerator;
				}

				// Denominator and stuff
				double dDividend = 0;
				if (RemoveFloatingPointValueIfNextChar(ref imperial, out dDividend, '/', true))
				{
					// remove optional spaces or dashes
					imperial = imperial.TrimStart(new char[] { ' ', '-', '\t' });
					int nDivisor = RemoveNumber(ref imperial);
					// A zero or missing denominator drops the fraction rather than dividing by
					// zero.
					if (nDivisor != 0)
					{
						var f = dDividend / nDivisor;
						lret = double.IsNaN(lret) ? f : lret + f;
					}
				}
				lret = lret * sign;
			}

			return lret;
		}

		#endregion Imperial converter

		/// <summary>
		/// Divides out the largest power of two shared by both values, e.g. 4/16 becomes 1/4. Both
		/// must be non-zero, or the loop does not end.
		/// </summary>
		private static void reduceByCommonDenominatorOf2(ref int numerator, ref int denominator)
		{
			int exclusiveHighestPower = 0;
			int currentValue = (int)Math.Pow(2, exclusiveHighestPower + 1);
			while ((numerator % currentValue) == 0 &&
					(denominator % currentValue) == 0)
			{
				exclusiveHighestPower += 1;
				currentValue = (int)Math.Pow(2, exclusiveHighestPower + 1);
			}
			int divisor = (int)Math.Pow(2, exclusiveHighestPower);
			numerator = numerator / divisor;
			denominator = denominator / divisor;
		}

		public static string DoubleToFractionalString(double input, int precision)
		{
			if (double.IsNaN(input))
				return null;

			// Rounding uses decimal places, not binary fractions, so precision 2 first rounds
			// 1.376 to 1.38, and the fraction is then taken in quarters.
			double roundedInches = Math.Round(input, precision);

			if (precision == 0)
				return roundedInches.ToString() + quotes;

			string sign = roundedInches < 0 ? "-" : string.Empty;
			int wholeInches = (int)Math.Abs(roundedInches);
			int denominator = (int)Math.Pow(2, precision);
			// The absolute value keeps the fraction positive; the sign is written separately.
			int numerator = (int)Math.Round((Math.Abs(roundedInches) - wholeInches) * denominator);

			if (numerator == 0)
			{
				return (wholeInches == 0 ? string.Empty : sign) + wholeInches.ToString() + quotes;
			}
			else if (numerator == denominator)
			{
				// A fraction that rounds up to a full denominator becomes the next whole inch,
				// e.g. 1.97 in quarters gives 2".
				return sign + (wholeInches + 1).ToString() + quotes;
			}
			reduceByCommonDenominatorOf2(ref numerator, ref denominator);
			return sign + wholeInches.ToString() + " " + numerator.ToString() + "/" + denominator.ToString() + quotes;
		}

		public static double FractionalStringToDouble(string input)
		{
			int multiplier = 1;
			// Empty input throws here. Any leading non-digit other than a decimal point is dropped
			// as if it were a sign character, but only '-' makes the result negative.
			char firstC = input[0];
			if (firstC == '-')
				multiplier = -1;
			if (!IsDigit(firstC) && firstC != '.')
				input = input.Substring(1);

			string i = input.Trim();
			int lastChar = i.Length - 1;

			int fractionStart = i.IndexOf('/');
			double result = double.NaN;

			if (fractionStart > 0) // there is a fraction    
			{
				// denominator
				StringBuilder sb_denominator = new StringBuilder();
				StringBuilder sb_numerator = new StringBuilder();
				// whole number
				StringBuilder sb_wholeNumber = new StringBuilder();

				int cPosition = fractionStart + 1;
				// A slash at the end, with no denominator, gives NaN.
				if (cPosition > lastChar)
				{
					return result; // trailing out numbers
				}

				char c = i[cPosition];

				while (IsDigit(c))
				{
					sb_denominator.Append(c);
					if (++cPosition > lastChar)
						break;
					c = i[cPosition]; // get next char
				}

				// Reads backwards from the slash to collect the numerator digits.
				cPosition = fractionStart - 1;
				c = i[cPosition];
				while (IsDigit(c))
				{
					sb_numerator.Insert(0, c);
					if (--cPosition < 0)
						break;
					c = i[cPosition]; // get next char
				}

				double value = 0;
				double fraction = 0;
				double denominator = 0;

				// When characters remain before the numerator, the leading digits are taken as the
				// whole number, e.g. "2 3/4" gives 2 + 3/4 = 2.75.
				if (cPosition > 0)
				{
					cPosition = 0;
					c = i[cPosition];
					while (IsDigit(c))
					{
						sb_wholeNumber.Append(c);
						if (++cPosition > lastChar)
							break;
						c = i[cPosition]; // get next char
					}

					// This TryParse uses the current culture, unlike the invariant parsing
					// elsewhere in this class.
					if (!Double.TryParse(sb_wholeNumber.ToString(), out value))
						return double.NaN;
				}
				result = value; // int_part;

				if (!Double.TryParse(sb_numerator.ToString(), out fraction))
					return double.NaN;
				if (!Double.TryParse(sb_denominator.ToString(), out denominator))
					return double.NaN;
				// A zero numerator or denominator drops the fraction and leaves only the whole
				// number.
				if (fraction > 0 && denominator > 0)
					result = result + (fraction / denominator);
			}

			else if (!Double.TryParse(i.TrimEnd('"'), out result))
			{
				return double.NaN;
			}
			return result * multiplier;
		}


		static bool IsDigit(char c)
		{
			return digits.Contains(c);
		}

		#region Degree double to string

		/// <summary>
		/// Converts an angular value from double format to a formatted degree string
		/// </summary>
		/// <param name="input">The angular radian or degree value</param>
		/// <param name="isRadians">Set to true if the value is radians</param>
		/// <param name="precision">Indicates the decimal places</param>
		/// <returns></returns>
		public static string DoubleToFormattedDegrees(double input, bool isRadians = false, int precision = 1)
		{
			var degrees = isRadians ? input * 180d / Math.PI : input;
			// Rounding is to decimal places; ToString uses the current culture, so the decimal
			// separator may be a comma.
			degrees = Math.Round(degrees, precision);
			var degSymbol = "°";
			return degrees.ToString() + degSymbol;
		}

		public static double FormattedDegreesToDouble(string formattedDegrees, bool convertToRadians = false)
		{
			double degrees = double.NaN;
			// remove degree symbols or hyphens and any extra whitespaces
			if (string.IsNullOrWhiteSpace(formattedDegrees))
				return degrees;

			var initialValue = formattedDegrees.Trim();
			// The sign is read first because the Trim below also strips '-'.
			var sign = initialValue[0] == '-' ? -1 : 1;

			if (!double.TryParse(initialValue.Trim('°','-',' '), out degrees))
				return double.NaN;

			degrees *= sign;

			var radians = degrees * Math.PI / 180.0;
			if (!convertToRadians)
				return degrees;

			return radians;
		}

		#endregion Degree double to string


		static void gatherValue(string cptr, ref double val, out int digitsRead)
		{
			val = 0;
			digitsRead = 0;

			for (int i = 0; i < cptr.Length; i++)
			{
				var ch = cptr[i];
				if (!Char.IsDigit(ch))
					break;
				// Only the digits are read, without a decimal point, and the value builds up left
				// to right, e.g. "106" gives 106 with 3 digits read.
				val = (val * 10) + (ch - '0');
				digitsRead++;
			}
		}

		/// <summary>
		/// Converts a string value in truss format (e.g. 10'6"-7) to double
		/// </summary>
		/// <param name="imperial"></param>
		/// <returns></returns>
		public static double ParseTruss(string imperial)
		{
			int standard16th = 0;
			// Must use '.' as the decimal separator (French locale uses ',')
			imperial = imperial.Replace(',', '.');
			// Sign
			double sign = 1;

			double lret = double.NaN;

			imperial = imperial.TrimStart(new char[] { });
			if (imperial.Length == 0)
				return lret;

			if (imperial[0] == '+')
			{
				sign = 1.0;
				imperial = imperial.Substring(1);
			}

			if (imperial[0] == '-')
			{
				sign = -1.0;
				imperial = imperial.Substring(1);
			}

			imperial = imperial.TrimStart(new char[] { });
			if (imperial.Length == 0)
				return lret;

			string trussString = imperial;

			// if the the feet element only is set without and inches add the most common case: zero inches
			if (trussString.EndsWith("'"))
				trussString += "-0\"";
			else if (!trussString.Contains("'") && trussString.Contains("\""))
				trussString = "0'" + trussString;

			trussString = trussString.TrimStart(new char[] { });

			string restString = trussString;

			if (restString.StartsWith("+") || restString.StartsWith("-"))
				restString = restString.Substring(1);

			if (!Char.IsDigit(restString[0]) && restString[0] != '.')
				return lret;

			// hack to fix nonstandard trusswork sizes such as 10'-3-(15/16)" 
			bool bHasNonStandard16th = restString.IndexOf("-") >= 1 || restString.IndexOf(" ") >= 1 || restString.IndexOf("'") >= 1;

			if (restString.IndexOf(".") > 0 && (!bHasNonStandard16th))
			{
				double decimalFeet = 0;
				int numDigits;
				gatherValue(restString, ref decimalFeet, out numDigits);
				// gatherValue reads the digits before the dot; the digits after it are added as the
				// decimal part. Trailing text makes this branch return NaN.
				if (restString[numDigits] == '.')
				{
					numDigits++;
					double decimalPart = 0;
					int numDecimals;
					gatherValue(restString.Substring(numDigits), ref decimalPart, out numDecimals);
					decimalFeet += decimalPart / Math.Pow(10, numDecimals);
					numDigits += numDecimals;
				}
				if (restString.Length > numDigits || numDigits == 0)
					return lret; // trailing unconsumed data

				// the 16th parameters will take care of any problems
				double resf = standard16th == 1 ? 144 : 12;
				return ((decimalFeet * resf) * sign);
			}



			// standard 16th handling
			List<double> parts = new List<double>();

			if (bHasNonStandard16th)
			{
				// more relaxed parsing for non-standard 16th sizes such as 10'-3-(15/16)"
				double part = 0;
				int numDigits = 0;

				// first value is mandatory
				gatherValue(restString, ref part, out numDigits);
				if (numDigits == 0)
					return lret;
				parts.Add(part);

				// remaining can follow a '-' or ' ' separators, or a feet or inch mark
				for (int i = numDigits; i < restString.Length; i++)
				{
					if (restString[i] == '\'' || restString[i] == '"')
						continue;
					if (restString[i] == '-' || restString[i] == ' ' || Char.IsDigit(restString[i]))
					{
						if (!Char.IsDigit(restString[i]))
							i += 1;
						gatherValue(restString.Substring(i), ref part, out numDigits);
						if (numDigits == 0)
							return lret;
						i += numDigits - 1;

						parts.Add(part);
					}
					else
					{
						return lret;
					}
				}
				// feet and inches without sixteenths, such as 10'-0", get zero sixteenths
				if (restString.Contains("'") && parts.Count == 2)
					parts.Add(0);
			}
			else
			{
				// strict to standard 16th sizes such as 10'6.625"
				List<double> digits = new List<double>();

				// Strict form: digits only, with the last two as sixteenths, the two before as
				// inches and the rest as feet, e.g. "10608" splits into 1, 6, 8.
				foreach (char c in restString)
				{
					if (Char.IsDigit(c))
						digits.Add(c - '0');
					else
						return lret;
				}

				double value = 0;

				// value /= digits as they in hind/left to right order
				foreach (var i in digits)
					value = (value * 10 + i);

				// we need it in MSD order
				parts.Add(value % 100);
				value = Math.Floor(value / 100);
				if (value > 0)
				{
					parts.Insert(0, value % 100);
					value = Math.Floor(value / 100);
					if (value > 0)
						parts.Insert(0, value);
				}
			}

			int partCount = parts.Count;
			double res = 0;
			// Three parts are feet, inches and sixteenths; two are inches and sixteenths; one is
			// sixteenths only. In the relaxed form, four or more parts fall to the default and use
			// only the first.
			switch (partCount)
			{
				case 3:
					// standard16th is always 0 here, so feet are always multiplied by 12.
					double resf = standard16th == 1 ? 144 : 12;
					res = (parts[0] * resf) + (parts[1]) + (parts[2] / 16.0);
					break;
				case 2:
					res = (parts[0]) + (parts[1] / 16.0);
					break;
				case 0:
					res = 0;
					break;
				default:
					res = (parts[0] / 16.0);
					break;
			}

			res = res * sign;
			return res;
		}

		#endregion Number Conversion
	}
}
