/*
 * Loads software modules from the database into one cached table keyed by module name, and answers
 * lookups and parent/child questions against that cache. The instance is created once by the
 * static constructor, and all loaders write the same m_htModules field. GetAllModules fills it
 * lazily, GetAllModulesOrderByName always reloads it, and GetAllModulesWithGeneralDependencies
 * reloads unless the cache is its own table. A second group of methods builds SQL text, with
 * quotes doubled by EscapeSqlLiteral, and turns the returned DataTables into id lists, zip-id maps
 * and Module tables. These conversions chain in a set order: module ids, then zip ids per module,
 * then zip files per module, then Modules. ModuleWrapper pairs a Module with a selection flag for
 * lists that can be checked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;

using zenraVio;
using zenraVio.DataBase;
using zenraVio.Hardware;
using zenraVio.Selection;

namespace zenraVio.Applications
{
    public class ModuleManager
    {
        /// <summary>
        /// Set exactly once, by the static constructor at the end of the class, before any code can
        /// read Instance.
        /// </summary>
        private static ModuleManager m_Instance;
        /// <summary>
        /// Shared cache of Module objects keyed by Module.Name. It is null until the first load,
        /// and any of the three loaders may replace it. The hierarchy methods read this field
        /// directly rather than through AllModules, so they see whatever the last loader stored.
        /// </summary>
        private Hashtable m_htModules;
        /// <summary>
        /// The table GetAllModulesWithGeneralDependencies last filled and put in m_htModules.
        /// </summary>
        private Hashtable m_htModulesWithGeneralDependences;

        public static ModuleManager Instance
        {
            get
            {
                return m_Instance;
            }
        }

        /// <summary>
        /// The getter loads lazily through GetAllModules. The setter replaces the cache outright;
        /// assigning null makes the next read query the database again.
        /// </summary>
        public Hashtable AllModules
        {
            get
            {
                return GetAllModules();
            }

            set
            {
                m_htModules = value;
            }
        }

        public int NewModuleId
        {
            get
            {
                // One above the highest loaded id, as InsertNewModuleSqlSentence takes MAX(MOD_ID) + 1,
                // so gaps left by deleted modules cause no collision. It throws if the cache was
                // never loaded.
                return m_htModules.Values.Cast<Module>().Select(module => module.ModuleId).DefaultIfEmpty(0).Max() + 1;
            }
        }

        public string HsbExcelModuleName
        {
            get
            {
                return "hsbExcel";
            }
        }

        #region private functions

        #region singleton M3

        private ModuleManager()
        { }

        #endregion

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal; for example,
        /// it's becomes it''s. A null value gives an empty string. No other characters are changed.
        /// </summary>
        private static string EscapeSqlLiteral(string strValue)
        {
            if (strValue == null)
            {
                return "";
            }

            return strValue.Replace("'", "''");
        }

        #endregion

        #region public functions
        /// <summary>
        /// Linear scan over the cached values. It goes through AllModules, so the first call
        /// triggers a load. Returns null when no module has the id.
        /// </summary>
        public Module GetModule(int ModuleId)
        {
            foreach (Module module in AllModules.Values)
            {
                if (module.ModuleId == ModuleId)
                {
                    return module;
                }
            }

            return null;
        }

        /// <summary>
        /// Obtiene todos los módulos de la base de datos ordenados alfabéticamente,
        /// los carga en una hashtable y los devulve.
        /// </summary>
        private Hashtable GetAllModules()
        {
            // Any non-null cache is served as it is, even an empty one or one filled by another
            // loader.
            if (m_htModules != null)
            {
                return m_htModules;
            }

            // The cache is assigned before the query runs. An empty or missing result therefore
            // leaves an empty non-null table, and later calls return that table without querying
            // again.
            m_htModules = new Hashtable();

            DataSet dsModules = GALVATECUserFPWeb.Instance.GetModulesOrderByName();
            if (dsModules == null || dsModules.Tables.Count == 0)
            {
                return m_htModules;
            }

            // The fill goes by ref into the field itself. A Hashtable keeps no insertion order, so
            // the name order returned by the query is not kept when the table is enumerated.
            ProductManager.Instance.FillModulesInHashTable(dsModules, ref m_htModules);

            return m_htModules;
        }

        /// <summary>
        /// Unlike GetAllModules, this always queries and replaces the shared cache. That also
        /// breaks the identity check in GetAllModulesWithGeneralDependencies, so its next call
        /// reloads.
        /// </summary>
        public Hashtable GetAllModulesOrderByName()
        {
            m_htModules = new Hashtable();

            DataSet dsModules = GALVATECUserFPWeb.Instance.GetModulesOrderByName();
            if (dsModules == null || dsModules.Tables.Count == 0)
            {
                return m_htModules;
            }

            ProductManager.Instance.FillModulesInHashTable(dsModules, ref m_htModules);

            return m_htModules;
        }

        /// <summary>
        /// Returns the modules whose ModuleId is in lstModuleIds, keyed by the name they had in the
        /// cache. Ids that match no module are silently dropped.
        /// </summary>
        public Dictionary<string, Module> GetModulesFromModuleIds(List<int> lstModuleIds)
        {
            Dictionary<string, Module> dicModules = new Dictionary<string, Module>();
            if (lstModuleIds == null || lstModuleIds.Count == 0)
            {
                return dicModules;
            }

            // Each call reloads from the database and overwrites the shared cache, so any table
            // previously cached by another loader is discarded.
            Hashtable htModules = GetAllModulesOrderByName();
            if (htModules == null || htModules.Count == 0)
            {
                return dicModules;
            }

            foreach (string strModuleName in htModules.Keys)
            {
                if ((htModules[strModuleName] is Module) &&
                    (lstModuleIds.Contains((htModules[strModuleName] as Module).ModuleId)) &&
                    !dicModules.ContainsKey(strModuleName))
                {
                    dicModules.Add(strModuleName, (htModules[strModuleName] as Module));
                }
            }

            return dicModules;
        }

        /// <summary>
        /// Keeps the input order and drops repeats. For example, ids [3, 0, 3, 7] where 7 is
        /// unknown give only the name of module 3.
        /// </summary>
        public List<string> GetModuleNamesFromModuleIds(List<int> lstModuleIds)
        {
            List<string> lstModuleNames = new List<string>();
            if (lstModuleIds == null || lstModuleIds.Count == 0)
            {
                return lstModuleNames;
            }

            Module moduleFound = null;
            foreach (int intModuleId in lstModuleIds)
            {
                // Ids below 1 are skipped without a lookup.
                if (intModuleId < 1)
                {
                    continue;
                }

                moduleFound = GetModule(intModuleId);
                if (moduleFound == null ||
                    lstModuleNames.Contains(moduleFound.Name))
                {
                    continue;
                }

                lstModuleNames.Add(moduleFound.Name);
            }

            return lstModuleNames;
        }

        /// <summary>
        /// Builds Module objects from the module rows and the dependence rows. Each module row must
        /// have a parsable integer ID, and names must be unique, because Hashtable.Add throws on a
        /// repeated key.
        /// </summary>
        private void FillModulesWithGeneralDependencesInHashTable(
                            DataSet dsModules,
                            ref Hashtable htModules)
        {
            // Cleared first, so an empty module set or a missing dependence set leaves an empty
            // table rather than stale modules.
            htModules.Clear();
            if (dsModules == null || dsModules.Tables.Count == 0)
            {
                return;
            }

            DataSet dsDependences = GALVATECUserFPWeb.Instance.GetModulesWithGeneralDependences();
            if (dsDependences == null || dsDependences.Tables.Count == 0)
            {
                return;
            }

            string strModuleName = "";
            string strModuleDescription = "";
            int intModuleId = 0;
            int intDependenceId = 0;
            // The zip-file set is queried once and reused for every module row, instead of once
            // per module.
            DataSet dsZipFilesWithModuleInfo = GALVATECUserFPWeb.Instance.GetZipFilesWithModuleInfo();
            foreach (DataRow drToTest in dsModules.Tables[0].Rows)
            {
                strModuleName = drToTest["MODULE"].ToString();

                Hashtable htZipFiles = new Hashtable();
                // Each module gets its own table of zip files, filled from the shared data set by
                // module name.
                ProductManager.Instance.FillZipFilesInHashTable(strModuleName, dsZipFilesWithModuleInfo, ref htZipFiles); 

                ArrayList alDependences = new ArrayList();
                strModuleDescription = drToTest["DESCRIPTION"].ToString();
                intModuleId = 0;
                try
                {
                    // A row whose ID is not an integer is skipped entirely, so no Module is built
                    // for it.
                    intModuleId = Convert.ToInt32(drToTest["ID"].ToString());
                }
                catch (Exception)
                {
                    intModuleId = 0;
                    continue;
                }

                bool bReqCompDir = true;

                try
                {
                    // Convert.ToBoolean on text accepts only the true/false spellings. Any other
                    // text, such as 1 or an empty value, keeps the default true.
                    bReqCompDir = Convert.ToBoolean(drToTest["MOD_REQUIRE_COMPANY_DIRECTORY"].ToString());
                }
                catch (Exception)
                {
                    bReqCompDir = true;
                }

                // Every dependence row is scanned for every module, so the cost is modules times
                // dependence rows.
                foreach (DataRow drDependences in dsDependences.Tables[0].Rows)
                {
                    // The ids are compared as text, so both columns must print the same way; 5 and
                    // 05 would not match.
                    if (drDependences["MOD_ID"].ToString() != drToTest["ID"].ToString())
                    {
                        continue;
                    }

                    intDependenceId = 0;
                    try
                    {
                        intDependenceId = Convert.ToInt32(drDependences["MOD_DEPENDENCE_ID"].ToString());
                    }
                    catch (Exception)
                    {
                        intDependenceId = 0;
                        continue;
                    }

                    alDependences.Add(intDependenceId);
                }

                // The dependence ids are gathered in row order. A dependence listed twice appears
                // twice in the list.
                Module module = new Module(intModuleId, strModuleName, bReqCompDir,
                                            strModuleDescription, alDependences, htZipFiles);
                htModules.Add(module.Name, module);
            }
        }

        public Hashtable GetAllModulesWithGeneralDependencies()
        {
            // This shares the cache with GetAllModules, but serves it only while it is the table
            // filled here; a table filled by another loader, whose modules carry no general
            // dependences, is replaced by a new load.
            if (m_htModules != null && m_htModules == m_htModulesWithGeneralDependences)
            {
                return m_htModules;
            }

            // The chained assignment makes both fields point at one table, which is what lets the
            // identity test above succeed on the next call.
            m_htModules = m_htModulesWithGeneralDependences = new Hashtable();

            DataSet dsModules = GALVATECUserFPWeb.Instance.GetModulesOrderByName();
            if (dsModules == null || dsModules.Tables.Count == 0)
            {
                return m_htModules;
            }

            // The table was just assigned to both fields, so clearing and filling it by ref
            // updates the cached copy too.
            FillModulesWithGeneralDependencesInHashTable(dsModules, ref m_htModules);

            return m_htModules;
        }

        /// <summary>
        /// Returns the zip file names of the named module, joined by semicolons. Matching on the
        /// module name ignores case. Unless bIncludeAllFiles is set, only files whose AcadVersion
        /// is one of the given versions, 0, or the process bitness tag are kept. strAutocadVerions
        /// must not be null.
        /// </summary>
        public String GetZipFilesForModule(string strModuleName, string strAutocadVerions,
                                            bool bIncludeAllFiles)
        {
            Hashtable htModules = AllModules;
            String strZipFiles = "";

            // For example, "2020,2021" in a 64-bit process gives the list 2020, 2021, 0, 64.
            // Tokens are not trimmed, so a space after a comma becomes part of the token.
            string[] strTokens = strAutocadVerions.Split(',');
            ArrayList strVersions = new ArrayList();
            foreach (string strToken in strTokens)
            {
                strVersions.Add(strToken);
            }
            // 0 is always accepted, and so is the tag for the current process bitness, 64 or 86.
            strVersions.Add("0");
            if (ProcessPlatform.Is64Bit())
            {
                strVersions.Add("64");
            }
            else
            {
                strVersions.Add("86");
            }

            foreach (Module module in htModules.Values)
            {
                if (module.Name.ToUpper(CultureInfo.InvariantCulture) !=
                    strModuleName.ToUpper(CultureInfo.InvariantCulture))
                {
                    continue;
                }

                foreach (ZipFile zipFile in module.ZipFiles.Values)
                {
                    // ArrayList.Contains uses Equals, so AcadVersion must compare equal to these
                    // strings for a file to match.
                    if (bIncludeAllFiles || strVersions.Contains(zipFile.AcadVersion))
                    {
                        strZipFiles = strZipFiles + zipFile.Name + ";";
                    }
                }
                // Removes the trailing separator; for example, "a.zip;b.zip;" becomes
                // "a.zip;b.zip".
                if (strZipFiles.Length > 0)
                {
                    strZipFiles = strZipFiles.Substring(0, strZipFiles.Length - 1);
                }
            }

            return strZipFiles;
        }

        /// <summary>
        /// Collects every module that lists this module as a parent. For each one found, it
        /// recurses to add that module's own children. For example, if B's parents are [A] and C's
        /// parents are [B], asking for A returns {B, C}.
        /// </summary>
        public Hashtable GetChildModulesAtAllLevels(Module module)
        {
            Hashtable htChildModules = new Hashtable();

            // This reads m_htModules directly, so the cache must already be loaded; a null cache
            // throws. A module reachable by two paths, or listing the same parent twice, is kept
            // once under its name. A parent cycle recurses without end.
            foreach (Module modCurrent in m_htModules.Values)
            {
                foreach (int iParentModuleId in modCurrent.ParentModuleIds)
                {
                    if (module.ModuleId == iParentModuleId)
                    {
                        htChildModules[modCurrent.Name] = modCurrent;
                        foreach (Module modChild in GetChildModulesAtAllLevels(modCurrent).Values)
                        {
                            htChildModules[modChild.Name] = modChild;
                        }
                    }
                }
            }

            return htChildModules;
        }

        /// <summary>
        /// Name matching ignores case. Null entries in the cache are skipped.
        /// </summary>
        public Module GetModuleByName(String strModuleName, bool bLoadAllModulesIfNeeded = false)
        {
            if (string.IsNullOrEmpty(strModuleName))
            {
                return null;
            }

            // With the flag set, a null or empty cache triggers GetAllModules. That call only
            // queries when the field is null, so a cache that is already empty stays empty.
            if (bLoadAllModulesIfNeeded)
            {
                if (m_htModules == null || m_htModules.Count == 0)
                {
                    GetAllModules();
                }
            }

            if (m_htModules == null ||
                m_htModules.Count == 0)
            {
                return null;
            }

            foreach (Module module in m_htModules.Values)
            {
                if (module == null)
                {
                    continue;
                }

                // string.Compare with ignoreCase true uses the current culture's casing rules.
                if (string.Compare(module.Name, strModuleName, true) == 0)
                {
                    return module;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns all ancestors of the module, keyed by name. For example, if C's parents are [B]
        /// and B's parents are [A], asking for C gives {B, A}. Parent links must not form a cycle,
        /// because the recursion keeps no visited set.
        /// </summary>
        public Hashtable GetParentModulesAtAllLevels(Module module)
        {
            Hashtable htParentModules = new Hashtable();
            if (module == null ||
                module.ParentModuleIds == null ||
                module.ParentModuleIds.Count == 0)
            {
                return htParentModules;
            }

            // Unlike the child lookups, an unloaded or empty cache returns an empty table here
            // instead of throwing.
            if (m_htModules == null || m_htModules.Count == 0)
            {
                return htParentModules;
            }

            foreach (Module modCurrent in m_htModules.Values)
            {
                if (modCurrent == null)
                {
                    continue;
                }

                // Each parent id is unboxed with an (int) cast, so ParentModuleIds must hold boxed
                // ints.
                foreach (object oParentModuleId in module.ParentModuleIds)
                {
                    if ((int)oParentModuleId != modCurrent.ModuleId)
                    {
                        continue;
                    }

                    if (!htParentModules.Contains(modCurrent.Name))
                    {
                        htParentModules.Add(modCurrent.Name, modCurrent);
                    }

                    // The recursion adds the ancestors of each parent. Names that are already
                    // present are skipped, so shared ancestors appear once.
                    Hashtable htSubParentModules = GetParentModulesAtAllLevels(modCurrent);
                    if (htSubParentModules == null || htSubParentModules.Count == 0)
                    {
                        continue;
                    }

                    foreach (Module modParentCurrent in htSubParentModules.Values)
                    {
                        if (modParentCurrent == null ||
                            htParentModules.ContainsKey(modParentCurrent.Name))
                        {
                            continue;
                        }

                        htParentModules.Add(modParentCurrent.Name, modParentCurrent);
                    }
                }
            }

            return htParentModules;
        }

        /// <summary>
        /// Looks the module up in the cache without loading it, so this returns empty until the
        /// cache has been loaded.
        /// </summary>
        public Hashtable GetParentModulesAtAllLevels(String strModuleName)
        {
            Hashtable htParentModules = new Hashtable();
            if (string.IsNullOrEmpty(strModuleName))
            {
                return htParentModules;
            }

            Module moduleToAnalyse = GetModuleByName(strModuleName);
            if (moduleToAnalyse == null)
            {
                return htParentModules;
            }

            htParentModules = GetParentModulesAtAllLevels(moduleToAnalyse);

            return htParentModules;
        }

        /// <summary>
        /// Returns the direct children only. The cache must be loaded. A module that lists this
        /// parent twice makes Hashtable.Add throw on the second match.
        /// </summary>
        public Hashtable GetChildModulesAtFirstLevel(Module module)
        {
            Hashtable htChildModules = new Hashtable();

            foreach (Module modCurrent in m_htModules.Values)
            {
                foreach (int iParentModuleId in modCurrent.ParentModuleIds)
                {
                    if (module.ModuleId == iParentModuleId)
                    {
                        htChildModules.Add(modCurrent.Name, modCurrent);
                    }
                }
            }

            return htChildModules;
        }

        /// <summary>
        /// Returns the direct parents that are present in the cache. Ids with no cached module are
        /// dropped. A parent id repeated in ParentModuleIds makes Add throw.
        /// </summary>
        public Hashtable GetParentModulesAtFirstLevel(Module module)
        {
            Hashtable htParentModules = new Hashtable();

            foreach (Module modCurrent in m_htModules.Values)
            {
                foreach (object oParentModuleId in module.ParentModuleIds)
                {
                    // Each id is unboxed with a cast, as in the all-levels version, so the list
                    // must hold boxed ints.
                    if ((int)oParentModuleId == modCurrent.ModuleId)
                    {
                        htParentModules.Add(modCurrent.Name, modCurrent);
                    }
                }
            }

            return htParentModules;
        }

        /// <summary>
        /// Builds one "- name" line per module, with lines separated by \n; for example, {A, B}
        /// gives "- A\n- B". Line order follows Hashtable enumeration, not names.
        /// </summary>
        public String GetModulesList(Hashtable htModules)
        {
            if (htModules == null || htModules.Count == 0)
            {
                return "";
            }

            String strModules = "";
            foreach (Module moduleCurrent in htModules.Values)
            {
                if (moduleCurrent == null)
                {
                    continue;
                }

                // After the first module the text is never blank, so every later entry gets a
                // newline before it.
                if (strModules.Trim().Length > 0)
                {
                    strModules = strModules + "\n";
                }
                strModules = strModules + "- " + moduleCurrent.Name;
            }

            return strModules;
        }

        /// <summary>
        /// Same output format as the Hashtable overload, but the modules come from a dictionary's
        /// values.
        /// </summary>
        public String GetModulesList(Dictionary<String, Module> dicModules)
        {
            if (dicModules == null || dicModules.Count == 0)
            {
                return "";
            }

            String strModules = "";
            foreach (Module moduleCurrent in dicModules.Values)
            {
                if (moduleCurrent == null)
                {
                    continue;
                }

                if (strModules.Trim().Length > 0)
                {
                    strModules = strModules + "\n";
                }
                strModules = strModules + "- " + moduleCurrent.Name;
            }

            return strModules;
        }

        /// <summary>
        /// Selects every HSB_ZIP column for the zips linked to the named module through
        /// HSB_MODULE_ZIP.
        /// </summary>
        public string GetZipFilesForModuleSqlSentence(string strModuleName)
        {
            string strSql = " SELECT ZIP0.* FROM HSB_MODULE AS MODU0, HSB_MODULE_ZIP AS MZIP0, HSB_ZIP AS ZIP0 WHERE MODU0.MOD_ID = MZIP0.MOD_ID AND ZIP0.ZIP_ID = MZIP0.ZIP_ID AND MODU0.MOD_MODULE = '" + EscapeSqlLiteral(strModuleName) + "'";
            return strSql;
        }

        /// <summary>
        /// Returns an empty string for a blank name, and callers take that as "no query". A null
        /// name throws at Trim.
        /// </summary>
        public string GetModulesForZipFileSqlSentence(string strZipFileName)
        {
            if (strZipFileName.Trim().Length == 0)
            {
                return "";
            }

            // The selected columns are the ones GetModuleFromDataRow reads.
            string strSql = " SELECT MODU0.MOD_ID, MODU0.MOD_MODULE, MODU0.MOD_REQUIRE_COMPANY_DIRECTORY, MODU0.MOD_DESCRIPTION FROM HSB_MODULE AS MODU0, HSB_MODULE_ZIP AS MZIP0, HSB_ZIP AS ZIP0 WHERE MODU0.MOD_ID = MZIP0.MOD_ID AND ZIP0.ZIP_ID = MZIP0.ZIP_ID AND ZIP0.ZIP_FILE_NAME = '" + EscapeSqlLiteral(strZipFileName) + "'";

            return strSql;
        }

        public string GetModulesFromZipFileNamesSqlSentence(List<string> lstZipFileNames)
        {
            if (lstZipFileNames == null ||
                lstZipFileNames.Count == 0)
            {
                return "";
            }

            // Each name is escaped first. The "','" separator and the quotes added below then give
            // a list such as 'a.zip','b''c.zip'.
            List<string> lstEscapedZipFileNames = lstZipFileNames.Select(strName => EscapeSqlLiteral(strName)).ToList();
            string strZipFileNames = Utilities.GetStringTokensSeparatedBySeparatorFromList<string>(lstEscapedZipFileNames, "','");
            if (strZipFileNames.Trim().Length == 0)
            {
                return "";
            }

            // Adds the outer quotes around the joined list.
            strZipFileNames = "'" + strZipFileNames + "'";

            string strSql = " SELECT MODU0.MOD_ID, MODU0.MOD_MODULE, MODU0.MOD_REQUIRE_COMPANY_DIRECTORY, MODU0.MOD_DESCRIPTION FROM HSB_MODULE AS MODU0, HSB_MODULE_ZIP AS MZIP0, HSB_ZIP AS ZIP0 WHERE MODU0.MOD_ID = MZIP0.MOD_ID AND ZIP0.ZIP_ID = MZIP0.ZIP_ID AND ZIP0.ZIP_FILE_NAME IN (" + strZipFileNames + ")";

            return strSql;
        }

        /// <summary>
        /// Same quoting scheme as the zip-name version. Names are compared exactly as stored in
        /// MOD_MODULE.
        /// </summary>
        public string GetModulesFromModuleNamesSqlSentence(List<string> lstModuleNames)
        {
            if (lstModuleNames == null ||
                lstModuleNames.Count == 0)
            {
                return "";
            }

            List<string> lstEscapedModuleNames = lstModuleNames.Select(strName => EscapeSqlLiteral(strName)).ToList();
            string strModuleNames = Utilities.GetStringTokensSeparatedBySeparatorFromList<string>(lstEscapedModuleNames, "','");
            if (strModuleNames.Trim().Length == 0)
            {
                return "";
            }

            strModuleNames = "'" + strModuleNames + "'";

            string strSql = " SELECT * FROM HSB_MODULE WHERE MOD_MODULE IN (" + strModuleNames + ")";

            return strSql;
        }

        /// <summary>
        /// Returns the distinct MOD_ID values in row order. Null rows and ids that are not integers
        /// are skipped.
        /// </summary>
        public List<int> GetModuleIdsFromModulesDataTable(DataTable dtModules)
        {
            List<int> lstModuleIds = new List<int>();
            if (dtModules == null ||
                dtModules.Rows == null ||
                dtModules.Rows.Count == 0)
            {
                return lstModuleIds;
            }

            int intModuleId = -1;
            foreach (DataRow drModule in dtModules.Rows)
            {
                if (drModule == null)
                {
                    continue;
                }

                try
                {
                    intModuleId = Convert.ToInt32(drModule["MOD_ID"].ToString());
                }
                catch (Exception)
                {
                    continue;
                }

                if (lstModuleIds.Contains(intModuleId))
                {
                    continue;
                }

                lstModuleIds.Add(intModuleId);
            }

            return lstModuleIds;
        }

        /// <summary>
        /// Returns the distinct ModuleId values as boxed ints in enumeration order, skipping null
        /// entries.
        /// </summary>
        public ArrayList GetModuleIdsFromModules(Hashtable htModules)
        {
            ArrayList alModuleIds = new ArrayList();
            if (htModules == null || htModules.Count == 0)
            {
                return alModuleIds;
            }
            
            foreach(Module moduleCurrent in htModules.Values)
            {
                if (moduleCurrent == null ||
                    alModuleIds.Contains(moduleCurrent.ModuleId))
                {
                    continue;
                }

                alModuleIds.Add(moduleCurrent.ModuleId);
            }

            return alModuleIds;
        }

        /// <summary>
        /// Returns the distinct module names. GetZipIdsByModulesSqlSentence uses this list to build
        /// its IN clause.
        /// </summary>
        public ArrayList GetModuleNamesFromModules(Hashtable htModules)
        {
            ArrayList alModuleNames = new ArrayList();
            if (htModules == null || htModules.Count == 0)
            {
                return alModuleNames;
            }
            
            foreach(Module moduleCurrent in htModules.Values)
            {
                if (moduleCurrent == null ||
                    alModuleNames.Contains(moduleCurrent.Name))
                {
                    continue;
                }

                alModuleNames.Add(moduleCurrent.Name);
            }
            
            return alModuleNames;
        }

        /// <summary>
        /// Joins the names with commas and no spaces, skipping null modules. For example, [A, null,
        /// B] gives "A,B".
        /// </summary>
        public string GetModuleNamesSeparatedByCommaFromModules(List<Module> lstModules)
        {
            if (lstModules == null ||
                lstModules.Count == 0)
            {
                return "";
            }

            string strModuleNames = "";
            foreach (Module moduleCurrent in lstModules)
            {
                if (moduleCurrent == null)
                {
                    continue;
                }
                strModuleNames = strModuleNames + moduleCurrent.Name + ",";
            }

            // The check guards the last-character cut, so that a list of only null modules returns
            // "".
            if (strModuleNames.Trim().Length > 0)
            {
                strModuleNames = strModuleNames.Substring(0, strModuleNames.Length - 1);
            }

            return strModuleNames;
        }

        /// <summary>
        /// Builds a UNION of two selects. The first gives the modules linked to the given licenses
        /// through HSB_LICENSE_MODULE, for products that are not old. The second pairs every
        /// existing license among the ids with all modules of products that are neither old nor
        /// restricted. The ids are integers, so they need no escaping.
        /// </summary>
        public string GetModulesByProductsAndLicensesSqlSentence(List<int> lstLicenseIds)
        {
            if (lstLicenseIds == null ||
                lstLicenseIds.Count == 0)
            {
                return "";
            }
            string strLicenseIds = Utilities.GetStringTokensSeparatedBySeparatorFromList<int>(lstLicenseIds, ",");
            if (strLicenseIds.Trim().Length == 0)
            {
                return "";
            }

            // The aliases MODULE, ID and DESCRIPTION are the column names that
            // FillModulesWithGeneralDependencesInHashTable reads from a module set.
            string strSql = "( SELECT DISTINCT PRODU0.PRO_NAME AS [PRODUCT], LMOD0.LIC_ID, MODU0.MOD_MODULE AS [MODULE], MODU0.MOD_ID AS [ID], MODU0.MOD_REQUIRE_COMPANY_DIRECTORY, MODU0.MOD_DESCRIPTION AS [DESCRIPTION] FROM HSB_MODULE AS MODU0, HSB_PRODUCT AS PRODU0, HSB_LICENSE_MODULE AS LMOD0, HSB_PRODUCT_MODULE AS PMOD0 WHERE PRODU0.PRO_ID = PMOD0.PRO_ID AND MODU0.MOD_ID = PMOD0.MOD_ID AND MODU0.MOD_ID = LMOD0.MOD_ID AND LMOD0.LIC_ID IN (" + strLicenseIds + ") AND PRODU0.PRO_IS_OLD = false ORDER BY PRODU0.PRO_NAME, LMOD0.LIC_ID, MODU0.MOD_ID, MODU0.MOD_MODULE ASC) UNION ( SELECT DISTINCT PRODU0.PRO_NAME AS [PRODUCT], LIC0.LIC_ID, MODU0.MOD_MODULE AS [MODULE], MODU0.MOD_ID AS [ID], MODU0.MOD_REQUIRE_COMPANY_DIRECTORY, MODU0.MOD_DESCRIPTION AS [DESCRIPTION] FROM HSB_MODULE AS MODU0, HSB_PRODUCT AS PRODU0, HSB_PRODUCT_MODULE AS PMOD0, ( SELECT LIC1.LIC_ID FROM HSB_LICENSE AS LIC1 WHERE LIC1.LIC_ID IN (" + strLicenseIds + ") ) AS LIC0 WHERE PRODU0.PRO_ID = PMOD0.PRO_ID AND MODU0.MOD_ID = PMOD0.MOD_ID AND PRODU0.PRO_IS_OLD = false AND PRODU0.PRO_RESTRICTED = false ORDER BY PRODU0.PRO_NAME, MODU0.MOD_ID, MODU0.MOD_MODULE ASC )";

            return strSql;
        }

        /// <summary>
        /// Selects MOD_ID and ZIP_ID pairs, the two columns that GetZipIdsByModuleIdFromDataTable
        /// parses.
        /// </summary>
        public string GetZipIdsByModuleIdsSqlSentence(List<int> lstModuleIds)
        {
            if (lstModuleIds == null ||
                lstModuleIds.Count == 0)
            {
                return "";
            }

            string strModuleIds = Utilities.GetStringTokensSeparatedBySeparatorFromList<int>(lstModuleIds, ",");
            if (strModuleIds.Trim().Length == 0)
            {
                return "";
            }

            string strSql = " SELECT MZIP0.MOD_ID, MZIP0.ZIP_ID FROM HSB_MODULE AS MODU0, HSB_MODULE_ZIP AS MZIP0, HSB_ZIP AS ZIP0 WHERE MODU0.MOD_ID = MZIP0.MOD_ID AND ZIP0.ZIP_ID = MZIP0.ZIP_ID AND MODU0.MOD_ID IN (" + strModuleIds + ")";

            return strSql;
        }

        /// <summary>
        /// Gives every id of 1 or more an entry, with an empty list when it has no zips.
        /// GetModulesFromDataTable needs that entry, because it indexes the later map by module id
        /// without checking.
        /// </summary>
        public void AddModuleIdsNotIncludedInZipIdsByModuleIdDic(
                        ref Dictionary<int, List<int>> dicZipIdsByModuleId,
                        List<int> lstModuleIds)
        {
            // The parameter is passed by ref, so a null map is replaced by a new one that the
            // caller sees, even when lstModuleIds is empty.
            if (dicZipIdsByModuleId == null)
            {
                dicZipIdsByModuleId = new Dictionary<int, List<int>>();
            }

            if (lstModuleIds == null || lstModuleIds.Count == 0)
            {
                return;
            }

            foreach(int intModuleId in lstModuleIds)
            {
                if (intModuleId >= 1 && !dicZipIdsByModuleId.ContainsKey(intModuleId))
                {
                    dicZipIdsByModuleId.Add(intModuleId, new List<int>());
                }
            }
        }

        /// <summary>
        /// Groups zip ids by module id and drops repeated pairs. For example, rows (1,10), (1,11),
        /// (1,10), (2,10) give {1: [10, 11], 2: [10]}. A row where either id fails to parse is
        /// skipped.
        /// </summary>
        public Dictionary<int, List<int>> GetZipIdsByModuleIdFromDataTable(DataTable dtZipIdsByModuleIds)
        {
            Dictionary<int, List<int>> dicZipIdsByModuleId = new Dictionary<int, List<int>>();
            if (dtZipIdsByModuleIds == null ||
                dtZipIdsByModuleIds.Rows == null)
            {
                return dicZipIdsByModuleId;
            }
            if (dtZipIdsByModuleIds.Rows.Count == 0)
            {
                return dicZipIdsByModuleId;
            }

            int intModuleId = -1;
            int intZipId = -1;
            foreach (DataRow drCurrent in dtZipIdsByModuleIds.Rows)
            {
                if (drCurrent == null)
                {
                    continue;
                }

                try
                {
                    intModuleId = Convert.ToInt32(drCurrent["MOD_ID"].ToString());
                }
                catch (Exception)
                {
                    continue;
                }

                try
                {
                    intZipId = Convert.ToInt32(drCurrent["ZIP_ID"].ToString());
                }
                catch (Exception)
                {
                    continue;
                }

                // A module seen before gets the zip appended unless it is already in its list.
                if (dicZipIdsByModuleId.ContainsKey(intModuleId))
                {
                    if (!dicZipIdsByModuleId[intModuleId].Contains(intZipId))
                    {
                        dicZipIdsByModuleId[intModuleId].Add(intZipId);
                    }
                    continue;
                }

                // The first row for a module starts its list.
                List<int> lstZipIds = new List<int>();
                lstZipIds.Add(intZipId);
                dicZipIdsByModuleId.Add(intModuleId, lstZipIds);
            }

            return dicZipIdsByModuleId;
        }

        public string GetZipIdsByModulesSqlSentence(Hashtable htModules)
        {
            if (htModules == null ||
                htModules.Count == 0)
            {
                return "";
            }

            // The query lists the archive ids linked to the modules of htModules, matched by name.
            List<string> lstEscapedModuleNames = GetModuleNamesFromModules(htModules).Cast<string>().Select(strName => EscapeSqlLiteral(strName)).ToList();
            // DISTINCT makes a zip shared by several of the modules appear once.
            string strSql = " SELECT DISTINCT(MZIP0.ZIP_ID) FROM HSB_MODULE AS MOD0, HSB_ZIP AS ZIP0, HSB_MODULE_ZIP AS MZIP0 WHERE MOD0.MOD_ID = MZIP0.MOD_ID AND ZIP0.ZIP_ID = MZIP0.ZIP_ID AND MOD0.MOD_MODULE IN ('" + Utilities.GetStringTokensSeparatedBySeparatorFromList<string>(lstEscapedModuleNames, "','") + "')";

            return strSql;
        }

        /// <summary>
        /// Flattens the map into one distinct zip-id list, in key then list order, skipping ids
        /// below 1. For example, {1: [10, 11], 2: [10, 0]} gives [10, 11].
        /// </summary>
        public List<int> GetZipIdsFromZipIdsByModuleIdDicitionary(Dictionary<int, List<int>> dicZipIdsByModuleId)
        {
            List<int> lstZipIds = new List<int>();
            if (dicZipIdsByModuleId == null ||
                dicZipIdsByModuleId.Count == 0)
            {
                return lstZipIds;
            }

            foreach (int intModuleId in dicZipIdsByModuleId.Keys)
            {
                if (intModuleId < 1)
                {
                    continue;
                }

                List<int> lstZipIdsCurrent = dicZipIdsByModuleId[intModuleId];
                if (lstZipIdsCurrent == null ||
                    lstZipIdsCurrent.Count == 0)
                {
                    continue;
                }

                foreach (int intZipId in lstZipIdsCurrent)
                {
                    if (intZipId < 1)
                    {
                        continue;
                    }

                    if (!lstZipIds.Contains(intZipId))
                    {
                        lstZipIds.Add(intZipId);
                    }
                }
            }

            return lstZipIds;
        }

        /// <summary>
        /// The ids are integers joined with commas, so no quoting is needed.
        /// </summary>
        public string GetZipFilesForZipIdsSqlSentence(List<int> lstZipIds)
        {
            if (lstZipIds == null ||
                lstZipIds.Count == 0)
            {
                return "";
            }

            string strZipIds = Utilities.GetStringTokensSeparatedBySeparatorFromList<int>(lstZipIds, ",");
            if (strZipIds.Trim().Length == 0)
            {
                return "";
            }

            string strSql = " SELECT * FROM HSB_ZIP AS ZIP0 WHERE ZIP0.ZIP_ID IN (" + strZipIds + ")";

            return strSql;
        }

        /// <summary>
        /// For each module id of 1 or more, returns a Hashtable of its ZipFile objects keyed by
        /// file name, looked up by id in htZipFiles. Zip ids that are not found are skipped. Two
        /// different ids with the same file name make Add throw.
        /// </summary>
        public Dictionary<int, Hashtable> GetZipFilesByModuleId(Dictionary<int, List<int>> dicZipIdsByModuleId, Hashtable htZipFiles)
        {
            Dictionary<int, Hashtable> dicZipFilesByModuleId = new Dictionary<int, Hashtable>();
            if (dicZipIdsByModuleId == null ||
                dicZipIdsByModuleId.Count == 0)
            {
                return dicZipFilesByModuleId;
            }

            // When htZipFiles is empty, the result holds no module ids at all, not an empty table
            // per module.
            if (htZipFiles == null || htZipFiles.Count == 0)
            {
                return dicZipFilesByModuleId;
            }

            foreach (int intModuleId in dicZipIdsByModuleId.Keys)
            {
                if (intModuleId < 1)
                {
                    continue;
                }

                // Each valid module gets a table even when its list is empty, so modules without
                // zips still have an entry.
                if (!dicZipFilesByModuleId.ContainsKey(intModuleId))
                {
                    dicZipFilesByModuleId.Add(intModuleId, new Hashtable());
                }

                if (dicZipIdsByModuleId[intModuleId] == null || dicZipIdsByModuleId[intModuleId].Count == 0)
                {
                    continue;
                }

                foreach (int intZipId in dicZipIdsByModuleId[intModuleId])
                {
                    if (intZipId < 1)
                    {
                        continue;
                    }
                    
                    // Checks the module's own table first, so a zip id repeated in the list is
                    // added once.
                    ZipFile zipFound = ZipFileManager.GetZipFileById(dicZipFilesByModuleId[intModuleId], intZipId);
                    if (zipFound != null)
                    {
                        continue;
                    }

                    zipFound = ZipFileManager.GetZipFileById(htZipFiles, intZipId);
                    if (zipFound == null)
                    {
                        continue;
                    }

                    dicZipFilesByModuleId[intModuleId].Add(zipFound.Name, zipFound);
                }
            }

            return dicZipFilesByModuleId;
        }

        /// <summary>
        /// Builds one Module from a row with MOD_ID, MOD_MODULE, MOD_REQUIRE_COMPANY_DIRECTORY and
        /// MOD_DESCRIPTION columns. It returns null when the id does not parse or the name column
        /// is missing. The zip table passed in is given to the Module as it is.
        /// </summary>
        public Module GetModuleFromDataRow(DataRow drModule, Hashtable htZipFiles)
        {
            if (drModule == null)
            {
                return null;
            }

            int intModuleId = -1;
            try
            {
                // A DBNull id prints as an empty string, which Convert.ToInt32 rejects, so the row
                // gives null.
                intModuleId = Convert.ToInt32(drModule["MOD_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }

            string strModuleName = "";
            try
            {
                // A missing column throws and gives null. A DBNull name becomes an empty string,
                // not a failure.
                strModuleName = drModule["MOD_MODULE"].ToString();
            }
            catch (Exception)
            {
                return null;
            }

            bool bReqCompDir = true;

            try
            {
                // Only true/false text parses. A missing column or any other text keeps the
                // default true.
                bReqCompDir = Convert.ToBoolean(drModule["MOD_REQUIRE_COMPANY_DIRECTORY"].ToString());
            }
            catch (Exception)
            {
                bReqCompDir = true;
            }

            string strDescription = "";
            try
            {
                strDescription = drModule["MOD_DESCRIPTION"].ToString();
            }
            catch (Exception)
            {
                strDescription = "";
            }

            Module module = new Module(intModuleId, strModuleName, bReqCompDir, strDescription, htZipFiles);

            return module;
        }

        /// <summary>
        /// Turns module rows into Modules keyed by name, taking each module's zip table from the
        /// map. The map must have an entry for every parsable MOD_ID, because the indexer throws on
        /// a missing key; AddModuleIdsNotIncludedInZipIdsByModuleIdDic provides such entries.
        /// </summary>
        public Hashtable GetModulesFromDataTable(DataTable dtModules, Dictionary<int, Hashtable> dicZipFilesByModuleId)
        {
            Hashtable htModules = new Hashtable();
            if (dtModules == null ||
                dtModules.Rows == null ||
                dtModules.Rows.Count == 0)
            {
                return htModules;
            }

            // A null map returns an empty table, while an empty map still reaches the indexer
            // below.
            if (dicZipFilesByModuleId == null)
            {
                return htModules;
            }

            int intModuleId = -1;
            foreach (DataRow drModule in dtModules.Rows)
            {
                if (drModule == null)
                {
                    continue;
                }

                try
                {
                    intModuleId = Convert.ToInt32(drModule["MOD_ID"].ToString());
                }
                catch (Exception)
                {
                    continue;
                }

                Module module = GetModuleFromDataRow(drModule, dicZipFilesByModuleId[intModuleId]);
                // The first row with a given name wins. Later rows with the same name, and rows
                // GetModuleFromDataRow rejects, are skipped.
                if (module == null || htModules.ContainsKey(module.Name))
                {
                    continue;
                }

                htModules.Add(module.Name, module);
            }

            return htModules;
        }

        /// <summary>
        /// Returns the modules kept by the filter, keyed by ModuleId. Only the first module seen
        /// for each id is kept, even if two dictionary keys hold modules with the same id.
        /// </summary>
        public Dictionary<int, Module> GetModulesByFilters(Dictionary<int, Module> dicModules, CompanyDirectoryFilter companyDirFilter)
        {
            Dictionary<int, Module> dicFilteredModules = new Dictionary<int, Module>();
            if (dicModules == null ||
                dicModules.Count == 0)
            {
                return dicFilteredModules;
            }

            foreach (Module moduleCurrent in dicModules.Values)
            {
                if (moduleCurrent == null ||
                    dicFilteredModules.ContainsKey(moduleCurrent.ModuleId))
                {
                    continue;
                }

                // NONE keeps every module.
                if (companyDirFilter == CompanyDirectoryFilter.NONE)
                {
                    dicFilteredModules.Add(moduleCurrent.ModuleId, moduleCurrent);
                    continue;
                }

                // REQUIRE_DIRECTORY keeps modules that require a company directory, and
                // NO_REQUIRE_DIRECTORY keeps those that do not. Any other filter value falls
                // through and keeps everything.
                if (companyDirFilter == CompanyDirectoryFilter.REQUIRE_DIRECTORY)
                {
                    if (!moduleCurrent.RequireCompanyDirectory)
                    {
                        continue;
                    }
                }
                else if (companyDirFilter == CompanyDirectoryFilter.NO_REQUIRE_DIRECTORY)
                {
                    if (moduleCurrent.RequireCompanyDirectory)
                    {
                        continue;
                    }
                }

                dicFilteredModules.Add(moduleCurrent.ModuleId, moduleCurrent);
            }

            return dicFilteredModules;
        }

        /// <summary>
        /// True when at least one module passes the filter. It builds the whole filtered dictionary
        /// just to test whether it is empty.
        /// </summary>
        public bool AreThereModulesByFilters(Dictionary<int, Module> dicModules, CompanyDirectoryFilter companyDirFilter)
        {
            if (dicModules == null ||
                dicModules.Count == 0)
            {
                return false;
            }

            Dictionary<int, Module> dicFilteredModules = GetModulesByFilters(dicModules, companyDirFilter);
            if (dicFilteredModules == null ||
                dicFilteredModules.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The module's own ModuleId is not used. The database picks the id as MAX(MOD_ID) + 1
        /// inside the same statement. The flag is written as 0 or 1 through Convert.ToByte.
        /// </summary>
        public string InsertNewModuleSqlSentence(Module module)
        {
            if (module == null)
            {
                return "";
            }

            // El id lo meto automaticamente como Id + 1.
            string strSql = " INSERT INTO HSB_MODULE ( MOD_ID, MOD_MODULE, MOD_REQUIRE_COMPANY_DIRECTORY, MOD_DESCRIPTION ) "
                            + "SELECT MAX(MOD_ID) + 1, '" + EscapeSqlLiteral(module.Name) + "', " + Convert.ToByte(module.RequireCompanyDirectory).ToString() + ", '" + EscapeSqlLiteral(module.ModuleDescription) + "' FROM HSB_MODULE;";

            return strSql;
        }

        /// <summary>
        /// Finds the row by MOD_ID and rewrites its name, company-directory flag (as 0 or 1) and
        /// description. The subquery returns the same id, so it selects the same row as MOD_ID =
        /// id.
        /// </summary>
        public string UpdateModuleSqlSentence(Module module)
        {
            if (module == null)
            {
                return "";
            }

            string strSql = " UPDATE HSB_MODULE SET MOD_MODULE = '" + EscapeSqlLiteral(module.Name) + "', MOD_REQUIRE_COMPANY_DIRECTORY = " + Convert.ToByte(module.RequireCompanyDirectory).ToString() + ", MOD_DESCRIPTION = '" + module.ModuleDescription.Replace("'","''") + "' WHERE MOD_ID = ( SELECT MOD_ID FROM HSB_MODULE WHERE MOD_ID = " + module.ModuleId.ToString() + " );";

            return strSql;
        }

        /// <summary>
        /// Deletes by name, not by id, so every row with that exact MOD_MODULE goes. The statement
        /// touches HSB_MODULE only.
        /// </summary>
        public string DeleteModuleSqlSentence(Module module)
        {
            if (module == null)
            {
                return "";
            }

            string strSql = " DELETE FROM HSB_MODULE WHERE MOD_MODULE = '" + EscapeSqlLiteral(module.Name) + "'";

            return strSql;
        }

        /// <summary>
        /// Wraps each module as unselected, keyed by Module.Name rather than by the source key. The
        /// wrappers point at the same Module objects, with no copies made. Null modules and
        /// repeated names are skipped.
        /// </summary>
        public Dictionary<string, ModuleWrapper> GetModuleWrappersDicFromModulesDic(Dictionary<string, Module> dicModules)
        {
            Dictionary<string, ModuleWrapper> dicModuleWrappers = new Dictionary<string, ModuleWrapper>();

            if (dicModules == null)
            {
                return dicModuleWrappers;
            }

            if (dicModules.Count == 0)
            {
                return dicModuleWrappers;
            }

            foreach (Module moduleCurrent in dicModules.Values)
            {
                if (moduleCurrent == null ||
                    dicModuleWrappers.ContainsKey(moduleCurrent.Name))
                {
                    continue;
                }

                ModuleWrapper modWrapper = new ModuleWrapper(moduleCurrent, false);
                dicModuleWrappers.Add(moduleCurrent.Name, modWrapper);
            }

            return dicModuleWrappers;
        }

        /// <summary>
        /// Returns the first wrapper whose module name matches, ignoring case, or null. Every
        /// wrapper must have a ModuleAssociated, because the filter reads its Name.
        /// </summary>
        public ModuleWrapper GetModuleWrapperWrapperByNameFromObsCol(
                            ObservableCollection<ModuleWrapper> ocModuleWappers,
                            string strModuleName)
        {
            if (ocModuleWappers == null)
            {
                return null;
            }
            if (ocModuleWappers.Count == 0)
            {
                return null;
            }
            if (String.IsNullOrEmpty(strModuleName))
            {
                return null;
            }

            // Where is deferred, so the filter runs once for Count() and again for ToList().
            IEnumerable<ModuleWrapper> lstModWrapers = ocModuleWappers.
                                                        Where(
                                                        modWrapper => 
                                                        String.Compare(modWrapper.ModuleAssociated.Name, strModuleName, true) == 0);

            if (lstModWrapers == null)
            {
                return null;
            }
            if (lstModWrapers.Count() == 0)
            {
                return null;
            }

            return lstModWrapers.ToList()[0];
        }

        /// <summary>
        /// The destination is always replaced by a new dictionary, even when the source is null or
        /// empty, so the caller's old dictionary is never changed.
        /// </summary>
        public void CopyModuleWrappers(
                        Dictionary<string, ModuleWrapper> dicSourceModuleWrappers,
                        ref Dictionary<string, ModuleWrapper> dicDestinyModuleWrappers)
        {
            dicDestinyModuleWrappers = new Dictionary<string, ModuleWrapper>();
            if (dicSourceModuleWrappers == null)
            {
                return;
            }

            if (dicSourceModuleWrappers.Count == 0)
            {
                return;
            }

            foreach (string strKey in dicSourceModuleWrappers.Keys)
            {
                if (dicDestinyModuleWrappers.ContainsKey(strKey))
                {
                    continue;
                }

                ModuleWrapper modWrapper = dicSourceModuleWrappers[strKey];
                if (modWrapper == null)
                {
                    continue;
                }

                // Clone returns null for a wrapper without a module, and that null is stored under
                // the key.
                ModuleWrapper modWrapperClone = modWrapper.Clone();
                dicDestinyModuleWrappers.Add(strKey, modWrapperClone);
            }
        }

        #endregion

        #region Singleton - aplicado en la declaración de la clase hsbModuleManager
        /// <summary>
        /// Runs once, before the first use of the type, so Instance is never null when read.
        /// </summary>
        static ModuleManager() 
        {
            m_Instance = new ModuleManager();
        }

        #endregion
    }

    /// <summary>
    /// Pairs a Module with the selection state kept by the Selector base, whose constructor takes
    /// the initial flag.
    /// </summary>
    [Serializable()]
    public class ModuleWrapper : Selector
    {
        private Module m_Module;
        public Module ModuleAssociated
        {
            get
            {
                return m_Module;
            }
            set
            {
                m_Module = value;
            }
        }

        /// <summary>
        /// Leaves the module null; Clone on such a wrapper returns null.
        /// </summary>
        public ModuleWrapper()
        {
        }

        /// <summary>
        /// bIsSelected is passed to the Selector base constructor.
        /// </summary>
        public ModuleWrapper(Module module, bool bIsSelected)
            : base(bIsSelected)
        {
            m_Module = module;
        }

        public ModuleWrapper Clone()
        {
            if (m_Module == null)
            {
                return null;
            }

            // Wraps the result of Module.Clone and keeps the current IsSelected value.
            return new ModuleWrapper(m_Module.Clone(), this.IsSelected);
        }
    }
}
