/*
 * Holds one access-control account: an id, a login, a company, an office, three flags and a list
 * of email addresses. Every value is kept both in a private field and in a PropertyBag that the
 * default constructor creates for this instance. Each getter first looks in the bag under a fixed
 * key; when the key exists and holds the expected type, the field is overwritten from the bag and
 * returned, otherwise the field's current value is returned. Each setter writes the field and then
 * the bag entry, so the bag must exist before any property is used, which is why the full
 * constructor chains to the default one.
 */
using zenraVio.Companies;
using zenraVio.DataBase;
using zenraVio.Locations;
using zenraVio.Persistence;
using System;
using System.Collections.Generic;

namespace zenraVio.Users
{
    [Serializable]
    public class DBUser
    {
        #region Fields

        /// <summary>
        /// Returned by Id as -1 until a matching int is found in the bag or a value is set.
        /// </summary>
        [NonSerialized]
        private int m_iId = -1;

        [NonSerialized]
        private string m_strLogin = "";

        [NonSerialized]
        private Company m_Company;

        [NonSerialized]
        private GalvatecOffice m_GalvatecOffice;

        [NonSerialized]
        private bool m_bIsDataBankUser;

        [NonSerialized]
        private bool m_bIsReleaseToolsAdmin;

        [NonSerialized]
        private bool m_bIsEnabled;

        [NonSerialized]
        private List<string> m_lstEmailAddresses = new List<string>();

        /// <summary>
        /// This is the only field not marked NonSerialized, so serialization carries the account's
        /// values through this bag alone, and every property reads it before its own field.
        /// </summary>
        private PropertyBag m_PropertiesBag;
        #endregion


        #region Attributes
        public int Id
        {
            get
            {
                // No entry under this key yet, so the getter falls back to the field.
                if (PropertiesBag.ContainsProperty(@"Id Associated") == false)
                {
                    return m_iId;
                }

                // A value of another type, or a null value, also falls back to the field instead
                // of failing on the cast below.
                if ((PropertiesBag[@"Id Associated"].Value is int) == false)
                {
                    return m_iId;
                }

                // Refreshing the field here keeps field and bag in step after a read.
                m_iId = (int)PropertiesBag[@"Id Associated"].Value;
                return m_iId;
            }
            set
            {
                m_iId = value;
                // The bag entry gets the same value, and later reads prefer the bag entry.
                PropertiesBag[@"Id Associated"].Value = m_iId;
            }
        }

        /// <summary>
        /// Same bag-first lookup as Id, under the key "Login Associated"; the field fallback starts
        /// as an empty string.
        /// </summary>
        public string Login
        {
            get
            {
                if (PropertiesBag.ContainsProperty(@"Login Associated") == false)
                {
                    return m_strLogin;
                }

                if ((PropertiesBag[@"Login Associated"].Value is string) == false)
                {
                    return m_strLogin;
                }

                m_strLogin = (string)PropertiesBag[@"Login Associated"].Value;
                return m_strLogin;
            }
            set
            {
                m_strLogin = value;
                PropertiesBag[@"Login Associated"].Value = m_strLogin;
            }
        }

        /// <summary>
        /// Same pattern for the company; the field starts null, so this returns null until a
        /// Company is set or found in the bag.
        /// </summary>
        public Company CompanyAssociated
        {
            get
            {
                if (PropertiesBag.ContainsProperty(@"Company Associated") == false)
                {
                    return m_Company;
                }

                if ((PropertiesBag[@"Company Associated"].Value is Company) == false)
                {
                    return m_Company;
                }

                m_Company = (Company)PropertiesBag[@"Company Associated"].Value;
                return m_Company;
            }
            set
            {
                m_Company = value;
                PropertiesBag[@"Company Associated"].Value = m_Company;
            }
        }

        public GalvatecOffice Office
        {
            get
            {
                if (PropertiesBag.ContainsProperty(@"Office Associated") == false)
                {
                    return m_GalvatecOffice;
                }

                if ((PropertiesBag[@"Office Associated"].Value is GalvatecOffice) == false)
                {
                    return m_GalvatecOffice;
                }

                m_GalvatecOffice = (GalvatecOffice)PropertiesBag[@"Office Associated"].Value;
                return m_GalvatecOffice;
            }
            set
            {
                m_GalvatecOffice = value;
                PropertiesBag[@"Office Associated"].Value = m_GalvatecOffice;
            }
        }

        /// <summary>
        /// Like the other flags, a missing or non-bool entry under "Is DataBank User" falls back to
        /// the field, which defaults to false.
        /// </summary>
        public bool IsDataBankUser 
        {
            get
			{
                if (PropertiesBag.ContainsProperty(@"Is DataBank User") == false)
                {
                    return m_bIsDataBankUser;
                }

                if ((PropertiesBag[@"Is DataBank User"].Value is bool) == false)
                {
                    return m_bIsDataBankUser;
                }

                m_bIsDataBankUser = (bool)PropertiesBag[@"Is DataBank User"].Value;
                return m_bIsDataBankUser;
            }
            set
            {
                m_bIsDataBankUser = value;
                PropertiesBag[@"Is DataBank User"].Value = m_bIsDataBankUser; 
            }
        }

