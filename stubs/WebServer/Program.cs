// Stand-in for the outside web hosts the code reaches over HTTP: the pages of the Internet check
// (047 InternetConnectedState), the vendor download server (044, 046, 051) and any other host name.
// It listens on 127.0.0.1 and serves files from one folder for any host name, both as a plain server
// (GET /path) and as the HTTP proxy of runs and tests (GET http://any.host/path), so set
// http_proxy=http://127.0.0.1:<port>. A folder answers with its index.html or a listing; a missing
// file gives 404. GET and HEAD only; HTTPS (CONNECT) is refused. Credentials sent are ignored.
// Usage: WebServer.exe <folder> [port] [stdin]   (port 0 or none: a free port). The first line printed
// is "listening http://127.0.0.1:<port>/"; then one line per request. It runs until it is killed or,
// with "stdin", until its standard input closes (so it ends with the test that started it).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace WebServer
{
    static class Program
    {
        static string m_strRoot;

        static int Main(string[] args)
        {
            if (args.Length < 1 || !Directory.Exists(args[0]))
            {
                Console.Error.WriteLine("usage: WebServer.exe <existing folder> [port]");
                return 1;
            }
            m_strRoot = Path.GetFullPath(args[0]);
            int port = args.Length > 1 ? int.Parse(args[1]) : 0;
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/");
            Console.Out.Flush();
            if (args.Length > 2 && args[2] == "stdin")
                new Thread(() => { Console.In.ReadToEnd(); Environment.Exit(0); }) { IsBackground = true }.Start();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
                if (b != '\r')
                    line.Append((char)b);
            return b < 0 && line.Length == 0 ? null : line.ToString();
        }

        static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    string request = ReadLine(stream);
                    if (string.IsNullOrEmpty(request))
                        return;
                    string header;
                    long contentLength = 0;
                    while (!string.IsNullOrEmpty(header = ReadLine(stream)))
                        if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                            contentLength = long.Parse(header.Substring(15).Trim());
                    for (long i = 0; i < contentLength && stream.ReadByte() >= 0; i++) { }

                    string[] parts = request.Split(' ');
                    string method = parts[0].ToUpperInvariant();
                    string target = parts.Length > 1 ? parts[1] : "/";
                    int status = Answer(stream, method, target);
                    Console.WriteLine(method + " " + target + " " + status);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }

        static int Answer(Stream stream, string method, string target)
        {
            if (method != "GET" && method != "HEAD")
                return Send(stream, method, 405, "Method Not Allowed", "text/plain", Encoding.ASCII.GetBytes("GET and HEAD only"));

            string path = target;
            Uri uri;
            if (Uri.TryCreate(target, UriKind.Absolute, out uri))
                path = uri.AbsolutePath;
            int query = path.IndexOf('?');
            if (query >= 0)
                path = path.Substring(0, query);
            path = Uri.UnescapeDataString(path).TrimStart('/');

            string full = Path.GetFullPath(Path.Combine(m_strRoot, path));
            if (!full.StartsWith(m_strRoot, StringComparison.Ordinal))
                return Send(stream, method, 403, "Forbidden", "text/plain", new byte[0]);
            if (Directory.Exists(full))
            {
                string index = Path.Combine(full, "index.html");
                if (File.Exists(index))
                    return Send(stream, method, 200, "OK", "text/html", File.ReadAllBytes(index));
                StringBuilder listing = new StringBuilder("<html><body>");
                foreach (string entry in Directory.GetFileSystemEntries(full))
                    listing.Append("<a href=\"" + Path.GetFileName(entry) + "\">" + Path.GetFileName(entry) + "</a><br>");
                listing.Append("</body></html>");
                return Send(stream, method, 200, "OK", "text/html", Encoding.UTF8.GetBytes(listing.ToString()));
            }
            if (File.Exists(full))
            {
                string type = full.EndsWith(".html", StringComparison.OrdinalIgnoreCase) || full.EndsWith(".htm", StringComparison.OrdinalIgnoreCase)
                    ? "text/html" : "application/octet-stream";
                return Send(stream, method, 200, "OK", type, File.ReadAllBytes(full));
            }
            return Send(stream, method, 404, "Not Found", "text/plain", Encoding.ASCII.GetBytes("not found: /" + path));
        }

        static int Send(Stream stream, string method, int status, string reason, string type, byte[] body)
        {
            string head = "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length +
                          "\r\nConnection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            if (method != "HEAD")
                stream.Write(body, 0, body.Length);
            stream.Flush();
            return status;
        }
    }
}
