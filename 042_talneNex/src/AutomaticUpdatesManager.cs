/*
 * Updates one product from a download server and reports progress along the way.
 * UpdateProductManager is the entry point. When messages are requested, it starts a WPF
 * notification dialog on its own STA thread and waits for it to load. It then opens a log file and
 * awaits UpdateProduct. When the run finishes, it writes the log, may open it, and posts a result
 * message to the dialog. The helper methods decide which zip files the user's license allows,
 * which of them are newer on the server than locally, and install the downloaded files by level
 * after backing up version data. All status text goes through the Send helpers. These write to the
 * singleton's shared view model, whose presence depends on the dialog thread having created it.
 */
using talneNex.Notification.UI;
using talneNex.Notification.ViewModels;
using talneNex.Installation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using selneLix.Resources;
using zenraVio;
using zenraVio.Diagnostics;
using zenraVio.Applications;
using zenraVio.Licensing;
using calvaTra.Applications;
using zenraVio.DataBase;
using zenraVio.Files;
using zenraVio.Updating;
using garviNix.cysaRel;


namespace talneNex
{
  public partial class AutomaticUpdatesManager
  {
    #region Private events definition.

    private delegate void NotifyMessageEventHandler(object sender, NotifyMessageEventArgs args);
    private delegate void NotifyProcessFinishedEventHandler(object sender, NotifyProcessFinishedEventArgs args);

    #endregion


    #region Private events.

    /// <summary>
    /// Raised from SendMainCurrentProcessMessage and SendDetailMessage, and only while
    /// m_bShowMessagesInDialog is true.
    /// </summary>
    private event NotifyMessageEventHandler NotifyMainCurrentProcessMessage;
    private event NotifyMessageEventHandler NotifyMessage;
    private event NotifyProcessFinishedEventHandler NotifyProcessFinished;

    #endregion

    
    #region Private fields.

    /// <summary>
    /// The single instance, created by the static constructor; the private constructor keeps other
    /// code from making more.
    /// </summary>
    private static AutomaticUpdatesManager m_Instance;
    /// <summary>
    /// File name only; GetTalneNexLogFilePath puts it inside a folder under the local application
    /// data directory.
    /// </summary>
    private string m_strLogFileName = "talneNexLog.txt";
    private string m_strDownloadErrorFiles = "\n";
    /// <summary>
    /// Copied from appArguments.showMessages at the start of each UpdateProductManager run; it
    /// gates every dialog-bound message.
    /// </summary>
    private bool m_bShowMessagesInDialog;
    /// <summary>
    /// Created in each run only when the computed log path is valid, then written out in the run's
    /// finally block.
    /// </summary>
    private zenraVio.Diagnostics.Log m_UpdateManagerLog;
    /// <summary>
    /// Assigned on the dialog thread by RunNotifierDialog and stays null when no dialog is shown,
    /// so every use checks it for null first.
    /// </summary>
    private talneNex.Notification.ViewModels.UpdatingNotificationVM m_UpdatingNotificationVM;
    /// <summary>
    /// Set by the window's Loaded handler; UpdateProductManager polls it so that it does not send
    /// messages before the dialog exists.
    /// </summary>
    private bool m_bNotifierDialogStarted;

    #endregion


    #region Constructors.

    private AutomaticUpdatesManager()
    {
    }

    static AutomaticUpdatesManager()
    {
      m_Instance = new AutomaticUpdatesManager();
    }

    #endregion


    #region Public properties

    /// <summary>
    /// <para>Gets the automatic updates manager instance.</para>
    /// </summary>
    public static AutomaticUpdatesManager Instance
    {
      get { return m_Instance; }
    }

    #endregion


    #region Private methods.

    /// <summary>
    /// Changes only the dialog headline, raising the event and setting MainMsg. Unlike the
    /// secondary and detail senders, it does nothing outside dialog mode and does not forward the
    /// text to MessageProcessor.
    /// </summary>
    private void SendMainCurrentProcessMessage(string strMsg)
    {
      if (m_bShowMessagesInDialog)
      {
        if (NotifyMainCurrentProcessMessage != null)
        {
          NotifyMainCurrentProcessMessage(m_Instance, new NotifyMessageEventArgs(strMsg));
        }

        if (m_UpdatingNotificationVM != null)
        {
          m_UpdatingNotificationVM.MainMsg = strMsg;
        }
      }
    }

    /// <summary>
    /// Not gated by m_bShowMessagesInDialog; the only condition is that a view model exists, which
    /// already implies that a dialog was started.
    /// </summary>
    private void SendProcessProgress(double dValue)
    {
      if (m_UpdatingNotificationVM != null)
      {
        m_UpdatingNotificationVM.ProcessProgressValue = dValue;
      }
    }

    /// <summary>
    /// Replaces the single secondary line in the dialog. The text always reaches MessageProcessor,
    /// even when no dialog is shown, so an empty reset string is forwarded there as well.
    /// </summary>
    private void SendSecondaryMessage(string strMsg)
    {
      if (m_bShowMessagesInDialog)
      {
        if (m_UpdatingNotificationVM != null)
        {
          m_UpdatingNotificationVM.SecondaryMsg = strMsg;
        }
      }

      MessageProcessor.Instance.DisplayMessage(strMsg);
    }

    /// <summary>
    /// Appends through AddDetailMsg instead of replacing, so the dialog builds a running list. Like
    /// SendSecondaryMessage, it forwards the text to MessageProcessor whether or not a dialog is
    /// shown.
    /// </summary>
    private void SendDetailMessage(string strMsg)
    {
      if (m_bShowMessagesInDialog)
      {
        if (NotifyMessage != null)
        {
          NotifyMessage(m_Instance, new NotifyMessageEventArgs(strMsg));
        }

        if (m_UpdatingNotificationVM != null)
        {
          m_UpdatingNotificationVM.AddDetailMsg(strMsg);
        }
      }

      MessageProcessor.Instance.DisplayMessage(strMsg);
    }

    /// <summary>
    /// The window belongs to the dialog thread, so Close is marshalled through its Dispatcher;
    /// Invoke blocks the caller until the close has run.
    /// </summary>
    private void CloseUpdatingNotificationDialog()
    {
      if (m_UpdatingNotificationVM == null || m_UpdatingNotificationVM.UpdatingNotificationWindow == null)
      {
        return;
      }

      m_UpdatingNotificationVM.UpdatingNotificationWindow.Dispatcher.Invoke(
        new Action(() =>
        {
          m_UpdatingNotificationVM.UpdatingNotificationWindow.Close();
        }));
    }
  
    /// <summary>
    /// Copies the WebProduct's id, names, restriction flag, description, release flag and modules
    /// into a new CustomerProduct; a null input yields null.
    /// </summary>
    private CustomerProduct CreateCustomerProductFromWebProduct(WebProduct wp)
    {
      if (wp == null || wp == null)
      {
        return null;
      }

      return new CustomerProduct(wp.ProductId,
        wp.Name,
        wp.DisplayName,
        wp.Restricted,
        wp.Description,
        wp.Released,
        wp.Modules);
    }

