using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using syveZo.Notification;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Licensing;
using zenraVio.Registration;

namespace syveZo.UI
{
    /// <summary>
    /// The registration window: licence state of one product version read from its fingerprint, the
    /// customer data, and the online operations of galvatecAppRegistrationManager (authorize, autorenew,
    /// unauthorize) and the activation-code request mail of NotificationManager.
    /// </summary>
    public partial class WndRegistration : Window
    {
        #region Variables

        /// <summary>
        /// Null when opened without arguments, until the customer picks a product version.
        /// </summary>
        private LicRegArgs m_LicRegArgs;
        private CustomerProduct m_CustomerProduct;
        private CPSubVersion m_CPSubVersion;
        /// <summary>
        /// -1 means no licence was read. Extend and unauthorize are enabled only for ids above 0.
        /// </summary>
        private int m_iLicenseId = -1;

        #endregion

        public WndRegistration(LicRegArgs licRegArgs)
        {
            InitializeComponent();

            m_LicRegArgs = licRegArgs;

            Initialize();
        }

        #region Public methods

        /// <summary>
        /// Shows the window modally. Opened from the start dialog, that dialog stays the main window;
        /// otherwise this window is the application's main window.
        /// </summary>
        public void OpenDialog(bool bOpenedFromStartDialog)
        {
            // Application.Current is null when no WPF Application runs; the main window is then
            // left unset.
            if (!bOpenedFromStartDialog && Application.Current != null)
                Application.Current.MainWindow = this;

            // Blocks until the window closes.
            ShowDialog();
        }

        #endregion

        #region Private methods

        private string Caption
        {
            get { return LicenseRegistrationManager.Instance.GarviNixLicenseRegistratorDisplayName; }
        }

        private void Initialize()
        {
            Title = Caption;
            txbBaseCodeDescription.Text = galvatecAppRegistrationManager.Instance.GetBaseCodeDescriptionMsg();

            // Without arguments the customer picks one of the installed product versions.
            if (m_LicRegArgs == null)
            {
                FillProductVersions();
                return;
            }

            LoadProductVersion();
        }

        private void FillProductVersions()
        {
            txbProduct.Visibility = Visibility.Collapsed;
            cmbProductVersion.Visibility = Visibility.Visible;

            // A null table leaves the combo empty.
            Hashtable htCustProducts = CustomerProduct.GetCustomerProductsInstalled;
            if (htCustProducts == null)
                return;

            foreach (CustomerProduct cp in htCustProducts.Values.OfType<CustomerProduct>())
            {
                // Products without sub-versions add no entries.
                if (cp.GetCPSubVersions == null)
                    continue;
                foreach (CPSubVersion cpsv in cp.GetCPSubVersions.Values.OfType<CPSubVersion>())
                    cmbProductVersion.Items.Add(new KeyValuePair<string, LicRegArgs>(cp.DisplayName + " - " + cpsv.InstallPath,
                        new LicRegArgs(cp.Name, cpsv.InstallPath, cp.DisplayName, false, false, SettingsManager.Instance.TwoLetterISOLanguageName)));
            }
        }

        private void LoadProductVersion()
        {
            txbProduct.Text = m_LicRegArgs.ProductDisplayNameAndVersionWithTitles;

            m_CustomerProduct = CustomerProduct.GetCustomerProduct(m_LicRegArgs.ProductName);
            // Reset so a previous selection's sub-version does not survive when no install path
            // matches.
            m_CPSubVersion = null;
            if (m_CustomerProduct != null && m_CustomerProduct.GetCPSubVersions != null)
                m_CPSubVersion = m_CustomerProduct.GetCPSubVersions.Values.OfType<CPSubVersion>().FirstOrDefault(
                    cpsv => string.Compare(cpsv.InstallPath, m_LicRegArgs.ProductVersionInstallationDirPath, true) == 0);

            // Remaining days and licence id from the fingerprint of the product version
            m_iLicenseId = -1;
            int iRemainingDays = galvatecAppRegistrationManager.Instance.GetLicenseRemainingDaysFromFingerprint(m_LicRegArgs.FingerprintDirPath, ref m_iLicenseId);

            // Id 1234 with 30 days gives "1234 (30 days remaining)" before translation. Without an
            // id the text is empty.
            txbLicenseId.Text = m_iLicenseId > 0 ? m_iLicenseId + " (" + string.Format(Translator.TM("|{0} days remaining|"), iRemainingDays) + ")" : "";
            txbStatus.Text = galvatecAppRegistrationManager.Instance.GetLicenseSatus(m_LicRegArgs).ToString();
            // Depends on the text set just above, so it must come after it.
            btnShowFingerprint.Visibility = galvatecAppRegistrationManager.Instance.GetDisplayFingerprintInfoButtonVisibility(txbLicenseId.Text);

            // Customer data saved with the last registration, else the data of the fingerprint
            LicenseRegistration licReg = galvatecAppRegistrationManager.Instance.GetLicenseRegistrationFromFingerprintDirPath(m_CustomerProduct, m_LicRegArgs.ProductVersionInstallationDirPath);
            if (licReg == null)
                licReg = galvatecAppRegistrationManager.Instance.GetLicenseRegistrationDataFromFingerprint(m_LicRegArgs.FingerprintDirPath);
            // When neither source yields data, the customer fields keep their previous contents.
            if (licReg != null)
            {
                txtCustomerName.Text = licReg.CustomerName;
                txtContact.Text = licReg.Contact;
                txtMailAddress.Text = licReg.CustomerMailAddress;
                txtPhoneNumbers.Text = licReg.PhoneNumbers;
            }

            // Authorize is not gated; only these two need an existing licence id.
            btnUnauthorize.IsEnabled = m_iLicenseId > 0;
            btnExtend.IsEnabled = m_iLicenseId > 0;
        }

