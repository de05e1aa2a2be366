using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using lordaLio.galvatecFPWrapper;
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
    }
}
