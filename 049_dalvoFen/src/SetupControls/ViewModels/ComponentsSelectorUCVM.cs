using garviNix.Localisation;
using zenraVio.Applications;
using zenraVio.Collections;
using dalvoFen.SetupControls.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace dalvoFen.SetupControls.ViewModels
{
  /// <summary>
  /// View model for the list of components to install. It reports selection changes from the
  /// select-all, unselect-all and single-toggle commands.
  /// </summary>
  public class ComponentsSelectorUCVM: DependencyObject, INotifyPropertyChanged, IUpdateUI
  {
    //event
    public delegate void SelectedProComponentsChangedDel(List<ProComponent> lstSelectedProComponents);
    /// <summary>
    /// Raised after any of the three commands fires. It receives a freshly built list of the
    /// selected components.
    /// </summary>
    public event SelectedProComponentsChangedDel SelectedProComponentsChanged;

    public event PropertyChangedEventHandler PropertyChanged;

    //members
    List<ProComponent> m_lstProComponents = new List<ProComponent>();

    //Commands
    public ModifyAllProductComponentsSelectionCommand SelectAllProductComponentsSelectionCommand { get; set; } = new ModifyAllProductComponentsSelectionCommand();
    /// <summary>
    /// These are two instances of the same command type, and both are wired to the same handler.
    /// Which selection state each one sets is decided by the command.
    /// </summary>
    public ModifyAllProductComponentsSelectionCommand UnselectAllProductComponentsSelectionCommand { get; set; } = new ModifyAllProductComponentsSelectionCommand();
    public NotifyProductComponentsSelectionCommand NotifyProductComponentsSelectionCommand { get; set; } = new NotifyProductComponentsSelectionCommand();

    /// <summary>
    /// The Components Selector title
    /// </summary>
    public string ComponentsSelectorTitle
    {
      get
      {
          return garviNix.Localisation.Localisation.Translate("|galvatecComponents to install|:");
      }
    }

    /// <summary>
    /// The message for the check all button
    /// </summary>
    public string CheckAllMsg
    {
      get
      {
          return garviNix.Localisation.Localisation.Translate("|Check all|");
      }
    }

    /// <summary>
    /// The message for the uncheck all button
    /// </summary>
    public string UncheckAllMsg
    {
      get
      {
          return garviNix.Localisation.Localisation.Translate("|Uncheck all|");
      }
    }

    /// <summary>
    /// The visibility state for the SelectProComponentsMsg
    /// </summary>
    public Visibility SelectProComponentsToolTipVisbility
    {
      get
      {
        // Hidden instead of Collapsed keeps the hint's layout space, so showing it does not shift
        // other controls. The hint is visible only while nothing is selected.
        return (SelectedProductComponents != null && SelectedProductComponents.Count > 0) ? Visibility.Hidden : Visibility.Visible;
      }
    }

    /// <summary>
    /// The select pro components msg
    /// </summary>
    public string SelectProComponentsMsg
    {
      get
      {
          return garviNix.Localisation.Localisation.Translate("|Select any galvatecComponents to install|");
      }
    }

    /// <summary>
    /// The list of ProductComponents to install
    /// </summary>
    public List<ProComponent> ProductComponents
    {
      get { return m_lstProComponents; }
      set
      {
        // Reference comparison. Replacing the list does not raise the selection notifications.
        if (ProductComponents == value)
          return;

        m_lstProComponents = value;
        NotifyPropertyChanged("ProductComponents");
      }
    }

    /// <summary>
    /// Retrieve the list of selected pro components
    /// </summary>
    public List<ProComponent> SelectedProductComponents
    {
      get
      {
        // Never null. Each read filters m_lstProComponents again and returns a new list, which is
        // empty when nothing is selected.
        List<ProComponent> lstSelectedProComponents = new List<ProComponent>();

        if (m_lstProComponents == null || m_lstProComponents.Count == 0)
          return lstSelectedProComponents;

        var query = from pc in m_lstProComponents where pc.IsSelected == true select pc;
        if (query == null || query.Count() == 0)
          return lstSelectedProComponents;

        lstSelectedProComponents = query.ToList();

        return lstSelectedProComponents;
      }
    }

    /// <summary>
    /// Indicate if any ProComponent to install has been selected
    /// </summary>
    public bool IsThereAnyProComponentSelected
    {
      get
      {
        // Each read rebuilds the selected list. For example, with two of five components selected,
        // this returns true.
        return (SelectedProductComponents != null && SelectedProductComponents.Count > 0) ? true : false;
      }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public ComponentsSelectorUCVM()
    {
      //initialize
      Initialize();
    }

    /// <summary>
    /// Method to notify about the Selected pro components changes
    /// </summary>
    private void NotifySelectedProComponentsChanges()
    {
      NotifyPropertyChanged("SelectProComponentsToolTipVisbility");
      NotifyPropertyChanged("SelectProComponentsMsg");
      NotifyPropertyChanged("IsThereAnyProComponentSelected");

      if (SelectedProComponentsChanged != null)
        SelectedProComponentsChanged(SelectedProductComponents);
    }

    /// <summary>
    /// This overload only adapts the delegate signature. The passed list is ignored and the
    /// selection is read back from m_lstProComponents, so the commands must change IsSelected on
    /// those same items.
    /// </summary>
    private void NotifySelectedProComponentsChanges(List<ProComponent> lstProductComponents)
    {
      NotifySelectedProComponentsChanges();
    }

    /// <summary>
    /// Notify an state change
    /// </summary>
    /// <param name="pc">The ProComponent modified</param>
    private void NotifySelectedProComponentChange(ProComponent pc)
    {
      // The changed component is ignored. All selection-dependent properties are raised again.
      NotifySelectedProComponentsChanges();
    }

    /// <summary>
    /// Method to initialize
    /// </summary>
    private void Initialize()
    {
      //Select all
      if (SelectAllProductComponentsSelectionCommand != null)
      {
          // Handlers are attached once, in the constructor, and are never detached.
          SelectAllProductComponentsSelectionCommand.SelectedProductComponentsChanged += new ModifyAllProductComponentsSelectionCommand.SelectedProductComponentsChangedDel(NotifySelectedProComponentsChanges);
      }

      //Unselect all
      if (UnselectAllProductComponentsSelectionCommand != null)
      {
        UnselectAllProductComponentsSelectionCommand.SelectedProductComponentsChanged += new ModifyAllProductComponentsSelectionCommand.SelectedProductComponentsChangedDel(NotifySelectedProComponentsChanges);
      }
      
      //check/uncheck one
      if(NotifyProductComponentsSelectionCommand != null)
      {
          NotifyProductComponentsSelectionCommand.SelectedProductComponentChanged += new NotifyProductComponentsSelectionCommand.SelectedProductComponentChangedDel(NotifySelectedProComponentChange);
      }
    }

    /// <summary>
    /// Perform an update
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public bool Update(object obj = null)
    {
      // Re-raising these names makes the bindings fetch the texts in the current language.
      NotifyPropertyChanged("ComponentsSelectorTitle");
      NotifyPropertyChanged("CheckAllMsg");
      NotifyPropertyChanged("UncheckAllMsg");

      return true;
    }

    /// <summary>
    /// Notifies any UI that property has changed
    /// </summary>
    /// <param name="strPropertyName">Name of the modified property</param>
    protected void NotifyPropertyChanged(string strPropertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
      }
    }
  }
}
