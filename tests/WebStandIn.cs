using System;
using System.Diagnostics;
using System.IO;

namespace Galvatec.Tests
{
    /// <summary>
    /// Starts the stand-in web server (stubs/WebServer, out/WebServer.exe) on 127.0.0.1 for one test;
    /// Proxy is the value for http_proxy of the programs the test starts; Requests lists what it served.
    /// Dispose stops it.
    /// </summary>
    sealed class WebStandIn : IDisposable
    {
        public static readonly string OutDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "out"));
        readonly Process m_process;
        public string Root { get; }
        public string Proxy { get; }
        readonly System.Collections.Generic.List<string> m_requests = new System.Collections.Generic.List<string>();
        /// <summary>The requests served so far, one "METHOD url status" line each.</summary>
        public string[] Requests { get { lock (m_requests) return m_requests.ToArray(); } }

        /// <summary>Waits up to timeoutMs for the line of a request: the server reports a request only after it has
        /// answered it, so a program's last request may be reported after the program has ended.</summary>
        public void WaitFor(string request, int timeoutMs = 30000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            lock (m_requests)
                while (!m_requests.Contains(request) && DateTime.Now < end)
                    System.Threading.Monitor.Wait(m_requests, 50);
        }

        public WebStandIn(string root)
        {
            Root = root;
            m_process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(OutDir, "WebServer.exe") + "\" \"" + root + "\" 0 stdin")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true });
            string first = m_process.StandardOutput.ReadLine();
            new System.Threading.Thread(() =>
            {
                string line;
                while ((line = m_process.StandardOutput.ReadLine()) != null)
                    lock (m_requests)
                        m_requests.Add(line);
            }) { IsBackground = true }.Start();
            Proxy = first.Substring(first.IndexOf("http://", StringComparison.Ordinal)).TrimEnd('/');
        }

        public void Dispose()
        {
            try { m_process.Kill(); m_process.WaitForExit(5000); } catch (InvalidOperationException) { }
            m_process.Dispose();
        }
    }
}
