using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace dalvoFen.SetupControls.UserControls
{
    /// <summary>
    /// Product components as check boxes, bound to the data context's ComponentsSelectorUCVM
    /// (title, ProductComponents with IsSelected, select all / none commands).
    /// </summary>
    public class ComponentsSelectorUC : UserControl
    {
        public ComponentsSelectorUC()
        {
            GroupBox groupBox = new GroupBox();
            // Bindings without a source resolve against the inherited data context, the view
            // model.
            groupBox.SetBinding(HeaderedContentControl.HeaderProperty, new Binding("ComponentsSelectorTitle"));
            StackPanel stackPanel = new StackPanel();

            FrameworkElementFactory chbFactory = new FrameworkElementFactory(typeof(CheckBox));
            chbFactory.SetBinding(ContentControl.ContentProperty, new Binding("Name"));
            // TwoWay writes the click back to the component. ToggleButton toggles before it runs
            // its command, so the view model already sees the new IsSelected.
            chbFactory.SetBinding(ToggleButton_IsChecked, new Binding("IsSelected") { Mode = BindingMode.TwoWay });
            // A click reports the toggled component to the view model (NotifyProductComponentsSelectionCommand).
            chbFactory.SetBinding(ButtonBase.CommandProperty, new Binding("DataContext.NotifyProductComponentsSelectionCommand") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(ItemsControl), 1) });
            // An empty binding passes the check box's own item, the toggled component, as the
            // parameter.
            chbFactory.SetBinding(ButtonBase.CommandParameterProperty, new Binding());
            // Each item of ProductComponents gets one check box whose data context is that item.
            ItemsControl itcComponents = new ItemsControl { ItemTemplate = new DataTemplate { VisualTree = chbFactory } };
            itcComponents.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("ProductComponents"));
            stackPanel.Children.Add(itcComponents);

            StackPanel spButtons = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 5, 0, 0) };
            spButtons.Children.Add(MakeButton("CheckAllMsg", "SelectAllProductComponentsSelectionCommand"));
            spButtons.Children.Add(MakeButton("UncheckAllMsg", "UnselectAllProductComponentsSelectionCommand"));
            stackPanel.Children.Add(spButtons);

            groupBox.Content = stackPanel;
            Content = groupBox;
        }

        private static readonly DependencyProperty ToggleButton_IsChecked = System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty;

        private Button MakeButton(string strContentPath, string strCommandPath)
        {
            Button button = new Button { Margin = new Thickness(0, 0, 5, 0), MinWidth = 80 };
            button.SetBinding(ContentControl.ContentProperty, new Binding(strContentPath));
            button.SetBinding(Button.CommandProperty, new Binding(strCommandPath));
            // An empty binding here passes the button's data context, the view model itself.
            button.SetBinding(Button.CommandParameterProperty, new Binding());
            return button;
        }
    }
}