        private LicenseRegistration GetLicenseRegistrationFromWindow()
        {
            // Built fresh from the current field contents on every call.
            LicenseRegistration licReg = new LicenseRegistration(m_CustomerProduct, m_CPSubVersion,
                txtCustomerName.Text, txtMailAddress.Text, txtContact.Text, txtPhoneNumbers.Text,
                null, txtBaseCode.Text, new List<string>(), "");
            licReg.SetProductVersionInstallationDirPath(m_LicRegArgs.ProductVersionInstallationDirPath);
            licReg.SetHardwareNameIfThereIsAUniqueOne();
            return licReg;
        }

        private void ShowResult(bool bResult, string strSuccessMsg, string strReturnMsg)
        {
            MessageBox.Show(bResult ? strSuccessMsg : strReturnMsg, Caption, MessageBoxButton.OK,
                bResult ? MessageBoxImage.Information : MessageBoxImage.Warning);
            // On success, reloading refreshes the id, status and button states; on failure the
            // window is left as it was.
            if (bResult)
                LoadProductVersion();
        }

        private void RunWithWaitCursor(Action action)
        {
            // The previous cursor is restored even if the action throws.
            Cursor cursor = Cursor;
            try
            {
                Cursor = Cursors.Wait;
                action();
            }
            finally
            {
                Cursor = cursor;
            }
        }

        #endregion

        #region Events

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // An application-wide override cursor would hide the window's own cursor, including
            // the wait cursor set by RunWithWaitCursor.
            Mouse.OverrideCursor = null;
            if (ProcessNotifier.Instance.StartingAppDlgHasBeenShown)
                ProcessNotifier.Instance.TriggerProcessRunningFinished();
            Activate();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
                Process.Start(new ProcessStartInfo(SettingsManager.Instance.AcadHelpHttpLink) { UseShellExecute = true });
        }

        private void cmbProductVersion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores a cleared selection.
            if (!(cmbProductVersion.SelectedItem is KeyValuePair<string, LicRegArgs>))
                return;

            m_LicRegArgs = ((KeyValuePair<string, LicRegArgs>)cmbProductVersion.SelectedItem).Value;
            // Set on the shared entry object, so the flag stays on for that combo item.
            m_LicRegArgs.ProductAndVersionSelectedWereSelectedByCustomer = true;
            LoadProductVersion();
        }

        private void btnAuthorize_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is selected yet when opened without arguments.
            if (m_LicRegArgs == null)
                return;
            RunWithWaitCursor(() =>
            {
                // The id returned here is unused; after success, LoadProductVersion reads it from
                // the fingerprint again.
                int iLicenseId = -1;
                string strReturnMsg = "";
                bool bResult = galvatecAppRegistrationManager.Instance.RegisterLicenseOnline(GetLicenseRegistrationFromWindow(), ref iLicenseId, ref strReturnMsg);
                ShowResult(bResult, Translator.TM("|The License has been authorized.|"), strReturnMsg);
            });
        }

        private void btnExtend_Click(object sender, RoutedEventArgs e)
        {
            if (m_LicRegArgs == null)
                return;
            RunWithWaitCursor(() =>
            {
                int iLicenseId = -1;
                string strReturnMsg = "";
                bool bResult = galvatecAppRegistrationManager.Instance.ExtendLicenseOnline(GetLicenseRegistrationFromWindow(), ref iLicenseId, ref strReturnMsg);
                ShowResult(bResult, Translator.TM("|The License has been auto renewed.|"), strReturnMsg);
            });
        }

        private void btnUnauthorize_Click(object sender, RoutedEventArgs e)
        {
            if (m_LicRegArgs == null)
                return;
            // Anything but Yes cancels before any online call is made.
            if (MessageBox.Show(Translator.TM("|Do you want to unauthorize the License of this Product Version?|"), Caption,
                    MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            RunWithWaitCursor(() =>
            {
                string strReturnMsg = "";
                bool bResult = galvatecAppRegistrationManager.Instance.UnregisterLicenseOnline(GetLicenseRegistrationFromWindow(), ref strReturnMsg);
                ShowResult(bResult, Translator.TM("|The License has been unauthorized.|"), strReturnMsg);
            });
        }

        private void btnRequestActivationCode_Click(object sender, RoutedEventArgs e)
        {
            if (m_LicRegArgs == null)
                return;
            RunWithWaitCursor(() =>
            {
                LicenseRegistration licReg = GetLicenseRegistrationFromWindow();
                // Uses the licence id from the last load, which is -1 when none was read.
                ActivationRequest activationRequest = new ActivationRequest(m_CustomerProduct, m_CPSubVersion, licReg.CustomerName,
                    licReg.CustomerMailAddress, licReg.Contact, licReg.PhoneNumbers, licReg.Office, m_iLicenseId);
                string strReturnMsg = "";
                bool bResult = NotificationManager.Instance.SendActivationRequestMail(activationRequest, ref strReturnMsg);
                // No reload follows, since the licence itself is unchanged.
                MessageBox.Show(bResult ? Translator.TM("|The Activation Request has been sent.|") : strReturnMsg, Caption);
            });
        }

        private void btnShowFingerprint_Click(object sender, RoutedEventArgs e)
        {
            string strReturnMsg = "";
            // The message is shown only when the viewer could not display the fingerprint.
            if (!galvatecAppRegistrationManager.Instance.DisplayFingerprintInFPViewer(m_LicRegArgs.FingerprintDirPath, ref strReturnMsg))
                MessageBox.Show(strReturnMsg, Caption);
        }

        private void btnSupport_Click(object sender, RoutedEventArgs e)
        {
            galvatecAppRegistrationManager.Instance.ContactGarvinixSupport();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion
    }
}
