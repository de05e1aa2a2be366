// Stand-in for galvatecProcessRunner.exe, the installer runner that 046 valriTix starts (not in the tree).
// Usage: galvatecProcessRunner.exe "<file>" ["<arguments>"] [true|false]
// Runs <file> with <arguments>; with "true" (the default) it waits and returns the file's exit code,
// with "false" it returns 0 once the process started. -1 when no file is given or it cannot be started.
using System;
using System.Diagnostics;

namespace galvatecProcessRunner
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1 || args[0].Trim().Length == 0)
            {
                Console.Error.WriteLine("usage: galvatecProcessRunner.exe \"<file>\" [\"<arguments>\"] [true|false]");
                return -1;
            }
            string arguments = args.Length > 1 ? args[1] : "";
            bool wait = args.Length < 3 || !string.Equals(args[2], "false", StringComparison.OrdinalIgnoreCase);
            try
            {
                ProcessStartInfo info = new ProcessStartInfo(args[0], arguments);
                info.UseShellExecute = false;
                using (Process process = Process.Start(info))
                {
                    if (!wait)
                        return 0;
                    process.WaitForExit();
                    return process.ExitCode;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(args[0] + ": " + e.Message);
                return -1;
            }
        }
    }
}
