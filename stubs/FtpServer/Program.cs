// Stand-in for the vendor's FTP server (uploads of update files and mail attachments), which can't
// be had here. A small FTP server on 127.0.0.1:<port> over a local root folder: any user and password
// are accepted; passive mode; the commands FtpWebRequest sends (USER, PASS, PWD, CWD, TYPE, PASV, EPSV,
// STOR, APPE, RETR, SIZE, DELE, MKD, RMD, NLST, LIST, MDTM, REST, NOOP, QUIT and the like).
// usage: FtpServerStandIn.exe <port> <root folder>
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIns
{
    static class FtpServerStandIn
    {
        static string s_root;

        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: FtpServerStandIn.exe <port> <root folder>");
                return 2;
            }
            s_root = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(s_root);
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("listening on ftp://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => new Session(client).Run()) { IsBackground = true }.Start();
            }
        }

        class Session
        {
            readonly TcpClient m_client;
            StreamReader m_in;
            StreamWriter m_out;
            string m_cwd = "/";
            TcpListener m_passive;
            long m_restart;

            public Session(TcpClient client) { m_client = client; }

            void Reply(string line) { m_out.Write(line + "\r\n"); m_out.Flush(); }

            string Virtual(string arg)
            {
                if (string.IsNullOrEmpty(arg)) return m_cwd;
                string path = arg.StartsWith("/") ? arg : m_cwd.TrimEnd('/') + "/" + arg;
                string result = "";
                foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (part == ".") continue;
                    if (part == "..") { int i = result.LastIndexOf('/'); result = i <= 0 ? "" : result.Substring(0, i); continue; }
                    result += "/" + part;
                }
                return result == "" ? "/" : result;
            }

            string Local(string arg) { return Path.Combine(s_root, Virtual(arg).TrimStart('/')); }

            Stream OpenData()
            {
                if (m_passive == null) throw new IOException("Use PASV or EPSV first.");
                TcpClient data = m_passive.AcceptTcpClient();
                m_passive.Stop();
                m_passive = null;
                return data.GetStream();
            }

            public void Run()
            {
                try
                {
                    using (m_client)
                    {
                        NetworkStream s = m_client.GetStream();
                        m_in = new StreamReader(s, Encoding.UTF8);
                        m_out = new StreamWriter(s, new UTF8Encoding(false));
                        Reply("220 FTP stand-in ready");
                        string line;
                        while ((line = m_in.ReadLine()) != null)
                        {
                            int sp = line.IndexOf(' ');
                            string cmd = (sp < 0 ? line : line.Substring(0, sp)).ToUpperInvariant();
                            string arg = sp < 0 ? "" : line.Substring(sp + 1);
                            Console.WriteLine(cmd == "PASS" ? "PASS ****" : line);
                            if (!Handle(cmd, arg)) break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("session: " + ex.Message);
                }
            }

            bool Handle(string cmd, string arg)
            {
                try
                {
                    // Commands are served whether or not USER and PASS came first, where an FTP
                    // server normally answers 530 until login.
                    switch (cmd)
                    {
                        case "USER": Reply("331 Password required"); break;
                        case "PASS": Reply("230 Logged in"); break;
                        case "SYST": Reply("215 UNIX Type: L8"); break;
                        case "FEAT": Reply("211 No features"); break;
                        case "OPTS": Reply("200 OK"); break;
                        case "NOOP": Reply("200 OK"); break;
                        case "TYPE": Reply("200 Type set"); break;
                        case "MODE": case "STRU": Reply("200 OK"); break;
                        case "PWD": case "XPWD": Reply("257 \"" + m_cwd + "\" is the current directory"); break;
                        case "CWD":
                            if (!Directory.Exists(Local(arg))) { Reply("550 No such directory"); break; }
                            m_cwd = Virtual(arg); Reply("250 OK"); break;
                        case "CDUP": m_cwd = Virtual(".."); Reply("250 OK"); break;
                        case "PASV":
                        case "EPSV":
                            m_passive = new TcpListener(IPAddress.Loopback, 0);
                            m_passive.Start();
                            int port = ((IPEndPoint)m_passive.LocalEndpoint).Port;
                            if (cmd == "PASV") Reply("227 Entering Passive Mode (127,0,0,1," + (port >> 8) + "," + (port & 255) + ")");
                            else Reply("229 Entering Extended Passive Mode (|||" + port + "|)");
                            break;
                        case "REST": m_restart = long.Parse(arg); Reply("350 Restarting at " + m_restart); break;
                        case "STOR":
                        case "APPE":
                            {
                                string path = Local(arg);
                                Reply("150 Opening data connection");
                                using (Stream data = OpenData())
                                using (FileStream f = new FileStream(path, cmd == "APPE" ? FileMode.Append : (m_restart > 0 ? FileMode.OpenOrCreate : FileMode.Create), FileAccess.Write))
                                {
                                    if (cmd == "STOR" && m_restart > 0) f.Seek(m_restart, SeekOrigin.Begin);
                                    data.CopyTo(f);
                                }
                                m_restart = 0;
                                Reply("226 Transfer complete");
                                break;
                            }
                        case "RETR":
                            {
                                string path = Local(arg);
                                if (!File.Exists(path)) { Reply("550 File not found"); break; }
                                Reply("150 Opening data connection");
                                using (Stream data = OpenData())
                                using (FileStream f = File.OpenRead(path))
                                {
                                    f.Seek(m_restart, SeekOrigin.Begin);
                                    f.CopyTo(data);
                                }
                                m_restart = 0;
                                Reply("226 Transfer complete");
                                break;
                            }
                        case "SIZE":
                            if (!File.Exists(Local(arg))) { Reply("550 File not found"); break; }
                            Reply("213 " + new FileInfo(Local(arg)).Length); break;
                        case "MDTM":
                            if (!File.Exists(Local(arg))) { Reply("550 File not found"); break; }
                            Reply("213 " + File.GetLastWriteTimeUtc(Local(arg)).ToString("yyyyMMddHHmmss")); break;
                        case "DELE":
                            if (!File.Exists(Local(arg))) { Reply("550 File not found"); break; }
                            File.Delete(Local(arg)); Reply("250 Deleted"); break;
                        case "MKD": Directory.CreateDirectory(Local(arg)); Reply("257 \"" + Virtual(arg) + "\" created"); break;
                        case "RMD":
                            if (!Directory.Exists(Local(arg))) { Reply("550 No such directory"); break; }
                            Directory.Delete(Local(arg)); Reply("250 Removed"); break;
                        case "RNFR": m_rename = Local(arg); Reply("350 Ready"); break;
                        // RNTO without an earlier RNFR ends in a 550 here, where FTP servers
                        // normally answer 503 for a bad command sequence.
                        case "RNTO": File.Move(m_rename, Local(arg)); Reply("250 Renamed"); break;
                        case "NLST":
                        case "LIST":
                            {
                                string dir = Local(arg.StartsWith("-") ? "" : arg);
                                Reply("150 Listing");
                                using (Stream data = OpenData())
                                using (StreamWriter w = new StreamWriter(data, new UTF8Encoding(false)))
                                {
                                    if (Directory.Exists(dir))
                                    {
                                        foreach (string d in Directory.GetDirectories(dir))
                                            w.Write(cmd == "NLST" ? Path.GetFileName(d) + "\r\n" : "drwxr-xr-x 1 ftp ftp 0 Jan 01 00:00 " + Path.GetFileName(d) + "\r\n");
                                        foreach (string f in Directory.GetFiles(dir))
                                            w.Write(cmd == "NLST" ? Path.GetFileName(f) + "\r\n" : "-rw-r--r-- 1 ftp ftp " + new FileInfo(f).Length + " Jan 01 00:00 " + Path.GetFileName(f) + "\r\n");
                                    }
                                }
                                Reply("226 Listing complete");
                                break;
                            }
                        case "QUIT": Reply("221 Bye"); return false;
                        default: Reply("502 Command not implemented"); break;
                    }
                }
                catch (Exception ex)
                {
                    Reply("550 " + ex.Message.Replace("\r", " ").Replace("\n", " "));
                }
                return true;
            }

            string m_rename;
        }
    }
}
