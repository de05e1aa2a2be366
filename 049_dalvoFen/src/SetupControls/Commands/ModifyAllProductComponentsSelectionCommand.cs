using System;
using System.Collections.Generic;
using System.Windows.Input;
using zenraVio.Applications;
using dalvoFen.SetupControls.ViewModels;

namespace dalvoFen.SetupControls.Commands
{
  /// <summary>
  /// Selects or unselects every product component of the ComponentsSelectorUCVM given as parameter:
  /// the view model's SelectAll command selects, its UnselectAll command unselects.
  /// </summary>
  public class ModifyAllProductComponentsSelectionCommand : ICommand
  {
    public delegate void SelectedProductComponentsChangedDel(List<ProComponent> lstProductComponents);
    public event SelectedProductComponentsChangedDel SelectedProductComponentsChanged;

    public event EventHandler CanExecuteChanged { add { CommandManager.RequerySuggested += value; } remove { CommandManager.RequerySuggested -= value; } }

    public bool CanExecute(object parameter)
    {
      return parameter is ComponentsSelectorUCVM;
    }

    public void Execute(object parameter)
    {
      ComponentsSelectorUCVM vm = parameter as ComponentsSelectorUCVM;
      if (vm == null || vm.ProductComponents == null)
        return;

      // One class serves both commands. Only the instance held as the view model's SelectAll
      // command selects; any other instance unselects.
      bool bSelect = (vm.SelectAllProductComponentsSelectionCommand == this);
      foreach (ProComponent pc in vm.ProductComponents)
      {
        // Null entries are skipped.
        if (pc != null)
          pc.IsSelected = bSelect;
      }

      // Raised once after all changes, with the whole list.
      if (SelectedProductComponentsChanged != null)
        SelectedProductComponentsChanged(vm.ProductComponents);
    }
  }
}
