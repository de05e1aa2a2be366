/*
 * Holds one customer record: a numeric id, name, password, file key, site-license flag, free-text
 * contact fields, and the linked user type, city and office. Most values can be set only through a
 * constructor. Assigning Name raises PropertyChanged, so bound views refresh; the HasSiteLicense
 * setter and ModifyCustomerId change state without any notification. The short constructor parses
 * the id from text and leaves the remaining fields at their defaults, while the long one fills
 * every field. ToString returns the name, so lists and combo boxes show customers by name.
 */
using System;
using zenraVio.DataBase;
using zenraVio.Licensing;
using System.ComponentModel;
using zenraVio.Locations;


namespace zenraVio.Users
{
    /// <summary>
    /// For serialization to succeed, the UserType, GalvatecOffice and City objects this instance
    /// references must be serializable as well.
    /// </summary>
    [Serializable]
    public class Customer : INotifyPropertyChanged
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion


        #region Variables

        /// <summary>
        /// -1 marks an id that was never set or could not be parsed.
        /// </summary>
        private int m_iCustomerId = -1;
        private string m_strName = "";
        private string m_strPassword = "";
        private string m_strFileKey = "";
        private bool m_bHasSiteLicense = false;

        private string m_strContact = "";
        private string m_strAddresses = "";
        private string m_strPhoneNumbers = "";
        private string m_strMailAddresses = "";
        private string m_strAdditionalInfo = "";

        private UserType m_UserType = null;
        private GalvatecOffice m_Office = null;
        private City m_City = null;
        #endregion


        #region Properties
        public int CustomerId
        {
            get
            {
                return m_iCustomerId;
            }
        }

        public string Name
        {
            get
            {
                return m_strName;
            }
            set
            {
                m_strName = value;
                NotifyPropertyChanged("Name");
            }
        }

        public string Password
        {
            get
            {
                return m_strPassword;
            }
        }

        public string FileKey
        {
            get
            {
                return m_strFileKey;
            }
        }

        public bool HasSiteLicense
        {
            get
            {
                return m_bHasSiteLicense;
            }
            set
            {
                m_bHasSiteLicense = value;
            }
        }

        public string Contact
        {
            get
            {
                return m_strContact;
            }
        }

        public string Addresses
        {
            get
            {
                return m_strAddresses;
            }
        }

        public string PhoneNumbers
        {
            get
            {
                return m_strPhoneNumbers;
            }
        }

        public string MailAddresses
        {
            get
            {
                return m_strMailAddresses;
            }
        }

        public string AdditionalInfo
        {
            get
            {
                return m_strAdditionalInfo;
            }
        }

        public UserType UserTypeAssociated
        {
            get
            {
                return m_UserType;
            }
        }

        public GalvatecOffice Office
        {
            get
            {
                return m_Office;
            }
        }

        public City CityAssociated
        {
            get
            {
                return m_City;
            }
        }
        #endregion


        /// <summary>
        /// Only id, name and file key are filled here; password, contact fields and the linked
        /// objects keep their empty or null defaults.
        /// </summary>
        public Customer(string strCustomerId, string strName, string strFileKey)
        {
            try
            {
                // "42" gives 42. Text such as "abc", or a number outside the Int32 range, throws
                // and is caught below, which leaves -1. A null string gives 0, because
                // Convert.ToInt32 returns 0 for null.
                m_iCustomerId = System.Convert.ToInt32(strCustomerId);
            }
            catch (Exception)
            {
                m_iCustomerId = -1;
            }

            // Assigning through the property raises PropertyChanged, but no handler can have
            // subscribed yet during construction.
            Name = strName;
            m_strFileKey = strFileKey;
        }

        /// <summary>
        /// Fills every field in one call; the references are stored as given and may be null.
        /// </summary>
        public Customer(int iCustomerId, string strName, string strPassword, string strFileKey, bool bHasSiteLicense, string strContact, string strAddresses, string strPhoneNumbers, string strMailAddresses, string strAdditionalInfo, UserType userType, City city, GalvatecOffice office)
        {
            m_iCustomerId = iCustomerId;
            Name = strName;
            m_strPassword = strPassword;
            m_strFileKey = strFileKey;
            m_bHasSiteLicense = bHasSiteLicense;
            m_strContact = strContact;
            m_strAddresses = strAddresses;
            m_strPhoneNumbers = strPhoneNumbers;
            m_strMailAddresses = strMailAddresses;
            m_strAdditionalInfo = strAdditionalInfo;
            
            m_UserType = userType;
            m_Office = office;
            m_City = city;
        }


        /// <summary>
        /// Replaces the id directly and raises no PropertyChanged, so listeners are not told of the
        /// change.
        /// </summary>
        public void ModifyCustomerId(int iNewId)
        {
            m_iCustomerId = iNewId;
        }


        public override string ToString()
        {
            return m_strName;
        }


        public void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            // Returns early when nothing has subscribed; invoking a null event would throw
            // NullReferenceException.
            if (this.PropertyChanged == null)
            {
                return;
            }
            this.PropertyChanged(this, args);
        }

        public void NotifyPropertyChanged(string strPropertyName)
        {
            // Null or empty names are dropped, so this method cannot raise the conventional "all
            // properties changed" notification that an empty name signals.
            if (string.IsNullOrEmpty(strPropertyName))
            {
                return;
            }
            OnPropertyChanged(new PropertyChangedEventArgs(strPropertyName));
        }
    }
}
