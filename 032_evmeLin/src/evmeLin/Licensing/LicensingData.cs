using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;
using evmeLin.Security;
using evmeLin.Utilities;

namespace evmeLin.Licensing
{
    /// <summary>
    /// Represents licensing data
    /// </summary>
    public class LicensingData : INotifyPropertyChanged
    {
        #region Private Properties
        private int _numOfClientDevicesAllowed;
        private Dictionary<string, DeviceRegistration> _dicDeviceRegistrations = new Dictionary<string, DeviceRegistration>();
        private ObservableCollection<DeviceRegistration> _ocDeviceRegistrations = new ObservableCollection<DeviceRegistration>();

        // Events the INotifyPropertyChanged interface
        public event PropertyChangedEventHandler? PropertyChanged;
        #endregion

        #region Public Properties
        /// <summary>
        /// The number of client devices allowed as read from the licensing data
        /// </summary>
        public int NumberOfClientDevicesAllowed
        {
            get { return _numOfClientDevicesAllowed; }
            set
            {
                // Returning early on an equal value avoids raising three notifications for no
                // change.
                if (_numOfClientDevicesAllowed == value)
                {
                    return;
                }

                _numOfClientDevicesAllowed = value;
                NotifyPropertyChanged();

                //
                // Updated dependent member accordingly
                NotifyPropertyChanged(nameof(NumberOfClientDevicesUsed));
                // NotUsed is Allowed minus the registered count and is not clamped. With 3 allowed
                // and 5 registered it reads -2.
                NotifyPropertyChanged(nameof(NumberOfClientDevicesNotUsed));

            }
        }
        /// <summary>
        /// The number of client devices already used so far
        /// </summary>
        public int NumberOfClientDevicesUsed
        {
            // This is property is updated by the DeviceRegistrations and DeviceRegistrationsObCol properties
            get { return _dicDeviceRegistrations == null ? 0 : _dicDeviceRegistrations.Count; }
        }
        /// <summary>
        /// The number of client devices not being used so far
        /// </summary>
        public int NumberOfClientDevicesNotUsed
        {
            // This is property is updated by the DeviceRegistrations and DeviceRegistrationsObCol properties
            get { return _dicDeviceRegistrations == null ? NumberOfClientDevicesAllowed : NumberOfClientDevicesAllowed - _dicDeviceRegistrations.Count; }
        }
        /// <summary>
        /// The list of devices currently registered
        /// </summary>
        public Dictionary<string, DeviceRegistration>? DeviceRegistrations
        {
            get { return _dicDeviceRegistrations; }
            set
            {
                // This is a reference comparison, so assigning the same dictionary after editing
                // it in place raises nothing. SyncDeviceRegistrations is what re-raises the counts
                // and the list.
                if (_dicDeviceRegistrations == value)
                {
                    return;
                }

                _dicDeviceRegistrations = value;

                //
                // Updated dependent member accordingly
                UpdateDeviceRegistrationsObCol();
                // Only DeviceRegistrations is announced here. The counts and
                // DeviceRegistrationsObCol change without a notification of their own.
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// An observable collection of the devices currently registered
        /// </summary>
        public ObservableCollection<DeviceRegistration>? DeviceRegistrationsObCol
        {
            get { return _ocDeviceRegistrations; }
            set
            {
                if (_ocDeviceRegistrations == value)
                {
                    return;
                }

                _ocDeviceRegistrations = value;

                //
                // Updated dependent member accordingly
                UpdateDeviceRegistrations();
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// The DeviceRegistrations to be removed, if any
        /// </summary>
        public Dictionary<string, DeviceRegistration>? DeviceRegistrationsToUnregister 
        {
            get => GetDeviceRegistrationsToUnregister();
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        public LicensingData()
        {
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// The list of devices currently registered as a Dictionary (a hashmap like object)
        /// </summary>
        private void UpdateDeviceRegistrationsObCol()
        {
            // Starting from an empty collection means a null dictionary still leaves a non-null,
            // empty list for binding.
            _ocDeviceRegistrations = new ObservableCollection<DeviceRegistration>();

            if (_dicDeviceRegistrations != null)
            {
                //
                // Update accordingly
                _ocDeviceRegistrations = new ObservableCollection<DeviceRegistration>(_dicDeviceRegistrations.Values);
            }
        }
        /// <summary>
        /// The list of devices currently registered as an observable collection in which each entry is a DeviceRegistration object
        /// </summary>
        private void UpdateDeviceRegistrations()
        {
            // Starting from an empty dictionary means a null collection leaves the counts at zero
            // used.
            _dicDeviceRegistrations = new Dictionary<string, DeviceRegistration>();

            if (_ocDeviceRegistrations != null)
            {
                //
                // Update accordingly
                _dicDeviceRegistrations = _ocDeviceRegistrations.ToDictionary(dr => dr.Fingerprint);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Updates both NumberOfClientDevicesAllowed and DeviceRegistrationsObCol accordingly, as these properties are bound to UI elements
        /// </summary>
        public void SyncDeviceRegistrations()
        {
            NotifyPropertyChanged(nameof(NumberOfClientDevicesAllowed));
            NotifyPropertyChanged(nameof(NumberOfClientDevicesUsed));
            NotifyPropertyChanged(nameof(NumberOfClientDevicesNotUsed));
            // Rebuilds the bound collection from the dictionary, replacing the instance. Entries
            // that exist only in the old collection are dropped.
            UpdateDeviceRegistrationsObCol();
            NotifyPropertyChanged(nameof(DeviceRegistrationsObCol));
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Retrieves the list of devices to unregister
        /// </summary>
        /// <returns>Returns the list of devices to unregister</returns>
        private Dictionary<string, DeviceRegistration>? GetDeviceRegistrationsToUnregister()
        {
            // A new dictionary is built on every read and is never null. It is empty when nothing
            // is registered or nothing is flagged.
            Dictionary<string, DeviceRegistration> dicDeviceRegistrationsToUnregister = new Dictionary<string, DeviceRegistration>();

            if (_ocDeviceRegistrations == null || _ocDeviceRegistrations.Count == 0)
            {
                return dicDeviceRegistrationsToUnregister;
            }

            // Reads the observable collection, not the dictionary, so flags set on bound items
            // count here. A Fingerprint repeated among the flagged entries throws.
            dicDeviceRegistrationsToUnregister = _ocDeviceRegistrations
                .Where(dr => dr.RegistrationAction == RegistrationAction.Unregister)
                .ToDictionary(dr => dr.Fingerprint);

            return dicDeviceRegistrationsToUnregister;
        }
        /// <summary>
        /// Notifies a change on a property with the provided name
        /// </summary>
        /// <param name="strPropertyName">The name of the property to notify has changed</param>
        protected void NotifyPropertyChanged([CallerMemberName] string? strPropertyName = null)
        {
            // With no subscribers there is nothing to raise.
            if (PropertyChanged == null)
            {
                return;
            }

            PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
        }
        #endregion

    }
}
