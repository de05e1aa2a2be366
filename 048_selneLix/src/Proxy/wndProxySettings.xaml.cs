using zenraVio;
using zenraVio.WPF.CustomizedUIElements;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;

namespace selneLix.Proxy
{
    /// <summary>
    /// Interaction logic for wndProxySettings.xaml
    /// </summary>
    public partial class WndProxySettings : Window
    {
        public WndProxySettings()
        {
            InitializeComponent();

            // Loading runs after InitializeComponent because setting the check boxes raises their
            // Checked and Unchecked handlers, which show or hide the data rows. Those rows must
            // exist by then.
            LoadProxySettings();
        }
        /// <summary>
        /// Loads the Proxy Settings (Proxy.xxx) in the UI Elements.
        /// </summary>
        private void LoadProxySettings()
        {
            // grdData starts collapsed in the XAML. Only a true value raises Checked and shows it.
            // A false value leaves the fields hidden.
            cbEnableProxy.IsChecked = zenraVio.Proxy.ProxyEnable;
            txtProxyHost.Text = zenraVio.Proxy.ProxyHost;
            // A port of zero or less leaves the box empty, so validation asks for a port instead
            // of showing 0.
            if (zenraVio.Proxy.ProxyPort > 0)
            {
                txtProxyPort.Text = zenraVio.Proxy.ProxyPort.ToString();
            }
            // The credential fields start visible in the XAML. Setting true raises Checked and
            // hides them. Setting false on an unchecked box raises no event, so they stay visible.
            cbUseAnonymousUser.IsChecked = zenraVio.Proxy.UseAnonymousUser;
            txtProxyUsername.Text = zenraVio.Proxy.ProxyUserName;
            txtProxyPassword.Text = zenraVio.Proxy.ProxyPassword;
            txtProxyDomain.Text = zenraVio.Proxy.ProxyDomain;
        }
        /// <summary>
        /// Validates that all the parameter to conenct to the proxy are not null or empty.
        /// </summary>
        private bool ValidateProxySettingsInfo(ref string strErrorMsg)
        {
            // Each error starts with a new line, so the caller can put the list under a heading.
            strErrorMsg = "";

            if (txtProxyHost.Text.Length == 0)
            {
                strErrorMsg += "\n- " + Translator.TM("|Enter the Proxy Host|");
            }
            if (txtProxyPort.Text.Length == 0)
            {
                strErrorMsg += "\n- " + Translator.TM("|Enter the Proxy Port|");
            }
            // The user name is required only when anonymous access is off. Password and domain are
            // never required.
            if (cbUseAnonymousUser.IsChecked == false && txtProxyUsername.Text.Length == 0)
            {
                strErrorMsg += "\n- " + Translator.TM("|Enter the Proxy Username|");
            }
            if (strErrorMsg.Length > 0)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Tries to connect to the proxy with the parameters entered by the user
        /// in the screen.
        /// 
        /// Returns a message in strReturnMsg.
        /// </summary>
        private bool TestProxyConnection(ref string strReturnMsg)
        {
            strReturnMsg = "";
            string strDetail = "";
            if (!ValidateProxySettingsInfo(ref strDetail))
            {
                // Missing fields are reported before any connection is tried, so no network call
                // is made with incomplete input.
                strReturnMsg = Translator.TM("|Please review the following information|:\n") + strDetail;
                return false;
            }
            // The port goes as text, and strDetail is reused to receive the error detail from the
            // connection attempt.
            if (zenraVio.Proxy.IsProxyConnectionValid(
                        txtProxyHost.Text, txtProxyPort.Text, cbUseAnonymousUser.IsChecked.Value, txtProxyUsername.Text,
                        txtProxyPassword.Text, txtProxyDomain.Text, ref strDetail)
                )
            {
                strReturnMsg = Translator.TM("|The application connected successfuly to the proxy.|");
                return true;
            }

            strReturnMsg = Translator.TM("|The application could not connect to the proxy.|");
            // The error detail is appended only when the connection check filled it in.
            if (strDetail.Length > 0)
            {
                strReturnMsg += "\n\n" + Translator.TM("|Error|: ") + "\n\n" + strDetail;
            }

            return false;
        }
        /// <summary>
        /// Sets the Proxy Settings in the registry (Proxy.xxx).
        /// </summary>
        private bool SaveProxySettings(ref string strReturnMsg)
        {
            strReturnMsg = "";
            /// If the use enables the proxy, first try to make a connection to
            /// the proxy. If it can connect, then store the proxy settings
            /// in the registry, otherwise return with the error.
            /// 
            if (cbEnableProxy.IsChecked == true && !TestProxyConnection(ref strReturnMsg))
            {
                return false;
            }

            /// If the proxy settings are disabled or if they are enabled
            /// and the application was able to connect to the proxy, save
            /// the proxy settings in the registry.
            /// 
            if (
                    !GalvatecIO.SetProxySettingsInReg(
                        cbEnableProxy.IsChecked.Value, txtProxyHost.Text, txtProxyPort.Text,
                        cbUseAnonymousUser.IsChecked.Value, txtProxyUsername.Text, txtProxyPassword.Text,
                        txtProxyDomain.Text
                    )
                )
            {
                strReturnMsg = Translator.TM("|The Proxy Settings could not be saved in the registry.|");
                return false;
            }

            return true;
        }
        /// <summary>
        /// Sets the Visibility of the fields to enter the proxy settings.
        /// </summary>
        private void SetProxySettingsDataFieldsVisibility(bool bIsVisible)
        {
            Visibility vData = Visibility.Collapsed;
            if (bIsVisible == true)
            {
                vData = Visibility.Visible;
            }

            UIElementManager.Instance.SetVisibilityToUIElementRowInGrid(
                                                    grdProxySettings, grdData, vData
                                                );
        }
        private void cbEnableProxy_Checked(object sender, RoutedEventArgs e)
        {
            SetProxySettingsDataFieldsVisibility(true);
        }

        private void cbEnableProxy_Unchecked(object sender, RoutedEventArgs e)
        {
            SetProxySettingsDataFieldsVisibility(false);
        }
        /// <summary>
        /// Sets the Visibilty of the Fields to enter the Proxy Credentials
        /// </summary>
        private void SetCredentialsFieldsVisibility(bool bIsVisible)
        {
            Visibility vCredentials = Visibility.Collapsed;
            if (bIsVisible == true)
            {
                vCredentials = Visibility.Visible;
            }

            UIElementManager.Instance.SetVisibilityToUIElementRowInGrid(
                                                    grdInternalData, grdCredentials, vCredentials
                                                );
        }

        private void cbUseAnonymousUser_Checked(object sender, RoutedEventArgs e)
        {
            SetCredentialsFieldsVisibility(false);
        }

        private void cbUseAnonymousUser_Unchecked(object sender, RoutedEventArgs e)
        {
            SetCredentialsFieldsVisibility(true);
        }

        private void btnTestProxySettings_Click(object sender, RoutedEventArgs e)
        {
            string strMsg = "";
            if (TestProxyConnection(ref strMsg))
            {
                // This is a fallback in case the translated message comes back empty, so the box
                // never shows a blank text.
                if (strMsg.Length == 0)
                {
                    strMsg = Translator.TM("|The Application connected to the Proxy successfuly.|");
                }
                System.Windows.MessageBox.Show(strMsg, System.Windows.Forms.Application.ProductName,
                                                MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                if (strMsg.Length == 0)
                {
                    strMsg = Translator.TM("|The Application could not connect to the Proxy.|");
                }
                System.Windows.MessageBox.Show(strMsg, System.Windows.Forms.Application.ProductName,
                                                MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            string strMsg = "";
            if (SaveProxySettings(ref strMsg))
            {
                // True tells the caller the settings were saved.
                DialogResult = true;
                Close();
            }
            else
            {
                // On failure the dialog stays open with its values, so the user can correct them
                // and try again.
                System.Windows.MessageBox.Show(strMsg, System.Windows.Forms.Application.ProductName,
                                                MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        /// <summary>
        /// Validates that the key that the user pressed is numeric or is a valid
        /// key to delete content or to move around.
        /// </summary>
        private bool IsKeyValidToSetNumber(Key key)
        {
            // Modifier, navigation, Return and Escape keys are let through so shortcuts, focus
            // moves and the default and cancel buttons still work. Key.System is what WPF reports
            // for keys pressed together with Alt.
            if ((key >= Key.D0 && key <= Key.D9) ||             // Keys 0 to 9
                (key >= Key.NumPad0 && key <= Key.NumPad9) ||   // Numerical Pad Keys 0 to 9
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
                key == Key.Return ||
                key == Key.Delete ||
                key == Key.System)
            {
                return true;
            }
            return false;
        }
        private void txtProxyPort_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            /// Numerical field only accepts the following keys: numerical keys (0-9),
            /// Return or Enter, Delete, Escape, Tab, CapsLock, Shift, Control, Alt,
            /// the left Windows key, the arrow keys and System.
            /// 
            if (
                    !IsKeyValidToSetNumber(e.Key)
                )
            {
                // Marking the event handled stops the key from reaching the text box, so it adds
                // no text.
                e.Handled = true;
                return;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // False tells the caller that nothing was saved.
            DialogResult = false;
            Close();
        }
    }
}
