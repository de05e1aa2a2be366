using garviNix.Localisation;
using zenraVio;
using dalvoFen.SetupControls.Commands;
using System.ComponentModel;

namespace dalvoFen.SetupControls.ViewModels
{
  /// <summary>
  /// View model for the installation folder, filled from the current installation and from the
  /// folder-picking command.
  /// </summary>
  public class InstallationPathSelectorUCVM: INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    //commands
    public SelectInstallationDirectoryCommand SelectInstallationDirCommand { get; set; } = new SelectInstallationDirectoryCommand();

    //members
    private string m_strInstallationDirPath = "";

    /// <summary>
    /// The Installation Dir path title
    /// </summary>
    public string InstallationDirPathTitle
    {
      get
      {
          return garviNix.Localisation.Localisation.Translate("|Installation Directory Path|:");
      }
    }

    /// <summary>
    /// The installation dir path
    /// </summary>
    public string InstallationDirPath
    {
      get { return m_strInstallationDirPath; }
      set
      {
        // No equality check, so every assignment, even of the same path, raises the notification.
        m_strInstallationDirPath = value;
        NotifyPropertyChanged("InstallationDirPath");
      }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public InstallationPathSelectorUCVM()
    {
      //initialize
      Initialize();
    }

    /// <summary>
    /// Method to load the current installation Dir path
    /// </summary>
    private void LoadCurrentInstallationDirPath()
    {
      // A null or empty result keeps the empty default. The current path is loaded before the
      // command handler is attached.
      string strCurrInstPath = GalvatecIO.GetGalvatecInstalationPath(true);
      if (string.IsNullOrEmpty(strCurrInstPath) == true)
        return;

      InstallationDirPath = strCurrInstPath;
    }

    /// <summary>
    /// Method triggered when InstallationDirPath has changed in SelectInstallationDirCommand
    /// </summary>
    /// <param name="strInstallationDirPath">The new dir path</param>
    private void SelectInstallationDirectoryCommand_InstallationDirPathChanged(string strInstallationDirPath)
    {
      // Paths chosen through the command replace the current one without validation here.
      InstallationDirPath = strInstallationDirPath;
    }

    /// <summary>
    /// Method to initialize
    /// </summary>
    private void Initialize()
    {
      //load current installation dir path
      LoadCurrentInstallationDirPath();

      //associate the event 'SelectInstallationDirectoryCommand_InstallationDirPathChanged'
      if (SelectInstallationDirCommand != null)
      {
        //update the installation path with the one selected
        SelectInstallationDirCommand.InstallationDirPathChanged += new SelectInstallationDirectoryCommand.InstallationDirPathChangedDel(SelectInstallationDirectoryCommand_InstallationDirPathChanged);
      }
    }

    /// <summary>
    /// Perform an update
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public bool Update(object obj = null)
    {
      // Raising the title name makes its binding fetch the text in the current language.
      NotifyPropertyChanged("InstallationDirPathTitle");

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
