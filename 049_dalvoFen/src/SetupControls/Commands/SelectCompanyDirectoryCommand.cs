using System;
using System.Windows.Input;

namespace dalvoFen.SetupControls.Commands
{
  /// <summary>
  /// Lets the user pick the company folder; the parameter is the current path.
  /// </summary>
  public class SelectCompanyDirectoryCommand : ICommand
  {
    public delegate void CompanyDirPathChangedDel(string strCompanyDirPath);
    public event CompanyDirPathChangedDel CompanyDirPathChanged;

    public event EventHandler CanExecuteChanged { add { CommandManager.RequerySuggested += value; } remove { CommandManager.RequerySuggested -= value; } }

    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      // A parameter that is not a string is passed on as null.
      string strDirPath = FolderSelection.SelectDirPath(parameter as string);
      // A null or empty result raises no event, so subscribers keep their current path.
      if (string.IsNullOrEmpty(strDirPath) == true)
        return;

      if (CompanyDirPathChanged != null)
        CompanyDirPathChanged(strDirPath);
    }
  }
}
