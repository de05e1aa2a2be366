using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Xunit;

namespace Galvatec.Tests
{
    /// <summary>Tests that use the service stand-ins run in this collection, which stops them at its end.</summary>
    [CollectionDefinition("Services")]
    public class ServicesCollection : ICollectionFixture<ServiceStandIns> { }

    /// <summary>
    /// The vendor's servers as stand-ins on 127.0.0.1 (stubs/: Validation and TslShare SOAP services over
    /// https, FTP server, web server), started once for the test process, and the connection-settings
    /// JSON under ProgramData pointing the code at them, read once by ConnectionSettingsManager (static
    /// constructor) before any test of the collection runs.
    /// Plain http goes through the web stand-in as proxy (any host name); https and ftp go straight
    /// to the stand-ins, whose test certificate (stubs/Shared/standin.pfx) the process trusts.
    /// </summary>
    public sealed class ServiceStandIns : IDisposable
    {
        readonly List<Process> m_processes = new List<Process>();
        public string Root { get; }
        public string DataBase { get; }
        public string WebRoot { get; }
        public string FtpRoot { get; }
        public string Outbox { get; }

        public ServiceStandIns()
        {
            Root = TestFolder.Make();
            DataBase = Path.Combine(Root, "GalvatecUserFP.db3");
            WebRoot = Directory.CreateDirectory(Path.Combine(Root, "web")).FullName;
            FtpRoot = Directory.CreateDirectory(Path.Combine(Root, "ftp")).FullName;
            Outbox = Path.Combine(Root, "outbox");
            SQLiteConnection.CreateFile(DataBase);
            File.WriteAllText(Path.Combine(WebRoot, "index.html"), "<html></html>");

            string web, validation, ftp, tslShare, licence;
            try
            {
                web = Start("WebServer.exe", WebRoot, "0", "stdin");
                validation = Start("ValidationServiceStandIn.exe", "0", DataBase, WebRoot);
                ftp = Start("FtpServerStandIn.exe", "0", FtpRoot);
                tslShare = Start("TslShareServiceStandIn.exe", "0", Outbox, Path.Combine(FtpRoot, "webroot"));
                licence = Start("LicenseServiceStandIn.exe", "0");
            }
            catch (Exception)
            {
                Dispose();
                throw;
            }

            X509Certificate2 cert = new X509Certificate2(Path.Combine(WebStandIn.OutDir, "standin.pfx"), "");
            ServicePointManager.ServerCertificateValidationCallback = (s, c, chain, errors) => c != null && c.GetCertHashString() == cert.Thumbprint;
            WebRequest.DefaultWebProxy = new HttpOnlyProxy(new Uri(web));
            // HttpClient reads the proxy from the environment.
            Environment.SetEnvironmentVariable("http_proxy", web);

            // The file is shared by every test run on this machine: it holds these addresses only
            // while this process reads it once, then the previous content comes back.
            string file = ConnectionSettingsFile.FilePath;
            string previous = File.Exists(file) ? File.ReadAllText(file) : null;
            ConnectionSettingsFile.Write(new Dictionary<string, Tuple<string, int>>
            {
                { "garvinix", Tuple.Create(HostOf(ftp), 1) }, { "EmailAttachments", Tuple.Create(HostOf(ftp), 1) },
                { "hsbValidationService", Tuple.Create(HostOf(validation), 2) }, { "belviTorShareService", Tuple.Create(HostOf(tslShare), 2) },
                { "hsbSecurityService", Tuple.Create(HostOf(licence), 2) }, { "belmeVel", Tuple.Create(HostOf(licence), 2) },
            });
            try
            {
                zenraVio.Settings.ConnectionSettingsManager.Instance.ForceInitializationIfItIsNeeded();
                if (zenraVio.Settings.ConnectionSettingsManager.Instance.HsbValidationServiceConnectionSettings.Domain != HostOf(validation))
                    throw new InvalidOperationException("The connection settings of this process were read before the service stand-ins started.");
            }
            finally
            {
                if (previous != null) File.WriteAllText(file, previous); else File.Delete(file);
            }
        }

        static string HostOf(string url) { return new Uri(url).Authority; }

        /// <summary>Starts a stand-in from out/ and returns the address from its first line.</summary>
        string Start(string exe, params string[] args)
        {
            StringBuilder arguments = new StringBuilder("\"" + Path.Combine(WebStandIn.OutDir, exe) + "\"");
            foreach (string a in args) arguments.Append(" \"").Append(a).Append('"');
            Process p = Process.Start(new ProcessStartInfo("mono", arguments.ToString()) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true });
            m_processes.Add(p);
            string first = p.StandardOutput.ReadLine();
            string log = Path.Combine(Root, exe + ".log");
            new System.Threading.Thread(() => { string line; while ((line = p.StandardOutput.ReadLine()) != null) File.AppendAllText(log, line + "\n"); }) { IsBackground = true }.Start();
            int i = first.IndexOf("://", StringComparison.Ordinal);
            int start = first.LastIndexOf(' ', i) + 1;
            return first.Substring(start).TrimEnd('/');
        }

        /// <summary>Runs SQL on the Validation stand-in's database (the test fills it this way).</summary>
        public void Sql(params string[] statements)
        {
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + DataBase + ";Version=3;Enlist=False;"))
            {
                c.Open();
                foreach (string sql in statements)
                    using (SQLiteCommand cmd = new SQLiteCommand(sql, c))
                        cmd.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            foreach (Process p in m_processes)
            {
                try { p.Kill(); p.WaitForExit(5000); } catch (Exception) { }
                p.Dispose();
            }
        }

        /// <summary>Plain http through the web stand-in (any host name); https and ftp go direct.</summary>
        sealed class HttpOnlyProxy : IWebProxy
        {
            readonly Uri m_proxy;
            public HttpOnlyProxy(Uri proxy) { m_proxy = proxy; }
            public ICredentials Credentials { get; set; }
            public Uri GetProxy(Uri destination) { return IsBypassed(destination) ? destination : m_proxy; }
            public bool IsBypassed(Uri host) { return host.Scheme != Uri.UriSchemeHttp || host.Port == m_proxy.Port; }
        }
    }
}
