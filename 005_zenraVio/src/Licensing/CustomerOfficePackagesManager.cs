using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using zenraVio;
using zenraVio.DataBase;
using zenraVio.WebServices;
using zenraVio.Locations;
using zenraVio.Users;
using zenraVio.Applications;
using zenraVio.Selection;

namespace zenraVio.Licensing
{
    public class CustomerOfficePackagesManager
    {
        /// <summary>
        /// Customer office packages manager instance, singleton.
        /// </summary>
        private static CustomerOfficePackagesManager m_Instance;

        #region Variables

        /// <summary>
        /// All the customer offices packages loaded.
        /// </summary>
        private Dictionary<Customer, CustomerOfficePackagesWrapper> m_dicCustomerOfficePackagesWrapper = new Dictionary<Customer, CustomerOfficePackagesWrapper>();

        /// <summary>
        /// All the office packages loaded.
        /// </summary>
        public Dictionary<int, OfficePackage> m_dicAllOfficePackages;

        #endregion

        #region Properties

        /// <summary>
        /// Customer office packages manager instance, singleton.
        /// </summary>
        public static CustomerOfficePackagesManager Instance
        {
            // Always non-null once the type is initialized, because the static constructor creates
            // the only instance.
            get
            { 
                return CustomerOfficePackagesManager.m_Instance; 
            }
        }

        /// <summary>
        /// All the customer offices packages loaded, as a dictionary.
        /// </summary>
        public Dictionary<Customer, CustomerOfficePackagesWrapper> CustomerOfficePackagesWrappers
        {
            get
            {
                return m_dicCustomerOfficePackagesWrapper;
            }
        }

