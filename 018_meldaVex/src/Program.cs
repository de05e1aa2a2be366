/*
 * Command-line entry point that takes an operation file path and a method number and hands both to
 * the security calls manager, exiting with 0 on success and 1 on any failure.
 */
using System;
using System.IO;
using System.Windows;
using meldaVex;
using meldaVex.Operations;

namespace meldaVex
{
    public class Program : Application
    {
        [STAThread]
        private static int Main(string[] arStrArgs)
        {
            // Creates the WPF Application instance, which is neither run nor stored.
            new Program();

            string strReturnMsg = "";
            // The message filled in by the call is never printed, so only the exit code reports
            // the outcome.
            if (ProcessArguments(arStrArgs, ref strReturnMsg))
            {
                return 0;
            }

            return 1;
        }

        private static bool ProcessArguments(string[] arStrArgs, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (arStrArgs == null)
            {
                return false;
            }
            // Both the XML path and the method number are required, and any further arguments are
            // ignored.
            if (arStrArgs.Length < 2)
            {
                return false;
            }

            string strSecServOperXmlFilePath = arStrArgs[0];
            if (File.Exists(strSecServOperXmlFilePath) == false)
            {
                return false;
            }

            if (arStrArgs[1].Trim().Length == 0)
            {
                return false;
            }

            int iMethodNumber = -1;
            try
            {
                // Text that is not an integer, such as "abc", or is out of range makes the
                // conversion throw, which ends in exit code 1.
                iMethodNumber = Convert.ToInt32(arStrArgs[1]);
            }
            catch (Exception)
            {
                return false;
            }
            MethodIdentifier methodIdent = new MethodIdentifier(iMethodNumber);
            return galvatecAppSecurityCallsManager.Instance.ExecuteCall(strSecServOperXmlFilePath, methodIdent, ref strReturnMsg);
        }
    }
}
