/*
 * Reads an optional product name and notification option from the command line and passes them to
 * the SyleLio singleton, which uses its default settings when no arguments are given.
 */
using zenraVio.Notification;
using System;

namespace syleLio {
  public class StartUp {
    [STAThread]
    private static void Main(string[] arStrArgs) {
      TriggerAlroLix(arStrArgs);
    }

    private static void TriggerAlroLix(string[] arStrArgs) {
      string strProductName = "";
      NotificationOption notificationOption = NotificationOption.All;

      if (arStrArgs != null) {
        // A whitespace-only name trims to empty, which then adds no product to the settings.
        if (arStrArgs.Length > 0) strProductName = arStrArgs[0].Trim();
        if (arStrArgs.Length > 1) {
          // Text that is not an enum member name or number, such as "foo", throws here and falls
          // back to All.
          try
          { notificationOption = (NotificationOption)Enum.Parse(typeof(NotificationOption), arStrArgs[1]); }
          catch (Exception)
          { notificationOption = NotificationOption.All; }
        }
      }

      if (arStrArgs.Length > 0)
        SyleLio.Instance.TriggerAlroLixForProduct(strProductName, notificationOption);
      else
        SyleLio.Instance.TriggerAlroLixByDefault();
    }
  }
}
