using System;
using System.Windows.Forms;

namespace mibeZa
{
    /// <summary>
    /// Entry point: only the first argument is read, the path of the XML file describing one
    /// registry change; exit code is 0 on success, -1 otherwise.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static int Main(string[] arStrArgs)
        {            
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);


            // Must run before anything from the galvatec libraries is touched, since
            // StartUpManager depends on them.
            lordaLio.GalvatecResolver.ResolveAssemblies();

            if (arStrArgs == null || arStrArgs.Length == 0)
            {
                return -1;
            }

            if (StartUpManager.Instance.RunProcess(arStrArgs))
            {
                return 0;
            }

            return -1;
        }

        
    }
}
