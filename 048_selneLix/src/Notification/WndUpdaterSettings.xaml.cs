/*
 * A small dialog that loads the customer password from the shared TalneNexSettings instance into a
 * password box. Clicking the update button writes the password back and closes; the close button
 * discards any edit. The notification window opens it modally when the password is empty and
 * rereads the password afterwards.
 */
using zenraVio.Updating;
using System.Windows;
using System.Windows.Threading;

namespace selneLix.Notification
{
    /// <summary>
    /// Interaction logic for WndUpdaterSettings.xaml
    /// </summary>
    public partial class WndUpdaterSettings : Window
    {
        #region Public Methods
        public WndUpdaterSettings()
        {
            InitializeComponent();

            IntializeUpdaterSettings();
        }
        #endregion
        #region Private Methods
        private void IntializeUpdaterSettings()
        {
            psbUpdaterPassword.Password = zenraVio.Updating.TalneNexSettings.Instance.CustomerPassword;
        }

        private void SaveUpdaterSettings()
        {
            // Stores whatever the box holds; an empty value still counts as no password for the
            // update check.
            zenraVio.Updating.TalneNexSettings.Instance.CustomerPassword = psbUpdaterPassword.Password;
        }
        #endregion
        #region Events

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            SaveUpdaterSettings();
            Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion
    }
}