    /// <summary>
    /// Builds a sub-version for the given install path with an empty ProductVersion and
    /// softVersionType.Unknown. It returns null when the product is null or the path is blank or
    /// whitespace.
    /// </summary>
    private CPSubVersion CreateCPSubVersionForCustomerProduct(CustomerProduct cp, string strInstallPath)
    {
      if (cp == null || cp == null)
      {
        return null;
      }

      if (strInstallPath.Trim().Length == 0)
      {
        return null;
      }

      ProductVersion pv = new ProductVersion();
      softVersionType svt = softVersionType.Unknown;

      return new CPSubVersion(strInstallPath, pv, svt, cp.Name);
    }

    /// <summary>
    /// Example: with directory name D and product name P, the result is
    /// &lt;LocalApplicationData&gt;\D\P\talneNexLog.txt. The folder is created on first use so that
    /// the log can be written later.
    /// </summary>
    private string GetTalneNexLogFilePath()
    {
      string strAppName = ProductManager.Instance.GarviNixDirectoryName + "\\" +
                          ProductManager.Instance.TalneNexProductName;

      string strAppDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + strAppName;

      if (!Directory.Exists(strAppDir))
      {
        Directory.CreateDirectory(strAppDir);
      }

      return (new DirectoryInfo(strAppDir)).FullName + "\\" + m_strLogFileName;
    }

    /// <summary>
    /// Keeps only the allowed zips whose names appear in lstZipsToUpdate. For example, allowed
    /// {A.zip, B.zip} with list [A.zip] leaves {A.zip}. An empty or null list returns early and
    /// leaves every entry in place. The list lookup uses List.Contains, so it matches
    /// case-sensitively.
    /// </summary>
    private void FilterAllowedZipFiles(List<string> lstZipsToUpdate, ref Dictionary<string, ZipFile> dicAllowedZipFiles)
    {
      if (lstZipsToUpdate == null || lstZipsToUpdate.Count == 0)
      {
        return;
      }

      if (dicAllowedZipFiles == null || dicAllowedZipFiles.Count == 0)
      {
        return;
      }

      // The loop enumerates this copy because removing keys from the dictionary being enumerated
      // would throw.
      Dictionary<string, ZipFile> dicSortZipFiles = new Dictionary<string, ZipFile>(dicAllowedZipFiles, StringComparer.InvariantCultureIgnoreCase);

      foreach (string strZipName in dicSortZipFiles.Keys)
      {
        if (!lstZipsToUpdate.Contains(strZipName))
        {
          if (dicAllowedZipFiles.ContainsKey(strZipName))
          {
            dicAllowedZipFiles.Remove(strZipName);
          }
        }
      }
    }

    /// <summary>
    /// Maps a download-location lookup code to an updater result: Error and ConnectionSqlError
    /// become a failure to get locations, and the two "none available" codes get their own results.
    /// Every other value, Success included, becomes NotSpecified.
    /// </summary>
    private talneNexResult GetUpdaterResultBy(int iCode)
    {
      GetDownloadLocsBySoftVerTypeResult gdlbsvtResult = GetDownloadLocsBySoftVerTypeResult.Success;

      try
      {
        gdlbsvtResult = (GetDownloadLocsBySoftVerTypeResult)iCode;
      }
      catch(Exception)
      {
        return talneNexResult.NotSpecified;
      }

      if (gdlbsvtResult == GetDownloadLocsBySoftVerTypeResult.Error ||
        gdlbsvtResult == GetDownloadLocsBySoftVerTypeResult.ConnectionSqlError)
      {
        return talneNexResult.GetDownloadLocationsBySoftwareVersionFailed;
      }
      else if (gdlbsvtResult == GetDownloadLocsBySoftVerTypeResult.NoDownloadLocationsAvailable)
      {
        return talneNexResult.NotDownloadLocationsAvailable;
      }
      else if (gdlbsvtResult == GetDownloadLocsBySoftVerTypeResult.NoSoftwarePermissionsAvailableForDownloadLocations)
      {
        return talneNexResult.UserProductVersionPermissionsNotAssigned;
      }

      return talneNexResult.NotSpecified;
    }

    /// <summary>
    /// Clears the secondary line and, unless the caller asks to keep it, resets the progress bar to
    /// zero.
    /// </summary>
    private void ResetSubProcessInfo(bool bCleanProcessProgress = true)
    {
      SendSecondaryMessage("");

      if (bCleanProcessProgress)
      {
        SendProcessProgress(0);
      }
    }

    /// <summary>
    /// A null argument set returns NoExistArguments without calling UpdateProduct_Helper.
    /// </summary>
    private async Task<ProductUpdateReturn> UpdateProduct(AppArguments appArguments)
    {
      ProductUpdateReturn proUpRet = new ProductUpdateReturn();

      if (appArguments == null)
      {
        proUpRet.UpdateResult = talneNexResult.NoExistArguments;

        return proUpRet;
      }

      proUpRet = await UpdateProduct_Helper(appArguments);

      return proUpRet;
    }

    /// <summary>
    /// Runs on the dialog thread when the window first renders, which releases the polling loop in
    /// UpdateProductManager.
    /// </summary>
    private void WndUpdatingNotification_Loaded(object sender, RoutedEventArgs e)
    {
      m_bNotifierDialogStarted = true;
    }

    /// <summary>
    /// Thread entry point, so it takes object; any argument that is not a PlatformType falls back
    /// to ACA for the icon. The view model is assigned before ShowDialog, so it exists by the time
    /// Loaded fires. ShowDialog then blocks this thread for as long as the window is open.
    /// </summary>
    private void RunNotifierDialog(object objPlatformType)
    {
      PlatformType ptype = PlatformType.ACA;

      if (objPlatformType is PlatformType)
      {
        ptype = (PlatformType)objPlatformType;
      }

      WndUpdatingNotificationX wndUpdNotif = new WndUpdatingNotificationX();
      m_UpdatingNotificationVM = new UpdatingNotificationVM();
      m_UpdatingNotificationVM.Icon = ImageResourcesManager.Instance.GetPlatformIcon(ptype);
      m_UpdatingNotificationVM.UpdatingNotificationWindow = wndUpdNotif;
      wndUpdNotif.DataContext = m_UpdatingNotificationVM;
      wndUpdNotif.Loaded += WndUpdatingNotification_Loaded;
      wndUpdNotif.ShowDialog();
    }

