using System;
using System.Windows.Input;
using zenraVio.Applications;

namespace dalvoFen.SetupControls.Commands
{
  /// <summary>
  /// Reports that the check box of one product component (the parameter) was toggled.
  /// </summary>
  public class NotifyProductComponentsSelectionCommand : ICommand
  {
    public delegate void SelectedProductComponentChangedDel(ProComponent pc);
    public event SelectedProductComponentChangedDel SelectedProductComponentChanged;

    public event EventHandler CanExecuteChanged { add { CommandManager.RequerySuggested += value; } remove { CommandManager.RequerySuggested -= value; } }

    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      // A parameter that is not a ProComponent reaches handlers as null. CanExecute is always
      // true, so this runs for any parameter.
      if (SelectedProductComponentChanged != null)
        SelectedProductComponentChanged(parameter as ProComponent);
    }
  }
}
