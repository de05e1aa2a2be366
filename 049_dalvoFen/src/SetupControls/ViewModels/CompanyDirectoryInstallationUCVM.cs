using garviNix.Localisation;
using zenraVio;
using zenraVio.Companies;
using dalvoFen.SetupControls.Commands;
using System.ComponentModel;

namespace dalvoFen.SetupControls.ViewModels
{
  /// <summary>
  /// View model for the company folder path and for the choice to install the company folder into
  /// it.
  /// </summary>
  public class CompanyDirectoryInstallationUCVM: INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    //commands
    public SelectCompanyDirectoryCommand SelectCompanyDirCommand { get; set; } = new SelectCompanyDirectoryCommand();

    //members
    private string m_strCompanyDirPath = "";
    /// <summary>
    /// Every change of CompanyDirPath rewrites this value, so the default only holds until a path
    /// is set.
    /// </summary>
    private bool m_boolInstallCompanyFolder = true; // by default true
    private bool m_boolIsInstallCompanyFolderOptEnabled = true;

    /// <summary>
    /// The Company Dir path title
    /// </summary>
    public string CompanyDirPathTitle
    {
      get
      {
        return garviNix.Localisation.Localisation.Translate("|galvatecCompany Directory Path|:");
      }
    }

    /// <summary>
    /// The Install Company folder title
    /// </summary>
    public string InstallCompanyFolderTitle
    {
      get
      {
        return garviNix.Localisation.Localisation.Translate("|Install galvatecCompany Folder|");
      }
    }

    /// <summary>
    /// The tooltip for install CompanyFolder
    /// </summary>
    public string InstallCompanyToolTip
    {
        get
        {
            return garviNix.Localisation.Localisation.Translate("|The Company folder can be installed only if the selected folder is empty. It prevents overwritting existing Company folders or other folders.|");
        }
    }

    /// <summary>
    /// Install Company folder
    /// </summary>
    public bool InstallCompanyFolder
    {
        get { return m_boolInstallCompanyFolder; }
        set
        {
            // No equality check, so every assignment raises the notification.
            m_boolInstallCompanyFolder = value;
            NotifyPropertyChanged("InstallCompanyFolder");
        }
    }

    /// <summary>
    /// Install Company folder opt enabled
    /// </summary>
    public bool IsInstallCompanyFolderOptEnabled
    {
        get { return m_boolIsInstallCompanyFolderOptEnabled; }
        set
        {
            if (m_boolIsInstallCompanyFolderOptEnabled == value)
                return;

            m_boolIsInstallCompanyFolderOptEnabled = value;
            NotifyPropertyChanged("IsInstallCompanyFolderOptEnabled");
        }
    }

    /// <summary>
    /// The company folder path
    /// </summary>
    public string CompanyDirPath
    {
      get { return m_strCompanyDirPath; }
      set
      {
        // The comparison ignores case, so paths differing only in case count as unchanged and the
        // folder is not checked again.
        if (string.Compare(m_strCompanyDirPath, value, true) == 0)
          return;

        m_strCompanyDirPath = value;
        NotifyPropertyChanged("CompanyDirPath");

        // A folder that already has company content disables the option and unchecks it. Any other
        // folder enables it and checks it again, which overrides an earlier choice by the user.
        if ( CompanyManager.Instance.IsThereGalvatecCompanyContent(CompanyDirPath) == true )
        {
            IsInstallCompanyFolderOptEnabled = false;
            InstallCompanyFolder = false;
        }
        else
        {
            IsInstallCompanyFolderOptEnabled = true;
            InstallCompanyFolder = true;
        }
      }
    }
    
    /// <summary>
    /// Constructor
    /// </summary>
    public CompanyDirectoryInstallationUCVM()
    {
      //initialize
      Initialize();
    }

    /// <summary>
    /// Method to load the current Company Dir path
    /// </summary>
    private void LoadCurrentCompanyDirPath()
    {
      // A null or empty result keeps the empty default. Otherwise, assigning the path runs the
      // content check.
      string strCompanyDirPath = GalvatecIO.GetGalvatecCompany(true);
      if (string.IsNullOrEmpty(strCompanyDirPath) == true)
        return;

      CompanyDirPath = strCompanyDirPath;
    }

    /// <summary>
    /// Method triggered when CompanyDirPath has changed in SelectCompanyDirCommand
    /// </summary>
    /// <param name="strCompanyDirPath">The new dir path</param>
    private void SelectCompanyDirCommand_CompanyDirPathChanged(string strCompanyDirPath)
    {
      CompanyDirPath = strCompanyDirPath;
    }

    /// <summary>
    /// Method to initialize
    /// </summary>
    private void Initialize()
    {
      //load current installation dir path
      LoadCurrentCompanyDirPath();

      //associate the event 'SelectCompanyDirCommand_CompanyDirPathChanged'
      if (SelectCompanyDirCommand != null)
      {
        //update the company path with the one selected
        SelectCompanyDirCommand.CompanyDirPathChanged += new SelectCompanyDirectoryCommand.CompanyDirPathChangedDel(SelectCompanyDirCommand_CompanyDirPathChanged);
      }
    }

    /// <summary>
    /// Perform an update
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public bool Update(object obj = null)
    {
      // Raising the title names makes bindings call the getters again, which translate with the
      // current language.
      NotifyPropertyChanged("CompanyDirPathTitle");
      NotifyPropertyChanged("InstallCompanyFolderTitle");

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
