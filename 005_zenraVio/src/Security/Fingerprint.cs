/*
 * Holds one license fingerprint record: customer, computer, AutoCAD, product and expiration data,
 * shown as properties grouped by Category and mostly marked read-only for a property grid. The
 * constructors fill the fields directly through the two SetAdditionalFingerprintData overloads, so
 * building an object raises no change notification. They either load the License object by id
 * through LicensesManager or take a License instance as given. Expiration date and week count are
 * converted into each other by DateManager through the static helpers at the end. After
 * construction, most setters that receive a new value go through OnPropertyChanged, which notifies
 * listeners and marks the object, and separately the expiration date, as Modified.
 */
using zenraVio.Applications;
using zenraVio.Licensing;
using zenraVio.Users;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace zenraVio.Security
{
    /// <summary>
    /// Implements INotifyPropertyChanged so bound views refresh. The two custom events below carry
    /// both the old and the new value, which PropertyChanged cannot.
    /// </summary>
    public class Fingerprint : INotifyPropertyChanged
    {
        /// <summary>
        /// Signature for LicenseIdChanged. When the event is raised from an id-based constructor,
        /// the old id is -1 because the field starts at -1.
        /// </summary>
        public delegate void LicenseIdChangedDelegate(int iOldLicenseId, int iNewLicenseId);
        public delegate void CustomerChangedDelegate(Customer oldCustomer, Customer newCustomer);

        /// <summary>
        /// Raised by the LicenseId setter and once by the id-based constructor. That constructor
        /// attaches UpdateLicenseInformation to this event, so m_License follows the id.
        /// </summary>
        public event LicenseIdChangedDelegate LicenseIdChanged;
        /// <summary>
        /// Raised with the old and new customer by the CustomerAssociatedToCusNameOrLicId setter.
        /// The first SetAdditionalFingerprintData overload raises it with null as the old value.
        /// </summary>
        public event CustomerChangedDelegate AssociatedCustomerChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OnPropertyChanged upper-cases both sides before comparing, so this matches the
        /// "ExpirationDate" string passed by that property's setter.
        /// </summary>
        private static string m_strExpirationDatePropertyName = "EXPIRATIONDATE";
        public static string ExpirationDatePropertyName { get => m_strExpirationDatePropertyName; }

        /// <summary>
        /// Set either by UpdateLicenseInformation from the id or directly by the License-taking
        /// constructors. It is null when the id is below 1.
        /// </summary>
        private zenraVio.Licensing.License m_License;
        private Product m_Product;
        private bool m_bIsLite;
        private bool m_bHasSiteLicense;
        private Customer m_CustomerAssociatedToCusNameOrLicId;

        /// <summary>
        /// Both ids stay at -1 until a constructor or setter assigns one; UpdateLicenseInformation
        /// treats anything below 1 as no license.
        /// </summary>
        private int m_iFPSId = -1;
        private int m_iLicenseId = -1;

        private string m_strCustomerName = "";
        private string m_strMailAddress = "";
        private string m_strAutoCadSN = "";
        private string m_strComputerName = "";
        private string m_strComputerOS = "";
        private string m_strUserName = "";
        private string m_strContact = "";
        private string m_strPhoneNumbers = "";
        private string m_strOrderId = "";
        private string m_strRequestCode = "";
        private string m_strAuthorizationCode = "";
        /// <summary>
        /// Convert.ToDateTime on null yields DateTime.MinValue, so both dates start at the minimum
        /// value rather than at the current time.
        /// </summary>
        private DateTime m_dtExpirationDate = Convert.ToDateTime(null);
        private string m_strStatus = "";
        private string m_strGeneratorCVolSN = "";
        private DateTime m_dtGeneratorTime = Convert.ToDateTime(null);
        private string m_strCVolumeSerialNumber = "";
        private string m_strAutoCadVersion = "";
        private string m_strGalvatecVersion = "";
        /// <summary>
        /// This empty list is replaced by whatever list reference a constructor passes, which may
        /// be null; IsHardwareKeyAssociatedToFP and GetAllowedModulesAsAStringOfOneLinePerModule
        /// check for null before use.
        /// </summary>
        private List<string> m_lstHardwareKeys = new List<string>();
        /// <summary>
        /// Stays at -1 until a constructor stores a passed or computed week count.
        /// </summary>
        private int m_iWeeks = -1;
        private string m_strLastVersionAllowed = "";
        private string m_strAutodeskRequestCode = "";
        private string m_strAutodeskActivationCode = "";
        private List<string> m_lstAllowedModules = new List<string>();
        /// <summary>
        /// Both states start Unchanged and are switched to Modified only inside OnPropertyChanged;
        /// nothing in this class sets them back.
        /// </summary>
        private ObjectState m_ExpirationDateObjectState = ObjectState.Unchanged;
        private ObjectState m_ObjectState = ObjectState.Unchanged;

        [ReadOnly(true)]
        [Category("FingerPrint")]
        public int FPSId
        {
            get { return m_iFPSId; }
            set
            {
                // Equal values return early, so no notification is raised and the object is not
                // marked Modified. The other setters use the same guard.
                if (m_iFPSId == value) return;

                m_iFPSId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("FPSId"));
            }
        }
        
        [ReadOnly(true)]
        [Category("License")]
        public int LicenseId
        {
            get { return m_iLicenseId; } 
            set
            {
                if (m_iLicenseId == value) return;

                // The old id is kept so handlers such as UpdateLicenseInformation receive both
                // values. LicenseIdChanged fires before PropertyChanged, so when that handler is
                // attached, m_License already matches the new id by the time bound views refresh.
                int iOldId = m_iLicenseId;
                m_iLicenseId = value;
                if (LicenseIdChanged != null) LicenseIdChanged(iOldId, value);

                OnPropertyChanged(new PropertyChangedEventArgs("LicenseId"));
            }
        }

        /// <summary>
        /// Has no setter. It changes only through UpdateLicenseInformation or the License-taking
        /// constructors.
        /// </summary>
        [ReadOnly(true)]
        [Category("License")]
        public zenraVio.Licensing.License LicenseAssociated { get => m_License; }

        [ReadOnly(true)]
        [Category("License")]
        public bool IsLite
        {
            get { return m_bIsLite; }
            set
            {
                if (m_bIsLite == value) return;

                m_bIsLite = value;
                OnPropertyChanged(new PropertyChangedEventArgs("IsLite"));
            }
        }
                
        [ReadOnly(true)]
        [Category("Client")]
        public string CustomerName
        {
            get { return m_strCustomerName; }
            set
            {
                if (m_strCustomerName == value) return;

                m_strCustomerName = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CustomerName"));
            }
        }

        [ReadOnly(true)]
        [Category("Client")]
        public string MailAddress
        {
            get { return m_strMailAddress; }
            set
            {
                if (m_strMailAddress == value) return;

                m_strMailAddress = value;
                OnPropertyChanged(new PropertyChangedEventArgs("MailAddress"));
            }
        }

        [ReadOnly(true)]
        [Category("AutoCAD")]
        public string AutoCadSN
        {
            get { return m_strAutoCadSN; }
            set
            {
                if (m_strAutoCadSN == value) return;

                m_strAutoCadSN = value;
                OnPropertyChanged(new PropertyChangedEventArgs("AutoCadSN"));
            }
        }

        [ReadOnly(true)]
        [Category("Computer")]
        public string ComputerName
        {
            get { return m_strComputerName; }
            set
            {
                if (m_strComputerName == value) return;

                m_strComputerName = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ComputerName"));
            }
        }

        [ReadOnly(true)]
        [Category("Computer")]
        public string ComputerOS
        {
            get { return m_strComputerOS; }
            set
            {
                if (m_strComputerOS == value) return;

                m_strComputerOS = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ComputerOS"));
            }
        }

        [ReadOnly(true)]
        [Category("Computer")]
        public string UserName
        {
            get { return m_strUserName; }
            set
            {
                if (m_strUserName == value) return;

                m_strUserName = value;
                OnPropertyChanged(new PropertyChangedEventArgs("UserName"));
            }
        }

        /// <summary>
        /// Contact and PhoneNumbers have no setter and are filled only by the longer constructors;
        /// they feed CustomerInformation.
        /// </summary>
        [ReadOnly(true)]
        [Category("Client")]
        public string Contact { get => m_strContact; }

        [ReadOnly(true)]
        [Category("Client")]
        public string PhoneNumbers { get => m_strPhoneNumbers; }

        [ReadOnly(true)]
        [Category("License")]
        public string OrderId
        {
            get { return m_strOrderId; }
            set
            {
                if (m_strOrderId == value) return;

                m_strOrderId = value;
                OnPropertyChanged(new PropertyChangedEventArgs("OrderId"));
            }
        }

        [ReadOnly(true)]
        [Category("License")]
        public string RequestCode { get => m_strRequestCode; }

        [ReadOnly(true)]
        [Category("License")]
        public string AuthorizationCode
        {
            get { return m_strAuthorizationCode; }
            set
            {
                if (m_strAuthorizationCode == value) return;

                m_strAuthorizationCode = value;
                OnPropertyChanged(new PropertyChangedEventArgs("AuthorizationCode"));
            }
        }

        /// <summary>
        /// Unlike most properties here it carries no ReadOnly attribute, so a property grid lets
        /// the user edit it. A change also marks ExpirationDateObjectState Modified through
        /// OnPropertyChanged. It is virtual, so a subclass may override it.
        /// </summary>
        [Category("FingerPrint")]
        public virtual DateTime ExpirationDate
        {
            get { return m_dtExpirationDate; }
            set
            {
                if (m_dtExpirationDate == value) return;

                m_dtExpirationDate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ExpirationDate"));
            }
        }

        /// <summary>
        /// Has no setter and is set only at construction.
        /// </summary>
        [ReadOnly(true)]
        [Category("FingerPrint")]
        public string Status { get => m_strStatus;}

        [ReadOnly(true)]
        [Category("Fingerprint Generator")]
        public string GeneratorCVolSN
        {
            get { return m_strGeneratorCVolSN; }
            set
            {
                if (m_strGeneratorCVolSN == value) return;

                m_strGeneratorCVolSN = value;
                OnPropertyChanged(new PropertyChangedEventArgs("GeneratorCVolSN"));
            }
        }

        /// <summary>
        /// Has no setter. The constructors use this generator time as the starting point when
        /// converting between weeks and the expiration date.
        /// </summary>
        [ReadOnly(true)]
        [Category("Fingerprint Generator")]
        public DateTime GeneratorTime { get => m_dtGeneratorTime; }

        [ReadOnly(true)]
        [Category("Computer")]
        public string CVolumeSerialNumber 
        {
            get { return m_strCVolumeSerialNumber; }
            set
            {
                if (m_strCVolumeSerialNumber == value) return;

                m_strCVolumeSerialNumber = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CVolumeSerialNumber"));
            }
        }

        /// <summary>
        /// Shown with the ObjectListViewer editor. The setter compares list references, so
        /// assigning an equal but different list notifies, while Add or Remove on the current list
        /// raises nothing.
        /// </summary>
        [Category("Computer")]
        [Editor(typeof(zenraVio.Property.ObjectListViewer), typeof(UITypeEditor))]
        [Browsable(true)]
        public List<string> HardwareKeys
        {
            get { return m_lstHardwareKeys; }
            set
            {
                if (m_lstHardwareKeys == value) return;

                m_lstHardwareKeys = value;
                OnPropertyChanged(new PropertyChangedEventArgs("HardwareKeys"));
            }
        }

        [ReadOnly(true)]
        [Category("AutoCAD")]
        public string AutoCadVersion
        {
            get { return m_strAutoCadVersion; }
            set
            {
                if (m_strAutoCadVersion == value) return;

                m_strAutoCadVersion = value;
                OnPropertyChanged(new PropertyChangedEventArgs("AutoCadVersion"));
            }
        }

        [ReadOnly(true)]
        [Category("AutoCAD")]
        public string AutodeskRequestCode
        {
            get { return m_strAutodeskRequestCode; }
            set
            {
                if (m_strAutodeskRequestCode == value) return;

                m_strAutodeskRequestCode = value;
                OnPropertyChanged(new PropertyChangedEventArgs("AutodeskRequestCode"));
            }
        }

        [ReadOnly(true)]
        [Category("Product")]
        public Product ProductAssociated 
        { 
            // m_Product is assigned only by constructors that take a Product.
            get { return m_Product; }
            set
            {
                return;
            }
        }
        
        [ReadOnly(true)]
        [Category("AutoCAD")]
        public string AutodeskActivationCode
        {
            get { return m_strAutodeskActivationCode; }
            set
            {
                if (m_strAutodeskActivationCode == value) return;

                m_strAutodeskActivationCode = value;
                OnPropertyChanged(new PropertyChangedEventArgs("AutodeskActivationCode"));            
            }
        }

        [ReadOnly(true)]
        [Category("Product")]
        public string GalvatecVersion
        {
            get { return m_strGalvatecVersion; }
            set
            {
                if (m_strGalvatecVersion == value) return;

                m_strGalvatecVersion = value;
                OnPropertyChanged(new PropertyChangedEventArgs("GalvatecVersion"));
            }
        }
        
        /// <summary>
        /// Holds either the week count passed in or one computed from generator time and expiration
        /// date, depending on the constructor used.
        /// </summary>
        [ReadOnly(true)]
        [Category("FingerPrint")]
        public int Weeks { get => m_iWeeks; }

        [ReadOnly(true)]
        [Category("Product")]
        public string LastVersionAllowed
        {
            get { return m_strLastVersionAllowed; }
            set
            {
                if (m_strLastVersionAllowed == value) return;

                m_strLastVersionAllowed = value;
                OnPropertyChanged(new PropertyChangedEventArgs("LastVersionAllowed"));
            }
        }

        /// <summary>
        /// Editable in the grid through ObjectListViewer because it has no ReadOnly attribute. As
        /// with HardwareKeys, only assigning a different list reference raises a notification.
        /// </summary>
        [Category("FingerPrint")]
        [Editor(typeof(zenraVio.Property.ObjectListViewer), typeof(UITypeEditor))]
        public List<string> AllowedModules
        {
            get { return m_lstAllowedModules; }
            set
            {
                if (m_lstAllowedModules == value) return;

                m_lstAllowedModules = value;
                OnPropertyChanged(new PropertyChangedEventArgs("AllowedModules"));
            }
        }

        /// <summary>
        /// Has no setter and is set only at construction.
        /// </summary>
        [ReadOnly(true)]
        [Category("Client")]
        public bool HasSiteLicense 
        {
            get { return m_bHasSiteLicense; }
        }

        [ReadOnly(true)]
        [Category("Client")]
        public string CustomerInformation
        {
            get
            {
                // Joins name, contact and phone numbers with ";" and stops at the first blank
                // part.
                string strCustomerDetail = "";

                // Parts after a blank one are dropped even if filled. For example, name "Acme",
                // contact "" and phones "555" give "Acme", while "Acme", "Bo" and "555" give
                // "Acme;Bo;555". A blank name returns "".
                if (m_strCustomerName.Trim().Length == 0) return strCustomerDetail;

                strCustomerDetail = m_strCustomerName;

                if (m_strContact.Trim().Length == 0) return strCustomerDetail;
                strCustomerDetail += ";" + m_strContact;

                if (m_strPhoneNumbers.Trim().Length == 0) return strCustomerDetail;
                strCustomerDetail += ";" + m_strPhoneNumbers;

                return strCustomerDetail;
            }
        }

        [ReadOnly(true)]
        [Category("Client")]
        public Customer CustomerAssociatedToCusNameOrLicId 
        { 
            get { return m_CustomerAssociatedToCusNameOrLicId; } 
            set
            {
                if (m_CustomerAssociatedToCusNameOrLicId == value) return;

                Customer oldCustomer = m_CustomerAssociatedToCusNameOrLicId;
                m_CustomerAssociatedToCusNameOrLicId = value;

                if (AssociatedCustomerChanged != null) AssociatedCustomerChanged(oldCustomer, value);
                OnPropertyChanged(new PropertyChangedEventArgs("CustomerAssociatedToCusNameOrLicId"));
            }
        }

        [ReadOnly(true)]
        [Category("Client")]
        public bool ExistsCustomerAssociatedToCusNameOrLicId
        {
            get
            {
                // True as soon as any customer object is set, whatever its content.
                if (m_CustomerAssociatedToCusNameOrLicId == null) return false;
                else return true;
            }
        }

        /// <summary>
        /// Tracked apart from CurrentObjectState, so callers can tell an expiration date change
        /// from other edits.
        /// </summary>
        [ReadOnly(true)]
        [Category("Object State")]
        public ObjectState ExpirationDateObjectState { get => m_ExpirationDateObjectState; }
        
        [ReadOnly(true)]
        [Category("Object State")]
        public ObjectState CurrentObjectState { get => m_ObjectState; }

        /// <summary>
        /// Writes the fields directly instead of through the setters, so construction raises no
        /// PropertyChanged and both object states remain Unchanged. The allowed-modules list is
        /// stored by reference, so later changes the caller makes to that list show up here.
        /// </summary>
        private void SetAdditionalFingerprintData(bool bIsLite, string strCustomerName, string strMailAddress, string strAutoCadSN, string strComputerName, 
            string strComputerOS, string strUserName, DateTime dtExpirationDate, string strStatus, string strGeneratorCVolSN, DateTime dtGeneratorTime, 
            string strCVolumeSerialNumber, string strAutocadVersion, string strGalvatecVersion, int iWeeks, string strLastVersionAllowed, 
            List<string> lstAllowedModules, bool bHasSiteLicense, Customer customerAssociatedToCusNameOrLicId)
        {
            m_bIsLite = bIsLite;
            m_strCustomerName = strCustomerName;
            m_strMailAddress = strMailAddress;
            m_strAutoCadSN = strAutoCadSN;
            m_strComputerName = strComputerName;
            m_strComputerOS = strComputerOS;
            m_strUserName = strUserName;
            m_dtExpirationDate = dtExpirationDate;
            m_strStatus = strStatus;
            m_strGeneratorCVolSN = strGeneratorCVolSN;
            m_dtGeneratorTime = dtGeneratorTime;
            m_strCVolumeSerialNumber = strCVolumeSerialNumber;
            m_strAutoCadVersion = strAutocadVersion;
            m_strGalvatecVersion = strGalvatecVersion;
            m_iWeeks = iWeeks;
            m_strLastVersionAllowed = strLastVersionAllowed;
            m_lstAllowedModules = lstAllowedModules;
            m_bHasSiteLicense = bHasSiteLicense;

            m_CustomerAssociatedToCusNameOrLicId = customerAssociatedToCusNameOrLicId;
            // Announces the customer with null as the old value, as for a first assignment.
            if (AssociatedCustomerChanged != null) AssociatedCustomerChanged(null, m_CustomerAssociatedToCusNameOrLicId);
        }

        /// <summary>
        /// All id-based constructors below end in this one, directly or through another
        /// constructor, so each of them loads the License by id.
        /// </summary>
        public Fingerprint(int iLicenseId, bool bIsLite, string strCustomerName, string strMailAddress, string strAutoCadSN, string strComputerName, 
            string strComputerOS, string strUserName, DateTime dtExpirationDate, string strStatus, string strGeneratorCVolSN, DateTime dtGeneratorTime, 
            string strCVolumeSerialNumber, string strAutocadVersion, string strGalvatecVersion, int iWeeks, string strLastVersionAllowed, 
            List<string> lstAllowedModules, bool bHasSiteLicense, Customer customerAssociatedToCusNameOrLicId)
        {
            // The handler must be attached before the event is raised below; otherwise m_License
            // would stay null even for a valid id.
            LicenseIdChanged += new LicenseIdChangedDelegate(UpdateLicenseInformation);

            // Writes the field instead of the LicenseId property, so no PropertyChanged fires. It
            // then raises LicenseIdChanged by hand with old id -1, so UpdateLicenseInformation
            // runs. For id 42 it asks LicensesManager for license 42; for 0 or -5, m_License stays
            // null.
            int iOldId = m_iLicenseId;
            m_iLicenseId = iLicenseId;
            if (LicenseIdChanged != null) LicenseIdChanged(iOldId, m_iLicenseId);

            SetAdditionalFingerprintData(bIsLite, strCustomerName, strMailAddress, strAutoCadSN, strComputerName, strComputerOS, strUserName, dtExpirationDate, strStatus, strGeneratorCVolSN, dtGeneratorTime, strCVolumeSerialNumber, strAutocadVersion,
                                         strGalvatecVersion, iWeeks, strLastVersionAllowed, lstAllowedModules, bHasSiteLicense, customerAssociatedToCusNameOrLicId);
        }

        /// <summary>
        /// With a null license, m_License stays null and the id stays -1. This constructor does not
        /// attach UpdateLicenseInformation, so setting LicenseId later does not reload m_License.
        /// </summary>
        public Fingerprint(zenraVio.Licensing.License license, bool bIsLite, string strCustomerName, string strMailAddress, string strAutoCadSN, string strComputerName, 
            string strComputerOS, string strUserName, DateTime dtExpirationDate, string strStatus, string strGeneratorCVolSN, DateTime dtGeneratorTime, 
            string strCVolumeSerialNumber, string strAutocadVersion, string strGalvatecVersion, int iWeeks, string strLastVersionAllowed, 
            List<string> lstAllowedModules, bool bHasSiteLicense, Customer customerAssociatedToCusNameOrLicId)
        {
            if(license != null)
            {
                m_License = license;
                m_iLicenseId = m_License.LicenseId;
            }

            SetAdditionalFingerprintData(bIsLite, strCustomerName, strMailAddress, strAutoCadSN, strComputerName, strComputerOS, strUserName, dtExpirationDate, strStatus, strGeneratorCVolSN, dtGeneratorTime, strCVolumeSerialNumber, strAutocadVersion,
                                         strGalvatecVersion, iWeeks, strLastVersionAllowed, lstAllowedModules, bHasSiteLicense, customerAssociatedToCusNameOrLicId);
        }

        /// <summary>
        /// Fills the fields the shorter constructors leave at their defaults. Constructors call it
        /// in their body after the chained constructor, so these values replace the initial empty
        /// list and empty strings. Hardware keys are stored by reference.
        /// </summary>
        private void SetAdditionalFingerprintData(int iFPSId, List<string> lstHardwareKeys, string strOrderId, string strContact, string strPhoneNumbers, 
            string strRequestCode, string strAuthorizationCode, string strAutodeskRequestCode, string strAutodeskActivationCode, Product product)
        {
            m_iFPSId = iFPSId;
            m_lstHardwareKeys = lstHardwareKeys;
            m_strOrderId = strOrderId;
            m_strContact = strContact;
            m_strPhoneNumbers = strPhoneNumbers;
            m_strRequestCode = strRequestCode;
            m_strAuthorizationCode = strAuthorizationCode;
            m_strAutodeskRequestCode = strAutodeskRequestCode;
            m_strAutodeskActivationCode = strAutodeskActivationCode;
            m_Product = product;
        }

        /// <summary>
        /// The stored week count comes from GetWeeksFromExpirationDate on generator time and
        /// expiration date, with leftover days counted as a week, rather than from the iWeeks
        /// argument. Both Autodesk codes are set to empty strings.
        /// </summary>
        public Fingerprint(int iFPSId, int iLicenseId, bool bIsLite, string strCustomerName, string strMailAddress, string strAutoCadSN, string strComputerName, 
            string strComputerOS, string strUserName, string strOrderId, string strContact, string strPhoneNumbers, DateTime dtExpirationDate, string strStatus, 
            string strGeneratorCVolSN, DateTime dtGeneratorTime, string strCVolumeSerialNumber, List<string> lstHardwareKeys, string strAutocadVersion, 
            string strGalvatecVersion, int iWeeks, string strLastVersionAllowed, List<string> lstAllowedModules, bool bHasSiteLicense, 
            string strRequestCode, string strAuthorizationCode, Customer customerAssociatedToCusNameOrLicId, Product product)
            : this(iLicenseId, bIsLite, strCustomerName, strMailAddress, strAutoCadSN, strComputerName, strComputerOS, strUserName, dtExpirationDate, strStatus, strGeneratorCVolSN, dtGeneratorTime, strCVolumeSerialNumber, strAutocadVersion, strGalvatecVersion, 
                GetWeeksFromExpirationDate(dtGeneratorTime, dtExpirationDate, true), strLastVersionAllowed, lstAllowedModules, bHasSiteLicense, customerAssociatedToCusNameOrLicId)
        {
            SetAdditionalFingerprintData(iFPSId, lstHardwareKeys, strOrderId, strContact, strPhoneNumbers, strRequestCode, strAuthorizationCode, "", "", product);
        }

        /// <summary>
        /// License-based counterpart of the previous constructor. It computes the week count the
        /// same way and also stores the Autodesk codes. Through the License constructor, it gets no
        /// UpdateLicenseInformation subscription.
        /// </summary>
        public Fingerprint(int iFPSId, zenraVio.Licensing.License license, bool bIsLite, string strCustomerName, string strMailAddress, string strAutoCadSN, string strComputerName, 
            string strComputerOS, string strUserName, string strOrderId, string strContact, string strPhoneNumbers, DateTime dtExpirationDate, string strStatus, 
            string strGeneratorCVolSN, DateTime dtGeneratorTime, string strCVolumeSerialNumber, List<string> lstHardwareKeys, string strAutocadVersion, 
            string strGalvatecVersion, int iWeeks, string strLastVersionAllowed, List<string> lstAllowedModules, bool bHasSiteLicense, 
            string strRequestCode, string strAuthorizationCode, string strAutodeskRequestCode, string strAutodeskActivationCode, 
            Customer customerAssociatedToCusNameOrLicId, Product product)
            : this(license, bIsLite, strCustomerName, strMailAddress, strAutoCadSN, strComputerName, strComputerOS, strUserName, dtExpirationDate, strStatus, strGeneratorCVolSN, dtGeneratorTime, strCVolumeSerialNumber, strAutocadVersion, strGalvatecVersion,
                GetWeeksFromExpirationDate(dtGeneratorTime, dtExpirationDate, true), strLastVersionAllowed, lstAllowedModules, bHasSiteLicense, customerAssociatedToCusNameOrLicId)
        {
            SetAdditionalFingerprintData(iFPSId, lstHardwareKeys, strOrderId, strContact, strPhoneNumbers, strRequestCode, strAuthorizationCode, strAutodeskRequestCode, strAutodeskActivationCode, product);
        }

        /// <summary>
        /// Leaves FPSId at -1, the product null and the Autodesk codes empty. The week count is
        /// recomputed from the dates in the constructor initializer.
        /// </summary>
        public Fingerprint(int iLicenseId, bool bIsLite, string strCustomerName, string strMailAddress, string strAutoCadSN, string strComputerName, 
            string strComputerOS, string strUserName, string strOrderId, string strContact, string strPhoneNumbers, DateTime dtExpirationDate, string strStatus,
            string strGeneratorCVolSN, DateTime dtGeneratorTime, string strCVolumeSerialNumber, List<string> lstHardwareKeys, string strAutocadVersion, 
            string strGalvatecVersion, int iWeeks, string strLastVersionAllowed, List<string> lstAllowedModules, bool bHasSiteLicense, 
            string strRequestCode, string strAuthorizationCode, Customer customerAssociatedToCusNameOrLicId) 
            : this(iLicenseId, bIsLite, strCustomerName, strMailAddress, strAutoCadSN, strComputerName, strComputerOS, strUserName, dtExpirationDate, strStatus, strGeneratorCVolSN, dtGeneratorTime, strCVolumeSerialNumber, strAutocadVersion, strGalvatecVersion, 
                GetWeeksFromExpirationDate(dtGeneratorTime, dtExpirationDate, true), strLastVersionAllowed, lstAllowedModules, bHasSiteLicense, customerAssociatedToCusNameOrLicId)
        {
            m_lstHardwareKeys = lstHardwareKeys;
            m_strOrderId = strOrderId;
            m_strContact = strContact;
            m_strPhoneNumbers = strPhoneNumbers;
            m_strRequestCode = strRequestCode;
            m_strAuthorizationCode = strAuthorizationCode;
        }

        /// <summary>
        /// Chains through the previous constructor, so hardware keys, order, contact and codes are
        /// set there and the week count is computed from the dates. It then adds the Autodesk codes
        /// and the product.
        /// </summary>
        public Fingerprint(int iLicenseId, bool bIsLite, string strCustomerName, string strMailAddress, string strAutoCadSN, string strComputerName, 
            string strComputerOS, string strUserName, string strOrderId, string strContact, string strPhoneNumbers, DateTime dtExpirationDate, string strStatus, 
            string strGeneratorCVolSN, DateTime dtGeneratorTime, string strCVolumeSerialNumber, List<string> lstHardwareKeys, string strAutocadVersion, 
            string strGalvatecVersion, int iWeeks, string strLastVersionAllowed, List<string> lstAllowedModules, bool bHasSiteLicense, 
            string strRequestCode, string strAuthorizationCode, string strAutodeskRequestCode, string strAutodeskActivationCode, Customer customerAssociatedToCusNameOrLicId, Product product)
            : this(iLicenseId, bIsLite, strCustomerName, strMailAddress, strAutoCadSN, strComputerName, strComputerOS, strUserName, strOrderId, strContact, strPhoneNumbers, dtExpirationDate, strStatus, strGeneratorCVolSN, dtGeneratorTime, strCVolumeSerialNumber, lstHardwareKeys, strAutocadVersion, strGalvatecVersion,
                GetWeeksFromExpirationDate(dtGeneratorTime, dtExpirationDate, true), strLastVersionAllowed, lstAllowedModules, bHasSiteLicense, strRequestCode, strAuthorizationCode, customerAssociatedToCusNameOrLicId)
        {
            m_strAutodeskRequestCode = strAutodeskRequestCode;
            m_strAutodeskActivationCode = strAutodeskActivationCode;
            m_Product = product;
        }

        /// <summary>
        /// For callers without a week count: the count is derived from generator time and
        /// expiration date, counting leftover days as a week.
        /// </summary>
        public Fingerprint(int iLicenseId, bool bIsLite, string strCustomerName, string strMailAddress, string strAutoCadSN, string strComputerName, 
            string strComputerOS, string strUserName, DateTime dtExpirationDate, string strStatus, string strGeneratorCVolSN, DateTime dtGeneratorTime, 
            string strCVolumeSerialNumber, string strAutocadVersion, string strGalvatecVersion,  string strLastVersionAllowed, 
            List<string> lstAllowedModules, bool bHasSiteLicense, Customer customerAssociatedToCusNameOrLicId) 
            : this(iLicenseId, bIsLite, strCustomerName, strMailAddress, strAutoCadSN, strComputerName, strComputerOS, strUserName, dtExpirationDate, strStatus, strGeneratorCVolSN, dtGeneratorTime, strCVolumeSerialNumber, strAutocadVersion, strGalvatecVersion, 
                GetWeeksFromExpirationDate(dtGeneratorTime, dtExpirationDate, true), strLastVersionAllowed, lstAllowedModules, bHasSiteLicense, customerAssociatedToCusNameOrLicId)
        {

        }

        /// <summary>
        /// Takes a week count instead of an expiration date. GetExpirationDateFromWeeks derives the
        /// date from generator time while iWeeks is stored as given. Because this happens in the
        /// constructor initializer, the static helper runs before any field is set.
        /// </summary>
        public Fingerprint(int iLicenseId, bool bIsLite, string strCustomerName, string strMailAddress, string strAutoCadSN, string strComputerName, 
            string strComputerOS, string strUserName, string strStatus, string strGeneratorCVolSN, DateTime dtGeneratorTime, string strCVolumeSerialNumber, 
            string strAutocadVersion, string strGalvatecVersion,  int iWeeks, string strLastVersionAllowed, List<string> lstAllowedModules, 
            bool bHasSiteLicense, Customer customerAssociatedToCusNameOrLicId)
                : this(iLicenseId, bIsLite, strCustomerName, strMailAddress, strAutoCadSN, strComputerName, strComputerOS, strUserName, GetExpirationDateFromWeeks(dtGeneratorTime, iWeeks), 
                       strStatus, strGeneratorCVolSN, dtGeneratorTime, strCVolumeSerialNumber, strAutocadVersion, strGalvatecVersion, iWeeks, strLastVersionAllowed, lstAllowedModules,
                       bHasSiteLicense, customerAssociatedToCusNameOrLicId)
        {

        }

        /// <summary>
        /// Stores both the expiration date and the week count as given, with no conversion, then
        /// sets FPSId directly without notification.
        /// </summary>
        public Fingerprint(int iFPSId, int iLicenseId, bool bIsLite, string strCustomerName, string strMailAddress, string strAutoCadSN, string strComputerName, 
            string strComputerOS, string strUserName, DateTime dtExpirationDate, string strStatus, string strGeneratorCVolSN, DateTime dtGeneratorTime, 
            string strCVolumeSerialNumber, string strAutocadVersion, string strGalvatecVersion, int iWeeks, string strLastVersionAllowed, 
            List<string> lstAllowedModules, bool bHasSiteLicense, Customer customerAssociatedToCusNameOrLicId)
            : this(iLicenseId, bIsLite, strCustomerName, strMailAddress, strAutoCadSN, strComputerName, strComputerOS, strUserName, dtExpirationDate, strStatus, strGeneratorCVolSN, dtGeneratorTime, strCVolumeSerialNumber, strAutocadVersion, strGalvatecVersion, 
                   iWeeks, strLastVersionAllowed, lstAllowedModules, bHasSiteLicense, customerAssociatedToCusNameOrLicId)
        {
            m_iFPSId = iFPSId;
        }

        /// <summary>
        /// Public, so outside code can raise notifications and mark the state. It returns before
        /// doing anything when no handler is attached or e is null, so without listeners a setter
        /// still changes the value but the object stays Unchanged.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged == null || e == null) return;
            
            PropertyChanged(this, e);

            // A case-insensitive match on the expiration date name marks that state. The general
            // state is marked Modified for every notified property, including ExpirationDate.
            if (e.PropertyName.ToUpper() == ExpirationDatePropertyName.ToUpper()) m_ExpirationDateObjectState = ObjectState.Modified;
            m_ObjectState = ObjectState.Modified;
        }
        
        public string GetAllowedModulesAsAStringOfOneLinePerModule()
        {
            // Returns one module name per line, or "" for a null or empty list.
            if (m_lstAllowedModules == null || m_lstAllowedModules.Count == 0) return "";

            string strAllowedModules = "";
            foreach (string strAllowedModuleName in m_lstAllowedModules)
            {
                // Blank or whitespace-only entries are skipped; other entries are kept untrimmed.
                if (strAllowedModuleName.Trim().Length == 0) continue;
                strAllowedModules = strAllowedModules + strAllowedModuleName + "\n";
            }

            // Drops the trailing newline. For ["A", " ", "B"], the loop builds "A\nB\n" and the
            // method returns "A\nB". If every entry is blank, the result stays empty and nothing
            // is cut.
            if (strAllowedModules.Length > 0) strAllowedModules = strAllowedModules.Substring(0, strAllowedModules.Length - 1);
            return strAllowedModules;
        }

        /// <summary>
        /// Handler for LicenseIdChanged; the old id is not used. Ids below 1 clear m_License
        /// without a lookup. Otherwise m_License is replaced by whatever LicensesManager returns
        /// for the new id.
        /// </summary>
        public void UpdateLicenseInformation(int iOldLicenseId, int iNewLicenseId)
        {
            if (iNewLicenseId < 1)
            {
                m_License = null;
                return;
            }

            m_License = LicensesManager.Instance.GetLicenseFromLicenseId(iNewLicenseId);
        }

        public bool IsHardwareKeyAssociatedToFP(string strHardwareKeyToCheck)
        {
            // Returns false for a null or empty key list before searching.
            if (m_lstHardwareKeys == null || m_lstHardwareKeys.Count == 0) return false;

            // List.Contains uses ordinal, case-sensitive string equality, so "AB-1" does not match
            // "ab-1" or " AB-1".
            return m_lstHardwareKeys.Contains(strHardwareKeyToCheck);
        }

        /// <summary>
        /// Delegates to DateManager, passing bIncludeResidualDaysAsAWeek through and true as the
        /// last argument. Every constructor that recomputes weeks passes true for the residual-days
        /// flag.
        /// </summary>
        public static int GetWeeksFromExpirationDate(DateTime dtGenerationDate, DateTime dtExpirationDate, bool bIncludeResidualDaysAsAWeek)
        {
            return DateManager.GetWeeksBasedOnGalvatecWebCalculus(dtGenerationDate, dtExpirationDate, bIncludeResidualDaysAsAWeek, true);
        }

        /// <summary>
        /// Inverse of GetWeeksFromExpirationDate, also delegated to DateManager with true as the
        /// last argument.
        /// </summary>
        public static DateTime GetExpirationDateFromWeeks(DateTime dtGenerationDate, int iWeeks)
        {
            return DateManager.GetExpirationDateTimeBasedOnGalvatecWebCalculus(dtGenerationDate, iWeeks, true);
        }

        public static int GetWeeksFromNumOfDays(int iNumOfDays)
        {
            // Anchors the span at DateTime.Now and adds the day count, then converts with leftover
            // days counted as a week.
            DateTime dtGenerationDate = DateTime.Now;
            DateTime dtExpirationDate = dtGenerationDate.AddDays(iNumOfDays);
            return GetWeeksFromExpirationDate(dtGenerationDate, dtExpirationDate, true);
        }
    }
}
