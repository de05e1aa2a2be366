using System.IO;
using System.Reflection;

namespace garviNix.cysaRel
{
    /// <summary>
    /// The application the licence client runs for: the instance members describe the product
    /// (exchanged as JSON between the programs), the static ones the running program.
    /// </summary>
    public class AppInfo
    {
        public string LanguageCode { get; set; }
        public string PlatformCode { get; set; }
        public string ProductName { get; set; }
        public string ProductDisplayName { get; set; }
        public string ProductDescription { get; set; }
        public string RunningOn { get; set; }

        private static Assembly RunningAssembly { get { return Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly; } }

        public static string InstallFolder { get { return Path.GetDirectoryName(RunningAssembly.Location); } }

        public static int MajorVersion { get { return RunningAssembly.GetName().Version.Major; } }

        public static ReleaseState ReleaseState { get; set; } = ReleaseState.Release;

        public static string BuildDate { get { return File.GetLastWriteTime(RunningAssembly.Location).ToString("yyyy-MM-dd"); } }
    }
}
