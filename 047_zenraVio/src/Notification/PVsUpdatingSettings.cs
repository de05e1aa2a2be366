/*
 * Update-check settings on top of PVsSettings. They cover whether to check installed products, how
 * many days pass between checks, when the last check ran, and how many seconds an update
 * notification stays up. IsTimeToCheckUpdatings works out from the last date and the day frequency
 * whether a check is due. The force flag is separate and not read by it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace zenraVio.Notification
{
    [Serializable]
    public class PVsUpdatingSettings : PVsSettings
    {
        private bool m_bCheckUpdatesForInstalledProducts = true;
        public bool CheckUpdatesForInstalledProducts
        {
            get { return m_bCheckUpdatesForInstalledProducts; }
            set { m_bCheckUpdatesForInstalledProducts = value; }
        }

        private int m_iDaysFrecuencyToCheckUpdates = 1;
        public int DaysFrecuencyToCheckUpdates
        {
            get { return m_iDaysFrecuencyToCheckUpdates; }
            set { m_iDaysFrecuencyToCheckUpdates = value; }
        }

        /// <summary>
        /// Convert.ToDateTime(null) gives DateTime.MinValue, so until a date is stored, the first
        /// check is due at once.
        /// </summary>
        private DateTime m_dtLastUpdatesCheckingDate = (DateTime)Convert.ToDateTime(null);
        public DateTime LastUpdatesCheckingDate
        {
            get { return m_dtLastUpdatesCheckingDate; }
            set { m_dtLastUpdatesCheckingDate = value; }
        }

        private static int m_iDefaulTimeInSecondsToShowUpdateNotifications = 60; // 60 Seconds

        public static int DefaulTimeInSecondsToShowUpdateNotifications
        {
            get { return PVsUpdatingSettings.m_iDefaulTimeInSecondsToShowUpdateNotifications; }
        }
        
        /// <summary>
        /// Starts at the 60-second static default.
        /// </summary>
        private int m_iTimeInSecondsToShowUpdateNotifications = PVsUpdatingSettings.m_iDefaulTimeInSecondsToShowUpdateNotifications;
        public int TimeInSecondsToShowUpdateNotifications
        {
            get { return m_iTimeInSecondsToShowUpdateNotifications; }
            set { m_iTimeInSecondsToShowUpdateNotifications = value; }
        }

        public bool IsTimeToCheckUpdatings
        {
            get { return IsItTimeToCheckUpdatings(); }
        }

        #region Constructors

        /// <summary>
        /// Only this constructor sets UpdateNotification; the other one takes the display type from
        /// its argument through the base constructor.
        /// </summary>
        public PVsUpdatingSettings()
        {
            MessageDisplayTypeAssociated = MessageDisplayType.UpdateNotification;
        }

        public PVsUpdatingSettings(bool bCheckUpdatesForInstalledProducts,
            int iDaysFrecuencyToCheckUpdates,
            bool bRequestOnDemand,
            List<string> lstStrSpecificProductNamesToCheck, 
            MessageDisplayType messageDisplayType,
            int iMilisecondsToDisplayNotification, 
            int iTimeInSecondsToShowUpdateNotifications)
            : base(bRequestOnDemand, lstStrSpecificProductNamesToCheck, messageDisplayType, iMilisecondsToDisplayNotification)
        {
            CheckUpdatesForInstalledProducts = bCheckUpdatesForInstalledProducts;
            DaysFrecuencyToCheckUpdates = iDaysFrecuencyToCheckUpdates;
            TimeInSecondsToShowUpdateNotifications = iTimeInSecondsToShowUpdateNotifications;
        }

        #endregion

        #region Functions

        /// <summary>
        /// The whole days since the last check, truncated toward zero, must reach the frequency.
        /// With frequency 2, a check 47 hours ago gives 1 day and false, while 48 hours gives 2 and
        /// true. A frequency of 0 makes any past last date due.
        /// </summary>
        private bool IsItTimeToCheckUpdatings()
        {
            int iResult = (DateTime.Now - m_dtLastUpdatesCheckingDate).Days;

            if (m_iDaysFrecuencyToCheckUpdates > iResult)
            {                
                    return false;                
            }

            return true;
        }

        /// <summary>
        /// Once set, the flag stays set for the object's lifetime; nothing in the class clears it.
        /// </summary>
        private bool m_bIsForcedToCheckUpdatingInAnyCase;
        public void ForceToCheckUpdatingInAnyCase()
        {
            m_bIsForcedToCheckUpdatingInAnyCase = true;
        }

        public bool IsForcedToCheckUpdatingInAnyCase()
        {
            return m_bIsForcedToCheckUpdatingInAnyCase;
        }

        /// <summary>
        /// Defaults: check installed products, every 1 day, not on demand, no specific products,
        /// UpdateNotification display, 10000 ms display time and a 60-second notification time.
        /// </summary>
        public static PVsUpdatingSettings GetDefaultPVsUpdatingSettings()
        {
            return new PVsUpdatingSettings(true,
                1,
                false,
                new List<string>(),
                MessageDisplayType.UpdateNotification,
                PVsSettings.DefaultMilisecondsToDisplayNotfication,
                m_iDefaulTimeInSecondsToShowUpdateNotifications);

        }


        #endregion
    }
}
