/*
 * Keeps an in-memory copy of the licensable packages, modules and offices, along with the links
 * from packages to modules and from offices to packages. Callers edit that copy, and the pending
 * edits are turned into SQL that is saved in one transaction. The static constructor builds the
 * single instance. Its constructor loads packages, modules, package-module links, offices and
 * office-package links, in that order, because each link loader resolves its ids against
 * dictionaries that are already filled. Edits never reach the database directly. New objects get
 * negative ids and the Created state, and removals only mark objects Deleted. The
 * Get...SqlSentencesToUpdate methods read those states, and GetSqlSentencesToUpdate places package
 * statements ahead of link statements before the update method runs them all together.
 */
using zenraVio.Applications;
using zenraVio.Locations;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;

namespace zenraVio.Licensing
{
    /// <summary>
    /// Every caller shares the one object returned by Instance. An edit made through one caller is
    /// therefore seen by all others until a reload replaces the dictionaries.
    /// </summary>
    public class ModulePackageManager
    {
        #region Class attributes
        /// <summary>
        /// Dictionary of licensable packages
        /// </summary>
        private Dictionary<string, Package> m_dicPackages = new Dictionary<string, Package>();
        /// <summary>
        /// Dictionary of modules included in a package
        /// </summary>
        private Dictionary<int, PackageModule> m_dicPackageModules = new Dictionary<int, PackageModule>();
        /// <summary>
        /// Dictionary of modules
        /// </summary>
        private Dictionary<string, Module> m_dicModules = new Dictionary<string, Module>();
        /// <summary>
        /// Dictionary of offices
        /// </summary>
        private Dictionary<string, GalvatecOffice> m_dicOffices = new Dictionary<string, GalvatecOffice>();
        /// <summary>
        /// Dictionary of office packages
        /// </summary>
        private Dictionary<int, OfficePackage> m_dicOfficePackages = new Dictionary<int, OfficePackage>();
        /// <summary>
        /// Instance of the class
        /// </summary>
        private static ModulePackageManager m_Instance;

        /// <summary>
        /// Cache filled by GetOfficePackageModuleLinks. It stays null until that method is first
        /// called, and ReloadDataFromDataBase does not clear or refresh it.
        /// </summary>
        private List<OfficePackageModuleLink> m_lstOfficePackageModuleLinks;


        #endregion

        #region Class constructors
        /// <summary>
        /// Constructor of the class
        /// </summary>
        private ModulePackageManager()
        {
            // A failed load is shown to the user instead of being thrown. The static constructor
            // therefore still completes and Instance can be used, but the dictionaries keep the
            // empty instances from their field initializers.
            try
            {
                // The first load happens here, during construction, so the database is first read
                // on the first access to the class.
                LoadDataFromDataBase();
            }
            catch (Exception ex)
            {
                string strExceptionMsg =
                          Utilities.GetExceptionMsg(ex);
                // The message title is the product name of the running Windows Forms application.
                MessageManager.ShowMessage(Application.ProductName,
                                           messageType.Error,
                                           strExceptionMsg);

            }

        }
        #endregion

        #region Static constructor
        static ModulePackageManager()
        {
            // The runtime runs this once, before the first use of any static member. Building the
            // instance here means the database load happens on first use of Instance and not at
            // application start.
            m_Instance = new ModulePackageManager();
        }

        #endregion

        #region Class public properties

        public static ModulePackageManager Instance
        {
            // Always the object created by the static constructor. Nothing in the class assigns
            // m_Instance again.
            get { return m_Instance; }
        }
        /// <summary>
        /// Dictionary of licensable packages
        /// </summary>
        public Dictionary<string, Package> Packages
        {
            // Keyed by package name, not by id, so after a rename
            // ModifyKeyToPackageInPackagesDictionary must be called to bring the key back in line
            // with Name. Each load assigns a new dictionary, so a reference taken before
            // ReloadDataFromDataBase keeps pointing at the old data.
            get { return m_dicPackages; }
        }
        /// <summary>
        /// Dictionary of modules associated to a package
        /// </summary>
        public Dictionary<int, PackageModule> PackageModules
        {
            // Keyed by link id: database ids for loaded rows and negative ids for links added in
            // memory. Like the other properties, this hands out the live dictionary, so changes
            // made by callers change the manager's state.
            get { return m_dicPackageModules; }
        }
        /// <summary>
        /// Dictionary of modules
        /// </summary>
        public Dictionary<string, Module> Modules
        {
            // Keyed by module name. The contents come from ModuleManager, not from the dataset
            // read in LoadDataFromDataBase.
            get { return m_dicModules; }
        }
        /// <summary>
        /// Dictionary of offices
        /// </summary>
        public Dictionary<string, GalvatecOffice> Offices
        {
            // Keyed by office name. Lookups by id search the values instead.
            get { return m_dicOffices; }
        }
        /// <summary>
        /// Dictionary of office packages
        /// </summary>
        public Dictionary<int, OfficePackage> OfficePackages
        {
            // Keyed by office-package id, which is negative for links added in memory.
            get { return m_dicOfficePackages; }
        }

        #endregion

        #region Class private functions

