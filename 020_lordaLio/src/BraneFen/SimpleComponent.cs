/*
 * Pairs component data and article data, and writes them to and reads them from a map keyed
 * "SimpleComponent". Parts that are null are left out when writing. When reading, a part is built
 * only if its key is present.
 */
using System.Collections.ObjectModel;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    public class SimpleComponent
    {
        public ComponentData ComponentData { get; set; }
        public ArticleData Article { get; set; }

        internal HsbMap ToMap()
        {
            var map = new HsbMap("SimpleComponent");
            map.Add("MAV", 1);
            if (ComponentData != null)
                map.Add(ComponentData.ToMap());
            if (Article != null)
                map.Add(Article.ToMap());
            return map;
        }

        /// <summary>
        /// A missing key leaves the matching property unchanged rather than setting it to null, so
        /// reuse of an instance can keep stale data.
        /// </summary>
        internal void FromMap(HsbMap map)
        {
            if (map.ContainsKey("ComponentData"))
            {
                ComponentData = new ComponentData();
                ComponentData.FromMap(map.GetMap("ComponentData"));
            }
            if (map.ContainsKey("ArticleData"))
            {
                Article = new ArticleData();
                Article.FromMap(map.GetMap("ArticleData"));
            }
        }
    }
    public class SimpleComponentCollection : Collection<SimpleComponent>
    {
    }
}
