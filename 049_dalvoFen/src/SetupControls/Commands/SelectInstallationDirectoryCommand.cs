using System;
using System.Windows.Input;

namespace dalvoFen.SetupControls.Commands
{
  /// <summary>
  /// Lets the user pick the installation folder; the parameter is the current path.
  /// </summary>
  public class SelectInstallationDirectoryCommand : ICommand
  {
    public delegate void InstallationDirPathChangedDel(string strInstallationDirPath);
    public event InstallationDirPathChangedDel InstallationDirPathChanged;

    public event EventHandler CanExecuteChanged { add { CommandManager.RequerySuggested += value; } remove { CommandManager.RequerySuggested -= value; } }

    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      // Any parameter that is not a string reaches SelectDirPath as null.
      string strDirPath = FolderSelection.SelectDirPath(parameter as string);
      // Nothing is raised for a null or empty result, so subscribers keep the installation path
      // they already have.
      if (string.IsNullOrEmpty(strDirPath) == true)
        return;

      if (InstallationDirPathChanged != null)
        InstallationDirPathChanged(strDirPath);
    }
  }
}
