using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Galvatec.Tests
{
    /// <summary>
    /// Runs a program of out/ (or of a folder laid out for the test) with mono, MONO_IOMAP=all, MONO_PATH and the
    /// given http_proxy, and returns its exit code; a run that outlasts the timeout is killed and fails.
    /// </summary>
    static class ProgramProcess
    {
        public static int Run(string exe, string args, string proxy = null, int timeoutMs = 120000, string home = null)
        {
            using (Process p = Start(exe, args, proxy, home))
            {
                if (!p.WaitForExit(timeoutMs))
                {
                    p.Kill();
                    throw new TimeoutException(Path.GetFileName(exe) + " " + args + " did not end within " + timeoutMs + " ms");
                }
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        /// <summary>With home, the program runs with that HOME, so its HKEY_CURRENT_USER (Mono keeps it
        /// under ~/.mono/registry) is the one laid out there with UserKey, not the machine's.</summary>
        public static Process Start(string exe, string args, string proxy = null, string home = null)
        {
            if (!Path.IsPathRooted(exe))
                exe = Path.Combine(WebStandIn.OutDir, exe);
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            // a program started by a path joined with "\\" gets a wrong base folder from Mono; MONO_PATH
            // lets it find the library all the same
            info.EnvironmentVariables["MONO_PATH"] = Path.GetDirectoryName(exe);
            // without a stand-in, requests go to a closed local port, never to another host
            info.EnvironmentVariables["http_proxy"] = proxy ?? "http://127.0.0.1:9";
            if (home != null)
                info.EnvironmentVariables["HOME"] = home;
            Process p = Process.Start(info);
            p.OutputDataReceived += (s, e) => { };
            p.ErrorDataReceived += (s, e) => { };
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            return p;
        }

        /// <summary>Writes string values of HKEY_CURRENT_USER\keyPath into the Mono registry under home;
        /// returns the key's folder.</summary>
        public static string UserKey(string home, string keyPath, params string[] namesAndValues)
        {
            string dir = Path.Combine(home, ".mono", "registry", "CurrentUser", keyPath.Replace('\\', '/').ToLowerInvariant());
            Directory.CreateDirectory(dir);
            var values = new System.Text.StringBuilder("<values>\n");
            for (int i = 0; i < namesAndValues.Length; i += 2)
                values.Append("<value name=\"" + System.Security.SecurityElement.Escape(namesAndValues[i]) + "\"\ntype=\"string\">" +
                              System.Security.SecurityElement.Escape(namesAndValues[i + 1]) + "</value>\n");
            File.WriteAllText(Path.Combine(dir, "values.xml"), values.Append("</values>\n").ToString());
            return dir;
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