        /// <summary>
        /// All the office packages loaded.
        /// </summary>
        public Dictionary<int, OfficePackage> OfficePackages
        {
            get
            {
                return GetOfficePackages(false);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Private constructor.
        /// </summary>
        private CustomerOfficePackagesManager()
        {
            // I load the office packages.
            GetOfficePackages(true);
        }

        #endregion

        /// <summary>
        /// Static constructor.
        /// </summary>
        static CustomerOfficePackagesManager()
        {
            // Runs on first use of the class, so that first use performs the database query that
            // loads every office package.
            CustomerOfficePackagesManager.m_Instance = new CustomerOfficePackagesManager();
        }

        /// <summary>
        /// Gets a customer office packages wrapper.
        /// </summary>
        /// <param name="customer">Customer to load its wrapper.</param>
        /// <returns>Customer office packages wrapper.</returns>
        public CustomerOfficePackagesWrapper GetCustomerOfficePackagesWrapperByCustomer(Customer customer)
        {
            if (customer == null)
            {
                return null;
            }
            // I delete the 'm_dicCustomerOfficePackagesWrapper' lines inside the IF cause a customer can be added later.
            if (m_dicCustomerOfficePackagesWrapper == null)
            {
                m_dicCustomerOfficePackagesWrapper = new Dictionary<Customer, CustomerOfficePackagesWrapper>();
            }
            // Matching is by CustomerId, not by dictionary key. Different Customer objects with
            // the same id therefore share one wrapper.
            if (m_dicCustomerOfficePackagesWrapper.Count > 0)
            {
                foreach (CustomerOfficePackagesWrapper customerOfficePackagesWrapper in m_dicCustomerOfficePackagesWrapper.Values)
                {
                    if (customerOfficePackagesWrapper == null)
                    {
                        continue;
                    }
                    if (customerOfficePackagesWrapper.CustomerAssociated.CustomerId == customer.CustomerId)
                    {
                        return customerOfficePackagesWrapper;
                    }
                }
            }
            // A customer not yet loaded gets a new wrapper that is cached here, so later calls
            // return the same object until ResetCustomerOfficePackagesWrappers.
            CustomerOfficePackagesWrapper customerOfficePackagesWrapper2 = new CustomerOfficePackagesWrapper(customer);
            if (customerOfficePackagesWrapper2 == null)
            {
                return null;
            }
            m_dicCustomerOfficePackagesWrapper.Add(customerOfficePackagesWrapper2.CustomerAssociated, customerOfficePackagesWrapper2);
            return customerOfficePackagesWrapper2;
        }

        /// <summary>
        /// Resets all the customer office pacakges wrappers.
        /// </summary>
        public void ResetCustomerOfficePackagesWrappers()
        {
            // Drops every cached wrapper, including any unsaved New, Modified or Deleted items
            // they hold.
            m_dicCustomerOfficePackagesWrapper = new Dictionary<Customer, CustomerOfficePackagesWrapper>();
        }

        /// <summary>
        /// Gets an office package from a data row.
        /// </summary>
        /// <param name="drOfficePackage">Row containing the information of the record.</param>
        /// <returns>Office package.</returns>
        private OfficePackage GetOfficePackageFromDataRow(DataRow drOfficePackage)
        {
            if (drOfficePackage == null)
            {
                return null;
            }
            int iOfficePackageId = -1;
            int iOfficeId = -1;
            int iPackageId = -1;
            // A row whose id fails to parse is skipped as a whole by returning null, not by
            // inserting -1.
            try
            {
                iOfficePackageId = Convert.ToInt32(drOfficePackage["OPA_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }
            try
            {
                iOfficeId = Convert.ToInt32(drOfficePackage["OFF_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }
            try
            {
                iPackageId = Convert.ToInt32(drOfficePackage["PAC_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }

            // Rows pointing to an unknown office or package are dropped. This guarantees that
            // every loaded OfficePackage has a non-null office and package.
            GalvatecOffice office = GalvatecOffice.GetOfficeById(iOfficeId);
            if (office == null)
            {
                return null;
            }

            // I force the update of a package to avoid not getting the correct information and to work better in runtime.
            Package package = ModulePackageManager.Instance.GetPackageFromId(iPackageId);
            if (package == null)
            {
                return null;
            }

            // Records read from the database start as Unchanged.
            return new OfficePackage(iOfficePackageId, office, package, ObjectState.Unchanged);
        }

        /// <summary>
        /// Gets the office packages from a data table.
        /// </summary>
        /// <param name="dtOfficePackages">Data table containing the office packages.</param>
        /// <returns>List containing the office packages.</returns>
        private Dictionary<int, OfficePackage> GetOfficePackagesFromDataTable(DataTable dtOfficePackages)
        {
            Dictionary<int, OfficePackage> dicToReturn = new Dictionary<int, OfficePackage>();

            if (dtOfficePackages == null)
            {
                return dicToReturn;
            }

            if (dtOfficePackages.Rows == null)
            {
                return dicToReturn;
            }

            if (dtOfficePackages.Rows.Count == 0)
            {
                return dicToReturn;
            }

            // I keep going anyway to attend to maybe doubled records.

            foreach (DataRow drOfficePackage in dtOfficePackages.Rows)
            {
                OfficePackage officePackage = GetOfficePackageFromDataRow(drOfficePackage);
                if (officePackage == null)
                {
                    continue;
                }
                // This fills the shared field, not dicToReturn. When an OPA_ID occurs twice, the
                // first row is kept. The caller must have created m_dicAllOfficePackages before
                // this runs.
                if (!m_dicAllOfficePackages.ContainsKey(officePackage.Id))
                {
                    m_dicAllOfficePackages.Add(officePackage.Id, officePackage);
                }
            }
            // Returns the shared cache itself, so callers that modify the result modify the cache.
            return m_dicAllOfficePackages;
        }

        /// <summary>
        /// Gets all the office packages.
        /// </summary>
        /// <param name="bRefresh">Determines if it had to refresh all the office packages.</param>
        /// <returns>All the office packages.</returns>
        private Dictionary<int, OfficePackage> GetOfficePackages(bool bRefresh)
        {
            // A refresh always replaces the cache. Without a refresh, a loaded cache is returned
            // as is, even when it is empty.
            if (m_dicAllOfficePackages == null | bRefresh)
            {
                m_dicAllOfficePackages = new Dictionary<int, OfficePackage>();
            }
            else
            {
                return m_dicAllOfficePackages;
            }

            string strSql = " SELECT OPA_ID, OFF_ID, PAC_ID FROM HSB_OFFICE_PACKAGE";
            DataSet dsOfficePackages = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSql, false);
            // On a failed query, the cache stays as a new empty dictionary. Later non-refresh
            // calls return it without querying again.
            if (dsOfficePackages == null)
            {
                return m_dicAllOfficePackages;
            }
            if (dsOfficePackages.Tables.Count == 0)
            {
                return m_dicAllOfficePackages;
            }
            m_dicAllOfficePackages = GetOfficePackagesFromDataTable(dsOfficePackages.Tables[0]);
            return m_dicAllOfficePackages;
        }

        /// <summary>
        /// Loads the office packages.
        /// </summary>
        public void LoadOfficePackages()
        {
            // I set the variable to null to make the code refresh the office packages.
            m_dicAllOfficePackages = null;
            // The null assignment is redundant with the true flag. Either one alone would force a
            // reload.
            GetOfficePackages(true);
        }

        /// <summary>
        /// Gets all the office package wrappers.
        /// </summary>
        /// <param name="lstOffices">Offices to check.</param>
        /// <param name="bRefresh">Determines if it had to refresh all the office packages.</param>
        /// <returns>Office package wrappers.</returns>
        public Dictionary<int, OfficePackageWrapper> GetOfficePackageWrappers(List<GalvatecOffice> lstOffices, bool bRefresh)
        {
            Dictionary<int, OfficePackageWrapper> dicToReturn = new Dictionary<int, OfficePackageWrapper>();

            // A true bRefresh reloads the shared cache for every user of the manager, not only for
            // this caller.
            Dictionary<int, OfficePackage> dicOfficePackages = GetOfficePackages(bRefresh);
            if (dicOfficePackages == null)
            {
                return dicToReturn;
            }
            if (dicOfficePackages.Count == 0)
            {
                return dicToReturn;
            }

            foreach (OfficePackage officePackage in dicOfficePackages.Values)
            {
                if ((officePackage != null) && (officePackage.OfficeAssociated != null) && (GalvatecOffice.GeGalvatecOfficeFromOfficeId(lstOffices, officePackage.OfficeAssociated.officeId) != null))
                {
                    // Every wrapper built here starts with the flag value true.
                    OfficePackageWrapper officePackageWrapper = new OfficePackageWrapper(officePackage, true);
                    // Keys are office package ids, which are unique in the cache, so Add cannot
                    // collide.
                    dicToReturn.Add(officePackageWrapper.OfficePackageAssociated.Id, officePackageWrapper);
                }
            }
            return dicToReturn;
        }

        /// <summary>
        /// Gets the office packages of a office.
        /// </summary>
        /// <param name="office">Office to check.</param>
        /// <returns>Office packages of the office passed as parameter.</returns>
        public Dictionary<int, OfficePackage> GetOfficePackagesByOffice(GalvatecOffice office)
        {
            Dictionary<int, OfficePackage> dicToReturn = new Dictionary<int, OfficePackage>();
            if (office == null)
            {
                return dicToReturn;
            }

            Dictionary<int, OfficePackage> dicOfficePackages = GetOfficePackages(false);
            if (dicOfficePackages == null)
            {
                return dicToReturn;
            }
            if (dicOfficePackages.Count == 0)
            {
                return dicToReturn;
            }
            // OfficeAssociated is never null for cached entries, because rows without an office
            // were dropped during loading.
            IEnumerable<OfficePackage> enumOfficesPackages = dicOfficePackages.Values.Cast<OfficePackage>().Where(officePackage => officePackage.OfficeAssociated.officeId == office.officeId);
            if (enumOfficesPackages == null)
            {
                return dicToReturn;
            }
            if (enumOfficesPackages.Count() == 0)
            {
                return dicToReturn;
            }
            // Ids come from the cache keys and are unique, so ToDictionary cannot throw on
            // duplicates.
            dicToReturn = enumOfficesPackages.ToDictionary(offPac => offPac.Id);
            return dicToReturn;
        }

        #region Creation of a list of sql sentences and executing of it group transactionally.

        /// <summary>
        /// Gets the dictionary's key from an office package.
        /// </summary>
        /// <param name="officePackage">Office package to get its key.</param>
        /// <returns>Key of the office package.</returns>
        private int GetKeyFromOfficePackage(OfficePackage officePackage)
        {
            if (officePackage == null)
            {
                return -1;
            }
            return officePackage.Id;
        }

        /// <summary>
        /// Gets all the sql sentences to update the correspondents records.
        /// </summary>
        private ArrayList GetCustomerOfficePackagesSqlSentencesToUpdate()
        {
            // The wrappers collected here are thrown away. This overload only needs the
            // statements.
            Dictionary<Customer, CustomerOfficePackagesWrapper> dicCustomerOfficePackagesWrappers = new Dictionary<Customer, CustomerOfficePackagesWrapper>();
            return GetCustomerOfficePackagesSqlSentencesToUpdate(ref dicCustomerOfficePackagesWrappers);
        }

        /// <summary>
        /// Gets all the sql sentences to update the correspondents records.
        /// </summary>
        /// <param name="dicCusOffPacsWrappersToUpdate">Customer office package wrappers that contains the sql sentences of this method.</param>
        /// <returns>Sql sentences to update the correspondents records.</returns>
        private ArrayList GetCustomerOfficePackagesSqlSentencesToUpdate(ref Dictionary<Customer, CustomerOfficePackagesWrapper> dicCusOffPacsWrappersToUpdate)
        {
            // The ref argument is always replaced, so anything the caller passed in is discarded.
            dicCusOffPacsWrappersToUpdate = new Dictionary<Customer, CustomerOfficePackagesWrapper>();
            ArrayList arrlSqlSentences = new ArrayList();
            if (CustomerOfficePackagesWrappers == null)
            {
                return arrlSqlSentences;
            }
            if (CustomerOfficePackagesWrappers.Count == 0)
            {
                return arrlSqlSentences;
            }

            string strSql = "";
            foreach (Customer customer in CustomerOfficePackagesWrappers.Keys)
            {
                if (customer == null)
                {
                    continue;
                }
                CustomerOfficePackagesWrapper customerOfficePackagesWrapper = CustomerOfficePackagesWrappers[customer];
                if (customerOfficePackagesWrapper == null)
                {
                    continue;
                }
                if (customerOfficePackagesWrapper.CustomerOfficePackages == null)
                {
                    continue;
                }
                if (customerOfficePackagesWrapper.CustomerOfficePackages.Count == 0)
                {
                    continue;
                }
                foreach (CustomerOfficePackage customerOfficePackage in customerOfficePackagesWrapper.CustomerOfficePackages.Values)
                {
                    if (customerOfficePackage == null)
                    {
                        continue;
                    }

                    // I can only change the amount.

                    if ((customerOfficePackage.CurrentObjectState != ObjectState.Created) && (customerOfficePackage.CurrentObjectState != ObjectState.Deleted) && (customerOfficePackage.CurrentObjectState != ObjectState.Modified))
                    {
                        continue;
                    }
                    // Only New, Modified and Deleted reach this point, so one of the three
                    // branches always sets strSql for this item.
                    if (customerOfficePackage.CurrentObjectState == ObjectState.Created)
                    {
                        // The new UOP_ID is the current maximum plus one. For example, a maximum
                        // of 41 gives 42. The outer FROM over a single-row aggregate makes the
                        // SELECT yield exactly one row, so one record is inserted per statement.
                        strSql = " INSERT INTO HSB_USER_OFFICE_PACKAGE (UOP_ID, USE_ID, OPA_ID, UOP_AMMOUNT) " +
                                 " SELECT (SELECT MAX(UOP1.UOP_ID) + 1 FROM HSB_USER_OFFICE_PACKAGE AS UOP1), " + customerOfficePackage.CustomerAssociated.CustomerId.ToString() + ", " + customerOfficePackage.OfficePackageAssociated.Id.ToString() + ", " + customerOfficePackage.Amount.ToString() +
                                 " FROM (SELECT MAX(UOP2.UOP_ID) FROM HSB_USER_OFFICE_PACKAGE AS UOP2)";
                    }
                    else if (customerOfficePackage.CurrentObjectState == ObjectState.Modified)
                    {
                        // Only the amount is written on update. The office package and the
                        // customer of an existing record are never changed here.
                        strSql = " UPDATE HSB_USER_OFFICE_PACKAGE SET UOP_AMMOUNT = " + customerOfficePackage.Amount.ToString() + " WHERE UOP_ID = " + customerOfficePackage.Id.ToString();
                    }
                    else if (customerOfficePackage.CurrentObjectState == ObjectState.Deleted)
                    {
                        strSql = " DELETE FROM HSB_USER_OFFICE_PACKAGE WHERE UOP_ID = " + customerOfficePackage.Id.ToString();
                    }
                    if (strSql.Trim().Length == 0)
                    {
                        continue;
                    }

                    // Remembers which wrappers produced statements, so that only those are
                    // reloaded after a successful commit.
                    if (!dicCusOffPacsWrappersToUpdate.ContainsKey(customer))
                    {
                        dicCusOffPacsWrappersToUpdate.Add(customer, customerOfficePackagesWrapper);
                    }

                    arrlSqlSentences.Add(strSql);
                }
            }

            return arrlSqlSentences;
        }

        /// <summary>
        /// Determines if there is some customer office package information to update.
        /// </summary>
        /// <returns>True if there is some customer office package information to update; otherwise false.</returns>
        public bool IsThereCustomerOfficePackagesInformationToUpdate()
        {
            ArrayList arrlSqlSentences = GetCustomerOfficePackagesSqlSentencesToUpdate();
            if (arrlSqlSentences == null)
            {
                return false;
            }
            if (arrlSqlSentences.Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Updates the customer office package information in the database.
        /// </summary>
        /// <returns>True if the information was successfully updated; otherwise false.</returns>
        public bool UpdateCustomerOfficePackagesInformation()
        {
            Dictionary<Customer, CustomerOfficePackagesWrapper> dicCusOffPacsWrappersToUpdate = new Dictionary<Customer, CustomerOfficePackagesWrapper>();
            ArrayList arrlSqlSentences = GetCustomerOfficePackagesSqlSentencesToUpdate(ref dicCusOffPacsWrappersToUpdate);
            if (arrlSqlSentences == null)
            {
                return false;
            }
            if (arrlSqlSentences.Count == 0)
            {
                return false;
            }
            // I have to do the next line here, before the call of the function which updates all the data.
            string strErrorMesage = "";
            // All statements run in one transaction, so either every change is stored or none is.
            // The wrappers are reloaded only after it succeeds, so a failure leaves the in-memory
            // states for a retry.
            if (!GALVATECUserFPWeb.Instance.ExeNonQueriesInTransaction(arrlSqlSentences, ref strErrorMesage))
            {
                return false;
            }

            // I call every customer wrapper to update every customer wrapper.
            if (dicCusOffPacsWrappersToUpdate == null)
            {
                return false;
            }
            // This is unreachable in practice, because every statement added also registered its
            // wrapper.
            if (dicCusOffPacsWrappersToUpdate.Count == 0)
            {
                return false;
            }
            foreach (CustomerOfficePackagesWrapper cowp in dicCusOffPacsWrappersToUpdate.Values)
            {
                if (cowp == null)
                {
                    continue;
                }
                // Reloading from the database gives the wrapper the stored ids, including the ones
                // the INSERT statements generated.
                cowp.GetCustomerOfficePackages(true);
            }
            return true;
        }

        /// <summary>
        /// Resets the customer office packages object state to unchanged.
        /// </summary>
        public void ResetCustomerOfficePackagesObjectState()
        {
            // I check some variables.
            if (CustomerOfficePackagesWrappers == null)
            {
                return;
            }
            if (CustomerOfficePackagesWrappers.Count == 0)
            {
                return;
            }

            foreach (CustomerOfficePackagesWrapper cowpw in CustomerOfficePackagesWrappers.Values)
            {
                // I check some variables.
                if (cowpw == null)
                {
                    continue;
                }
                if (cowpw.CustomerOfficePackages == null)
                {
                    continue;
                }
                if (cowpw.CustomerOfficePackages.Count == 0)
                {
                    continue;
                }
                // I copy the dictionary to iterate it and to do what is necessary.
                Dictionary<int, CustomerOfficePackage> dicCustomerOfficePackages = new Dictionary<int, CustomerOfficePackage>(cowpw.CustomerOfficePackages);
                if (dicCustomerOfficePackages != null)
                {
                    foreach (CustomerOfficePackage customerOfficePackage in dicCustomerOfficePackages.Values)
                    {
                        // I do the process.
                        if (customerOfficePackage == null)
                        {
                            continue;
                        }
                        // Deleted items leave the dictionary entirely, and every other item
                        // becomes Unchanged. After this call, no statements would be produced
                        // until something is edited again.
                        if (customerOfficePackage.CurrentObjectState == ObjectState.Deleted)
                        {
                            cowpw.CustomerOfficePackages.Remove(customerOfficePackage.Id);
                        }
                        else
                        {
                            cowpw.CustomerOfficePackages[customerOfficePackage.Id].CurrentObjectState = ObjectState.Unchanged;
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets the offices from the office packages selected.
        /// </summary>
        /// <param name="lstOfficePackages">Office packages selected to return their offices.</param>
        /// <returns>Offices of the office packages selected.</returns>
        public List<GalvatecOffice> GetOfficesFromOfficePackages(List<OfficePackage> lstOfficePackages)
        {
            List<GalvatecOffice> lstOfficesFromOfficePackages = new List<GalvatecOffice>();
            if (lstOfficePackages == null)
            {
                return lstOfficesFromOfficePackages;
            }
            if (lstOfficePackages.Count == 0)
            {
                return lstOfficesFromOfficePackages;
            }
            foreach (OfficePackage officePackage in lstOfficePackages)
            {
                if (officePackage == null)
                {
                    continue;
                }
                if (officePackage.OfficeAssociated == null)
                {
                    continue;
                }
                // Keeps each office once, even when several of the given packages belong to it.
                if (GalvatecOffice.IsOfficeAddedToList(officePackage.OfficeAssociated.officeId, lstOfficesFromOfficePackages))
                {
                    continue;
                }
                lstOfficesFromOfficePackages.Add(officePackage.OfficeAssociated);
            }
            return lstOfficesFromOfficePackages;
        }

        /// <summary>
        /// Gets the office packages ids separated by commas.
        /// </summary>
        /// <param name="lstOfficePackages">Office packages selected to return their ids.</param>
        /// <returns>Office packages id separated by commas.</returns>
        private string GetOfficePackageIdsFromOfficePackagesList(List<OfficePackage> lstOfficePackages)
        {
            if (lstOfficePackages == null)
            {
                return "";
            }
            if (lstOfficePackages.Count == 0)
            {
                return "";
            }
            string strOfficePackagesIds = "";
            foreach (OfficePackage officePackage in lstOfficePackages)
            {
                if (officePackage == null)
                {
                    continue;
                }
                // Builds a comma-separated list such as "12,15,20" for an SQL IN clause. Null
                // entries are skipped without leaving an empty slot.
                if (strOfficePackagesIds.Length > 0)
                {
                    strOfficePackagesIds += ",";
                }
                strOfficePackagesIds += officePackage.Id;
            }
            return strOfficePackagesIds;
        }

        /// <summary>
        /// Gets the module ids by office packageids.
        /// </summary>
        /// <param name="lstOfficePackages">Office packages selected to return their modules.</param>
        /// <returns>Module ids.</returns>
        private List<int> strGetModuleIdsByOfficePackageIds(List<OfficePackage> lstOfficePackages)
        {
            List<int> lstModuleIds = new List<int>();
            if (lstOfficePackages == null)
            {
                return lstModuleIds;
            }
            if (lstOfficePackages.Count == 0)
            {
                return lstModuleIds;
            }
            string strOfficePackageIds = GetOfficePackageIdsFromOfficePackagesList(lstOfficePackages);
            // An empty list would produce "IN ()", so the query is skipped.
            if (string.IsNullOrEmpty(strOfficePackageIds))
            {
                return lstModuleIds;
            }
            // DISTINCT makes a module that is shared by several of the chosen packages appear only
            // once.
            string strSql = " SELECT DISTINCT(MOD1.MOD_ID) " +
                            " FROM HSB_PACKAGE AS PAC1, HSB_PACKAGE_MODULE AS PMO1, HSB_MODULE AS MOD1, HSB_OFFICE_PACKAGE AS OPA1 " +
                            " WHERE PAC1.PAC_ID = PMO1.PAC_ID " +
                            " AND MOD1.MOD_ID = PMO1.MOD_ID " +
                            " AND OPA1.PAC_ID = PAC1.PAC_ID " +
                            " AND OPA1.OPA_ID IN (" + strOfficePackageIds + ")";
            DataSet dsModules = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSql, false);
            if (dsModules == null)
            {
                return lstModuleIds;
            }
            if (dsModules.Tables == null)
            {
                return lstModuleIds;
            }
            if (dsModules.Tables.Count == 0)
            {
                return lstModuleIds;
            }
            lstModuleIds = ModuleManager.Instance.GetModuleIdsFromModulesDataTable(dsModules.Tables[0]);
            return lstModuleIds;
        }

        /// <summary>
        /// Gets the users by office packages as a dateset.
        /// </summary>
        /// <param name="lstOfficePackages">Office packages selected to return their customers.</param>
        /// <param name="strCustomerNameToFilterBy">Customer name to filter by.</param>
        /// <returns>Customers of the office packages selected.</returns>
        public DataSet GetCustomersByOfficePackageDS(List<OfficePackage> lstOfficePackages, string strCustomerNameToFilterBy)
        {
            if (lstOfficePackages == null)
            {
                return null;
            }
            if (lstOfficePackages.Count == 0)
            {
                return null;
            }

            // Only customers of the offices that own the chosen packages are returned.
            List<GalvatecOffice> lstOffices = GetOfficesFromOfficePackages(lstOfficePackages);
            if (lstOffices == null)
            {
                return null;
            }
            if (lstOffices.Count == 0)
            {
                return null;
            }
            string strOfficeIds = GalvatecOffice.GeOfficeIdsAsStringSeparatedByCommaFromList(lstOffices);
            if (string.IsNullOrEmpty(strOfficeIds))
            {
                return null;
            }

            // Now i get the modules ids.
            List<int> lstModuelIds = strGetModuleIdsByOfficePackageIds(lstOfficePackages);
            if (lstModuelIds == null)
            {
                return null;
            }
            // With no modules to require, the query would have nothing to match, so null is
            // returned instead.
            if (lstModuelIds.Count == 0)
            {
                return null;
            }
            string strModuleIds = Utilities.GetStringTokensSeparatedBySeparatorFromList(lstModuelIds, ",");
            if (string.IsNullOrEmpty(strModuleIds))
            {
                return null;
            }
            // This is the number of distinct module ids asked for. For example, "4,9,12" gives 3.
            // The query keeps only users whose licenses cover at least that many of the listed
            // modules, which means all of them, since MOD_ID is limited to this same list.
            int iNumberOfModulesRequired = strModuleIds.Split(new char[] { ',' }).Count();
            // The inner query groups by user and module, so several licenses holding the same
            // module still count that module once. The middle query counts the distinct modules
            // per user, and the outer query joins back to HSB_USER to apply the office filter.
            string strSql = " SELECT USE2.* " +
                            " FROM ( " +
                            " SELECT USE_ID, USE_NAME " +
                            " FROM ( " +
                            " SELECT USE_ID, USE_NAME, COUNT(*) AS NUMBER_OF_MODULES " +
                            " FROM ( " +
                            " SELECT USE0.USE_ID, USE0.USE_NAME, MOD0.MOD_ID, COUNT(MOD0.MOD_MODULE) AS NUM_OF_MODS_BY_MODULE " +
                            " FROM " +
                            " HSB_USER AS USE0, HSB_LICENSE AS LIC0, HSB_MODULE AS MOD0, HSB_LICENSE_MODULE AS LIM0 " +
                            " WHERE USE0.USE_ID = LIC0.USE_ID AND LIC0.LIC_ID = LIM0.LIC_ID AND MOD0.MOD_ID = LIM0.MOD_ID AND MOD0.MOD_ID IN (" + strModuleIds + ") " +
                            " GROUP BY USE0.USE_ID, USE0.USE_NAME, MOD0.MOD_ID ) " +
                            " GROUP BY USE_ID, USE_NAME ) " +
                            " WHERE NUMBER_OF_MODULES >= " + iNumberOfModulesRequired.ToString() +
                            " ) AS USE1, HSB_USER AS USE2 " +
                            " WHERE USE1.USE_ID = USE2.USE_ID " +
                            " AND USE2.OFF_ID IN (" + strOfficeIds + ")";
            // I filter by the customer name.
            if (!string.IsNullOrEmpty(strCustomerNameToFilterBy))
            {
                // Doubling single quotes keeps the name inside the SQL literal. The trailing %
                // makes this a prefix match on the customer name.
                strSql += " AND USE1.USE_NAME LIKE '" + strCustomerNameToFilterBy.Replace("'", "''") + "%'";
            }
            return GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSql, false);
        }

        /// <summary>
        /// Gets the users by office packages from a dataset.
        /// </summary>
        /// <param name="dsCustomersByOfficePackages">Office packages dataset.</param>
        /// <returns>Customers.</returns>
        public List<Customer> GetCustomersByOfficePackagesFromDataSet(DataSet dsCustomersByOfficePackages)
        {
            List<Customer> lstCustomers = new List<Customer>();
            if (dsCustomersByOfficePackages == null)
            {
                return lstCustomers;
            }
            if (dsCustomersByOfficePackages.Tables == null)
            {
                return lstCustomers;
            }
            if (dsCustomersByOfficePackages.Tables.Count == 0)
            {
                return lstCustomers;
            }
            if (dsCustomersByOfficePackages.Tables[0].Rows == null)
            {
                return lstCustomers;
            }
            if (dsCustomersByOfficePackages.Tables[0].Rows.Count == 0)
            {
                return lstCustomers;
            }
            foreach (DataRow drCustomersByOfficePackages in dsCustomersByOfficePackages.Tables[0].Rows)
            {
                Customer customer = UserManager.Instance.GetCustomerFromCustomerDataRowWidthDefaultFieldNames(drCustomersByOfficePackages);
                if (customer == null)
                {
                    continue;
                }
                lstCustomers.Add(customer);
            }
            return lstCustomers;
        }

        /// <summary>
        /// Gets the sub-list of the office packages passed as parameter which now belongs to the offices passed as parameter.
        /// </summary>
        /// <param name="lstOfficePackages">All the office packages to filter by office.</param>
        /// <param name="lstOffices">Offices to check.</param>
        /// <returns>All the office packages affiliated to the offices passed as parameter.</returns>
        private List<OfficePackage> GetOfficePackagesByOffices(List<OfficePackage> lstOfficePackages, List<GalvatecOffice> lstOffices)
        {
            List<OfficePackage> lstOfficePackagesAffCurOffs = new List<OfficePackage>();
            if (lstOfficePackages == null)
            {
                return lstOfficePackagesAffCurOffs;
            }
            if (lstOfficePackages.Count == 0)
            {
                return lstOfficePackagesAffCurOffs;
            }
            foreach (OfficePackage officePackage in lstOfficePackages)
            {
                if (officePackage == null)
                {
                    continue;
                }
                if (officePackage.OfficeAssociated == null)
                {
                    continue;
                }
                // Packages of offices outside lstOffices are dropped before the customer query is
                // built.
                if (GalvatecOffice.GeGalvatecOfficeFromOfficeId(lstOffices, officePackage.OfficeAssociated.officeId) == null)
                {
                    continue;
                }
                lstOfficePackagesAffCurOffs.Add(officePackage);
            }
            return lstOfficePackagesAffCurOffs;
        }

        /// <summary>
        /// Gets the users by office packages and offices selected from the license view.
        /// </summary>
        /// <param name="lstOfficePackages">Office packages to filter by.</param>
        /// <param name="lstOfficesToFilterBy">Offices to filter by.</param>
        /// <param name="strCustomerNameToFilterBy">Customer name to filter by.</param>
        /// <returns>Customers.</returns>
        public List<Customer> GetCustomersByOfficePackages_OfficesAndCustomers(List<OfficePackage> lstOfficePackages, List<GalvatecOffice> lstOfficesToFilterBy, string strCustomerNameToFilterBy)
        {
            List<Customer> lstCustomers = new List<Customer>();
            if (lstOfficePackages == null)
            {
                return lstCustomers;
            }
            if (lstOfficePackages.Count == 0)
            {
                return lstCustomers;
            }
            List<OfficePackage> lstOfficePackagesToGetCustomers = GetOfficePackagesByOffices(lstOfficePackages, lstOfficesToFilterBy);
            if (lstOfficePackagesToGetCustomers == null)
            {
                return lstCustomers;
            }
            if (lstOfficePackagesToGetCustomers.Count == 0)
            {
                return lstCustomers;
            }
            // A null DataSet means no query was run or it failed. In both cases the caller
            // receives an empty list.
            DataSet dsCustomersByOfficePackages = GetCustomersByOfficePackageDS(lstOfficePackagesToGetCustomers, strCustomerNameToFilterBy);
            if (dsCustomersByOfficePackages == null)
            {
                return lstCustomers;
            }
            lstCustomers = GetCustomersByOfficePackagesFromDataSet(dsCustomersByOfficePackages);
            return lstCustomers;
        }

        /// <summary>
        /// Gets the users by office packages selected. See 'GetCustomersByOfficePackageDS' to understand better these objects.
        /// </summary>
        /// <param name="lstOfficePackages">Office packages selected to return their customers.</param>
        /// <returns>Customers.</returns>
        public List<Customer> GetCustomersByOfficePackages(List<OfficePackage> lstOfficePackages)
        {
            // It calls the same method than the method including filtering by office and customer name, with the offices of the given office packages and no customer name.
            return GetCustomersByOfficePackages_OfficesAndCustomers(lstOfficePackages, GetOfficesFromOfficePackages(lstOfficePackages), "");
        }

        /// <summary>
        /// Gets the office packages from the office package wrappers checked or unchecked in the dataview of the software selection.
        /// </summary>
        /// <param name="lstOfficePackageWrappers">Office package wrappers where the office packages will be get from.</param>
        /// <param name="selectionOption">Option corresponding to get the selecte office packages or the unselected office packages.</param>
        /// <returns>Office packages from the office package wrappers checked or unchecked in the dataview of the software selection.</returns>
        public List<OfficePackage> GetOfficePackagesFromOfficePackageWrappers(List<OfficePackageWrapper> lstOfficePackageWrappers, SelectionOption selectionOption)
        {
            List<OfficePackage> lstOfficePackages = new List<OfficePackage>();
            if (lstOfficePackageWrappers == null)
            {
                return lstOfficePackages;
            }
            if (lstOfficePackageWrappers.Count == 0)
            {
                return lstOfficePackages;
            }
            // IsSelected is mapped to 0 or 1 and tested against this range.
            // NoneAndUndefinedOptions keeps 0 to 1, which is everything; Selected keeps only 1;
            // Unselected keeps only 0. Any other option leaves 0 to 0.
            int iMinValue = 0;
            int iMaxValue = 0;
            if (selectionOption == SelectionOption.All)
            {
                iMaxValue = 1;
            }
            else if (selectionOption == SelectionOption.Selected)
            {
                iMinValue = 1;
                iMaxValue = 1;
            }
            else if (selectionOption == SelectionOption.Unselected)
            {
                iMinValue = 0;
                iMaxValue = 0;
            }
            // The query is lazy, so it is evaluated once by Count and again by ToList.
            IEnumerable<OfficePackage> enumOfficePackages = lstOfficePackageWrappers.Where(opw => Convert.ToInt16(opw.IsSelected) >= iMinValue && Convert.ToInt16(opw.IsSelected) <= iMaxValue).Select(opw => opw.OfficePackageAssociated);
            if (enumOfficePackages == null)
            {
                return lstOfficePackages;
            }
            if (enumOfficePackages.Count() == 0)
            {
                return lstOfficePackages;
            }
            lstOfficePackages = enumOfficePackages.ToList();
            return lstOfficePackages;
        }

        #region Get users by module licenses and office packages.

        /// <summary>
        /// Determines if the license module link is added to the list of the license module links.
        /// </summary>
        /// <param name="lstLicenseModuleLinks">List of the license module links to check if the license module link is added in it.</param>
        /// <param name="licModLinkToReview">License module link to check if it is in the list passed as parameter.</param>
        /// <returns>True if yes; otherwise false.</returns>
        private bool IsLicenseModuleLinkAdded(List<LicenseModuleLink> lstLicenseModuleLinks, LicenseModuleLink licModLinkToReview)
        {
            if (lstLicenseModuleLinks == null)
            {
                return false;
            }
            if (lstLicenseModuleLinks.Count == 0)
            {
                return false;
            }
            if (licModLinkToReview == null)
            {
                return false;
            }
            IEnumerable<LicenseModuleLink> enumLicenseModuleLinks = lstLicenseModuleLinks.Cast<LicenseModuleLink>().Where(licModLink => (licModLink.LicenseId == licModLinkToReview.LicenseId) && (licModLink.ModuleId == licModLinkToReview.ModuleId));
            if (enumLicenseModuleLinks == null)
            {
                return false;
            }
            if (enumLicenseModuleLinks.Count() == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the license module links from a datatable.
        /// </summary>
        /// <param name="dtLicenseModuleLinks">Data table to get the license module links.</param>
        /// <returns>License module links.</returns>
        private List<LicenseModuleLink> GetLicenseModuleLinksFromDT(DataTable dtLicenseModuleLinks)
        {
            List<LicenseModuleLink> lstLicenseModuleLinks = new List<LicenseModuleLink>();
            if (dtLicenseModuleLinks == null)
            {
                return lstLicenseModuleLinks;
            }
            if (dtLicenseModuleLinks.Rows.Count == 0)
            {
                return lstLicenseModuleLinks;
            }
            // The rows are read by these column names, so a table without them yields no links.
            if (dtLicenseModuleLinks.Columns["LIC_ID"] == null)
            {
                return lstLicenseModuleLinks;
            }
            if (dtLicenseModuleLinks.Columns["MOD_ID"] == null)
            {
                return lstLicenseModuleLinks;
            }
            int iLicenseId = -1;
            int iModuleId = -1;
            foreach (DataRow drLicenseModuleLink in dtLicenseModuleLinks.Rows)
            {
                try
                {
                    iLicenseId = Convert.ToInt32(drLicenseModuleLink["LIC_ID"].ToString());
                }
                catch (Exception)
                {
                    continue;
                }
                try
                {
                    iModuleId = Convert.ToInt32(drLicenseModuleLink["MOD_ID"].ToString());
                }
                catch (Exception)
                {
                    continue;
                }
                LicenseModuleLink licenseModuleLink = new LicenseModuleLink(iLicenseId, iModuleId);
                // Duplicate license and module pairs from the data set are kept once.
                if (IsLicenseModuleLinkAdded(lstLicenseModuleLinks, licenseModuleLink))
                {
                    continue;
                }
                lstLicenseModuleLinks.Add(licenseModuleLink);
            }
            return lstLicenseModuleLinks;
        }

        /// <summary>
        /// Groups the license module links by license.
        /// </summary>
        /// <param name="lstLicenseModuleLinks">License module links to group by license.</param>
        /// <returns>License module links grouped by license.</returns>
        private Dictionary<int, List<LicenseModuleLink>> GroupLicenseModuleLinksByLicense(List<LicenseModuleLink> lstLicenseModuleLinks)
        {
            Dictionary<int, List<LicenseModuleLink>> dicLicenseModuleLinks = new Dictionary<int, List<LicenseModuleLink>>();
            if (lstLicenseModuleLinks == null)
            {
                return dicLicenseModuleLinks;
            }
            if (lstLicenseModuleLinks.Count == 0)
            {
                return dicLicenseModuleLinks;
            }
            foreach (LicenseModuleLink licenseModuleLink in lstLicenseModuleLinks)
            {
                if (licenseModuleLink == null)
                {
                    continue;
                }
                if (dicLicenseModuleLinks.ContainsKey(licenseModuleLink.LicenseId))
                {
                    // Within a license, each module appears only once, even if the input repeats
                    // it.
                    if (!IsLicenseModuleLinkAdded(dicLicenseModuleLinks[licenseModuleLink.LicenseId], licenseModuleLink))
                    {
                        dicLicenseModuleLinks[licenseModuleLink.LicenseId].Add(licenseModuleLink);
                    }
                    continue;
                }
                dicLicenseModuleLinks.Add(licenseModuleLink.LicenseId, new List<LicenseModuleLink>());
                dicLicenseModuleLinks[licenseModuleLink.LicenseId].Add(licenseModuleLink);
            }
            return dicLicenseModuleLinks;
        }

        /// <summary>
        /// Filters the office package module links by office.
        /// </summary>
        /// <param name="lstOfficePackageModuleLinks">Office package module links to filter by office.</param>
        /// <param name="office">Office to filter by.</param>
        /// <returns>Office package module links filtered by office.</returns>
        private List<OfficePackageModuleLink> FilterOfficePackageModuleLinksByOffice(List<OfficePackageModuleLink> lstOfficePackageModuleLinks, GalvatecOffice office)
        {
            List<OfficePackageModuleLink> lstOfficePackageModuleLinksFilteredByOffice = new List<OfficePackageModuleLink>();
            if (lstOfficePackageModuleLinks == null)
            {
                return lstOfficePackageModuleLinksFilteredByOffice;
            }
            if (lstOfficePackageModuleLinks.Count == 0)
            {
                return lstOfficePackageModuleLinksFilteredByOffice;
            }
            if (office == null)
            {
                // A customer without an office gets the links of all offices, not none. The result
                // is a copy, so the caller's list is untouched.
                lstOfficePackageModuleLinksFilteredByOffice = new List<OfficePackageModuleLink>(lstOfficePackageModuleLinks);
                return lstOfficePackageModuleLinksFilteredByOffice;
            }
            IEnumerable<OfficePackageModuleLink> enumOfficePackageModuleLinksFilteredByOffice = lstOfficePackageModuleLinks.Cast<OfficePackageModuleLink>().Where(offPacModLink => offPacModLink.OfficeId == office.officeId);
            if (enumOfficePackageModuleLinksFilteredByOffice == null)
            {
                return lstOfficePackageModuleLinksFilteredByOffice;
            }
            if (enumOfficePackageModuleLinksFilteredByOffice.Count() == 0)
            {
                return lstOfficePackageModuleLinksFilteredByOffice;
            }
            lstOfficePackageModuleLinksFilteredByOffice = enumOfficePackageModuleLinksFilteredByOffice.ToList();
            return lstOfficePackageModuleLinksFilteredByOffice;
        }

        /// <summary>
        /// Groups the office package module links by package id.
        /// </summary>
        /// <param name="lstOfficePackageModuleLinks">Office package module links to group by package id.</param>
        /// <returns>Office package module links grouped by package id.</returns>
        private Dictionary<int, List<OfficePackageModuleLink>> GroupOfficePackageModuleLinksByPackage(List<OfficePackageModuleLink> lstOfficePackageModuleLinks)
        {
            Dictionary<int, List<OfficePackageModuleLink>> dicOfficePackageModuleLinks = new Dictionary<int, List<OfficePackageModuleLink>>();
            if (lstOfficePackageModuleLinks == null)
            {
                return dicOfficePackageModuleLinks;
            }
            if (lstOfficePackageModuleLinks.Count == 0)
            {
                return dicOfficePackageModuleLinks;
            }
            foreach (OfficePackageModuleLink officePackageModuleLink in lstOfficePackageModuleLinks)
            {
                if (officePackageModuleLink == null)
                {
                    continue;
                }
                // Links of the same package from different offices fall into one group here,
                // unless an office filter was applied first.
                if (dicOfficePackageModuleLinks.ContainsKey(officePackageModuleLink.PackageId))
                {
                    if (!ModulePackageManager.Instance.IsOfficePackageModuleLinkAdded(dicOfficePackageModuleLinks[officePackageModuleLink.PackageId], officePackageModuleLink))
                    {
                        dicOfficePackageModuleLinks[officePackageModuleLink.PackageId].Add(officePackageModuleLink);
                    }
                    continue;
                }
                dicOfficePackageModuleLinks.Add(officePackageModuleLink.PackageId, new List<OfficePackageModuleLink>());
                dicOfficePackageModuleLinks[officePackageModuleLink.PackageId].Add(officePackageModuleLink);
            }
            return dicOfficePackageModuleLinks;
        }

        /// <summary>
        /// Determines if the module passed as parameter is added to any license module link.
        /// </summary>
        /// <param name="lstLicModLinks">License module links to check if the module is added to any of them.</param>
        /// <param name="iModuleId">Module passed as parameter.</param>
        /// <returns>True if yes; otherwise false.</returns>
        private bool IsTheModuleAddedToAnyLicenseModuleLink(List<LicenseModuleLink> lstLicModLinks, int iModuleId)
        {
            if (lstLicModLinks == null)
            {
                return false;
            }
            if (lstLicModLinks.Count == 0)
            {
                return false;
            }
            IEnumerable<LicenseModuleLink> enumLicModLinks = lstLicModLinks.Cast<LicenseModuleLink>().Where(licModLink => licModLink.ModuleId == iModuleId);
            if (enumLicModLinks == null)
            {
                return false;
            }
            if (enumLicModLinks.Count() == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the package from the license included from a dictionary.
        /// </summary>
        /// <param name="dicPackagesFromLicensess">Dictionary to check to get the package from the license.</param>
        /// <param name="iPackageId">Package id included from the package from the license expected to be found.</param>
        /// <returns>Package from the license found or null if none.</returns>
        private PackageFromLicenses GetPackageFromLicensesIncludedFromDic(Dictionary<int, PackageFromLicenses> dicPackagesFromLicensess, int iPackageId)
        {
            if (dicPackagesFromLicensess == null)
            {
                return null;
            }
            if (dicPackagesFromLicensess.Count == 0)
            {
                return null;
            }
            // Requires exactly one match. Because the dictionary is keyed by PackageId, a second
            // match cannot occur for entries added by GetPackagesFromLicenses.
            IEnumerable<PackageFromLicenses> enumPackagesFromLicensess = dicPackagesFromLicensess.Values.Cast<PackageFromLicenses>().Where(pacFromLics => pacFromLics.PackageId == iPackageId);
            if (enumPackagesFromLicensess == null)
            {
                return null;
            }
            if (enumPackagesFromLicensess.Count() != 1)
            {
                return null;
            }
            return enumPackagesFromLicensess.ToList()[0];
        }

        /// <summary>
        /// Gets the packages matched from the license module links with the office package module links.
        /// </summary>
        /// <param name="dicLicenseModuleLinksByLicense">Dictionary containing the license module links grouped by license.</param>
        /// <param name="dicOfficePackageModuleLinksByPackage">Dictionary containing the office package module links grouped by package id.</param>
        /// <returns>Packages from licenses.</returns>
        private Dictionary<int, PackageFromLicenses> GetPackagesFromLicenses(Dictionary<int, List<LicenseModuleLink>> dicLicenseModuleLinksByLicense, Dictionary<int, List<OfficePackageModuleLink>> dicOfficePackageModuleLinksByPackage)
        {
            Dictionary<int, PackageFromLicenses> dicPackagesFromLicenses = new Dictionary<int, PackageFromLicenses>();
            if (dicLicenseModuleLinksByLicense == null)
            {
                return dicPackagesFromLicenses;
            }
            if (dicLicenseModuleLinksByLicense.Count == 0)
            {
                return dicPackagesFromLicenses;
            }
            if (dicOfficePackageModuleLinksByPackage == null)
            {
                return dicPackagesFromLicenses;
            }
            if (dicOfficePackageModuleLinksByPackage.Count == 0)
            {
                return dicPackagesFromLicenses;
            }

            // The packages will be the level of iterating with less objects.
            bool bContinue = true;
            // Each package is tested against each of the customer's licenses, and a license counts
            // only if it holds every module of the package. For example, with package modules {3,
            // 5}, license A = {3, 5} and license B = {3, 5, 7}, the package gets an amount of 2.
            foreach (int iKeyPackageId in dicOfficePackageModuleLinksByPackage.Keys)
            {
                List<OfficePackageModuleLink> lstOfficePackageModuleLinks = dicOfficePackageModuleLinksByPackage[iKeyPackageId];
                if (lstOfficePackageModuleLinks == null)
                {
                    continue;
                }
                if (lstOfficePackageModuleLinks.Count == 0)
                {
                    continue;
                }
                foreach (List<LicenseModuleLink> lstLicenseModuleLinks in dicLicenseModuleLinksByLicense.Values)
                {
                    if (lstLicenseModuleLinks == null)
                    {
                        continue;
                    }
                    if (lstLicenseModuleLinks.Count == 0)
                    {
                        continue;
                    }

                    bContinue = true;
                    foreach (OfficePackageModuleLink officePackageModuleLink in lstOfficePackageModuleLinks)
                    {
                        if (officePackageModuleLink == null)
                        {
                            continue;
                        }
                        // I check if the module is in the license. If not, this package is discarded.
                        if (!IsTheModuleAddedToAnyLicenseModuleLink(lstLicenseModuleLinks, officePackageModuleLink.ModuleId))
                        {
                            bContinue = false;
                            break;
                        }
                    }
                    // A license without every module of the package is not counted for it.
                    if (!bContinue)
                    {
                        continue;
                    }

                    // Amounts accumulate per package id, so the result holds at most one entry per
                    // package.
                    PackageFromLicenses packageFromLicenses = GetPackageFromLicensesIncludedFromDic(dicPackagesFromLicenses, iKeyPackageId);
                    if (packageFromLicenses != null)
                    {
                        // I already add a package from license, so I increase its amount.
                        packageFromLicenses.Amount++;
                    }
                    else if (packageFromLicenses == null)
                    {
                        // This the first package from license.
                        packageFromLicenses = new PackageFromLicenses(iKeyPackageId, 1);
                        // The lookup just above found no entry for this id, so this check only
                        // guards the Add against a duplicate-key exception.
                        if (!dicPackagesFromLicenses.ContainsKey(packageFromLicenses.PackageId))
                        {
                            dicPackagesFromLicenses.Add(packageFromLicenses.PackageId, packageFromLicenses);
                        }
                    }
                }
            }
            return dicPackagesFromLicenses;
        }

        /// <summary>
        /// Loads the assigned package as pack summaries dic.
        /// </summary>
        /// <param name="dicAssignedPackages">Customer office package links.</param>
        /// <returns>Customer package summaries.</returns>
        private Dictionary<int, CustomerPackageSummary> LoadAssignedPackagesAsCusPacSummariesDic(Dictionary<int, CustomerOfficePackage> dicAssignedPackages)
        {
            Dictionary<int, CustomerPackageSummary> dicCustomerPackageSummaries = new Dictionary<int, CustomerPackageSummary>();
            if (dicAssignedPackages == null)
            {
                return dicCustomerPackageSummaries;
            }
            if (dicAssignedPackages.Count == 0)
            {
                return dicCustomerPackageSummaries;
            }

            foreach (CustomerOfficePackage customerOfficePackage in dicAssignedPackages.Values)
            {
                if (customerOfficePackage == null)
                {
                    continue;
                }
                // The first assigned record of each package supplies the summary. A later office
                // package of the same package does not add its amount.
                if (!dicCustomerPackageSummaries.ContainsKey(customerOfficePackage.OfficePackageAssociated.PackageAssociated.Id))
                {
                    // I add the package to the list.
                    CustomerPackageSummary customerPackageSummary = new CustomerPackageSummary(customerOfficePackage.CustomerAssociated, customerOfficePackage.OfficePackageAssociated.PackageAssociated, customerOfficePackage.Amount, 0);
                    dicCustomerPackageSummaries.Add(customerPackageSummary.PackageAssociated.Id, customerPackageSummary);
                }
            }
            return dicCustomerPackageSummaries;
        }

        /// <summary>
        /// Adds the packages from licenses to the cus pac summaries dic.
        /// </summary>
        /// <param name="dicCusPacSummaries">Customer package summaries.</param>
        /// <param name="dicPackagesFromLicenses">Package from licenses.</param>
        /// <param name="customer">Customer to set correctly the package from license as a customer package.</param>
        private void AddPackagesFromLicensesToCusPacSummariesDic(ref Dictionary<int, CustomerPackageSummary> dicCusPacSummaries, Dictionary<int, PackageFromLicenses> dicPackagesFromLicenses, Customer customer)
        {
            if (dicCusPacSummaries == null)
            {
                dicCusPacSummaries = new Dictionary<int, CustomerPackageSummary>();
            }
            if (dicPackagesFromLicenses == null)
            {
                return;
            }
            if (dicPackagesFromLicenses.Count == 0)
            {
                return;
            }
            foreach (PackageFromLicenses packageFromLicenses in dicPackagesFromLicenses.Values)
            {
                if (packageFromLicenses == null)
                {
                    continue;
                }
                // If the package was already assigned, its license amount is set on the existing
                // summary. This replaces the value rather than adding to it.
                if (dicCusPacSummaries.ContainsKey(packageFromLicenses.PackageId))
                {
                    dicCusPacSummaries[packageFromLicenses.PackageId].PackageFromLicenesAmount = packageFromLicenses.Amount;
                    continue;
                }
                // Without a customer, packages that come only from licenses cannot become
                // summaries and are skipped.
                if (customer == null)
                {
                    continue;
                }
                Package package = ModulePackageManager.Instance.GetPackageFromId(packageFromLicenses.PackageId);
                if (package == null)
                {
                    continue;
                }
                // I update the package found to work with the updated package and I add the package to the list.
                CustomerPackageSummary customerPackageSummary = new CustomerPackageSummary(customer, package, 0, packageFromLicenses.Amount);
                dicCusPacSummaries.Add(customerPackageSummary.PackageAssociated.Id, customerPackageSummary);
            }
        }

        /// <summary>
        /// Creates the customer package summaries.
        /// </summary>
        /// <param name="dicAssignedPackages">Assigned packages.</param>
        /// <param name="dicPackagesFromLicenses">Packages from licenses.</param>
        /// <param name="customer">Customer to set correctly the packages from license as customer packages.</param>
        /// <returns>Packages as customer package summaries.</returns>
        private Dictionary<int, CustomerPackageSummary> CreateCustomerPackageSummaries(Dictionary<int, CustomerOfficePackage> dicAssignedPackages, Dictionary<int, PackageFromLicenses> dicPackagesFromLicenses, Customer customer)
        {
            Dictionary<int, CustomerPackageSummary> dicCusPackSummaries = LoadAssignedPackagesAsCusPacSummariesDic(dicAssignedPackages);
            AddPackagesFromLicensesToCusPacSummariesDic(ref dicCusPackSummaries, dicPackagesFromLicenses, customer);
            return dicCusPackSummaries;
        }

        /// <summary>
        /// Gets the customer package summaries.
        /// </summary>
        /// <param name="customer">Customer to get their office packages and package from the licenses its user has.</param>
        /// <returns>Customer package summaries.</returns>
        private Dictionary<int, CustomerPackageSummary> GetCustomerPackageSummaries_Helper(Customer customer)
        {
            Dictionary<int, CustomerPackageSummary> dicToReturn = new Dictionary<int, CustomerPackageSummary>();
            if (customer == null)
            {
                return dicToReturn;
            }

            // *********************
            // 1st step: Load licenses and packages from customer.
            // *********************

            // I don't consider the date of validity.
            DataSet dsLicensesAndPackages = ValidationService.Instance.GetLicensesAndPackagesDataByCustomer(customer.Name);
            if (dsLicensesAndPackages == null)
            {
                return dicToReturn;
            }

            // Get the licenses modules by customer.
            if (dsLicensesAndPackages.Tables.Count == 0)
            {
                return dicToReturn;
            }

            // *********************
            // 2nd step: Get the packages the packages from the licenses.
            // *********************

            List<LicenseModuleLink> lstLicenseModuleLinks = new List<LicenseModuleLink>();
            // Only the LICENSES_MODULES_BY_CUSTOMER table is read from the returned data set.
            if (dsLicensesAndPackages.Tables["LICENSES_MODULES_BY_CUSTOMER"] != null)
            {
                lstLicenseModuleLinks = GetLicenseModuleLinksFromDT(dsLicensesAndPackages.Tables["LICENSES_MODULES_BY_CUSTOMER"]);
            }
            if (lstLicenseModuleLinks == null)
            {
                lstLicenseModuleLinks = new List<LicenseModuleLink>();
            }
            Dictionary<int, List<LicenseModuleLink>> dicLicenseModuleLinks = GroupLicenseModuleLinksByLicense(lstLicenseModuleLinks);
            if (dicLicenseModuleLinks == null)
            {
                return dicToReturn;
            }
            // A customer without licensed modules gets an empty result, even if packages are
            // assigned to them.
            if (dicLicenseModuleLinks.Count == 0)
            {
                return dicToReturn;
            }
            // Got the dictionary containing the license module links grouped by license
            // Get the packages.

            List<OfficePackageModuleLink> lstOfficePackageModuleLinks = ModulePackageManager.Instance.GetOfficePackageModuleLinks(false);
            if (lstOfficePackageModuleLinks == null)
            {
                lstOfficePackageModuleLinks = new List<OfficePackageModuleLink>();
            }
            // Only packages offered by the customer's own office can be derived from their
            // licenses.
            lstOfficePackageModuleLinks = FilterOfficePackageModuleLinksByOffice(lstOfficePackageModuleLinks, customer.Office);

            Dictionary<int, List<OfficePackageModuleLink>> dicOfficePackageModuleLinks = GroupOfficePackageModuleLinksByPackage(lstOfficePackageModuleLinks);
            if (dicOfficePackageModuleLinks == null)
            {
                return dicToReturn;
            }
            // An office that offers no packages also yields an empty result, with assigned
            // packages ignored.
            if (dicOfficePackageModuleLinks.Count == 0)
            {
                return dicToReturn;
            }

            // I have all the license module links and the packages from each office in order to create the packages from the licenses.
            Dictionary<int, PackageFromLicenses> dicPackagesFromLicenses = GetPackagesFromLicenses(dicLicenseModuleLinks, dicOfficePackageModuleLinks);

            // *********************
            // 3rd step: Get the assigned packages to matching with the package from the licenses.
            // *********************

            Dictionary<int, CustomerOfficePackage> dicAssignedPackages = new Dictionary<int, CustomerOfficePackage>();
            // This may create and cache a new wrapper for the customer as a side effect.
            CustomerOfficePackagesWrapper customerOfficePackagesWrapper = GetCustomerOfficePackagesWrapperByCustomer(customer);
            if (customerOfficePackagesWrapper != null)
            {
                dicAssignedPackages = customerOfficePackagesWrapper.CustomerOfficePackages;
            }

            // *********************
            // 4th step: Create the packages to show in the packages grid.
            // *********************

            dicToReturn = CreateCustomerPackageSummaries(dicAssignedPackages, dicPackagesFromLicenses, customer);
            return dicToReturn;
        }

        /// <summary>
        /// Gets the customer package summaries.
        /// </summary>
        /// <param name="customer">Customer to get their office packages and package from the licenses its user has.</param>
        /// <returns>Customer package summaries.</returns>
        public Dictionary<int, CustomerPackageSummary> GetCustomerPackageSummaries(Customer customer)
        {
            // The new dictionary is replaced at once, and the helper never returns null.
            Dictionary<int, CustomerPackageSummary> dicToReturn = new Dictionary<int, CustomerPackageSummary>();
            dicToReturn = GetCustomerPackageSummaries_Helper(customer);
            return dicToReturn;
        }

        #endregion
    }
}
