/*
 * Window that passes lsvPacks to a utilities singleton to translate its grid view columns, and
 * whose button ends it with a DialogResult of true.
 */
using System.Windows;



namespace garviNix.cysaRel.LicenseManager.Views
{
    public partial class TrialRequestView : Window
    {
        public TrialRequestView()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because lsvPacks only exists once the XAML
            // content has been loaded.
            this.Initialize();
        }

        private void Initialize()
        {
            dalvoFen.Utilities.UtililtiesManager.Instance.TranslateGridViewColumnsInListView(lsvPacks);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
