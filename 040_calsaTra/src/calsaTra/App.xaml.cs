/*
 * Starts the support-tools program from inside the application constructor. It sets up
 * translation, deletes leftover *.old files and reads launch arguments as JSON, either from the
 * command line or from an AppArgs.json file. It then shows the support window as a modal dialog,
 * and the AppInfo from the arguments feeds the licensing, update and folder-sync view models. The
 * process ends through explicit Shutdown calls whose AppResult codes tell a normal close from bad
 * JSON or an unexpected exception.
 */
using garviNix.cysaRel;
using calvaTra.Licensing;
using calvaTra.Support.ViewModels;
using lordaLio.Applications.Localisation;
using calsaTra.ViewModels;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Assemblies;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Reflection;
using System.IO;
using System.Globalization;

namespace calsaTra
{
    public partial class App : Application
    {
        /// <summary>
        /// Builds the default AppInfo used when the arguments carry none. LanguageCode is null if
        /// the translator or its culture is not yet set, so RunApp assigns the culture before this
        /// runs.
        /// </summary>
        private AppInfo GetAppInfo()
        {
            AppInfo res = new AppInfo()
            {
                LanguageCode = MapTranslator.Instance?.Culture?.TwoLetterISOLanguageName,
                PlatformCode = "MAK",
                ProductDisplayName = "galvatecMake26",
                ProductName = "galvatecProductionController26"
            };

            return res;
        }

        private SupportToolsUCVM GetSupportToolsUCVM(AppInfo appInfo)
        {
            // A null AppInfo, as when no arguments were given, falls back to the
            // production-controller defaults from GetAppInfo.
            appInfo ??= GetAppInfo();
            SupportToolsUCVM res = new(new AppLicensingData(appInfo))
            {
                MainMsgVisbility = Visibility.Visible,
                DescriptionsVisbility = Visibility.Visible,
                SeparatorsVisbility = Visibility.Visible
            };

            if (res.LicensingUCVM != null)
            {
                res.LicensingUCVM.DrawingBrushHeight = 32;
                res.LicensingUCVM.DrawingBrushWidth = 32;
            }

            if (res.UpdateUCVM != null)
            {
                res.UpdateUCVM.DrawingBrushHeight = 32;
                res.UpdateUCVM.DrawingBrushWidth = 32;
            }

            if (res.SyncProFilesFromLocalDirToRemoteDirUCVM != null)
            {
                res.SyncProFilesFromLocalDirToRemoteDirUCVM.DrawingBrushHeight = 32;
                res.SyncProFilesFromLocalDirToRemoteDirUCVM.DrawingBrushWidth = 32;
                if (res.SyncProFilesFromLocalDirToRemoteDirUCVM.SyncData != null)
                {
                    // The debug path is assigned before the FromDebugOrAppInfo call that reads it.
                    // This local-to-remote sync resolves its source folder; the remote-to-local
                    // one below resolves its target folder.
                    res.SyncProFilesFromLocalDirToRemoteDirUCVM.SyncData.DirPathForDebug = AppArgs.GetProductDirPath_ForDebug();
                    res.SyncProFilesFromLocalDirToRemoteDirUCVM.SyncData?.SetSourceDirPathFromDebugOrAppInfo();
                }
            }

            if (res.SyncProFilesFromRemoteDirToLocalDirUCVM != null)
            {
                res.SyncProFilesFromRemoteDirToLocalDirUCVM.DrawingBrushHeight = 32;
                res.SyncProFilesFromRemoteDirToLocalDirUCVM.DrawingBrushWidth = 32;
                if (res.SyncProFilesFromRemoteDirToLocalDirUCVM.SyncData != null)
                {
                    res.SyncProFilesFromRemoteDirToLocalDirUCVM.SyncData.DirPathForDebug = AppArgs.GetProductDirPath_ForDebug();
                    res.SyncProFilesFromRemoteDirToLocalDirUCVM.SyncData?.SetTargetDirPathFromDebugOrAppInfo();
                }
            }

            return res;
        }

        private SupportToolsVM GetSupportToolsVM(AppArgs appArgs)
        {
            AppInfo appInfo = null;
            if (appArgs != null)
                appInfo = appArgs.AppInfo;
            SupportToolsUCVM supportToolsUCVM = GetSupportToolsUCVM(appInfo);
            return new SupportToolsVM()
            {
                SupportToolsUCVM = supportToolsUCVM
            };
        }

        private string GetCurrentAssemblyFilePath()
        {
            // The program's own file, which the command line names first (calsaTra.exe here).
            return Assembly.GetEntryAssembly().Location;
        }
       
