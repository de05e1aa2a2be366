/*
 * Extension methods on ProductManager that turn a user's permission data (platforms, product
 * permissions, module lists) into product, module, web product and download-location lookups. Most
 * queries start from GetUserPlatformPermissionByProduct or a walk over every platform, then
 * resolve module entries through GetModules against the ModuleManager catalog. GetWebProducts
 * builds and caches web products in productManager.WebProductsByFilters, and the customer-product,
 * updated-product and single-product lookups all go through it, so its bRefresh flag decides
 * whether that cache is rebuilt. Download-location helpers derive a SoftwarePermission from the
 * matching product permission before asking the singleton manager for locations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using zenraVio.Applications;
using zenraVio.Licensing;

namespace calvaTra.Applications
{
    /// <summary>
    /// This class is an Extension class for the ProductManager
    /// </summary>
    public static class ProductMgrExts
    {
        /// <summary>
        /// Platform short name of the updater
        /// </summary>
        private static string UpdaterPlatform
        {
            // A constant platform short name, compared case-insensitively in GetWebProducts so
            // that this platform's products are kept even when its isUpdateAllowed flag is false.
            get { return "UPD"; }
        }

        /// <summary>
        /// Returns the first platform, in list order, that holds a product permission whose
        /// productVersion.name matches strProductName ignoring case, or null. The productManager
        /// argument is not read. Later platforms holding the same name are never reached, so every
        /// per-product lookup in this class sees only that first platform.
        /// </summary>
        public static userPlatformPermission GetUserPlatformPermissionByProduct(this ProductManager productManager, UserAppsPermissions userAppsPermissions, string strProductName)
        {
            if (string.IsNullOrEmpty(strProductName))
                return null;

            if (userAppsPermissions == null || userAppsPermissions.userPlatformPermissions == null || userAppsPermissions.userPlatformPermissions.Count == 0)
                return null;

            foreach (userPlatformPermission userPlat in userAppsPermissions.userPlatformPermissions)
            {
                if (userPlat == null || userPlat.productPermissions == null || userPlat.productPermissions.Count == 0)
                    continue;

                // Null entries and entries without a productVersion are skipped, not treated as a
                // failure, so a partly filled permission list still yields matches.
                foreach (productPermission productPerm in userPlat.productPermissions)
                {
                    if (productPerm == null || productPerm.productVersion == null)
                        continue;

                    if (string.Compare(productPerm.productVersion.name, strProductName, true) == 0)
                        return userPlat;
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves permission module entries into catalog Module objects keyed by name. An empty
        /// table comes back for a null manager or a null or empty list. Entries whose fullName the
        /// ModuleManager cannot find are dropped silently, so the result can hold fewer entries
        /// than the input.
        /// </summary>
        public static Hashtable GetModules(this ProductManager productManager, List<module> lstmodules)
        {
            Hashtable htModules = new Hashtable();

            if (productManager == null || lstmodules == null || lstmodules.Count == 0)
                return htModules;

            foreach (module mod in lstmodules)
            {
                if (mod == null)
                    continue;

                // Duplicates are detected by exact fullName, because a default Hashtable compares
                // keys case-sensitively; "Walls" and "walls" both get resolved.
                if (htModules.ContainsKey(mod.fullName))
                    continue;

                zenraVio.Applications.Module mdule = ModuleManager.Instance.GetModuleByName(mod.fullName, true);

                if (mdule == null)
                    continue;

                // The new Module takes its id and zip files from the catalog entry, but its name,
                // requireCompanyDirectory and description from the permission entry.
                zenraVio.Applications.Module md = new zenraVio.Applications.Module(mdule.ModuleId, mod.fullName,
                    mod.requireCompanyDirectory, mod.description, mdule.ZipFiles);

                htModules.Add(md.Name, md);
            }

            return htModules;
        }

        /// <summary>
        /// Collects the distinct fullNames of the modules on the first platform that holds this
        /// product, keeping the platform's order. The empty list is returned for missing input, an
        /// unmatched product or a platform without modules.
        /// </summary>
        public static List<string> GetProductModuleNames(this ProductManager productManager, UserAppsPermissions userAppsPermissions, string strProductName)
        {
            List<string> lstStrModules = new List<string>();

            if (userAppsPermissions == null || string.IsNullOrEmpty(strProductName))
                return lstStrModules;

            userPlatformPermission userPlatformPerm = GetUserPlatformPermissionByProduct(productManager, userAppsPermissions, strProductName);
            if (userPlatformPerm == null || userPlatformPerm.modules == null || userPlatformPerm.modules.Count == 0)
                return lstStrModules;

            foreach (module mod in userPlatformPerm.modules)
            {
                if (mod == null)
                    continue;

                // Contains is an ordinal, case-sensitive check, so names differing only in case
                // are both kept; for ["A", "A", "a"] the result is ["A", "a"].
                if (lstStrModules.Contains(mod.fullName))
                    continue;

                lstStrModules.Add(mod.fullName);
            }

            return lstStrModules;
        }

        public static List<module> GetProductModulesList(this ProductManager productManager, UserAppsPermissions userAppsPermissions, string strProductName)
        {
            List<module> lstModules = new List<module>();

            if (userAppsPermissions == null || string.IsNullOrEmpty(strProductName))
                return lstModules;

            userPlatformPermission userPlatformPerm = GetUserPlatformPermissionByProduct(productManager, userAppsPermissions, strProductName);
            if (userPlatformPerm == null || userPlatformPerm.modules == null || userPlatformPerm.modules.Count == 0)
                return lstModules;

            // The platform's own list is returned, not a copy, so callers that add or remove
            // entries change the permission data itself.
            lstModules = userPlatformPerm.modules;

            return lstModules;
        }

        /// <summary>
        /// Array form of GetProductModuleNames; an empty array, never null, is returned when there
        /// are no names.
        /// </summary>
        public static string[] GetProductModuleNamesArray(this ProductManager productManager, UserAppsPermissions userAppsPermissions, string strProductName)
        {
            List<string> lstModules = GetProductModuleNames(productManager, userAppsPermissions, strProductName);
            if (lstModules == null || lstModules.Count == 0)
                return new string[] { };

            return lstModules.ToArray<string>();
        }

        /// <summary>
        /// Returns the resolved Module objects for the first platform holding this product, or an
        /// empty table when that platform lists no modules.
        /// </summary>
        public static Hashtable GetProductModules(this ProductManager productManager, UserAppsPermissions userAppsPermissions, string strProductName)
        {
            List<module> modules = GetProductModulesList(productManager, userAppsPermissions, strProductName);
            if (modules == null || modules.Count == 0)
                return new Hashtable();

            return GetModules(productManager, modules);
        }

        /// <summary>
        /// Merges the modules of every platform into one list, keeping the first entry seen for
        /// each fullName.
        /// </summary>
        private static List<module> GetAllModules(this ProductManager productManager, UserAppsPermissions userAppsPermissions)
        {
            List<module> lstAllModules = new List<module>();

            if (userAppsPermissions == null || userAppsPermissions.userPlatformPermissions == null || userAppsPermissions.userPlatformPermissions.Count == 0)
                return lstAllModules;

            foreach (userPlatformPermission userPlat in userAppsPermissions.userPlatformPermissions)
            {
                if (userPlat == null)
                    continue;

                List<module> lstmodules = userPlat.modules;
                if (lstmodules == null || lstmodules.Count == 0)
                    continue;

                foreach (module mod in lstmodules)
                {
                    if (mod == null)
                        continue;

                    // Unlike GetModules and GetProductModuleNames, this duplicate check ignores
                    // case: with platform one listing "Walls" and platform two "walls", only the
                    // "Walls" entry is kept.
                    module moduleFound = lstAllModules.FirstOrDefault(modToCheck => string.Compare(modToCheck.fullName, mod.fullName, true) == 0);
                    if (moduleFound == null)
                        lstAllModules.Add(mod);
                }
            }

            return lstAllModules;
        }

        /// <summary>
        /// Resolves the merged modules of all platforms into catalog Module objects. Resolution is
        /// done with the ProductManager singleton rather than the passed instance; GetModules reads
        /// that argument only for its null check.
        /// </summary>
        public static Hashtable GetAllUserModules(this ProductManager productManager, UserAppsPermissions userAppsPermissions)
        {
            Hashtable htAllModules = new Hashtable();

            List<module> lstAllModules = GetAllModules(productManager, userAppsPermissions);
            if (lstAllModules == null || lstAllModules.Count == 0)
                return htAllModules;

            htAllModules = GetModules(zenraVio.Applications.ProductManager.Instance, lstAllModules);

            return htAllModules;
        }

        /// <summary>
        /// Maps each module _id to its fullName for the first platform holding the product; when
        /// two entries share an _id, the first one's name is kept.
        /// </summary>
        public static Dictionary<string, string> GetProductModuleIdsAndNames(this ProductManager productManager, UserAppsPermissions userAppsPermissions, string strProductName)
        {
            Dictionary<string, string> dicIdsAndNames = new Dictionary<string, string>();

            if (userAppsPermissions == null || string.IsNullOrEmpty(strProductName))
                return dicIdsAndNames;

            userPlatformPermission userPlatformPerm = GetUserPlatformPermissionByProduct(productManager, userAppsPermissions, strProductName);
            if (userPlatformPerm == null || userPlatformPerm.modules == null || userPlatformPerm.modules.Count == 0)
                return dicIdsAndNames;

            foreach (module mod in userPlatformPerm.modules)
            {
                if (mod == null)
                    continue;

                if (dicIdsAndNames.ContainsKey(mod._id))
                    continue;

                dicIdsAndNames.Add(mod._id, mod.fullName);
            }

            return dicIdsAndNames;
        }

        /// <summary>
        /// Array form of the dictionary overload, returned through the ref parameters. Both arrays
        /// are replaced on every call, with empty arrays when nothing is found.
        /// </summary>
        public static void GetProductModuleIdsAndNames(this ProductManager productManager, UserAppsPermissions userAppsPermissions, string strProductName, ref string[] arStrModuleIds, ref string[] arStrModuleNames)
        {
            // The singleton is passed here, not productManager; the dictionary overload forwards
            // it only to the platform lookup, which does not read it.
            Dictionary<string, string> dicIdsAndNames = GetProductModuleIdsAndNames(zenraVio.Applications.ProductManager.Instance, userAppsPermissions, strProductName);

            if (dicIdsAndNames == null || dicIdsAndNames.Count == 0)
            {
                arStrModuleIds = new string[] { };
                arStrModuleNames = new string[] { };

                return;
            }

            // Dictionary Keys and Values enumerate in the same order, so index i of both arrays
            // describes the same module.
            arStrModuleIds = dicIdsAndNames.Keys.ToArray<string>();
            arStrModuleNames = dicIdsAndNames.Values.ToArray<string>();
        }

        /// <summary>
        /// Gets web site products that belong to the user
        /// </summary>
        /// <returns></returns>
        public static Hashtable GetWebProducts(this ProductManager productManager, UserAppsPermissions usrAppsPer, SoftwarePermission.delGetSoftwarePermission funGetSoftwarePermission,
            bool bRefresh, ref string strReturnMsg)
        {
            // The message is always reset to empty and nothing in this method sets it to anything
            // else.
            strReturnMsg = "";

            if (productManager == null || funGetSoftwarePermission == null)
                return new Hashtable();

            // WebProductsByFilters works as a cache on the manager: a filled table is returned as
            // is unless bRefresh is set, in which case it is cleared and rebuilt.
            if (productManager.WebProductsByFilters == null)
                productManager.WebProductsByFilters = new Hashtable();

            // An empty cache is always rebuilt, whatever bRefresh says, so a user with no
            // qualifying products triggers a rebuild on every call.
            if (productManager.WebProductsByFilters.Count > 0)
            {
                if (!bRefresh)
                    return productManager.WebProductsByFilters;

                productManager.WebProductsByFilters.Clear();
            }

            // With no platform data, the now empty cached table itself is returned, so later
            // additions by a caller would land in the cache.
            if (usrAppsPer == null || usrAppsPer.userPlatformPermissions == null || usrAppsPer.userPlatformPermissions.Count == 0)
                return productManager.WebProductsByFilters;

            string strArkitectureValueReleased = "";
            foreach (userPlatformPermission userPlat in usrAppsPer.userPlatformPermissions)
            {
                if (userPlat == null || userPlat.productPermissions == null || userPlat.productPermissions.Count == 0 ||
                    userPlat.platform == null)
                    continue;

                // A platform is kept when its updates are allowed or when its short name is the
                // updater's; for example isUpdateAllowed false with shortName "upd" is kept, while
                // isUpdateAllowed false with "ACA" is skipped.
                if (!userPlat.platform.isUpdateAllowed && string.Compare(userPlat.platform.shortName, UpdaterPlatform, true) != 0)
                    continue;

                foreach (productPermission prodPerm in userPlat.productPermissions)
                {
                    if (prodPerm == null || prodPerm.productVersion == null)
                        continue;

                    // Download paths are the configured base plus "/" plus the product name; for
                    // base "x" and product "ELE1921" this gives "x/ELE1921". productVersion is
                    // null-checked above.
                    string strHttpProdDirString = zenraVio.Settings.ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.FTPPath + "/" + prodPerm.productVersion.name;
                    // The http path is built the same way from HttpPath. This variable is
                    // reassigned for every product and only feeds the WebFolder created on the
                    // next line.
                    strArkitectureValueReleased = zenraVio.Settings.ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.HttpPath + "/" + prodPerm.productVersion.name;
                    zenraVio.WebFolder webFolder = new zenraVio.WebFolder(strHttpProdDirString, strArkitectureValueReleased, prodPerm.productVersion.name);

                    // The caller-supplied delegate turns the versionAllowed text into release
                    // permissions; products for which it returns null get no web product.
                    SoftwarePermission softwarePermission = funGetSoftwarePermission(prodPerm.versionAllowed);
                    if (softwarePermission == null)
                        continue;

                    // Every product on a platform gets that platform's whole module list, not a
                    // per-product list.
                    Hashtable htmodulesList = GetModules(productManager, userPlat.modules);

                    // Only assing permissions is these modules are found
                    if (htmodulesList == null || htmodulesList.Count == 0)
                        continue;

                    zenraVio.Applications.WebProduct web = new zenraVio.Applications.WebProduct(prodPerm.productVersion.GetId(), prodPerm.productVersion.name, prodPerm.productVersion.displayName, prodPerm.productVersion.restricted,
                        prodPerm.productVersion.description, prodPerm.productVersion.released, prodPerm.productVersion.supports64Bit, prodPerm.productVersion.needsAdminRights,
                        prodPerm.productVersion.GetCreationDate(), prodPerm.productVersion.isOld, prodPerm.productVersion.preferLightSetup,
                        prodPerm.productVersion.includeCompanyDirectory, prodPerm.productVersion.hasNewARXDirectoryNameFormat, prodPerm.productVersion.requiresPassword,
                        prodPerm.productVersion.usesBundle, htmodulesList, webFolder, softwarePermission.UntestedServiceRelease,
                        softwarePermission.Beta, softwarePermission.Development);

                    // When the same product name appears on several kept platforms, the first one
                    // processed wins and later ones are ignored.
                    if (!productManager.WebProductsByFilters.ContainsKey(prodPerm.productVersion.name))
                        productManager.WebProductsByFilters.Add(prodPerm.productVersion.name, web);
                }
            }

            return productManager.WebProductsByFilters;
        }

        /// <summary>
        /// Gets a web site product that belongs to the user
        /// </summary>
        /// <param name="strProductName"></param>
        /// <returns></returns>
        public static zenraVio.Applications.WebProduct GetWebProduct(this ProductManager productManager, string strProductName, UserAppsPermissions usrAppsPer,
            SoftwarePermission.delGetSoftwarePermission funGetSoftwarePermission, bool bRefresh, ref string strReturnMsg)
        {
            // Returns the cached or rebuilt web product whose key equals strProductName exactly;
            // Hashtable keys are case-sensitive here, unlike the case-insensitive name matching
            // used elsewhere in this class.
            Hashtable htWebProds = GetWebProducts(productManager, usrAppsPer, funGetSoftwarePermission, bRefresh, ref strReturnMsg);

            if (htWebProds == null || htWebProds.Count == 0)
                return null;

            if (!htWebProds.ContainsKey(strProductName))
                return null;

            return (WebProduct)htWebProds[strProductName];
        }

        /// <summary>
        /// Builds a fresh table of Product objects for the user on each call, without caching and
        /// without the platform update check applied in GetWebProducts.
        /// </summary>
        public static Hashtable GetUserProducts(this ProductManager productManager, UserAppsPermissions usrAppsPer,
                                            SoftwarePermission.delGetSoftwarePermission funGetSoftwarePermission
                                            , ProductsFilter productsFilter, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (productManager == null || funGetSoftwarePermission == null)
                return new Hashtable();

            // For missing platform data this returns the shared web product cache rather than a
            // new empty table.
            if (usrAppsPer == null || usrAppsPer.userPlatformPermissions == null || usrAppsPer.userPlatformPermissions.Count == 0)
                return productManager.WebProductsByFilters;

            Hashtable htUserProducts = new Hashtable();
            foreach (userPlatformPermission userPlat in usrAppsPer.userPlatformPermissions)
            {
                if (userPlat == null || userPlat.productPermissions == null || userPlat.productPermissions.Count == 0)
                    continue;

                foreach (productPermission prodPerm in userPlat.productPermissions)
                {
                    if (prodPerm == null)
                        continue;

                    SoftwarePermission softwarePermission = funGetSoftwarePermission(prodPerm.versionAllowed);
                    if (softwarePermission == null)
                        continue;

                    // Modules come from the first platform holding this product's name, which can
                    // differ from userPlat when the same product is listed on several platforms.
                    Hashtable htmodulesList = GetProductModules(productManager, usrAppsPer, prodPerm.productVersion.name);

                    // Only assing permissions is these modules are found
                    if (htmodulesList == null || htmodulesList.Count == 0)
                        continue;

                    // Filter
                    if ((productsFilter == ProductsFilter.AllExceptOld || productsFilter == ProductsFilter.NotOldAndNotUseBundle) && prodPerm.productVersion.isOld)
                        continue;

                    // Filter
                    if ((productsFilter == ProductsFilter.NotUseBundle || productsFilter == ProductsFilter.NotOldAndNotUseBundle) && prodPerm.productVersion.usesBundle)
                        continue;

                    zenraVio.Applications.Product product = new zenraVio.Applications.Product(prodPerm.productVersion.GetId(), prodPerm.productVersion.name,
                        prodPerm.productVersion.displayName, prodPerm.productVersion.restricted,
                        prodPerm.productVersion.description, prodPerm.productVersion.released, prodPerm.productVersion.supports64Bit,
                        prodPerm.productVersion.needsAdminRights, prodPerm.productVersion.GetCreationDate(),
                        prodPerm.productVersion.isOld, prodPerm.productVersion.preferLightSetup,
                        prodPerm.productVersion.includeCompanyDirectory, prodPerm.productVersion.hasNewARXDirectoryNameFormat, prodPerm.productVersion.requiresPassword,
                        prodPerm.productVersion.usesBundle, htmodulesList);

                    // The first product permission seen for a name wins, matching the rule in
                    // GetWebProducts.
                    if (!htUserProducts.ContainsKey(prodPerm.productVersion.name))
                        htUserProducts.Add(prodPerm.productVersion.name, product);
                }
            }

            return htUserProducts;
        }

        /// <summary>
        /// Builds or reuses the web products, then hands them to the three-argument
        /// GetCustomerProductsBasedOnHsbWebSite overload on the manager. Any empty or null stage
        /// yields a new empty table instead of null.
        /// </summary>
        public static Hashtable GetCustomerProductsBasedOnHsbWebSite(this ProductManager productManager, UserAppsPermissions userAppsPermissions,
            SoftwarePermission.delGetSoftwarePermission funGetSoftwarePermission, bool bRefresh, bool bSerializeNewData)
        {
            if (productManager == null || userAppsPermissions == null || userAppsPermissions.userPlatformPermissions == null || userAppsPermissions.userPlatformPermissions.Count == 0)
                return new Hashtable();

            string strReturnMsg = "";
            // bRefresh is used twice: it rebuilds the web product cache here and is also passed on
            // to the customer product step.
            Hashtable htWebProds = GetWebProducts(productManager, userAppsPermissions, funGetSoftwarePermission, bRefresh, ref strReturnMsg);
            if (htWebProds == null || htWebProds.Count == 0)
                return new Hashtable();

            Hashtable custProds = productManager.GetCustomerProductsBasedOnHsbWebSite(htWebProds, bRefresh, bSerializeNewData);
            if (custProds == null || custProds.Count == 0)
                return new Hashtable();

            return custProds;
        }

        /// <summary>
        /// Gets a customer product based on a web site product name
        /// </summary>
        /// <param name="strProductName"></param>
        /// <returns></returns>
        private static CustomerProduct GetCustomerProduct(this ProductManager productManager, UserAppsPermissions userAppsPermissions,
            SoftwarePermission.delGetSoftwarePermission funGetSoftwarePermission, string strProductName, bool bRefresh, bool bSerializeNewData)
        {
            if (productManager == null || userAppsPermissions == null || userAppsPermissions.userPlatformPermissions == null || userAppsPermissions.userPlatformPermissions.Count == 0 ||
                string.IsNullOrEmpty(strProductName))
                return null;

            Hashtable custProds = GetCustomerProductsBasedOnHsbWebSite(productManager, userAppsPermissions, funGetSoftwarePermission, bRefresh, bSerializeNewData);
            if (custProds == null || custProds.Count == 0)
                return null;

            if (!custProds.ContainsKey(strProductName))
                return null;

            return (CustomerProduct)custProds[strProductName];
        }

        /// <summary>
        /// Public form that always passes true for bSerializeNewData.
        /// </summary>
        public static CustomerProduct GetCustomerProduct(this ProductManager productManager, UserAppsPermissions userAppsPermissions,
            SoftwarePermission.delGetSoftwarePermission funGetSoftwarePermission, string strProductName, bool bRefresh)
        {
            return GetCustomerProduct(productManager, userAppsPermissions, funGetSoftwarePermission, strProductName, bRefresh, true);
        }

        /// <summary>
        /// Gets customer web products. They are updated based on what is installed for the customer
        /// </summary>
        /// <returns></returns>
        public static Hashtable GetUpdatedWebProducts(this ProductManager productManager, UserAppsPermissions userAppsPermissions,
            SoftwarePermission.delGetSoftwarePermission funGetSoftwarePermission, bool bRefresh, bool bSerializeNewData)
        {
            if (productManager == null || userAppsPermissions == null || userAppsPermissions.userPlatformPermissions == null || userAppsPermissions.userPlatformPermissions.Count == 0)
                return new Hashtable();

            string strReturnMsg = "";
            Hashtable htWebProds = GetWebProducts(productManager, userAppsPermissions, funGetSoftwarePermission, bRefresh, ref strReturnMsg);
            if (htWebProds == null || htWebProds.Count == 0)
                return new Hashtable();

            Hashtable custProds = productManager.GetCustomerProductsBasedOnHsbWebSite(htWebProds, bRefresh, bSerializeNewData);
            if (custProds == null || custProds.Count == 0)
                return new Hashtable();

            Hashtable htUpdWebProds = new Hashtable();
            foreach (CustomerProduct custProd in custProds.Values)
            {
                if (custProd == null)
                    continue;

                WebProduct webProd = productManager.GetWebProductByCustomerProduct(htWebProds, custProd);
                if (webProd == null)
                    continue;

                htUpdWebProds.Add(webProd.Name, webProd);
            }

            return htUpdWebProds;
        }

        /// <summary>
        /// This method determines the software permissions depending in the argument the method uses
        /// </summary>
        /// <param name="strVersionAllowed"></param>
        /// <returns></returns>
        public static SoftwarePermission GetSoftwarePermission(this ProductManager productManager, string strVersionAllowed)
        {
            // versionAllowed is converted to a release state by PlatformVersion, and that state's
            // name is the key SoftwarePermission looks up.
            return SoftwarePermission.GetSoftwarePermission(garviNix.cysaRel.PlatformVersion.GetReleaseStateFromVersionAllowed(strVersionAllowed).ToString());
        }

        /// <summary>
        /// Finds the first product permission, across platforms in order, whose product name
        /// matches pr.Name ignoring case, and derives the permission from its versionAllowed. When
        /// nothing matches, or input is missing, a default SoftwarePermission is returned, not
        /// null.
        /// </summary>
        public static SoftwarePermission GetSoftwarePermission(this ProductManager productManager, Product pr, UserAppsPermissions userAppsPermissions)
        {
            SoftwarePermission softPerm = new SoftwarePermission();

            if (pr == null || userAppsPermissions == null || userAppsPermissions.userPlatformPermissions == null || userAppsPermissions.userPlatformPermissions.Count == 0)
                return softPerm;

            foreach (userPlatformPermission userPlatformPerm in userAppsPermissions.userPlatformPermissions)
            {
                if (userPlatformPerm == null || userPlatformPerm.productPermissions == null || userPlatformPerm.productPermissions.Count == 0)
                    continue;

                foreach (productPermission productPerm in userPlatformPerm.productPermissions)
                {
                    if (productPerm == null || productPerm.productVersion == null)
                        continue;

                    if (string.Compare(pr.Name, productPerm.productVersion.name, true) == 0)
                    {
                        softPerm = GetSoftwarePermission(productManager, productPerm.versionAllowed);

                        return softPerm;
                    }
                }
            }

            return softPerm;
        }

        /// <summary>
        /// Gets the Web Site Download Locations for a given Product
        /// </summary>
        /// <returns></returns>
        public static Hashtable GetWebSiteDownloadLocations(this ProductManager productManager, Product pr, UserAppsPermissions userAppsPermissions)
        {
            // Permissions are worked out first because the singleton's download-location lookup
            // takes a SoftwarePermission instead of the user data.
            SoftwarePermission softService = GetSoftwarePermission(productManager, pr, userAppsPermissions);

            return zenraVio.Applications.ProductManager.Instance.GetWebSiteDownloadLocations(pr, softService);
        }

        /// <summary>
        /// Gets the Major CDownloadLocations within the Web Site Download Locations for a given Product
        /// </summary>
        /// <returns></returns>
        private static zenraVio.CDownloadLocation GetMajorWebSiteDownloadLocation(this ProductManager productManager, Product pr, UserAppsPermissions userAppsPermissions)
        {
            // Picks the major location among the product's download locations, or returns null
            // when there are none.
            Hashtable htDownLoadLocs = GetWebSiteDownloadLocations(productManager, pr, userAppsPermissions);
            if (htDownLoadLocs == null || htDownLoadLocs.Count == 0)
                return null;

            return zenraVio.CDownloadLocationManager.Instance.GetMajorDownloadLocation(htDownLoadLocs);
        }

        /// <summary>
        /// Gets the Major CDownloadLocation within the Web Site Download Locations for a given Product, using the associated user permissions
        /// </summary>
        /// <returns></returns>
        public static zenraVio.CDownloadLocation GetMajorWebSiteDownloadLocation(this ProductManager productManager, Product pr)
        {
            // Uses the permissions currently held by UserAppsPermsManager, so results depend on
            // which user data that manager has associated.
            return GetMajorWebSiteDownloadLocation(productManager, pr, UserAppsPermsManager.Instance.UserAppsPermissionsAssociated);
        }

        /// <summary>
        /// This method retrieves a new version of a product or the same product depending on the installed version to Update (i.e.: ELE1915, bIsCurVerUpdated = false) or if installed (i.e.: ELE1921, bIsCurVerUpdated = true)
        /// </summary>
        /// <returns></returns>
        public static zenraVio.CDownloadLocation GetNewOrSameDownloadLocationToUpdate(this ProductManager productManager, Product pr, ref bool bIsCurVerUpdated)
        {
            // The flag is cleared first so every return path below leaves it defined; it becomes
            // true only when an installed version was read and compared.
            bIsCurVerUpdated = false;

            zenraVio.CDownloadLocation webSiteDownLoc = GetMajorWebSiteDownloadLocation(productManager, pr);
            if (webSiteDownLoc == null)
                return null;

            // The installed version is read from the registry by product name; with none recorded
            // or an unparsable value, the web location is returned with the flag still false.
            string strCurVersion = zenraVio.GalvatecIO.GetProductVersionFromRegistry(pr.Name);
            if (string.IsNullOrEmpty(strCurVersion))
                return webSiteDownLoc;

            zenraVio.Applications.ProductVersion currentVersion = zenraVio.Applications.ProductVersion.GetProdVerFromStringVer(strCurVersion);
            if (currentVersion == null)
                return webSiteDownLoc;

            // The web location is returned with the flag set when this version comparison succeeds
            // for the web location's FullVersion against the installed one; otherwise null is
            // returned.
            if (zenraVio.Applications.ProductVersion.IsProductVersion1MajorOrEqualToVersion2(webSiteDownLoc.FullVersion, currentVersion))
            {
                bIsCurVerUpdated = true;
                return webSiteDownLoc;
            }

            // Current installed wer is higher than the web site
            return null;
        }

        /// <summary>
        /// This method verifies if there is any download location for a given product
        /// </summary>
        /// <param name="pr"></param>
        /// <param name="userAppsPermissions"></param>
        /// <returns></returns>
        public static bool IsThereAnyDownLocForProduct(this ProductManager productManager, Product pr, UserAppsPermissions userAppsPermissions)
        {
            // True only when the product's permission-derived lookup yields at least one download
            // location.
            if (pr == null || userAppsPermissions == null)
                return false;

            Hashtable htDownLocFativaries = GetWebSiteDownloadLocations(productManager, pr, userAppsPermissions);
            if (htDownLocFativaries == null || htDownLocFativaries.Count == 0)
                return false;

            return true;
        }

        /// <summary>
        /// This method will return the PlatformType value from a given Product name. By default PlatformType.ANY will be returned
        /// </summary>
        /// <param name="strProductName"></param>
        /// <returns></returns>
        public static garviNix.cysaRel.PlatformType GetPlatformType(string strProductName)
        {
            if (string.IsNullOrEmpty(strProductName))
                return garviNix.cysaRel.PlatformType.ANY;

            if (zenraVio.Applications.ProductManager.Instance.IsGarviNixProduct(strProductName))
                return garviNix.cysaRel.PlatformType.ACA;

            if (zenraVio.Applications.ProductManager.Instance.IsHsbOnRevitProduct(strProductName))
                return garviNix.cysaRel.PlatformType.RVT;

            if (zenraVio.Applications.ProductManager.Instance.IsHsbProductionControllerProduct(strProductName))
                return garviNix.cysaRel.PlatformType.MAK;

            if (zenraVio.Applications.ProductManager.Instance.IsHsbViewProduct(strProductName))
                return garviNix.cysaRel.PlatformType.VIE;

            return garviNix.cysaRel.PlatformType.ANY;
        }
    }
}
