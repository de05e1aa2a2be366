using zenraVio.Setup;
using System.ComponentModel;
using System.Windows;
using garviNix.Localisation;

namespace dalvoFen.SetupControls.ViewModels
{
  /// <summary>
  /// View model for the office or server installation choice, exposed both as an enum and as two
  /// flags for a radio button pair.
  /// </summary>
  public class InstallationModeUCVM: DependencyObject, INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// This is registered without metadata, so until the constructor runs the value is the enum's
    /// default.
    /// </summary>
    private static readonly DependencyProperty InstallationModeProperty = DependencyProperty.Register("InstallationMode", typeof(InstallationMode), typeof(InstallationModeUCVM));

    /// <summary>
    /// The Installation Mode message
    /// </summary>
    public string InstallationModeMsg
    {
      get
      {
          return garviNix.Localisation.Localisation.Translate("|Installation Mode|:");
      }
    }

    /// <summary>
    /// The Office message
    /// </summary>
    public string OfficeMsg
    {
      get
      {
          return garviNix.Localisation.Localisation.Translate("|Office|");
      }
    }

    /// <summary>
    /// The Server message
    /// </summary>
    public string ServerMsg
    {
      get
      {
          return garviNix.Localisation.Localisation.Translate("|Server|");
      }
    }

    /// <summary>
    /// The installation mode to use
    /// </summary>
    public InstallationMode InstallationMode
    {
      get { return (InstallationMode)GetValue(InstallationModeProperty); }
      set
      {
        if (InstallationMode == value)
          return;

        SetValue(InstallationModeProperty, value);
        NotifyPropertyChanged("InstallationMode");
        NotifyPropertyChanged("IsOfficeInstallation");
        NotifyPropertyChanged("IsServerInstallation");
      }
    }

    /// <summary>
    /// Indicate if it is an Office installation
    /// </summary>
    public bool IsOfficeInstallation
    {
      get { return InstallationMode == InstallationMode.Office; }
      set
      {
        // Assigning false is ignored. The mode changes only when the other flag is set to true, as
        // happens when a radio pair switches.
        if (value == true)
          InstallationMode = InstallationMode.Office;
      }
    }

    /// <summary>
    /// Indicate if it is an server installation
    /// </summary>
    public bool IsServerInstallation
    {
      get { return InstallationMode == InstallationMode.Server; }
      set
      {
        if (value == true)
          InstallationMode = InstallationMode.Server;
      }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public InstallationModeUCVM()
    {
      // Construction always ends in OFFICE mode.
      Initialize();
    }

    private void Initialize()
    {
      //by default office installation is the default one
      IsOfficeInstallation = true;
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
