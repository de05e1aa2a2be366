using System.Windows.Controls;

namespace calvaTra.Support.Views
{
    /// <summary>
    /// View of SupportToolsUCVM (the data template of App.xaml shows it in WndSupportTools).
    /// </summary>
    public partial class SupportToolsUC : UserControl
    {
        public SupportToolsUC()
        {
            InitializeComponent();
        }
    }
}
