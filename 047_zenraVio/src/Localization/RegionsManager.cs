/*
 * Offers one process-wide instance, created by the static constructor, which exposes a fixed list
 * of nine regions. Each region has a name and a two-letter language code. Every read of Regions
 * goes through GetRegions.
 */
using System;
using System.Collections.Generic;

namespace zenraVio.Localization
{
    public class RegionsManager
    {
        #region Attributes

        private static RegionsManager m_Instance = null;
        private List<Region> m_lstRegions = null;
        private String m_strGeneralRegName = "General";

        #endregion Attributes

        #region Properties

        public static RegionsManager Instance
        {
            get { return RegionsManager.m_Instance; }
        }

        public List<Region> Regions
        {
            get { return GetRegions(); }
        }

        /// <summary>
        /// This starts as null, and nothing in this class assigns it.
        /// </summary>
        public Region GeneralRegion { get; set; }


        #endregion Properties

        #region Constructor

        /// <summary>
        /// The constructor is private, so the instance created in the static constructor is the
        /// only one.
        /// </summary>
        private RegionsManager()
        {
        }

        static RegionsManager()
        {
            m_Instance = new RegionsManager();
        }
        #endregion Constructor

        #region Private Methods
        private List<Region> GetRegions()
        {
            // Nothing in this class sets m_lstRegions. Each call therefore builds new Region
            // objects and a new list, and edits to one returned list are not seen by the next
            // read.
            if (m_lstRegions != null)
            {
                return m_lstRegions;
            }

            List<Region> lstRegions = new List<Region>();

            // North America and UK both use "en", so a language code does not identify a region
            // uniquely.
            Region regionDach = new Region("DACH", "de");
            Region regionDutch = new Region("Dutch", "nl");
            Region regionFrance = new Region("France", "fr");
            Region regionIT = new Region("IT", "it");
            Region regionJapan = new Region("Japan", "ja");
            Region regionLatinAmerica = new Region("Latin America", "es");
            Region regionNordic = new Region("Nordic", "nb"); //Norwegian: Bokmål
            Region regionNorthAmerica = new Region("North America", "en");
            Region regionUK = new Region("UK", "en");

            // The order of these Add calls is the order callers see in the returned list.
            lstRegions.Add(regionDach);
            lstRegions.Add(regionDutch);
            lstRegions.Add(regionFrance);
            lstRegions.Add(regionIT);
            lstRegions.Add(regionJapan);
            lstRegions.Add(regionLatinAmerica);
            lstRegions.Add(regionNordic);
            lstRegions.Add(regionNorthAmerica);
            lstRegions.Add(regionUK);

            return lstRegions;
        }
        #endregion Private Methods
    }
}
