/*
 * Base for the updating and expiration settings. It holds whether checks run only on request,
 * which products to limit checks to, how messages are shown, and how long they stay up in
 * milliseconds.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace zenraVio.Notification
{
	[Serializable]
	public class PVsSettings
	{
        private bool m_bRequestOnDemand = false;
        public bool RequestOnDemand
        {
            get { return m_bRequestOnDemand; }
            set { m_bRequestOnDemand = value; }
        }

        /// <summary>
        /// Starts empty rather than null. The setter and the constructor store the given list
        /// reference itself, so later changes by the caller show up here, and null can be stored.
        /// </summary>
        private List<string> m_lstStrSpecificProductNamesToCheck = new List<string>();
        public List<string> SpecificProductNamesToCheck
        {
            get { return m_lstStrSpecificProductNamesToCheck; }
            set { m_lstStrSpecificProductNamesToCheck = value; }
        }

        private MessageDisplayType m_MessageDisplayType;
        public MessageDisplayType MessageDisplayTypeAssociated
        {
            get { return m_MessageDisplayType; }
            set { m_MessageDisplayType = value;}
        }

        /// <summary>
        /// Reads the static default declared below. Static fields are initialized before any
        /// instance exists, so this starts at 10000.
        /// </summary>
        private int m_iMilisecondsToDisplayNotification = PVsSettings.m_iDefaultMilisecondsToDisplayNotification;
        public int MilisecondsToDisplayNotification
        {
            get { return m_iMilisecondsToDisplayNotification; }
            set { m_iMilisecondsToDisplayNotification = value; }
        }

        /// <summary>
        /// Private, and nothing in the class writes it, so DefaultMilisecondsToDisplayNotfication
        /// stays at this value.
        /// </summary>
        private static int m_iDefaultMilisecondsToDisplayNotification = 10000; // 10 seconds

        public static int DefaultMilisecondsToDisplayNotfication
        {
            get { return PVsSettings.m_iDefaultMilisecondsToDisplayNotification; }
        }


		#region Constructors	
		public PVsSettings(){} 
        public PVsSettings(bool bRequestOnDemand, List<string> lstStrSpecificProductNamesToCheck, MessageDisplayType messageDisplayType, int iMilisecondsToDisplayNotification)
        {
            RequestOnDemand = bRequestOnDemand;
            SpecificProductNamesToCheck = lstStrSpecificProductNamesToCheck;
            MessageDisplayTypeAssociated = messageDisplayType;
            MilisecondsToDisplayNotification = iMilisecondsToDisplayNotification;
        }	
		#endregion
	}
}
