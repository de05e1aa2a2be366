/*
 * Shows a small waiting window with a text message, an image slideshow and a progress bar that
 * loops from minimum to maximum. Each public constructor builds the image path list, either from
 * the caller's list or from a scan of a folder. Window_Loaded runs Initialize, which shows the
 * first image and starts two DispatcherTimers. Both timers tick on the UI thread and share only
 * this window's controls and fields. Initialize also strips the system menu from the native window
 * style. Stop halts both timers and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Threading;
using System.IO;
using WpfAnimatedGif;
using System.Diagnostics;



namespace selneLix.Process
{
    /// <summary>
    ///   Muestra un mensaje en una pequeña ventana, con una animación (imágenes JPG, JPEG o GIF animado)
    ///   y una barra de progreso que avanza continuamente.
    ///   Al crear una instancia, si se usa el primer constructor, se cargará el primer archivo de imagen
    ///   de la lista, si se usa el segundo constructor se cargará el primer archivo de imagen del 
    ///   directorio, en caso de existir archivos de imagen.
    ///   Después se lanzan dos eventos:
    ///   1.- Un evento que va cambiando la imagen en caso de existir más de una
    ///   2.- Un evento que avanza la barra de progreso volviendo a iniciar al llegar al valor máximo.
    /// </summary>
    public partial class WndProcessRunning : Window
    {
        // Constantes
        private const int GWL_STYLE = -16;
        /// <summary>
        /// Style bit for the title-bar system menu. Clearing it in Initialize also removes the
        /// close button.
        /// </summary>
        private const int WS_SYSMENU = 0x00080000;
        private const long WS_MINIMIZEBOX = 0x00020000L;
        // Variables
        private List<string> m_lstImageFilePaths = new List<string>();
        private System.Windows.Threading.DispatcherTimer m_DispTimerForImages = new DispatcherTimer();
        private System.Windows.Threading.DispatcherTimer m_DispTimerForProcessProgress = new DispatcherTimer();
        /// <summary>
        /// Used as whole seconds in a TimeSpan(0, 0, n) when the image timer starts.
        /// </summary>
        private int m_iFrecuencyTimeToShowEachImage = 10; // Esto se interpreta en segundos
        private int m_iFrecuencyTimeToUpdateProcessProgress = 1; // Esto se interpreta en segundos
        /// <summary>
        /// Amount added to the progress bar's Value on each progress tick.
        /// </summary>
        private int m_iStepToUpdateProcessProgress = 5;
        /// <summary>
        /// Starts at -1 so that the first LoadNextImage call moves to index 0.
        /// </summary>
        private int m_iCurrentImage = -1;
        // Métodos
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        // Propiedades
        public Stretch ImageStretch
        {
            get
            {
                return (this.imgProcess.Stretch);
            }
            set
            {
                this.imgProcess.Stretch = value;
            }
        }
        public string ProcessRunningMsg
        {
            get
            {
                return txbProcessRunning.Text;
            }
            set
            {
                txbProcessRunning.Text = value;
            }
        }
        /// <summary>
        /// The value is read on every progress tick, so a change takes effect from the next tick.
        /// </summary>
        public int StepToUpdateProcessProgress
        {
            get
            {
                return (m_iStepToUpdateProcessProgress);
            }
            set
            {
                m_iStepToUpdateProcessProgress = value;
            }
        }
        /// <summary>
        /// The value is read only when StartTimerForProcessProgress sets the interval, so changes
        /// after the window has loaded do not alter the running timer.
        /// </summary>
        public int FrecuencyTimeToUpdateProcessProgressInMiliseconds
        {
            get
            {
                return (this.m_iFrecuencyTimeToUpdateProcessProgress);
            }
            set
            {
                m_iFrecuencyTimeToUpdateProcessProgress = value;
            }
        }
        public double Maximum
        {
            get
            {
                return (this.prbProcess.Maximum);
            }
            set
            {
                // Lowers Minimum first when the new maximum is below it, so the range stays valid;
                // with Minimum 10, setting 5 gives Minimum 5 and Maximum 5.
                if (value < prbProcess.Minimum)
                {
                    this.prbProcess.Minimum = value;
                }
                prbProcess.Maximum = value;
            }
        }
        public double Minimun
        {
            get
            {
                return (this.prbProcess.Minimum);
            }
            set
            {
                // Raises Maximum first when the new minimum is above it, mirroring the Maximum
                // setter.
                if (value > this.prbProcess.Maximum)
                {
                    this.prbProcess.Maximum = value;
                }

                this.prbProcess.Minimum = value;
            }
        }
        /// <summary>
        /// Shared by both public constructors. The icon is set only when the file exists; otherwise
        /// the window keeps its default icon.
        /// </summary>
        private WndProcessRunning(string strTitle, string strMessage,string strIconFilePath)
        {
            InitializeComponent();
            this.Title = strTitle;
            txbProcessRunning.Text = strMessage;
            if (File.Exists(strIconFilePath) == true)
            {
                // Uri needs an absolute path, so a relative icon path is expanded against the
                // current directory first.
                Icon = new BitmapImage(new Uri(Path.GetFullPath(strIconFilePath)));
            }
        }
        public WndProcessRunning(string strTitle, string strMessage, List<string> lstImageFilePaths, string strIconFilePath) 
            : this(strTitle, strMessage,strIconFilePath)
        {
            // Stores the caller's list reference as is, so later changes to that list show up in
            // the slideshow. A null list just leaves the image empty.
            m_lstImageFilePaths = lstImageFilePaths;
        }
        public WndProcessRunning(string strTitle, string strMessage, string strImagesDirPath, string strIconFilePath) 
            : this(strTitle, strMessage,strIconFilePath)
        {
            // Replaces the default empty list with the image files found directly in this folder.
            this.LoadImageFilePaths(strImagesDirPath);
        }
        /// <summary>
        /// Returns the full paths of the files in the top level of di that match "*" + strExt. It
        /// returns an empty list, never null, when di is null or missing, when the extension is
        /// empty, or when nothing matches.
        /// </summary>
        private List<string> GetImageFilePathsByExt(DirectoryInfo di,string strExt)
        {
            List<string> lstImageFilePathsByExt = new List<string>();

            if (di == null)
            {
                return(lstImageFilePathsByExt);
            }
            if (di.Exists == false)
            {
                return (lstImageFilePathsByExt);
            }
            if (string.IsNullOrEmpty(strExt)==true)
            {
                return(lstImageFilePathsByExt);
            }

            FileInfo[] lfiImageFilePathsByExt = di.GetFiles("*" + strExt, SearchOption.TopDirectoryOnly);

            if (lfiImageFilePathsByExt == null)
            {
                return (lstImageFilePathsByExt);
            }
            if (lfiImageFilePathsByExt.Count()==0)
            {
                return (lstImageFilePathsByExt);
            }

            foreach (FileInfo fi in lfiImageFilePathsByExt)
            {
                if (fi != null)
                {
                    lstImageFilePathsByExt.Add(fi.FullName);
                }
            }

            return (lstImageFilePathsByExt);
        }
        private void LoadImageFilePaths(string strImagesDirPath)
        {
            // Starts from an empty list, so a folder that does not exist leaves the slideshow with
            // no images.
            if (m_lstImageFilePaths == null)
            {
                m_lstImageFilePaths = new List<string>();
            }
            else
            {
                m_lstImageFilePaths.Clear();
            }
            if (! Directory.Exists(strImagesDirPath))
            {
                return;
            }

            if(m_lstImageFilePaths == null)
            {
                return;
            }

            DirectoryInfo diImageFilePaths = new DirectoryInfo(strImagesDirPath);
            // Buscamos archivos con extensión .jpg
            List<string> lstImageFilePaths = null;
            // Files are added in blocks, all .jpg first, then .jpeg, then .gif; this sets the
            // order in which LoadNextImage shows them.
            lstImageFilePaths = this.GetImageFilePathsByExt(diImageFilePaths, ".jpg");
            if ((lstImageFilePaths != null) && (lstImageFilePaths.Count > 0 ))
            {
                m_lstImageFilePaths.AddRange(lstImageFilePaths);
            }
            // JPEG?
            List<string> lstImageFilePathsJPEG = null;
            lstImageFilePathsJPEG = this.GetImageFilePathsByExt(diImageFilePaths, ".jpeg");
            if ((lstImageFilePathsJPEG != null) && (lstImageFilePathsJPEG.Count > 0 ))
            {
                m_lstImageFilePaths.AddRange(lstImageFilePathsJPEG);
            }
            // GIF?
            List<string> lstImageFilePathsGIF = null;
            lstImageFilePathsGIF = this.GetImageFilePathsByExt(diImageFilePaths, ".gif");
            if ((lstImageFilePathsGIF != null) && (lstImageFilePathsGIF.Count > 0))
            {
                m_lstImageFilePaths.AddRange(lstImageFilePathsGIF);
            }
        }
        private void LoadImage(string strImageFilePath)
        {
            // Cleared first so that an empty or missing path leaves the image blank rather than
            // showing the previous picture.
            imgProcess.Source = null;

            if (String.IsNullOrEmpty(strImageFilePath) == true)
            {
                return;
            }
            if ((File.Exists(strImageFilePath)) == false)
            {
                return;
            }

            FileInfo fi = new FileInfo(strImageFilePath);

            System.Windows.Media.ImageSource i =
                new BitmapImage(new Uri(strImageFilePath));
            // The comparison ignores case because the extension is upper-cased, so ".gif" and
            // ".GIF" both take the animated path.
            if (fi.Extension.ToUpper() == (@".GIF"))
            {
                // GIFs are played through WpfAnimatedGif's attached behavior and loop without end.
                ImageBehavior.SetAnimatedSource(imgProcess, i);
                ImageBehavior.SetRepeatBehavior(imgProcess, System.Windows.Media.Animation.RepeatBehavior.Forever);
            }
            else
            {
                // Clears any GIF animation left on the control before the static JPG/JPEG source
                // is assigned.
                ImageBehavior.SetAnimatedSource(imgProcess, null);
                this.imgProcess.Source = i;
            }
        }
        /// <summary>
        /// Timer handler that moves to the next path and wraps to the start. With 3 images and
        /// current index 2, Count - 1 = 2 is less than 3, so the index returns to 0. The check also
        /// resets the index if the list has shrunk below it.
        /// </summary>
        private void LoadNextImage(object sender, EventArgs e)
        {
            if ((m_lstImageFilePaths == null)
                || (m_lstImageFilePaths.Count == 0))
            {
                return;
            }

            if ((m_lstImageFilePaths.Count - 1)< (m_iCurrentImage + 1))
            {
                m_iCurrentImage = 0;
            }
            else
            {
                m_iCurrentImage = m_iCurrentImage + 1;
            }
            this.LoadImage(m_lstImageFilePaths[m_iCurrentImage]);
        }
        private void StartTimerForImages()
        {
            // The interval is built from whole seconds, 10 by default.
            this.m_DispTimerForImages.Interval = new TimeSpan(0, 0, m_iFrecuencyTimeToShowEachImage);
            this.m_DispTimerForImages.Start();
        }
        /// <summary>
        /// Timer handler. WPF's ProgressBar clamps Value to Maximum, so an overshooting step still
        /// lands exactly on Maximum, and the next tick resets it. For example, with range 0 to 100
        /// and step 30 the values run 0, 30, 60, 90, 100, then 0.
        /// </summary>
        private void AdvanceProgressBar(object sender, EventArgs e)
        {
            if (prbProcess.Value == prbProcess.Maximum)
            {
                prbProcess.Value = prbProcess.Minimum;
            }
            else
            {
                prbProcess.Value = prbProcess.Value + m_iStepToUpdateProcessProgress;
            }
        }
        private void StartTimerForProcessProgress()
        {
            this.m_DispTimerForProcessProgress.Interval = new TimeSpan(0, 0, m_iFrecuencyTimeToUpdateProcessProgress);
            this.m_DispTimerForProcessProgress.Start();
        }
        private void InitializeTimers()
        {
            // The handler is attached before the direct call below, and that call shows the first
            // image at once instead of after the first interval.
            m_DispTimerForImages.Tick += new EventHandler(LoadNextImage);
            this.LoadNextImage(this, new EventArgs());
            this.StartTimerForImages();
            // With the defaults the bar advances by 5 every second, so a 0 to 100 range takes 20
            // ticks to fill.
            m_DispTimerForProcessProgress.Tick += new EventHandler(AdvanceProgressBar);
            this.StartTimerForProcessProgress();
        }

        /// <summary>
        /// Runs after load because WindowInteropHelper.Handle is only a valid window handle once
        /// the native window exists.
        /// </summary>
        private void Initialize()
        {
            InitializeTimers();
            this.WindowState = WindowState.Normal;
            var helper = new WindowInteropHelper(this).Handle;
            // Reads the current style, removes only the WS_SYSMENU bit and writes the style back.
            // The return value is discarded.
            _ = SetWindowLong(helper, GWL_STYLE, GetWindowLong(helper, GWL_STYLE) & ~WS_SYSMENU);
            // Brings the window to the foreground once setup is done.
            this.Activate();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Initialize();
        }
        /// <summary>
        /// Shows a modal message box and discards the button the user picked.
        /// </summary>
        public void ShowMessage(string strMessage, string strCaption, MessageBoxButton mbb, MessageBoxImage mbi)
        {
            System.Windows.MessageBox.Show(strMessage, strCaption, mbb, mbi);
        }
        /// <summary>
        /// Must be called on the window's UI thread, since Close is a dispatcher-bound call. Both
        /// timers are stopped before closing so that neither handler runs on a closed window.
        /// </summary>
        public void Stop()
        {
            if (this.m_DispTimerForImages != null)
            {
                this.m_DispTimerForImages.Stop();
            }
            if (this.m_DispTimerForProcessProgress != null)
            {
                this.m_DispTimerForProcessProgress.Stop();
            }
            // Blocks the calling thread for 100 ms before the window closes.
            Thread.Sleep(100);
            this.Close();
        }
    }
}
