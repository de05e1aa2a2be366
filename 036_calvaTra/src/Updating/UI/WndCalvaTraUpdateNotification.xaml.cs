using System.Windows;

namespace calvaTra.Updating.UI
{
    /// <summary>
    /// Update notification of a product; its DataContext is an UpdateNotificationVM.
    /// </summary>
    public partial class WndUpdateNotification : Window
    {
        public WndUpdateNotification()
        {
            InitializeComponent();
        }
    }
}
