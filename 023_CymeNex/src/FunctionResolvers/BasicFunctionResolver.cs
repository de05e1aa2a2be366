/*
 * Resolves a fixed set of built-in text, comparison and numeric functions by matching the function
 * name case-insensitively and checking the argument count and types. A branch that matches returns
 * true and stores its result; a wrong argument count or unparseable argument returns false.
 * Because false also means "not mine", the composite resolver moves on to its next resolver in
 * those cases. Text arguments mostly go through the AsString helper, which turns null into an
 * empty string.
 */
using System;
using System.Linq;
using System.Text;

namespace CymeNex.FunctionResolvers {
    /// <summary>
    /// Provides an implementation of the IFunctionResolver interface for basic function resolution.
    /// </summary>
    public class BasicFunctionResolver : IFunctionResolver {

        /// <summary>
        /// Attempts to get the value of the specified function with the given parameters.
        /// </summary>
        /// <param name="functionName">The name of the function.</param>
        /// <param name="parameters">The parameters to pass to the function.</param>
        /// <param name="returnValue">When this method returns, contains the value of the function, if found; otherwise, the default value for the type of the <paramref name="returnValue"/> parameter.</param>
        /// <param name="context">The context for the function.</param>
        /// <returns>True if the function is found and executed successfully; otherwise, false.</returns>
        public bool TryGetValue(string functionName, object[] parameters, out object returnValue, object context = null) {
            // Start at null so that every early false return leaves no partial result behind.
            returnValue = null;

            // check for IsNull function
            if (functionName.Equals("IsNull", StringComparison.OrdinalIgnoreCase)) {
                if (parameters.Length != 1)
                    return false;
                var argument = parameters[0];
                returnValue = argument is null;
                return true;
            }

            // check for StartsWith function
            if (functionName.Equals("StartsWith", StringComparison.OrdinalIgnoreCase)) {
                if (parameters.Length != 2)
                    return false;
                // A null argument on either side gives false rather than an error, and the
                // comparison ignores case, so ("Abc", "a") yields true.
                var text = parameters[0]?.ToString();
                var prefix = parameters[1]?.ToString();
                returnValue = text != null && prefix != null && text.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
                return true;
            }

            // check for Contains function
            if (functionName.Equals("Contains", StringComparison.OrdinalIgnoreCase)) {
                if (parameters.Length != 2)
                    return false;

                var text = parameters[0]?.ToString();
                var searchText = parameters[1]?.ToString();
                // The match ignores case, and an empty search text is found at index 0, so ("abc",
                // "") yields true.
                returnValue = text != null && searchText != null && text.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0;
                return true;
            }

            // check for Eq function
            if (functionName.Equals("Eq", StringComparison.OrdinalIgnoreCase)) {
                if (parameters.Length != 2 && parameters.Length != 3)
                    return false;

                if (!parameters[0].CanConvertToDouble() || !parameters[1].CanConvertToDouble())
                    return false;

                if (parameters.Length == 3 && !parameters[2].CanConvertToDouble())
                    return false;

                var first = Convert.ToDouble(parameters[0]);
                var second = Convert.ToDouble(parameters[1]);
                // An optional third argument overrides the default tolerance of 0.001 that is
                // passed to the geometry tolerance check.
                var epsilon = (parameters.Length == 3 ? Convert.ToDouble(parameters[2]) : 0.001);
                returnValue = lordaLio.Geometry.Tolerance.AreValuesEqual(first, second, epsilon);

                return true;
            }

            // check for Left function
            if (functionName.Equals("Left", StringComparison.OrdinalIgnoreCase)) {
                if (parameters.Length != 2)
                    return false;

                var text = parameters[0]?.ToString();
                // The count is parsed from the argument's text, so both 3 and "3" are accepted.
                if (!Int32.TryParse(parameters[1].AsString(), out int count))
                    return false;

                // A null text gives a null result with a true return.
                returnValue = text?.Substring(0, count);
                return true;
            }

            // check for Right function
            if (functionName.Equals("Right", StringComparison.OrdinalIgnoreCase)) {
                if (parameters.Length != 2)
                    return false;

                var text = parameters[0]?.ToString();
                if (!Int32.TryParse(parameters[1].AsString(), out int count))
                    return false;

                var length = text?.Length ?? 0;
                // The start index is the text length minus the count; for "Hello" with count 2
                // this is Substring(3), giving "lo".
                returnValue = text?.Substring(length - count);
                return true;
            }

            // check for Substring function
            if (functionName.Equals("Substring", StringComparison.OrdinalIgnoreCase)) {
                if (parameters.Length != 2 && parameters.Length != 3)
                    return false;

                var text = parameters[0]?.ToString();

                // The outer check allows only two or three arguments, so one of these two branches
                // always returns.
                if (parameters.Length == 2) {
                    if (!Int32.TryParse(parameters[1].AsString(), out int startIndex))
                        return false;

                    returnValue = text?.Substring(startIndex);
                    return true;
                }

                if (parameters.Length == 3) {
                    if (!Int32.TryParse(parameters[1].AsString(), out int startIndex) || !Int32.TryParse(parameters[2].AsString(), out int length))
                        return false;

                    returnValue = text?.Substring(startIndex, length);
                    return true;
                }
            }

            // check for Concatenate function
            if (functionName.Equals("Concatenate", StringComparison.OrdinalIgnoreCase) || functionName.Equals("C", StringComparison.OrdinalIgnoreCase)) {
                var sb = new StringBuilder();
                foreach (var parameter in parameters) {
                    sb.Append(parameter.AsString());
                }
                returnValue = sb.ToString();
                return true;
            }

            // check for Equals function
            if (functionName.Equals("Equals", StringComparison.OrdinalIgnoreCase)) {
                if (parameters.Length != 2)
                    return false;

                var firstText = parameters[0].AsString();
                var secondText = parameters[1].AsString();
                // Because AsString maps null to "", Equals(null, "") yields true, and the
                // comparison ignores case.
                returnValue = firstText.Equals(secondText, StringComparison.OrdinalIgnoreCase);
                return true;
            }

            // check for Trim function
            if (functionName.Equals("Trim", StringComparison.OrdinalIgnoreCase)) {
                if (parameters.Length != 1)
                    return false;

                // A null argument becomes "", so Trim, UCase and LCase all return an empty string
                // for null.
                var text = parameters[0].AsString();
                returnValue = text.Trim();
                return true;
            }

            // check for UCase function
            if (functionName.Equals("UCase", StringComparison.OrdinalIgnoreCase)) {
                if (parameters.Length != 1)
                    return false;

                var text = parameters[0].AsString();
                returnValue = text.ToUpper();
                return true;
            }

            // check for LCase function
            if (functionName.Equals("LCase", StringComparison.OrdinalIgnoreCase)) {
                if (parameters.Length != 1)
                    return false;

                var text = parameters[0].AsString();
                returnValue = text.ToLower();
                return true;
            }

            // check for Round function
            if (functionName.Equals("Round", StringComparison.OrdinalIgnoreCase)) {
                if (parameters.Length != 1)
                    return false;

                if (!parameters[0].CanConvertToDouble())
                    return false;

                var value = Convert.ToDouble(parameters[0]);
                // Math.Round without a midpoint mode rounds halves to the nearest even number, so
                // 2.5 gives 2 and 3.5 gives 4.
                returnValue = Math.Round(value);
                return true;
            }

            // check for Val function
            if (functionName.Equals("Val", StringComparison.OrdinalIgnoreCase)) {
                if (parameters.Length != 1)
                    return false;

                // A value that already has a numeric type is returned unchanged. Any other value
                // goes through AsDouble, which yields 0 when the text cannot be parsed, so
                // Val("abc") gives 0.0.
                returnValue = parameters[0].IsNumericType() ? parameters[0] : parameters[0].AsDouble();
                return true;
            }

            // check for Tokenize function
            if (functionName.Equals("Tokenize", StringComparison.OrdinalIgnoreCase)) {
                if (parameters.Length != 3) {
                    return false;
                }

                // A negative index is rejected, while an index past the last token is handled
                // further below.
                if (!Int32.TryParse(parameters[1].AsString(), out int index) || index < 0) {
                    return false;
                }

                var separator = parameters[2].AsString();
                if (string.IsNullOrEmpty(separator)) {
                    return false;
                }

                // StringSplitOptions.None keeps empty tokens, so "a,,b" split on "," with index 1
                // gives "".
                var tokens = parameters[0].AsString().Split(new[] { separator }, StringSplitOptions.None);

                // An index beyond the token count still reports success, with a null value.
                returnValue = index < tokens.Length ? tokens[index] : null;
                return true;

            }

            // Reached when no name matched, or when the name matched but a branch fell through, so
            // the call stays unresolved.
            returnValue = null;
            return false;
        }
    }
}
