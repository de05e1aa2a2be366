using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Galvatec.Tests
{
    /// <summary>
    /// Runs a program of out/ (or of a folder laid out for the test) with mono, MONO_IOMAP=all and the
    /// given http_proxy, and returns its exit code; a run that outlasts the timeout is killed and fails.
    /// </summary>
    static class ProgramProcess
    {
        public static int Run(string exe, string args, string proxy = null, int timeoutMs = 120000)
        {
            if (!Path.IsPathRooted(exe))
                exe = Path.Combine(WebStandIn.OutDir, exe);
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            // without a stand-in, requests go to a closed local port, never to another host
            info.EnvironmentVariables["http_proxy"] = proxy ?? "http://127.0.0.1:9";
            using (Process p = Process.Start(info))
            {
                p.OutputDataReceived += (s, e) => { };
                p.ErrorDataReceived += (s, e) => { };
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
                if (!p.WaitForExit(timeoutMs))
                {
                    p.Kill();
                    throw new TimeoutException(Path.GetFileName(exe) + " " + args + " did not end within " + timeoutMs + " ms");
                }
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        /// <summary>A folder that holds every file of out/ as a link, so a program started from it
        /// has that folder as its startup path.</summary>
        public static string LinkOut(string dir)
        {
            Directory.CreateDirectory(dir);
            Process.Start("bash", "-c 'cp -rs \"$0\"/* \"$1\"/' \"" + WebStandIn.OutDir + "\" \"" + dir + "\"").WaitForExit();
            return dir;
        }
    }
}
