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
    /// JSON under ProgramData pointing the code at them. It must be in place before the code first reads
    /// ConnectionSettingsManager, whose static constructor reads that file once per process.
    /// Plain http goes through the web stand-in as proxy (any host name); https and ftp go straight
    /// to the stand-ins, whose test certificate (stubs/Shared/standin.pfx) the process trusts.
    /// </summary>
    public sealed class ServiceStandIns : IDisposable
    {
        readonly List<Process> m_processes = new List<Process>();
        string m_settingsFile;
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

            string web = Start("WebServer.exe", WebRoot);
            string validation = Start("ValidationServiceStandIn.exe", "0", DataBase, WebRoot);
            string ftp = Start("FtpServerStandIn.exe", "0", FtpRoot);
            string tslShare = Start("TslShareServiceStandIn.exe", "0", Outbox, Path.Combine(FtpRoot, "webroot"));
            string licence = Start("LicenseServiceStandIn.exe", "0");

            X509Certificate2 cert = new X509Certificate2(Path.Combine(WebStandIn.OutDir, "standin.pfx"), "");
            ServicePointManager.ServerCertificateValidationCallback = (s, c, chain, errors) => c != null && c.GetCertHashString() == cert.Thumbprint;
            WebRequest.DefaultWebProxy = new HttpOnlyProxy(new Uri(web));
            // HttpClient reads the proxy from the environment.
            Environment.SetEnvironmentVariable("http_proxy", web);

            WriteConnectionSettings(HostOf(validation), HostOf(tslShare), HostOf(ftp), HostOf(licence));
        }

        static string HostOf(string url) { return new Uri(url).Authority; }

        /// <summary>Starts a stand-in from out/ and returns the address from its first line.</summary>
        string Start(string exe, params string[] args)
        {
            StringBuilder arguments = new StringBuilder("\"" + Path.Combine(WebStandIn.OutDir, exe) + "\"");
            foreach (string a in args) arguments.Append(" \"").Append(a).Append('"');
            Process p = Process.Start(new ProcessStartInfo("mono", arguments.ToString()) { UseShellExecute = false, RedirectStandardOutput = true });
            m_processes.Add(p);
            string first = p.StandardOutput.ReadLine();
            string log = Path.Combine(Root, exe + ".log");
            new System.Threading.Thread(() => { string line; while ((line = p.StandardOutput.ReadLine()) != null) File.AppendAllText(log, line + "\n"); }) { IsBackground = true }.Start();
            int i = first.IndexOf("://", StringComparison.Ordinal);
            int start = first.LastIndexOf(' ', i) + 1;
            return first.Substring(start).TrimEnd('/');
        }

        void WriteConnectionSettings(string validation, string tslShare, string ftp, string licence)
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "garvinix", "ConnectionSettings");
            Directory.CreateDirectory(dir);
            // Names and paths of the built-in set (ConnectionSettingsManager); https = 2, http = 1, ftp = 1.
            string[][] entries =
            {
                new[] { "garvinix", ftp, "", "webroot", "1" },
                new[] { "hsbData", "www.vendor.example", "data", "webroot/data", "1" },
                new[] { "HsbUserFPDB", "www.vendor.example", "data/HsbUserFP.accdb", "webroot/data/HsbUserFP.accdb", "1" },
                new[] { "hsbDOWNLOAD", "www.vendor.example", "hsbDOWNLOAD", "webroot/hsbDOWNLOAD", "1" },
                new[] { "hsbDOWNLOAD_Temp", "www.vendor.example", "hsbDOWNLOAD/Temp", "webroot/hsbDOWNLOAD/Temp", "1" },
                new[] { "hsbDOWNLOAD_hsbDataBank", "www.vendor.example", "hsbDOWNLOAD/hsbDataBank", "webroot/hsbDOWNLOAD/hsbDataBank", "1" },
                new[] { "hsbDOWNLOAD_norraNia", "www.vendor.example", "hsbDOWNLOAD/norraNia", "webroot/hsbDOWNLOAD/norraNia", "1" },
                new[] { "hsbValidationService", validation, "zenreZa", "webroot/zenreZa", "2" },
                new[] { "belviTorShareService", tslShare, "eldaLix", "webroot/eldaLix", "2" },
                new[] { "hsbSecurityService", licence, "CYBEVANSecurityService", "webroot/CYBEVANSecurityService", "2" },
                new[] { "belmeVel", licence, "belmeVel", "webroot/belmeVel", "2" },
                new[] { "EmailAttachments", ftp, "EmailAttachments", "webroot/EmailAttachments", "1" },
            };
            StringBuilder json = new StringBuilder("{\"Version\":18,\"ConnectionSettingsAssociated\":[");
            for (int i = 0; i < entries.Length; i++)
            {
                string[] e = entries[i];
                json.Append(i == 0 ? "" : ",").AppendFormat(
                    "{{\"Domain\":\"{1}\",\"Name\":\"{0}\",\"InternalHttpPath\":\"{2}\",\"InternalFTPPath\":\"{3}\",\"HttpProtocolAssociated\":{4},\"FTPProtocolAssociated\":1}}",
                    e[0], e[1], e[2], e[3], e[4]);
            }
            json.Append("]}");
            m_settingsFile = Path.Combine(dir, "garvinixConnectionSettings.json");
            File.WriteAllText(m_settingsFile, json.ToString());
        }

        /// <summary>Runs SQL on the Validation stand-in's database (the test fills it this way).</summary>
        public void Sql(params string[] statements)
        {
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + DataBase + ";Version=3;"))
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
            if (m_settingsFile != null)
                File.Delete(m_settingsFile);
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
