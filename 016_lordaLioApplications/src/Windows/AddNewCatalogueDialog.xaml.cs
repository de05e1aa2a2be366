/*
 * Code-behind for a dialog window that loads its XAML layout and opens centred on the window set
 * as its owner.
 */
using lordaLio.Applications.Windows.TslCataloguePromptWPF;
using lordaLio.BraneFen;
using System.Windows;
using System.Windows.Controls;

namespace lordaLio.Applications.Windows
{
    /// <summary>
    /// Interaction logic for AddNewCatalogueDialog.xaml
    /// </summary>
    internal partial class AddNewCatalogueDialog : Window
    {
        internal AddNewCatalogueDialog()
        {
            InitializeComponent();
            // CenterOwner only has an effect when Owner is set before the dialog is shown.
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            
        }
    }
}
