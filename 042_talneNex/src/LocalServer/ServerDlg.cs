/*
 * Names two transfer directions, Upload and Download, as an enum.
 */
using System.Windows.Forms;

namespace talneNex.LocalServer
{
    public enum ServerDlg { Upload, Download }
}
