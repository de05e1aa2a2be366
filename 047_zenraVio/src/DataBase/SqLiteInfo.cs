using System.IO;
using zenraVio.Hardware;

namespace zenraVio.DataBase
{
    /// <summary>
    /// Where the SQLite engine DLLs are for 32-bit and 64-bit processes.
    /// </summary>
    public class SqLiteInfo
    {
        public SqLiteInfo(string strX86DirectoryPath, string strX64DirectoryPath)
        {
            X86DirectoryPath = strX86DirectoryPath;
            X64DirectoryPath = strX64DirectoryPath;
        }

        public string X86DirectoryPath { get; private set; }

        public string X64DirectoryPath { get; private set; }

        public string SqLiteDllFileName { get { return "System.Data.SQLite.dll"; } }

        /// <summary>
        /// The folder for the bitness of the running process.
        /// </summary>
        public string SqlLiteDllDirectoryPath
        {
            get { return ProcessPlatform.GetOSPlatformForCurrentProcess() == OSPlatform.x64 ? X64DirectoryPath : X86DirectoryPath; }
        }

        public bool ExistsSqLiteDll(ref string strReturnMsg)
        {
            string strDllFilePath = SqlLiteDllDirectoryPath + "\\" + SqLiteDllFileName;
            if (File.Exists(strDllFilePath))
                return true;

            strReturnMsg = Translator.TM("|The SqLite Dll is not found|: ") + strDllFilePath;
            return false;
        }
    }
}
