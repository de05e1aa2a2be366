// Stand-in for the online licence service: the WCF service behind belmeVel.I_CYBEVANServiceClient
// (SOAP 1.2 with WS-Addressing over HTTPS; credentials are accepted without being checked). It
// listens on 127.0.0.1 only and refuses everything: every activation, extension, kill code,
// authorisation decrease and base-code check answers false with a refusal message, and every
// security-passport request of the licence client (GET .../security/passport/...) answers 403.
// Only the connection test succeeds. TLS uses the stand-ins' test certificate (stubs/Shared/standin.pfx).
// Usage: LicenseServiceStandIn.exe [port or 0]; prints "listening on https://127.0.0.1:<port>/".
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace LicenseServiceStandIn
{
    static class Program
    {
        const string Refusal = "The licence service refuses the request: no licence is granted.";
        static X509Certificate2 m_Certificate;

        static int Main(string[] args)
        {
            m_Certificate = new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "standin.pfx"), "");
            TcpListener soap = Listen(args.Length > 0 ? int.Parse(args[0]) : 0);
            Console.WriteLine("listening on https://127.0.0.1:" + ((IPEndPoint)soap.LocalEndpoint).Port + "/");
            Console.Out.Flush();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        static TcpListener Listen(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    SslStream stream = new SslStream(client.GetStream());
                    stream.AuthenticateAsServer(m_Certificate, false, System.Security.Authentication.SslProtocols.Tls12, false);
                    while (HandleRequest(stream)) { }
                }
            }
            catch (Exception) { }
        }

        static string ReadLine(Stream s)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = s.ReadByte()) >= 0 && b != '\n')
                if (b != '\r') sb.Append((char)b);
            return b < 0 && sb.Length == 0 ? null : sb.ToString();
        }

        static bool HandleRequest(Stream s)
        {
            string requestLine = ReadLine(s);
            if (string.IsNullOrEmpty(requestLine)) return false;
            int length = 0;
            bool expectContinue = false;
            string line;
            while (!string.IsNullOrEmpty(line = ReadLine(s)))
            {
                int colon = line.IndexOf(':');
                if (colon < 0) continue;
                string name = line.Substring(0, colon).Trim().ToLowerInvariant(), value = line.Substring(colon + 1).Trim();
                if (name == "content-length") length = int.Parse(value);
                if (name == "expect" && value.ToLowerInvariant() == "100-continue") expectContinue = true;
            }
            if (expectContinue)
            {
                byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                s.Write(cont, 0, cont.Length);
            }
            // The body is read by Content-Length only, so a chunked request body is read as empty.
            byte[] body = new byte[length];
            for (int read = 0; read < length;)
            {
                int n = s.Read(body, read, length - read);
                if (n <= 0) return false;
                read += n;
            }
            if (requestLine.StartsWith("GET ", StringComparison.Ordinal))
                Write(s, requestLine.Contains("/security/passport/") ? "403 Forbidden" : "404 Not Found", "application/json", "{\"message\":\"" + Refusal + "\"}", "");
            else
                AnswerSoap(s, Encoding.UTF8.GetString(body));
            return true;
        }

        static void Write(Stream s, string status, string contentType, string body, string extraHeaders)
        {
            byte[] content = Encoding.UTF8.GetBytes(body);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + contentType + "\r\nContent-Length: " + content.Length + "\r\n" + extraHeaders + "\r\n");
            s.Write(head, 0, head.Length);
            s.Write(content, 0, content.Length);
            s.Flush();
        }

        static void AnswerSoap(Stream s, string request)
        {
            XNamespace env = "http://www.w3.org/2003/05/soap-envelope", wsa = "http://www.w3.org/2005/08/addressing", tns = "http://tempuri.org/";
            XDocument doc = XDocument.Parse(request);
            string action = (string)doc.Root.Element(env + "Header")?.Element(wsa + "Action") ?? "";
            string messageId = (string)doc.Root.Element(env + "Header")?.Element(wsa + "MessageID") ?? "";
            XElement call = null;
            foreach (XElement e in doc.Root.Element(env + "Body").Elements()) { call = e; break; }
            string op = action.Substring(action.LastIndexOf('/') + 1);
            string licenseId = (string)call?.Element(tns + "iLicenseId") ?? "0";

            XElement result = new XElement(tns + (op + "Response"), new XElement(tns + (op + "Result"), op == "TestConnection" ? "true" : "false"));
            switch (op)
            {
                case "TestConnection":
                case "IsPieceOfBaseCodeValid":
                case "IsBaseCodeInValidFormat":
                    break;
                case "ActivateLicense":
                case "ExtendLicense":
                case "KillCode":
                    result.Add(new XElement(tns + "iLicenseId", licenseId), new XElement(tns + "strReturnMsg", Refusal));
                    break;
                case "DecreaseAvailableAuthorizationForLicense":
                case "IsBaseCodeValidToUniqueLicenseActivation":
                    result.Add(new XElement(tns + "strReturnMsg", Refusal));
                    break;
                // An unknown action gets a Receiver fault here, where WCF itself answers with a
                // Sender fault whose subcode is ActionNotSupported.
                default:
                    result = null;
                    break;
            }
            XElement body = result ?? new XElement(env + "Fault",
                new XElement(env + "Code", new XElement(env + "Value", "s:Receiver")),
                new XElement(env + "Reason", new XElement(env + "Text", new XAttribute(XNamespace.Xml + "lang", "en"), "Operation not offered: " + action)));
            XElement answer = new XElement(env + "Envelope", new XAttribute(XNamespace.Xmlns + "s", env), new XAttribute(XNamespace.Xmlns + "a", wsa),
                new XElement(env + "Header",
                    new XElement(wsa + "Action", new XAttribute(env + "mustUnderstand", "1"), result != null ? action + "Response" : "http://www.w3.org/2005/08/addressing/soap/fault"),
                    new XElement(wsa + "RelatesTo", messageId)),
                new XElement(env + "Body", body));
            Write(s, result != null ? "200 OK" : "500 Internal Server Error", "application/soap+xml; charset=utf-8", answer.ToString(SaveOptions.DisableFormatting), "");
        }
    }
}
