/*
 * Modal dialog in which the user picks a client or server installation. OK sets DialogResult true
 * and Cancel sets it false, which closes a window opened with ShowDialog.
 * InstallationModeAssociated turns the checked radio button into an InstallationMode.
 */
using zenraVio.Installation;
using selneLix.Resources;
using System.Windows;
using System.Windows.Controls;

namespace selneLix.Installation
{
    /// <summary>
    /// Interaction logic for WndInstallationMode.xaml
    /// </summary>
    public partial class WndInstallationMode : Window
    {
        public InstallationMode InstallationModeAssociated
        {
            get
            {
                // IsChecked is a nullable bool, so "== true" treats null the same as unchecked.
                // Client is tested first, and if neither button is checked the result is Unknown.
                if (rbClient.IsChecked == true)
                    return InstallationMode.Client;

                if (rbServer.IsChecked == true)
                    return InstallationMode.Server;

                return InstallationMode.Unknown;
            }
        }

        public WndInstallationMode()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
