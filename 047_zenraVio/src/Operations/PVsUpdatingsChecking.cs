/*
 * An operation that carries only the settings used for update checking, with no checking logic of
 * its own.
 */
using zenraVio.DataBase;
using System.Windows.Forms;

namespace zenraVio.Operations
{
    public class PVsUpdatingsChecking : Operation
    {
        #region Private members.

        /// <summary>
        /// The default from the initializer is always replaced by the constructor's argument, which
        /// may be null.
        /// </summary>
        zenraVio.Notification.PVsUpdatingSettings m_PVsUpdatingSettings = zenraVio.Notification.PVsUpdatingSettings.GetDefaultPVsUpdatingSettings();

        #endregion Private members.

        #region Public properties.

        public zenraVio.Notification.PVsUpdatingSettings  PVsUpdatingSettingsAssociated
        {
            get { return this.m_PVsUpdatingSettings; }
            set { this.m_PVsUpdatingSettings = value; }
        }
        #endregion Public properties.



        public PVsUpdatingsChecking(zenraVio.Notification.PVsUpdatingSettings pvsus)
        {
            this.m_PVsUpdatingSettings = pvsus;
        }
    }
}
