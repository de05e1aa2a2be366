using System;
using System.Drawing;
using System.Reflection;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using lordaLio.galvatecFPWrapper;
using meldaVex;
using meldaVex.Operations;
using Xunit;

namespace Galvatec.Tests
{
    [Collection("Services")]
    public class LicensingTests
    {
        public LicensingTests(ServiceStandIns standIns) { }

        /// <summary>
        /// Each call writes a blank 16×16 bitmap under TestFolder.Make(). It holds no fingerprint
        /// data, so every check below sees an unlicensed file.
        /// </summary>
        static string MakeFingerprintBmp()
        {
            // Upper case: FpDllLink looks for "FINGERPRINT*.BMP", which only Windows matches case-blind.
            string path = Path.Combine(TestFolder.Make(), "FINGERPRINT.BMP");
            using (Bitmap bmp = new Bitmap(16, 16))
                bmp.Save(path, ImageFormat.Bmp);
            return path;
        }

        [Fact]
        public void FingerprintFileReadThroughTheWrapperIsNotLicensed()
        {
            string fp = MakeFingerprintBmp();
            // A file the library does not take leaves the wrapper unregistered, and it refuses to start.
            Assert.False(FPSingletonWrapper.TheOnly.Initialize(fp, "<FINGERPRINT_KEY>", true));
            Assert.Equal(FPSingletonWrapper.FPStatus.Unregistered, FPSingletonWrapper.TheOnly.LicenceStatus());
            Assert.False(FPSingletonWrapper.TheOnly.StartApplication());

            // The folder's fingerprint file is found; with no licence number in it the id is -1, with the reason.
            string msg = "";
            FileInfo used = null;
            Assert.Equal(-1, zenraVio.FpDllLink.GetLicenseID(new DirectoryInfo(Path.GetDirectoryName(fp)), ref used, ref msg));
            Assert.Equal(fp, used.FullName);
            Assert.Contains("does not contain a license number", msg);
        }

        [Fact]
        public void SecurityFormShowsNoLicenceAndRefusesToStart()
        {
            string fp = MakeFingerprintBmp();
            Assembly library = typeof(FPSingletonWrapper).Assembly;
            // NonPublic is included in the flags so that a non-public constructor of this type is
            // also found.
            object licensing = Activator.CreateInstance(library.GetType("lordaLio.Application.Security.FingerprintLicensingOld"),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { "Cad", fp }, null);
            Type formType = library.GetType("lordaLio.Applications.Localisation.FrmSecurity");
            using (Form form = (Form)Activator.CreateInstance(formType, new object[] { licensing, Path.GetDirectoryName(fp), "Cad", "1.0", "Wall" }))
            {
                // The labels are private fields read by reflection, so renaming a field in the
                // form breaks this lookup.
                Func<string, string> text = name => ((Control)formType.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Text;
                form.Show();
                // DoEvents lets the form's show and load handlers fill the labels before they are
                // read.
                Application.DoEvents();
                Assert.Equal("Unregistered", text("eLicenseState").Trim('|'));
                Assert.Contains("not a valid fingerprint", text("eFingerPrintRemark"));
                // StartApp is private and is invoked directly with true.
                formType.GetMethod("StartApp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { true });
                Assert.Equal("License state prevents starting.", text("eStartedRemark").Trim('|'));
                form.Close();
            }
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

        /// <summary>
        /// The operation travels through the XML file in both directions. ExecuteCall reads it and
        /// writes its answer back into the same file, which is then deserialized. ModalCloser
        /// dismisses any dialog the call opens.
        /// </summary>
        static SecurityServiceOperation RunLicenceOperation(SecurityServiceOperation operation, int methodNumber, out bool executed)
        {
            string file = Path.Combine(TestFolder.Make(), "SecurityServiceOperation.xml");
            string msg = "";
            Assert.True(SecurityServiceOperation.SerializeInstance(file, operation, ref msg), msg);
            executed = new ModalCloser().Run(() => galvatecAppSecurityCallsManager.Instance.ExecuteCall(file, new MethodIdentifier(methodNumber), ref msg));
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
            // Method number n is paired with operations[n - 1], so the array order must follow the
            // method numbers 1 to 7. Numbers 5, 6 and 7 are all ValidateBaseCode.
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
            // Activation and extension were given this folder to save into. No file is written
            // when they are refused.
            Assert.Empty(Directory.GetFiles(fpDir));
        }

        [Fact]
        public void LicenceOperationsThatCannotBeSentAreRefusedBeforeTheService()
        {
            var cases = new Tuple<int, SecurityServiceOperation, string>[]
            {
                Tuple.Create(1, (SecurityServiceOperation)new ActivateLicense { BaseCode = "AAAA-BBBB", StringRequestFP = " ",
                    FingerprintSaveMode = FingerPrintSaveMode.InDirectoryWithAutomaticName, PathToSaveTheNewFingerprint = TestFolder.Make() }, "The String request Fingerprint is empty"),
                Tuple.Create(2, (SecurityServiceOperation)new DecreaseLicenseAvailableAuthorization { LicenseId = -1 }, "License Id -1 is not valid"),
                // An operation of another kind than the method number asks for is not run: the file comes back unanswered.
                Tuple.Create(4, (SecurityServiceOperation)new ValidateBaseCode { BaseCodePiece = "AAAA" }, ""),
            };
            foreach (var c in cases)
            {
                bool executed;
                SecurityServiceOperation result = RunLicenceOperation(c.Item2, c.Item1, out executed);
                Assert.True(executed, "method " + c.Item1);
                Assert.False(result.Result, "method " + c.Item1);
                // The answer comes back as the same operation type that was sent, even when it is
                // refused before reaching the service.
                Assert.IsType(c.Item2.GetType(), result);
                if (c.Item3.Length == 0)
                    Assert.Equal("", result.ReturnMessage);
                else
                    Assert.Contains(c.Item3, result.ReturnMessage);
            }
        }

        [Fact]
        public void UnknownLicenceMethodNumberFails()
        {
            bool executed;
            // Method 8 lies beyond 1 to 7. The call is not executed and the file comes back with
            // no message.
            SecurityServiceOperation result = RunLicenceOperation(new KillCode { StringRequestFP = "REQUEST" }, 8, out executed);
            Assert.False(executed);
            Assert.Equal("", result.ReturnMessage);
        }

        [Fact]
        public void LicenceClientPassportCheckReportsNoLicence()
        {
            var client = new garviNix.cysaRel.LicenseClient(false, garviNix.cysaRel.PlatformType.ACA);
            // The share-service address is fixed in ShareRequests; the client is pointed at the licence stand-in.
            string licenceService = new Uri(zenraVio.Settings.ConnectionSettingsManager.Instance.BelmeVelHttpLink).GetLeftPart(UriPartial.Authority);
            // Reusing the process-wide certificate callback lets the RestSharp client accept the
            // same certificate as the process's other HTTPS clients.
            client.ShareRequests.SharerestClient = new RestSharp.RestClient(new RestSharp.RestClientOptions(licenceService)
                { RemoteCertificateValidationCallback = System.Net.ServicePointManager.ServerCertificateValidationCallback });
            garviNix.cysaRel.SecurityPermit permit = client.GetSecurityPermit(new garviNix.cysaRel.AppInfo { PlatformCode = "ACA", ProductName = "garviNix26" });
            Assert.False(permit.IsValid);
            Assert.Contains("no security passport", permit.IsInvalidReason);
            Assert.Empty(permit.AllowedModules);
            Assert.False(garviNix.cysaRel.SecurityPortal.IsPassportKeyCreated());
        }
    }
}
