using System;
using System.IO;
using Xunit;
using zenraVio;
using zenraVio.Licensing;

namespace Galvatec.Tests
{
    /// <summary>
    /// 047 job: licence-registration XML files of LicenseRegistrationManager, as syveZo saves and loads them.
    /// </summary>
    public class CoreJobs3Tests
    {
        [Fact]
        public void SavesAndLoadsTheLicenceRegistrationOfAnInstallation()
        {
            string installDir = @"C:\Program Files\galvatec\galvatecCad 2024";
            string file = LicenseRegistrationManager.Instance.GetLicenseRegistrationXmlFilePathByProductAndInstallationPath("galvatecCad", installDir);
            Assert.StartsWith(LicenseRegistrationManager.Instance.GetLicenseRegistrationsDirPath() + @"\", file);
            LicenseRegistration reg = new LicenseRegistration { CustomerName = "ACME", Contact = "Bob", PhoneNumbers = "123", BaseCode = "ABCD-EFGH" };
            string msg = "";
            try
            {
                Assert.True(LicenseRegistration.SerializeLicenseRegistration(reg, file, ref msg), msg);
                LicenseRegistration read = LicenseRegistration.DeserializeLicenseRegistration(file, ref msg);
                Assert.Equal(new[] { "ACME", "Bob", "123", "ABCD-EFGH" }, new[] { read.CustomerName, read.Contact, read.PhoneNumbers, read.BaseCode });
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void LicenceRegistrationFilesAreOnePerProductAndPathAndOnlyXml()
        {
            LicenseRegistrationManager m = LicenseRegistrationManager.Instance;
            string path = @"C:\Program Files\galvatec\galvatecCad 2024";
            Assert.Equal(m.GetLicenseRegistrationXmlFilePathByProductAndInstallationPath("galvatecCad", path),
                         m.GetLicenseRegistrationXmlFilePathByProductAndInstallationPath("galvatecCad", path));
            // syveZo looks the file up under the path as given, then lower-cased: these are two names.
            Assert.NotEqual(m.GetLicenseRegistrationXmlFilePathByProductAndInstallationPath("galvatecCad", path),
                            m.GetLicenseRegistrationXmlFilePathByProductAndInstallationPath("galvatecCad", path.ToLower()));
            Assert.Equal("", m.GetLicenseRegistrationXmlFilePathByProductAndInstallationPath("galvatecCad", ""));

            string msg = "";
            string txt = Path.Combine(TestFolder.Make(), "registration.txt");
            Assert.False(LicenseRegistration.SerializeLicenseRegistration(new LicenseRegistration(), txt, ref msg));
            Assert.False(File.Exists(txt));
            Assert.False(LicenseRegistration.SerializeLicenseRegistration(null, Path.ChangeExtension(txt, ".xml"), ref msg));
            Assert.Null(LicenseRegistration.DeserializeLicenseRegistration(Path.ChangeExtension(txt, ".xml"), ref msg));
        }
    }
}
