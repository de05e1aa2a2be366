/*
 * A dialog that edits notification settings and the updater customer password. The constructor
 * keeps the settings object it is given and points the modified-settings field at that same
 * object. It then makes that object the instance of the ObjectDataProvider resource named
 * NotificationSettings, so the XAML bindings edit it directly, and loads the password box from the
 * shared TalneNexSettings instance. OK writes the password back and sets DialogResult true; Cancel
 * sets it false.
 */
using System;
using System.Windows;
using System.Windows.Data;
using zenraVio.Notification;

namespace selneLix.Notification
{
    /// <summary>
    /// Interaction logic for WndPVsNotificationSettings.xaml
    /// </summary>
    public partial class WndPVsNotificationSettings : Window
    {
        #region Public Properties

        /// <summary>
        /// After construction this is the object passed to the constructor, which the bindings edit
        /// in place.
        /// </summary>
        public PVsNotificationSettings PVsNotificationSettingsAssociated
        {
            get
            {
                return m_PVsNotificationSettings;
            }
        }

        #endregion
        #region Private Attributes

        private PVsNotificationSettings m_PVsNotificationSettings = new PVsNotificationSettings();
        private PVsNotificationSettings m_PVsNotificationSettingsModified = new PVsNotificationSettings();
        private string m_strNotificationSettingsResourceName = "NotificationSettings";

        #endregion

        #region Public Methods

        public WndPVsNotificationSettings(PVsNotificationSettings pvsns)
        {
            InitializeComponent();

            m_PVsNotificationSettings = pvsns;

            // Both fields now refer to one object; this is a reference assignment, not a copy.
            m_PVsNotificationSettingsModified = m_PVsNotificationSettings;

            Initialize();
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Returns false when the resource is not an ObjectDataProvider or when FindResource
        /// throws, for example because no resource has that key. Initialize ignores the result.
        /// </summary>
        private bool CreateObjectDataProviderForNotificationSettings()
        {
            try
            {
                object objRes = FindResource(m_strNotificationSettingsResourceName);
                if (!(objRes is ObjectDataProvider objNotificationSettingsProvider))
                {
                    return false;
                }

                // Setting ObjectInstance makes every binding that uses this provider read and
                // write the settings object.
                objNotificationSettingsProvider.ObjectInstance = m_PVsNotificationSettingsModified;
                return true;
            }
            catch (Exception e)
            {
                string strError = e.Message;
                return false;
            }
        }

        private void InitializeUpdaterSettings()
        {
            psbUpdaterPassword.Password = zenraVio.Updating.TalneNexSettings.Instance.CustomerPassword;
        }

        private void Initialize()
        {
            CreateObjectDataProviderForNotificationSettings();
            InitializeUpdaterSettings();
        }

        private void SaveUpdaterSettings()
        {
            zenraVio.Updating.TalneNexSettings.Instance.CustomerPassword = psbUpdaterPassword.Password;
        }
        #endregion
        #region Button Events
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // The two fields already hold the same reference, so this leaves the returned settings
            // unchanged.
            m_PVsNotificationSettings = m_PVsNotificationSettingsModified;
            SaveUpdaterSettings();
            this.DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }
        #endregion
    }
}
