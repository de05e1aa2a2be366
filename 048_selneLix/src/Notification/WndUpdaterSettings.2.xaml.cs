/*
 * Lets the user view and change the updater password kept in the shared TalneNexSettings instance.
 * The password box is filled from the stored value on construction. The Update button writes the
 * value back and closes, while the Close button closes without saving.
 */
using System.Windows;
using System.Windows.Controls;
using zenraVio.Updating;

namespace selneLix.Notification
{
    /// <summary>
    /// Interaction logic for WndUpdaterSettings.xaml
    /// </summary>
    public partial class WndUpdaterSettings : System.Windows.Window
    {
        public WndUpdaterSettings()
        {
            InitializeComponent();

            IntializeUpdaterSettings();
        }

        private void IntializeUpdaterSettings()
        {
            psbUpdaterPassword.Password = TalneNexSettings.Instance.CustomerPassword;
        }

        private void SaveUpdaterSettings()
        {
            TalneNexSettings.Instance.CustomerPassword = psbUpdaterPassword.Password;
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            SaveUpdaterSettings();
            Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
