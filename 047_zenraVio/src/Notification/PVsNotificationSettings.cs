/*
 * Root notification settings object, derived from SerializationBase, that pairs one
 * PVsUpdatingSettings with one PVsExpirationSettings. Both parts start as freshly constructed
 * objects. IsNotifyTrayIconNeeded uses their display types to decide whether a tray icon is
 * required.
 */
using System;
using System.Xml.Serialization;
using zenraVio.Serialization;



namespace zenraVio.Notification
{
    [Serializable]
    public class PVsNotificationSettings : SerializationBase
    {
        private int m_iDummyValue;
        public int DummyValue
        {
            get { return m_iDummyValue; }
            set { m_iDummyValue = value; }
        }
        private PVsUpdatingSettings m_PVsUpdatingSettings = new PVsUpdatingSettings();
        public PVsUpdatingSettings PVsUpdatingSettingsAssociated
        {
            get { return m_PVsUpdatingSettings; }
            set { m_PVsUpdatingSettings = value; }
        }

        private PVsExpirationSettings m_PVsExpirationSettings = new PVsExpirationSettings();
        public PVsExpirationSettings PVsExpirationSettingsAssociated
        {
            get { return m_PVsExpirationSettings; }
            set { m_PVsExpirationSettings = value; }
        }



        public PVsNotificationSettings() {}
        /// <summary>
        /// Chains to the parameterless constructor, then replaces both parts. Passing null leaves
        /// that part null, which IsNotifyTrayIconNeeded tolerates.
        /// </summary>
        public PVsNotificationSettings(PVsUpdatingSettings pvsUpdatingSettings, PVsExpirationSettings pvsExpirationSettings) : this()
        {
            PVsUpdatingSettingsAssociated = pvsUpdatingSettings;
            PVsExpirationSettingsAssociated = pvsExpirationSettings;
        }

        #region Functions


        /// <summary>
        /// True when either part shows Bubble messages. In the default settings, the updating part
        /// uses UpdateNotification and the expiration part uses Bubble, so the answer is true from
        /// the second test.
        /// </summary>
        public bool IsNotifyTrayIconNeeded()
        {
            if (m_PVsUpdatingSettings != null)
            {
                if (m_PVsUpdatingSettings.MessageDisplayTypeAssociated == MessageDisplayType.Bubble)
                {
                    return true;
                }
            }

            if (m_PVsExpirationSettings != null)
            {
                if (m_PVsExpirationSettings.MessageDisplayTypeAssociated == MessageDisplayType.Bubble)
                {
                    return true;
                }
            }
            
            return false;
        }


        /// <summary>
        /// Combines the default updating and expiration settings from their own factories.
        /// </summary>
        public static PVsNotificationSettings GetDefaultPVsNotificationSettings()
        {
            PVsUpdatingSettings pvsUpdatingSettings = PVsUpdatingSettings.GetDefaultPVsUpdatingSettings();
            PVsExpirationSettings pvsExpirationSettings = PVsExpirationSettings.GetDefaultPVsExpirationSettings();
                        
            return new PVsNotificationSettings(pvsUpdatingSettings, pvsExpirationSettings);

        }

        #endregion
    }
}
