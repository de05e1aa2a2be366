using lordaLio.Collections;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents a <see cref="ListComponent"/>, which exists of a Componentdata and a CostCollection.
    /// </summary>
    public class ListComponent
    {
        /// <summary>
        /// Instanciates a new empty ListComponent.
        /// </summary>
        public ListComponent()
        {
            // Articles is created here and has a private setter, so it is never null.
            this.Articles = new ArticleDataCollection();
        }

        /// <summary>
        /// Gets or sets the data which represents the placing and identifying of the ListComponent.
        /// </summary>
        public ComponentData ComponentData { get; set; }

        /// <summary>
        /// Gets a collection of costs caused by the ListComponent.
        /// </summary>
        public ArticleDataCollection Articles { get; private set; }

        internal HsbMap ToMap()
        {
            var map = new HsbMap("ListComponent");
            map.Add("MAV", 1);
            // ComponentData is optional and is left out of the map when null.
            if (this.ComponentData != null)
                map.Add(this.ComponentData.ToMap());

            // The article array is always written, even when empty, and null entries are skipped.
            var costsMap = new HsbMap("ArticleData[]");
            foreach (var c in this.Articles)
            {
                if (c != null)
                {
                    costsMap.Add(c.ToMap());
                }
            }
            map.Add(costsMap);

            return map;
        }

        internal void FromMap(HsbMap map)
        {
            // Articles are appended to the existing collection, not replaced, so loading twice
            // duplicates them.
            if (map.ContainsKey("ComponentData"))
            {
                this.ComponentData = new ComponentData();
                this.ComponentData.FromMap(map.GetMap("ComponentData"));
            }

            if (map.ContainsKey("ArticleData[]"))
            {
                // Only entries keyed "ArticleData" are read, and other entries in the array are
                // ignored.
                foreach (HsbMap costMap in map.GetMap("ArticleData[]").GetEntries<HsbMap>("ArticleData"))
                {
                    var costData = new ArticleData();
                    costData.FromMap(costMap);
                    this.Articles.Add(costData);
                }
            }
        }
    }
}
