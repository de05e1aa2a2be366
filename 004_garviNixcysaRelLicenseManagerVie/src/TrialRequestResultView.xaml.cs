/*
 * Dialog whose OK button ends it with a DialogResult of true and closes it.
 */
using System.Windows;
using System.Windows.Controls;

namespace garviNix.cysaRel.LicenseManager.Views
{
    /// <summary>
    /// Interaction logic for TrialRequestResultView.xaml
    /// </summary>
    public partial class TrialRequestResultView : Window
    {
        public TrialRequestResultView()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog returns this true value to the caller.
            this.DialogResult = true;
            this.Close();
        }
    }
}
