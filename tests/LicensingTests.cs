using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using lordaLio.galvatecFPWrapper;
using meldaVex;
using meldaVex.Operations;
using Xunit;

namespace Galvatec.Tests
{
    public class LicensingTests
    {
        static string MakeFingerprintBmp()
        {
            string path = Path.Combine(TestFolder.Make(), "fingerprint.bmp");
            using (Bitmap bmp = new Bitmap(16, 16))
                bmp.Save(path, ImageFormat.Bmp);
            return path;
        }

        [Fact]
        public void FingerprintFileReadThroughTheWrapperIsNotLicensed()
        {
            string fp = MakeFingerprintBmp();
            Assert.False(FPSingletonWrapper.TheOnly.Initialize(fp, "<FINGERPRINT_KEY>", true));
            Assert.Equal(FPSingletonWrapper.FPStatus.Unregistered, FPSingletonWrapper.TheOnly.LicenceStatus());
            Assert.False(FPSingletonWrapper.TheOnly.StartApplication());
            Assert.Empty(FPSingletonWrapper.TheOnly.GetModules(true));
        }

        [Fact]
        public void ViewerControlShowsTheFileIsNotAValidFingerprint()
        {
            string fp = MakeFingerprintBmp();
            using (Form host = new Form())
            {
                var viewer = new lordaLio.galvatecFPControl.FPViewerControl();
                host.Controls.Add(viewer);
                host.Show();
                viewer.FileName = fp;
                Application.DoEvents();
                Assert.Equal(string.Format("File {0} is not a valid FingerPrint", fp), viewer.FileName);
                host.Close();
            }
        }

        static SecurityServiceOperation RunLicenceOperation(SecurityServiceOperation operation, int methodNumber, out bool executed)
        {
            var standIns = ServiceStandIns.Instance;
            string file = Path.Combine(TestFolder.Make(), "SecurityServiceOperation.xml");
            string msg = "";
            Assert.True(SecurityServiceOperation.SerializeInstance(file, operation, ref msg), msg);
            using (new ModalCloser())
                executed = galvatecAppSecurityCallsManager.Instance.ExecuteCall(file, new MethodIdentifier(methodNumber), ref msg);
            return SecurityServiceOperation.DeserializeInstance(file, ref msg);
        }

        [Fact]
        public void EveryLicenceOperationIsRefusedByTheLicenceService()
        {
            string fpDir = TestFolder.Make();
            var operations = new SecurityServiceOperation[]
            {
                new ActivateLicense { BaseCode = "AAAA-BBBB", StringRequestFP = "REQUEST", FingerprintSaveMode = FingerPrintSaveMode.InDirectoryWithAutomaticName, PathToSaveTheNewFingerprint = fpDir, LicenseId = 7 },
                new DecreaseLicenseAvailableAuthorization { LicenseId = 7 },
                new ExtendLicense { StringRequestFP = "REQUEST", FingerprintSaveMode = FingerPrintSaveMode.InDirectoryWithAutomaticName, PathToSaveTheNewFingerprint = fpDir, LicenseId = 7 },
                new KillCode { StringRequestFP = "REQUEST", LicenseId = 7 },
                new ValidateBaseCode { BaseCodePiece = "AAAA" },
                new ValidateBaseCode { BaseCodePiece = "AAAA-BBBB" },
                new ValidateBaseCode { BaseCodePiece = "AAAA-BBBB" },
            };
            for (int n = 1; n <= 7; n++)
            {
                bool executed;
                SecurityServiceOperation result = RunLicenceOperation(operations[n - 1], n, out executed);
                Assert.True(executed, "method " + n);
                Assert.False(result.Result, "method " + n);
                // The service answers 5 and 6 with a bare false; the others carry its refusal text.
                if (n == 5 || n == 6)
                    Assert.Equal("", result.ReturnMessage);
                else
                    Assert.Contains("refuses", result.ReturnMessage);
            }
            Assert.Empty(Directory.GetFiles(fpDir));
        }

        [Fact]
        public void UnknownLicenceMethodNumberFails()
        {
            bool executed;
            SecurityServiceOperation result = RunLicenceOperation(new KillCode { StringRequestFP = "REQUEST" }, 8, out executed);
            Assert.False(executed);
            Assert.Equal("", result.ReturnMessage);
        }
    }
}
