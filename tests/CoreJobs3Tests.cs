using System;
using System.Collections;
using System.IO;
using Xunit;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Licensing;

namespace Galvatec.Tests
{
    /// <summary>
    /// 047 jobs: customer-product XML files (SoapFormatter under ProgramData) and licence-registration XML files.
    /// </summary>
    [Collection("WinForms")]
    public class CoreJobs3Tests
    {
        [Fact]
        public void WritesFindsAndReadsACustomerProductXmlFile()
        {
            ModalCloser closer = new ModalCloser();
            // ModalCloser closes any dialog the call raises; no captured text means the directory
            // was found without a message box.
            string dir = closer.Run(() => ProductManager.Instance.GetCustomerProductXmlFilesDirPath());
            Assert.True(closer.Texts.Count == 0, closer.AllText);
            // The directory is the shared one under ProgramData, so a unique name keeps this file
            // apart from real products, and the finally block removes it.
            string name = "CoreJobs3_" + Guid.NewGuid().ToString("N");
            CustomerProduct cp = new CustomerProduct(77, name, "Core Jobs 3", false, "test product", true, new Hashtable());
            string file = Path.Combine(dir, name + ".xml");
            try
            {
                Assert.True(CustomerProduct.SerializeCustomerProduct(dir, cp));
                Assert.True(ProductManager.Instance.ExistCustomerProductsXmlFiles());
                CustomerProduct read = CustomerProduct.DeserializeCustomerProduct(file);
                // Comparing arrays reports all three fields in a single failure message.
                Assert.Equal(new object[] { name, "Core Jobs 3", 77 }, new object[] { read.Name, read.DisplayName, read.ProductId });
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AVersionReadBackFromItsXmlFileKeepsAValidProductVersion()
        {
            string file = Path.Combine(TestFolder.Make(), CPSubVersion.GetXmFileNameToCPSubVersion("Wall"));
            Assert.True(CPSubVersion.SerializeCPSubVersion(new CPSubVersion(TestFolder.Make(), new ProductVersion(27, 0, 1), softVersionType.Release, "Wall"), file));
            Assert.True(CPSubVersion.DeserializeCPSubVersion(file).IsProductVersionValid());
        }

        [Fact]
        public void ReadingAFolderOfCustomerProductsSkipsFilesThatAreNoCustomerProduct()
        {
            string dir = TestFolder.Make();
            Assert.True(CustomerProduct.SerializeCustomerProduct(dir, new CustomerProduct(78, "CoreJobs3Good", "Good", false, "", true, new Hashtable())));
            // A SOAP file of another type (Mono's SoapFormatter does not return on text that is no SOAP at all).
            using (FileStream fs = File.Create(Path.Combine(dir, "other.xml")))
                new System.Runtime.Serialization.Formatters.Soap.SoapFormatter().Serialize(fs, new ArrayList { "CoreJobs3Other" });
            // Neither this text file nor the foreign SOAP file may appear in the result.
            File.WriteAllText(Path.Combine(dir, "CoreJobs3Other.txt"), "text");

            Hashtable read = CustomerProduct.DeserializeCustomerProducts(dir);

            // The result is keyed by product name, so the one good file gives exactly one key.
            Assert.Equal(new object[] { "CoreJobs3Good" }, new ArrayList(read.Keys).ToArray());
        }

        [Fact]
        public void SavesAndLoadsTheLicenceRegistrationOfAnInstallation()
        {
            string installDir = @"C:\Program Files\galvatec\galvatecCad 2024";
            string file = LicenseRegistrationManager.Instance.GetLicenseRegistrationXmlFilePathByProductAndInstallationPath("galvatecCad", installDir);
            // The trailing backslash makes sure the file sits inside the registrations folder, not
            // in a sibling folder whose name starts the same.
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
            // An empty installation path yields an empty string rather than a path.
            Assert.Equal("", m.GetLicenseRegistrationXmlFilePathByProductAndInstallationPath("galvatecCad", ""));

            string msg = "";
            string txt = Path.Combine(TestFolder.Make(), "registration.txt");
            // A path that is not .xml is refused before anything is written.
            Assert.False(LicenseRegistration.SerializeLicenseRegistration(new LicenseRegistration(), txt, ref msg));
            Assert.False(File.Exists(txt));
            Assert.False(LicenseRegistration.SerializeLicenseRegistration(null, Path.ChangeExtension(txt, ".xml"), ref msg));
            // Nothing was ever written at the .xml path, so reading it returns null.
            Assert.Null(LicenseRegistration.DeserializeLicenseRegistration(Path.ChangeExtension(txt, ".xml"), ref msg));
        }
    }
}
