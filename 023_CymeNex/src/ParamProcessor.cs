/*
 * Applies a chain of format parameters to one resolved value, handling the first parameter and
 * recursing on the rest with the new result. A value that is a list of strings is joined using the
 * parameter as separator, and a bare integer rounds the value. Any other parameter is a one- or
 * two-letter command followed by semicolon-separated arguments, sent to a helper that cuts, pads,
 * rounds, converts units, looks up aliases or applies a regular expression. Numbers become text
 * through MyToString, which VariableFormatter also uses for the final text. Many helpers answer
 * bad arguments with the value unchanged, an empty string or a message in angle brackets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using garviNix.Unit;
using lordaLio.Collections;
using UnitNotation = lordaLio.BraneFen.UnitNotation;

namespace CymeNex
{
    internal static class ParamProcessor
    {
        /// <summary>
        /// Each match starts at a semicolon and runs to the next semicolon outside double quotes;
        /// quoted parts, which may hold backslash escapes and semicolons, are kept with their
        /// quotes, so ;2;"a;b" yields the arguments 2 and "a;b".
        /// </summary>
        private static Regex cmdArgPattern = new Regex(@";(?<Arg>(?:[^"";]|\s*""(?:\\.|[^""\\])*?""\s*)*)", RegexOptions.Compiled);

        public static object ProcessParameters(IFormatContext env, object value, IEnumerable<string> parameters)
        {
            // The recursion ends here: once every parameter is consumed the last result is
            // returned, and with no parameters the value passes through untouched.
            if(!parameters.Any())
            {
                return value;
            }

            var p = parameters.FirstOrDefault();
            var ret = value;

            var handled = false;

            // A joined list comes back as a string, which is not an IEnumerable<string>, so only
            // the first parameter reaching a list is used as its separator and later ones go
            // through the branches below.
            var listVal = ProcessListValue(env, ret, p);
            if(listVal != null)
            {
                ret = listVal;
                handled = true;
            }

            // An empty parameter does nothing to a non-list value, which is how a bare placeholder
            // with no parameters passes its value on.
            if(!handled && !string.IsNullOrEmpty(p))
            {
                var decimalPlaces = -1;
                // A parameter that parses as an integer rounds to that many decimals, e.g. 2 turns
                // 3.14159 into 3.14 written with precision 2. With a null value the same parameter
                // falls into the command branch, where its first character matches no command, so
                // the null passes on.
                if(int.TryParse(p.Trim(), out decimalPlaces) && value != null)
                {
                    // if the parameter is has int todecimalPlace override it
                    ret = MyToString(DoRound(value, decimalPlaces), env.DefaultLengthUnitNotation, decimalPlaces);
                }
                else
                {
                    var commandParms = new string[0];
                    string command;
                    if (p.Length > 1)
                    {
                        // Two-letter commands are tried first, so any parameter starting with one
                        // of these pairs in any case is read as that command: RL3 is local
                        // rounding, not R with argument L3, and AN2 is architectural notation, not
                        // alias table N2.
                        if (p.StartsWith("PL", StringComparison.OrdinalIgnoreCase) ||
                            p.StartsWith("PR", StringComparison.OrdinalIgnoreCase) ||
                            p.StartsWith("RL", StringComparison.OrdinalIgnoreCase) ||
                            p.StartsWith("RX", StringComparison.OrdinalIgnoreCase) ||
                            p.StartsWith("RR", StringComparison.OrdinalIgnoreCase) ||
                            p.StartsWith("DN", StringComparison.OrdinalIgnoreCase) ||
                            p.StartsWith("AN", StringComparison.OrdinalIgnoreCase) ||
                            p.StartsWith("CU", StringComparison.OrdinalIgnoreCase))
                        {
                            command = p.Substring(0, 2).ToUpper();
                            commandParms = SplitStringCmdArguments(p.Substring(2));
                        }
                        else
                        {
                            command = p.Substring(0, 1).ToUpper();
                            commandParms = SplitStringCmdArguments(p.Substring(1));
                        }
                    }
                    else
                    {
                        // A one-letter parameter such as U leaves an empty remainder, which
                        // becomes a single empty argument.
                        command = p.Substring(0, 1).ToUpper();
                        commandParms = SplitStringCmdArguments(p.Substring(1));
                    }

                    if (value == null)
                    {
                        // Only a default can act on a missing value; every other command leaves it
                        // null, so the placeholder stays unreplaced.
                        if (command == "D")
                        {
                            ret = ProcessDefault(commandParms);
                        }
                    }
                    else
                    {
                        // The text commands work on this formatted text, while RL, CU, DN and AN
                        // take the raw value so they can read its number and unit type.
                        var valueText = MyToString(value, env.DefaultLengthUnitNotation, env.DefaultPrecision);
                        // An unknown command, or D on a value that is present, leaves ret as it
                        // was.
                        switch (command)
                        {
                            case "A":
                                ret = ProcessAlias(env, valueText, commandParms);
                                break;
                            case "L":
                                ret = ProcessLeftString(valueText, commandParms);
                                break;
                            case "R":
                                ret = ProcessRightString(valueText, commandParms);
                                break;
                            case "S":
                                ret = ProcessSubString(valueText, commandParms);
                                break;
                            case "U":
                                ret = valueText.ToUpper();
                                break;
                            case "PL":
                                ret = ProcessPadLeft(valueText, commandParms);
                                break;
                            case "PR":
                                ret = ProcessPadRight(valueText, commandParms);
                                break;
                            case "RL":
                                ret = ProcessLocalRounding(value, commandParms);
                                break;
                            case "CU":
                                ret = ProcessChangeUnit(value, commandParms, env);
                                break;
                            case "DN":
                                ret = ArchitecturalOrDecimalNotation(value, commandParms, env, false);
                                break;
                            case "AN":
                                ret = ArchitecturalOrDecimalNotation(value, commandParms, env, true);
                                break;
                            case "T":
                                ret = ProcessTokeniser(valueText, commandParms);
                                break;
                            case "RX": // Regex match
                                ret = ProcessRegexMatch(valueText, commandParms);
                                break;
                            case "RR": // Regex replace
                                ret = ProcessRegexReplace(valueText, commandParms);
                                break;
                        }
                    }
                }
            }

            return ProcessParameters(env, ret, parameters.Skip(1));
        }

        private static string[] SplitStringCmdArguments(string strCmdArguments)
        {
            // Without a semicolon the whole remainder is one argument, quotes included, so D"none"
            // passes "none" with its quotes for the caller to strip.
            if (!strCmdArguments.Contains(';'))
            {
                return new[] { strCmdArguments };
            }

            // The leading semicolon lets the pattern, which matches from a semicolon, also capture
            // the first argument: 5;0 becomes ;5;0 and yields 5 and 0.
            strCmdArguments = ";" + strCmdArguments;
            var col = cmdArgPattern.Matches(strCmdArguments);

            var argList = new List<string>(col.Count + 1);
            foreach (Match match in col)
            {
                string arg = match.Groups["Arg"].Value;
                argList.Add(arg);
            }

            if (argList.Count == 0)
            {
                argList.Add("");
            }
            // The result always has at least one element, which is why the text helpers read
            // commandParms[0] without checking the length.
            return argList.ToArray();
        }

        /// <summary>
        /// Returns null for anything that is not a list of strings, which the caller reads as not
        /// handled. Items are converted with MyToString and joined with the parameter, or with a
        /// hyphen when the parameter is empty: the items a, b and c with separator / give a/b/c,
        /// and an empty list gives an empty string.
        /// </summary>
        private static object ProcessListValue(IFormatContext env, object value, string firstParameter)
        {
            var strings = value as IEnumerable<string>;
            if(strings == null)
            {
                return null;                
            }

            var listValues = strings.ToList();

            var sep = "-";

            if(firstParameter.Length > 0)
            {
                sep = firstParameter;
            }

            var sb = new System.Text.StringBuilder();

            for(int i = 0; i < listValues.Count; i++)
            {
                var itemText = MyToString(listValues[i], env.DefaultLengthUnitNotation, env.DefaultPrecision);
                if(i == (listValues.Count - 1))
                {
                    sb.AppendFormat("{0}", itemText);    
                }
                else 
                {
                    sb.AppendFormat("{0}{1}", itemText, sep);
                }
            }

            return sb.ToString();
        }

        internal static object DoRound(object value, int decimalPlaces)
        {
            if (value == null) return null;
            
            // A UnitTypedDouble keeps its unit type; since the as test elsewhere requires it to be
            // a reference type, its Value is rounded in place on the object passed in, which is
            // then returned.
            if (value is UnitTypedDouble)
            {
                UnitTypedDouble utd = (UnitTypedDouble)value;
                var unitDouble = Math.Round(utd.Value, decimalPlaces, MidpointRounding.AwayFromZero);
                utd.Value = unitDouble;
                return utd;
            }

            return Math.Round(Convert.ToDouble(value), decimalPlaces, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Null stays null, which makes VariableFormatter leave the placeholder alone. A plain
        /// double is always written in the default notation, whatever un says; only a
        /// UnitTypedDouble of length type uses un, and every other object uses its own ToString.
        /// </summary>
        public static string MyToString(object value, UnitNotation un, int precision)
        {
            if (value == null) return null;

            if (value is double)
            {
                double dval = (double)value;
                var un2 = UnitNotation.Default;
                return HsbConvert.ToUnitString(dval, un2, precision);
            }
            
            if (value is UnitTypedDouble)
            {
                UnitTypedDouble val = (UnitTypedDouble)value;
                var udIsLength = UnitNotation.Default;
                if (val.UnitType == UnitType.Length)
                {
                    udIsLength = un;
                }
                return HsbConvert.ToUnitString(val.Value, udIsLength, precision);
            }

            return value.ToString();
        }

        /// <summary>
        /// Rounds only when the first argument parses as an integer, then returns the object's own
        /// ToString, without the unit notation MyToString would apply.
        /// </summary>
        private static string ProcessLocalRounding(object value, string[] commandParms)
        {
            if (value == null) return null;
            var decimalPlaces = -1;
            if (commandParms.Length != 0 && int.TryParse(commandParms[0].Trim(), out decimalPlaces))
            {
                value = DoRound(value, decimalPlaces);
            }
            return value.ToString();
        }

        /// <summary>
        /// Reads the value as a number and formats it as a length in architectural or decimal
        /// notation, whatever its unit type was.
        /// </summary>
        private static string ArchitecturalOrDecimalNotation(object value, string[] commandParms, IFormatContext env, bool architectural)
        {
            if (value == null) return null;
            double dblVal;
            try
            {
                dblVal = value is UnitTypedDouble ? ((UnitTypedDouble)value).Value : Convert.ToDouble(value);
            }
            catch (Exception)
            {
                var notation = architectural ? "AN" : "DN";
                return string.Format("<{0} requires a double to be converted>", notation);
            }

            var precision = -1;
            if (commandParms.Length != 0)
            {
                var precisionText = commandParms[0].Trim();
                if (precisionText.Length > 0)
                {
                    // TryParse sets precision to 0 when the text is not a number, so only an empty
                    // argument or an explicit -1 falls back to env.DefaultPrecision.
                    int.TryParse(precisionText.Trim(), out precision);
                }
            }

            if (precision == -1)
            {
                precision = env.DefaultPrecision;
            }

            var un = architectural ? UnitNotation.Architectural : UnitNotation.Decimal;
            return MyToString(new UnitTypedDouble(dblVal, UnitType.Length), un, precision);
        }

        /// <summary>
        /// The target unit is the second argument, because CU;mm splits into an empty first
        /// argument and mm, while CUmm gives one argument and the unit-type message. The number,
        /// its dimension and the chosen unit go to HsbConvert.DoubleUnitConvert together with the
        /// current unit system's length unit.
        /// </summary>
        private static object ProcessChangeUnit(object value, string[] commandParms, IFormatContext env)
        {
            if (value == null) return null;
            double dblVal;
            int sourceUnitType;
            try
            {
                var umm = value as UnitTypedDouble;
                if (umm != null)
                {
                    dblVal = umm.Value;
                    // The dimension passed on is 2 for an area, 3 for a volume and 1 for
                    // anything else, plain numbers included.
                    if (umm.UnitType == UnitType.Area)
                    {
                        sourceUnitType = 2;
                    }
                    else if (umm.UnitType == UnitType.Volume)
                    {
                        sourceUnitType = 3;
                    }
                    else
                    {
                        sourceUnitType = 1;
                    }
                }
                else
                {
                    dblVal = Convert.ToDouble(value);
                    sourceUnitType = 1;
                }
            }
            catch (Exception)
            {
                return string.Format("<CU requires a double to be converted>");
            }
            if (commandParms.Length < 2)
            {
                return string.Format("<CU change unit unknown unit type. Should be mm, m, cm, in or ft eg CU;mm>");
            }
            var unitStr = "";
            // Matching is by prefix and case-sensitive, so mm2 still means millimetres while MM
            // stays unknown.
            var cmd = commandParms[1].Trim();
            // "mm" is tested before "m", since "mm" also starts with "m". An unknown unit leaves
            // LengthUnit.Unknown for the conversion to deal with.
            if (cmd.StartsWith("mm"))
            {
                unitStr = "mm";
            }
            else if (cmd.StartsWith("m"))
            {
                unitStr = "m";
            }
            else if (cmd.StartsWith("cm"))
            {
                unitStr = "cm";
            }
            else if (cmd.StartsWith("in"))
            {
                unitStr = "in";
            }
            else if (cmd.StartsWith("ft"))
            {
                unitStr = "ft";
            }
            
            var ul = LengthUnit.Unknown;
            if (unitStr == "mm")
            {
                ul = LengthUnit.Millimeter;
            }
            else if (unitStr == "m")
            {
                ul = LengthUnit.Meter;
            }
            else if (unitStr == "cm")
            {
                ul = LengthUnit.Centimeter;
            }
            else if (unitStr == "in")
            {
                ul = LengthUnit.Inch;
            }
            else if (unitStr == "ft")
            {
                ul = LengthUnit.Foot;
            }
            
            return HsbConvert.DoubleUnitConvert(env.CurrentUnitSystem.LengthUnit, dblVal, ul,
                                                sourceUnitType);
        }

        /// <summary>
        /// Returns the zero-based field of the text split on a delimiter, trimmed: T1;, on a, b ,c
        /// gives b. The delimiter is the first character of the second argument only when exactly
        /// two arguments are given, otherwise a semicolon; a non-numeric or too-large index gives
        /// an empty string.
        /// </summary>
        private static string ProcessTokeniser(string value, string[] commandParms)
        {
            if (commandParms.Length == 0 || String.IsNullOrEmpty(value)) return String.Empty;
            var delimeter = ';';
            var position = -1;
            if (!int.TryParse(commandParms[0], out position))
            {
                return string.Empty;
            }

            if (commandParms.Length == 2 && commandParms[1].Length > 0)
            {
                delimeter = commandParms[1][0];
            }

            var split = value.Split(new[] { delimeter });

            if (position >= split.Length)
            {
                return String.Empty;
            }

            return split[position].Trim();
        }

        /// <summary>
        /// Pads to a total width given by the first argument, with the first character of an
        /// optional second argument or a space; text already that long is unchanged, and a
        /// non-numeric width returns the value as is.
        /// </summary>
        private static string ProcessPadRight(string value, string[] commandParms)
        {
            if (commandParms.Length == 0) return value;
            var paddingChar = ' ';
            var totalNum = -1;
            if (!int.TryParse(commandParms[0], out totalNum))
            {
                return value;
            }

            if (commandParms.Length == 2 && commandParms[1].Length > 0)
            {
                paddingChar = commandParms[1][0];
            }

            return value.PadRight(totalNum, paddingChar);
        }

        /// <summary>
        /// Same rules as the right pad: PL5;0 turns 42 into 00042.
        /// </summary>
        private static string ProcessPadLeft(string value, string[] commandParms)
        {
            if (commandParms.Length == 0) return value;

            var paddingChar = ' ';
            var totalNum = -1;
            if (!int.TryParse(commandParms[0], out totalNum))
            {
                return value;
            }

            if (commandParms.Length == 2 && commandParms[1].Length > 0)
            {
                paddingChar = commandParms[1][0];
            }

            return value.PadLeft(totalNum, paddingChar);
        }

        /// <summary>
        /// Strips one pair of surrounding double quotes and reports whether it did; the argument is
        /// changed only on success, and escapes inside are left as written. A lone quote character
        /// is too short to count.
        /// </summary>
        private static bool StripLeadingAndTrailingQuotes(ref string strArg)
        {
            // strip out quotes at start and end if they're present
            if (strArg.Length >= 2 && strArg.ElementAt(0) == '"' && strArg.ElementAt(strArg.Length - 1) == '"')
            {
                var strippedStr = strArg.Substring(1, strArg.Length - 2);
                strArg = strippedStr;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Expects RXindex;"expr" with an optional third quoted result template. An empty index
        /// means the first match, and an index past the last match gives an empty string: with
        /// RX1;"\d+" the text W120H80 matches 120 and 80 and gives 80. A template such as "$1" is
        /// expanded with Match.Result, and pattern errors become the invalid-expression message.
        /// </summary>
        private static string ProcessRegexMatch(string value, string[] commandParms)
        {
            if (commandParms.Length < 2)
            {
                return @"<Regex number of arguments error: looking for: RX0;""expr"">";
            }

            var matchIndex = 0;
            if (commandParms[0].Length > 0)
            {
                if (!int.TryParse(commandParms[0], out matchIndex) || matchIndex < 0)
                {
                    return @"<Regex invalid match index: looking for: RX0;""expr"">";
                }
            }

            var expr = commandParms[1];
            if (!StripLeadingAndTrailingQuotes(ref expr))
            {
                return @"<Regex invalid syntax: looking for: RX0;""expr"">";
            }

            var substitution = "";
            if (commandParms.Length > 2)
            {
                substitution = commandParms[2];
                if (commandParms.Length > 2 && commandParms[2].Length > 0 &&
                    !StripLeadingAndTrailingQuotes(ref substitution))
                {
                    return @"<Regex invalid syntax: looking for: RX0;""expr"",""result"">";
                }
            }

            try
            {
                var regularExpr = new Regex(expr);
                var matchList = regularExpr.Matches(value);

                if (matchList.Count <= matchIndex)
                {
                    return "";
                }

                var match = matchList[matchIndex];

                if (String.IsNullOrEmpty(substitution))
                {
                    return match.Value;
                }

                return match.Result(substitution);
            }
            catch (Exception)
            {
                return @"<Regex invalid expression: looking for: RX0;""expr"">";
            }
        }

        /// <summary>
        /// Expects RRcount;"expr";"substitute", both quoted, so an empty substitute is written as
        /// two quotes. An empty count replaces every match; otherwise only the first count matches
        /// from the left are replaced: RR1;"0";"x" turns 100 into 1x0.
        /// </summary>
        private static string ProcessRegexReplace(string value, string[] commandParms)
        {
            if (commandParms.Length < 3)
            {
                return @"<Regex replace number of arguments error: looking for: RR1;""expr"";""substitute"">";
            }

            var count = -1;
            if (commandParms[0].Length > 0)
            {
                if (!int.TryParse(commandParms[0], out count) || count < 0)
                {
                    return @"<Regex replace invalid count: looking for: RR1;""expr"";""substitute"">";
                }
            }

            var expr = commandParms[1];
            if (!StripLeadingAndTrailingQuotes(ref expr))
            {
                return @"<Regex replace invalid syntax: looking for: RR1;""expr"";""substitute"">";
            }

            var substitution = commandParms[2];
            if (!StripLeadingAndTrailingQuotes(ref substitution))
            {
                return @"<Regex replace invalid syntax: looking for: RR1;""expr"";""substitute"">";
            }

            try
            {
                var regularExpr = new Regex(expr);
                var retVal = "";

                if (count < 0)
                {
                    retVal = regularExpr.Replace(value, substitution);
                }
                else
                {
                    retVal = regularExpr.Replace(value, substitution, count);
                }

                return retVal;
            }
            catch (Exception)
            {
                return @"<Regex replace invalid expression: looking for: RR1;""expr"";""substitute"">";
            }
        }

        /// <summary>
        /// Takes from a zero-based start to the end, or a shorter length from the second argument:
        /// S2;3 on ABCDEF gives CDE and S2 gives CDEF. A blank, non-numeric or too-large start
        /// returns the value unchanged; the available length is measured on the trimmed text.
        /// </summary>
        private static string ProcessSubString(string value, string[] commandParms)
        {       
            var stripped = value.Trim();
            var param = commandParms[0].Trim();

            if(param == string.Empty)
            {
                return value;
            }

            int start;
            if (!int.TryParse(param, out start))
            {
                return value;
            }

            if (start > value.Length - 1)
            {
                return value;
            }

            var tryStringLength = stripped.Length - start;
            var length = tryStringLength;

            int paramLength;
            if (commandParms.Length > 1 && int.TryParse(commandParms[1].Trim(), out paramLength) && paramLength < tryStringLength)
            {
                length = paramLength;
            }

            return value.Substring(start, length);
        }

        /// <summary>
        /// Keeps the last n characters counted from the end of the trimmed length: R2 on ABCDE
        /// gives DE. A blank, non-numeric or longer-than-text count returns the value unchanged.
        /// </summary>
        private static string ProcessRightString(string value, string[] commandParms)
        {
            var stripped = value.Trim();
            var param = commandParms[0].Trim();

            if(param == string.Empty)
            {
                return value;
            }

            int end;
            if (!int.TryParse(param, out end))
            {
                return value;
            }

            if (end > value.Length)
            {
                return value;
            }

            return value.Substring((stripped.Length - end), end);
        }

        /// <summary>
        /// Keeps the first n characters: L3 on ABCDE gives ABC, under the same fallbacks as the
        /// right cut.
        /// </summary>
        private static string ProcessLeftString(string value, string[] commandParms)
        {
            var stripped = value.Trim();
            var param = commandParms[0].Trim();

            if(param == string.Empty)
            {
                return value;
            }

            int end;
            if (!int.TryParse(param, out end))
            {
                return value;
            }

            if (end > value.Length)
            {
                return value;
            }

            return value.Substring(0, end);
        }

        /// <summary>
        /// The first non-empty argument names the table, or an empty name when none is given, and
        /// the value text is the key, in the same table-then-key order as AliasFunctionResolver.
        /// Unlike that resolver, an alias that is not found keeps the original text.
        /// </summary>
        private static string ProcessAlias(IFormatContext env, string value, string[] parameters)
        {
            var parameter = (parameters.Where(p => !String.IsNullOrEmpty(p)).FirstOrDefault()) ?? string.Empty;
            var alias = env.AliasesProvider.GetAlias(parameter, value);
            return alias ?? value;
        }

        /// <summary>
        /// Used only for a null value: D"none" gives none, no argument gives an empty string, and
        /// an unquoted default gives the syntax message.
        /// </summary>
        private static string ProcessDefault(string[] parameters)
        {
            var defaultValue = (parameters.Where(p => !String.IsNullOrEmpty(p)).FirstOrDefault());
            if (defaultValue == null)
            {
                return string.Empty;
            }

            if (!StripLeadingAndTrailingQuotes(ref defaultValue))
            {
                return "<invalid default syntax: looking for: D\"aa\">";
            }

            return defaultValue;
        }
    }
}
