/*
 * Turns rows from the location query into Location objects keyed by LOC_ID and links each one to a
 * company type from CompanyTypeManager. GetLocations runs the query on GALVATECUserFPLocal's
 * database and passes the resulting DataTable to GetLocationsFromDataTable.
 * GetLocationByLocationName searches the cached result by name without regard to case. Company
 * types must already be available, because rows whose CTY_ID is not found are dropped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using zenraVio.Companies;
using zenraVio.DataBase;

namespace zenraVio.Locations
{
    /// <summary>
    /// Singleton that loads GALVATEC_LOCATION rows once and caches them. Locations reads the cache,
    /// and GetLocations(true) reloads it.
    /// </summary>
    public class LocationManager
    {
        #region Attributes

        private static LocationManager m_Instance = null;

        /// <summary>
        /// This is null until the first load. After that it holds the dictionary from the last
        /// load, or an empty one if that load stopped early.
        /// </summary>
        private Dictionary<int, Location> m_dicLocations = null;
        #endregion Attributes
        #region Properties

        public Dictionary<int, Location> Locations
        {
            get { return GetLocations(false); }
        }

        public static LocationManager Instance
        {
            get { return LocationManager.m_Instance; }
        }

        #endregion Properties

        #region Constructor

        static LocationManager()
        {
            m_Instance = new LocationManager();
        }

        #endregion Constructor


        #region Public Methods

        /// <summary>
        /// GetLocations returns an empty cache if this text is blank.
        /// </summary>
        public string GetLocationsSqlSentence()
        {
            return " SELECT * FROM GALVATEC_LOCATION";
        }

        /// <summary>
        /// Returns a Dictionary with Location as value and Location ID as Key,
        /// which data was retrieved from a data table
        /// </summary>
        /// <param name="dtLocations">Data table which contains all location table
        /// data</param>
        /// <returns>Dictionary with Locations and ID's</returns>
        public Dictionary<int, Location> GetLocationsFromDataTable(DataTable dtLocations)
        {
            Dictionary<int, Location> dicLocations = new Dictionary<int, Location>();

            if (dtLocations == null)
            {
                return dicLocations;
            }

            if (dtLocations.Rows == null)
            {
                return dicLocations;
            }

            if (dtLocations.Rows.Count == 0)
            {
                return dicLocations;
            }

            // Company types are fetched before any row is parsed. If there are none, no location
            // is built, because every location needs a company type.
            Dictionary<int, CompanyType> dicCompanyTypes = CompanyTypeManager.Instance.CompanyTypes;

            if (dicCompanyTypes == null)
            {
                return dicLocations;
            }

            if (dicCompanyTypes.Count == 0)
            {
                return dicLocations;
            }

            int iLocationId = -1;
            int iCompanyTypeId = -1;
            string strLocationName = "";
            string strDescription = "";

            foreach (DataRow dr in dtLocations.Rows)
            {
                if (dr != null)
                {
                    try
                    {
                        // A missing LOC_ID column, a DBNull (whose ToString gives "") or
                        // non-numeric text makes this throw, and that row is skipped.
                        iLocationId = Convert.ToInt32(dr["LOC_ID"].ToString());
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    // The first row wins for a repeated LOC_ID, and later rows with that id are
                    // dropped.
                    if (dicLocations.ContainsKey(iLocationId))
                    {
                        continue;
                    }

                    try
                    {
                        iCompanyTypeId = Convert.ToInt32(dr["CTY_ID"].ToString());
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    // A row that points to an unknown company type is dropped rather than given a
                    // null type.
                    if (!dicCompanyTypes.ContainsKey(iCompanyTypeId))
                    {
                        continue;
                    }

                    CompanyType companyType = dicCompanyTypes[iCompanyTypeId];
                    // These reads are outside any try, so a table lacking LOC_LOCATION or
                    // LOC_DESCRIPTION throws out of the method. DBNull values become empty
                    // strings.
                    strLocationName = dr["LOC_LOCATION"].ToString();
                    strDescription = dr["LOC_DESCRIPTION"].ToString();

                    Location location = new Location(
                        iLocationId, companyType, strLocationName, strDescription);

                    dicLocations.Add(location.Id, location);
                }
            }

            return dicLocations;
        }

        public Dictionary<int, Location> GetLocations(bool bRefresh)
        {
            if (m_dicLocations != null && !bRefresh)
            {
                return m_dicLocations;
            }

            // On refresh the existing dictionary is cleared in place, so any caller still holding
            // it sees it empty. If the load then succeeds, the field points to the new dictionary
            // built by GetLocationsFromDataTable.
            if (m_dicLocations == null)
            {
                m_dicLocations = new Dictionary<int,Location>();
            }
            else
            {
                m_dicLocations.Clear();
            }

            // With no database, a blank query or a null result, the cache is left empty but not
            // null. Later calls without refresh then return that empty cache instead of retrying.
            if (GALVATECUserFPLocal.Instance.DataBase == null)
            {
                return m_dicLocations;
            }

            string strLocationsSqlSentence = GetLocationsSqlSentence();

            if (strLocationsSqlSentence.Trim().Length == 0)
            {
                return m_dicLocations;
            }

            string strMessage = "";
            DataTable dtLocations = GALVATECUserFPLocal.Instance.DataBase.ExecuteQuery(
                strLocationsSqlSentence, ref strMessage);

            if (dtLocations == null)
            {
                return m_dicLocations;
            }

            m_dicLocations = GetLocationsFromDataTable(dtLocations);

            return m_dicLocations;
        }

        public Location GetLocationByLocationName(string strLocationName)
        {
            // A null name throws here, because Trim runs before any null check. A name of only
            // whitespace returns null.
            if (strLocationName.Trim().Length == 0)
            {
                return null;
            }

            // Reading through Locations means the first lookup triggers the database load.
            Dictionary<int, Location> dicLocations = this.Locations;

            if (dicLocations == null)
            {
                return null;
            }

            if (dicLocations.Count == 0)
            {
                return null;
            }

            // Both sides are upper-cased with the invariant culture, so "berlin" matches "Berlin".
            IEnumerable<Location> query =
                from location in dicLocations.Values
                where location.LocationName.ToUpper(CultureInfo.InvariantCulture) ==
                strLocationName.ToUpper(CultureInfo.InvariantCulture)
                select location;

            if (query == null)
            {
                return null;
            }

            if (query.Count() == 0)
            {
                return null;
            }

            // The query runs up to twice, once for Count and once for ToList. If several locations
            // share the name, the one found first while enumerating the dictionary's values is
            // returned.
            return query.ToList()[0];
        }

        #endregion Public Methods
    }
}
