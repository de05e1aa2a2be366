/*
 * Holds one selectable flag that tells data-bound controls when it changes. Setting IsSelected to
 * a new value stores it and raises PropertyChanged with the property name through
 * NotifyPropertyChanged; setting the same value raises nothing.
 */
using System;
using System.ComponentModel;

namespace zenraVio.Selection
{
    /// <summary>
    /// It is used to enable a dataTable in the Form Configurator
    /// https://social.msdn.microsoft.com/Forums/vstudio/en-US/f50e01d4-f43f-47e9-8db6-c05de6f02803/c-data-bind-a-checkbox-to-a-datagridview?forum=winformsdatacontrols
    /// </summary>
    [Serializable]
    public class Selector : INotifyPropertyChanged
    {
        //--------------- Attributes -------------------------

        private bool m_bIsSelected;

        //--------------- Event and Delegates -------------------------
        public event PropertyChangedEventHandler PropertyChanged;

        //--------------- Properties -------------------------
        public bool IsSelected
        {
            get { return m_bIsSelected; }
            set
            {
                // Returning on an equal value keeps listeners from being told about a change that
                // did not happen.
                if (m_bIsSelected == value)
                {
                    return;
                }

                m_bIsSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        //--------------- Methods -------------------------
        public Selector()
        {
        }
        
        //--------------- Methods -------------------------
        public Selector(bool bIsSelected)
        {
            // Sets the field directly, so building with an initial value raises no event.
            m_bIsSelected = bIsSelected;
        }

        //--------------- Methods -------------------------
        public void NotifyPropertyChanged(string strPropertyName)
        {
            // An empty name or a missing subscriber ends the call quietly, so it never throws on a
            // null event.
            if (String.IsNullOrEmpty(strPropertyName)) { return; }
            if (PropertyChanged == null) { return; }

            PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
        }
    }
}
