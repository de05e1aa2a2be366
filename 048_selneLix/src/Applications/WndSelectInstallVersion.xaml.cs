/*
 * A dialog window where the user either installs or cancels, bound to whatever view model is
 * assigned through the property. Each button handler sets DialogResult before closing, so a caller
 * using ShowDialog gets true for install and false for cancel.
 */
using System.Windows;
using System.Windows.Controls;

using selneLix.Resources;

namespace selneLix.Applications
{
    /// <summary>
    /// Interaction logic for WndSelectInstallVersion.xaml
    /// </summary>
    public partial class WndSelectInstallVersion : Window
    {
        #region Variable Declaration
        private SelectInstallVersionViewModel m_SelectInstallVersionViewModel;

        #endregion

        #region Properties
        public SelectInstallVersionViewModel SelectInstallVersionVM
        {
            get
            {
                return m_SelectInstallVersionViewModel;
            }
            set
            {
                // Reassigning the same instance is skipped, so DataContext is only reset when a
                // different view model arrives.
                if (m_SelectInstallVersionViewModel != value)
                {
                    m_SelectInstallVersionViewModel = value;
                    this.DataContext = m_SelectInstallVersionViewModel;
                }
            }
        }
        #endregion

        #region Constructor / Destructor
        public WndSelectInstallVersion()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the icon set here replaces any icon assigned in
            // the XAML markup.
            Initialize();
        }
        #endregion

        #region Methods

        ///-------------------------------------------------------------------
        /// <summary>
        ///   This function initializes the views.</summary>
        ///-------------------------------------------------------------------
        private void Initialize()
        {
            // Icons not displayed for WPF window, so we need to explicitly set the Image for the Window.
            //
            this.Icon = ImageResourcesManager.Instance.GetBitmapFrame("installSpecificVersion.ico");
        }

        #endregion

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // False tells the ShowDialog caller that nothing should be installed.
            this.DialogResult = false;
            this.Close();
        }

        private void btnInstall_Click(object sender, RoutedEventArgs e)
        {
            // True is the value a ShowDialog caller checks before going ahead with the install.
            this.DialogResult = true;
            this.Close();
        }
    }
}
