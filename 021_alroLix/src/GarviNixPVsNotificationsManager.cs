using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Threading;
using selneLix.Notification;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Notification;
using zenraVio.Serialization;
using zenraVio.Updating;

namespace alroLix
{
    /// <summary>
    /// The products notifier engine: reads the notification settings (the XML file syleLio writes,
    /// or the defaults without one), runs the licence-expiry check of the installed products and
    /// the update check, and shows what they find: expiry notices as tray balloons or pop-ups,
    /// updates in an update notification window each.
    /// </summary>
    public class GarviNixPVsNotificationsManager
    {
        #region Members

        private string m_strProductSecurityChecksXmlFileName = "ProductSecurityChecks.xml";
        private NotifyIcon m_NotifyIcon;

        #endregion

        #region Properties

        public static GarviNixPVsNotificationsManager Instance { get; } = new GarviNixPVsNotificationsManager();

        public string[] AppArguments { get; set; }

        public bool AreThereAppArguments
        {
            get { return AppArguments != null && AppArguments.Length > 0; }
        }

        public bool RunningAsPartOfCallerProcess { get; set; }

        #endregion

        private GarviNixPVsNotificationsManager() { }

        #region Public Methods

        /// <summary>
        /// Takes the settings file path from the first program argument.
        /// </summary>
        public bool StartNotificationManager()
        {
            return StartNotificationManager(AreThereAppArguments ? AppArguments[0] : "");
        }

        public bool StartNotificationManager(string strPVsNotificationSettingsXmlFilePath)
        {
            string strReturnMsg = "";
            PVsNotificationSettings pvsns = GetPVsNotificationSettings(strPVsNotificationSettingsXmlFilePath, ref strReturnMsg);
            if (pvsns == null)
            {
                Console.WriteLine(strReturnMsg);
                return false;
            }

            bool bRanSuccessfully = true;
            if (IsExpirationCheckNeeded(pvsns.PVsExpirationSettingsAssociated))
            {
                bRanSuccessfully &= NotifyExpiration(pvsns.PVsExpirationSettingsAssociated, ref strReturnMsg);
            }

            int iUpdateNotificationsShown = 0;
            if (IsUpdatingCheckNeeded(pvsns.PVsUpdatingSettingsAssociated))
            {
                iUpdateNotificationsShown = NotifyUpdates(pvsns.PVsUpdatingSettingsAssociated);
            }

            if (!RunningAsPartOfCallerProcess)
            {
                ShutdownWhenNotificationsShown(iUpdateNotificationsShown, pvsns.PVsExpirationSettingsAssociated);
            }

            return bRanSuccessfully;
        }

