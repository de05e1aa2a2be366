/*
 * Builds and caches the links between products and Acad versions read from the
 * GALVATEC_PRODUCT_ACAD_VERSION table, and answers questions about them through one shared
 * instance. GetProductAcadVersions fills the cached dictionary, keyed by PAV_ID, on its first
 * call. It resolves each row's product through a products hashtable and each row's version through
 * AcadVersionManager. Each public lookup starts from that cache and filters it by product name, by
 * version number or by the OEM version list. The AcadProductInfo methods turn the chosen version
 * numbers into entries through GalvatecIO.GetAcadProducts, then either take one entry or let
 * AcadProductManager pick the major one.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

using zenraVio.DataBase;

namespace zenraVio.Applications
{
    public class ProductAcadVersionManager
    {
        /// <summary>
        /// Created by the static constructor, so Instance is non-null from the first use of the
        /// type.
        /// </summary>
        private static ProductAcadVersionManager m_Instance;
        /// <summary>
        /// Cache keyed by PAV_ID. It stays null until the first load, then every lookup reuses it
        /// unless a refresh is asked for.
        /// </summary>
        private Dictionary<int, ProductAcadVersion> m_dicProductAcadVersions;

        public static ProductAcadVersionManager Instance
        {
            get { return m_Instance; }
        }


        #region ProductAcadVersionManager
        static ProductAcadVersionManager()
        {
            m_Instance = new ProductAcadVersionManager();
        }

        private ProductAcadVersionManager()
        {
        }
        #endregion ProductAcadVersionManager



        #region Methods
        #region GetProductAcadVersions
        /// <summary>
        /// Returns the cached map when one exists and no refresh is asked for. Once the cache is
        /// filled it is returned for any dbSource, so the source only matters on the first load. On
        /// refresh the same dictionary object is cleared and refilled, so callers holding it see
        /// the new contents.
        /// </summary>
        private Dictionary<int, ProductAcadVersion> GetProductAcadVersions(DataBaseSource dbSource, bool bRefresh)
        {
            if (m_dicProductAcadVersions != null && !bRefresh)
            {
                return m_dicProductAcadVersions;
            }

            if (m_dicProductAcadVersions != null)
            {
                m_dicProductAcadVersions.Clear();
            }
            else
            {
                m_dicProductAcadVersions = new Dictionary<int, ProductAcadVersion>();
            }

            string strQuery = " SELECT PAV_ID, PRO_ID, AVE_ID FROM GALVATEC_PRODUCT_ACAD_VERSION";

            DataSet ds = null;
            DataTable dt = null;
            bool bOk = false;
            // The local database is used only when its database object exists, and bOk records
            // that the local query ran. Otherwise the web query below runs as a fallback.
            if (dbSource == DataBaseSource.Local)
            {
                if (GALVATECUserFPLocal.Instance.DataBase != null)
                {
                    string strQueryError = "";
                    dt = GALVATECUserFPLocal.Instance.DataBase.ExecuteQuery(strQuery, ref strQueryError);
                    bOk = true;
                }
            }
            // Runs for an explicit Web source, or when the local database was not available. The
            // first table of the returned DataSet becomes the rows to read.
            if (dbSource == DataBaseSource.Web || !bOk)
            {
                ds = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery, true);
                bOk = true;
                if (ds != null && ds.Tables.Count > 0)
                {
                    dt = ds.Tables[0];
                }
            }

            // With no rows the cache, now empty but non-null, is returned. Later calls then return
            // it without querying again unless a refresh is asked for.
            if (dt == null || dt.Rows == null || dt.Rows.Count == 0)
            {
                return m_dicProductAcadVersions;
            }

            int nPavId = 0;
            int nProId = 0;
            int nAveID = 0;

            Hashtable htProducts = null;

            // Products come from the local database file when it exists and yields any. Otherwise
            // the web product list is fetched.
            if( GALVATECUserFPLocal.Instance.ExistsDataBaseFile )
            {
                htProducts = GALVATECUserFPLocal.Instance.GetAllProducts();
            }

            bool bGetWebProducts = false;
            if (htProducts == null || htProducts.Count == 0)
            {
                bGetWebProducts = true;
            }

            if (bGetWebProducts)
            {
                htProducts = ProductManager.Instance.GetWebProducts(true);
            }

            // Without any products no row can be resolved, so the empty cache is returned.
            if (htProducts == null || htProducts.Count == 0)
            {
                return m_dicProductAcadVersions;
            }


            // A row is kept only if all three ids parse as integers, its PRO_ID is found in the
            // product hashtable and its AVE_ID resolves to a known version; any failure skips the
            // row. Example: row (PAV_ID 5, PRO_ID 2, AVE_ID 9) is added under key 5 only if
            // product 2 and version 9 both resolve.
            foreach (DataRow drProductAcadVersion in dt.Rows)
            {
                if (drProductAcadVersion != null)
                {
                    try
                    {
                        // The value is parsed through ToString, so a DBNull or a non-numeric value
                        // throws here, and continue skips the row.
                        nPavId = Convert.ToInt32(drProductAcadVersion["PAV_ID"].ToString());
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    try
                    {
                        nProId = Convert.ToInt32(drProductAcadVersion["PRO_ID"].ToString());
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    try
                    {
                        nAveID = Convert.ToInt32(drProductAcadVersion["AVE_ID"].ToString());
                    }
                    catch (Exception)
                    {
                        continue;
                    }


                    Product product = ProductManager.Instance.GetProductFromHashtableWithStringKeyByProductId(htProducts, nProId);

                    if (product != null)
                    {
                        AcadVersion acadVersion = AcadVersionManager.Instance.GetAcadVersionById(nAveID);

                        if (acadVersion != null)
                        {
                            // A repeated PAV_ID keeps the first row seen, and later duplicates are
                            // ignored.
                            if (!m_dicProductAcadVersions.ContainsKey(nPavId))
                            {
                                ProductAcadVersion productAcadVersionNew = new ProductAcadVersion(nPavId, product, acadVersion);

                                m_dicProductAcadVersions.Add(productAcadVersionNew.Id, productAcadVersionNew);
                            }
                        }


                    }

                }
            }


            return m_dicProductAcadVersions;
        }
        #endregion GetProductAcadVersions



        #region GetProductAcadVersionsByProduct
        /// <summary>
        /// Matches by product name, upper-cased with the invariant culture, not by product id, so
        /// two Product objects with the same name get the same links. Returns a new dictionary,
        /// never the cache itself; it is empty for a null product or when nothing matches.
        /// </summary>
        public Dictionary<int, ProductAcadVersion> GetProductAcadVersionsByProduct(DataBaseSource dbSource, Product pr)
        {
            Dictionary<int, ProductAcadVersion> dicProductAcadVersions = new Dictionary<int, ProductAcadVersion>();

            if (pr == null)
            {
                return dicProductAcadVersions;
            }


            Dictionary<int, ProductAcadVersion> dicAllProductAcadVersions = GetProductAcadVersions(dbSource, false);
            if (dicAllProductAcadVersions == null || dicAllProductAcadVersions.Count == 0)
            {
                return dicProductAcadVersions;
            }

            IEnumerable<ProductAcadVersion> productAcadVersions = dicAllProductAcadVersions.Values.Where(acadProductVersion =>
                                              acadProductVersion.ProductAssociated.Name.ToUpper(CultureInfo.InvariantCulture) == pr.Name.ToUpper(CultureInfo.InvariantCulture));


            if(productAcadVersions == null || productAcadVersions.Count() == 0)
            {
                return dicProductAcadVersions;
            }

            // Keys are unique because the values come from a dictionary already keyed by Id.
            dicProductAcadVersions = productAcadVersions.ToDictionary(pav => pav.Id);
            
            return dicProductAcadVersions;
        }
        #endregion GetProductAcadVersionsByProduct



        #region GetProductAcadVersionByProductAndVersion
        /// <summary>
        /// Returns the first of the product's links whose version number equals
        /// acadVersion.Version. If several match, dictionary enumeration order decides which one is
        /// returned.
        /// </summary>
        public ProductAcadVersion GetProductAcadVersionByProductAndVersion(DataBaseSource dbSource, Product pr, AcadVersion acadVersion)
        {
            if (acadVersion == null)
            {
                return null;
            }

            Dictionary<int, ProductAcadVersion> dicProductAcadVersions = GetProductAcadVersionsByProduct(dbSource, pr);
            if (dicProductAcadVersions == null || dicProductAcadVersions.Count == 0)
            {
                return null;
            }

            foreach(ProductAcadVersion pav in dicProductAcadVersions.Values)
            {
                if(pav != null && pav.AcadVersionAssociated != null && pav.AcadVersionAssociated.Version == acadVersion.Version)
                {
                    return pav;
                }
            }

            return null;
        }
        #endregion GetProductAcadVersionsByProduct


        #region GetAcadProductByProductAcadVersion
        /// <summary>
        /// Asks GalvatecIO for products of the link's single version number and returns whichever
        /// entry the Hashtable enumerates first. Hashtable has no defined order, so with several
        /// entries the choice is not fixed. Any exception during enumeration gives null.
        /// </summary>
        public AcadProductInfo GetAcadProductByProductAcadVersion(ProductAcadVersion pav)
        {
            if (pav == null || pav.AcadVersionAssociated == null )
            {
                return null;
            }
            
            Hashtable htAcadProducts = GalvatecIO.GetAcadProducts(new ArrayList() { pav.AcadVersionAssociated.Version});

            if (htAcadProducts == null || htAcadProducts.Count == 0)
            {
                return null;
            }

            try
            {
                foreach (AcadProductInfo acadProduct in htAcadProducts.Values)
                {
                    return acadProduct;
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion GetAcadProductByProductAcadVersion



        #region GetAcadProductForProductAcadVersion
        /// <summary>
        /// Always reads through the Local source, which uses the web query as a fallback when no
        /// local database object exists.
        /// </summary>
        public AcadProductInfo GetAcadProductForProductAcadVersion(Product pr, AcadVersion acadVersion)
        {
            if (pr == null || acadVersion == null)
            {
                return null;
            }


            ProductAcadVersion pav = GetProductAcadVersionByProductAndVersion(DataBaseSource.Local, pr, acadVersion);

            if (pav == null)
            {
                return null;
            }

            return GetAcadProductByProductAcadVersion(pav);
        }
        #endregion GetAcadProductForProductAcadVersion


        #region GetMajorAcadProductForGalvatecProduct
        /// <summary>
        /// Collects the version numbers of all the product's links and fetches the matching
        /// products for all of them in one call, then lets AcadProductManager choose the major one.
        /// Example: links with versions 18 and 19 lead to one query for both.
        /// </summary>
        public AcadProductInfo GetMajorAcadProductForGalvatecProduct(Product pr)
        {
            if (pr == null)
            {
                return null;
            }

            Dictionary<int, ProductAcadVersion> dicProductAcadVersions = Instance.GetProductAcadVersionsByProduct(DataBaseSource.Local, pr);

            if (dicProductAcadVersions == null || dicProductAcadVersions.Count == 0)
            {
                return null;
            }



            IEnumerable<int> acadVersions = dicProductAcadVersions.Values.Select(pav => pav.AcadVersionAssociated.Version);

            if (acadVersions == null || acadVersions.Count() == 0)
            {
                return null;
            }



            Hashtable htAcadProducts = GalvatecIO.GetAcadProducts(new ArrayList(acadVersions.ToArray() ));

            if (htAcadProducts == null || htAcadProducts.Count == 0)
            {
                return null;
            }

            return AcadProductManager.Instance.GetMajorAcadProductInfo(htAcadProducts);
        }
        #endregion GetMajorAcadProductForGalvatecProduct


        #region GetMajorAcadProductForVersions
        /// <summary>
        /// Same selection as above, but it starts from version numbers the caller gives.
        /// bGetOnlyProductsWithProfiles is passed to GalvatecIO unchanged.
        /// </summary>
        public AcadProductInfo GetMajorAcadProductForVersions(List<int> lstAcadVersions, bool bGetOnlyProductsWithProfiles = false)
        {
            if (lstAcadVersions == null || lstAcadVersions.Count == 0)
            {
                return null;
            }


            Dictionary<string, AcadProductInfo> dicAcadProductsMatching = GalvatecIO.GetAcadProducts(lstAcadVersions, bGetOnlyProductsWithProfiles);

            if (dicAcadProductsMatching == null || dicAcadProductsMatching.Count == 0)
            {
                return null;
            }

            return AcadProductManager.Instance.GetMajorAcadProductInfo(dicAcadProductsMatching);
        }
        #endregion GetMajorAcadProductForVersions


        #region GetOEMProductAcadVersionsByProduct
        /// <summary>
        /// Intersects the product's links with AcadVersionManager's OEM version list: a link is
        /// kept when its version number appears in that list. Returns a new dictionary, which is
        /// empty when either side is empty or pr is null.
        /// </summary>
        public Dictionary<int, ProductAcadVersion> GetOEMProductAcadVersionsByProduct(Product pr)
        {
            Dictionary<int, ProductAcadVersion> dicOEMProductAcadVersions = new Dictionary<int, ProductAcadVersion>();

            if (pr == null)
            {
                return dicOEMProductAcadVersions;
            }

            List<int> lstOEMAcadVersions = AcadVersionManager.Instance.GetOEMAcadVersions();
            
            if (lstOEMAcadVersions == null || lstOEMAcadVersions.Count == 0)
            {
                return dicOEMProductAcadVersions;
            }


            Dictionary<int, ProductAcadVersion> dicAllProductAcadVersions = Instance.GetProductAcadVersionsByProduct(DataBaseSource.Local, pr);

            if (dicAllProductAcadVersions == null || dicAllProductAcadVersions.Count == 0)
            {
                return dicOEMProductAcadVersions;
            }


            foreach(ProductAcadVersion pav in dicAllProductAcadVersions.Values)
            {
                if(pav != null && pav.AcadVersionAssociated != null && lstOEMAcadVersions.Contains(pav.AcadVersionAssociated.Version) )
                {
                    dicOEMProductAcadVersions.Add(pav.Id, pav);
                }
            }


            return dicOEMProductAcadVersions;
        }
        #endregion GetOEMProductAcadVersionsByProduct


        #region AreAllProductAcadVersionsByProductOEMVersions
        /// <summary>
        /// Gives true only when the product has at least one link and every link id also appears in
        /// the OEM subset. A product with no links gives false, not true.
        /// </summary>
        public bool AreAllProductAcadVersionsByProductOEMVersions(Product pr)
        {
            if (pr == null)
            {
                return false;
            }


            Dictionary<int, ProductAcadVersion> dicAllProductAcadVersions = GetProductAcadVersionsByProduct(DataBaseSource.Local, pr);

            if (dicAllProductAcadVersions == null || dicAllProductAcadVersions.Count == 0)
            {
                return false;
            }


            Dictionary<int, ProductAcadVersion> dicOEMProductAcadVersions = GetOEMProductAcadVersionsByProduct(pr);

            if (dicAllProductAcadVersions == null || dicAllProductAcadVersions.Count == 0)
            {
                return false;
            }


            // Example: links {3, 7} with an OEM subset of {3} leave 7 missing, so the result is
            // false.
            foreach(int id in dicAllProductAcadVersions.Keys)
            {
                if(!dicOEMProductAcadVersions.ContainsKey(id))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion AreAllProductAcadVersionsByProductOEMVersions








        #endregion Methods


    }
}
