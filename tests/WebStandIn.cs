using System;
using System.Diagnostics;
using System.IO;

namespace Galvatec.Tests
{
    /// <summary>
    /// Starts the stand-in web server (stubs/WebServer, out/WebServer.exe) on 127.0.0.1 for one test;
    /// Proxy is the value for http_proxy of the programs the test starts. Dispose stops it.
    /// </summary>
    sealed class WebStandIn : IDisposable
    {
        public static readonly string OutDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "out"));
        readonly Process m_process;
        public string Root { get; }
        public string Proxy { get; }

        public WebStandIn(string root)
        {
            Root = root;
            m_process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(OutDir, "WebServer.exe") + "\" \"" + root + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            string first = m_process.StandardOutput.ReadLine();
            new System.Threading.Thread(() => m_process.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
            Proxy = first.Substring(first.IndexOf("http://", StringComparison.Ordinal)).TrimEnd('/');
        }

        public void Dispose()
        {
            try { m_process.Kill(); m_process.WaitForExit(5000); } catch (InvalidOperationException) { }
            m_process.Dispose();
        }
    }
}