        public bool IsReleaseToolsAdmin
        {
            get
            {
                if (PropertiesBag.ContainsProperty(@"Is ReleaseTools Admin") == false)
                {
                    return m_bIsReleaseToolsAdmin;
                }

                if ((PropertiesBag[@"Is ReleaseTools Admin"].Value is bool) == false)
                {
                    return m_bIsReleaseToolsAdmin;
                }

                m_bIsReleaseToolsAdmin = (bool)PropertiesBag[@"Is ReleaseTools Admin"].Value;
                return m_bIsReleaseToolsAdmin;
            }
            set
            {
                m_bIsReleaseToolsAdmin = value;
                PropertiesBag[@"Is ReleaseTools Admin"].Value = m_bIsReleaseToolsAdmin;
            }
        }

        public bool IsEnabled
        {
            get
            {
                if (PropertiesBag.ContainsProperty(@"Is Enabled") == false)
                {
                    return m_bIsEnabled;
                }

                if ((PropertiesBag[@"Is Enabled"].Value is bool) == false)
                {
                    return m_bIsEnabled;
                }

                m_bIsEnabled = (bool)PropertiesBag[@"Is Enabled"].Value;
                return m_bIsEnabled;
            }
            set
            {
                m_bIsEnabled = value;
                PropertiesBag[@"Is Enabled"].Value = m_bIsEnabled;
            }
        }

        /// <summary>
        /// The field starts as an empty list, so without a bag entry this returns null only if null
        /// has been assigned.
        /// </summary>
        public List<string> EmailAddresses
        {
            get
            {
                if (PropertiesBag.ContainsProperty(@"Email Addresses") == false)
                {
                    return m_lstEmailAddresses;
                }

                if ((PropertiesBag[@"Email Addresses"].Value is List<string>) == false)
                {
                    return m_lstEmailAddresses;
                }

                m_lstEmailAddresses = (List<string>)PropertiesBag[@"Email Addresses"].Value;
                return m_lstEmailAddresses;
            }
            set
            {
                m_lstEmailAddresses = value;
                PropertiesBag[@"Email Addresses"].Value = m_lstEmailAddresses;
            }
        }

        /// <summary>
        /// Computed on every read by joining the current list with semicolons; an empty string when
        /// there are no addresses.
        /// </summary>
        public string EmailAddressesAsString
        {
            get
            {
                return GetEmailAddressesAsString();
            }
        }

        /// <summary>
        /// Read-only; the bag is created once in the default constructor and the class never
        /// replaces it.
        /// </summary>
        public PropertyBag PropertiesBag
        {
            get { return m_PropertiesBag; }
        }
        #endregion


        #region Constructors/Destructors
        /// <summary>
        /// Every property getter and setter dereferences PropertiesBag, so this must run before any
        /// of them.
        /// </summary>
        public DBUser()
        {
            m_PropertiesBag = new PropertyBag(this);
        }

        /// <summary>
        /// Each value goes through its property, so both the fields and the bag entries are filled;
        /// strEmailAddresses is a semicolon-separated string that SetEmailAddressesList parses.
        /// </summary>
        public DBUser(int iId, 
                      string strLogin,
                      Company company,
                      GalvatecOffice galvatecOffice,
                      bool bIsDataBankUser,
                      bool bIsReleaseToolsAdmin,
                      bool bIsEnabled, 
                      string strEmailAddresses) :
                      this()
        {
            Id = iId;
            Login = strLogin;
            CompanyAssociated = company;
            Office = galvatecOffice;
            IsDataBankUser = bIsDataBankUser;
            IsReleaseToolsAdmin = bIsReleaseToolsAdmin;
            IsEnabled = bIsEnabled;
            SetEmailAddressesList(strEmailAddresses);
        }
        #endregion


        #region Methods
        /// <summary>
        /// Turns a semicolon-separated string into the EmailAddresses list. For example, "one;two"
        /// splits into two tokens that are handed to Utilities.CreateStringListFromStringArray to
        /// build the new list. A blank or whitespace-only string leaves the existing list, which is
        /// empty for a new user, as it is.
        /// </summary>
        private void SetEmailAddressesList(string strEmailAddresses)
        {
            // Guarantees a non-null list, so each early return below still leaves an empty list.
            if (EmailAddresses == null)
            {
                EmailAddresses = new List<string>();
            }

            if (strEmailAddresses.Trim().Length == 0)
            {
                return;
            }

            string [] arEmailAddressTokens = strEmailAddresses.Split(';');
            if (arEmailAddressTokens == null)
            {
                return;
            }

            if (arEmailAddressTokens.Length == 0)
            {
                return;
            }

            EmailAddresses = Utilities.CreateStringListFromStringArray(arEmailAddressTokens);
        }

        /// <summary>
        /// Gives an empty string for a null or empty list; otherwise Utilities joins the addresses
        /// with semicolons, the same separator SetEmailAddressesList splits on.
        /// </summary>
        private string GetEmailAddressesAsString()
        {
            if (EmailAddresses == null)
            {
                return "";
            }

            if (EmailAddresses.Count == 0)
            {
                return "";
            }

            return Utilities.GetStringTokensSeparatedBySemicolonFromList(EmailAddresses);
        }

        public override string ToString()
        {
            return m_strLogin;
        }
        #endregion
    }
}
