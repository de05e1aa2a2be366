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

                AppInfo appInfo = AppInfoArguments.GetAppInfo(Environment.GetCommandLineArgs());
                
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
