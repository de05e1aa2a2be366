/*
 * Hosts a Windows Forms fingerprint viewer control inside a WPF window, placing it in the
 * FlowLayoutPanel that is the Child of wfhFPCV. The viewer is created when the field is
 * initialised and added to the panel by the constructor. From then on, each window resize
 * recomputes its size from the window's size. Setting FingerPrintPath assigns the viewer's file
 * name and calls Update so it redraws.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;


namespace selneLix.Fingerprint
{
    /// <summary>
    /// Interaction logic for WndFingerPrintInfo.xaml
    /// </summary>
    public partial class WndFingerPrintInfo : Window
    {
        #region Public Attributes
        public string FingerPrintPath 
        { 
            get 
            { 
                if(m_FPViewerCntrl == null)
                {
                    return "";
                }
                return m_FPViewerCntrl.FileName; 
            } 
            set
            {
                if(m_FPViewerCntrl == null)
                {
                    m_FPViewerCntrl = new lordaLio.galvatecFPControl.FPViewerControl();
                }
                m_FPViewerCntrl.FileName = value;
                m_FPViewerCntrl.Update();
            } 
        }
        #endregion

        #region Public Methods
        public WndFingerPrintInfo()
        {
            InitializeComponent();
            Initialize();
        }
        #endregion

        #region Private Methods
        private void Initialize()
        {
            // The as-cast yields null when the host's child is not a FlowLayoutPanel.
            m_FlpFPVC = wfhFPCV.Child as FlowLayoutPanel;
            m_FlpFPVC.Controls.Add(m_FPViewerCntrl);

            ModifyFPViewerCntrlSize();
            // Subscribing after the first sizing keeps the viewer proportional on every later
            // resize.
            SizeChanged += ModifyFPViewerCntrlSize;
        }
        private void ModifyFPViewerCntrlSize()
        {
            // Truncating casts make the viewer 1.2 times the window height and 1.5 times its
            // width. For example, a 400-high, 600-wide window gives a 480-high, 900-wide viewer.
            m_FPViewerCntrl.Height = (int)(Height * 1.2);
            m_FPViewerCntrl.Width = (int)(Width * 1.5);
        }
        /// <summary>
        /// Adapter overload matching the SizeChanged handler signature, so the parameterless sizing
        /// logic has one home.
        /// </summary>
        private void ModifyFPViewerCntrlSize(object sender, SizeChangedEventArgs e)
        {
            ModifyFPViewerCntrlSize();
        }
        #endregion
        private FlowLayoutPanel m_FlpFPVC;
        private lordaLio.galvatecFPControl.FPViewerControl m_FPViewerCntrl = new lordaLio.galvatecFPControl.FPViewerControl();
    }
}
