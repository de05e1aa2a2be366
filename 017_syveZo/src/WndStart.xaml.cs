/*
 * Start window that shows the product's license status with guidance text and lets the user open
 * the registration dialog or a learn-more page. Opening the dialog first starts ProcessNotifier's
 * progress window on a separate STA thread. It waits until that window is being shown, checks the
 * internet connection and then opens WndRegistration modally. When a window of this type loads, it
 * closes any progress window still showing.
 */
using System;
using zenraVio;
using zenraVio.Licensing;
using System.Windows;
using System.Threading;

namespace syveZo
{
    /// <summary>
    /// Interaction logic for WndStart.xaml
    /// </summary>
    public partial class WndStart : Window
    {
        #region Variables

        private LicRegArgs m_LicRegArgs;
        #endregion


        public WndStart(LicRegArgs licRegArgs)
        {
            InitializeComponent();

            this.Topmost = true;

            m_LicRegArgs = licRegArgs;

            Initialize();
        }


        #region Private methods

        /// <summary>
        /// Builds the text from the cached arguments and the current license status; null arguments
        /// or any status other than the four handled leave the info text empty.
        /// </summary>
        private void NotifyLicenseStatusAndProcedure()
        {
            txbInfo.Text = "";

            var licRegArgs = LicRegArgs.GetLicRegArgs();
            if (licRegArgs == null)
                return;

            var licenseStatus = galvatecAppRegistrationManager.Instance.GetLicenseSatus();
            string strMsg = String.Format(Translator.TM("|The '{0}' product status is '{1}'.|"), licRegArgs.ProductDisplayName,
                licenseStatus.ToString());

            // Shared guidance for both NotAuthorized and Unknown.
            string strInfo1 = Translator.TM("|Your garvinix product is not registered or you have an evaluation version (Free Mode) and therefore it has limitations.|") + "\n\n" +
                    Translator.TM("|To learn more about the premium version and its benefits, pick the ‘Learn more’ button|") + "\n\n" +
                    Translator.TM("|In order to get the premium version, click on the ‘Manage License’ button.|");
            string strInfo2 = Translator.TM("|In the License Registrator you can press F1 to get access to the online help to manage your license.|");

            if (licenseStatus == LicenseStatus.Authorized)
            {
                strMsg += "\n\n" + Translator.TM(
                    "|You can click the 'Manage License' button to check your license.|");
            }
            else if (licenseStatus == LicenseStatus.NotAuthorized)
            {
                strMsg += "\n\n" + strInfo1;
            }
            else if (licenseStatus == LicenseStatus.AutoRenewNotEnable)
            {
                strMsg += "\n\n" + Translator.TM("|You need to autorenew your license. You can click the 'Learn More' button to get more details about how to autorenew and the terms and conditions.|") + "\n\n" +
                    Translator.TM("|If you decide to autorenew, please click the 'Manage License' button.|") + "\n\n" +
                    Translator.TM("|In the License Registrator dialog, click the 'Autorenew current license' button.|") + "\n\n" +
                    Translator.TM("|When your license is renewed, you can use the product with the features that you have acquired.|");
            }
            else if (licenseStatus == LicenseStatus.Unknown)
            {
                strMsg += "\n\n" + strInfo1;
            }
            else
                return;

            // The F1 help hint is appended for every handled status.
            strMsg += "\n\n" + strInfo2;

            // Add the message to the TextBlock
            txbInfo.Text = strMsg;
        }


        private void Initialize()
        {
            NotifyLicenseStatusAndProcedure();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Blocks this window until the registration dialog returns, then closes it; the cursor is
        /// restored even if a step throws.
        /// </summary>
        private void RunLicenseRegistrator()
        {
            var cursor = this.Cursor;

            try
            {
                this.Cursor = System.Windows.Input.Cursors.Wait;

                // Call the process that theDLL is being loaded
                var t = new System.Threading.Thread(ProcessNotifier.Instance.ShowStartingApp);
                // The progress window is a WPF window on a new thread, which requires the
                // single-threaded apartment.
                t.SetApartmentState(ApartmentState.STA);
                t.Start();

                // Polls every millisecond until ShowProcessRunning has set its flag, so the
                // progress window is on its way before the slower work begins.
                do
                {
                    System.Threading.Thread.Sleep(1);
                }
                while (!ProcessNotifier.Instance.StartingAppDlgHasBeenShown);
                // Call the license registrator
                galvatecAppRegistrationManager.Instance.CheckInternetConnectionAndExitAppIfThereIsNoConnection(true);

                UI.WndRegistration wndSRT = new UI.WndRegistration(m_LicRegArgs);
                // Opens the registration dialog modally; the progress window is closed when a
                // window of this type finishes loading.
                wndSRT.OpenDialog(true);
            }
            finally
            {
                this.Cursor = cursor;
            }

            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = null;

            try
            {
                this.Activate();
                // Making the window topmost and then not brings it in front of other windows once
                // without keeping it above them.
                this.Topmost = true;  // important
                this.Topmost = false; // important
                this.Focus();         // important
            }
            finally
            {
                // In finally so a progress window left open by ShowStartingApp is closed even if
                // activation throws.
                if (ProcessNotifier.Instance.StartingAppDlgHasBeenShown)
                    ProcessNotifier.Instance.TriggerProcessRunningFinished();
            }

        }

        private void ShowLearnMore()
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.vendor.example/learn-more") { UseShellExecute = true });
        }
        #endregion


        #region Events

        private void btnRunLicenseRegistrator_Click(object sender, RoutedEventArgs e)
        {
            RunLicenseRegistrator();
        }

        private void btnLearnMore_Click(object sender, RoutedEventArgs e)
        {
            ShowLearnMore();
        }

        #endregion
    }
}