        /// <summary>
        /// An empty path gives the default settings; otherwise the file must hold serialised
        /// PVsNotificationSettings, else null with the reason in strReturnMsg.
        /// </summary>
        public PVsNotificationSettings GetPVsNotificationSettings(string strPVsNotificationSettingsXmlFilePath, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (string.IsNullOrEmpty(strPVsNotificationSettingsXmlFilePath))
            {
                return PVsNotificationSettings.GetDefaultPVsNotificationSettings();
            }

            if (!File.Exists(strPVsNotificationSettingsXmlFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' Product Versions Settings File does not exist.|"), strPVsNotificationSettingsXmlFilePath);
                return null;
            }

            return SerializationBase.DeserializeObjectFromXml(strPVsNotificationSettingsXmlFilePath, typeof(PVsNotificationSettings), ref strReturnMsg) as PVsNotificationSettings;
        }

        /// <summary>
        /// A forced check always runs; otherwise the check must be enabled and either requested on
        /// demand or due by its day frequency.
        /// </summary>
        public bool IsExpirationCheckNeeded(PVsExpirationSettings pves)
        {
            if (pves == null) return false;
            if (pves.IsForcedToCheckExpirationInAnyCase()) return true;
            return pves.CheckExpirationDateForInstalledProducts && (pves.RequestOnDemand || pves.IsTimeToCheckExpiration);
        }

        /// <summary>
        /// Same rule as the expiration check, on the updating settings.
        /// </summary>
        public bool IsUpdatingCheckNeeded(PVsUpdatingSettings pvus)
        {
            if (pvus == null) return false;
            if (pvus.IsForcedToCheckUpdatingInAnyCase()) return true;
            return pvus.CheckUpdatesForInstalledProducts && (pvus.RequestOnDemand || pvus.IsTimeToCheckUpdatings);
        }

        #endregion

        #region Private Methods

        private NotifyIcon GetNotifyIcon()
        {
            if (m_NotifyIcon == null)
            {
                m_NotifyIcon = new NotifyIcon();
                m_NotifyIcon.Icon = System.Drawing.SystemIcons.Information;
                m_NotifyIcon.Text = ProductManager.Instance.AlroLixDisplayName;
                m_NotifyIcon.Visible = true;
            }
            return m_NotifyIcon;
        }

        /// <summary>
        /// Named products are checked by name; without names every installed product is checked.
        /// </summary>
        private bool NotifyExpiration(PVsExpirationSettings pves, ref string strReturnMsg)
        {
            string strProductSecurityChecksXmlFilePath = AppDomain.CurrentDomain.BaseDirectory + "\\" + m_strProductSecurityChecksXmlFileName;

            if (pves.SpecificProductNamesToCheck != null && pves.SpecificProductNamesToCheck.Count > 0)
            {
                return PVsExpirationManager.Instance.NotifyCPSubVersionsExpiredFromSpecificCPs(pves, strProductSecurityChecksXmlFilePath, GetNotifyIcon(), ref strReturnMsg);
            }

            return PVsExpirationManager.Instance.NotifyCPSubVersionsExpiredFromCPsInstalled(pves, strProductSecurityChecksXmlFilePath, GetNotifyIcon());
        }

        /// <summary>
        /// One notification window per installed product with a newer release on the web site.
        /// Returns the number of windows shown.
        /// </summary>
        private int NotifyUpdates(PVsUpdatingSettings pvus)
        {
            int iShown = 0;
            // The products and their licences come from this machine's fingerprints; 0 asks for all of them.
            List<WebProductUpdate> lstWebProductUpdates = ProductUpdatesManager.Instance.GetWebProductUpdates(pvus.SpecificProductNamesToCheck, 0, TalneNexSettings.Instance.CustomerPassword, true);

            foreach (WebProductUpdate webProductUpdate in lstWebProductUpdates)
            {
                AutomaticUpdate au = GetAutomaticUpdate(webProductUpdate);
                if (au == null) continue;

                string strMsg = string.Format(Translator.TM("|There is a new Version '{0}' of the '{1}' Product to update.|"),
                    au.DownloadLocation.ToString(), webProductUpdate.WebProductAssociated.Name);
                ShowUpdateNotification(au, pvus, ProductManager.Instance.AlroLixDisplayName, strMsg);
                iShown++;
            }

            return iShown;
        }

        private AutomaticUpdate GetAutomaticUpdate(WebProductUpdate webProductUpdate)
        {
            WebProduct webProduct = webProductUpdate.WebProductAssociated;
            if (webProduct == null || webProductUpdate.CustomerProductAssociated == null) return null;

            CDownloadLocation dl = webProduct.GetMajorDownloadLocation(softVersionType.Release);
            if (dl == null) return null;

            CPSubVersion cpsv = webProductUpdate.CustomerProductAssociated.GetCPSubVersions?.Values.OfType<CPSubVersion>().FirstOrDefault();

            return new AutomaticUpdate(webProduct, dl, true, new List<Module>(), true, new List<ZipFile>(), cpsv,
                webProductUpdate.LicenseId, webProductUpdate.Password, UpdateMode.UpdateOnlyNewInformation, true, false, false, true);
        }

        private void ShowUpdateNotification(AutomaticUpdate au, PVsUpdatingSettings pvus, string strTitle, string strMsg)
        {
            new WndUpdateNotification(au, pvus, strTitle, strMsg).Show();
        }

        /// <summary>
        /// With update windows open the program ends when the last one closes; without, it ends
        /// once the balloon notices have had their display time.
        /// </summary>
        private void ShutdownWhenNotificationsShown(int iUpdateNotificationsShown, PVsExpirationSettings pves)
        {
            System.Windows.Application.Current.Exit += (s, e) => m_NotifyIcon?.Dispose();
            if (iUpdateNotificationsShown > 0) return;

            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(m_NotifyIcon == null || pves == null ? 0 : pves.MilisecondsToDisplayNotification) };
            timer.Tick += (s, e) => { timer.Stop(); System.Windows.Application.Current.Shutdown(); };
            timer.Start();
        }

        #endregion
    }
}
