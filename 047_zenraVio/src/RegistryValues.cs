/*
 * Reads and writes e-mail addresses stored in the current user's registry. GalvatecDefaultEmail
 * gets or sets one value under a fixed product subkey, and the setter creates that subkey when it
 * is missing. GetSystemDefaultEmailAccount follows the Internet Account Manager's default account
 * name to that account's subkey.
 */
using Microsoft.Win32;

namespace zenraVio
{
  public class RegistryValues
  {
    public static string GalvatecDefaultEmail
    {
      get
      {
        RegistryKey regKey = Registry.CurrentUser.OpenSubKey("Software\\GALVATEC-Soft\\DefaultEmail");
        if (regKey != null)
        {
          // The "as string" cast turns a value of another registry type into null, so such a value
          // and an empty string both lead to a null result.
          string strKeyVal = regKey.GetValue("Default Mail Account") as string;
          if (strKeyVal != null && strKeyVal.Length > 0)
            return strKeyVal;
        }
        return null;
      }
      set
      {
        RegistryKey regKey = Registry.CurrentUser.OpenSubKey("Software\\GALVATEC-Soft\\DefaultEmail", true);
        if (regKey == null)
        {
          Registry.CurrentUser.CreateSubKey("Software\\GALVATEC-Soft\\DefaultEmail");
          // The key is opened again with write access because CreateSubKey's return value is not
          // kept.
          regKey = Registry.CurrentUser.OpenSubKey("Software\\GALVATEC-Soft\\DefaultEmail", true);
        }
        regKey.SetValue("Default Mail Account", value);
      }
    }
    public static string GetSystemDefaultEmailAccount
    {
      get
      {
        RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Account Manager");
        if (regKey != null)
        {
          string strKeyVal = regKey.GetValue("Default Mail Account") as string;
          if (strKeyVal != null && strKeyVal.Length > 0)
          {
            // The default account name is used as the subkey name under Accounts.
            RegistryKey regAccountKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Account Manager\Accounts\" + strKeyVal);
            if (regAccountKey != null)
            {
              // The four address values are tried in order: SMTP address, SMTP reply-to, POP3
              // address, POP3 reply-to. The first non-empty one wins, and the result is null if
              // all are missing or empty.
              strKeyVal = regAccountKey.GetValue("SMTP Email Address") as string;
              if (strKeyVal != null && strKeyVal.Length > 0)
                return strKeyVal;
              strKeyVal = regAccountKey.GetValue("SMTP Reply To Email Address") as string;
              if (strKeyVal != null && strKeyVal.Length > 0)
                return strKeyVal;
              strKeyVal = regAccountKey.GetValue("POP3 Email Address") as string;
              if (strKeyVal != null && strKeyVal.Length > 0)
                return strKeyVal;
              strKeyVal = regAccountKey.GetValue("POP3 Reply To Email Address") as string;
              if (strKeyVal != null && strKeyVal.Length > 0)
                return strKeyVal;
            }
          }
        }
        return null;
      }
    }
  }
}
