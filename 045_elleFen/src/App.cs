using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Runtime.CompilerServices;



using zenraVio;
using garviNix.cysaRel;
using Newtonsoft.Json;
using lordaLio.Applications.Localisation;
using elleFen.Updating;


namespace elleFen
{
    public class App : Application
    {
        /// <summary>
        /// Returns the json that the arguments hold.
        /// </summary>
        /// <returns>Returns the json that the arguments hold.</returns>
        private string GetJsonString()
        {
            // The first element is usually the executable path, so when it names an existing file
            // the payload is taken from the next argument instead.
            string[] argv = Environment.GetCommandLineArgs();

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
        private string FormatJson(List<string> lstParamAndVaue)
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
        private AppInfo GetAppInfo()
        {
            string json = GetJsonString();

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
        /// <summary>
        /// elleFen app runner
        /// </summary>
        private void RunApp()
        {
            try
            {
                // The translator is wired up and given a culture before GetAppInfo, whose default
                // AppInfo reads that culture.
                Translator.TranslatorEngine = (ITranslate)MapTranslator.Instance;

                MapTranslator.Instance.Culture = CultureInfo.CurrentCulture;
                
                // When offline the app returns without a message; the finally block still shuts it
                // down.
                if (!InternetConnectedState.IsConnected(true, false))
                {
                    return;
                }

                AppInfo appInfo = GetAppInfo();
                
                if (appInfo == null)
                {
                    return;
                }

                UpdateNotificationsTrigger.Instance.CheckUpdate(appInfo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "galvatecUpdatesNtifier", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                // Shutdown runs on every path, so the app exits once the check returns or fails.
                Current.Shutdown();
            }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public App()
        {
            // No window is ever opened, so exit relies on the explicit Shutdown in RunApp.
            this.ShutdownMode = ShutdownMode.OnLastWindowClose;
            // All the work runs inside the constructor, before any startup event.
            RunApp();
        }
    }
}
