using System.Windows;

namespace calvaTra.Updating.UI
{
    /// <summary>
    /// Result of a synchronization of product files; its DataContext is a SyncResultVM.
    /// </summary>
    public partial class WndSyncResult : Window
    {
        public WndSyncResult()
        {
            InitializeComponent();
        }
    }
}
