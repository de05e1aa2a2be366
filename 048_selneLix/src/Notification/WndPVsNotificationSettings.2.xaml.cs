/*
 * Edits notification settings through data binding and stores the updater password. The
 * constructor keeps the settings object it is given. Initialize then points the window's
 * 'NotificationSettings' ObjectDataProvider at that object so the XAML bindings work on it, and
 * fills the password box from the shared TalneNexSettings. OK writes the password back and makes
 * ShowDialog return true; Cancel returns false without touching the password.
 */
using System.Windows;

using System.Windows.Data;
using zenraVio;
using zenraVio.Notification;
using zenraVio.Updating;

namespace selneLix.Notification
{
    /// <summary>
    /// Interaction logic for WndPVsNotificationSettings.xaml
    /// </summary>
    public partial class WndPVsNotificationSettings : System.Windows.Window
    {
        private PVsNotificationSettings m_PVsNotificationSettings = new PVsNotificationSettings();
        private PVsNotificationSettings m_PVsNotificationSettingsModified = new PVsNotificationSettings();
        private string m_strNotificationSettingsResourceName = "NotificationSettings";

        public PVsNotificationSettings PVsNotificationSettingsAssociated
        {
            get
            {
                return m_PVsNotificationSettings;
            }
        }

        public WndPVsNotificationSettings(PVsNotificationSettings pvsns)
        {
            InitializeComponent();

            m_PVsNotificationSettings = pvsns;
            // Both fields now refer to the caller's instance, so the bound controls edit that
            // object directly.
            m_PVsNotificationSettingsModified = m_PVsNotificationSettings;

            Initialize();
        }

        private bool CreateObjectDataProviderForNotificationSettings()
        {
            try
            {
                // Find the ObjectDataProvider resource 'NotificationSettings' and point it to the settings instance
                object objProviderResource = FindResource(m_strNotificationSettingsResourceName);
                // Returns false if the resource is not an ObjectDataProvider; a missing key makes
                // FindResource throw, and the catch also turns that into false.
                if (!(objProviderResource is ObjectDataProvider))
                {
                    return false;
                }

                ObjectDataProvider odpProviderResource = (ObjectDataProvider)objProviderResource;
                object objProviderInstance = m_PVsNotificationSettingsModified;
                // Setting ObjectInstance makes the provider hand this object to every binding that
                // uses it as a source.
                odpProviderResource.ObjectInstance = objProviderInstance;

                return true;
            }
            catch (System.Exception ex)
            {
                var err = ex.Message;
                return false;
            }
        }

        private void InitializeUpdaterSettings()
        {
            psbUpdaterPassword.Password = TalneNexSettings.Instance.CustomerPassword;
        }

        private void Initialize()
        {
            // The boolean result is not checked; if the binding setup fails, the window still
            // opens with the password loaded.
            CreateObjectDataProviderForNotificationSettings();
            InitializeUpdaterSettings();
        }

        private void SaveUpdaterSettings()
        {
            // Writes straight to the shared TalneNexSettings instance, which only the OK
            // path calls.
            TalneNexSettings.Instance.CustomerPassword = psbUpdaterPassword.Password;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            m_PVsNotificationSettings = m_PVsNotificationSettingsModified;
            SaveUpdaterSettings();
            DialogResult = true;
            this.Close();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
    }
}
