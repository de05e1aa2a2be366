// Stand-in for the vendor's TslShare web service (eldaLix.belviTorShareSoap, belviTorShareService.asmx),
// which sends the suite's mails and can't be had here. On https://127.0.0.1:<port>/ it answers
// TestConnection and the sendMail operations: each mail is delivered into the outbox folder as a
// .eml file, with its attachment taken from the folder the FTP stand-in serves (where the client
// uploaded it), and "Success!" is returned as the real service does.
// usage: TslShareServiceStandIn.exe <port> <outbox folder> <attachments root (FTP root)>
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace StandIns
{
    static class TslShareServiceStandIn
    {
        static int s_count;

        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: TslShareServiceStandIn.exe <port> <outbox folder> <attachments root>");
                return 2;
            }
            string outbox = args[1], attachments = args[2];
            Directory.CreateDirectory(outbox);
            SoapHost h = new SoapHost(int.Parse(args[0]), "http://www.garvinix.example/");

            h.Add("TestConnection", r => h.Reply("TestConnectionResponse", h.Reply("TestConnectionResult", "true")));
            SoapOperation send = r =>
            {
                string op = r.Name.LocalName;
                string attach = h.Text(r, "strAttachFile") ?? h.Text(r, "strAttachFiles") ?? "";
                string folder = (h.Text(r, "strInternalFolder") ?? "").Replace('\\', '/').Trim('/');
                StringBuilder mail = new StringBuilder();
                mail.Append("From: ").Append(h.Text(r, "strFrom")).Append("\r\n");
                mail.Append("To: ").Append(h.Text(r, "strTo")).Append("\r\n");
                mail.Append("Cc: ").Append(h.Text(r, "strCc")).Append("\r\n");
                if (h.Text(r, "strBcc") != null) mail.Append("Bcc: ").Append(h.Text(r, "strBcc")).Append("\r\n");
                mail.Append("Subject: ").Append(h.Text(r, "strSubject")).Append("\r\n");
                string name = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + Interlocked.Increment(ref s_count);
                foreach (string file in attach.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string source = Path.Combine(attachments, folder, file);
                    if (!File.Exists(source))
                        return h.Reply(op + "Response", h.Reply(op + "Result", "The attachment '" + file + "' was not found."));
                    File.Copy(source, Path.Combine(outbox, name + "-" + file), true);
                    mail.Append("X-Attachment: ").Append(file).Append("\r\n");
                }
                mail.Append("\r\n").Append(h.Text(r, "strBody"));
                File.WriteAllText(Path.Combine(outbox, name + ".eml"), mail.ToString());
                return h.Reply(op + "Response", h.Reply(op + "Result", "Success!"));
            };
            h.Add("sendMail", send);
            h.Add("sendMail2", send);
            h.Add("sendMailTemp", send);

            h.Run();
            return 0;
        }
    }
}