    /// <summary>
    /// Returns false without changing anything when the message is empty, the result is null or no
    /// dialog exists. A None result shows a 100% summary with downloaded and installed counts; any
    /// other result shows its ReturnMessage. The dialog then hides the progress bar and shows the
    /// result icon and an OK button.
    /// </summary>
    private bool NotifyResult(string strMainMsg, ProductUpdateReturn proUpdRet)
    {
      if (string.IsNullOrEmpty(strMainMsg) || proUpdRet == null)
      {
        return false;
      }

      if (m_UpdatingNotificationVM == null)
      {
        return false;
      }

      string strMsgToShow = "";

      if (proUpdRet.UpdateResult == talneNexResult.None)
      {
        strMsgToShow = Translator.TM("- |100% Complete|") + "\n" +
          Translator.TM($"- |# of files downloaded: {proUpdRet.NumOfFilesDownloaded}|") + "\n" +
          Translator.TM($"- |# of files installed: {proUpdRet.NumOfFilesInstalled}|");
      }
      else
      {
        strMsgToShow = proUpdRet.ReturnMessage;
      }

      SendMainCurrentProcessMessage(strMainMsg);
      SendSecondaryMessage(strMsgToShow);
      m_UpdatingNotificationVM.ProcessProgressVisibility = Visibility.Collapsed;
      // Success here means None or any result value ordered below None.
      m_UpdatingNotificationVM.RunSuccessfully = proUpdRet.UpdateResult == talneNexResult.None || proUpdRet.UpdateResult < talneNexResult.None;
      m_UpdatingNotificationVM.ResultIconVisibility = Visibility.Visible;
      m_UpdatingNotificationVM.OkCancelVisbility = Visibility.Visible;
      m_UpdatingNotificationVM.OkCancelMsg = Translator.TM("|Ok|");

      return true;
    }

    /// <summary>
    /// Flags the dialog for closing from code, then blocks the calling thread, checking once a
    /// second, until WaitToCloseDialog turns false. If nothing clears that flag, this wait does not
    /// end.
    /// </summary>
    private void WaitToCloseUpdatingNotificationDialog(AppArguments appArguments)
    {
      if (appArguments == null || m_UpdatingNotificationVM == null)
      {
        return;
      }

      m_UpdatingNotificationVM.CloseAppFromCode = true;
      m_UpdatingNotificationVM.WaitToCloseDialog = true;

      do
      {
        Thread.Sleep(1000);
      } while (m_UpdatingNotificationVM.WaitToCloseDialog);
    }
    
    #endregion


    #region Public methods.

