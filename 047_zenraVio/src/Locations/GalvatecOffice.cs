/*
 * Models an office and keeps a static cache of all offices read from the office table, keyed by
 * name. Offices loads that cache lazily. OfficesAsDic, GalvatecOfficesOnly and DsOffices each
 * build different views from it, and the lookup methods scan it. A second group of static helpers
 * works only on a caller-supplied list of offices, matching by id. Nothing in this class writes to
 * the database.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;

using zenraVio.DataBase;


namespace zenraVio.Locations
{
    /// <summary>
    /// Instance fields are serialized, so a binary round trip keeps id, name, mail addresses and
    /// the main flag.
    /// </summary>
    [Serializable]
    public class GalvatecOffice
    {
        #region Internal properties

                // Main information
                private int				m_iOfId					= -1;
                /// <summary>
                /// Together with the id, this is the only field Clone copies. The mail addresses
                /// and main flag are not copied.
                /// </summary>
                private string			m_strOfName				= "";
                private string          m_strLicRegMailAddresses									= "";
                private bool            m_bIsMain               = false;

                // External information
                private static Hashtable m_htOffices		        = new Hashtable();

                // Internal information
                private static DataSet m_dsOffices						= null;

                #region EXTERNAL PROPERTIES
        public int officeId
        {
            get { return m_iOfId; }
            set { m_iOfId = value; }
        }
        public string officeName
        {
            get { return m_strOfName; }
            set { m_strOfName = value; }
        }

        public string LicenseRegistrationMailAddresses
        {
            get { return m_strLicRegMailAddresses; }
            set { m_strLicRegMailAddresses = value; }
        }

        public bool IsMain
        {
            get { return m_bIsMain; }
            set { m_bIsMain = value; }
        }

        public static Hashtable Offices
        {
            get			
            { 
                // An empty cache triggers a fresh GetOffices call. The new Hashtable replaces the
                // old one instead of being merged into it.
                if(m_htOffices.Count > 0)
                    return m_htOffices; 

                m_htOffices = GetOffices();
                return m_htOffices; 
            }
        }

        public static Dictionary<int, GalvatecOffice> OfficesAsDic
        {
            get 
            { 
                Dictionary<int, GalvatecOffice> dicOffCont = new Dictionary<int, GalvatecOffice>();
                if (GalvatecOffice.Offices == null || GalvatecOffice.Offices.Count == 0) return dicOffCont;
                // Re-keys the offices by id, then orders them by name and builds a second
                // dictionary. ToDictionary throws if two offices share an id.
                dicOffCont = GalvatecOffice.Offices.Values.Cast<GalvatecOffice>().ToDictionary(office => office.officeId)
                        .Values.OrderBy(off => off.officeName).ToDictionary(off => off.officeId);
                return dicOffCont; 
            }
        }

        public static Dictionary<int, GalvatecOffice> GalvatecOfficesOnly
        {
            get
            {
                Dictionary<int, GalvatecOffice> dicOffices = new Dictionary<int, GalvatecOffice>();

                if (GalvatecOffice.Offices == null || GalvatecOffice.Offices.Count == 0) return dicOffices;

                dicOffices = GalvatecOffice.Offices.Values.Cast<GalvatecOffice>().ToDictionary(office => office.officeId);

                Dictionary<int, GalvatecOffice> dicOffCont = new Dictionary<int, GalvatecOffice>();

                // Drops any office named MeldeTo, compared case-insensitively. Every other office
                // is kept, keyed by id.
                IEnumerable<GalvatecOffice> offices = dicOffices.Values.Where(office => 
                        String.Compare(office.officeName, "MeldeTo", true) != 0);
                if (offices == null || offices.Count() == 0) return dicOffCont;

                dicOffCont = offices.ToDictionary(office => office.officeId);

                return dicOffCont; 
            }
        }

        public static DataSet DsOffices
        {
            get
            {
                if(m_dsOffices != null)
                    return m_dsOffices;

                // The columns are added without a type, so both hold the values as strings.
                m_dsOffices = new DataSet();
                m_dsOffices.Tables.Add("OFFICES");
                m_dsOffices.Tables[0].Columns.Add("OFF_ID");
                m_dsOffices.Tables[0].Columns.Add("OFF_NAME");
                foreach(GalvatecOffice office in Offices.Values)
                {
                    if (office != null)
                    {
                        DataRow drOffice = m_dsOffices.Tables[0].NewRow();
                        drOffice["OFF_ID"] = office.officeId;
                        drOffice["OFF_NAME"] = office.officeName;
                        m_dsOffices.Tables[0].Rows.Add(drOffice);
                    }
                }

                return m_dsOffices;
            }
        }

                #endregion	// EXTERNAL PROPERTIES

        #endregion	// Internal properties

        #region Constructors

        public GalvatecOffice()
        {
        }

        public GalvatecOffice(int iOfId, string strOfName): this()
        {
            officeId   = iOfId;
            officeName = strOfName;
        }

        public GalvatecOffice(int iOfId, string strOfName, string strLicRegMailAddresses, bool bIsMain)
            :this(iOfId, strOfName)
        {
            LicenseRegistrationMailAddresses = strLicRegMailAddresses;
            IsMain = bIsMain;
        }

        public GalvatecOffice Clone()
        {
            // Returns a new instance with only id and name. LicenseRegistrationMailAddresses goes
            // back to "" and IsMain to false.
            return new GalvatecOffice(m_iOfId, m_strOfName);
        }

        /// <summary>
        /// Runs a new query each time, without touching the cache. The Hashtable doesn't keep the
        /// ORDER BY order. Hashtable.Add throws if two rows share a name, and a non-numeric OFF_ID
        /// throws from Convert.ToInt32 because that call isn't caught.
        /// </summary>
        public static Hashtable GetOffices()
        {
            string strQuery = " SELECT OFF_ID, OFF_NAME, OFF_LIC_REG_MAIL_ADDRESSES, OFF_IS_MAIN FROM GALVATEC_OFFICE " +
                              " ORDER BY OFF_NAME";

            DataSet dsOffices = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery, false);
            Hashtable htOffices = new Hashtable();

            if (dsOffices == null || dsOffices.Tables == null || dsOffices.Tables.Count == 0)
                return htOffices;
            if (dsOffices.Tables[0].Rows == null || dsOffices.Tables[0].Rows.Count == 0)
                return htOffices;

            bool bIsMain = false;
            foreach (DataRow drOffice in dsOffices.Tables[0].Rows) 
            {
                try
                {
                    // A value that can't be turned into a bool, such as DBNull, is taken as false.
                    bIsMain = Convert.ToBoolean(drOffice["OFF_IS_MAIN"]);
                }
                catch(Exception) { bIsMain = false; }

                GalvatecOffice office = new GalvatecOffice(Convert.ToInt32(drOffice["OFF_ID"].ToString()),
                    drOffice["OFF_NAME"].ToString(), drOffice["OFF_LIC_REG_MAIL_ADDRESSES"].ToString(),
                    bIsMain);

                htOffices.Add(office.officeName, office);
            }

            return htOffices;
        }

        /// <summary>
        /// Returns and integer with officeId or 0 if not found
        /// </summary>
        /// <param name="strOfficeName">Office name to search</param>
        /// <returns>officeId else 0</returns>
        public static int GetOffId(string strOfficeName)
        {
            foreach(GalvatecOffice office in Offices.Values)
            {
                if (office.officeName.ToUpper(CultureInfo.InvariantCulture) ==
                    strOfficeName.ToUpper(CultureInfo.InvariantCulture))
                {
                    return office.officeId;
                }
            }

            return 0;
        }

        public override string ToString()
        {
            return officeName;
        }

        /// <summary>
        /// Case-insensitive scan of the cache, returning the cached instance. strName must be
        /// non-null.
        /// </summary>
        public static GalvatecOffice GetOfficeByName(string strName)
        {
            if (Offices == null) return null;
            if (Offices.Count == 0) return null;

            foreach(GalvatecOffice office in Offices.Values)
            {
                if (office == null) continue;

                if (office.officeName.ToUpper(CultureInfo.InvariantCulture) ==
                    strName.ToUpper(CultureInfo.InvariantCulture))
                    return office;
            }

            return null;
        }

        public static GalvatecOffice GetOfficeById(int iId)
        {
            if (Offices == null) return null;
            if (Offices.Count == 0) return null;

            foreach(GalvatecOffice office in Offices.Values)
            {
                if (office == null) continue;

                if (office.officeId == iId)
                    return office;
            }

            return null;
        }

        /// <summary>
        /// Returns the first office with IsMain set, in Hashtable order. If several are flagged,
        /// which one is returned is not defined.
        /// </summary>
        public static GalvatecOffice GetMainOffice()
        {
            if (GalvatecOffice.Offices == null) return null;
            if (GalvatecOffice.Offices.Count == 0) return null;

            foreach (GalvatecOffice office in GalvatecOffice.Offices.Values)
            {
                if (office == null) continue;

                if (office.IsMain)
                    return office;
            }

            return null;
        }

        /// <summary>
        /// Skips null entries and puts commas only between ids. For offices 3, null and 7 it gives
        /// "3,7", and a null or empty list gives "".
        /// </summary>
        public static string GeOfficeIdsAsStringSeparatedByCommaFromList(List<GalvatecOffice> lstOffices)
        {
            if (lstOffices == null || lstOffices.Count == 0) return "";

            string strOfficeIds = "";
            foreach (GalvatecOffice office in lstOffices)
            {
                if (office == null) continue;

                if (string.IsNullOrEmpty(strOfficeIds) == false)
                {
                    strOfficeIds += ",";
                }

                strOfficeIds += office.officeId.ToString();
            }

            return strOfficeIds;
        }

        /// <summary>
        /// Matches by officeId only and returns the instance from the list, not officetoCheck.
        /// </summary>
        public static GalvatecOffice GetOfficeFromListByOffice(List<GalvatecOffice> lstOffices, GalvatecOffice officetoCheck)
        {
            if (lstOffices == null || lstOffices.Count == 0) return null;

            if (officetoCheck == null) return null;

            foreach (GalvatecOffice office in lstOffices)
            {
                if (office != null && office.officeId == officetoCheck.officeId)
                    return office;   
            }

            return null;
        }

        /// <summary>
        /// Ids below 1 always give false, even if the list holds an office with such an id.
        /// </summary>
        public static bool IsOfficeAddedToList(int iOffId, List<GalvatecOffice> lstOffices)
        {
            if (iOffId < 1) return false;

            if (lstOffices == null || lstOffices.Count == 0) return false;

            foreach (GalvatecOffice office in lstOffices)
            {
                if (office != null && office.officeId == iOffId)
                    return true;
            }

            return false;
        }

        public static GalvatecOffice GeGalvatecOfficeFromOfficeId(List<GalvatecOffice> lstOffices, int iOfficeId)
        {
            if (lstOffices == null || lstOffices.Count == 0) return null;

            if (iOfficeId < 1) return null;

            foreach (GalvatecOffice office in lstOffices)
            {
                if (office != null && office.officeId == iOfficeId)
                    return office;
            }

            return null;
        }
        #endregion	// Constructors
    }
}
