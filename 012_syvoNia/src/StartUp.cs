/*
 * Entry point: sets up visual styles and the translator, passes the first argument as the XML path
 * to FixerManager and returns its code as the exit code.
 */
using System;
using System.Windows.Forms;
using zenraVio;

namespace syvoNia
{
    static class StartUp
    {
        [STAThread]
        private static int Main(string[] arStrArgs)
        {
            //run the main application
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            TranslatorForSupportTool.Instance.InitializeTranslator();

            int iReturnedCode = (int)ErrorCode.None;
            if (arStrArgs == null)
                return (int)ErrorCode.NotValidArguments;

            // Without arguments nothing is fixed; any arguments after the first are ignored.
            if (arStrArgs.Length == 0)
                return (int)ErrorCode.NotValidArguments;

            string strReturnMsg = "";
            iReturnedCode = FixerManager.Instance.FixTalneNex(arStrArgs[0], ref strReturnMsg);

            return iReturnedCode;
        }
    }
}