        /// <summary>
        /// Returns the parsed arguments with a result code. A missing argument is not an error and
        /// gives null arguments with Sucess, while JSON that fails to parse gives null with
        /// InvalidJsonArgs.
        /// </summary>
        private Tuple<AppArgs, AppResult> GetAppArgs()
        {
            string json = "";
            string[] args = Environment.GetCommandLineArgs();
            if(args != null && args.Length > 0)
            {
                string currAssemblyFilePath = GetCurrentAssemblyFilePath();
                
                // The compare ignores case. If the first argument is the program path, the second
                // argument is the JSON; otherwise the first argument itself is taken as JSON. At
                // most one argument is read.
                if (String.Compare(args[0], currAssemblyFilePath, true) != 0)
                    json = args[0];
                else
                {
                    if (args.Length > 1)
                        json = args[1];
                }
            }          

            // The file is read only when the command line gave no JSON.
            if (String.IsNullOrEmpty(json) && File.Exists(AppArgs.AppArgsJsonFilePath))
                json = File.ReadAllText(AppArgs.AppArgsJsonFilePath);

            if (String.IsNullOrEmpty(json))
                return new Tuple<AppArgs, AppResult>(null, AppResult.Sucess);
            try
            {
                AppArgs res = JsonConvert.DeserializeObject<AppArgs>(json);
                return new Tuple<AppArgs, AppResult>(res, AppResult.Sucess);
            }
            catch(Exception ex)
            {
                Console.WriteLine(
                    garviNix.Localisation.Localisation.Translate("|The arguments to run the " + 
                    System.Windows.Forms.Application.ProductName + 
                    " application are not valid.|\n\n" + 
                    ex.ToString()));
                return new Tuple<AppArgs, AppResult>(null, AppResult.InvalidJsonArgs);
            }

            
        }

        /// <summary>
        /// Deletes *.old files in this directory and recursively in every subdirectory. A directory
        /// is itself deleted only when it has no subdirectories and no files are left after its own
        /// pass, so a parent whose subdirectories were just removed stays until a later run.
        /// </summary>
        private void RemoveOldFiles(DirectoryInfo di)
        {
            if (di == null || !di.Exists)
                return;

            FileInfo [] files = di.GetFiles("*.old");
            if(files != null && files.Length > 0)
            {             
                foreach (FileInfo fileToDelete in files)
                {
                    if (fileToDelete != null && fileToDelete.Exists)
                        fileToDelete.Delete();
                }
            }

            DirectoryInfo[] subDirs = di.GetDirectories();
            if(subDirs == null || subDirs.Length == 0) //no folder
            {
                files = di.GetFiles();
                if (files == null || files.Length == 0)
                    di.Delete();
                return;
            }

            foreach (DirectoryInfo sub in subDirs)
            {
                if(sub != null && sub.Exists)
                    RemoveOldFiles(sub);
            }

        }

        /// <summary>
        /// Starts the cleanup from the directory that holds the executing assembly's file.
        /// </summary>
        private void RemoveOldFiles()
        {
            DirectoryInfo di = null;
            Assembly asm = Assembly.GetExecutingAssembly();
            if (asm == null)
                return;

            FileInfo fi = new FileInfo(asm.Location);
            di = fi.Directory;
            RemoveOldFiles(di);
        }

        private void RunApp()
        {
            // The translator is installed and given the current culture first, because GetAppArgs
            // translates its error text and GetAppInfo reads that culture.
            Translator.TranslatorEngine = MapTranslator.Instance;
            MapTranslator.Instance.Culture = CultureInfo.CurrentCulture;
            RemoveOldFiles();
            Tuple<AppArgs, AppResult> t = GetAppArgs();

            if(t == null)
            {
                App.Current.Shutdown((int) AppResult.ArgsNotChecked);
                return;
            }
            
            if(t.Item2 == AppResult.InvalidJsonArgs)
            {
                App.Current.Shutdown((int)AppResult.InvalidJsonArgs);
                return;
            }

            // ShowDialog blocks until the window closes, and then the process ends with code 0.
            WndSupportTools wnd = new(GetSupportToolsVM(t?.Item1));
            wnd.ShowDialog();
            App.Current.Shutdown((int)AppResult.Sucess);
        }

        public void Run()
        {
            // With OnExplicitShutdown, closing the dialog does not end the application, so only
            // the Shutdown calls set the exit code.
            this.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            this.InitializeComponent();
            RunApp();            
        }

        /// <summary>
        /// All startup work runs from the constructor. Any exception is shown in a message box, and
        /// the process then ends with ArgsNotChecked.
        /// </summary>
        public App()
        {
            try
            {
                Run();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
                App.Current.Shutdown((int)AppResult.ArgsNotChecked);
            }
        }
    }

    /// <summary>
    /// Process exit codes passed to Shutdown.
    /// </summary>
    public enum AppResult
    {
        Sucess = 0,
        ArgsNotChecked = 1,
        InvalidJsonArgs = 2,
    }
}