    /// <summary>
    /// <para>Updates the product described by the arguments, showing the progress
    /// and the result when requested.</para>
    /// </summary>
    /// <param name="appArguments">
    /// <para>Contains the needed information to update the product.</para>
    /// </param>
    /// <returns>The returns a value that indicates if the product was updated or not</returns>
    public async Task<talneNexResult> UpdateProductManager(AppArguments appArguments)
    {
      // Control path: start the dialog if requested, wait for it, open the log, await
      // UpdateProduct, and in finally write the log and report the result.
      try
      {
        ProductUpdateReturn proUpRet = new ProductUpdateReturn();

        if (appArguments == null)
        {
          proUpRet.UpdateResult = talneNexResult.NoExistArguments;

          return proUpRet.UpdateResult;
        }

        proUpRet.UpdateResult = talneNexResult.None;
        // Read once per run, so the Send helpers follow this run's choice.
        m_bShowMessagesInDialog = appArguments.showMessages;
        proUpRet.WebProductAssociated = null;
        proUpRet.CPSubVersionAssociated = null;
        // The platform type only selects the icon shown by the dialog.
        PlatformType ptype = ProductMgrExts.GetPlatformType(appArguments.productName);

        try
        {
          if (m_bShowMessagesInDialog)
          {
            // WPF windows need a single-threaded apartment. The dialog runs on its own thread so
            // this method can keep working while the window shows modally.
            Thread startDialogThread = new Thread(RunNotifierDialog);
            startDialogThread.SetApartmentState(ApartmentState.STA);
            startDialogThread.Start(ptype);
          }

          // The do-while always sleeps at least one second, even without a dialog. With a dialog,
          // it keeps waiting until the Loaded handler sets the flag.
          do
          {
            Thread.Sleep(1000);
          } while (m_bShowMessagesInDialog && m_bNotifierDialogStarted == false);
          string strLogMsg = "";

          try
          {
            string strLogFile = GetTalneNexLogFilePath();

            if (strLogFile.IsValidFilePath())
            {
              m_UpdateManagerLog = new zenraVio.Diagnostics.Log(strLogFile);
              // From here on, MessageProcessor's engine is this run's log object.
              MessageProcessor.Instance.MessageProcessorEngine = m_UpdateManagerLog;
            }

            if (m_UpdatingNotificationVM != null)
            {
              // Lets the user exit from the dialog while the update runs.
              m_UpdatingNotificationVM.AllowedToExitApp = true;
            }

            proUpRet = await UpdateProduct(appArguments);

            return proUpRet.UpdateResult;
          }
          catch (Exception ex)
          {
            // Both outcomes pass through the finally below first. If it rethrows, the outer catch
            // then shows the error box and returns NotSpecified.
            proUpRet.UpdateResult = talneNexResult.NotSpecified;
            throw ex;
          }
          finally
          {
            // proUpRet may be the object returned by UpdateProduct, so it is checked again here.
            if (proUpRet != null)
            {
              string strReturnMessage = "";
              if (m_UpdateManagerLog != null)
              {
                // The message returned by the write is not used; the short sleep follows the file
                // write before the file is checked for existence.
                m_UpdateManagerLog.WriteLogToFile(ref strReturnMessage);

                Thread.Sleep(10);

                // The log is opened in its associated application when the result code is above
                // zero, or when the caller asked to see it after success too.
                if ((int)proUpRet.UpdateResult > 0 || appArguments.showLogOnSuccess)
                {
                  if (File.Exists(m_UpdateManagerLog.LogFilePath))
                  {
                    Process.Start(new ProcessStartInfo(m_UpdateManagerLog.LogFilePath)
                    { UseShellExecute = true });
                  }
                }
              }

              if (appArguments.notifyUpdateFinished)
              {
                string strMsgToShow = "";
                string strProductName = "";
                string strVersion = "";

                // Prefers the server's display name and falls back to the product name from the
                // arguments.
                if (proUpRet.WebProductAssociated != null)
                {
                  strProductName = proUpRet.WebProductAssociated.DisplayName;
                }
                else
                {
                  strProductName = appArguments.productName;
                }

                // A version string is used only when the sub-version exists, has version info, and
                // that info passes IsVersionMajorToZero.
                if (proUpRet.CPSubVersionAssociated != null &&
                  proUpRet.CPSubVersionAssociated.VersionInfo != null &&
                  proUpRet.CPSubVersionAssociated.VersionInfo.IsVersionMajorToZero())
                {
                  strVersion = proUpRet.CPSubVersionAssociated.VersionInfo.FullVersion;
                }

                if (proUpRet.UpdateResult == talneNexResult.None)
                {
                  // For the updater's own product, success and up-to-date runs post no result
                  // text; failures are reported for every product.
                  if (string.Compare(appArguments.productName, ProductManager.Instance.TalneNexProductName, true) != 0)
                  {
                    if (!string.IsNullOrEmpty(strVersion))
                    {
                      strMsgToShow = string.Format(Translator.TM("|The '{0}' Product with '{1}' version was updated successfully.|"),
                        strProductName, proUpRet.CPSubVersionAssociated);
                    }
                    else
                    {
                      strMsgToShow = string.Format(Translator.TM("|The '{0}' Product was updated successfully.|"), strProductName);
                    }

                    NotifyResult(strMsgToShow, proUpRet);
                  }
                }
                else if (proUpRet.UpdateResult == talneNexResult.IsUpdated)
                {
                  if (string.Compare(appArguments.productName, ProductManager.Instance.TalneNexProductName, true) != 0)
                  {
                    if (!string.IsNullOrEmpty(strVersion))
                    {
                      strMsgToShow = string.Format(Translator.TM("|The '{0}' Product with '{1}' version is up to date.|"),
                        strProductName, proUpRet.CPSubVersionAssociated);
                    }
                    else
                    {
                      strMsgToShow = string.Format(Translator.TM("|The '{0}' Product is up to date.|"), strProductName);
                    }

                    NotifyResult(strMsgToShow, proUpRet);
                  }
                }
                else
                {
                  if (!string.IsNullOrEmpty(strVersion))
                  {
                    strMsgToShow = string.Format(Translator.TM("|The '{0}' Product with '{1}' version failed to be updated.|"),
                      strProductName, proUpRet.CPSubVersionAssociated);
                  }
                  else
                  {
                    strMsgToShow = string.Format(Translator.TM("|The '{0}' Product failed to be updated.|"), strProductName);
                  }

                  NotifyResult(strMsgToShow, proUpRet);
                }

                // For other products, the thread waits until the user closes the dialog. For the
                // updater itself, the OK button is shown and the dialog is closed right away
                // through its Dispatcher.
                if (string.Compare(appArguments.productName, ProductManager.Instance.TalneNexProductName, true) != 0)
                {
                  WaitToCloseUpdatingNotificationDialog(appArguments);
                }
                else
                {
                  if (m_UpdatingNotificationVM != null)
                  {
                    m_UpdatingNotificationVM.OkCancelVisbility = Visibility.Visible;
                  }

                  CloseUpdatingNotificationDialog();
                }
              }
            }
          }
        }
        catch (Exception ex)
        {
          // ServiceNotification lets the box show even without an active desktop window; the run
          // then returns NotSpecified instead of throwing.
          MessageBox.Show(ex.GetExceptionMsg(), System.Windows.Forms.Application.ProductName, MessageBoxButton.OK,
            MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.ServiceNotification);
          proUpRet.UpdateResult = talneNexResult.NotSpecified;

          return proUpRet.UpdateResult;
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Returns -1 with an empty message when there is no sub-version or its install folder is
    /// missing; otherwise FpDllLink reads the id from that folder.
    /// </summary>
    private int GetLicenseIDFromFP(CPSubVersion cpsv, ref string strReturn)
    {
      strReturn = "";
      int iLicenseId = -1;

      if (cpsv == null)
      {
        return iLicenseId;
      }

      if (!Directory.Exists(cpsv.InstallPath))
      {
        return iLicenseId;
      }

      return FpDllLink.GetLicenseID(new DirectoryInfo(cpsv.InstallPath), ref strReturn);
    }

    /// <summary>
    /// Returns &lt;InstallPath&gt;\Backup\&lt;name&gt; and creates the Backup folder if needed; it
    /// returns an empty string only for a null sub-version.
    /// </summary>
    private string GetFileNameToBackupPath(CPSubVersion cpsv, string strFileNameToBackup)
    {
      if (cpsv == null)
      {
        return "";
      }

      string strPathToBackup = cpsv.InstallPath + "\\Backup";

      if (!Directory.Exists(strPathToBackup))
      {
        Directory.CreateDirectory(strPathToBackup);
      }

      return strPathToBackup + "\\" + strFileNameToBackup;
    }

    /// <summary>
    /// Writes the current full version text into the backup file. A failure returns false with a
    /// message that contains the path and the exception text.
    /// </summary>
    private bool BackupPreviousVersion(CPSubVersion cpsv, string strBackupFileName, ref string strReturnMsg)
    {
      strReturnMsg = "";

      if (cpsv == null || cpsv.VersionInfo == null || string.IsNullOrEmpty(strBackupFileName))
      {
        return false;
      }

      string strFileNameBackup = GetFileNameToBackupPath(cpsv, strBackupFileName);

      if (string.IsNullOrEmpty(strFileNameBackup))
      {
        return false;
      }

      try
      {
        File.WriteAllText(strFileNameBackup, cpsv.VersionInfo.FullVersion.ToString());

        return true;
      }
      catch (Exception ex)
      {
        strReturnMsg = "|The '" + strFileNameBackup + "' file could not be saved.|" + "\n\n" + ex.ToString();

        return false;
      }
    }

    /// <summary>
    /// Writes the version type's enum name into the backup file. An Unknown type returns false with
    /// an empty message, and the caller then sends that empty text as a detail line.
    /// </summary>
    private bool BackupPreviousSoftwareVersionType(CPSubVersion cpsv, string strBackupFileName, ref string strReturnMsg)
    {
      strReturnMsg = "";

      if (cpsv == null || cpsv.VersionType == softVersionType.Unknown || string.IsNullOrEmpty(strBackupFileName))
      {
        return false;
      }

      string strFileNameBackup = GetFileNameToBackupPath(cpsv, strBackupFileName);

      if (string.IsNullOrEmpty(strFileNameBackup))
      {
        return false;
      }

      try
      {
        File.WriteAllText(strFileNameBackup, cpsv.VersionType.ToString());

        return true;
      }
      catch (Exception ex)
      {
        strReturnMsg = "|The '" + strFileNameBackup + "' file could not be saved.|" + "\n\n" + ex.ToString();

        return false;
      }
    }

    /// <summary>
    /// Sums the files found at levels 1 through iNumOfLevels. For example, 3 at level 1, none at
    /// level 2 and 2 at level 3 gives 5. Files outside that level range are not counted.
    /// </summary>
    private int GetNumOfFilesToInstall(Dictionary<FileInfo, ZipWebFile> dicDownloadedFiles, int iNumOfLevels)
    {
      if (dicDownloadedFiles == null || dicDownloadedFiles.Count == 0 || iNumOfLevels <= 0)
      {
        return 0;
      }

      int iNumOfEntryFiles = 0;

      for (int i = 1; i <= iNumOfLevels; i++)
      {
        Dictionary<FileInfo, ZipWebFile> dicEntryInstallFiles = 
          InstallationManager.Instance.GetDownloadedFilesByLevel(dicDownloadedFiles, i);

        if (dicEntryInstallFiles == null || dicEntryInstallFiles.Count == 0)
        {
          continue;
        }

        iNumOfEntryFiles += dicEntryInstallFiles.Count;
      }

      return iNumOfEntryFiles;
    }

    /// <summary>
    /// Clears and recreates the backup folder, saves the old version and version type, and installs
    /// the files level by level. It then records the new version on the sub-version and may
    /// serialize the customer product. It returns false on bad input, a failed level or a failed
    /// serialization.
    /// </summary>
    private bool InstallDownloadedFiles(Product pr, CustomerProduct cp, CPSubVersion cpsv, CDownloadLocation dl,
      Dictionary<FileInfo, ZipWebFile> dicDownloadedFiles)
    {
      string strMsg = "";

      // Validate the input variables.
      if (pr == null || cp == null || cpsv == null || dl == null)
      {
        return false;
      }

      // Validate if there is any file to install.
      if (dicDownloadedFiles == null || dicDownloadedFiles.Count == 0)
      {
        return false;
      }

      // Validate if we can backup previous version files.
      string strPathToBackup = cpsv.InstallPath + "\\Backup";

      strMsg = Translator.TM(" - |The Backup Directory Path is:| " + strPathToBackup);
      SendDetailMessage(strMsg);

      // Delete the backup folder.
      strMsg = Translator.TM(" - |Deleting Backup Directory.|");
      SendDetailMessage(strMsg);

      // The backup folder is emptied first so that it holds only what this install places there.
      zenraVio.Utilities.DeleteDirectoryWithNotifications(strPathToBackup);
      Thread.Sleep(10);

      if (!Directory.Exists(strPathToBackup))
      {
        // Create the backup folder.
        strMsg = Translator.TM(" - |Creating the Backup Directory.|");
        SendDetailMessage(strMsg);

        strMsg = Translator.TM(" - |The Backup Directory Path is:| " + strPathToBackup);
        SendDetailMessage(strMsg);
        Directory.CreateDirectory(strPathToBackup);
      }

      // Change the attribute of the Backup directory if the directory exists.
      strMsg = Translator.TM(" - |Before setting the files attributes.|");
      SendDetailMessage(strMsg);
      zenraVio.Utilities.SetFileAttributesToDirectory(strPathToBackup, FileAttributes.Normal);
      strMsg = Translator.TM(" - |After setting the files attributes.|");
      SendDetailMessage(strMsg);

      // Save Previous Version.
      strMsg = string.Format(Translator.TM(" - |Backing {0}.|"), 
        ProductManager.Instance.ProductVersionFileName);
      SendDetailMessage(strMsg);

      string strReturnMsg = "";

      // Backup failures are reported but do not stop the install.
      if (!BackupPreviousVersion(cpsv, ProductManager.Instance.ProductVersionFileName, ref strReturnMsg))
      {
        SendDetailMessage(strReturnMsg);
      }

      // Save Software Version Type.
      strMsg = string.Format(Translator.TM(" - |Backing {0}.|"),
        CDownloadLocationManager.Instance.SoftwareVersionTypeFileName);
      SendDetailMessage(strMsg);

      if (!BackupPreviousSoftwareVersionType(cpsv, CDownloadLocationManager.Instance.SoftwareVersionTypeFileName, ref strReturnMsg))
      {
        SendDetailMessage(strReturnMsg);
      }

      // Install Downloaded Files.
      Stopwatch filesInstallationStopWatch = new Stopwatch();
      // The three callbacks let InstallationManager report progress and text through this class's
      // dialog and message channels.
      InstallationData installationData = new InstallationData()
      {
        Product = pr,
        CustomerProduct = cp,
        CPSubVersion = cpsv,
        DownloadLocation = dl,
        DownloadedFiles = dicDownloadedFiles,
        NumOfFilesToInstall = dicDownloadedFiles != null ? dicDownloadedFiles.Count : 0,
        FilesInstallationStopWatch = filesInstallationStopWatch,
        TempDirPathToPrepareDirsToBackup = "",
        NumOfFilesInstalled = 0,
        SendProcessProgress = SendProcessProgress,
        SendSecondaryMsg = SendSecondaryMessage,
        SendDetailMsg = SendDetailMessage
      };

      installationData.FilesInstallationStopWatch.Reset();
      installationData.FilesInstallationStopWatch.Start();
      try
      {
        // Levels run in ascending order from 1 to 10. The first level that fails stops the loop,
        // and later levels are not installed. Files at levels above 10 are not installed by this
        // loop.
        int iNumOfLevels = 10;

        for (int i = 1; i <= iNumOfLevels; i++)
        {
          // Getting the files to install for level i.
          Dictionary<FileInfo, ZipWebFile> dicEntryInstallFiles = 
            InstallationManager.Instance.GetDownloadedFilesByLevel(dicDownloadedFiles, i);

          if (dicEntryInstallFiles == null || dicEntryInstallFiles.Count == 0)
          {
            continue;
          }

          // Installing files to level i.
          if (!InstallationManager.Instance.InstallFilesInParallelByLevel(installationData, dicEntryInstallFiles))
          {
            strMsg = Translator.TM(" - |The Product files could not be installed.|");
            SendDetailMessage(strMsg);

            return false;
          }
        }
      }
      finally
      {
        // Runs on the early return and on exceptions too. The temporary path starts empty, and
        // Directory.Exists returns false for an empty string, so a folder is deleted only if the
        // install set a path.
        filesInstallationStopWatch.Stop();

        if (Directory.Exists(installationData.TempDirPathToPrepareDirsToBackup))
        {
          Directory.Delete(installationData.TempDirPathToPrepareDirsToBackup, true);
        }
      }

      filesInstallationStopWatch.Stop();
      // Formats as minutes and seconds, so 83 seconds becomes "1:23"; whole hours are not shown.
      string strInstallDownFilesTime = filesInstallationStopWatch.Elapsed.ToString(@"m\:ss");
      SendDetailMessage(Translator.TM(" - |Files installation time in parallel: " + strInstallDownFilesTime +".|"));

      // Update CPSubVersion Info for the installed product.
      CPSubVersion cpsvExisting = cp.GetCPSubVersionFromDownLocName(dl.Name);

      if (cpsvExisting != null)
      {
        // cpsv.VersionType still holds the old type here because it is overwritten only below, so
        // an entry for the same location with a different type is removed.
        if (cpsv.VersionType != cpsvExisting.VersionType)
        {
          strMsg = Translator.TM(" - |Deleting previous Customer Product Sub Version.|");
          SendDetailMessage(strMsg);

          cp.DeleteCPSubVersion(cpsvExisting);
        }
      }

      strMsg = Translator.TM(" - |Setting Version Type for Customer Product Sub Version.|");
      SendDetailMessage(strMsg);
      cpsv.VersionType = dl.SoftVersionType;

      strMsg = Translator.TM(" - |Setting Version Info for Customer Product Sub Version.|");
      SendDetailMessage(strMsg);
      // The sub-version takes the type and full version of the download location it was installed
      // from.
      cpsv.VersionInfo = dl.FullVersion;

      // Serialize the Customer Product Information.
      if (!ApplicationsManager.Instance.IsDirAChildOfApplicationsPluginsDir(cpsv.InstallPath))
      {
        // Serialization runs only for products outside the plugins folder, when the XML folder
        // exists, for products not 23-or-superior, and when the update is not embedded. Its
        // failure returns false even though the files are already installed.
        if (Directory.Exists(ProductManager.Instance.GetCustomerProductXmlFilesDirPath()) &&
         !ProductManager.Instance.IsGarviNix23OrSuperior(cp.Name) &&
         !Utilities.IsUpdateEmbeededInProduct())
        {
          strMsg = Translator.TM(" - |Serializing Customer Product Information.|");
          SendDetailMessage(strMsg);

          if (!CustomerProduct.SerializeCustomerProduct(ProductManager.Instance.GetCustomerProductXmlFilesDirPath(), cp))
          {
            strMsg = Translator.TM(" - |The Customer Product Information could not be saved in a xml file.|");
            SendDetailMessage(strMsg);

            return false;
          }
        }
      }
      else
      {
        strMsg = Translator.TM(" - |Serialization of Customer Product Information is not needed.|");
        SendDetailMessage(strMsg);
      }

      strMsg = "";
      string strDisplayName = "";
      string strVersion = "";

      if (cpsv.VersionInfo != null)
      {
        strVersion = cpsv.VersionInfo.FullVersion;
      }
      else
      {
        strVersion = Translator.TM("|Unknown|");
      }

      // The setup-info result is only turned into text in strMsg; the method returns true either
      // way.
      if (!ApplicationsManager.Instance.IsDirAChildOfApplicationsPluginsDir(cpsv.InstallPath) &&
        string.Compare(cp.Name, ProductManager.Instance.TalneNexProductName, true) != 0)
      {
        if (!Utilities.FixSetupInfoXmlFileDataForProductAndVersion(cp, cpsv))
        {
          strMsg = string.Format(Translator.TM(" - |The Information of the Product '{0}' with  Software Version '{1}' and Version Number '{2}' could not be updated.|"),
            cp.DisplayName,
            cpsv.VersionType,
            strVersion);
        }
        else
        {
          strMsg = string.Format(Translator.TM(" - |The Information of the '{0}' Product with '{1}' Software Version and '{2}' Version Number was updated.|"),
           cp.DisplayName,
           cpsv.VersionType,
           strVersion);
        }
      }

      return true;
    }

    /// <summary>
    /// Splits the comma-separated module names and asks ModuleManager for each module's
    /// ';'-separated zip names for the AutoCAD versions to update. It then resolves those names to
    /// ZipFile objects. For example, ModA giving "a.zip;b.zip" and ModB giving "b.zip;c.zip" yields
    /// {a.zip, b.zip, c.zip}. The first ZipFile found for a name wins, and names match
    /// case-insensitively.
    /// </summary>
    private Dictionary<string, ZipFile> GetAllowedZips(string strModuleNames, ref string strReturnMsg)
    {
      strReturnMsg = "";
      Dictionary<string, ZipFile> dicAllowedZips = new Dictionary<string, ZipFile>(StringComparer.InvariantCultureIgnoreCase);
      
      if (string.IsNullOrEmpty(strModuleNames))
      {
        strReturnMsg = Translator.TM("|There is no information of modules.|");
        return dicAllowedZips;
      }

      string[] arrModules = strModuleNames.Split(',');

      if (arrModules == null || arrModules.Length == 0)
      {
        strReturnMsg = Translator.TM("|There are no modules.|");
        return dicAllowedZips;
      }

      if (ZipFileType.ZipFileTypes == null || ZipFileType.ZipFileTypes.Count == 0)
      {
        strReturnMsg = Translator.TM("|The is no any zip file type.|");
        return dicAllowedZips;
      }

      // Getting all zip files for modules.
      List<zenraVio.Acad.AutocadVersion> lstAcadVersions =
        AutocadVersionManager.GetAutocadVersionsToUpdate();

      int iNumOfValidModules = 0;
      foreach (string strModName in arrModules)
      {
        if (string.IsNullOrEmpty(strModName))
        {
          continue;
        }

        string strTokensZipNames = ModuleManager.Instance.GetZipFilesForModule(strModName, Utilities.GetAcadVersionsAsString(lstAcadVersions), TalneNexSettings.Instance.DownloadAllFiles);

        if (strTokensZipNames.Length < 1)
        {
          continue;
        }

        string[] arrZips = strTokensZipNames.Split(';');

        if (arrZips == null || arrZips.Length == 0)
        {
          continue;
        }

        List<string> lstZipNames = arrZips.ToList();
        Dictionary<string, ZipFile> dicLocalAllowedZips = GALVATECUserFPLocal.Instance.GetZipFilesFromZipFileNames(lstZipNames);

        if (dicLocalAllowedZips == null || dicLocalAllowedZips.Count == 0)
        {
          continue;
        }

        foreach (ZipFile zip in dicLocalAllowedZips.Values)
        {
          // Skips null zips, blank names and names already added by an earlier module.
          if (zip == null || zip.Name.Trim().Length == 0 || dicAllowedZips.ContainsKey(zip.Name))
          {
            continue;
          }

          dicAllowedZips.Add(zip.Name, zip);
        }

        iNumOfValidModules++;
      }

      return dicAllowedZips;
    }

    /// <summary>
    /// Resolves the module ids and names the permissions grant for the product, joins the names
    /// with commas and passes them on. Any missing input or empty step returns an empty dictionary.
    /// </summary>
    public Dictionary<string, ZipFile> GetAllowedZips(UserAppsPermissions userAppsPermissions, string strProductName,
      ref string strReturnMsg)
    {
      Dictionary<string, ZipFile> dicAllowedZipFiles = new Dictionary<string, ZipFile>();

      // Validate input parameters.
      if (userAppsPermissions == null || string.IsNullOrEmpty(strProductName))
      {
        return dicAllowedZipFiles;
      }

      Dictionary<string, string> dicModuleIdsNames = ProductMgrExts.GetProductModuleIdsAndNames(
        ProductManager.Instance, userAppsPermissions, strProductName);

      if (dicModuleIdsNames == null || dicModuleIdsNames.Count == 0)
      {
        return dicAllowedZipFiles;
      }

      string strModuleNames = zenraVio.Utilities.GetStringTokensSeparatedByCommaFromStringList(dicModuleIdsNames.Values.ToList());

      if (string.IsNullOrEmpty(strModuleNames))
      {
        return dicAllowedZipFiles;
      }

      dicAllowedZipFiles = GetAllowedZips(strModuleNames, ref strReturnMsg);

      return dicAllowedZipFiles;
    }

    /// <summary>
    /// Asks for the license's module ids and names, then builds the allowed zips from those
    /// modules. It returns true even if no zips result, in which case strReturnMsg may carry the
    /// reason.
    /// </summary>
    private bool AreUserPermissionsToUpdateValid(Product pr, int iLicenseId, string strUserPassword,
      ref Dictionary<string, ZipFile> dicAllowedZips, ref string strReturnMsg)
    {
      try
      {
        strReturnMsg = "";

        if (pr == null)
        {
          strReturnMsg = Translator.TM("|There is no Product to validate for Credentials.|");

          return false;
        }

        // The modules are returned in this variable and then used to get the allowed zip files.
        string strModules = "";

        // We need the mpModule not the galvatecModule, because the galvatecModule could be an 
        // integrated plug-in. If we use the folder of the parent product, privileges
        // of the plug-ins will be checked against the parent.
        zenraVio.Licensing.License license = null;
        string strReturn = Utilities.GetModuleIdsAndNameForLicense(pr, iLicenseId, strUserPassword, ref license,
          ref strModules);

        // A reply starting with "Status" counts as a rejection and is returned to the caller as
        // the message.
        if (strReturn.StartsWith("Status"))
        {
          strReturnMsg = strReturn;

          return false;
        }

        dicAllowedZips = GetAllowedZips(strModules, ref strReturnMsg);
      }
      catch (WebException webEx)
      {
        strReturnMsg = Translator.TM("|The Process to Validate Credentials failed.|") + "\n" + webEx.GetExceptionMsg();

        return false;
      }
      catch (Exception ex)
      {
        strReturnMsg = Translator.TM("|The Process to Validate Credentials failed.|") + "\n" + ex.GetExceptionMsg();

        return false;
      }

      return true;
    }

    /// <summary>
    /// Logs each zip name with its server date moved forward by 180 minutes, the same shift applied
    /// to the local folder date in GetProductZipWebFilesToUpdate.
    /// </summary>
    private void PrintDatesOfWebZipFilesByName(Dictionary<string, ZipWebFile> dicZipWebFiles)
    {
      if (dicZipWebFiles == null || dicZipWebFiles.Count == 0)
      {
        return;
      }

      foreach (ZipWebFile zipFile in dicZipWebFiles.Values)
      {
        if (zipFile == null)
        {
          continue;
        }

        string strMsg = " - Zip file: " + zipFile.FileName + " - Modified Date: " +
          zipFile.ZipFileAssociated.ModifiedDate.AddMinutes(180).ToString();
        SendDetailMessage(strMsg);
      }
    }

    /// <summary>
    /// Same output as PrintDatesOfWebZipFilesByName, for dictionaries keyed by downloaded FileInfo.
    /// </summary>
    private void PrintDatesOfWebZipFilesByFileInfo(Dictionary<FileInfo, ZipWebFile> dicZipWebFiles)
    {
      if (dicZipWebFiles == null || dicZipWebFiles.Count == 0)
      {
        return;
      }

      foreach (ZipWebFile zipFile in dicZipWebFiles.Values)
      {
        if (zipFile == null)
        {
          continue;
        }

        string strMsg = " - Zip file: " + zipFile.FileName + " - Modified Date: " +
          zipFile.ZipFileAssociated.ModifiedDate.AddMinutes(180).ToString();
        SendDetailMessage(strMsg);
      }
    }

    /// <summary>
    /// Collects the product's zips that need downloading, then the customer files for the license,
    /// and merges the two. On a name clash, the product entry is kept. Without customer files or
    /// customer zips, only the product list is returned.
    /// </summary>
    private Dictionary<string, ZipWebFile> GetZipWebFilesToUpdate(WebProduct wp, CustomerProduct cp, CPSubVersion cpsv,
      CDownloadLocation dl, int iLicenseId, Dictionary<string, ZipFile> dicAllowedZips, UpdateMode updateMode,
      bool bUpdateToSpecificVersion)
    {
      string strMsg = "";

      strMsg = Translator.TM($" - |Getting the list of Product Zip Web Files for product: {(wp != null ? wp.Name + " - " + wp.DisplayName : "")} and license: {iLicenseId}|");
      SendDetailMessage(strMsg);

      Dictionary<string, ZipWebFile> dicProductZipWebFilesToUpdate =
        GetProductZipWebFilesToUpdate(wp, cp, cpsv, dl, dicAllowedZips, updateMode, bUpdateToSpecificVersion);

      strMsg = Translator.TM($" - |Getting the list of GalvatecCustomer Zip Web Files for product: {(wp != null ? wp.Name + " - " + wp.DisplayName : "")} and license: {iLicenseId}|");
      SendDetailMessage(strMsg);

      Dictionary<int, CustomerFile> customerFiles = Utilities.GetCustomerFiles(wp, dl, iLicenseId);

      if (customerFiles == null || customerFiles.Count == 0)
      {
        strMsg = Translator.TM(" - |There is no any customer file to update.|");
        SendDetailMessage(strMsg);

        return dicProductZipWebFilesToUpdate;
      }

      strMsg = Translator.TM($" - |There are {customerFiles.Count} customer files to update.|");
      SendDetailMessage(strMsg);

      Dictionary<string, ZipWebFile> dicGalvatecCustZipWebFilesToUpdate = 
        ProductUpdatesManager.Instance.GetGalvatecCustomerZipWebFilesToUpdate(cpsv.InstallPath, customerFiles, updateMode);

      if (dicGalvatecCustZipWebFilesToUpdate == null || dicGalvatecCustZipWebFilesToUpdate.Count == 0)
      {
        strMsg = Translator.TM(" - |There is no any galvatec customer zip file to update.|");
        SendDetailMessage(strMsg);

        return dicProductZipWebFilesToUpdate;
      }

      strMsg = Translator.TM($" - |There are {dicGalvatecCustZipWebFilesToUpdate.Count} customer zip web files to update.|");
      SendDetailMessage(strMsg);

      Dictionary<string, ZipWebFile> dicMergedZipFiles = new Dictionary<string, ZipWebFile>(StringComparer.InvariantCultureIgnoreCase);

      // GetProductZipWebFilesToUpdate returns a dictionary on every path, so the merge adds the
      // customer entries into that same dictionary and returns it.
      dicMergedZipFiles = MergeZipWebFilesDictionaries(dicProductZipWebFilesToUpdate, dicGalvatecCustZipWebFilesToUpdate);

      if (dicMergedZipFiles != null)
      {
        dicProductZipWebFilesToUpdate = dicMergedZipFiles;
      }

      return dicProductZipWebFilesToUpdate;
    }
    
    /// <summary>
    /// Adds the entries of dic2 whose keys are missing from dic1 into dic1 itself and returns dic1,
    /// so the caller's first dictionary is changed. For example, {a:1} and {a:2, b:3} give {a:1,
    /// b:3}. If either input is null, the other is returned unchanged.
    /// </summary>
    public static Dictionary<string, ZipWebFile> MergeZipWebFilesDictionaries(Dictionary<string, ZipWebFile> dic1,
      Dictionary<string, ZipWebFile> dic2)
    {
      if (dic1 == null)
      {
        if (dic2 == null)
        {
          return null;
        }

        return dic2;
      }

      if (dic2 == null)
      {
        return dic1;
      }

      foreach (string strName2 in dic2.Keys)
      {
        if (dic1.ContainsKey(strName2))
        {
          continue;
        }

        dic1.Add(strName2, dic2[strName2]);
      }

      return dic1;
    }

    /// <summary>
    /// Reads the server's listing of .zip files under the download location. It keeps the files the
    /// license allows and that belong to one of the product's installed modules. In date-checked
    /// modes, it also drops files whose local copy is at least as new. Each remaining file gets a
    /// ZipWebFile with FTP-style and HTTP-style paths.
    /// </summary>
    private Dictionary<string, ZipWebFile> GetProductZipWebFilesToUpdate(WebProduct wp, CustomerProduct cp,
      CPSubVersion cpsv, CDownloadLocation dl, Dictionary<string, ZipFile> dicAllowedZips, UpdateMode updateMode,
      bool bUpdateToSpecificVersion)
    {
      // Declaring return variable.
      Dictionary<string, ZipWebFile> zipWebFiles = new Dictionary<string, ZipWebFile>(StringComparer.InvariantCultureIgnoreCase);

      // Validate the input variables.
      if (wp == null || cpsv == null || dl == null)
      {
        return zipWebFiles;
      }

      if (dicAllowedZips == null || dicAllowedZips.Count == 0)
      {
        return zipWebFiles;
      }

      // Getting the information of the zip files in a dataset from Server.
      DataSet dsZipFiles = zenraVio.WebServices.ValidationService.Instance.GetFilesOfDirectoryTreeX(
        zenraVio.Settings.ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath, dl.DirectoryPath,
        false, "*.zip");

      // Validate if we have zip files from server.
      if (dsZipFiles == null || dsZipFiles.Tables == null || dsZipFiles.Tables.Count == 0)
      {
        return zipWebFiles;
      }

      // Validate if the dataset has the FileInformation table.
      if (dsZipFiles.Tables["FileInformation"] == null)
      {
        return zipWebFiles;
      }

      Hashtable htAllowModules = null;
      string strUpDate = "";
      // Convert.ToDateTime(null) gives DateTime.MinValue, which serves here as "no local date".
      DateTime dtUpDateLocal = Convert.ToDateTime(null);
      DateTime dtUpDateServer = Convert.ToDateTime(null);
      Module modToUpdate = null;
      double dSizeInKB = 0;

      // Variables to build urls to download the zip file.
      string strDirURI = "";
      string strFullFileURI = "";
      string strFullFileVDirURI = "";
      string strInternalPath = "";
      string strFolderName = "";
      string strFolderPath = "";

      // Getting the information of the zip file for every file into the file information dataset table.
      foreach (DataRow drZipFile in dsZipFiles.Tables["FileInformation"].Rows)
      {
        // Validate if the zip file is allowed to download.
        IEnumerable<string> enumZipFileAllowed = dicAllowedZips.Keys.Where<string>(zipName =>
        {
          // Compares names case-insensitively against the allowed keys; the first match selects
          // the ZipFile.
          return string.Compare(zipName, drZipFile["Name"].ToString(), true) == 0;
        });

        if (enumZipFileAllowed == null || enumZipFileAllowed.Count() == 0)
        {
          continue;
        }

        // Getting the allowed zip file.
        ZipFile azfi = dicAllowedZips[enumZipFileAllowed.First()];

        // Update last modification date and size of the zip file.
        strUpDate = drZipFile["LastModifyDate"].ToString();
        dtUpDateServer = DateManager.GetDateFromString(strUpDate, false);
        dSizeInKB = Convert.ToDouble(drZipFile["Size"].ToString());

        // Updating Modified Date.
        azfi.ModifiedDate = dtUpDateServer;
        azfi.ZipTypeAssociated = ZipType.Unknown;
        azfi.FileSizeInKB = dSizeInKB;

        // Getting the allowed modules for the zip file.
        htAllowModules = ProductManager.Instance.GetModulesForZipFromWebProducts(wp, azfi.Name);

        if (htAllowModules == null || htAllowModules.Count == 0)
        {
          continue;
        }

        // Validate the module to be installed in the product.
        modToUpdate = null;
        // Uses the first module allowed for this zip that the customer product has installed; zips
        // with no such module are skipped.
        foreach (Module mod in htAllowModules.Values)
        {
          if (cp.Modules.ContainsKey(mod.Name))
          {
            modToUpdate = mod;
            break;
          }
        }

        if (modToUpdate == null)
        {
          continue;
        }

        // Dates are compared only in UpdateAll mode, or for the updater's own zip when updating to
        // a specific version. In every other case, each allowed zip with a matching module is
        // queued.
        if (updateMode == UpdateMode.UpdateAll || 
          (string.Compare(Utilities.TalneNexZipFileName, azfi.Name, true) == 0 && bUpdateToSpecificVersion == true))
        {
          // Getting date from the last file update downloaded locally.
          strUpDate = cp.GetDateForModuleZip(cpsv, modToUpdate.Name, azfi.Name);

          // An empty or unparsable stored date falls back to MinValue.
          if (strUpDate.Trim().Length == 0)
          {
            dtUpDateLocal = Convert.ToDateTime(null);
          }
          else
          {
            try
            {
              dtUpDateLocal = DateManager.GetDateFromString(strUpDate, false);
            }
            catch (Exception)
            {
              dtUpDateLocal = Convert.ToDateTime(null);
            }
          }

          // Getting date from the last file update downloaded locally.
          bool bSetVerCalc = false;
          if (dtUpDateLocal == Convert.ToDateTime(null))
          {
            bSetVerCalc = true;
          }

          strFolderPath = "";
          // If the zip's folder must be checked and is missing, the date stays at MinValue and the
          // folder scan below is skipped, so the file is downloaded.
          if (Utilities.MustBeReviewedIfDirectoryForZipFileExits(azfi) &&
            !Utilities.ExistDirectoryForZipFile(cp, cpsv, azfi, ref strFolderPath))
          {
            dtUpDateLocal = Convert.ToDateTime(null);
            bSetVerCalc = false;
          }

          // With no stored date, the newest file time in the zip's folder, plus 180 minutes,
          // stands in for the local date.
          if (bSetVerCalc && Utilities.ExistDirectoryForZipFile(cp, cpsv, azfi, ref strFolderPath) && 
            Directory.Exists(strFolderPath))
          {
            dtUpDateLocal = zenraVio.Utilities.GetDateOfLastFileUpdatedInFolder(strFolderPath, true).AddMinutes(180);
          }

          SendDetailMessage(Translator.TM($" - |File: {azfi.Name} - Local Updating Date: {dtUpDateLocal} - Server Updating Date: {azfi.ModifiedDate}|"));

          // Compare the file update date.
          if (dtUpDateLocal >= azfi.ModifiedDate)
          {
            continue;
          }
        }

        // Building URI(encoded paths with http format) for zip file.
        strDirURI = zenraVio.Settings.ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath + "/" + dl.DirectoryPath;
        strInternalPath = Utilities.GetDirInternalPathFromFileInternalPath(drZipFile["InternalPath"].ToString());

        if (strInternalPath.Length > 0)
        {
          strDirURI = strDirURI + "/" + strInternalPath;
        }

        // Building URL(paths with ftp format) for zip file.
        strFullFileVDirURI = CDownloadLocationManager.Instance.HsbFTPRootPath;
        strFullFileURI = CDownloadLocationManager.Instance.HsbHTTPRootPath;

        if (strDirURI.Length > 0)
        {
          strFullFileVDirURI = strFullFileVDirURI + "/" + strDirURI;
          strFullFileURI = strFullFileURI + "/" + strDirURI;
        }

        // Get Folder Name.
        strFolderName = Utilities.GetFolderNameFromDirInternalPath(strDirURI);

        // Creating the download file to be added in the list of download modules.
        ZipWebFile zwf = new ZipWebFile(new zenraVio.WebFile(new WebFolder(strFullFileVDirURI,
          strFullFileURI, strFolderName), drZipFile["Name"].ToString())
        {
          Size = azfi.FileSizeInBytes
        }, azfi);

        // Merging the new zip file to download to the list of zip files to download for the module.
        if (!zipWebFiles.ContainsKey(azfi.Name) && !zipWebFiles.ContainsKey(azfi.Name))
        {
          zipWebFiles.Add(azfi.Name, zwf);
        }
      }

      return zipWebFiles;
    }

    #endregion
  }
}
