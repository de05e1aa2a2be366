/*
 * Runs a file synchronization between a source and a target directory described by a SyncData
 * parameter, behind a modal progress window, and ends by showing a result dialog. Execute(object)
 * raises the started and finished events around Execute(SyncData). Execute(SyncData) checks the
 * data, resolves a missing shared directory and starts an STA thread that shows the progress
 * window. It waits until that window has loaded and then calls SyncManager. For remote-to-local
 * runs it also writes the product version to the registry, renames the installed calsaTra files to
 * .old and copies the new ones in. Results are shown by ReportResult; its stopwatch overload first
 * closes the progress window through the NotifyProcessRunningFinished event.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using garviNix.cysaRel;
using garviNix.Localisation;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Updating;
using selneLix.Process.UI;
using selneLix.Process.ViewModels;
using selneLix.Resources;
using calvaTra.Updating.Synchronization;
using calvaTra.Updating.UI;
using calvaTra.Updating.ViewModels;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace calvaTra.Updating.Commands
{
    public class SyncProductFilesCommand : ICommand
    {
        public delegate void SyncProductFilesDel();
        /// <summary>
        /// Execute(object) raises the started event before it checks the parameter, and raises the
        /// finished event in its finally block, so subscribers get both even when the parameter is
        /// not SyncData or an exception escapes.
        /// </summary>
        public event SyncProductFilesDel? SyncProductFilesStarted;
        public event SyncProductFilesDel? SyncProductFilesFinished;

        /// <summary>
        /// Created on the background STA thread by ShowProcessRunning, so it belongs to that
        /// thread's dispatcher; other threads close it only through CloseWndProcessRunning.
        /// </summary>
        private WndProcessRunningX? m_WndProcessRunning;
        private delegate void NotifyProcessRunningFinishedEventHandler(object sender, EventArgs args);
        /// <summary>
        /// Raised by TriggerProcessRunningFinished; ShowProcessRunning subscribes
        /// CloseWndProcessRunning to it, and that is how the worker side closes the progress
        /// window.
        /// </summary>
        private event NotifyProcessRunningFinishedEventHandler? NotifyProcessRunningFinished;
        /// <summary>
        /// The window's Loaded handler sets it on the STA thread, and Execute(SyncData) polls it
        /// before starting the sync; CloseWndProcessRunning clears it again.
        /// </summary>
        private bool m_bIsProcessProgressBarShown = false;
        
        /// <summary>
        /// Returns false, so none of the numbered MessageBox checkpoints in Execute(SyncData) are
        /// shown.
        /// </summary>
        private bool Debug
        {
            get { return false; }
        }
        
        /// <summary>
        /// Forwarded to WPF's CommandManager.RequerySuggested; because CanExecute returns true,
        /// bound controls stay enabled regardless.
        /// </summary>
        public event EventHandler? CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public SyncProductFilesCommand()
        {
        }
        public bool CanExecute(object? parameter)
        {
            return true;
        }

        /// <summary>
        /// Reads the version text file from the target directory when it exists, otherwise passes a
        /// null version, and hands it with the product name to GalvatecIO for the uninstall
        /// registry entry. Execute calls it only for remote-to-local syncs, after SyncManager has
        /// finished. A null syncData or AppInfo makes it do nothing.
        /// </summary>
        private void SetProductVersionInWinCurrVerUninstallOfRegistry(SyncData syncData)
        {
            if (syncData == null || syncData.AppInfo == null)
            {
                return;
            }
            
            string strAppName = syncData.AppInfo.ProductName;
            string strProductVersionFilePath = syncData.TargetDirPath + @"\" + ProductManager.Instance.ProductVersionFileName;
            ProductVersion? prodVer = null;
            if (File.Exists(strProductVersionFilePath))
            {
                prodVer = ProductVersion.GetProdVerFromTextFile(strProductVersionFilePath);
            }
            var cpSubVersion = new CPSubVersion( syncData.TargetDirPath, prodVer, softVersionType.Unknown, strAppName);
            GalvatecIO.SetProductVersionInWinCurrVerUninstallOfRegistry(strAppName, cpSubVersion);
        }

        private void CloseWndProcessRunning(object sender, EventArgs args)
        {
            // BeginInvoke queues the close on the window's own dispatcher thread, since the caller
            // runs on another thread; the shown flag is reset there as well, after the close.
            m_WndProcessRunning?.Dispatcher.BeginInvoke(new Action(delegate
            {
                m_WndProcessRunning?.Close();
                m_bIsProcessProgressBarShown = false;
                return;
            }), null);
            return;
        }

        private void M_WndProcessRunning_Loaded(object sender, RoutedEventArgs e)
        {
            m_bIsProcessProgressBarShown = true;
        }

        /// <summary>
        /// Runs on the STA thread. It builds an indeterminate progress view model with the platform
        /// icon, using a generic message when none is given, and blocks in ShowDialog until
        /// CloseWndProcessRunning closes the window. The Loaded hook is what releases the waiting
        /// loop in Execute(SyncData).
        /// </summary>
        private void ShowProcessRunning(PlatformType platformType, string strMsg)
        {            
            if (string.IsNullOrEmpty(strMsg))
            {
                strMsg = Localisation.Translate("|A process is running.|");
            }
            
            ProcessRunningVM prVM = new ProcessRunningVM()
            {
                Icon = ImageResourcesManager.Instance.GetPlatformIcon(platformType),
                MainMsg = strMsg,
                ProcessStartValue = 0,
                ProcessEndValue = 10,
                ProcessValue = 0,
                ProcessStep = 2,
                ProcessInterval = new TimeSpan(0, 0, 0, 0, 500),
                IsIndeterminate = true
            };
                        
            m_WndProcessRunning = new WndProcessRunningX();            
            m_WndProcessRunning.Title = ProductManager.Instance.CalsaTraAppName;
            m_WndProcessRunning.DataContext = prVM;
            NotifyProcessRunningFinished += new NotifyProcessRunningFinishedEventHandler(CloseWndProcessRunning);
            m_WndProcessRunning.Topmost = true;
            m_WndProcessRunning.Loaded += M_WndProcessRunning_Loaded;
            m_WndProcessRunning.ShowDialog();
        }

        /// <summary>
        /// Thread start routine, hence the object parameter: it receives the product name passed to
        /// Thread.Start and picks the icon by the upper-cased prefix, e.g. a name starting with
        /// "hsbOnRevit" gives RVT, while an unmatched name keeps ACA.
        /// </summary>
        private void ShowStartingApp(object? objProductName)
        {
            string strMsg = string.Format( Localisation.Translate("|The '{0}' Application is synchronizing files. Please wait.|"), 
                ProductManager.Instance.CalsaTraAppName);
            
            PlatformType platformType = PlatformType.ACA;
            if(objProductName.ToString().ToUpper().StartsWith("GARVINIX"))
            {
                platformType = PlatformType.ACA;
            }
            else if (objProductName.ToString().ToUpper().StartsWith("HSBONREVIT"))
            {
                platformType = PlatformType.RVT;
            }
            else if (objProductName.ToString().ToUpper().StartsWith("HSBPRODUCTIONCONTROLLER"))
            {
                platformType = PlatformType.MAK;
            }
            else if (objProductName.ToString().ToUpper().StartsWith("HSBVIEW"))
            {
                platformType = PlatformType.VIE;
            }
            
            ShowProcessRunning(platformType, strMsg);
        }
        
        /// <summary>
        /// Walks the tree depth-first and renames each file to its name plus ".old", e.g. Foo.dll
        /// becomes Foo.dll.old. An existing Foo.dll.old is deleted first, because File.Move throws
        /// when the destination exists. Files already ending in .old are skipped, so a second run
        /// does not create .old.old names. Directories themselves keep their names.
        /// </summary>
        private void RenameCalsaTraFiles(DirectoryInfo di)
        {
            if(di == null || !di.Exists)
            {
                return;
            }

            FileInfo[] fis = di.GetFiles();
            if(fis != null && fis.Length > 0)
            {
                foreach(FileInfo fi in fis)
                {
                    if(fi == null || !fi.Exists || fi.Name.EndsWith(".old", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    if (File.Exists(fi.FullName + ".old"))
                    {
                        File.Delete(fi.FullName + ".old");
                    }
                    File.Move(fi.FullName, fi.FullName + ".old");
                }
            }

            DirectoryInfo[] dis = di.GetDirectories();
            if(dis == null || dis.Length == 0)
            {
                return;
            }
            foreach(DirectoryInfo diSub in dis)
            {                
                if(diSub == null || !diSub.Exists)
                {
                    continue;
                }

                RenameCalsaTraFiles(diSub);
            }
        }
        
        /// <summary>
        /// Works on the calsaTra folder under the target directory and does nothing when that
        /// folder does not exist. Because it runs before CopyCalsaTraFilesToProduct, the previous
        /// files remain as .old files beside the copied ones.
        /// </summary>
        private void RenameCalsaTraFiles(SyncData syncData)
        {
            if (syncData == null)
            {
                return;
            }
            
            string dirInstalledFilesPath = syncData.TargetDirPath + @"\" + ProductManager.Instance.CalsaTraDirName;
            if (!Directory.Exists(dirInstalledFilesPath))
            {
                return;
            }

            DirectoryInfo diNewestFiles = new DirectoryInfo(dirInstalledFilesPath);
            RenameCalsaTraFiles(diNewestFiles);
        }

        /// <summary>
        /// Reports a refusal through strReturnMsg instead of a return value: it is cleared first,
        /// and the caller treats any non-empty text as failure. Copies the source's calsaTra folder
        /// into the same-named folder under the target, creating that folder when missing;
        /// exceptions from the copy reach the caller.
        /// </summary>
        private void CopyCalsaTraFilesToProduct(SyncData syncData, ref string strReturnMsg)
        {            
            strReturnMsg = "";
            if (syncData == null)
            {
                strReturnMsg = Localisation.Translate("|There is no the synchronization data to copy the calsaTra files to the product.|");
                return;
            }

            string dirFilesToCopyPath = syncData.SourceDirPath + @"\" + ProductManager.Instance.CalsaTraDirName;
            if (!Directory.Exists(dirFilesToCopyPath))
            {
                strReturnMsg = Localisation.Translate("|There is no the calsaTra directory to copy the files to the product.|");
                return;
            }
            
            string dirInstalledFilesPath = syncData.TargetDirPath + @"\" + ProductManager.Instance.CalsaTraDirName;
            if (!Directory.Exists(dirInstalledFilesPath))
            {
                Directory.CreateDirectory(dirInstalledFilesPath);
            }
            
            DirectoryInfo diNewestFiles = new DirectoryInfo(dirFilesToCopyPath);
            DirectoryInfo diInstalledFiles = new DirectoryInfo(dirInstalledFilesPath);
            Utilities.CopyDirectory(diNewestFiles, diInstalledFiles);
        }

        /// <summary>
        /// Stops the watch and formats the elapsed time as minutes, seconds and milliseconds, e.g.
        /// 83,456 ms gives "01m:23s:456ms". ts.Minutes is only the minutes component, so whole
        /// hours are not shown. A null watch yields an empty string, which ReportResult treats as
        /// no time to show.
        /// </summary>
        private string StopTimerAndGetTimeTaken(Stopwatch? sw)
        {
            if (sw == null)
            {
                return "";
            }
            
            sw.Stop();
            
            TimeSpan ts = TimeSpan.FromMilliseconds(sw.ElapsedMilliseconds);
            string strTimeTaken = $"{ts.Minutes:D2}m:{ts.Seconds:D2}s:{ts.Milliseconds:D2}ms";
            return strTimeTaken;
        }
        
        /// <summary>
        /// Appends the elapsed time to the secondary text when one is given, then shows the result
        /// in a modal WndSyncResult. Exceptions from the dialog are caught here and not passed on
        /// to the caller.
        /// </summary>
        private void ReportResult(bool bResult, string strMainMsg, string strSecondaryMsg, string strTimeTaken = "")
        {
            if (!string.IsNullOrEmpty(strTimeTaken))
            {
                strSecondaryMsg = strSecondaryMsg + "\n\n" + 
                                  Localisation.Translate("|Elapsed Time: " + strTimeTaken + "|");
            }
            
            SyncResultVM srVM = new SyncResultVM()
            {
                MainMsg = strMainMsg,
                SecondaryMsg = strSecondaryMsg,
                RunSuccessfully = bResult,                
            };
            
            try
            {
                WndSyncResult wndSyncResult = new WndSyncResult();
                wndSyncResult.DataContext = srVM;
                bool? bReturn = wndSyncResult.ShowDialog();
            }
            catch(Exception ex)
            {
                string strEx = ex.Message;
            }
        }

        /// <summary>
        /// Used once the progress window may be open: it stops the timer first so that time spent
        /// in the dialog is not counted, closes the progress window, and then shows the result.
        /// </summary>
        private void ReportResult(bool bResult, string strMainMsg, string strSecondaryMsg, Stopwatch? sw)
        {
            string strTimeTaken = StopTimerAndGetTimeTaken(sw);
            TriggerProcessRunningFinished();
            ReportResult(bResult, strMainMsg, strSecondaryMsg, strTimeTaken);
        }

        /// <summary>
        /// Invokes the close handlers with a null sender; before the progress window has ever been
        /// shown there is no subscriber and nothing happens.
        /// </summary>
        private void TriggerProcessRunningFinished()
        {
            if(NotifyProcessRunningFinished != null)
            {
                NotifyProcessRunningFinished.Invoke(null, new EventArgs());
            }
        }
        
        /// <summary>
        /// Checks the data in order (null, no AppInfo, unknown mode) and fills in a missing shared
        /// directory through SyncManager before any window appears; failures at that stage are
        /// reported without elapsed time. For LocalToRemote the target directory is resolved, for
        /// RemoteToLocal the source.
        /// </summary>
        private void Execute(SyncData syncData)
        {
            Stopwatch sw = Stopwatch.StartNew();
            
            var strProcessFailedTranslation = Localisation.Translate("|The files synchronization could not be executed!|");
            var strMsgTranslation = "";
            
            if (syncData == null)
            {
                strMsgTranslation = Localisation.Translate("|There is no data to the synchronization operation.|");                
                ReportResult(false, strProcessFailedTranslation, strMsgTranslation);
                return;                
            }

            if (syncData.AppInfo == null)
            {
                strMsgTranslation = Localisation.Translate("|There is no application information.|");                
                ReportResult(false, strProcessFailedTranslation, strMsgTranslation);
                return;                
            }

            if (syncData.SyncMode == SyncMode.Unknown)
            {
                strMsgTranslation = Localisation.Translate("|The synchronization mode is unknown.|");                
                ReportResult(false, strProcessFailedTranslation, strMsgTranslation);
                return;
            }            
            else if (syncData.SyncMode == SyncMode.LocalToRemote)
            {
                // SyncManager is asked only when the path does not exist; the second check catches
                // a selection that still does not exist.
                if(!syncData.ExistsTargetDirPath)
                {
                    syncData.TargetDirPath = SyncManager.Instance.GetOrSelect_SharedFilesDirPath(syncData);
                }
                
                if (!syncData.ExistsTargetDirPath)
                {
                    strMsgTranslation = Localisation.Translate("|The Target Directory path could not be identified.|");                
                    ReportResult(false, strProcessFailedTranslation, strMsgTranslation);
                    return;
                }
            }
            else if (syncData.SyncMode == SyncMode.RemoteToLocal)
            {
                if (!syncData.ExistsSourceDirPath)
                {
                    syncData.SourceDirPath = SyncManager.Instance.GetOrSelect_SharedFilesDirPath(syncData);
                }
                
                if (!syncData.ExistsSourceDirPath)
                {
                    strMsgTranslation = Localisation.Translate("|The Source Directory path could not be identified.|");                
                    ReportResult(false, strProcessFailedTranslation, strMsgTranslation);
                    return;
                }
            }
            
            // Wait cursor while the progress window starts and the sync runs; each later step
            // restores the arrow in a finally block.
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            if(Debug)
            {
                MessageBox.Show("1:");
            }
            string strProcessInfo = "";
            string strMessage = "";
            bool bException = false;
            try
            {                
                // The progress window needs an STA thread with its own message loop, because
                // ShowDialog blocks that thread while this one carries on with the sync.
                Thread trdProcessRunning = new Thread(ShowStartingApp);
                trdProcessRunning.ApartmentState = ApartmentState.STA;
                trdProcessRunning.Start(syncData.AppInfo.ProductName);                
                // Polls once per second until the window's Loaded handler sets the flag, so the
                // sync starts only after the window is up and a later close finds a loaded window;
                // the wait lasts at least one second.
                while (true)
                {
                    Thread.Sleep(1000);
                    if (m_bIsProcessProgressBarShown)
                    {
                        break;
                    }
                }

                try
                {   
                    if(Debug)
                    {
                        MessageBox.Show("2:");
                    }

                    // SyncManager does the file work, and on failure its text in strProcessInfo
                    // becomes the secondary message. The return still runs the outer finally,
                    // which raises the close event again.
                    if (!SyncManager.Instance.SyncProductFiles(syncData, ref strProcessInfo))
                    {
                        strMessage = Localisation.Translate("|The synchronization of files can not be completed!|");
                        ReportResult(false, strMessage, strProcessInfo, sw);
                        return;
                    }
                    
                    if(Debug)
                    {
                        MessageBox.Show("3:");
                    }
                }
                finally
                {
                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow; 
                }

                // Extra steps for remote-to-local only, in this order: registry version, renaming
                // of the existing calsaTra files, copy of the new ones. Each failure reports the
                // exception text and skips the remaining steps.
                if (syncData.SyncMode == SyncMode.RemoteToLocal)
                {
                    if(Debug)
                    {
                        MessageBox.Show("4:");
                    }
                    try
                    {
                        SetProductVersionInWinCurrVerUninstallOfRegistry(syncData);
                    }
                    catch(Exception ex)
                    {
                        strMessage = Localisation.Translate("|The update of the Product Version failed!.|");
                        ReportResult(false, strMessage, ex.ToString(), sw);
                        return;
                    }

                    if(Debug)
                    {
                        MessageBox.Show("5:");
                    }
                    
                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait; 
                    try
                    {
                        try
                        {
                            RenameCalsaTraFiles(syncData);
                        }
                        catch(Exception ex)
                        {
                            strMessage = Localisation.Translate("|The rename of the " + ProductManager.Instance.CalsaTraDirName + " files failed!.|");
                            ReportResult(false, strMessage, ex.ToString(), sw);
                            return;                            
                        }
                    }
                    finally
                    {
                        Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow; 
                    }

                    if(Debug)
                    {
                        MessageBox.Show("6:");
                    }

                    Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait; 
                    try
                    {
                        try
                        {
                            CopyCalsaTraFilesToProduct(syncData, ref strProcessInfo);

                            // Non-empty text here means CopyCalsaTraFilesToProduct returned before
                            // copying, e.g. when the source has no calsaTra folder.
                            if (!string.IsNullOrEmpty(strProcessInfo))
                            {
                                strMessage = Localisation.Translate("|The copy of the " + ProductManager.Instance.CalsaTraDirName + " files could not be completed!.|");
                                ReportResult(false, strMessage, strProcessInfo, sw);
                                return;
                            }

                            if(Debug)
                            {
                                MessageBox.Show("7:");
                            }
                        }
                        catch(Exception ex)
                        {
                            strMessage = Localisation.Translate("|The copy of the " + ProductManager.Instance.CalsaTraDirName + " files failed!.|");
                            ReportResult(false, strMessage, ex.ToString(), sw);
                            return;                            
                        }
                    }
                    finally
                    {
                        Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow; 
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything else thrown between starting the thread and the last copy step.
                strMessage = Localisation.Translate("|The synchronization of the product files could not continue.|");
                ReportResult(false, strMessage, ex.ToString(), sw);
                return;
            }
            finally
            {
                // Closes the progress window on every path through the try. If raising the event
                // throws, the error is reported and bException suppresses the success report
                // below.
                try
                {
                    TriggerProcessRunningFinished();
                }
                catch (Exception ex)
                {
                    strMessage = Localisation.Translate("|The notification dialog of the synchronization operation could not be closed.|");
                    ReportResult(false, strMessage, ex.ToString(), sw);
                    bException = true;
                }
            }

            if(Debug)
            {
                MessageBox.Show("8:");
            }
            if (bException)
            {
                return;
            }
            
            if(Debug)
            {
                MessageBox.Show("9:");
            }
            // Success is reported only after the progress window closed without error; the message
            // names both directories.
            strMessage = Localisation.Translate("|Your files were synchronized.|");
            string strInfoTranslation = Localisation.Translate($"|The files from the path:\n'{syncData.SourceDirPath}' were synchronized in\n'{syncData.TargetDirPath}'|");
            ReportResult(true, strMessage, strInfoTranslation, sw);
        }

        /// <summary>
        /// ICommand entry point: raises the started event, ignores any parameter that is not
        /// SyncData, and reports exceptions escaping Execute(SyncData) without elapsed time. The
        /// finished event is raised in finally on every path.
        /// </summary>
        public void Execute(object? parameter)
        {
            try
            {
                if(SyncProductFilesStarted != null)
                {
                    SyncProductFilesStarted();
                }
                
                if (!(parameter is SyncData syncData))
                {
                    return;    
                }
                
                Execute(syncData);
                return;
            }
            catch (Exception ex)
            {
                string strMessage = Localisation.Translate("|The synchronization of files failed unexepectedly!|");
                ReportResult(false, strMessage, ex.ToString());
                return;
            }
            finally
            {
                if (SyncProductFilesFinished != null)
                {
                    SyncProductFilesFinished();
                }
            }
        }
    }
}
