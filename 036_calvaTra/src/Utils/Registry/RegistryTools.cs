using garviNix.cysaRel;
using Microsoft.Win32;
using System;
using System.Globalization;
using zenraVio;

namespace calvaTra.Utils.Registry
{
    /// <summary>
    /// The update reminder date of each product, kept for the logged-in user under
    /// Software\garvinix\&lt;product&gt;.
    /// </summary>
    public class RegistryTools
    {
        private const string m_strUpdateReminderDateValueName = "UpdateReminderDate";

        public static RegistryTools Instance { get; } = new RegistryTools();

        private RegistryTools() { }

        private string GetProductKeyPath(AppInfo appInfo)
        {
            // appInfo must not be null; both public methods check it before calling this.
            return "Software\\garvinix\\" + appInfo.ProductName;
        }

        /// <summary>
        /// DateTime.MinValue when no date is stored (the check is then due).
        /// </summary>
        public DateTime GetUpdateReminderDateFromRegistry(AppInfo appInfo)
        {
            if (appInfo == null) return DateTime.MinValue;

            using (RegistryKey key = GalvatecIO.GetLoggedInUserRegistryKey(GetProductKeyPath(appInfo), false))
            {
                // A missing key or value, or a value that is not a string, leaves strDate null.
                // TryParse then fails and MinValue is returned.
                string strDate = key?.GetValue(m_strUpdateReminderDateValueName) as string;
                DateTime dtReminder;
                // Invariant culture with RoundtripKind reads back the "o" text written by the
                // save, with its DateTimeKind.
                if (DateTime.TryParse(strDate, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dtReminder))
                    return dtReminder;
            }
            return DateTime.MinValue;
        }

        public void SaveUpdateReminderDateToRegistry(DateTime dtReminder, AppInfo appInfo)
        {
            if (appInfo == null) return;

            // Opened for writing. When no key comes back, the date is not stored and no error is
            // raised.
            using (RegistryKey key = GalvatecIO.GetLoggedInUserRegistryKey(GetProductKeyPath(appInfo), true))
            {
                key?.SetValue(m_strUpdateReminderDateValueName, dtReminder.ToString("o", CultureInfo.InvariantCulture));
            }
        }
    }
}
