using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using syveZo;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Licensing;
using Xunit;

namespace Galvatec.Tests
{
    /// <summary>
    /// The licence registrator (017), the support tools (040) and the office-package selection of 049.
    /// Their windows are WPF, so their logic below the windows is tested.
    /// </summary>
    public class RegistratorTests
    {
        /// <summary>
        /// Runs LicRegArgs.GetLicRegArgs() (what syveZo's App() reads first) in a small program compiled
        /// beside a copy of out/, since the arguments come from the process command line.
        /// </summary>
        static string ReadLicRegArgs(string args)
        {
            string dir = ProgramProcess.LinkOut(Path.Combine(TestFolder.Make(), "bin"));
            string probe = Path.Combine(dir, "LicRegArgsProbe.exe");
            CompilerResults cr = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { Path.Combine(dir, "syveZo.exe"), Path.Combine(dir, "Galvatec.dll") }, probe) { GenerateExecutable = true },
                "class P { static void Main() { var a = syveZo.LicRegArgs.GetLicRegArgs(); System.Console.WriteLine(a == null ? \"none\" : " +
                "string.Join(\"|\", a.ProductName, a.ProductDisplayName, a.ProductVersionInstallationDirPath, a.FingerprintDirPath, a.IsProcessControlledByCaller, a.ShowStartDialog, a.TwoLetterISOLanguageName)); } }");
            Assert.False(cr.Errors.HasErrors);
            var info = new ProcessStartInfo("mono", "\"" + probe + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output.Trim();
            }
        }

        [Fact]
        public void RegistratorReadsNamedAndPositionalArguments()
        {
            string install = TestFolder.Make();
            string fp = TestFolder.Make();
            Assert.Equal("Wall|Wall 26|" + install + "|" + fp + "|True|False|de",
                ReadLicRegArgs("-pn:Wall \"-pdn:Wall 26\" -pvidp:" + install + " -fpdp:" + fp + " -cbc:true -ssd:false -la:de"));
            // The old positional form: name, installation folder, display name, two flags, language;
            // the fingerprint folder is the installation folder.
            Assert.Equal("Wall|Wall 26|" + install + "|" + install + "|True|False|de",
                ReadLicRegArgs("Wall " + install + " \"Wall 26\" true false de"));
            // An installation folder that does not exist is dropped, and a flag that is no boolean is false.
            Assert.Equal("Wall||||False|False|", ReadLicRegArgs("Wall /no/such/folder \"\" maybe"));
            Assert.Equal("none", ReadLicRegArgs(""));
        }

        static LicenseRegistration NewLicenseRegistration(string install, CPSubVersion cpsv)
        {
            var product = new Product(1, "Wall", "Wall", false, "", true);
            var licReg = new LicenseRegistration(product, cpsv,
                "Acme", "jo@acme.example", "Jo", "555", null, "AAAA-BBBB", new List<string>(), "");
            licReg.SetProductVersionInstallationDirPath(install);
            // A product version for no AutoCAD version: the request is composed without the local database.
            licReg.SetProductAcadVersionAssociated(new ProductAcadVersion(1, product, null));
            return licReg;
        }

        [Fact]
        public void OnlineLicenceOperationsAreRefused()
        {
            string install = TestFolder.Make();
            var manager = galvatecAppRegistrationManager.Instance;
            int licenseId = 7;
            string msg = "";
            // The fingerprint stand-in makes no request bitmap; the cancelled folder prompt ends the request.
            var closer = new ModalCloser();
            Assert.False(closer.Run(() => manager.RegisterLicenseOnline(NewLicenseRegistration(install, null), ref licenseId, ref msg)));
            Assert.Equal(-1, licenseId);
            Assert.Contains("String Request FingerPrint could not be created", msg);
            Assert.Contains("Request Fingerprint could not be composed", msg);

            licenseId = 7;
            Assert.False(closer.Run(() => manager.ExtendLicenseOnline(NewLicenseRegistration(install, null), ref licenseId, ref msg)));
            Assert.Equal(-1, licenseId);
            Assert.Contains("String Request FingerPrint could not be created", msg);
            Assert.Empty(Directory.GetFiles(install, "fingerprint.bmp"));

            // Without a kill code the unauthorization stops before any request, with the reason; the fingerprint stays.
            File.WriteAllText(Path.Combine(install, "FINGERPRINT.BMP"), "");
            var cpsv = new CPSubVersion(install, null, softVersionType.Release, "Wall");
            Assert.False(manager.UnregisterLicenseOnline(NewLicenseRegistration(install, cpsv), ref msg));
            Assert.NotEmpty(msg);
            Assert.True(File.Exists(Path.Combine(install, "FINGERPRINT.BMP")));
        }

        [Fact]
        public void RegistratorFindsNoLicenceInTheFingerprintOfTheInstallation()
        {
            // What WndStart and WndRegistration show: licence id and days left from the installation's fingerprint.
            string install = TestFolder.Make();
            var manager = galvatecAppRegistrationManager.Instance;
            string msg = "";
            Assert.Null(manager.GetFingerprintFileInfo(install, ref msg));
            Assert.Contains("There is no any fingerprint file", msg);

            using (var bmp = new System.Drawing.Bitmap(16, 16))
                bmp.Save(Path.Combine(install, "FINGERPRINT.BMP"), System.Drawing.Imaging.ImageFormat.Bmp);
            Assert.Equal(Path.Combine(install, "FINGERPRINT.BMP"), manager.GetFingerprintFileInfo(install, ref msg).FullName);
            // The fingerprint library does not take the file: no licence id, no days left.
            int licenseId = 7;
            Assert.Equal(0, manager.GetLicenseRemainingDaysFromFingerprint(install, ref licenseId));
            Assert.Equal(-1, licenseId);
            Assert.Equal(-1, manager.GetLicenseId(install));
            Assert.Equal(0, manager.GetLicenseRemainingDaysFromFingerprint(""));
        }

        [Fact]
        public void SupportToolsTakeTheProductFolderForDebugFromTheirParentFolder()
        {
            // calsaTra looks for the text file in the nearest folder named calsaTra around its own file.
            string dir = Directory.CreateDirectory(Path.Combine(TestFolder.Make(), "calsaTra", "bin")).FullName;
            File.Copy(Path.Combine(WebStandIn.OutDir, "calsaTra.exe"), Path.Combine(dir, "calsaTra.exe"));
            MethodInfo getDebugDir = Assembly.LoadFrom(Path.Combine(dir, "calsaTra.exe")).GetType("calsaTra.AppArgs").GetMethod("GetProductDirPath_ForDebug");
            Assert.Equal("", getDebugDir.Invoke(null, null));
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(dir), "ProductDirPath To Use In Debug Mode.txt"), "/products/Make26");
            Assert.Equal("/products/Make26", getDebugDir.Invoke(null, null));
        }

        [Fact]
        public void OfficePackagesAreSelectedByOfficePackageId()
        {
            // OfficePacksAndModules lists the wrappers of its dictionary and selects them by office-package id.
            var package = new Package(2, "Walls");
            var wrappers = new Dictionary<int, OfficePackageWrapper>
            {
                { 3, new OfficePackageWrapper(new OfficePackage(30, null, package), false) },
                { 1, new OfficePackageWrapper(new OfficePackage(10, null, package), false) },
            };
            ObservableCollection<OfficePackageWrapper> oc = Utilities.GetObsColFromDic<OfficePackageWrapper, int>(wrappers);
            Assert.Equal(new[] { 30, 10 }, new[] { oc[0].OfficePackageAssociated.Id, oc[1].OfficePackageAssociated.Id });
            Assert.Same(wrappers[1], OfficePackageManager.Instance.GetOfficePackageWrapperByIdFromObsCol(oc, 10));
            Assert.Null(OfficePackageManager.Instance.GetOfficePackageWrapperByIdFromObsCol(oc, 1));
            Assert.Empty(Utilities.GetObsColFromDic<OfficePackageWrapper, int>(null));
        }
    }
}
