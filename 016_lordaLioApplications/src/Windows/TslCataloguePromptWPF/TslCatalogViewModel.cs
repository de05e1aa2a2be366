using System;
using System.ComponentModel;
using System.Windows.Input;
using lordaLio.BraneFen;
using lordaLio.WPFUtils;

namespace lordaLio.Applications.Windows.TslCataloguePromptWPF
{
    /// <summary>
    /// View model of TslCataloguePrompt: the catalogue shown and the entry chosen in it.
    /// </summary>
    public class TslCatalogViewModel : INotifyPropertyChanged
    {
        private TslCatalogue catalogue;
        private TslCatalogueEntry currentCatalogueEntry;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when the user asks to add a catalogue entry; the prompt passes it on as its Adding routed event.
        /// </summary>
        public event Action Adding;

        /// <summary>
        /// Bound to the prompt's add button; raises Adding.
        /// </summary>
        public ICommand AddCommand { get; }

        public TslCatalogViewModel()
        {
            AddCommand = new Command(() => Adding?.Invoke());
        }

        public TslCatalogue Catalogue
        {
            get { return catalogue; }
            set
            {
                if (catalogue == value)
                    return;
                catalogue = value;
                OnPropertyChanged(nameof(Catalogue));
            }
        }

        public TslCatalogueEntry CurrentCatalogueEntry
        {
            get { return currentCatalogueEntry; }
            set
            {
                if (currentCatalogueEntry == value)
                    return;
                currentCatalogueEntry = value;
                OnPropertyChanged(nameof(CurrentCatalogueEntry));
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
