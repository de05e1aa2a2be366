using System.IO;
using System.Linq;
using Xunit;
using zenraVio;

namespace Galvatec.Tests
{
    /// <summary>
    /// The core's web services against the stand-ins of stubs/ (see ServiceStandIns).
    /// </summary>
    [Collection("Services")]
    public class ServicesTests
    {
        readonly ServiceStandIns s;

        public ServicesTests(ServiceStandIns standIns) { s = standIns; }

        [Fact]
        public void SendsAnErrorReportMailWithItsAttachment()
        {
            Directory.CreateDirectory(Path.Combine(s.FtpRoot, "webroot", "EmailAttachments"));
            string log = Path.Combine(TestFolder.Make(), "hsbErrorLog.txt");
            File.WriteAllText(log, "stack trace");

            string info;
            Assert.True(new Email().SendEmail("user@vendor.example", "support@vendor.example", "", "Error report", "It failed\nhere", log, out info), info);

            string mail = File.ReadAllText(Directory.GetFiles(s.Outbox, "*.eml").Single());
            Assert.Contains("Subject: Error report", mail);
            Assert.Contains("It failed<br>here", mail);
            Assert.Equal("stack trace", File.ReadAllText(Directory.GetFiles(s.Outbox, "*-hsbErrorLog.txt").Single()));
            // The attachment is removed from the FTP folder once the mail is sent.
            Assert.Empty(Directory.GetFiles(Path.Combine(s.FtpRoot, "webroot", "EmailAttachments")));
        }
    }
}
