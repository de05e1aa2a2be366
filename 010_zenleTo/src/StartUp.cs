/*
 * Runs one update from the command line. Main turns the first argument into an Update, stops if
 * more than one process with this executable's name is running, and for web updates checks the
 * connection and sets the proxy. It then passes the update to UpdatesManager and returns a
 * zenleToResult value as the process exit code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using zenraVio;
using hsbUpdatesManager.Updates;
using System.Net;
using System.Xml.Serialization;

namespace zenleTo
{
    /// <summary>
    /// Result codes returned by the zenleTo executable.
    /// </summary>
    public enum zenleToResult
    {
        /// <summary>
        /// The exit code is the member's integer value, so order matters: None (0) means success,
        /// Failed is 1, and so on.
        /// </summary>
        None = 0,
        Failed,
        NoArgumentsReceived,
        InvalidArguments,
        OtherProcessRunning,
        NoInternetConnection
    }

    public static class StartUp
    {
        /// <summary>
        /// Entry point for the zenleTo executable
        /// </summary>
        /// <param name="arStrArgs">The first argument gives the update description to deserialize and execute</param>
        /// <returns>zenleToResult
        ///     constant giving the result of the execution</returns>
        [STAThread]
        public static int Main(string[] arStrArgs)
        {
            TranslatorForSupportTool.Instance.InitializeTranslator();
            
            if (arStrArgs == null) { return (int)zenleToResult.NoArgumentsReceived; }
            if (arStrArgs.Length == 0) { return (int)zenleToResult.NoArgumentsReceived; }

            String strLogFile = "";

            // A null result means the argument could not be turned into an update.
            Update clUpdate = Update.DeserializeUpdate(arStrArgs[0], ref strLogFile);
            if (clUpdate == null)
            {
                return (int)zenleToResult.InvalidArguments;
            }

            String strApplicationPath = Application.ProductName + ".exe";
            List<String> lstRunningApplications =
                Utilities.GetApplicationNamesRunningFromList(new List<string> { strApplicationPath });
            // A count of one is tolerated, and a null list counts as no conflict.
            if (lstRunningApplications != null && lstRunningApplications.Count > 1)
            {
                return (int)zenleToResult.OtherProcessRunning;
            }
            if (clUpdate is WebUpdate)
            {
                if (!InternetConnectedState.IsConnected(true, false))
                {
                    return (int)zenleToResult.NoInternetConnection;
                }
                // The proxy is set before ExecuteUpdates so that later WebRequest calls use it.
                if (zenraVio.Proxy.ProxyEnable)
                {
                    WebRequest.DefaultWebProxy = zenraVio.Proxy.GetProxy();
                }
            }

            String strError = "";
            if (!UpdatesManager.Instance.ExecuteUpdates(clUpdate, ref strError))
            {
                // The error text filled in by ExecuteUpdates goes after the translated heading and
                // a blank line.
                String strFinalMessage = String.Format(
                    Translator.TM("|The Updates failed from the {0} Application|"),
                    Application.ProductName) + "\n\n" + 
                    strError;
                MessageManager.ShowMessage(Application.ProductName, messageType.Error, strFinalMessage);
                return (int)zenleToResult.Failed;
            }
            return (int)zenleToResult.None;
        }
    }
}
