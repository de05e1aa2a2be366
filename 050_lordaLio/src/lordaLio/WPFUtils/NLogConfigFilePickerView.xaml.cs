/*
 * Lets the user pick an NLog configuration file and shows its path. The view's constructor builds
 * a controller, which creates the view model, sets it as the view's DataContext and gives it a
 * SetConfigFile command. That command opens a file dialog, applies the chosen file through
 * NLogUtils.ConfigureLoggerFromFile, and writes the path back to the view only when that call
 * returns true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using NLog;

namespace lordaLio.WPFUtils
{
	/// <summary>
	/// Interaction logic for NLogConfigFilePickerView.xaml
	/// </summary>
	public partial class NLogConfigFilePickerView
	{
		public NLogConfigFilePickerView()
		{
			this.InitializeComponent();
			this.LabelVerticalAlignment = VerticalAlignment.Center;
			var controller = new NLogConfigFilePickerViewModelController(this);
		}
		/// <summary>
		/// Returns an empty string while the text box does not exist yet, and a set in that state
		/// is dropped.
		/// </summary>
		public string ConfigFilePath { get => this.txtConfigFilePath == null ?  string.Empty : this.txtConfigFilePath.Text; set { if (this.txtConfigFilePath == null) return; this.txtConfigFilePath.Text = value; } }
		private VerticalAlignment  labelVerticalAlignment;
		public VerticalAlignment LabelVerticalAlignment
		{
			get => this.lblConfigText.VerticalAlignment;
			set {
				// The backing field is updated even when the label is missing, but the getter
				// reads the label itself.
				labelVerticalAlignment = value;
				if (this.lblConfigText != null)
					this.lblConfigText.VerticalAlignment = value;
			}
		}
	}

	public class NLogConfigFilePickerViewModel : BaseViewModel
	{
		public NLogConfigFilePickerViewModel()
		{

		}

		public ICommand SetConfigFile {get;set;}
	}

	public class NLogConfigFilePickerViewModelController : BaseViewModel
	{
		LogHelper LogHelper = new LogHelper(typeof(NLogConfigFilePickerViewModelController));

		public NLogConfigFilePickerViewModelController(NLogConfigFilePickerView view)
		{
			if (view == null)
			{
				this.LogHelper.Log.Warn("view  is null at NLogConfigFilePickerViewModelControllers constructor.");
			}
			NLogConfigFilePickerViewModel viewModel = new NLogConfigFilePickerViewModel();
			view.DataContext = viewModel;

			// The lambda captures the view, so the command keeps writing to that view after the
			// constructor returns.
			viewModel.SetConfigFile = new Command(() => {
				OpenFileDialog openFileDialog = new OpenFileDialog();
				openFileDialog.CheckFileExists = true;
				// Cancelling or closing the dialog gives null, which GetValueOrDefault turns into
				// false, so nothing changes.
				if (openFileDialog.ShowDialog().GetValueOrDefault() == false)
					return;

				if (NLogUtils.ConfigureLoggerFromFile(openFileDialog.FileName))
				{
					view.ConfigFilePath = openFileDialog.FileName;
				}
			});
		}
	}
}
