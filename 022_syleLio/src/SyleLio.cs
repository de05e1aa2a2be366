using zenraVio.Notification;
using System;
using System.IO;

namespace syleLio {
  //NOTE: serializable only for debug
  [System.Serializable]
  public class SyleLio {
    //Singleton start	==================================================
    #region Singleton start
    private static SyleLio m_Instance;
    // Gets the unique instance of this class. 
    public static SyleLio Instance {
      // Created once by the static constructor, so this never returns null.
      get {
        return m_Instance;
      }
    }
    #endregion
    //Singleton end	====================================================

    private string m_strPVsNotificationSettingsXmlFileName = "PVsNotificationSettings.xml"; //Notification settings file name

    private string m_strPVsNotificationSettingsXmlFileNameWithoutExt = "PVsNotificationSettings"; //New notification settings file name without extension

    //Methods start	==================================================
    #region Methods start
    //Constructor
    public SyleLio() {

    }

    //Static constructor
    static SyleLio() {
      m_Instance = new SyleLio();
    }

    /// <summary>
    /// Returns false with a translated message in strReturnMsg when settings are null, cannot be
    /// saved, or the notifier executable is missing.
    /// </summary>
    private bool TriggerAlroLix(PVsNotificationSettings pvsns, ref string strReturnMsg) {
      strReturnMsg = "";

      //Check if notification settings was provided
      if (pvsns == null) {
        //Return error getting notification settings
        strReturnMsg = zenraVio.Translator.TM("|There are no Product Versions Notification Settings.|");
        return false;
      }

      //Create a temporary file when product notification settings will be saved to pass the file path to the notifier application
      string strPVsNotificationSettingsXmlSourceFilePath = System.IO.Path.GetTempPath();
      // GetTempPath normally ends with a separator already; this guards the concatenation below
      // against a missing one.
      if (!strPVsNotificationSettingsXmlSourceFilePath.EndsWith("\\")) strPVsNotificationSettingsXmlSourceFilePath += "\\";
      // The random segment gives each run its own file, so concurrent launches never overwrite
      // each other's settings; the file is left in the temp folder for the notifier to read.
      strPVsNotificationSettingsXmlSourceFilePath += m_strPVsNotificationSettingsXmlFileNameWithoutExt + "_" + Path.GetRandomFileName() + ".xml";

      //Serialize and save notification settings
      if (!zenraVio.Serialization.SerializationBase.SerializeObjectInXml(pvsns, strPVsNotificationSettingsXmlSourceFilePath, false, ref strReturnMsg))
        return false;

      //Check for serialized file
      if (!System.IO.File.Exists(strPVsNotificationSettingsXmlSourceFilePath)) {
        // Serialization reported success, yet the notifier must get an existing file, so its
        // presence is checked before launching.
        strReturnMsg = string.Format(zenraVio.Translator.TM("|The '{0}' Settings Xml File to check notifications was not found.|"), strPVsNotificationSettingsXmlSourceFilePath);
        return false;
      }

      //Check for garvinix Products Notifier Application .exe file
      if (!System.IO.File.Exists(zenraVio.Applications.ProductManager.Instance.AlroLixExeFilePath)) {
        strReturnMsg = string.Format(zenraVio.Translator.TM("|The '{0}' garvinix Products Notifier Application to check notifications was not found.|"), zenraVio.Applications.ProductManager.Instance.AlroLixExeFilePath);
        return false;
      }

      //Create an instance of alroLix
      CreateAlroLixApp();

      // Clears any message left by the serialization call so a successful launch returns an empty
      // message.
      strReturnMsg = "";
      System.Diagnostics.Process process = new System.Diagnostics.Process();
      System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(zenraVio.Applications.ProductManager.Instance.AlroLixExeFilePath, "\"" + strPVsNotificationSettingsXmlSourceFilePath + "\"");
      process.StartInfo = startInfo;
      // The notifier runs as a separate process and is not awaited; true means only that it was
      // started, not that any check succeeded.
      process.Start();

      return true;
    }
      
    // In its own method: alroLix's App is a WPF Application, loaded only when this runs.
    private static void CreateAlroLixApp() {
      new alroLix.App();
    }

    public bool TriggerAlroLixByDefault() {
      string strReturnMsg = "";
      System.Collections.Generic.List<string> products = new System.Collections.Generic.List<string>();
      // An empty product list is passed to both checks; both are enabled, with a 30 value in each,
      // as the product-specific path uses too.
      zenraVio.Notification.PVsUpdatingSettings pvus = new zenraVio.Notification.PVsUpdatingSettings(true, 30, true, products, MessageDisplayType.UpdateNotification, PVsSettings.DefaultMilisecondsToDisplayNotfication, PVsUpdatingSettings.DefaulTimeInSecondsToShowUpdateNotifications);
      zenraVio.Notification.PVsExpirationSettings pves = new zenraVio.Notification.PVsExpirationSettings(true, true, 30, 1, true, products, MessageDisplayType.Bubble, PVsSettings.DefaultMilisecondsToDisplayNotfication);
      zenraVio.Notification.PVsNotificationSettings pvns = new zenraVio.Notification.PVsNotificationSettings(pvus, pves);
      return TriggerAlroLix(pvns, ref strReturnMsg);
    }

    //Trigger galvatec Products Notifier with product specified
    public bool TriggerAlroLixForProduct(string strProductName, NotificationOption notificationOption) {
      string strReturnMsg = "";
      System.Collections.Generic.List<string> products = new System.Collections.Generic.List<string>();
      // A null or empty name leaves the list empty rather than adding a blank entry.
      if (!string.IsNullOrEmpty(strProductName)) products.Add(strProductName);

      PVsUpdatingSettings pvus = null;
      // Update checking is enabled only for the all-products option or the update-specific option;
      // otherwise it is built disabled but still sent.
      if ((notificationOption == NotificationOption.All) 
        || (notificationOption == NotificationOption.Updating))
        pvus = new PVsUpdatingSettings(true, 30, true, products, MessageDisplayType.UpdateNotification, PVsSettings.DefaultMilisecondsToDisplayNotfication, PVsUpdatingSettings.DefaulTimeInSecondsToShowUpdateNotifications);
      else
        pvus = new PVsUpdatingSettings(false, 30, false, products, MessageDisplayType.UpdateNotification, PVsSettings.DefaultMilisecondsToDisplayNotfication, PVsUpdatingSettings.DefaulTimeInSecondsToShowUpdateNotifications);

      PVsExpirationSettings pves = null;
      // Expiration checking mirrors the rule above, using the expiration-specific option instead.
      if ((notificationOption == NotificationOption.All) 
        || (notificationOption == NotificationOption.Expiration))
        pves = new PVsExpirationSettings(true, true, 30, 1, true, products, MessageDisplayType.Bubble, PVsSettings.DefaultMilisecondsToDisplayNotfication);
      else
        pves = new PVsExpirationSettings(false, true, 30, 1, false, products, MessageDisplayType.Bubble, PVsSettings.DefaultMilisecondsToDisplayNotfication);

      PVsNotificationSettings pvns = new PVsNotificationSettings(pvus, pves);

      return TriggerAlroLix(pvns, ref strReturnMsg);
    }

    //Trigger galvatec Products Notifier with product specified
    public bool TriggerAlroLixForProduct(string strProductName) {
        // Defaults to enabling both update and expiration checks.
        return TriggerAlroLixForProduct(strProductName, NotificationOption.All);
    }

    #endregion
    //Methods end	======================================================
  }
}
