using System.ComponentModel;

namespace zenraVio.Licensing
{
    /// <summary>
    /// An office package with a selection flag for lists the user ticks.
    /// </summary>
    public class OfficePackageWrapper : INotifyPropertyChanged
    {
        private OfficePackage m_OfficePackage;
        private bool m_bIsSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public OfficePackage OfficePackageAssociated { get { return m_OfficePackage; } }

        public bool IsSelected
        {
            get { return m_bIsSelected; }
            set
            {
                // Assigning the current value returns early, so bindings get no redundant
                // PropertyChanged.
                if (m_bIsSelected == value)
                    return;
                m_bIsSelected = value;
                // Null when nothing is subscribed; the name passed must match the property for
                // bindings to refresh.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
            }
        }

        /// <summary>
        /// Sets the field directly, so the initial selection raises no PropertyChanged.
        /// </summary>
        public OfficePackageWrapper(OfficePackage officePackage, bool bIsSelected)
        {
            m_OfficePackage = officePackage;
            m_bIsSelected = bIsSelected;
        }
    }
}
