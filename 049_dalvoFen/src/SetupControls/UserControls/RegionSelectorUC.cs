using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using zenraVio.Localization;

namespace dalvoFen.SetupControls.UserControls
{
    /// <summary>
    /// Region choice: the regions of RegionsManager, the selection bound to the data context's
    /// SelectedRegion (ACAProfileSelectorUCVM).
    /// </summary>
    public class RegionSelectorUC : UserControl
    {
        public RegionSelectorUC()
        {
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.Children.Add(new Label { Content = garviNix.Localisation.Localisation.Translate("|Region|") + ":" });
            // The list is set once from RegionsManager, not bound. The data context only drives
            // the selection, which must be one of these regions to show.
            ComboBox cboRegion = new ComboBox { ItemsSource = RegionsManager.Instance.Regions, DisplayMemberPath = "Name" };
            cboRegion.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding("SelectedRegion") { Mode = BindingMode.TwoWay });
            Grid.SetColumn(cboRegion, 1);
            grid.Children.Add(cboRegion);
            Content = grid;
        }
    }
}
