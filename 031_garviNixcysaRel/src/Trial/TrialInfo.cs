using System.Collections.ObjectModel;
using System.ComponentModel;
using garviNix.cysaRel.Packs;

namespace garviNix.cysaRel.Trial
{
    /// <summary>
    /// The trial packages shown to the user, for binding.
    /// </summary>
    public class TrialInfo : INotifyPropertyChanged
    {
        private ObservableCollection<PackData> m_PackDataCol = new ObservableCollection<PackData>();

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<PackData> PackDataCol
        {
            get { return m_PackDataCol; }
            // Replacing the collection notifies bindings. Changes inside it are raised by
            // ObservableCollection itself.
            set { m_PackDataCol = value; OnPropertyChanged(nameof(PackDataCol)); }
        }

        public void NotifySelectAnyPackageToolTipVisbility()
        {
            // The name must equal the binding path exactly, spelled as here.
            OnPropertyChanged("SelectAnyPackageToolTipVisbility");
        }

        private void OnPropertyChanged(string strName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strName));
        }
    }
}
