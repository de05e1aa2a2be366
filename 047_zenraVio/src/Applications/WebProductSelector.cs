/*
 * Wraps WebProduct instances in selectable entries and builds such entries in bulk from a
 * Hashtable of products, one entry per ProductId. The list method reuses the dictionary method, so
 * both skip null values and handle duplicates in the same way.
 */
using System.Collections.Generic;
using System.Linq;
using zenraVio.Selection;

namespace zenraVio.Applications
{
    public class WebProductSelector : Selector
    {
        /// <summary>
        /// Defaults to an empty WebProduct, so a selector made with the parameterless constructor
        /// holds a product object until another one is assigned.
        /// </summary>
        private WebProduct m_WebProduct = new WebProduct();

        public WebProduct WebProductAssociated { get { return m_WebProduct; } set { m_WebProduct = value; } }

        public WebProductSelector()
            : base()
        {
        }

        public WebProductSelector(WebProduct webProduct, bool bIsSelected)
            : base(bIsSelected)
        {
            m_WebProduct = webProduct;
        }

        /// <summary>
        /// Null values are skipped, and when two products share a ProductId, the one met first in
        /// Hashtable enumeration order is kept. A null or empty table yields an empty dictionary,
        /// never null.
        /// </summary>
        public static Dictionary<int, WebProductSelector> GetWebProductSelectorsFromWebProductsDic( System.Collections.Hashtable htWebProducts, bool bSelectWebProducts)
        {
            Dictionary<int, WebProductSelector> dicWebProductSelectors = new Dictionary<int, WebProductSelector>();
            if (htWebProducts == null || htWebProducts.Count == 0)
            {
                return dicWebProductSelectors;
            }

            foreach (WebProduct webProduct in htWebProducts.Values)
            {
                if (webProduct == null)
                {
                    continue;
                }

                var aSel = new WebProductSelector(webProduct, bSelectWebProducts);
                if (dicWebProductSelectors.ContainsKey(webProduct.ProductId) == false)
                {
                    dicWebProductSelectors.Add(webProduct.ProductId, aSel);
                }
            }

            return dicWebProductSelectors;
        }

        public static List<WebProductSelector> GetWebProductSelectorsFromWebProductsList(System.Collections.Hashtable htWebProducts, bool bSelectWebProducts)
        {
            Dictionary<int, WebProductSelector> dicWebProductSelectors = GetWebProductSelectorsFromWebProductsDic(htWebProducts, bSelectWebProducts);
            List<WebProductSelector> lstWebProductSelectors = new List<WebProductSelector>();

            if (dicWebProductSelectors == null || dicWebProductSelectors.Count == 0)
            {
                return lstWebProductSelectors;
            }

            // The order follows the dictionary's enumeration, not the input table.
            lstWebProductSelectors = dicWebProductSelectors.Values.ToList();
            return lstWebProductSelectors;
            
        }
    }
}
