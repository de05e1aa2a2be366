/*
 * Shows a modal-style busy window with a looping progress bar and a slideshow of JPG, JPEG or GIF
 * images while some other work runs. The constructors set title, message and icon and fill the
 * image path list, either from a given list or from a folder. When the window loads, two
 * dispatcher timers start: one rotates through the image list and one advances the progress bar
 * and wraps it back to the minimum. The system menu is also removed from the title bar at that
 * point. Callers end the display with Stop, which halts both timers before closing the window.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Collections.Generic;
using WpfAnimatedGif;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Interop;

namespace selneLix.Process
{
    /// <summary>
    /// Interaction logic for WndProcessRunning.xaml
    /// </summary>
    public partial class WndProcessRunning : Window
    {
        /// <summary>
        /// Image paths shown in rotation, in list order; an empty list leaves the image area blank.
        /// </summary>
        private List<string> m_lstImageFilePaths = new List<string>();

        private DispatcherTimer m_DispTimerForImages = new DispatcherTimer();
        private DispatcherTimer m_DispTimerForProcessProgress = new DispatcherTimer();

        /// <summary>
        /// Both intervals are read only when the timers start in Window_Loaded, so changing them
        /// afterwards does not affect timers already running.
        /// </summary>
        private int m_iFrecuencyTimeToShowEachImage = 10;               //Seconds
        private int m_iFrecuencyTimeToUpdateProcessProgress = 1;        //Seconds
        private int m_iStepToUpdateProcessProgress = 5;
        /// <summary>
        /// Starts at -1 so the first LoadNextImage call shows index 0.
        /// </summary>
        private int m_iCurrentImage = -1;

        // Import the user32.dll reference.
        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        // Declare constants for adding and removing
        // the system menu of a window.
        const int GWL_STYLE = -16;
        const int WS_SYSMENU = 0x80000;
        const long WS_MINIMIZEBOX = 0x20000L;

        public Stretch ImageStretch
        {
            get { return imgProcess.Stretch; }
            set { imgProcess.Stretch = value; }
        }

        public string ProcessRunningMsg
        {
            get { return txbProcessRunning.Text; }
            set { txbProcessRunning.Text = value; }
        }

        public int StepToUpdateProcessProgress
        {
            get { return m_iStepToUpdateProcessProgress; }
            set { m_iStepToUpdateProcessProgress = value; }
        }

        public int FrecuencyTimeToUpdateProcessProgressInMiliseconds
        {
            get { return m_iFrecuencyTimeToUpdateProcessProgress; }
            set { m_iFrecuencyTimeToUpdateProcessProgress = value; }
        }

        /// <summary>
        /// Lowers Minimum first when the new maximum is below it, keeping Minimum no greater than
        /// Maximum; with Minimum 10, setting 5 makes both 5.
        /// </summary>
        public double Maximum
        {
            get { return prbProcess.Maximum; }
            set
            {
                if (value < prbProcess.Minimum) prbProcess.Minimum = value;
                prbProcess.Maximum = value;
            }
        }

        /// <summary>
        /// Raises Maximum first when the new minimum is above it, so the range never inverts.
        /// </summary>
        public double Minimun
        {
            get { return prbProcess.Minimum; }
            set
            {
                if (value > prbProcess.Maximum) prbProcess.Maximum = value;
                prbProcess.Minimum = value;
            }
        }

        /// <summary>
        /// Shared by both public constructors; the icon is set only if the file exists, and a
        /// relative path is resolved against the current directory.
        /// </summary>
        private WndProcessRunning(string strTitle, string strMessage, string strIconFilePath)
        {
            InitializeComponent();

            this.Title = strTitle;
            this.txbProcessRunning.Text = strMessage;

            if (File.Exists(strIconFilePath))
                this.Icon = new BitmapImage(new Uri(Path.GetFullPath(strIconFilePath)));
        }
        public WndProcessRunning(string strTitle, string strMessage, List<string> lstImageFilePaths, string strIconFilePath) :
            this(strTitle, strMessage, strIconFilePath)
        {
            // The caller's list object is stored as is, so later changes to it alter the rotation.
            m_lstImageFilePaths = lstImageFilePaths;
        }

        /// <summary>
        /// A missing folder leaves the list empty and no image is shown.
        /// </summary>
        public WndProcessRunning(string strTitle, string strMessage, string strImagesDirPath, string strIconFilePath) :
            this(strTitle, strMessage, strIconFilePath)
        {
            LoadImageFilePaths(strImagesDirPath);
        }

        private List<string> GetImageFilePathsByExt(DirectoryInfo di, string strExt)
        {
            List<string> lstImageFilePaths = new List<string>();

            if (di == null) return lstImageFilePaths;
            if (!di.Exists) return lstImageFilePaths;

            if (string.IsNullOrEmpty(strExt)) return lstImageFilePaths;

            // Only the folder itself is searched; subfolders are ignored.
            FileInfo[] aFi = di.GetFiles("*" + strExt, SearchOption.TopDirectoryOnly);
            if (aFi == null || (aFi.Count() == 0)) return lstImageFilePaths;

            foreach (FileInfo fi in aFi)
            {
                if (fi == null) continue;
                lstImageFilePaths.Add(fi.FullName);
            }

            return lstImageFilePaths;
        }
        /// <summary>
        /// Clears any earlier paths, then appends all .jpg files, then .jpeg, then .gif, which
        /// fixes the display order.
        /// </summary>
        private void LoadImageFilePaths(string strImagesDirPath)
        {
            if (m_lstImageFilePaths == null) m_lstImageFilePaths = new List<string>();
            else m_lstImageFilePaths.Clear();

            if (!Directory.Exists(strImagesDirPath)) return;

            if (m_lstImageFilePaths == null) return;

            DirectoryInfo di = new DirectoryInfo(strImagesDirPath);

            //JPG
            List<string> lstImageFilePaths = GetImageFilePathsByExt(di, ".jpg");
            if (lstImageFilePaths != null && lstImageFilePaths.Count > 0) m_lstImageFilePaths.AddRange(lstImageFilePaths);

            //JPEG
            lstImageFilePaths = GetImageFilePathsByExt(di, ".jpeg");
            if (lstImageFilePaths != null && lstImageFilePaths.Count > 0) m_lstImageFilePaths.AddRange(lstImageFilePaths);

            //GIF
            lstImageFilePaths = GetImageFilePathsByExt(di, ".gif");
            if (lstImageFilePaths != null && lstImageFilePaths.Count > 0) m_lstImageFilePaths.AddRange(lstImageFilePaths);
        }

        /// <summary>
        /// Both the animated source and the plain Source are cleared first, so a previous GIF stops
        /// playing even when the new path is empty or missing.
        /// </summary>
        private void LoadImage(string strImageFilePath)
        {
            ImageBehavior.SetAnimatedSource(imgProcess, null);
            imgProcess.Source = null;

            if (string.IsNullOrEmpty(strImageFilePath)) return;
            if (!File.Exists(strImageFilePath)) return;

            FileInfo fi = new FileInfo(strImageFilePath);

            ImageSource imgSrc = new BitmapImage(new Uri(strImageFilePath));

            // The extension check ignores case; GIFs go through the WpfAnimatedGif behavior so
            // they animate in a loop, other formats are shown as still images.
            if (fi.Extension.ToUpper() == ".GIF")
            {
                ImageBehavior.SetAnimatedSource(imgProcess, imgSrc);
                ImageBehavior.SetRepeatBehavior(imgProcess, RepeatBehavior.Forever);
            }
            else imgProcess.Source = imgSrc;                
        }

        private void LoadNextImage(object sender, EventArgs e)
        {
            if (m_lstImageFilePaths == null) return;
            if (m_lstImageFilePaths.Count == 0) return;

            // Wraps to the first image after the last; with 3 images the index goes 0, 1, 2, 0.
            if (m_lstImageFilePaths.Count <= (m_iCurrentImage + 1)) m_iCurrentImage = 0;
            else m_iCurrentImage++;

            LoadImage(m_lstImageFilePaths[m_iCurrentImage]);
        }

        private void StartTimerForImages()
        {
            // TimeSpan(hours, minutes, seconds), so the value is in whole seconds.
            m_DispTimerForImages.Interval = new TimeSpan(0, 0, m_iFrecuencyTimeToShowEachImage);
            m_DispTimerForImages.Start();
        }

        private void AdvanceProgressBar(object sender, EventArgs e)
        {
            // WPF coerces Value to at most Maximum, so an overshooting step lands exactly on
            // Maximum; with range 0 to 100 and step 30 the bar shows 30, 60, 90, 100, then returns
            // to 0.
            if (prbProcess.Value == prbProcess.Maximum)
            {
                prbProcess.Value = prbProcess.Minimum;
                return;
            }

            prbProcess.Value += m_iStepToUpdateProcessProgress;
        }

        private void StartTimerForProcessProgress()
        {
            m_DispTimerForProcessProgress.Interval = new TimeSpan(0, 0, m_iFrecuencyTimeToUpdateProcessProgress);
            m_DispTimerForProcessProgress.Start();
        }

        private void InitializeTimers()
        {
            m_DispTimerForImages.Tick += new EventHandler(LoadNextImage);
            // Shows the first image at once instead of waiting one full interval for the first
            // tick.
            LoadNextImage(this, new EventArgs());
            StartTimerForImages();

            m_DispTimerForProcessProgress.Tick += new EventHandler(AdvanceProgressBar);
            StartTimerForProcessProgress();
        }

        private void Initialize()
        {
            InitializeTimers();

            this.WindowState = WindowState.Normal;

            // The native handle exists once Loaded has fired, which is why this runs from
            // Window_Loaded.
            var hwnd = new WindowInteropHelper(this).Handle;
            // Clears the WS_SYSMENU style bit, which removes the title bar's system menu and close
            // button so the user cannot close the window by hand.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
            this.Activate();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Initialize();
        }

        public void ShowMessage(string strMessage, string strCaption, MessageBoxButton mbb, MessageBoxImage mbi)
        {
            MessageBox.Show(strMessage, strCaption, mbb, mbi);
        }

        public void Stop()
        {
            if (m_DispTimerForImages != null) m_DispTimerForImages.Stop();
            if (m_DispTimerForProcessProgress != null) m_DispTimerForProcessProgress.Stop();
            // Blocks the calling thread briefly after stopping the timers and before closing.
            Thread.Sleep(100);
            this.Close();
        }
    }
}
