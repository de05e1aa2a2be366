using garviNix.Localisation;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Localization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace dalvoFen.SetupControls.ViewModels
{
    /// <summary>
    /// View model for picking the CAD user profile of a region. It derives from DependencyObject so
    /// SelectedRegion can be a dependency property, and it also raises PropertyChanged for its
    /// plain CLR properties.
    /// </summary>
    public class ACAProfileSelectorUCVM: DependencyObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every change of the value reloads the product, including changes from WPF bindings and
        /// styles. Those write this property with SetValue directly and skip the setter.
        /// </summary>
        public static readonly DependencyProperty SelectedRegionProperty = DependencyProperty.Register("SelectedRegion", typeof(zenraVio.Localization.Region), typeof(ACAProfileSelectorUCVM),
            new PropertyMetadata(null, (d, e) =>
            {
                ACAProfileSelectorUCVM vm = (ACAProfileSelectorUCVM)d;
                vm.LoadAcadProductInfo();
                vm.NotifyPropertyChanged("SelectedRegion");
            }));

        private AcadProductInfo m_AcadProductInfo = null;
        /// <summary>
        /// The AutocadProductInfo associated
        /// </summary>
        public AcadProductInfo AutocadProductInfo
        {
            get { return m_AcadProductInfo; }
        }

        /// <summary>
        /// ACA name
        /// </summary>
        private string m_strACAName = "ACA";

        /// <summary>
        /// Autocad name
        /// </summary>
        private string m_strAutocadName = "Autocad";

        /// <summary>
        /// Name of the Default acad profile
        /// </summary>
        private string m_strDefaultProfileName = "Default";

        /// <summary>
        /// Name and version of the product
        /// </summary>
        public string ProductNameAndVersionLabel
        {
            get 
            {
                // With no product loaded, the label is empty rather than a bare name.
                if (m_AcadProductInfo == null)
                    return "";

                string strLabel = "";

                // Only ACA and the full Autocad product get a label. Any other product kind
                // returns an empty string, not a name without a version. The result is the name, a
                // space, the version text and a colon, e.g. "ACA " + Version + ":".
                if (m_AcadProductInfo.GetAutocadProductShortName() == AutocadProductShortName.ACA)
                    strLabel = m_strACAName;
                else if (m_AcadProductInfo.GetAutocadProductShortName() == AutocadProductShortName.Autocad)
                    strLabel = m_strAutocadName;
                else
                    return "";

                strLabel += " " + m_AcadProductInfo.Version.ToString() + ":";

                return strLabel;
            }
        }

        /// <summary>
        /// The selected region
        /// </summary>
        public Region SelectedRegion
        {
            get { return (Region)GetValue(SelectedRegionProperty); }
            set
            {
                if (SelectedRegion == value)
                    return;

                // The change callback reloads the product and the default profile before SelectedRegion
                // is raised, so its listeners already see the new profile list and selection.
                SetValue(SelectedRegionProperty, value);
            }
        } 

        /// <summary>
        /// Versions of the ACA/Autocad to work with
        /// </summary>
        List<int> m_AcadProductVersions = null;
        public List<int> AcadProductVersions
        {
            get { return m_AcadProductVersions; }
            set 
            {
                // Setting the versions does not reload the product. LoadAcadProductInfo reads this
                // list when the region changes, so it must be set before SelectedRegion to take
                // effect.
                m_AcadProductVersions = value;
                NotifyPropertyChanged("AcadProductVersions");
            }
        }

        /// <summary>
        /// The associated settings for the Region
        /// </summary>
        private RegionalSettings m_RegionalSettings = null;
        public RegionalSettings RegionalSettingsAssociated
        {
            get { return m_RegionalSettings; }
            set
            {
                if (m_RegionalSettings == value)
                    return;

                m_RegionalSettings = value;
                NotifyPropertyChanged("RegionalSettingsAssociated");
            }
        }

        /// <summary>
        /// The selected AutocadProfile
        /// </summary>
        private AcadProfileInfo m_SelectedAcadProfileInfo = null;
        public AcadProfileInfo SelectedAcadProfileInfo
        {
            get { return m_SelectedAcadProfileInfo; }
            set
            {
                if (m_SelectedAcadProfileInfo == value)
                    return;

                m_SelectedAcadProfileInfo = value;
                NotifyPropertyChanged("SelectedAcadProfileInfo");
            }
        }

        /// <summary>
        /// The Autocad profiles
        /// </summary>
        private ObservableCollection<AcadProfileInfo> m_ocAcadProfileInfo = new ObservableCollection<AcadProfileInfo>();
        public ObservableCollection<AcadProfileInfo> AutocadProfileInfos
        {
            get 
            {
                // Each read builds a new collection, so adding to it leaves the product's profiles
                // unchanged. It is empty when no product or no profile dictionary exists. Bindings
                // refresh when "AutocadProfileInfos" is raised.
                ObservableCollection<AcadProfileInfo> oc = new ObservableCollection<AcadProfileInfo>();

                if (m_AcadProductInfo == null || m_AcadProductInfo.AcadProfiles == null)
                    return oc;

                oc = new ObservableCollection<AcadProfileInfo>(m_AcadProductInfo.AcadProfiles.Values);
                return oc;
            }
        }

        /// <summary>
        /// The min width of the labels
        /// </summary>
        private double m_dMinLabelWidth = 0;
        public double MinLabelWidth
        {
            get { return m_dMinLabelWidth; }
            set 
            {
                if (m_dMinLabelWidth == value)
                    return;

                m_dMinLabelWidth = value;
                NotifyPropertyChanged("MinLabelWidth");
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ACAProfileSelectorUCVM()
        {
        }

        /// <summary>
        /// Method to select the default user profile taking into account the selected Region, Language, etc...
        /// </summary>
        private void SelectDefaultProfile()
        {
            if (SelectedRegion == null)
                return;

            // A missing region or missing region settings leaves the current selection as it is.
            RegionSettings rs = RegionalSettingsAssociated != null ? RegionalSettingsAssociated.GetRegionSettingsByName(SelectedRegion.Name) : null;
            if (rs == null)
                return;

            if (AutocadProductInfo == null)
                return;

            // The region's own default profile is preferred. Only if the product has no profile of
            // that name does the first entry of AcadProfiles become the selection.
            SelectedAcadProfileInfo = rs != null ? AutocadProductInfo.GetAcadProfileInfo(rs.DefaultProfile) : null;
            if (SelectedAcadProfileInfo != null)
                return;

            if (AutocadProductInfo.AcadProfiles == null || AutocadProductInfo.AcadProfiles.Count == 0)
                return;

            if (SelectedAcadProfileInfo == null)
                SelectedAcadProfileInfo = AutocadProductInfo.AcadProfiles.Values.First();
        }

        /// <summary>
        /// Method to load the AcadProductInfo associated
        /// </summary>
        private void LoadAcadProductInfo()
        {
            // A null product keeps the previous product and selection, and nothing is raised.
            AcadProductInfo api = ProductAcadVersionManager.Instance.GetMajorAcadProductForVersions(AcadProductVersions, false);
            if (api == null)
                return;

            // this method will initialize the profiles available for the current region/language
            if (api.AcadProfiles == null)
                api.InitializeAcadProfileInfo();

            // by default if no profiles found, create the default one
            if (api.AcadProfiles.Count == 0)
            {
                // LoadAcadProductInfo adds a profile named "Default" when none is found, so a
                // loaded product always offers at least one profile.
                AcadProfileInfo ap = new AcadProfileInfo(m_strDefaultProfileName, "");
                api.AcadProfiles.Add(ap.ProfileName, ap);
            }

            // The field is assigned before the notifications so that bound getters read the new
            // product.
            m_AcadProductInfo = api;
            
            NotifyPropertyChanged("ProductNameAndVersionLabel");
            NotifyPropertyChanged("AutocadProductInfo");
            NotifyPropertyChanged("AutocadProfileInfos");

            // The default profile is selected last, after the profiles exist. This replaces
            // whatever profile was selected for the previous region.
            SelectDefaultProfile();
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
