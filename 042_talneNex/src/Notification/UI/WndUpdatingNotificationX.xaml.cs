using System.Windows;
using talneNex.Notification.ViewModels;

namespace talneNex.Notification.UI
{
    /// <summary>
    /// Progress window of the automatic update (/shwMsgs:+), bound to UpdatingNotificationVM.
    /// </summary>
    public partial class WndUpdatingNotificationX : Window
    {
        public WndUpdatingNotificationX()
        {
            InitializeComponent();
        }

        private void OkCancel_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as UpdatingNotificationVM)?.OkCancel();
        }
    }
}
