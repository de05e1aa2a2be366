using System.ComponentModel;

namespace lordaLio.WPFUtils
{
	/// <summary>
	/// Base of the view models of this library: property-change notification for WPF bindings.
	/// </summary>
	public abstract class BaseViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
