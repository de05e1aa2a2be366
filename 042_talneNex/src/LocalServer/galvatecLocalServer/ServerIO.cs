using System;
using System.Collections;
using System.IO;
using talneNex;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Updating;

namespace galvatecLocalServer
{
    /// <summary>
    /// Copies the installed products' downloaded packages to a local server share in the layout
    /// that ProductManager.GetLocalServerProducts reads: &lt;share&gt;\&lt;product&gt;\DisplayName file,
    /// InstallationSupportFiles folder and one folder per version with its version file and zips.
    /// Progress goes to the main window through the delegates.
    /// </summary>
    public class ServerIO
    {
        public string tempDirectory = "";
        public string TargetDirectory = "";

        public talneNex.SetStringDelegate delegateShowInStatusBar;
        public talneNex.NotifyDelegate delegateNotify;
        public talneNex.VoidDelegate delegatePerformStep;
        public talneNex.VoidDelegate delegateResetProgressBar;
        public talneNex.SetIntValueDelegate delegateSetProgressStep;
        public talneNex.SetIntValueDelegate delegateSetProgressMaximum;
        public talneNex.VoidDelegate delegateInitizializeDlgAfterUploadServer;

        public void UploadCustomerProducts()
        {
            // The flag stays set for the whole run and is cleared in the finally block, so it is
            // reset even when an upload fails.
            DlgMain.UploadingToLocalServer = true;
            try
            {
                // An empty tempDirectory means the zips come from the product updates download
                // directory.
                string strSourceDir = string.IsNullOrEmpty(tempDirectory)
                    ? ProductUpdatesManager.Instance.LocalDownloadDirectoryPath
                    : tempDirectory;
                // A missing source directory gives no zips, so product and version folders and
                // their files are still written but nothing is copied.
                string[] arZips = Directory.Exists(strSourceDir)
                    ? Directory.GetFiles(strSourceDir, "*.zip", SearchOption.AllDirectories)
                    : new string[0];

                Hashtable htProducts = CustomerProduct.GetCustomerProductsInstalled;
                delegateResetProgressBar?.Invoke();
                // The maximum is at least 1 so the progress bar gets a valid range when no product
                // is installed.
                delegateSetProgressMaximum?.Invoke(Math.Max(1, htProducts.Count));
                delegateSetProgressStep?.Invoke(1);

                foreach (CustomerProduct cp in htProducts.Values)
                {
                    delegateShowInStatusBar?.Invoke(Translator.TM("|Uploading to local server:| ") + cp.DisplayName);
                    UploadCustomerProduct(cp, strSourceDir, arZips);
                    delegatePerformStep?.Invoke();
                }

                delegateNotify?.Invoke(string.Format(Translator.TM("|The products were uploaded to the local server '{0}'.|"), TargetDirectory));
            }
            catch (Exception ex)
            {
                delegateNotify?.Invoke(zenraVio.Utilities.GetExceptionMsg(ex));
            }
            finally
            {
                DlgMain.UploadingToLocalServer = false;
                delegateShowInStatusBar?.Invoke("");
                delegateResetProgressBar?.Invoke();
                delegateInitizializeDlgAfterUploadServer?.Invoke();
            }
        }

        private void UploadCustomerProduct(CustomerProduct cp, string strSourceDir, string[] arZips)
        {
            string strProductDir = TargetDirectory + "\\" + cp.Name;
            Directory.CreateDirectory(strProductDir + "\\" + ProductManager.Instance.InstallationSupportFilesDirectoryName);
            File.WriteAllText(strProductDir + "\\" + ProductManager.Instance.ProductDisplayNameFileName, cp.DisplayName);

            foreach (CPSubVersion cpsv in cp.GetCPSubVersions.Values)
            {
                // Subversions without version info or download location name get no folder, but
                // the product folder and display name file are still written.
                if (cpsv == null || cpsv.VersionInfo == null || string.IsNullOrEmpty(cpsv.DownLocName))
                    continue;

                string strVersionDir = strProductDir + "\\" + cpsv.DownLocName;
                Directory.CreateDirectory(strVersionDir);
                File.WriteAllText(strVersionDir + "\\" + ProductManager.Instance.ProductVersionFileName, cpsv.VersionInfo.FullVersion);

                // Every zip found under the source directory goes into every version folder, not
                // only the zips of that version.
                foreach (string strZip in arZips)
                {
                    // This keeps the zip's path below the source directory, e.g. source "C:\dl"
                    // and zip "C:\dl\a\p.zip" give strVersionDir + "\a\p.zip".
                    string strTarget = strVersionDir + strZip.Substring(strSourceDir.Length);
                    Directory.CreateDirectory(Path.GetDirectoryName(strTarget));
                    // Overwriting lets a repeated upload replace existing zips.
                    File.Copy(strZip, strTarget, true);
                    delegateNotify?.Invoke(Translator.TM("|Uploaded:| ") + strTarget);
                }
            }
        }
    }
}
