/*
 * Decides which customer product sub-versions need an expiration notice and shows one notice per
 * sub-version, as a tray balloon or a message box, as the settings choose. Both entry points group
 * sub-versions by customer product, either for the products named in the settings or for all
 * installed ones, and pass them to NotifyCPSubVersionsExpiredFromCPs. That method reads security
 * checker wrappers from the XML path and filters through GetCPSubVersionsExpiredByCP and
 * IsCPSubVersionExpirationNotificationNeeded. It then shows the notices, always passing over the
 * product named by ProductManager.Instance.TalneNexProductName. The static constructor creates the
 * single instance.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using zenraVio.Security;
using zenraVio.Applications;
using zenraVio;
using lordaLio.galvatecFPWrapper;

namespace zenraVio.Notification
{
    /// <summary>
    /// This Class manages notifications about CPs that has expired.
    /// We need to use ProductSecuritychecks.xml in order to have the value of DaysToExpire for each CPSubVersion
    /// </summary>
    public class PVsExpirationManager
    {
        private static PVsExpirationManager m_Instance;
        /// <summary>
        /// Used both as the display time passed to ShowBalloonTip and as the pause after each
        /// expiration balloon, so each such balloon blocks the calling thread for 10 seconds.
        /// </summary>
        private int m_iMilisecondsToShowNotifications = 10000;

        /// <summary>
        /// Singleton Implementation
        /// </summary>
        public static PVsExpirationManager Instance
        {
            get { return m_Instance; }
        }

        /// <summary>
        /// Singleton Private Contructor
        /// </summary>
        private PVsExpirationManager()
        {
            
        }

        static PVsExpirationManager()
        {
            m_Instance = new PVsExpirationManager();
        }

        /// <summary>
        /// Returns true when the sub-version should be reported, checking in this order. The
        /// expiration info must exist. Unless the settings force a check, expiration checking must
        /// be enabled and either requested on demand or due. An expired product is reported only if
        /// expired ones are to be notified. Otherwise the product is reported when DaysToExpire is
        /// at or below the threshold.
        /// </summary>
        private bool IsCPSubVersionExpirationNotificationNeeded(CPSubVersion cpsv, 
                                                                     PVsExpirationSettings pvses, 
                                                                     ProductSecurityCheckerWrapper pscw)
        {
            string strReturnMsg = "";
            if (cpsv == null)
            {
                return false ;
            }
            if (pvses == null)
            {
                return false ;
            }
            // Fingerprint data is loaded first, before ExpirationInfoAssociated is read. Without a
            // wrapper or its checker the load is skipped, and the load message is never inspected.
            if (pscw != null && pscw.ProductSecurityCheckerAssociated != null)
            {
                strReturnMsg = "";
                cpsv.LoadFingerPrintData(pscw.ProductSecurityCheckerAssociated, ref strReturnMsg);
            }
            //----------------------------------------------------------
            if (cpsv.ExpirationInfoAssociated == null)
            {
                return false ;
            }
            //----------------------------------------------------------
            if (!pvses.IsForcedToCheckExpirationInAnyCase())
            {
                // Reached only when the check is not forced. Disabled checking stops here, and
                // RequestOnDemand lets a call go on even when IsTimeToCheckExpiration is false.
                if (!pvses.CheckExpirationDateForInstalledProducts)
                {
                    return false;
                }
                if (!pvses.RequestOnDemand && !pvses.IsTimeToCheckExpiration)
                {
                    return false ;
                }
            }
            //----------------------------------------------------------
            if (cpsv.ExpirationInfoAssociated.IsProductExpired)
            {
                // Expired sub-versions are decided here by NotifyExpiredCustomerProductSubVersions
                // alone and never reach the days threshold.
                if (pvses.NotifyExpiredCustomerProductSubVersions)
                {
                    return true;
                }
                return false;
            }
            //----------------------------------------------------------
            if (cpsv.ExpirationInfoAssociated.DaysToExpire <= pvses.RemainingDaysToStartNotifyingExpiration)
            {
                // The test is inclusive: with a threshold of 15, a DaysToExpire of 15 or 10
                // returns true and 16 returns false.
                return true ;
            }
            //----------------------------------------------------------
            return false ;
        }

        /// <summary>
        /// Select CPs that has Expired from a list of selected CPs.
        /// </summary>
        public Dictionary<CustomerProduct, List<CPSubVersion>> GetCPSubVersionsExpiredByCP(Dictionary<CustomerProduct, List<CPSubVersion>> dicCPSubVersionsByCP,
                                                                               PVsExpirationSettings pvses,
                                                                               List<ProductSecurityCheckerWrapper> lstProductSecurityCheckerWrappers,
                                                                               ref string strReturnMsg)
        {
            // Never null. Invalid input, or no qualifying sub-versions, gives an empty dictionary,
            // and only a null pvses sets strReturnMsg.
            Dictionary<CustomerProduct, List<CPSubVersion>> dicCPSubVersionsExpiredByCP;
            dicCPSubVersionsExpiredByCP = new Dictionary<CustomerProduct, List<CPSubVersion>>();
            //checking entry data
            if (pvses == null)
            {
                strReturnMsg = Translator.TM("|There is no Information of Product Versions Expiration Settings.|");
                return dicCPSubVersionsExpiredByCP;
            }
            if (dicCPSubVersionsByCP == null)
            {
                return dicCPSubVersionsExpiredByCP;
            }
            if (dicCPSubVersionsByCP.Count == 0)
            {
                return dicCPSubVersionsExpiredByCP;
            }
            //processing data
            foreach (CustomerProduct cp in dicCPSubVersionsByCP.Keys)
            {
                // Null keys, and null or empty lists, are skipped without a message.
                if (cp == null)
                {
                    continue;
                }
                List<CPSubVersion> lstCPSubVersions;
                lstCPSubVersions = dicCPSubVersionsByCP[cp];
                if (lstCPSubVersions == null)
                {
                    continue;
                }
                if (lstCPSubVersions.Count == 0)
                {
                    continue;
                }
                List<CPSubVersion> lstCPSubVersionsExpired;
                lstCPSubVersionsExpired = new List<CPSubVersion>();
                foreach (CPSubVersion cpsv in lstCPSubVersions)
                {
                    if (cpsv == null)
                    {
                        continue;
                    }
                    ProductSecurityCheckerWrapper pscw;
                    // The wrapper is looked up per sub-version in the list the caller built; a
                    // null result only means no fingerprint data is loaded for it.
                    pscw = ProductSecurityCheckerManager.Instance.GetProductSecurityCheckerWrapperByCPSubVersion(lstProductSecurityCheckerWrappers, 
                                                                                                                   cpsv);
                    if (IsCPSubVersionExpirationNotificationNeeded(cpsv, pvses,pscw))
                    {
                        lstCPSubVersionsExpired.Add(cpsv);
                    }
                }
                // Products with no qualifying sub-versions are left out, so every list in the
                // result has at least one entry.
                if (lstCPSubVersionsExpired.Count == 0)
                {
                    continue;
                }
                // Add cannot collide, because each key comes from the input dictionary's distinct
                // keys.
                dicCPSubVersionsExpiredByCP.Add(cp, lstCPSubVersionsExpired);
            }
            return dicCPSubVersionsExpiredByCP;
        }

        /// <summary>
        /// Show the user that there are not any Product Version Expired.
        /// </summary>
        private void NotifyNoCPSubVersionsExpiredByBubbleMessage(NotifyIcon notifyIcon)
        {
            if (notifyIcon == null)
            {
                return;
            }
            string strTitle;
            // The balloon title is the application's display name; no product name is shown.
            strTitle = ProductManager.Instance.AlroLixDisplayName;
            notifyIcon.BalloonTipTitle = strTitle;
            //-----------------------------------------------------
            string strMessage;
            strMessage = string.Format(Translator.TM("|There is not any Notification.|") );
            notifyIcon.BalloonTipText = strMessage;
            // No pause follows this balloon, unlike the per-sub-version balloons.
            notifyIcon.ShowBalloonTip(this.m_iMilisecondsToShowNotifications);
        }

        /// <summary>
        /// Show the user that there are not any Product Version Expired.
        /// </summary>
        private void NotifyNoCPSubVersionsExpiredByPopPup()
        {
            string strMessage;
            strMessage = string.Format(Translator.TM("|There is not any Notification.|"));
            MessageManager.ShowMessage(ProductManager.Instance.AlroLixDisplayName,
                                       messageType.Information,
                                       strMessage);
        }

        /// <summary>
        /// Notify that a specific Product Version has expired.
        /// Using a Bubble message.
        /// </summary>
        private void NotifyCPSubVersionExpiredByBubbleMessage(CustomerProduct cp, 
                                                              CPSubVersion cpsvExpired,
                                                              NotifyIcon notifyIcon)
        {
            if (cp == null)
            {
                return;
            }
            if (cpsvExpired == null)
            {
                return;
            }
            if (cpsvExpired.ExpirationInfoAssociated == null)
            {
                return;
            }
            if (notifyIcon == null)
            {
                return;
            }
            string strTitle;
            // The title comes from a translated format filled with the product's display name.
            strTitle = string.Format(Translator.TM("|'{0}'|"), cp.DisplayName);
            //------------------------------------------
            notifyIcon.BalloonTipTitle = strTitle;
            //------------------------------------------
            string strMessage;
            strMessage = "";
            // Expiry is tested before license status, so an expired trial still gets the expired
            // message.
            if (cpsvExpired.ExpirationInfoAssociated.IsProductExpired)
            {
                // Substring(1) drops the first character, which is the minus sign when
                // DaysToExpire is negative, so -5 is shown as 5 days ago.
                strMessage = string.Format(Translator.TM("|The '{0}' Product Version expired '{1}' days ago.|"),
                                           cpsvExpired.DownLocDsiplayName,
                                           cpsvExpired.ExpirationInfoAssociated.DaysToExpire.ToString().Substring(1));
            }
            else if (cpsvExpired.ExpirationInfoAssociated.LicenseStatus == FPSingletonWrapper.FPStatus.Unregistered)
            {
                // An Unregistered status is reported as a trial period about to end; any other
                // status gets the plain message.
                strMessage = string.Format(Translator.TM("|The '{0}' Product Version which is in 'Trial Period' is going to expire in '{1}' days.|"),
                           cpsvExpired.DownLocDsiplayName,
                           cpsvExpired.ExpirationInfoAssociated.DaysToExpire.ToString());
            }
            else
            {
                strMessage = string.Format(Translator.TM("|The '{0}' Product Version is going to expire in '{1}' days.|"),
                                           cpsvExpired.DownLocDsiplayName,
                                           cpsvExpired.ExpirationInfoAssociated.DaysToExpire.ToString());
            }
            notifyIcon.BalloonTipText = strMessage;
            notifyIcon.ShowBalloonTip(this.m_iMilisecondsToShowNotifications);
            // Blocks the calling thread for the display time, because the next ShowBalloonTip call
            // would otherwise replace this text at once. With three sub-versions to report, the
            // call takes about 30 seconds.
            System.Threading.Thread.Sleep(this.m_iMilisecondsToShowNotifications);
        }

        /// <summary>
        /// Notify that a specific Product Version has expired.
        /// Using a PopPup message.
        /// </summary>
        private void NotifyCPSubVersionExpiredByPopPup(CustomerProduct cp,
                                                       CPSubVersion cpsvExpired)
        {
            if (cp == null)
            {
                return;
            }
            if (cpsvExpired == null)
            {
                return;
            }
            if (cpsvExpired.ExpirationInfoAssociated == null)
            {
                return;
            }
            //------------------------------------------
            string strTitle;
            // Uses the same title and message rules as the balloon version, but shows them through
            // MessageManager and with no pause.
            strTitle = string.Format(Translator.TM("|'{0}'|"), cp.DisplayName);
            //------------------------------------------
            string strMessage;
            strMessage = "";
            if (cpsvExpired.ExpirationInfoAssociated.IsProductExpired)
            {
                strMessage = string.Format(Translator.TM("|The '{0}' Product Version expired '{1}' days ago.|"),
                                           cpsvExpired.DownLocDsiplayName,
                                           cpsvExpired.ExpirationInfoAssociated.DaysToExpire.ToString().Substring(1));
            }
            else if (cpsvExpired.ExpirationInfoAssociated.LicenseStatus == FPSingletonWrapper.FPStatus.Unregistered)
            {
                strMessage = string.Format(Translator.TM("|The '{0}' Product Version which is in 'Trial Period' is going to expire in '{1}' days.|"),
                           cpsvExpired.DownLocDsiplayName,
                           cpsvExpired.ExpirationInfoAssociated.DaysToExpire.ToString());
            }
            else
            {
                strMessage = string.Format(Translator.TM("|The '{0}' Product Version is going to expire in '{1}' days.|"),
                                           cpsvExpired.DownLocDsiplayName,
                                           cpsvExpired.ExpirationInfoAssociated.DaysToExpire.ToString());
            }
            MessageManager.ShowMessage(strTitle,
                                       messageType.Information,
                                       strMessage);
        }

        /// <summary>
        /// Returns true for a null or empty input and whenever notifying runs; it returns false for
        /// null settings or a null filter result. A display type other than Bubble or PopPup shows
        /// nothing but still returns true.
        /// </summary>
        public bool NotifyCPSubVersionsExpiredFromCPs(Dictionary<CustomerProduct, List<CPSubVersion>> dicCPSubVersionsByCP,
                                                           PVsExpirationSettings pvses,
                                                           string strProductSecurityChecksXmlFilePath,
                                                           NotifyIcon notifyIcon)
        {
            if (dicCPSubVersionsByCP == null)
            {
                return true ;
            }
            if (dicCPSubVersionsByCP.Count == 0)
            {
                return true ;
            }
            if (pvses == null)
            {
                return false;
            }
            //--------------------------------------------------
            string strReturnMsg;
            strReturnMsg = "";
            List<ProductSecurityCheckerWrapper> lstProductSecurityCheckerWrappers;
            // Wrappers are read from the XML file for the sub-versions in the input; this call's
            // message is cleared below and not used.
            lstProductSecurityCheckerWrappers = ProductSecurityCheckerManager.Instance.GetProductSecurityCheckerWrappers(strProductSecurityChecksXmlFilePath,
                                                                                                                         dicCPSubVersionsByCP,
                                                                                                                         ref strReturnMsg);
            //--------------------------------------------------
            strReturnMsg = "";
            Dictionary<CustomerProduct, List<CPSubVersion>> dicCPSubVersionsExpiredByCP;
            dicCPSubVersionsExpiredByCP = GetCPSubVersionsExpiredByCP(dicCPSubVersionsByCP,
                                                                      pvses,
                                                                      lstProductSecurityCheckerWrappers,
                                                                      ref strReturnMsg);
            //--------------------------------------------------
            if (dicCPSubVersionsExpiredByCP == null)
            {
                return false;
            }
            // A product counts as found when the result has two or more entries, or one entry that
            // is not the TalneNexProductName product. For example, a result holding only that
            // product counts as nothing found.
            bool bHasCPFound;
            bHasCPFound = false;
            if (dicCPSubVersionsExpiredByCP.Count > 1)
            {
                bHasCPFound = true;
            }
            else if (dicCPSubVersionsExpiredByCP.Count == 1)
            {
                CustomerProduct cpFound;
                // First cannot fail here because Count is exactly 1.
                cpFound = dicCPSubVersionsExpiredByCP.Keys.First<CustomerProduct>();
                if (cpFound != null)
                {
                    // Both names are upper-cased invariantly, so "abc" and "ABC" count as the same
                    // product.
                    if (cpFound.Name.ToUpperInvariant() != ProductManager.Instance.TalneNexProductName.ToUpperInvariant())
                    {
                        bHasCPFound = true;
                    }
                }
            }
            //--------------------------------------------------
            if (!bHasCPFound)
            {
                // The no-notification message is shown only when the settings force a check;
                // otherwise nothing is shown.
                if (pvses.IsForcedToCheckExpirationInAnyCase())
                {
                    if (pvses.MessageDisplayTypeAssociated == MessageDisplayType.Bubble)
                    {
                        NotifyNoCPSubVersionsExpiredByBubbleMessage(notifyIcon);
                    }
                    else if (pvses.MessageDisplayTypeAssociated == MessageDisplayType.PopPup)
                    {
                        NotifyNoCPSubVersionsExpiredByPopPup();
                    }
                }
                return true;
            }
            //--------------------------------------------------
            foreach (CustomerProduct cp in dicCPSubVersionsExpiredByCP.Keys)
            {
                if (cp == null)
                {
                    continue;
                }
                // This product is skipped here too, because with two or more entries it can still
                // be in the result.
                if (cp.Name.ToUpperInvariant() == ProductManager.Instance.TalneNexProductName.ToUpperInvariant() )
                {
                    continue ;
                }
                List<CPSubVersion> lstCPSubVersions;
                lstCPSubVersions = dicCPSubVersionsExpiredByCP[cp];
                if (lstCPSubVersions == null)
                {
                    continue;
                }
                if (lstCPSubVersions.Count == 0)
                {
                    continue;
                }
                //--------------------------------
                foreach (CPSubVersion cpsv in lstCPSubVersions)
                {
                    if (cpsv == null)
                    {
                        continue;
                    }
                    if (cpsv.ExpirationInfoAssociated == null)
                    {
                        continue;
                    }
                    // One notice per sub-version, in dictionary order; balloons pause after each
                    // one.
                    if (pvses.MessageDisplayTypeAssociated == MessageDisplayType.Bubble)
                    {
                        NotifyCPSubVersionExpiredByBubbleMessage(cp, cpsv, notifyIcon);
                    }
                    else if (pvses.MessageDisplayTypeAssociated == MessageDisplayType.PopPup)
                    {
                        NotifyCPSubVersionExpiredByPopPup(cp, cpsv);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Validates the product list in the settings, finds the matching installed products,
        /// groups their sub-versions and hands them to NotifyCPSubVersionsExpiredFromCPs. Each
        /// early false comes with a translated reason in strReturnMsg.
        /// </summary>
        public bool NotifyCPSubVersionsExpiredFromSpecificCPs(PVsExpirationSettings pvses,                                                              
                                                              string strProductSecurityChecksXmlFilePath,
                                                              NotifyIcon notifyIcon,
                                                              ref string strReturnMsg)
        {
            strReturnMsg = "";
            //checking entry data
            if (pvses == null)
            {
                strReturnMsg = Translator.TM("|There is no Expiration Settings Information.|");
                return false;
            }
            if (pvses.SpecificProductNamesToCheck == null)
            {
                strReturnMsg = Translator.TM("|There are no Specific Products to check Expiration.|");
                return false;
            }
            if (pvses.SpecificProductNamesToCheck.Count == 0)
            {
                strReturnMsg = Translator.TM("|There is no any Specific Product to check Expiration.|");
                return false;
            }
            //processing data
            string strProductName;
            // The comma-separated names are used only in the failure messages below.
            strProductName = Utilities.GetStringTokensSeparatedByCommaFromStringList<string>(pvses.SpecificProductNamesToCheck);
            Hashtable hshCustomerProductsFound;
            // The products found are filtered by the configured names. A null result and an empty
            // result both end with a message naming the queried products.
            hshCustomerProductsFound = ProductManager.Instance.GetCustomerProductsBasedOnHsbWebSiteAndLocalProductLicenseReferencesFilteredByProductNames(pvses.SpecificProductNamesToCheck, false, false);
            if (hshCustomerProductsFound == null)
            {
                strReturnMsg = string.Format(Translator.TM("|There are no Products Installed related to the '{0}' Products queried.|"),
                                             strProductName);
                return false;
            }
            if (hshCustomerProductsFound.Count == 0)
            {
                strReturnMsg = string.Format(Translator.TM("|There is no any Product Installed related to the '{0}' Products queried.|"), 
                                             strProductName);
                return false;
            }
            //------------------------------------------------------------
            strReturnMsg = "";
            Dictionary<CustomerProduct, List<CPSubVersion>> dicCPSubVersionsByCP;
            // strReturnMsg now holds whatever this call reports; the notify call below does not
            // change it, so it reaches the caller.
            dicCPSubVersionsByCP = ProductManager.Instance.GetCPSubVersionsPerCustomerProductFromCustomerProducts(hshCustomerProductsFound, ref strReturnMsg);
            //------------------------------------------------------------
            return NotifyCPSubVersionsExpiredFromCPs(dicCPSubVersionsByCP,
                                                     pvses,
                                                     strProductSecurityChecksXmlFilePath,
                                                     notifyIcon);
        }

        /// <summary>
        /// Unlike the other entry point, this returns false for a null notifyIcon even when the
        /// settings use PopPup messages.
        /// </summary>
        public bool NotifyCPSubVersionsExpiredFromCPsInstalled(PVsExpirationSettings pvses,
                                                             string strProductSecurityChecksXmlFilePath,
                                                             NotifyIcon notifyIcon)
        {
            //processing data
            if (pvses == null)
            {
                return false;
            }
            if (notifyIcon == null)
            {
                return false;
            }
            Dictionary<CustomerProduct, List<CPSubVersion>> dicCPSubVersionsByCP;
            dicCPSubVersionsByCP = ProductManager.Instance.GetCPSubVersionsByCPBasedOnHsbWebSiteAndLocalProductLicenseReferences(false);
            //------------------------------------------------------------
            return NotifyCPSubVersionsExpiredFromCPs(dicCPSubVersionsByCP,
                                                     pvses,
                                                     strProductSecurityChecksXmlFilePath,
                                                     notifyIcon);
        }
    }
}