        /// <summary>
        /// This function loads all the licensable modules and packages from the database.
        /// </summary>
        private void LoadDataFromDataBase()
        {
            // One call returns every table. The checks below all run before any dictionary is
            // replaced, so when a table is missing the load stops and a reload keeps the previous
            // data and its pending edits.
            DataSet dsPackagesModules = DataBase.GALVATECUserFPWeb.Instance.GetAllPackageModuleStructure();
            // A null dataset or one with no tables is handled the same way as a missing table:
            // nothing is loaded.
            if (dsPackagesModules == null)
                return;
            if (dsPackagesModules.Tables.Count == 0)
                return;
            if (dsPackagesModules.Tables["PACKAGE"] == null)
                return;
            // The MODULE, OFFICE and MODULE_DEPENDENCE tables are only required to exist. Their
            // rows are not read anywhere in this class.
            if (dsPackagesModules.Tables["MODULE"] == null)
                return;
            if (dsPackagesModules.Tables["PACKAGE_MODULE"] == null)
                return;
            if (dsPackagesModules.Tables["OFFICE"] == null)
                return;
            if (dsPackagesModules.Tables["OFFICE_PACKAGE"] == null)
                return;
            if (dsPackagesModules.Tables["MODULE_DEPENDENCE"] == null)
                return;
            // The order matters. Package-module links need packages and modules already loaded,
            // and office-package links need packages and offices, because each link row is kept
            // only when both of its ends resolve by id.
            LoadPackages(dsPackagesModules.Tables["PACKAGE"]);
            LoadModules();
            LoadPackageModules(dsPackagesModules.Tables["PACKAGE_MODULE"]);
            // Offices come from GalvatecOffice.Offices, and the OFFICE table of this dataset is
            // only required to be present.
            LoadOffices();
            LoadOfficePackages(dsPackagesModules.Tables["OFFICE_PACKAGE"]);
        }
        /// <summary>
        /// This function reloads all the licensable packages from the database.
        /// </summary>
        public void ReloadDataFromDataBase()
        {
            // Replaces every dictionary with freshly loaded objects in the Unchanged state, so any
            // Created, Modified or Deleted marks not yet saved are discarded. Unlike the
            // constructor, this call does not catch exceptions from the load.
            LoadDataFromDataBase();
        }
        /// <summary>
        /// This function loads a dictionary of Package objects associated to every package loaded.
        /// </summary>
        /// <param name="dtPackages">Table in the dataset with all the data for the packages.</param>
        private void LoadPackages(DataTable dtPackages)
        {
            //Initialy the dictionary is always cleared when the list is reloaded.
            m_dicPackages = new Dictionary<string, Package>();
            // A missing table or column leaves the dictionary empty rather than throwing, and the
            // caller is not told.
            if (dtPackages == null)
                return;
            if (dtPackages.Rows.Count == 0)
                return;
            if (dtPackages.Columns["PAC_ID"] == null)
                return;
            if (dtPackages.Columns["PAC_NAME"] == null)
                return;
            if (dtPackages.Columns["PAC_CREATION_DATE"] == null)
                return;
            if (dtPackages.Columns["PAC_AVAILABILITY_END_DATE"] == null)
                return;
            if (dtPackages.Columns["PAC_LITE"] == null)
                return;
            if (dtPackages.Columns["PAC_DESCRIPTION"] == null)
                return;
            // These locals are reused from row to row. A row with a bad id or date is skipped with
            // continue before its values reach the Package constructor, so values left over from
            // an earlier row are never used.
            int iId = -1;
            string strName = "";
            string strDescription = "";
            DateTime dtCreationDate = new DateTime(2000, 1, 1);
            DateTime dtAvailabilityEndDate = new DateTime(2000, 1, 1);
            bool bIsLite = false;
            // Rows are read in table order, which matters below because the first row with a given
            // name wins.
            foreach (DataRow drPackage in dtPackages.Rows)
            {
                try
                {
                    // Reading through ToString turns a DBNull id into an empty string, which fails
                    // to convert and skips the row.
                    iId = Convert.ToInt32(drPackage["PAC_ID"].ToString());
                }
                catch (Exception)
                {
                    continue;
                }
                // The name is taken as it is, with no trimming, so names that differ only in
                // spaces or case become separate keys.
                strName = drPackage["PAC_NAME"].ToString();
                try
                {
                    // DateManager parses the text. Any exception skips the whole row, so a package
                    // with an unreadable creation date is not loaded at all.
                    dtCreationDate = DateManager.GetDateFromString(
                                                     drPackage["PAC_CREATION_DATE"].ToString(),
                                                     true);
                }
                catch (Exception)
                {
                    continue;
                }
                try
                {
                    // The end date follows the same rule: if it cannot be read, the package is
                    // left out rather than given a default.
                    dtAvailabilityEndDate = DateManager.GetDateFromString(
                                                            drPackage["PAC_AVAILABILITY_END_DATE"].ToString(),
                                                            true);
                }
                catch (Exception)
                {
                    continue;
                }
                try
                {
                    // Convert.ToBoolean on a string accepts only True or False, in any case and
                    // with surrounding spaces. Text such as 1 throws and is read here as not lite,
                    // so the package is still loaded.
                    bIsLite = Convert.ToBoolean(drPackage["PAC_LITE"].ToString());
                }
                catch (Exception)
                {
                    bIsLite = false;
                }
                // The description is stored as text with no check. A DBNull value becomes an empty
                // string.
                strDescription = drPackage["PAC_DESCRIPTION"].ToString();
                // Packages read from the table start Unchanged, so no SQL is produced for them
                // until a caller changes their state.
                Package package = new Package(iId, strName, dtCreationDate,
                                              dtAvailabilityEndDate, bIsLite,
                                              strDescription,
                                              ObjectState.Unchanged);
                // Names are the keys, so when two rows share a name only the first row read is
                // kept. The comparison is case-sensitive, the dictionary's default.
                if (!(m_dicPackages.ContainsKey(strName)))
                {
                    m_dicPackages.Add(strName, package);
                }
            }
        }
        /// <summary>
        /// This function loads a dictionary of Module objects associated to every module loaded.
        /// </summary>
        private void LoadModules()
        {
            //Initially the dictionary is always cleared when the list is loaded.
            m_dicModules = new Dictionary<string, Module>();
            // Modules come from ModuleManager rather than from the dataset. The foreach below
            // casts each Hashtable value to Module.
            Hashtable htbModules = ModuleManager.Instance.GetAllModulesWithGeneralDependencies();
            if (htbModules == null)
                return;
            if (htbModules.Count == 0)
                return;
            foreach (Module module in htbModules.Values)
            {
                // Each module is keyed by its name. Dictionary.Add throws ArgumentException on a
                // repeated name, and that exception escapes to whoever started the load.
                m_dicModules.Add(module.Name, module);
            }
        }
        /// <summary>
        /// This function the Package object from the Packages dictionary searching by the package id.
        /// </summary>
        /// <param name="iId">The package id member.</param>
        /// <returns></returns>
        public Package GetPackageFromId(int iId)
        {
            // -1 is the value the link loaders give to an unreadable id, so it is treated as no
            // package without running a search.
            if (iId == -1)
                return null;
            if (m_dicPackages == null)
                return null;
            if (m_dicPackages.Count == 0)
                return null;
            // Search is a linear scan of the values, because the dictionary is keyed by name.
            var lstPackages = from package in m_dicPackages.Values.Cast<Package>()
                              where package.Id == iId
                              select package;
            if (lstPackages == null)
                return null;
            // Zero matches and several matches both give null. Only a package whose id is unique
            // in memory is returned.
            if (lstPackages.Count() != 1)
                return null;
            return lstPackages.ToList().First();
        }
        /// <summary>
        /// This function gets the OfficePackage object from the OfficePackages dictionary filtered by the office package id.
        /// </summary>
        /// <param name="iId">Office package Id</param>
        /// <returns></returns>
        public OfficePackage GetOfficePackageFromId(int iId)
        {
            // Same rules as GetPackageFromId: -1, an empty dictionary, no match or several matches
            // all give null.
            if (iId == -1)
                return null;
            if (m_dicOfficePackages == null)
                return null;
            if (m_dicOfficePackages.Count == 0)
                return null;
            var lstPackages = from offPac in m_dicOfficePackages.Values.Cast<OfficePackage>()
                              where offPac.Id == iId
                              select offPac;
            if (lstPackages == null)
                return null;
            if (lstPackages.Count() != 1)
                return null;
            return lstPackages.ToList().First();
        }
        /// <summary>
        /// This function gets the Module object from the Modules dictionary filtered by the module id.
        /// </summary>
        /// <param name="iId">Module Id</param>
        /// <returns></returns>
        private Module GetModuleFromId(int iId)
        {
            // Matches on ModuleId, because the dictionary key is the module name. The unique-match
            // rule is the same as for packages.
            if (iId == -1)
                return null;
            if (m_dicModules == null)
                return null;
            if (m_dicModules.Count == 0)
                return null;
            var lstModules = from mod in m_dicModules.Values.Cast<Module>()
                             where mod.ModuleId == iId
                             select mod;
            if (lstModules == null)
                return null;
            if (lstModules.Count() != 1)
                return null;
            return lstModules.ToList().First();
        }
        /// <summary>
        /// This function loads a dictionary of PackageModule objects associated to every 
        /// package-module association loaded.
        /// </summary>
        /// <param name="dtPackageModules">Table in the dataset with all the data for packages and modules.</param>
        private void LoadPackageModules(DataTable dtPackageModules)
        {
            //Initialy the dictionary is always cleared when the list is reloaded.
            m_dicPackageModules = new Dictionary<int, PackageModule>();
            // A missing table or column leaves the package-module dictionary empty.
            if (dtPackageModules == null)
                return;
            if (dtPackageModules.Rows.Count == 0)
                return;
            if (dtPackageModules.Columns["PAM_ID"] == null)
                return;
            if (dtPackageModules.Columns["PAC_ID"] == null)
                return;
            if (dtPackageModules.Columns["MOD_ID"] == null)
                return;
            // Unlike LoadPackages, an unreadable value does not skip the row at once. It becomes
            // -1, and the lookups below then drop rows whose package or module id could not be
            // read.
            int iPackageModuleId = -1;
            int iPackageId = -1;
            int iModuleId = -1;
            // Each try block sets its variable in both branches, so no value carries over from the
            // previous row.
            foreach (DataRow drPackageModule in dtPackageModules.Rows)
            {
                try
                {
                    // An unreadable PAM_ID becomes -1 and does not stop the row. If both ends
                    // resolve, the link is stored under key -1, and only the first such row is
                    // kept.
                    iPackageModuleId = Convert.ToInt32(drPackageModule["PAM_ID"].ToString());
                }
                catch (Exception)
                {
                    iPackageModuleId = -1;
                }
                try
                {
                    iPackageId = Convert.ToInt32(drPackageModule["PAC_ID"].ToString());
                }
                catch (Exception)
                {
                    iPackageId = -1;
                }
                try
                {
                    iModuleId = Convert.ToInt32(drPackageModule["MOD_ID"].ToString());
                }
                catch (Exception)
                {
                    iModuleId = -1;
                }
                // A row is dropped without notice when its package is not in memory. That covers
                // an unknown id, -1, and a package that LoadPackages skipped or that lost out to
                // another row with the same name.
                Package package = GetPackageFromId(iPackageId);
                if (package != null)
                {
                    // The module is resolved only after the package, and a row whose module id
                    // matches no loaded module, or several, is dropped as well.
                    Module module = GetModuleFromId(iModuleId);
                    if (module != null)
                    {
                        // Loaded links start Unchanged, so they produce no SQL until removed or
                        // modified.
                        PackageModule packageModule = new PackageModule(iPackageModuleId,
                                                                        package, module,
                                                                        ObjectState.Unchanged);
                        // When two rows share a link id, the first row wins.
                        if (!(m_dicPackageModules.ContainsKey(packageModule.Id)))
                        {
                            m_dicPackageModules.Add(packageModule.Id, packageModule);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This function loads a dictionary of GalvatecOffice objects taken from the GalvatecOffice object
        /// </summary>
        private void LoadOffices()
        {
            //At first the list of offices is always cleared.
            m_dicOffices = new Dictionary<string, GalvatecOffice>();
            // Offices come from the static GalvatecOffice.Offices collection. What it holds at
            // load time decides which office-package rows can resolve.
            if (GalvatecOffice.Offices == null)
                return;
            if (GalvatecOffice.Offices.Count == 0)
                return;
            // A fresh dictionary is built, but it holds the same office objects as the static
            // collection.
            foreach (GalvatecOffice office in GalvatecOffice.Offices.Values)
            {
                // Keyed by office name. The first office with a given name wins, and later ones
                // are neither stored nor reachable through GetOfficeFromId.
                if (!(m_dicOffices.ContainsKey(office.officeName)))
                {
                    m_dicOffices.Add(office.officeName, office);
                }
            }
        }
        /// <summary>
        /// This function gets the GalvatecOffice object from the m_dicOffices filtered by the office id.
        /// </summary>
        /// <param name="iId">Office Id.</param>
        /// <returns></returns>
        private GalvatecOffice GetOfficeFromId(int iId)
        {
            // Searches by officeId because the dictionary is keyed by name. -1, no match or
            // several matches give null.
            if (iId == -1)
                return null;
            if (m_dicOffices == null)
                return null;
            if (m_dicOffices.Count == 0)
                return null;
            var lstOffices = from office in m_dicOffices.Values.Cast<GalvatecOffice>()
                             where office.officeId == iId
                             select office;
            if (lstOffices == null)
                return null;
            if (lstOffices.Count() != 1)
                return null;
            return lstOffices.ToList().First();
        }
        /// <summary>
        /// This function loads a dictionary of OfficePackage objects associated to every 
        /// office-package association loaded.
        /// </summary>
        /// <param name="dtOfficePackages">Table in the dataset with all the data for offices and packages.</param>
        private void LoadOfficePackages(DataTable dtOfficePackages)
        {
            //Initialy the dictionary is always cleared when the list is reloaded.
            m_dicOfficePackages = new Dictionary<int, OfficePackage>();
            
            if (dtOfficePackages == null)
                return;
            if (dtOfficePackages.Rows.Count == 0)
                return;
            // Each required column must be present, or the office-package dictionary stays empty.
            if (dtOfficePackages.Columns["OPA_ID"] == null)
                return;
            if (dtOfficePackages.Columns["OFF_ID"] == null)
                return;
            if (dtOfficePackages.Columns["PAC_ID"] == null)
                return;
            int iOfficePackageId = -1;
            int iOfficeId = -1;
            int iPackageId = -1;
            foreach (DataRow drOfficePackage in dtOfficePackages.Rows)
            {
                try
                {
                    // As in LoadPackageModules, unreadable values become -1. Unreadable office or
                    // package ids then fail the lookups and the row is dropped, while an
                    // unreadable OPA_ID keeps the row under key -1.
                    iOfficePackageId = Convert.ToInt32(drOfficePackage["OPA_ID"].ToString());
                }
                catch (Exception)
                {
                    iOfficePackageId = -1;
                }
                try
                {
                    iOfficeId = Convert.ToInt32(drOfficePackage["OFF_ID"].ToString());
                }
                catch (Exception)
                {
                    iOfficeId = -1;
                }
                try
                {
                    iPackageId = Convert.ToInt32(drOfficePackage["PAC_ID"].ToString());
                }
                catch (Exception)
                {
                    iPackageId = -1;
                }
                // A row is kept only when both its package and its office were loaded into memory.
                Package package = GetPackageFromId(iPackageId);
                if (package != null)
                {
                    GalvatecOffice office = GetOfficeFromId(iOfficeId);
                    if (office != null)
                    {
                        // Links read from the table start Unchanged, like the other loaded
                        // objects.
                        OfficePackage officePackage =
                                       new OfficePackage(iOfficePackageId, office,
                                                         package, ObjectState.Unchanged);
                        // When two rows share an office-package id, the first one read is kept.
                        if (!(m_dicOfficePackages.ContainsKey(officePackage.Id)))
                        {
                            m_dicOfficePackages.Add(officePackage.Id, officePackage);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// This function gets all the office packages associated to a package.
        /// </summary>
        /// <param name="package">Package to get its associations.</param>
        /// <returns></returns>
        public Dictionary<int, OfficePackage> GetOfficePackagesForPackage(Package package)
        {
            // Always returns a new dictionary, never null, so callers can iterate it without
            // checks. Its values are the shared link objects, so changing one changes the
            // manager's state.
            Dictionary<int, OfficePackage> dicOfficePackages =
                                         new Dictionary<int, OfficePackage>();
            if (package == null)
                return dicOfficePackages;
            if (m_dicOfficePackages == null)
                return dicOfficePackages;
            if (m_dicOfficePackages.Count == 0)
                return dicOfficePackages;
            foreach (OfficePackage offPack in m_dicOfficePackages.Values)
            {
                // Matches by package id and ignores state, so links already marked Deleted are
                // included too.
                if (offPack.PackageAssociated.Id == package.Id)
                {
                    if (!(dicOfficePackages.ContainsKey(offPack.Id)))
                    {
                        dicOfficePackages.Add(offPack.Id, offPack);
                    }

                }
            }
            return dicOfficePackages;
        }
        public Module GetModuleFromModulesList(int iModuleId)
        {
            // Same unique-match lookup as GetModuleFromId, but public and without the -1 shortcut.
            // An id of -1 simply matches no module unless one has that id.
            if (m_dicModules == null)
                return null;
            if (m_dicModules.Count == 0)
                return null;
            var lstModules = from module in m_dicModules.Values.Cast<Module>()
                             where module.ModuleId == iModuleId
                             select module;
            if (lstModules == null)
                return null;
            if (lstModules.Count() != 1)
                return null;
            // Reached only when exactly one module matched.
            return lstModules.ToList()[0];
        }
        /// <summary>
        /// This function gets the dictionary key for a package module
        /// </summary>
        /// <param name="pacMod">Package module to get the key.</param>
        /// <returns></returns>
        private int GetKey(PackageModule pacMod)
        {
            // Key selector for ToDictionary in GetPackageModulesForPackage. A null link would be
            // mapped to -1.
            if (pacMod == null)
                return -1;
            return pacMod.Id;
        }
        /// <summary>
        /// This function gets all the package-modules associated to a package.
        /// </summary>
        /// <param name="package">Package to get its associations.</param>
        /// <returns></returns>
        public Dictionary<int, PackageModule> GetPackageModulesForPackage(Package package)
        {
            Dictionary<int, PackageModule> dicPackageModules =
                                         new Dictionary<int,PackageModule>();
            // Always returns a dictionary, empty when the package is null or nothing matches.
            if (package == null)
                return dicPackageModules;
            if (m_dicPackageModules == null)
                return dicPackageModules;
            if (m_dicPackageModules.Count == 0)
                return dicPackageModules;
            // Links are matched by package id whatever their state, so Deleted and Created links
            // are returned as well.
            var lstPackageModules = from pacMod in m_dicPackageModules.Values.Cast<PackageModule>()
                                    where pacMod.PackageAssociated.Id == package.Id
                                    select pacMod;
            if (lstPackageModules == null)
                return dicPackageModules;
            if (lstPackageModules.Count() == 0)
                return dicPackageModules;
            // ToDictionary throws on repeated keys. Link ids are unique here because every link's
            // Id equals its key in m_dicPackageModules.
            dicPackageModules = lstPackageModules.ToDictionary(GetKey);
            return dicPackageModules;


        }
        /// <summary>
        /// This function gets a valid Id smaller or equal to 0 for a new OfficePackage object.
        /// </summary>
        /// <returns></returns>
        private int GetMinorOfficePackageId()
        {
            //The following code means that the first iIdOfficePackage number will be -1.
            int iId = 0;
            // Returns the smallest id present, but never more than 0. With loaded ids 4, 9 and 12
            // it returns 0; after one added link with id -1 it returns -1.
            if (m_dicOfficePackages == null)
                return iId;
            if (m_dicOfficePackages.Count == 0)
                return iId;
            foreach (OfficePackage offPac in m_dicOfficePackages.Values)
            {
                // Only ids below the current minimum replace it, so positive database ids never
                // raise the result above 0.
                if (iId > offPac.Id)
                {
                    iId = offPac.Id;
                }
            }
            return iId;
        }
        /// <summary>
        /// This functions determines if an OfficePackage object is
        /// already included in the dictionary of OfficePackage objects.
        /// </summary>
        /// <param name="office">Office associated to the office package.</param>
        /// <param name="package">Package associated to the office package.</param>
        /// <returns></returns>
        private bool IsOfficePackageAlreadyIncluded(GalvatecOffice office,
                                                    Package package)
        {
            // Null arguments count as not included, which lets AddNewOfficePackage return earlier
            // on its own checks.
            if (office == null)
                return false;
            if (package == null)
                return false;
            if (m_dicOfficePackages == null)
                return false;
            if (m_dicOfficePackages.Count == 0)
                return false;
            // The pair is compared by office id and package id, not by object identity.
            var lstOfficePackages = from offPac in m_dicOfficePackages.Values.Cast<OfficePackage>()
                                    where offPac.OfficeAssociated.officeId == office.officeId &&
                                    offPac.PackageAssociated.Id == package.Id
                                    select offPac;
            if (lstOfficePackages == null)
                return false;
            // Entries in every state count, including Deleted ones.
            if (lstOfficePackages.Count() == 0)
                return false;
            return true;
        }

        /// <summary>
        /// This function adds a new added office package to the OfficePackages dictionary
        /// </summary>
        /// <param name="office">Office associated.</param>
        /// <param name="package">Package associated.</param>
        public void AddNewOfficePackage(GalvatecOffice office, Package package)
        {
            if (office == null)
                return;
            if (package == null)
                return;
            // Subtracting 1 from the smallest id gives a fresh negative id. With ids 3, 7 and -1
            // present, the new link gets -2. The real OPA_ID is picked by the INSERT at save time.
            int iId = GetMinorOfficePackageId() - 1;
            // The link is marked Created, so the next save emits an INSERT for it.
            OfficePackage officePackage = new OfficePackage(iId, office, package, ObjectState.Created);
            // Guards against a null dictionary, although the loaders always assign one.
            if (m_dicOfficePackages == null)
                m_dicOfficePackages = new Dictionary<int, OfficePackage>();
            // When the id is taken, or the office and package are already linked, the method
            // returns without adding anything and without telling the caller.
            if (m_dicOfficePackages.ContainsKey(iId))
                return;
            // This duplicate check also counts links marked Deleted, so a pair that was just
            // removed cannot be added again until the data is reloaded.
            if (IsOfficePackageAlreadyIncluded(officePackage.OfficeAssociated,
                                               officePackage.PackageAssociated))
                return;
            // The key and the link's Id are the same value, which GetPackageModulesForPackage and
            // the id helpers depend on.
            m_dicOfficePackages.Add(iId, officePackage);
        }
        /// <summary>
        /// This function gets a valid Id smaller or equal to 0 for a new PackageModule object.
        /// </summary>
        /// <returns></returns>
        private int GetMinorPackageModuleId()
        {
            //The following code means that the first iId number will be -1.
            int iId = 0;
            // Same capped-minimum rule as GetMinorOfficePackageId, applied to package-module
            // links.
            if (m_dicPackageModules == null)
                return iId;
            if (m_dicPackageModules.Count == 0)
                return iId;
            foreach (PackageModule pacMod in m_dicPackageModules.Values)
            {
                if (iId > pacMod.Id)
                {
                    iId = pacMod.Id;
                }
            }
            return iId;
        }
        /// <summary>
        /// This functions determines if an PackageModule object is
        /// already included in the dictionary of PackageModule objects.
        /// </summary>
        /// <param name="package">Package associated to the package.</param>
        /// <param name="module">Module associated to the package.</param>
        /// <returns></returns>
        private bool IsPackageModuleAlreadyIncluded(Package package,
                                                    Module module)
        {
            // Null arguments count as not included.
            if (package == null)
                return false;
            if (module == null)
                return false;
            if (m_dicPackageModules == null)
                return false;
            if (m_dicPackageModules.Count == 0)
                return false;
            // A pair matches on package id and module id in any state, Deleted included.
            var lstPackageModules = from pacMod in m_dicPackageModules.Values.Cast<PackageModule>()
                                    where pacMod.PackageAssociated.Id == package.Id &&
                                    pacMod.ModuleAssociated.ModuleId == module.ModuleId
                                    select pacMod;
            if (lstPackageModules == null)
                return false;
            if (lstPackageModules.Count() == 0)
                return false;
            return true;

        }
        /// <summary>
        /// This function adds a new added package module to the PackageModules dictionary
        /// </summary>
        /// <param name="package">Package associated.</param>
        /// <param name="module">Module associated.</param>
        public void AddNewPackageModule(Package package, Module module)
        {
            if (package == null)
                return;
            if (module == null)
                return;
            // Same negative id scheme as AddNewOfficePackage. With link ids 10, 11 and 12 and
            // nothing added yet, the new link gets -1.
            int iId = GetMinorPackageModuleId() - 1;
            // Marked Created so the save produces an INSERT.
            PackageModule packageModule = new PackageModule(iId, package, module, ObjectState.Created);
            if (m_dicPackageModules == null)
                m_dicPackageModules = new Dictionary<int, PackageModule>();
            // Returns without notice on an id clash or an existing link between the same package
            // and module, even one marked Deleted.
            if (m_dicPackageModules.ContainsKey(iId))
                return;
            if (IsPackageModuleAlreadyIncluded(packageModule.PackageAssociated,
                                               packageModule.ModuleAssociated))
                return;
            // Stored under its own Id, keeping keys and ids equal.
            m_dicPackageModules.Add(iId, packageModule);
        }
        /// <summary>
        /// This function gets a OfficePackage object from the m_dicOfficePackages dictionary.
        /// </summary>
        /// <param name="office">Office associated.</param>
        /// <param name="package">Package associated.</param>
        /// <returns></returns>
        private OfficePackage GetOfficePackage(GalvatecOffice office, Package package)
        {
            if (office == null)
                return null;
            if (package == null)
                return null;
            if (m_dicOfficePackages == null)
                return null;
            if (m_dicOfficePackages.Count == 0)
                return null;
            // Finds the link by office id and package id. Zero or several matches give null, so
            // removal and association checks on a duplicated pair do nothing.
            var lstOfficePackages =
                from offPac in m_dicOfficePackages.Values.Cast<OfficePackage>()
                where offPac.OfficeAssociated.officeId == office.officeId &&
                offPac.PackageAssociated.Id == package.Id
                select offPac;
            if (lstOfficePackages == null)
                return null;
            if (lstOfficePackages.Count() != 1)
                return null;
            return lstOfficePackages.ToList()[0];
        }
        /// <summary>
        /// This function gets a PackageModule object from the m_dicPackageModules dictionary.
        /// </summary>
        /// <param name="package">Package associated.</param>
        /// <param name="module">Module associated.</param>
        /// <returns></returns>
        private PackageModule GetPackageModule(Package package, Module module)
        {
            if (package == null)
                return null;
            if (module == null)
                return null;
            if (m_dicPackageModules == null)
                return null;
            if (m_dicPackageModules.Count == 0)
                return null;
            // Finds the link by package id and module id. Zero or several matches give null, as in
            // GetOfficePackage.
            var lstPackageModules =
                from pacMod in m_dicPackageModules.Values.Cast<PackageModule>()
                where pacMod.PackageAssociated.Id == package.Id &&
                pacMod.ModuleAssociated.ModuleId == module.ModuleId
                select pacMod;
            if (lstPackageModules == null)
                return null;
            if (lstPackageModules.Count() != 1)
                return null;
            return lstPackageModules.ToList()[0];

        }
        /// <summary>
        /// This function gets a boolean if there are at least one customer office package linked to the office package of the office and package.
        /// </summary>
        /// <param name="office"></param>
        /// <param name="package"></param>
        /// <returns></returns>
        public bool IsCustomerOfficePackageAssociatedToOfficePackage(GalvatecOffice office,
                                                                     Package package)
        {
            if (office == null)
                return false;
            if (package == null)
                return false;
            // When no single in-memory link joins this office and package, the result is false
            // without querying the database.
            OfficePackage officePackage = GetOfficePackage(office, package);
            if (officePackage == null)
                return false;
            // Delegates to the overload that counts user assignments in the database.
            return IsCustomerOfficePackageAssociatedToOfficePackage(officePackage);
        }
        /// <summary>
        /// This function gets a boolean if there are at least one customer office package linked to the office package.
        /// </summary>
        /// <param name="offPac"></param>
        /// <returns></returns>
        public bool IsCustomerOfficePackageAssociatedToOfficePackage(OfficePackage offPac)
        {
            if (offPac == null)
                return false;
            // The link's id is put straight into the query text. For a link added in memory that
            // id is negative.
            string strQuery = " SELECT COUNT(*) AS [USER OFFICE PACKAGES ASSOCIATED] " +
                              "FROM GALVATEC_USER_OFFICE_PACKAGE " +
                              "WHERE OPA_ID = " + offPac.Id.ToString();
            DataSet dsResult = DataBase.GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery,
                                                                             false);
            // A missing result, or one with no tables or rows, counts as no users.
            if (dsResult == null)
                return false;
            if (dsResult.Tables.Count == 0)
                return false;
            if (dsResult.Tables[0].Rows.Count == 0)
                return false;
            int iUserOfficePackageCount = 0;
            try
            {
                // The count is read by the alias given in the SELECT. A value that cannot be
                // converted counts as 0 and gives false.
                iUserOfficePackageCount = Convert.ToInt32(dsResult.Tables[0].Rows[0]["USER OFFICE PACKAGES ASSOCIATED"].ToString());
            }
            catch (Exception)
            {
                iUserOfficePackageCount = 0;
            }
            if (iUserOfficePackageCount > 0)
                return true;
            return false;
        }
        /// <summary>
        /// This function sets the ObjectState.Deleted to the object OfficePackage when a office package is selected and it must be removed.
        /// </summary>
        /// <param name="office">The office.</param>
        /// <param name="package">The package.</param>
        public void RemoveOfficePackage(GalvatecOffice office, Package package)
        {
            if (office == null)
                return;
            if (package == null)
                return;
            OfficePackage officePackage = GetOfficePackage(office, package);
            if (officePackage == null)
                return;
            // Only the state changes. The link stays in the dictionary so
            // GetOfficePackagesSqlSentencesToUpdate can emit its DELETE. A link that was still
            // Created loses that state, so no INSERT is produced for it and a DELETE with its
            // negative id is produced instead.
            officePackage.CurrentObjectState = ObjectState.Deleted;
        }
        /// <summary>
        /// This function marks a package module of the dictionary m_dicPackageModules as deleted.
        /// </summary>
        /// <param name="package">Package to relate with the package-module association to remove.</param>
        /// <param name="module">Module to relate with the package-module association to remove</param>
        public void RemovePackageModule(Package package, Module module)
        {
            if (package == null)
                return;
            if (module == null)
                return;
            PackageModule packageModule = GetPackageModule(package, module);
            if (packageModule == null)
                return;
            // Same marking rule as RemoveOfficePackage: the link stays in memory, and on save a
            // DELETE is produced for its id.
            packageModule.CurrentObjectState = ObjectState.Deleted;
        }
        /// <summary>
        /// This function gets the minor package id within the dictionary of packages.
        /// </summary>
        /// <returns></returns>
        private int GetMinorPackageId()
        {
            // Same rule as the link id helpers: the smallest package id, but never more than 0.
            int iMinorPackageId = 0;
            if (m_dicPackages == null)
                return iMinorPackageId;
            if (m_dicPackages.Count == 0)
                return iMinorPackageId;
            foreach (Package pack in m_dicPackages.Values)
            {
                if (iMinorPackageId > pack.Id)
                {
                    iMinorPackageId = pack.Id;
                }
            }
            return iMinorPackageId;
        }
        /// <summary>
        /// This function gets a new package object.
        /// </summary>
        /// <returns></returns>
        public Package CreateNewPackage()
        {
            // With loaded ids 1 to 5, the new package gets id -1 and the placeholder name Set the
            // name (-1). Putting the id in the name keeps placeholder names apart, since names are
            // the dictionary keys.
            int iId = GetMinorPackageId() - 1;
            string strName = "Set the name (" + iId.ToString() + ")";
            // Creation and end dates both start at the current time, and the package is marked
            // Created so the next save inserts it.
            Package package = new Package(iId, strName, DateTime.Now, 
                                          DateTime.Now, false, "", ObjectState.Created);
            if (m_dicPackages == null)
                m_dicPackages = new Dictionary<string, Package>();
            // If a package already has the placeholder name, nothing is added and null is
            // returned, so callers must check the result.
            if (m_dicPackages.ContainsKey(strName))
                return null;
            m_dicPackages.Add(strName, package);
            return package;
        }
        /// <summary>
        /// This function determines if there is any user package asscociated
        /// </summary>
        /// <param name="package">The package.</param>
        /// <returns></returns>
        private bool IsThereAnyUserPackageAssociated(Package package)
        {
            if (package == null)
                return false;
            // Lists each user, with that user's office, who holds the package through an
            // office-package link. Only the number of result rows matters here.
            string strQuery = " SELECT USE0.USE_NAME, OFF0.OFF_NAME " +
                              "FROM GALVATEC_OFFICE AS OFF0, " +
                              "     GALVATEC_OFFICE_PACKAGE AS OPA0, " +
                              "     GALVATEC_USER AS USE0, " +
                              "     GALVATEC_USER_OFFICE_PACKAGE AS UOP0 " +
                              " WHERE OPA0.OPA_ID = UOP0.OPA_ID " +
                              "AND   OFF0.OFF_ID = USE0.OFF_ID " +
                              "AND   USE0.USE_ID = UOP0.USE_ID " +
                              "AND   OPA0.PAC_ID = " + package.Id;
            // Any returned row means the package is in use.
            DataSet dsResult = DataBase.GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery,
                                                                             false);
            if (dsResult == null)
                return false;
            if (dsResult.Tables.Count == 0)
                return false;
            if (dsResult.Tables[0].Rows.Count == 0)
                return false;
            return true;
        }
        /// <summary>
        /// This function determines if a package can be deleted and perform the deletion when there
        /// are no dependencies with it to users.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <param name="strMsg">Message that indicates the reason why the objects can not be deleted.</param>
        /// <returns></returns>
        public bool DeletePackage(Package package, ref string strMsg)
        {
            // strMsg is cleared first, so every return without a reason leaves it empty.
            strMsg = "";
            if (package == null)
                return false;
            // The lookup uses the name as key. A package renamed without being rekeyed is not
            // found, and false is returned with an empty message.
            if (!(m_dicPackages.ContainsKey(package.Name)))
                return false;
            // A package created in memory was never saved, so it is removed from the dictionary at
            // once instead of being marked, and nothing is written for it later.
            if (package.CurrentObjectState == ObjectState.Created)
            {
                m_dicPackages.Remove(package.Name);
                return true;
            }
            // A saved package that any user holds is kept, and strMsg tells the caller why.
            if (IsThereAnyUserPackageAssociated(package))
            {
                strMsg = "The package can not be deleted because there are users associated to the package.";
                return false;
            }
            // Marking instead of removing lets GetPackagesSqlSentencesToUpdate produce the DELETE
            // statements. The package's links in the other dictionaries keep their own states.
            m_dicPackages[package.Name].CurrentObjectState = ObjectState.Deleted;
            return true;
        }
        /// <summary>
        /// This function gets the dictionary name for a package in the dictionary m_dicPackages.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <returns></returns>
        public string GetDictionaryKeyForPackageNameFromPackageObject(Package package)
        {
            // Returns an empty string, never null, on every failure path.
            if (package == null)
                return "";
            if (m_dicPackages == null)
                return "";
            if (m_dicPackages.Count == 0)
                return "";
            // Compares the Name of each stored package, not the key, ignoring case through
            // ToUpper. The dictionary holds the same Package object the caller edits, so after a
            // rename this finds the entry still filed under the old key.
            var lstKeys = from strKey in m_dicPackages.Keys.Cast<string>()
                          where m_dicPackages[strKey].Name.ToUpper() ==
                          package.Name.ToUpper()
                          select strKey;
            if (lstKeys == null)
                return "";
            // Zero matches, or several names that differ only in case, give an empty string.
            if (lstKeys.Count() != 1)
                return "";
            return lstKeys.ToList()[0];

        }
        /// <summary>
        /// This function modify the key for a package in the m_dicPackages so that it is always the package name.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <returns></returns>
        public bool ModifyKeyToPackageInPackagesDictionary(Package package)
        {
            if (package == null)
                return false;
            if (m_dicPackages == null)
                return false;
            if (m_dicPackages.Count == 0)
                return false;
            // Example: a package stored under Set the name (-1) is renamed to Basic. The search
            // finds the old key because the stored object now reads Basic, and the entry moves to
            // the key Basic.
            string strOldKey = GetDictionaryKeyForPackageNameFromPackageObject(package);
            // An empty or blank key means no unique match was found, so nothing is moved.
            if (strOldKey.Trim().Length == 0)
                return false;
            if (!(m_dicPackages.ContainsKey(strOldKey)))
                return false;
            // Remove comes before Add, so an unchanged name is put back under the same key. Add
            // throws if another entry already uses the new name.
            m_dicPackages.Remove(strOldKey);
            m_dicPackages.Add(package.Name, package);
            return true;
        }
        /// <summary>
        /// This function gets the sql sentences to update the object Packages in the database.
        /// </summary>
        /// <returns></returns>
        public ArrayList GetPackagesSqlSentencesToUpdate()
        {
            // Returns an empty list, never null, when there is nothing to write.
            ArrayList aSqlSentences = new ArrayList();
            if (m_dicPackages == null)
                return aSqlSentences;
            if (m_dicPackages.Count == 0)
                return aSqlSentences;
            string strQuery = "";
            foreach (Package packageModified in m_dicPackages.Values)
            {
                if (packageModified != null)
                {
                    strQuery = "";
                    // Unchanged packages produce no statement. Only Created, Modified and Deleted
                    // ones are written.
                    if (packageModified.CurrentObjectState == ObjectState.Created)
                    {
                        // The negative in-memory id is not stored. The new PAC_ID is
                        // MAX(PAC_ID)+1, computed when the statement runs, and the outer FROM over
                        // a one-row MAX subquery makes the SELECT insert exactly one row. Single
                        // quotes in text are doubled, and PAC_LITE receives the bool's text, True
                        // or False, without quotes.
                        strQuery = " INSERT INTO GALVATEC_PACKAGE (PAC_ID, " +
                                   "                         PAC_NAME, " +
                                   "                         PAC_CREATION_DATE, " +
                                   "                         PAC_AVAILABILITY_END_DATE, " +
                                   "                         PAC_LITE, " +
                                   "                         PAC_DESCRIPTION) " +
                                   "           SELECT (SELECT MAX(PAC1.PAC_ID) + 1 " +
                                   "                   FROM  GALVATEC_PACKAGE AS PAC1), " +
                                   "                   '" + packageModified.Name.Replace("'", "''") + "', " +
                                   "                   '" + DateManager.SetDateFormat(
                                                              packageModified.CreationDate) + "', " +
                                   "                   '" + DateManager.SetDateFormat(
                                                              packageModified.AvailabilityEndDate) + "', " +
                                   "                   " + packageModified.IsLite + ", " +
                                   "                   '" + packageModified.Description.Replace("'", "''") + "' " +
                                   "           FROM (SELECT MAX(PAC2.PAC_ID) " +
                                   "                 FROM GALVATEC_PACKAGE AS PAC2)";
                        aSqlSentences.Add(strQuery);
                    }
                    else if (packageModified.CurrentObjectState == ObjectState.Modified)
                    {
                        // Rewrites every editable column of the row whose PAC_ID equals the
                        // package's id. Dates go through DateManager.SetDateFormat, as in the
                        // INSERT.
                        strQuery = " UPDATE GALVATEC_PACKAGE " +
                                   "SET     PAC_NAME = '" + packageModified.Name.Replace("'", "''") + "', " +
                                   "        PAC_CREATION_DATE = '" + DateManager.SetDateFormat(
                                                                     packageModified.CreationDate) + "', " +
                                   "        PAC_AVAILABILITY_END_DATE = '" + DateManager.SetDateFormat(
                                                                            packageModified.AvailabilityEndDate) + "', " +
                                   "        PAC_LITE = " + packageModified.IsLite + ", " +
                                   "        PAC_DESCRIPTION = '" + packageModified.Description.Replace("'", "''") + "' " +
                                   "WHERE PAC_ID = " + packageModified.Id;
                        aSqlSentences.Add(strQuery);
                    }
                    else if (packageModified.CurrentObjectState == ObjectState.Deleted)
                    {
                        // Child rows in the office-package and package-module tables are deleted
                        // before the package row, so the package row goes last.
                        strQuery = " DELETE FROM GALVATEC_OFFICE_PACKAGE " +
                                   "WHERE PAC_ID = " + packageModified.Id;
                        aSqlSentences.Add(strQuery);
                        strQuery = " DELETE FROM GALVATEC_PACKAGE_MODULE " +
                                   "WHERE PAC_ID = " + packageModified.Id;
                        aSqlSentences.Add(strQuery);
                        strQuery = " DELETE FROM GALVATEC_PACKAGE " +
                                   "WHERE PAC_ID = " + packageModified.Id;
                        aSqlSentences.Add(strQuery);
                    }
                }
            }
            return aSqlSentences;
        }
        /// <summary>
        /// This function gets the sql sentences to update the object OfficePackages in the database.
        /// </summary>
        /// <returns></returns>
        public ArrayList GetOfficePackagesSqlSentencesToUpdate()
        {
            ArrayList aSqlSentences = new ArrayList();
            if (m_dicOfficePackages == null)
                return aSqlSentences;
            // No links in memory means an empty list.
            if (m_dicOfficePackages.Count == 0)
                return aSqlSentences;
            string strQuery = "";
            foreach (OfficePackage officePackageModified in m_dicOfficePackages.Values)
            {
                if (officePackageModified != null)
                {
                    strQuery = "";
                    if (officePackageModified.CurrentObjectState == ObjectState.Created)
                    {
                        // The package is looked up by name rather than id, because a package
                        // created in the same save has only a negative id until its own INSERT
                        // runs. GetSqlSentencesToUpdate puts package statements first, so that row
                        // already exists. The office id is written as it is.
                        strQuery = " INSERT INTO GALVATEC_OFFICE_PACKAGE (OPA_ID, " +
                                   "                                OFF_ID, " +
                                   "                                PAC_ID) " +
                                   "   SELECT (SELECT MAX(OPA1.OPA_ID) + 1 " +
                                   "           FROM GALVATEC_OFFICE_PACKAGE AS OPA1), " +
                                   officePackageModified.OfficeAssociated.officeId +
                                   ", " +
                                   "          (SELECT PAC1.PAC_ID " +
                                   "           FROM GALVATEC_PACKAGE AS PAC1 " +
                                   "           WHERE PAC1.PAC_NAME = '" + officePackageModified.PackageAssociated.Name.Replace("'", "''") + "') " +
                                   "   FROM (SELECT MAX(OPA2.OPA_ID) " +
                                   "         FROM  GALVATEC_OFFICE_PACKAGE AS OPA2)";
                    }
                    else if (officePackageModified.CurrentObjectState == ObjectState.Modified)
                    {
                        // Unlike the INSERT, this writes the package's in-memory id directly.
                        strQuery = " UPDATE GALVATEC_OFFICE_PACKAGE " +
                                   "SET OFF_ID =  " +
                                   officePackageModified.OfficeAssociated.officeId +
                                   ", PAC_ID = " + officePackageModified.PackageAssociated.Id +
                                   " WHERE OPA_ID = " + officePackageModified.Id;
                    }
                    else if (officePackageModified.CurrentObjectState == ObjectState.Deleted)
                    {
                        // Removes the row by the link's own id.
                        strQuery = " DELETE FROM GALVATEC_OFFICE_PACKAGE " +
                                   "WHERE OPA_ID = " + officePackageModified.Id;
                    }
                    // Unchanged links leave the query empty and are skipped.
                    if (strQuery.Trim().Length > 0)
                    {
                        aSqlSentences.Add(strQuery);
                    }
                }
            }
            return aSqlSentences;
        }
        /// <summary>
        /// This function gets the sql sentences to update the object Package-Modules in the database.
        /// </summary>
        /// <returns></returns>
        public ArrayList GetPackageModulesSqlSentencesToUpdate()
        {
            ArrayList aSqlSentences = new ArrayList();
            if (m_dicPackageModules == null)
                return aSqlSentences;
            if (m_dicPackageModules.Count == 0)
                return aSqlSentences;
            string strQuery = "";
            foreach (PackageModule packageModuleModified in m_dicPackageModules.Values)
            {
                if (packageModuleModified != null)
                {
                    strQuery = "";
                    if (packageModuleModified.CurrentObjectState == ObjectState.Created)
                    {
                        // Same scheme as office-package inserts. The next PAM_ID is MAX+1 at run
                        // time, and the package id is resolved by name, so a package inserted
                        // earlier in the same transaction is found.
                        strQuery = " INSERT INTO GALVATEC_PACKAGE_MODULE (PAM_ID, " +
                                   "                                 PAC_ID, " +
                                   "                                 MOD_ID) " +
                                 "   SELECT (SELECT MAX(PAM1.PAM_ID) + 1 " +
                                 "           FROM GALVATEC_PACKAGE_MODULE AS PAM1), " +
                                 "          (SELECT PAC1.PAC_ID " +
                                 "           FROM GALVATEC_PACKAGE AS PAC1 " +
                                 "           WHERE PAC1.PAC_NAME = '" + packageModuleModified.PackageAssociated.Name.Replace("'", "''") + "'), " +
                                   packageModuleModified.ModuleAssociated.ModuleId + " " +
                                 "   FROM (SELECT MAX(PAM2.PAM_ID) " +
                                 "         FROM  GALVATEC_PACKAGE_MODULE AS PAM2)";
                    }
                    else if (packageModuleModified.CurrentObjectState == ObjectState.Modified)
                    {
                        // Writes the package and module ids held in memory onto the row with this
                        // link id.
                        strQuery = " UPDATE GALVATEC_PACKAGE_MODULE " +
                                   "SET PAC_ID = " + packageModuleModified.PackageAssociated.Id +
                                   ", MOD_ID = " + packageModuleModified.ModuleAssociated.ModuleId +
                                   " WHERE PAM_ID = " + packageModuleModified.Id;

                    }
                    else if (packageModuleModified.CurrentObjectState == ObjectState.Deleted)
                    {
                        // Deletes by link id.
                        strQuery = " DELETE FROM GALVATEC_PACKAGE_MODULE " +
                                   "WHERE PAM_ID = " + packageModuleModified.Id;
                    }
                    // Unchanged links produce no statement.
                    if (strQuery.Trim().Length > 0)
                    {
                        aSqlSentences.Add(strQuery);
                    }
                }
            }
            return aSqlSentences;
        }
        /// <summary>
        /// This function gets all the sql sentences for the package structure and their dependencies.
        /// </summary>
        /// <returns></returns>
        private ArrayList GetSqlSentencesToUpdate()
        {
            // The order is required. Package INSERTs must come before link INSERTs that look the
            // package up by name, and a package's DELETEs remove its child link rows before the
            // package row.
            ArrayList aSqlSentences = new ArrayList();
            aSqlSentences.AddRange(GetPackagesSqlSentencesToUpdate());
            aSqlSentences.AddRange(GetOfficePackagesSqlSentencesToUpdate());
            aSqlSentences.AddRange(GetPackageModulesSqlSentencesToUpdate());
            return aSqlSentences;
        }
        /// <summary>
        /// This function gets a boolean if there are any information to update about the package structure and their dependencies.
        /// </summary>
        /// <returns></returns>
        public bool IsTherePackagesInformationToUpdate()
        {
            // Builds the whole statement list only to see whether it is empty, so any object in
            // the Created, Modified or Deleted state counts as pending.
            ArrayList aSqlSentences = GetSqlSentencesToUpdate();
            if (aSqlSentences == null)
                return false;
            if (aSqlSentences.Count == 0)
                return false;
            return true;
        }
        /// <summary>
        /// This function gets the sql statements to save the package structure and their dependencies
        /// and run the sql statements.
        /// </summary>
        /// <returns></returns>
        public bool UpdatePackagesInformationToGalvatecUserFPDB()
        {
            // Statements are rebuilt from the current object states each time this is called.
            ArrayList aSqlSentences = GetSqlSentencesToUpdate();
            if (aSqlSentences == null)
                return false;
            // Having nothing to save returns false, the same as a failed save.
            if (aSqlSentences.Count == 0)
                return false;
            string strMsg = "";
            // All statements run in one transaction. The message it fills is not passed on. Object
            // states are not reset here, so a later call builds the same statements again unless
            // the data has been reloaded first.
            if (DataBase.GALVATECUserFPWeb.Instance.ExeNonQueriesInTransaction(aSqlSentences,
                                                                          ref strMsg))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true when the list already holds a link with the same office, package and module
        /// ids; object identity is not compared. A null or empty list, or a null link, gives false.
        /// </summary>
        public bool IsOfficePackageModuleLinkAdded(List<OfficePackageModuleLink> lstOfficePackageModuleLinks, OfficePackageModuleLink offPacModLinkToReview)
        {
            if (lstOfficePackageModuleLinks == null)
                return false;
            if (lstOfficePackageModuleLinks.Count == 0)
                return false;
            if (offPacModLinkToReview == null)
                return false;

            var lstOfficePackageModuleLinksAdded = from offPacModLink in lstOfficePackageModuleLinks.Cast<OfficePackageModuleLink>()
                                                   where offPacModLink.OfficeId == offPacModLinkToReview.OfficeId
                                                   && offPacModLink.PackageId == offPacModLinkToReview.PackageId
                                                   && offPacModLink.ModuleId == offPacModLinkToReview.ModuleId
                                                   select offPacModLink;
            if (lstOfficePackageModuleLinksAdded == null)
                return false;
            // Any match, not just a unique one, counts as already added.
            if (lstOfficePackageModuleLinksAdded.Count() == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Get office-package-module links to check permissions paths.
        /// </summary>
        /// <param name="bReload"></param>
        /// <returns></returns>
        public List<OfficePackageModuleLink> GetOfficePackageModuleLinks(bool bReload)
        {
            // Returns the cached list unless a reload is asked for. The first call always queries
            // the database.
            if (m_lstOfficePackageModuleLinks != null && !bReload)
                return m_lstOfficePackageModuleLinks;
            // The cache is replaced before the query runs. If the query returns nothing, the
            // cached list stays empty for later calls made without bReload.
            m_lstOfficePackageModuleLinks = new List<OfficePackageModuleLink>();
            // Joins each package to every office it is assigned to and every module it contains,
            // giving one row per office, package and module. Only saved rows count; pending
            // in-memory edits play no part.
            string strQuery = " SELECT PAC0.PAC_ID, MOD0.MOD_ID, OPA0.OFF_ID " +
                              "FROM GALVATEC_PACKAGE AS PAC0, " +
                              "     GALVATEC_OFFICE_PACKAGE AS OPA0, " +
                              "     GALVATEC_MODULE AS MOD0, " +
                              "     GALVATEC_PACKAGE_MODULE AS PMO0 " +
                              "WHERE PAC0.PAC_ID = OPA0.PAC_ID " +
                              "  AND PAC0.PAC_ID = PMO0.PAC_ID " +
                              "  AND MOD0.MOD_ID = PMO0.MOD_ID " +
                              "ORDER BY PAC0.PAC_ID, MOD0.MOD_ID";
            DataSet dsResult = DataBase.GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery, false);
            if (dsResult == null)
                return m_lstOfficePackageModuleLinks;
            if (dsResult.Tables.Count == 0)
                return m_lstOfficePackageModuleLinks;
            if (dsResult.Tables[0].Rows.Count == 0)
                return m_lstOfficePackageModuleLinks;
            // These locals are reused across rows. A row with an unreadable id is skipped before
            // they are used, so values from an earlier row never leak into a link.
            int iPackageId = -1;
            int iModuleId = -1;
            int iOfficeId = -1;
            foreach (DataRow drOfficePackageModuleLink in dsResult.Tables[0].Rows)
            {
                try
                {
                    iPackageId = Convert.ToInt32(drOfficePackageModuleLink["PAC_ID"].ToString());
                }
                catch (Exception)
                {
                    // A row with any unreadable id is left out of the list.
                    continue;
                }
                try
                {
                    iModuleId = Convert.ToInt32(drOfficePackageModuleLink["MOD_ID"].ToString());
                }
                catch (Exception)
                {
                    continue;
                }
                try
                {
                    iOfficeId = Convert.ToInt32(drOfficePackageModuleLink["OFF_ID"].ToString());
                }
                catch (Exception)
                {
                    continue;
                }
                OfficePackageModuleLink offPacModLink = new OfficePackageModuleLink(iOfficeId, iPackageId, iModuleId);
                // Duplicates are filtered by scanning the list built so far, so the work grows
                // with the square of the row count.
                if (!(IsOfficePackageModuleLinkAdded(m_lstOfficePackageModuleLinks, offPacModLink)))
                {
                    m_lstOfficePackageModuleLinks.Add(offPacModLink);
                }

            }
            // The same list object is kept as the cache, so a caller that changes it changes what
            // later calls without bReload return.
            return m_lstOfficePackageModuleLinks;
        }

        #endregion

    }
}
