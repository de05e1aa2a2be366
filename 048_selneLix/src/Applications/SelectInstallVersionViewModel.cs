/*
 * Holds a product and a chosen download location for a version-selection view, raising
 * PropertyChanged so bound views refresh. Assigning a new product clears the selection and
 * announces the product and both location lists. Reading the release list then picks a default
 * location and marks it as the current version, so that getter changes state.
 */
using System.Collections.Generic;
using System.ComponentModel;
using zenraVio;
using zenraVio.Applications;

namespace selneLix.Applications;

public class SelectInstallVersionViewModel : INotifyPropertyChanged
{
    public WebProduct WebProductAssociated
    {
        get => m_WebProduct;
        set
        {
            if (m_WebProduct == value)
                return;

            m_WebProduct = value;
            // Clearing the selection lets the release-list getter choose a fresh default for the
            // new product on its next read.
            SelectedDownloadLocation = null;

            OnPropertyChanged(nameof(WebProductAssociated));
            OnPropertyChanged(nameof(DownloadLocations));
            OnPropertyChanged(nameof(ReleaseAndServiceReleaseDownloadLocations));
        }
    }

    public List<CDownloadLocation> DownloadLocations => WebProductAssociated?.DownloadLocationsList;

    public List<CDownloadLocation> ReleaseAndServiceReleaseDownloadLocations {
        get {
            List<CDownloadLocation> downloadLocations = WebProductAssociated?.ReleaseAndServiceReleaseDownloadLocations;
            // Picks only when nothing is selected, so an existing choice survives later reads; the
            // setter raises PropertyChanged from inside this getter.
            if (SelectedDownloadLocation == null) {
                SelectedDownloadLocation = CDownloadLocationManager.Instance.GetMajorDownloadLocation(downloadLocations);
                SelectedDownloadLocation.SetAsCurrentVersion();
            }

            return downloadLocations;
        }
    }

    public CDownloadLocation SelectedDownloadLocation
    {
        get => m_SelectedDownloadLocation;
        set
        {
            if (m_SelectedDownloadLocation == value)
                return;

            m_SelectedDownloadLocation = value;

            OnPropertyChanged(nameof(SelectedDownloadLocation));
        }
    }
    public SelectInstallVersionViewModel()
    {
    }

    protected void OnPropertyChanged(string strPropertyName)
    {
        // Null or empty names are dropped instead of raised.
        if (string.IsNullOrEmpty(strPropertyName))
            return;

        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strPropertyName));
    }
    public event PropertyChangedEventHandler PropertyChanged;
    private WebProduct m_WebProduct;
    private CDownloadLocation m_SelectedDownloadLocation;
}
