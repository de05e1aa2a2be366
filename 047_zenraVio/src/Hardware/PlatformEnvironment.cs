using System;

namespace zenraVio.Hardware
{
    /// <summary>
    /// Program Files and system folders for a platform.
    /// </summary>
    public static class PlatformEnvironment
    {
        /// <summary>
        /// The Program Files folder that holds programs of the given platform: on a 64-bit
        /// system the x86 folder for 32-bit programs.
        /// </summary>
        public static string GetProgramFilesFolder(OSPlatform osPlatform)
        {
            if (osPlatform == OSPlatform.Win32 && Environment.Is64BitOperatingSystem)
                return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);

            string strProgramW6432 = Environment.GetEnvironmentVariable("ProgramW6432");
            if (osPlatform == OSPlatform.x64 && !string.IsNullOrEmpty(strProgramW6432))
                return strProgramW6432;

            return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        }

        public static string GetSystem32DirectoryPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.System);
        }

        public static string GetSystemX86DirectoryPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.SystemX86);
        }
    }
}
