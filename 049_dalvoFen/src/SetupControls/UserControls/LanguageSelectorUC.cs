using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace dalvoFen.SetupControls.UserControls
{
    /// <summary>
    /// Language choice: the data context's Languages (GalvatecLanguage items, flag and name), the
    /// selection bound to its SelectedLanguage.
    /// </summary>
    public class LanguageSelectorUC : UserControl
    {
        public LanguageSelectorUC()
        {
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            // Translated once when the control is built, so a later language change does not
            // relabel it.
            grid.Children.Add(new Label { Content = garviNix.Localisation.Localisation.Translate("|Language|") + ":" });
            ComboBox cboLanguage = new ComboBox { DisplayMemberPath = "LanguageName" };
            cboLanguage.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Languages"));
            // Only an object from Languages shows as selected, so SelectedLanguage must hold one
            // of those items.
            cboLanguage.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding("SelectedLanguage") { Mode = BindingMode.TwoWay });
            Grid.SetColumn(cboLanguage, 1);
            grid.Children.Add(cboLanguage);
            Content = grid;
        }
    }
}
