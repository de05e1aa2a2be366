/*
 * Support tools window whose view-model constructor loads the XAML first, then sets the view model
 * as DataContext.
 */
using calsaTra.ViewModels;
using System.Windows;

namespace calsaTra
{
	public partial class WndSupportTools : Window
	{
		public WndSupportTools()
		{
			InitializeComponent();
		}

		public WndSupportTools(SupportToolsVM supportToolsVM) : this()
		{
			DataContext = supportToolsVM;
		}
	}
}
