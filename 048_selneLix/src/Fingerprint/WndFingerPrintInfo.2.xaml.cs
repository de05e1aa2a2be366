/*
 * Hosts a Windows Forms fingerprint viewer inside a WPF window and keeps it scaled to that window.
 * After the XAML is built, Initialize puts the viewer into the FlowLayoutPanel held by the
 * WindowsFormsHost and hooks SizeChanged so that each resize rescales it. FingerPrintPath hands a
 * file name to the viewer.
 */
using System.Windows;

using System.Windows.Forms.Integration;

namespace selneLix.Fingerprint
{
    /// <summary>
    /// Interaction logic for WndFingerPrintInfo.xaml
    /// </summary>
    public partial class WndFingerPrintInfo : System.Windows.Window
    {
        private System.Windows.Forms.FlowLayoutPanel m_FlpFPVC;
        private lordaLio.galvatecFPControl.FPViewerControl m_FPViewerCntrl = new lordaLio.galvatecFPControl.FPViewerControl();

        public string FingerPrintPath
        {
            get
            {
                if (m_FPViewerCntrl == null)
                {
                    return "";
                }
                else
                {
                    return m_FPViewerCntrl.FileName;
                }
            }
            set
            {
                if (m_FPViewerCntrl == null)
                {
                    m_FPViewerCntrl = new lordaLio.galvatecFPControl.FPViewerControl();
                }
                m_FPViewerCntrl.FileName = value;
                // Update makes the viewer repaint so the new file shows at once.
                m_FPViewerCntrl.Update();
            }
        }

        public WndFingerPrintInfo()
        {
            InitializeComponent();
            Initialize();
        }

        private void Initialize()
        {
            // The host's Child must be a FlowLayoutPanel; otherwise the cast yields null and the
            // Add below throws.
            m_FlpFPVC = wfhFPCV.Child as System.Windows.Forms.FlowLayoutPanel;
            m_FlpFPVC.Controls.Add(m_FPViewerCntrl);

            ModifyFPViewerCntrlSize();

            SizeChanged += ModifyFPViewerCntrlSize;
        }

        private void ModifyFPViewerCntrlSize()
        {
            // Sizes follow the window: a 400 by 300 window gives a viewer 360 high and 600 wide.
            m_FPViewerCntrl.Height = (int)(Height * 1.2);
            m_FPViewerCntrl.Width = (int)(Width * 1.5);
        }

        /// <summary>
        /// Adapts the SizeChanged event signature to the parameterless resize.
        /// </summary>
        private void ModifyFPViewerCntrlSize(object sender, SizeChangedEventArgs e)
        {
            ModifyFPViewerCntrlSize();
        }
    }
}
