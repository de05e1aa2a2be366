using System;
using System.Windows;
using selneLix.Process.ViewModels;

namespace selneLix.Process.UI
{
    /// <summary>
    /// "Please wait" window bound to a ProcessRunningVM: starts the automatic progress when shown
    /// and ends it when closed.
    /// </summary>
    public partial class WndProcessRunningX : Window
    {
        public WndProcessRunningX()
        {
            InitializeComponent();
            Loaded += (s, e) => (DataContext as ProcessRunningVM)?.StartAutoProcessProgressCommand.Execute(DataContext);
            Closed += (s, e) => (DataContext as ProcessRunningVM)?.EndAutoProcessProgressCommand.Execute(DataContext);
        }
    }
}
