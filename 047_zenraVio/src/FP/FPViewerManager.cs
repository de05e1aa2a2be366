using System.Windows.Forms;

namespace zenraVio.FP
{
    /// <summary>
    /// Where the fingerprint viewer application is: FPViewer.exe beside the running program.
    /// 017 and 042 start it with a fingerprint file to show the licence it holds.
    /// </summary>
    public class FPViewerManager
    {
        public static FPViewerManager Instance { get; } = new FPViewerManager();

        public string FPViewerFileName => "FPViewer.exe";

        public string FPViewerFilePath => Application.StartupPath + "\\" + FPViewerFileName;
    }
}
