/*
 * Modal setup-settings window that exposes its EULA viewer control. Continue closes it with
 * DialogResult true and Cancel closes it with false.
 */
using System.Windows;
using dalvoFen.EULA;
using dalvoFen.SetupControls.UserControls;

namespace selneLix.Setup
{
    /// <summary>
    /// Interaction logic for WndCOMPSSetupSettings.xaml
    /// </summary>
    public partial class WndCOMPSSetupSettings : Window
    {
        #region Properties

        /// <summary>
        /// Returns the XAML element named eula, so code outside the window can reach the viewer
        /// control.
        /// </summary>
        public EULADocViewerUC EULADocViewerUC
        {
            get
            {
                return  eula;
            }
        }

        #endregion

        public WndCOMPSSetupSettings()
        {
            InitializeComponent();
        }

        private void BtnContinue_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// A static constructor runs once, before the first instance is built. That means the
        /// translation engine is configured before any InitializeComponent creates the controls.
        /// </summary>
        static WndCOMPSSetupSettings()
        {
            dalvoFen.Localisation.Translation.ConfigureTranslationEngine(string.Empty);
        }
    }
}
