/*
 * Holds one device's registration record (name, fingerprint, registration and last access times,
 * and an action) and reports edits to data-binding listeners. Each setter returns early when the
 * new value equals the stored one, so events fire only on real changes. Changing the action also
 * raises a static event shared by all instances, after the per-instance PropertyChanged
 * notification.
 */
using evmeLin.Utilities;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace evmeLin.Security
{
    public class DeviceRegistration : INotifyPropertyChanged
    {
        /// <summary>
        /// Handlers receive the instance whose action changed, because a static event has no object
        /// of its own to pass as the sender.
        /// </summary>
        public delegate void RegistrationActionChangedDel(DeviceRegistration deviceRegistration);
        public static event RegistrationActionChangedDel RegistrationActionChanged;
        private string _name = "";
        private string _fingerprint = "";
        /// <summary>
        /// Converting a null string yields DateTime.MinValue, so both dates start at that value
        /// until they are set.
        /// </summary>
        private DateTime _registrationDate = Convert.ToDateTime((string?)null);
        private DateTime _lastAccessDate = Convert.ToDateTime((string?)null);
        private RegistrationAction _registrationAction;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name == value)
                    return;
                _name = value;
                NotifyPropertyChanged();
            }
        }
        public string Fingerprint 
        { 
            get 
            { 
                return _fingerprint; 
            }
            
            set 
            {
                if (_fingerprint == value)
                    return;
                _fingerprint = value;
                NotifyPropertyChanged();
            } 
        }
        public DateTime RegistrationDate 
        { 
            get 
            { 
                return _registrationDate; 
            } 
            set 
            {
                if (_registrationDate == value)
                    return;
                _registrationDate = value;
                NotifyPropertyChanged();
            } 
        }
        public DateTime LastAccessDate 
        { 
            get 
            { 
                return _lastAccessDate; 
            } 
            set 
            {
                if (_lastAccessDate == value)
                    return;
                _lastAccessDate = value;
                NotifyPropertyChanged();

            } 
        }
        public RegistrationAction RegistrationAction 
        { 
            get 
            { 
                return _registrationAction; 
            } 
            set 
            {
                if (_registrationAction == value)
                    return;
                _registrationAction = value;
                NotifyPropertyChanged();
                // Raised after PropertyChanged, so instance listeners have already been told of
                // the new value; any subscriber here receives changes from every registration
                // object.
                RegistrationActionChanged?.Invoke(this);
            } 
        }
        /// <summary>
        /// CallerMemberName supplies the calling property's name, for example "Fingerprint" when
        /// called from that setter, so setters need not pass it.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string? strPropertyName = null)
        {
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
        }
    }
}
