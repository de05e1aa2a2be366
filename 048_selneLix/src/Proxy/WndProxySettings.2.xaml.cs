/*
 * Dialog that edits proxy settings. The constructor fills the fields from zenraVio.Proxy, and the
 * checkbox handlers show or hide the grid rows for the proxy data and the credentials. Test
 * validates the fields and then probes the proxy. OK runs that test only when the proxy is
 * enabled, then writes the values through GalvatecIO.SetProxySettingsInReg. Message text travels
 * up through ref strings from ValidateProxySettingsInfo to TestProxyConnection to
 * SaveProxySettings, and the button handlers show it in a message box. The port box discards
 * keystrokes that are not digits or non-text keys.
 */
using zenraVio;
using zenraVio.WPF.CustomizedUIElements;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace selneLix.Proxy
{
    /// <summary>
    /// Interaction logic for WndProxySettings.xaml
    /// </summary>
    public partial class WndProxySettings : Window
    {
        public WndProxySettings()
        {
            InitializeComponent();

            // This must run after InitializeComponent, because it writes into controls that are
            // created there.
            LoadProxySettings();
        }

        void LoadProxySettings()
        {
            cbEnableProxy.IsChecked = zenraVio.Proxy.ProxyEnable;
            txtProxyHost.Text = zenraVio.Proxy.ProxyHost;

            // A port of zero or less leaves the box empty instead of showing "0". Validation then
            // reports the port as missing.
            if (zenraVio.Proxy.ProxyPort > 0)
                txtProxyPort.Text = zenraVio.Proxy.ProxyPort.ToString();

            cbUseAnonymousUser.IsChecked = zenraVio.Proxy.UseAnonymousUser;
            txtProxyUsername.Text = zenraVio.Proxy.ProxyUserName;
            txtProxyPassword.Text = zenraVio.Proxy.ProxyPassword;
            txtProxyDomain.Text = zenraVio.Proxy.ProxyDomain;
        }

        /// <summary>
        /// Each missing field appends a "\n- " line, so a missing host and port give "\n- host\n-
        /// port". Any appended text makes the result false. A username is needed only when the
        /// anonymous box is explicitly unchecked. The port is checked only for being non-empty.
        /// </summary>
        bool ValidateProxySettingsInfo(ref string strErrorMsg)
        {
            strErrorMsg = "";

            if (txtProxyHost.Text.Length == 0)
                strErrorMsg += "\n- " + Translator.TM("|Enter the Proxy Host|");

            if (txtProxyPort.Text.Length == 0)
                strErrorMsg += "\n- " + Translator.TM("|Enter the Proxy Port|");

            if (cbUseAnonymousUser.IsChecked == false && txtProxyUsername.Text.Length == 0)
                strErrorMsg += "\n- " + Translator.TM("|Enter the Proxy Username|");

            if (strErrorMsg.Length > 0)
                return false;

            return true;
        }

        /// <summary>
        /// If validation fails, this returns false with a header followed by the validation list,
        /// and the proxy is never contacted. Otherwise it always sets a success or failure message.
        /// The connection error is appended after blank lines only when IsProxyConnectionValid
        /// filled one in.
        /// </summary>
        bool TestProxyConnection(ref string strReturnMsg)
        {
            strReturnMsg = "";

            string strValidationErrorMsg = "";

            if (!ValidateProxySettingsInfo(ref strValidationErrorMsg))
            {
                strReturnMsg = Translator.TM("|Please review the following information|:\n") + strValidationErrorMsg;

                return false;
            }

            string strConnectionErrorMsg = "";

            if (zenraVio.Proxy.IsProxyConnectionValid(txtProxyHost.Text, txtProxyPort.Text, cbUseAnonymousUser.IsChecked.Value, txtProxyUsername.Text, txtProxyPassword.Text, txtProxyDomain.Text, ref strConnectionErrorMsg))
            {
                strReturnMsg = Translator.TM("|The application connected successfuly to the proxy.|");

                return true;
            }
            else
            {
                strReturnMsg = Translator.TM("|The application could not connect to the proxy.|");

                if (strConnectionErrorMsg.Length > 0)
                    strReturnMsg += "\n\n" + Translator.TM("|Error|: ") + "\n\n" + strConnectionErrorMsg;
            }

            return false;
        }

        /// <summary>
        /// When the proxy is disabled the connection test is skipped, so settings can be saved with
        /// empty fields; the disabled flag and the current text are still written. If the test
        /// fails, strReturnMsg keeps the test's message.
        /// </summary>
        bool SaveProxySettings(ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (cbEnableProxy.IsChecked == true && !TestProxyConnection(ref strReturnMsg))
                return false;

            if (!GalvatecIO.SetProxySettingsInReg
                (
                    cbEnableProxy.IsChecked.Value,
                    txtProxyHost.Text,
                    txtProxyPort.Text,
                    cbUseAnonymousUser.IsChecked.Value,
                    txtProxyUsername.Text,
                    txtProxyPassword.Text,
                    txtProxyDomain.Text
                ))
            {
                strReturnMsg = Translator.TM("|The Proxy Settings could not be saved in the registry.|");

                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps the flag to Visible or Collapsed and has UIElementManager apply it to the row
        /// holding grdData inside grdProxySettings.
        /// </summary>
        void SetProxySettingsDataFieldsVisibility(bool bIsVisible)
        {
            Visibility enumDataVisibility = Visibility.Collapsed;

            if(bIsVisible)
                enumDataVisibility = Visibility.Visible;

            UIElementManager.Instance.SetVisibilityToUIElementRowInGrid(grdProxySettings, grdData, enumDataVisibility);
        }

        private void cbEnableProxy_Checked(object sender, RoutedEventArgs e)
        {
            SetProxySettingsDataFieldsVisibility(true);
        }

        private void cbEnableProxy_Unchecked(object sender, RoutedEventArgs e)
        {
            SetProxySettingsDataFieldsVisibility(false);
        }

        void SetCredentialsFieldsVisibility(bool bIsVisible)
        {
            Visibility enumDataVisibility = Visibility.Collapsed;

            if (bIsVisible)
                enumDataVisibility = Visibility.Visible;

            UIElementManager.Instance.SetVisibilityToUIElementRowInGrid(grdInternalData, grdCredentials, enumDataVisibility);
        }

        /// <summary>
        /// The logic is inverted here: checking anonymous hides the credential fields, and
        /// unchecking shows them.
        /// </summary>
        private void cbUseAnonymousUser_Checked(object sender, RoutedEventArgs e)
        {
            SetCredentialsFieldsVisibility(false);
        }

        private void cbUseAnonymousUser_Unchecked(object sender, RoutedEventArgs e)
        {
            SetCredentialsFieldsVisibility(true);
        }

        /// <summary>
        /// The fallback texts apply only when TestProxyConnection leaves the message empty. Success
        /// shows an Asterisk icon and failure shows a Warning icon.
        /// </summary>
        private void btnTestProxySettings_Click(object sender, RoutedEventArgs e)
        {
            string strReturnMsg = "";

            if(TestProxyConnection(ref strReturnMsg))
            {
                if (string.IsNullOrEmpty(strReturnMsg))
                    strReturnMsg = Translator.TM("|The Application connected to the Proxy successfuly.|");

                MessageBox.Show(strReturnMsg, System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                return;
            }

            if (string.IsNullOrEmpty(strReturnMsg))
                strReturnMsg = Translator.TM("|The Application could not connect to the Proxy.|");

            MessageBox.Show(strReturnMsg, System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            string strErrorMsg = "";

            // On failure the dialog stays open with the fields unchanged, so the user can correct
            // them and press OK again.
            if (!SaveProxySettings(ref strErrorMsg))
            {
                MessageBox.Show(strErrorMsg, System.Windows.Forms.Application.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning);

                return;
            }

            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Allows digits from both the top row and the numpad, plus keys that insert no text:
        /// navigation, editing, modifiers, Tab, Enter and Escape. This keeps focus changes and
        /// shortcuts working. WPF reports Key.System while Alt is held.
        /// </summary>
        bool IsKeyValidToSetNumber(Key key)
        {
            if
            (
                (key >= Key.D0 && key <= Key.D9) || 
                (key >= Key.NumPad0 && key <= Key.NumPad9) ||
                key == Key.Escape ||
                key == Key.Tab ||
                key == Key.CapsLock ||
                key == Key.LeftShift ||
                key == Key.LeftCtrl ||
                key == Key.LWin ||
                key == Key.LeftAlt ||
                key == Key.RightAlt ||
                key == Key.RightCtrl ||
                key == Key.RightShift ||
                key == Key.Left ||
                key == Key.Up ||
                key == Key.Down ||
                key == Key.Right ||
                key == Key.Enter ||
                key == Key.Delete ||
                key == Key.Back ||
                key == Key.System
            )
                return true;
            
            return false;
        }

        private void txtProxyPort_KeyDown(object sender, KeyEventArgs e)
        {
            if (e == null)
                return;

            // Marking the event handled stops the key from reaching the text box, so the character
            // is not typed.
            if (!IsKeyValidToSetNumber(e.Key))
            {
                e.Handled = true;
                return;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
