/*
 * Replaces every @(Name:param:...) placeholder in a text with its value. Each name is tried
 * against the built-in date and time names and then the context's variable resolver; the value
 * runs through ParamProcessor's parameter chain and is turned into text by MyToString. A
 * placeholder whose final value is null stays in the text as written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace CymeNex
{
    public static class  VariableFormatter
    {
        /// <summary>
        /// Name takes word characters, brackets, hyphens, dots and spaces; Params runs to the
        /// closing parenthesis, which may appear only inside double quotes: @(Width:2) gives Width
        /// and :2.
        /// </summary>
        private static Regex variablePattern = new Regex(@"\@\((?<Name>[\[\]\w\-\. ]+)(?<Params>\:?(?:[^)""]|""(?:\\.|[^""\\])*?"")*)\)", RegexOptions.Compiled);
        /// <summary>
        /// Each parameter starts at a colon outside quotes, so :2:RX0;"a:b" yields 2 and RX0;"a:b".
        /// </summary>
        private static Regex paramPattern = new Regex(@"\:(?<Param>(?:[^"":]|\s*""(?:\\.|[^""\\])*?""\s*)*)", RegexOptions.Compiled);
        public static Func<DateTime> Now = () => {
            return DateTime.Now;
        };

        public static string Format(IFormatContext env, object data, string formatText)
        {
            if (string.IsNullOrEmpty(formatText))
            {
                return string.Empty;
            }

            var mc = variablePattern.Matches(formatText);
            var retText = formatText;
            
            foreach (Match m in mc)
            {
                var varname = m.Groups["Name"].Value;
                var arrparams = SplitStringOnColon(m.Groups["Params"].Value);
                object variableValue;
                
                var goodResolve = TryResolve(env, data, varname, out variableValue);
                // A resolved null becomes empty text, so the placeholder is blanked; an unresolved
                // name stays null, which only a D parameter can turn into text.
                if (goodResolve && variableValue == null)
                {
                    variableValue = string.Empty;
                }

                variableValue = ParamProcessor.ProcessParameters(env, variableValue, arrparams);
                if (variableValue != null)
                {
                    var converted = ParamProcessor.MyToString(variableValue, env.DefaultLengthUnitNotation, env.DefaultPrecision);
                    // Replace swaps every identical placeholder at once, so a repeated placeholder
                    // is done on its first match.
                    retText = retText.Replace(m.Value, converted);
                }
            }

            return retText;
        }

        private static bool TryResolve(IFormatContext env, object source, string variable, out object value)
        {
            // Date names win, so Date, Time, DateTime and TimeStamp never reach the variable
            // resolver.
            var dtFormatRes = ResolveDateTime(variable);
            if (dtFormatRes != null)
            {
                value = dtFormatRes;
                return true;
            }

            value = null;
            // With no context or resolver this gives false and a null value.
            var goodResolve = env?.VariableResolver?.TryGetValue(variable, out value, source);
            return goodResolve ?? false;
        }

        /// <summary>
        /// TimeStamp is a fixed 17-digit pattern from year down to milliseconds, while the other
        /// three names follow the current culture's formats.
        /// </summary>
        private static string ResolveDateTime(string variable)
        {
            if (variable.Equals("Date", StringComparison.OrdinalIgnoreCase))
            {
                var now = Now();
                return now.ToShortDateString();
            }

            if (variable.Equals("Time", StringComparison.OrdinalIgnoreCase))
            {
                var now = Now();
                return now.ToShortTimeString();
            }

            if (variable.Equals("DateTime", StringComparison.OrdinalIgnoreCase))
            {
                var now = Now();
                return now.ToString("g");
            }

            if (variable.Equals("TimeStamp", StringComparison.OrdinalIgnoreCase))
            {
                return Now().ToString("yyyyMMddHHmmssfff");
            }

            return null;
        }

        private static string[] SplitStringOnColon(string strParams)
        {
            var col = paramPattern.Matches(strParams);
            var arrParams = new List<string>(col.Count + 1);
            foreach (Match match in col)
            {
                string param = match.Groups["Param"].Value;
                arrParams.Add(param);
            }

            // No parameters give one empty parameter, so a list value is still joined with the
            // default hyphen.
            if (arrParams.Count == 0)
            {
                arrParams.Add("");
            }
            return arrParams.ToArray();
        }
    }
}
