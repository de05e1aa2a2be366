using System;

namespace zenraVio.Hardware
{
    /// <summary>
    /// Bit depth of the operating system and of the running process.
    /// </summary>
    public static class ProcessPlatform
    {
        /// <summary>
        /// True on a 64-bit operating system.
        /// </summary>
        public static bool Is64Bit()
        {
            return Environment.Is64BitOperatingSystem;
        }

        public static bool Is32BitProcessOn64BitProcessor()
        {
            return Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess;
        }

        public static OSPlatform GetOSPlatformForCurrentProcess()
        {
            return Environment.Is64BitProcess ? OSPlatform.x64 : OSPlatform.Win32;
        }
    }
}
