/*
 * Holds the launch arguments deserialized from JSON. It also locates two files the program reads:
 * the AppArgs.json fallback and a debug text file that names a product directory.
 */
using garviNix.cysaRel;
using zenraVio.Applications;
using zenraVio.Assemblies;
using System.Reflection;
using System.IO;
using zenraVio;
using Newtonsoft.Json;

namespace calsaTra
{
    public class AppArgs
    {
        public AppInfo AppInfo { get; set; }
        public static string AppArgsJsonFileName { get { return "AppArgs.json"; } }
        public static string AppArgsJsonFilePath
        {
            get
            {
                string dir = AssembliesManager.Instance.CurrentDllDirPath; 
                return dir + "\\" + AppArgsJsonFileName;
            }
        }

        private static string ProductDirPath_ToUseIn_DebugMode
        {
            get
            {
                return "ProductDirPath To Use In Debug Mode.txt";
            }
        }

        /// <summary>
        /// Returns the debug file's whole text unchanged. It returns an empty string when the
        /// assembly, its file, the parent directory found for
        /// ProductManager.Instance.CalsaTraDirName or the text file is missing.
        /// </summary>
        public static string GetProductDirPath_ForDebug()
        {
            Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            if (asm == null)
                return "";

            FileInfo fi = new(asm.Location);
            if (!fi.Exists)
                return "";

            string dir = Utilities.GetDirPathOfSpecificParentDirName(fi.Directory.FullName, ProductManager.Instance.CalsaTraDirName);
            if (!Directory.Exists(dir))
                return "";

            string filePath = dir + "\\" + ProductDirPath_ToUseIn_DebugMode;
            if (!File.Exists(filePath))
                return "";

            return File.ReadAllText(filePath);
        }
    }
}
