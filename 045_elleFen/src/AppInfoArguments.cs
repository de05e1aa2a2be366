using System;
using System.Collections.Generic;
using System.IO;
using zenraVio;
using garviNix.cysaRel;
using Newtonsoft.Json;
using lordaLio.Applications.Localisation;

namespace elleFen
{
    /// <summary>
    /// Reads the AppInfo that elleFen's command line holds (JSON or loose key:value pairs).
    /// </summary>
    public static class AppInfoArguments
    {
        /// <summary>
        /// Returns the json that the arguments hold.
        /// </summary>
        /// <returns>Returns the json that the arguments hold.</returns>
        public static string GetJsonString(string[] argv)
        {
            // The first element is usually the executable path, so when it names an existing file
            // the payload is taken from the next argument instead.
            // There is no arg
            if (argv == null || argv.Length == 0)
            {
                return null;
            }

            // The first argument is not a file, return it
            if (!File.Exists(argv[0]))
            {
                return argv[0];
            }

            // Is a file but does not have a second argument
            if (argv.Length == 1)
            {
                // Empty means no payload, which makes GetAppInfo fall back to the default AppInfo.
                return "";
            }

            // Return the string of the second argument
            return argv[1];
        }

        /// <summary>
        /// Formats the parameters and values as json.
        /// </summary>
        /// <param name="lstParamAndVaue">Array of parameters and values as string.</param>
        public static string FormatJson(List<string> lstParamAndVaue)
        {
            if (lstParamAndVaue == null || lstParamAndVaue.Count == 0)
            {
                return "";
            }

            // Pieces whose split on ':' does not give exactly two parts are dropped, so a value
            // that itself contains ':' is lost.
            string json = "";
            string param = "";

            string value = "";
            foreach (string paramAndVaue in lstParamAndVaue)
            {
                if (!string.IsNullOrEmpty(paramAndVaue))
                {
                    // Split the param and value by ':'
                    string[] arr = paramAndVaue.Split(':');

                    if (arr.Length == 2)
                    {
                        param = arr[0];
                        value = arr[1];
                        
                        if (!param.StartsWith("\""))
                        {
                            param = "\"" + param;
                        }

                        if (!param.EndsWith("\""))
                        {
                            param += "\"";
                        }

                        // NULL, TRUE and FALSE, in any letter case, stay unquoted so they read as
                        // JSON literals; every other value becomes a string, e.g. lang:en gives
                        // "lang":"en".
                        if (string.Compare(value, "NULL", true) != 0
                            && string.Compare(value, "TRUE", true) != 0
                            && string.Compare(value, "FALSE", true) != 0)
                        {
                            if (!value.StartsWith("\""))
                            {
                                value = "\"" + value;
                            }

                            if (!value.EndsWith("\""))
                            {
                                value += "\"";
                            }
                        }
                        else
                        {
                            // JSON literals are lower case
                            value = value.ToLowerInvariant();
                        }

                        if (!string.IsNullOrEmpty(json))
                        {
                            json += ",";
                        }

                        json = json + param + ":" + value;
                    }
                }
            }

            // Apply the json format
            json = "{" + json + "}";
            // An empty or all-invalid list still yields "{}" here, never an empty string.
            return json;
        }
        /// <summary>
        /// Returns the AppInfo the arguments hold, or the default one when there are none.
        /// Returns null if the arguments can't be read.
        /// </summary>
        public static AppInfo GetAppInfo(string[] argv)
        {
            string json = GetJsonString(argv);

            if (!string.IsNullOrEmpty(json))
            {
                // The braces are stripped first so braced and unbraced arguments both reach
                // FormatJson as bare param:value pieces.
                List<string> lstParamAndVaue = Utilities.GetListFromStringTokensSplittedBySeparator(json
                    .Replace("{", "")
                    .Replace("}", ""), ',');

                json = FormatJson(lstParamAndVaue);
                try
                {
                    return JsonConvert.DeserializeObject<AppInfo>(json);
                }
                catch (Exception ex)
                {
                    // A payload that cannot be deserialized yields null, which makes RunApp stop
                    // without checking updates.
                    ex.ToString();
                    return null;
                }
            }
            else
            {
                // With no payload a fixed product identity is used, and the language follows the
                // translator culture set earlier in RunApp.
                return new AppInfo()
                {
                    LanguageCode = MapTranslator.Instance?.Culture?.TwoLetterISOLanguageName,
                    PlatformCode = "ACA",
                    ProductDisplayName = "galvatecDesign26",
                    ProductName = "garviNix26",

                };
            }
        }
    }
}
