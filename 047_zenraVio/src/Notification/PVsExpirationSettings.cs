/*
 * Expiration-notification settings on top of the shared PVsSettings. They cover whether to check
 * installed products, whether to notify about expired customer product sub-versions, how many days
 * ahead to start notifying, how often to check, and when the last check ran.
 * IsTimeToCheckExpiration works out from the last date and the frequency whether a check is due.
 * The force flag is kept apart from that result, so callers that want both must query both.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace zenraVio.Notification
{
	[Serializable]
	public class PVsExpirationSettings : PVsSettings
	{
		#region Members

        public bool CheckExpirationDateForInstalledProducts
        {
            get { return m_bCheckExpirationDateForInstalledProducts; }
            set { m_bCheckExpirationDateForInstalledProducts = value; }
        }
        private bool m_bNotifyExpiredCustomerProductSubVersions;
        private bool m_bCheckExpirationDateForInstalledProducts = true;
        public bool NotifyExpiredCustomerProductSubVersions
        {
            get { return m_bNotifyExpiredCustomerProductSubVersions; }
            set { m_bNotifyExpiredCustomerProductSubVersions = value; }
        }

        /// <summary>
        /// Number of days before expiration at which notifying begins; no range is enforced here.
        /// </summary>
        private int m_iRemainingDaysToStartNotifyingExpiration = 15;
        public int RemainingDaysToStartNotifyingExpiration
        {
            get { return m_iRemainingDaysToStartNotifyingExpiration; }
            set { m_iRemainingDaysToStartNotifyingExpiration = value; }
        }

        private int m_iDaysFrecuencyToCheckExpiration = 1;
        public int DaysFrecuencyToCheckExpiration
        {
            get { return m_iDaysFrecuencyToCheckExpiration; }
            set { m_iDaysFrecuencyToCheckExpiration = value; }
        }

        /// <summary>
        /// Convert.ToDateTime(null) yields DateTime.MinValue, so until a date is stored, a check is
        /// due at once for any realistic frequency.
        /// </summary>
        private DateTime m_dtLastExpirationCheckingDate = (DateTime)Convert.ToDateTime(null);
        public DateTime LastExpirationCheckingDate
        {
            get { return m_dtLastExpirationCheckingDate; }
            set { m_dtLastExpirationCheckingDate = value; }
        }

        public bool IsTimeToCheckExpiration
        {
            get { return IsItTimeToCheckExpiration(); }
        }


        #endregion

		#region Constructors

        /// <summary>
        /// Keeps the field defaults: checking on, 15 days ahead, every 1 day. Sub-version
        /// notification stays off here, unlike in GetDefaultPVsExpirationSettings.
        /// </summary>
        public PVsExpirationSettings() { }

        public PVsExpirationSettings(
            bool bCheckExpirationDateForInstalledProducts,            
            bool bNotifyExpiredCustomerProductSubVersions,
            int iRemainingDaysToStartNotifyingExpiration,
            int iDaysFrecuencyToCheckExpiration,            
            bool bRequestOnDemand,
            List<string> lstStrSpecificProductNamesToCheck,
            MessageDisplayType messageDisplayType,
            int iMilisecondsToDisplayNotification)
            : base(bRequestOnDemand, lstStrSpecificProductNamesToCheck, messageDisplayType, iMilisecondsToDisplayNotification)
        {
            CheckExpirationDateForInstalledProducts = bCheckExpirationDateForInstalledProducts;
            NotifyExpiredCustomerProductSubVersions = bNotifyExpiredCustomerProductSubVersions;
            RemainingDaysToStartNotifyingExpiration = iRemainingDaysToStartNotifyingExpiration;
            DaysFrecuencyToCheckExpiration = iDaysFrecuencyToCheckExpiration;
        }

        #endregion

		#region Functions

        /// <summary>
        /// The whole days since the last check, truncated toward zero, must reach the frequency.
        /// With frequency 1, a check 23 hours ago gives 0 days and false, while 25 hours ago gives
        /// 1 and true. A last date in the future gives a negative count and false.
        /// </summary>
        private bool IsItTimeToCheckExpiration()
        {
            
            int iResult = (DateTime.Now - m_dtLastExpirationCheckingDate).Days;

            if (m_iDaysFrecuencyToCheckExpiration > iResult)
            {
                    return false;    
            }

            return true;
        }

        /// <summary>
        /// Once set, the flag stays set for the object's lifetime; no member clears it, and
        /// IsTimeToCheckExpiration does not read it.
        /// </summary>
        private bool m_bIsForcedToCheckExpirationInAnyCase;
        public void ForceToCheckExpirationInAnyCase()
        {
            m_bIsForcedToCheckExpirationInAnyCase = true;
        }

        public bool IsForcedToCheckExpirationInAnyCase()
        {
            return m_bIsForcedToCheckExpirationInAnyCase;
        }


        /// <summary>
        /// Arguments in order: check installed products, notify sub-versions, 15 days ahead, every
        /// 1 day, not on demand, no specific products, Bubble display, default display time of
        /// 10000 ms.
        /// </summary>
        public static PVsExpirationSettings GetDefaultPVsExpirationSettings()
        {   
            return new PVsExpirationSettings(true, 
                true, 15,1, false, 
                new List<string>(), 
                MessageDisplayType.Bubble, 
                PVsSettings.DefaultMilisecondsToDisplayNotfication);
                        
        }

        #endregion
	}
}
