/*
 * Models a city that belongs to a Country, and loads cities from the city table through the shared
 * database helper's ExecuteQueryDS. GetCityFromDataRow turns each query row into a City.
 * GetCitiesByCountry returns a new dictionary for one country on every call, and Country uses it
 * to fill its lazy Cities list. GetCities keeps one static cache of all cities, which
 * GetCityByCityId reads. To attach each cached city to a country, it goes through
 * Country.GetCountryByCountryId. City objects in this static cache are separate instances from
 * those held in a Country's Cities dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using zenraVio.DataBase;

namespace zenraVio.Locations
{
    [Serializable]
    public class City
    {
        #region Internal properties

        #region Main information
            /// <summary>
            /// Set only by the constructor and exposed read-only. Rows whose CIT_ID can't be parsed
            /// get -1.
            /// </summary>
            private int				m_iId						    = -1;
            private string			m_strName						= "";
            /// <summary>
            /// The owning country. Rows that produce a City always have a non-null country here,
            /// because GetCityFromDataRow returns null without one.
            /// </summary>
            private Country         m_Country                       = null;
            /// <summary>
            /// Country's SQL generation reads this flag to decide whether to emit an INSERT, UPDATE
            /// or DELETE for the city.
            /// </summary>
            private ObjectState     m_ObjectState                   = ObjectState.Unknown;
        #endregion	// Main information

        #region STATIC PROPERTIES

            private static string				m_strUnknownCityName			    = "Unknown";
            /// <summary>
            /// Static cache of every city keyed by id. It is null until GetCities first runs, and
            /// it is rebuilt only when GetCities is called with bReload set.
            /// </summary>
            private static Dictionary<int, City> m_dicCities                        = null;

        #endregion	// STATIC PROPERTIES

        #region External Properties

            public int Id
            {
                get { return m_iId; }
            }

            public string Name
            {
                get {   return m_strName;   }
                set {   m_strName = value;  }
            }

            public Country CountryAssociated
            {
                get { return m_Country; }
            }
            public ObjectState CurrentObjectState
            {
                get { return m_ObjectState; }
                set { m_ObjectState = value; }
            }
            public static string UnknownCityName
            {
                get { return m_strUnknownCityName; }
            }

        #endregion	// EXTERNAL PROPERTIES
        
        #endregion	// Internal properties

        #region Constructors

        public City(int iId, string strName,  Country country, ObjectState objectState)
        {
		    m_iId					        = iId;
            m_strName                       = strName;
            m_Country                       = country;
            m_ObjectState                   = objectState;
        }

        public override string ToString()
        {
            return m_strName;
        }

        #endregion	// Constructors

        #region Static methods

        /// <summary>
        /// Returns null when either the row or the country is null. An unparsable CIT_ID becomes -1
        /// rather than failing. Cities read from the database start as Unchanged, so they produce
        /// no SQL until edited.
        /// </summary>
        private static City GetCityFromDataRow(DataRow drCity, Country country)
        {
            if (drCity == null) 
                return null;

            if (country == null) 
                return null;

            int iCityId = -1;

            try
            {
                // The value goes through ToString first, so a DBNull id becomes an empty string
                // and fails to convert. The catch then sets -1.
                iCityId = Convert.ToInt32(drCity["CIT_ID"].ToString());
            }
            catch (Exception) { iCityId = -1; }

            string strName = drCity["CIT_NAME"].ToString();

            return new City(iCityId, strName, country, ObjectState.Unchanged);
        }

        /// <summary>
        /// Returns a Dictionary&lt;int, City&gt; with the Cities belonging to the given Country
        /// </summary>
        /// <param name="country">Countru to get cities registered in Dictionary of GalvatecUserFP DB</param>
        /// <returns>The Dictionary&lt;int, City&gt; with the Cities belonging to the given Country</returns>
        public static Dictionary<int, City> GetCitiesByCountry(Country country)
        {

            Dictionary<int, City> dicCities = new Dictionary<int, City>();

            // A null country gives an empty dictionary, never null. Country.GetCities relies on
            // this.
            if (country == null) return dicCities;

            string strQuery =   " SELECT CIT_ID, COU_ID, CIT_NAME " +
                                " FROM GALVATEC_CITY " +
                                " WHERE COU_ID = " + country.Id.ToString();

            DataSet dsCites = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery, false);
            if (dsCites == null) return dicCities;
            if (dsCites.Tables.Count == 0) return dicCities;

            foreach (DataRow drCity in dsCites.Tables[0].Rows)
            {
                City city = GetCityFromDataRow(drCity, country);
                // If two rows share an id, the first row wins and later ones are dropped silently.
                if (city != null && dicCities.ContainsKey(city.Id) == false)
                {
                    dicCities.Add(city.Id, city);
                }
            }

            return dicCities;
        }

        public static bool IsCityNameForCountryAlreadyRegisteredInGalvatecUserFPDB(Country countryToReview, string strCityName)
        {
            if (countryToReview == null) 
                return false;

            // The name is matched exactly as stored in SQL. Single quotes are doubled, so O'Brien
            // becomes 'O''Brien', and a null name searches for the empty string.
            string strQuery = " SELECT CIT_ID " +
                        " FROM GALVATEC_CITY " +
                        " WHERE COU_ID = " + countryToReview.Id.ToString() + 
                        " AND CIT_NAME = '" + (strCityName ?? "").Replace("'", "''") + "'";

            DataSet dsCities = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery, false);
            if (dsCities == null) return false;
            if (dsCities.Tables.Count == 0) return false;
            // Any matching row, even more than one, gives true.
            if (dsCities.Tables[0].Rows.Count == 0) return false;

            return true;
        }

        /// <summary>
        /// The cache is replaced before the query runs. If the query returns nothing, the empty
        /// dictionary stays cached and is returned by later calls until a reload.
        /// </summary>
        private static Dictionary<int, City> GetCities(bool bReload)
        {
            if (m_dicCities != null && !bReload) 
                return m_dicCities;

            m_dicCities = new Dictionary<int, City>();

            string strQuery = " SELECT * FROM GALVATEC_CITY";

            DataSet dsCites = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery, false);
            if (dsCites == null) return m_dicCities;
            if (dsCites.Tables == null) return m_dicCities;
            if (dsCites.Tables.Count == 0) return m_dicCities;

            foreach (DataRow drCity in dsCites.Tables[0].Rows)
            {
                if (drCity == null) continue;

                Country country = null;

                try
                {
                    // Resolving the country loads the Country cache if it is empty. A COU_ID that
                    // can't be parsed makes the row be skipped.
                    country = Country.GetCountryByCountryId(Convert.ToInt32(drCity["COU_ID"].ToString()));
                }
                catch (Exception) { continue; }

                // Rows whose country isn't in the Country cache are left out of the city cache.
                if (country != null)
                {
                    City city = GetCityFromDataRow(drCity, country);

                    if (city != null && m_dicCities.ContainsKey(city.Id) == false)
                    {
                        m_dicCities.Add(city.Id, city);
                    }
                }
            }

            return m_dicCities;
        }

        private static Dictionary<int, City> GetCities()
        {
            return GetCities(false);
        }

        #endregion  // Static methods

        #region Other Static Methods
        
        /// <summary>
        /// Returns a City object or null by a given CityId
        /// </summary>
        /// <param name="iCityId">Id of the city to get from Countries Dictionary</param>
        /// <returns>City Object or null</returns>
        public static City GetCityByCityId(int iCityId)
        {
            // Ids below 1 never match, so the cache isn't touched for them. The -1 given to
            // unparsable rows is excluded this way.
            if (iCityId < 1) return null;

            if (GetCities() == null) return null;
            if (GetCities().Count == 0) return null;

            // This scans the values instead of looking up the key. The first match is returned,
            // and since keys are unique there is at most one.
            IEnumerable<City> count = GetCities().Values.Where(city => city.Id == iCityId);
            if (count == null) return null;
            if (count.Count() == 0) return null;

            return count.ToList()[0];
        }

        #endregion
    }
}
