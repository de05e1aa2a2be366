/*
 * Models a country and its cities, keeps a locked static cache of all countries, and turns pending
 * edits into SQL. GetCountries loads the country table once into m_dicCountries, and the lookup
 * methods scan that cache. Each Country loads its own cities lazily through
 * City.GetCitiesByCountry the first time Cities is read. Callers change objects by setting
 * CurrentObjectState. GetCountriesSqlSentencesToUpdate then walks the cache and emits INSERT,
 * UPDATE and DELETE statements. UpdateCountriesInformationToGalvatecUserFPDB runs them in one
 * transaction and reloads the cache, so the edits must be made on the cached instances for them to
 * be saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using zenraVio.DataBase;
using System.Globalization;
using System.Collections;

namespace zenraVio.Locations
{
    [Serializable]
    public class Country
    {
        #region Internal properties

        #region Main information
            private int				                    m_iId					        = -1;
            private string			                    m_strName				        = "";
            /// <summary>
            /// Null means this country's cities have not been queried yet. AreCitiesQueried reads
            /// that, and the SQL generation uses it to avoid loading cities for countries nobody
            /// looked at.
            /// </summary>
            private Dictionary<int, City>               m_dicCities                     = null;
            /// <summary>
            /// Drives the SQL generation: Created, Modified and Deleted each produce statements,
            /// and any other state produces none for the country itself.
            /// </summary>
            private ObjectState                         m_ObjectState                   = ObjectState.Unknown;
        #endregion	// Main information

        #region STATIC PROPERTIES

            /// <summary>
            /// Shared by all callers, and it is created, filled and replaced only inside the lock
            /// in GetCountries(bool).
            /// </summary>
            private static Dictionary<int, Country>     m_dicCountries                  = null;
            private static string					    m_strUnknownCountryName			= "Unknown";
            private static readonly object              m_objCountriesLock              = new object();

        #endregion	// STATIC PROPERTIES

        #region External Properties

            public int Id
            {
                get { return m_iId; }
                set { m_iId = value; }
            }

            public string Name
            {
                get {   return m_strName;   }
                set {   m_strName = value;  }
            }

            /// <summary>
            /// Excluded from XML serialization, and the setter ignores any value. Reading this
            /// property is what triggers the lazy database load.
            /// </summary>
            [System.Xml.Serialization.XmlIgnore]
            public Dictionary<int, City> Cities
            {
                get 
                {
                    return this.GetCities();
                }
                set 
                {
                    //Cities list won't must be able to be set, must be got, so validation for do nothings is added.
                } 
            }
            public ObjectState CurrentObjectState
            {
                get { return m_ObjectState; }
                set { m_ObjectState = value; }
            }

            public static Dictionary<int, Country> Countries
            {
                get 
                {
                    return GetCountries();
                }
            }

            public static string UnknownCountryName
            {
                get { return m_strUnknownCountryName; }
            }

        #endregion	// EXTERNAL PROPERTIES

        #endregion	// Internal properties

        #region Constructors

        public Country()
        {
        }
        public Country(int iId, string strName, ObjectState objectState)
        {
		    m_iId					        = iId;
            m_strName                       = strName;
            m_ObjectState                   = objectState;
        }
        public override string ToString()
        {
            return m_strName;
        }

        #endregion	// Constructors

        #region Cities methods

        /// <summary>
        /// Returns if Cities are queried
        /// for a serialization object
        /// to identify that is or not necessary to serializate Cities
        /// </summary>
        /// <returns></returns>
        public bool AreCitiesQueried()
        {
            if (this.m_dicCities == null) 
                return false;
            return true;
        }

        /// <summary>
        /// Loads once per instance: after the first call the stored dictionary is returned without
        /// querying again. City.GetCitiesByCountry never returns null, so once this runs
        /// m_dicCities stays non-null.
        /// </summary>
        private Dictionary<int, City> GetCities()
        {
            if (this.m_dicCities == null)
                this.m_dicCities = new Dictionary<int, City>();
            else
                return this.m_dicCities;

            this.m_dicCities = City.GetCitiesByCountry(this);
            return this.m_dicCities;
        }

        /// <summary>
        /// Returns a City object or null by a given CityName
        /// </summary>
        /// <param name="strCityName">Name of the city to get from Countries Dictionary</param>
        /// <returns>City Object or null</returns>
        public City GetCityByCityName(string strCityName)
        {
            if (this.GetCities() == null) return null;
            if (this.GetCities().Count == 0) return null;

            // Compares upper-cased invariant-culture forms, so "paris" matches "Paris".
            // strCityName must be non-null. If two cities differ only in case, no single match
            // exists and null is returned.
            IEnumerable<City> count = Cities.Values.Cast<City>().Where(city => city.Name.ToUpper(CultureInfo.InvariantCulture) == strCityName.ToUpper(CultureInfo.InvariantCulture));
            if (count == null) return null;
            if (count.Count() != 1) return null;

            return count.ToList()[0];
        }

        /// <summary>
        /// Returns a City object or null by a given CityId
        /// </summary>
        /// <param name="iCityId">Id of the city to get from Countries Dictionary</param>
        /// <returns>City Object or null</returns>
        public City GetCityByCityId(int iCityId)
        {
            if (this.GetCities() == null) return null;
            if (this.GetCities().Count == 0) return null;

            IEnumerable<City> count = Cities.Values.Cast<City>().Where(city => city.Id == iCityId);
            if (count == null) return null;
            // Keys are unique, so a match count other than one can only mean zero matches, and
            // that returns null.
            if (count.Count() != 1) return null;

            return count.ToList()[0];
        }

        #endregion  // Cities methods

        #region Static methods

        /// <summary>
        /// The lock covers the whole check-and-load, including the database call, so concurrent
        /// first callers run one query and share one dictionary. A reload swaps in a new
        /// dictionary. Country objects handed out earlier, with any pending states on them, are no
        /// longer in the cache.
        /// </summary>
        private static Dictionary<int, Country> GetCountries(bool bReload)
        {
          lock (m_objCountriesLock)
          {
            // The non-short-circuit | evaluates both sides, which gives the same result here as
            // ||.
            if (m_dicCountries == null | bReload == true)
                m_dicCountries = new Dictionary<int, Country>();
            else
                return m_dicCountries;

            string strQuery = " SELECT COU_ID, COU_NAME FROM GALVATEC_COUNTRY";

            DataSet dsCountries = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery, false);
            if (dsCountries == null) return m_dicCountries;
            if (dsCountries.Tables.Count == 0) return m_dicCountries;

            int iCountryId = -1;
            string strCountryName = "";

            foreach (DataRow drCountry in dsCountries.Tables[0].Rows)
            {
                try
                {
                    // An unparsable COU_ID becomes -1. Because of the duplicate check below, only
                    // the first such row is kept, under key -1.
                    iCountryId = Convert.ToInt32(drCountry["COU_ID"].ToString());
                }
                catch (Exception) { iCountryId = -1; }

                strCountryName = drCountry["COU_NAME"].ToString();

                if (m_dicCountries.ContainsKey(iCountryId) == false)
                {
                    Country country = new Country(iCountryId, strCountryName, ObjectState.Unchanged);

                    m_dicCountries.Add(country.Id, country);                    
                }
            }

            return m_dicCountries;
          }
        }
        private static Dictionary<int, Country> GetCountries()
        {
            return GetCountries(false);
        }

        #endregion  // Static methods

        #region Other Static Methods

        /// <summary>
        /// Returns a Country object or null by a given countryId
        /// </summary>
        /// <param name="iCountryId">Id of the country to get from Countries Dictionary</param>
        /// <returns>Country Object or null</returns>
        public static Country GetCountryByCountryId(int iCountryId)
        {
            if (GetCountries() == null) return null;
            if (GetCountries().Count == 0) return null;

            // This scans the cached values, so the returned object is the shared cached instance.
            // Edits to it are what the SQL generation later sees.
            IEnumerable<Country> count = GetCountries().Values.Cast<Country>().Where(country => country.Id == iCountryId);
            if (count == null) return null;
            if (count.Count() != 1) return null;

            return count.ToList()[0];
        }

        /// <summary>
        /// Returns a Country object or null by a given Country Name
        /// </summary>
        /// <param name="strCountryName">Name of the country to get from Countries Dictionary</param>
        /// <returns></returns>
        public static Country GetCountryByCountryName(string strCountryName)
        {
            if (GetCountries() == null) return null;
            if (GetCountries().Count == 0) return null;

            // Case-insensitive using the invariant culture, and strCountryName must be non-null.
            // Names that differ only in case make the lookup return null, because exactly one
            // match is required.
            IEnumerable<Country> count = GetCountries().Values.Cast<Country>().Where(country => country.Name.ToUpper(CultureInfo.InvariantCulture) == strCountryName.ToUpper(CultureInfo.InvariantCulture));
            if (count == null) return null;
            if (count.Count() != 1) return null;

            return count.ToList()[0];
        }

        /// <summary>
        /// Returns a Country object for a given CityId 
        /// or null if that CityId doesn't exist in GALVATEC_CITY_DATA_BASE
        /// </summary>
        /// <param name="iCityId"></param>
        /// <returns></returns>
        public static Country GetCountryByCityId(int iCityId)
        {
            string strQuery = " SELECT COU0.COU_ID, COU0.COU_NAME " +
                            " FROM GALVATEC_COUNTRY AS COU0, " +
                            " GALVATEC_CITY AS CIT0 " +
                            " WHERE COU0.COU_ID = CIT0.COU_ID " +
                            " AND CIT0.CIT_ID = " + iCityId.ToString();

            DataSet dsCountry = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery, false);
            if (dsCountry == null) return null;
            if (dsCountry.Tables.Count == 0) return null;
            if (dsCountry.Tables.Count == 0) return null;

            int iCountryId = -1;

            try
            {
                // When the city id has no row, Rows[0] throws inside this try and the method
                // returns null.
                iCountryId = Convert.ToInt32(dsCountry.Tables[0].Rows[0]["COU_ID"].ToString());
            }
            catch (Exception) { return null; }

            string strCountryName = dsCountry.Tables[0].Rows[0]["COU_NAME"].ToString();

            return new Country(iCountryId, strCountryName, ObjectState.Unchanged);
        }


        /// <summary>
        /// Returns if a strCityName exists in GalvatecUserFPWeb DataBase.
        /// </summary>
        /// <param name="countryToReview">Country object to review</param>
        /// <param name="strCityName">Name of the city to review</param>
        /// <returns>True if Dictionary contains a city with that strCityName</returns>
        public static bool IsCityNameRegisteredInCountryOfDic(Country countryToReview, string strCityName)
        {
            if (countryToReview == null) return false;

            if (GetCountries() == null) 
                return false;
            if (GetCountries().Count == 0) 
                return false;
            
            // Resolving through the cache by id means the cities checked are those of the cached
            // instance. That includes any in-memory names not yet saved, rather than the ones on
            // the passed object.
            Country countryRegistered = GetCountryByCountryId(countryToReview.Id);
            //Review this country is Registered
            if (countryRegistered == null) return false;
            if (countryRegistered.Cities == null) return false;
            if (countryRegistered.Cities.Count == 0) return false;

            foreach(City city in countryRegistered.Cities.Values)
            {
                if (city != null)
                {
                    // Case-insensitive invariant comparison. strCityName must be non-null whenever
                    // the country has cities.
                    if (city.Name.ToUpper(CultureInfo.InvariantCulture) ==
                        strCityName.ToUpper(CultureInfo.InvariantCulture))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion  // Other Static Methods

        #region Dataset methods

        /// <summary>
        /// Discards the cached countries and any pending object states, and reads the table again.
        /// </summary>
        public static void ReloadCountries()
        {
            GetCountries(true);
        }

        /// <summary>
        /// Produces statements in cache enumeration order. For each country, its own statement
        /// comes before its cities' statements. When the list runs in order, a created country
        /// already exists when its cities' INSERTs look it up by name.
        /// </summary>
        private static List<string> GetCountriesSqlSentencesToUpdate()
        {
            List<string> lstSqlSentences = new List<string>();

            if (GetCountries() == null) return lstSqlSentences;
            if (GetCountries().Count == 0) return lstSqlSentences;

            string strQuery = "";

            foreach(Country country in GetCountries().Values)
            {
                //Must be created
                if (country.CurrentObjectState == ObjectState.Created)
                {
                    // The new id is computed inside the statement as MAX(COU_ID)+1. Selecting from
                    // a single-row aggregate derived table makes exactly one row be inserted. The
                    // in-memory Id is not updated; the reload after the update picks up the real
                    // one.
                    strQuery =  " INSERT INTO GALVATEC_COUNTRY (COU_ID, COU_NAME) " +
                                " SELECT (SELECT MAX(COU1.COU_ID) + 1 FROM GALVATEC_COUNTRY AS COU1), '" + EscapeSqlText(country.Name) + "' " +
                                " FROM (SELECT MAX(COU2.COU_ID) FROM GALVATEC_COUNTRY AS COU2)";
                    lstSqlSentences.Add(strQuery);
                }
                //Must be updated
                else if (country.CurrentObjectState == ObjectState.Modified)
                {
                    strQuery =  " UPDATE GALVATEC_COUNTRY SET COU_NAME = '" + 
                                EscapeSqlText(country.Name) + 
                                "' WHERE COU_ID = " + country.Id.ToString();
                    lstSqlSentences.Add(strQuery);
                }
                //Must be deleted
                else if (country.CurrentObjectState == ObjectState.Deleted)
                {
                    //Erase the cities before erase country
                    if (country.Cities != null)
                    {
                        if (country.Cities.Count > 0)
                        {
                            foreach(City city in country.Cities.Values)
                            {
                                strQuery = " DELETE FROM GALVATEC_CITY WHERE CIT_ID = " + city.Id.ToString();
                                lstSqlSentences.Add(strQuery);
                            }
                        }
                    }
                    strQuery = " DELETE FROM GALVATEC_COUNTRY WHERE COU_ID = " + country.Id.ToString();
                    lstSqlSentences.Add(strQuery);
                    //Avoid continue parsing Cities list of this Country deleted
                    continue;
                }

                // AreCitiesQueried is checked first so that countries whose cities were never read
                // don't trigger a database load just to find that nothing changed. City edits are
                // saved even when the country itself is Unchanged.
                if (country.AreCitiesQueried() == true && country.Cities != null && country.Cities.Count > 0)
                {
                    foreach(City city in country.Cities.Values)
                    {
                        //Must be created
                        if (city.CurrentObjectState == ObjectState.Created)
                        {
                            // The country id is looked up by the country's name rather than its
                            // Id, so this works for a country created in the same batch. The city
                            // id is MAX(CIT_ID)+1, computed the same way as for countries.
                            strQuery =  " INSERT INTO GALVATEC_CITY (CIT_ID, COU_ID, CIT_NAME) " +
                                        " SELECT (SELECT MAX(CIT1.CIT_ID) + 1 FROM " +
                                        " GALVATEC_CITY AS CIT1), " +
                                        " (SELECT COU1.COU_ID FROM GALVATEC_COUNTRY AS COU1 " +
                                        " WHERE COU1.COU_NAME = '" + EscapeSqlText(country.Name) + 
                                        "'), '" + EscapeSqlText(city.Name) + "' " +
                                        " FROM (SELECT MAX(CIT2.CIT_ID) FROM GALVATEC_CITY AS CIT2)";
                            lstSqlSentences.Add(strQuery);
                        }
                        //Must be updated
                        else if (city.CurrentObjectState == ObjectState.Modified)
                        {
                            strQuery =  " UPDATE GALVATEC_CITY SET CIT_NAME = '" + 
                                        EscapeSqlText(city.Name) + 
                                        "' WHERE CIT_ID = " + city.Id.ToString();
                            lstSqlSentences.Add(strQuery);
                        }
                        //Must be deleted
                        else if (city.CurrentObjectState == ObjectState.Deleted)
                        {
                            strQuery = " DELETE FROM GALVATEC_CITY WHERE CIT_ID = " + city.Id.ToString();
                            lstSqlSentences.Add(strQuery);
                        }
                    }
                }
            }

            return lstSqlSentences;
        }

        /// <summary>
        /// Returns true when there is nothing to run. If the transaction fails, it returns false
        /// before reloading, so the cached objects keep their pending states and the same
        /// statements can be generated again. On success, the reload resets every state to
        /// Unchanged and reads the ids the database assigned.
        /// </summary>
        public static bool UpdateCountriesInformationToGalvatecUserFPDB()
        {
            List<string> lstSqlSentences = GetCountriesSqlSentencesToUpdate();
            if (lstSqlSentences == null) return true;
            if (lstSqlSentences.Count == 0) return true;

            string strError = "";
            ArrayList arlNonQueries = ConvertStringListToArrayList(lstSqlSentences);

            if (GALVATECUserFPWeb.Instance.ExeNonQueriesInTransaction(arlNonQueries, ref strError) == false)
                return false;

            ReloadCountries();

            return true;
        }

        /// <summary>
        /// Generates the full statement list just to test whether it is empty. For deleted
        /// countries whose cities weren't loaded, that still queries their cities.
        /// </summary>
        public static bool IsNecessaryToUpdateCountriesInformation()
        {
            List<string> lstSqlSentences = GetCountriesSqlSentencesToUpdate();
            if (lstSqlSentences == null) return false;
            if (lstSqlSentences.Count == 0) return false;

            return true;
        }

        #endregion
        
        #region Utilities
            /// <summary>
            /// Copies in order into the ArrayList form that ExeNonQueriesInTransaction takes. A
            /// null or empty list gives an empty ArrayList.
            /// </summary>
            private static ArrayList ConvertStringListToArrayList(List<string> lstSqlSentences)
            {
                ArrayList arlist = new ArrayList();

                if (lstSqlSentences == null) return arlist;
                if (lstSqlSentences.Count == 0) return arlist;

                foreach(string strSqlSentence in lstSqlSentences)
                {
                    arlist.Add(strSqlSentence);
                }

                return arlist;
            }

            /// <summary>
            /// Null becomes empty and each single quote is doubled, so O'Neil becomes O''Neil for
            /// use inside a quoted SQL literal.
            /// </summary>
            private static string EscapeSqlText(string strText)
            {
                return (strText ?? "").Replace("'", "''");
            }
        #endregion
    }
}
