/*
 * View model for the support tools window. It exposes a translated title and close label, a close
 * command, and an icon picked from the platform code in the nested licensing data. Assigning
 * SupportToolsUCVM raises a change notification for itself, recomputes the icon, and then notifies
 * Icon so bindings pick up the new image.
 */
using calvaTra.Licensing.Commands;
using calvaTra.Support.ViewModels;
using garviNix.Localisation;
using calsaTra.Resources;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using WinForms = System.Windows.Forms;
using WpfMedia = System.Windows.Media;

namespace calsaTra.ViewModels
{
	public class SupportToolsVM : INotifyPropertyChanged
	{
		#region Members

		private SupportToolsUCVM m_SupportToolsUCVM;
		private WpfMedia.ImageSource m_IconImgSource;

		#endregion //Members

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler? PropertyChanged;

		#endregion //INotifyPropertyChanged

		#region Properties

		public string SupportToolsTitle
		{
			get
			{
				// The version is joined to the key before translation, so Translate receives the
				// whole string, version included.
				return Localisation.Translate("|BelriNix| - " + WinForms.Application.ProductVersion.ToString());
			}
		}

		public string CloseButtonMsg
		{
			get
			{
				return Localisation.Translate("|Close|");
			}
		}

		public WpfMedia.ImageSource Icon
		{
			get => m_IconImgSource;
			// The setter raises no notification, so the SupportToolsUCVM setter notifies Icon
			// after UpdateIcon runs.
			set => m_IconImgSource = value;
		}

		public SupportToolsUCVM SupportToolsUCVM
		{
			get { return m_SupportToolsUCVM; }
			set
			{
				// Assigning the same instance again skips both notifications and the icon refresh.
				if (m_SupportToolsUCVM == value)
					return;

				m_SupportToolsUCVM = value;
				NotifyPropertyChanged();

				this.UpdateIcon();
				NotifyPropertyChanged(nameof(Icon));
			}
		}

		public CloseAppCommand CloseAppCommand { get; set; } = new CloseAppCommand();
		#endregion //Properties

		#region Constructors

		public SupportToolsVM()
		{
			this.Initialize();
		}

		#endregion //Constructors

		#region Private methods

		private void UpdateIcon()
		{
			// A null anywhere in the chain leaves the previous icon in place rather than clearing
			// it.
			if (m_SupportToolsUCVM == null ||
				m_SupportToolsUCVM.LicensingUCVM == null)
				return;

			if (m_SupportToolsUCVM.LicensingUCVM.AppLicensingData == null)
				return;

			if (m_SupportToolsUCVM.LicensingUCVM.AppLicensingData.AppInfo == null)
				return;

			var platformCode = m_SupportToolsUCVM.LicensingUCVM.AppLicensingData.AppInfo.PlatformCode;
			var hsbcomponents = m_SupportToolsUCVM.IsGalvatecComponents;
			Icon = ResourcesManager.Instance.GetPlatformIcon(platformCode, hsbcomponents);
		}

		private void Initialize()
		{
		}
		#endregion //Private methods

		#region NotifyPropertyChanged

		protected void NotifyPropertyChanged([CallerMemberName] string? strPropertyName = null)
		{
			if (this.PropertyChanged == null)
				return;

			this.PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
		}

		#endregion //NotifyPropertyChanged
	}
}
