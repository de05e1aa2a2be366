using System.Windows.Forms;

namespace dalvoFen.SetupControls.Commands
{
  /// <summary>
  /// The folder dialog of the two folder commands.
  /// </summary>
  internal static class FolderSelection
  {
    /// <summary>
    /// The folder chosen, or null when the dialog is cancelled.
    /// </summary>
    internal static string SelectDirPath(string strCurrentDirPath)
    {
      using (FolderBrowserDialog dlg = new FolderBrowserDialog())
      {
        dlg.SelectedPath = strCurrentDirPath ?? "";
        if (dlg.ShowDialog() != DialogResult.OK)
          return null;

        return dlg.SelectedPath;
      }
    }
  }
}
