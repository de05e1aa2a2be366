/*
 * DllsConflictsChecker finds DLLs in other folders that share a file name with a DLL under a main
 * folder but report a different ProductVersion. GetFilesWithPossibleConflicts first widens the
 * caller's folder list with the folders of assemblies named in .addin files. It then scans each
 * folder recursively and drops candidates that fail the year-number, NetAC-parent or
 * plugin-package filters. The survivors are grouped in a dictionary keyed by DLL name, whose list
 * starts with the main DLL. The text methods turn that dictionary into numbered lines, and the
 * fixed-path methods feed it standard %PROGRAMDATA% locations. The single shared instance keeps
 * one-entry caches that persist between calls.
 */
using zenraVio.Applications;
using zenraVio.Diagnostics;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace zenraVio.DllsConflicts
{
    /// <summary>
    /// Class manages the control of the dlls conflics
    /// </summary>
    public class DllsConflictsChecker
    {
        #region Variables

        /// <summary>
        /// One-entry cache for IsNetACDirInParentDirsPresent: the last directory checked and its
        /// result. A repeated query for the same path, compared case-insensitively, skips the
        /// parent-folder search.
        /// </summary>
        private Boolean m_bHad_LastDirPath_A_NetACParentDir = false;
        private string m_str_LastDirPathToCheck_For_NetACParentDir = "";

        /// <summary>
        /// One-entry cache for GetAppPluginsDirPathFromParentDirs: the last directory checked and
        /// the plugins folder found for it, or "".
        /// </summary>
        private string m_str_LastDirPathToCheck_For_AppPluginsParentDir = "";
        private string m_strLastAppPluginsDirPath = "";


        /// <summary>
        /// These delimit the assembly path inside an .addin file. Only the first token found
        /// between them is used.
        /// </summary>
        private string m_strAssemblyStartToken = "<Assembly>";
        private string m_strAssemblyEndToken = "</Assembly>";
        /// <summary>
        /// Skipped by file name when add-in folders are gathered for
        /// GetGalvatecOnRevitFilesWithPossibleConflictsInfo.
        /// </summary>
        private string m_strGalvatecPhoenixLoaderDllName = "galvatec_PhoenixLoader.dll";

        #endregion Varaibles

        #region Constructors

        public static DllsConflictsChecker Instance { get; private set; } = new DllsConflictsChecker();

        private DllsConflictsChecker() { }
        #endregion Constructor

        #region IsNetACDirInParentDirsPresent
        private bool IsNetACDirInParentDirsPresent(string strDirPathToCheck)
        {
            // The cache is consulted before Directory.Exists, so a path cached earlier returns its
            // old answer even if the folder has since changed.
            if (string.Compare(m_str_LastDirPathToCheck_For_NetACParentDir, strDirPathToCheck, true) == 0)
            {
                return m_bHad_LastDirPath_A_NetACParentDir;
            }

            // A missing directory returns false without updating the cache, so the previous cache
            // entry survives.
            if (!System.IO.Directory.Exists(strDirPathToCheck))
                return false;

            System.IO.DirectoryInfo diActual = new System.IO.DirectoryInfo(strDirPathToCheck);

            string strFirstNetACDirPath = zenraVio.Utilities.GetFirstDirPathOfADirNameFromParentDirectoryLevels(strDirPathToCheck, ProductManager.Instance.NetACDirectoryName);

            m_str_LastDirPathToCheck_For_NetACParentDir = strDirPathToCheck;

            // The result is true only if the helper returns a path that exists; an empty or
            // nonexistent path counts as "no such parent".
            if (System.IO.Directory.Exists(strFirstNetACDirPath))
                m_bHad_LastDirPath_A_NetACParentDir = true;
            else
                m_bHad_LastDirPath_A_NetACParentDir = false;

            return m_bHad_LastDirPath_A_NetACParentDir;
        }
        #endregion IsNetACDirInParentDirsPresent

        #region GetAppPluginsDirPathFromParentDirs
        private string GetAppPluginsDirPathFromParentDirs(string strDirPathToCheck)
        {
            // As in IsNetACDirInParentDirsPresent, a cache hit returns the stored path without
            // touching the disk.
            if (string.Compare(m_str_LastDirPathToCheck_For_AppPluginsParentDir, strDirPathToCheck, true) == 0)
            {
                return m_strLastAppPluginsDirPath;
            }

            if (!System.IO.Directory.Exists(strDirPathToCheck))
                return "";

            // A cheap case-insensitive substring test rejects paths that cannot lie under a
            // plugins folder. This early exit, like the one above it, leaves the cache unchanged.
            if (!strDirPathToCheck.ToUpper().Contains(ApplicationsManager.Instance.AutodeskApplicationPluginsDirName.ToUpper()))
                return "";

            System.IO.DirectoryInfo diActual = new System.IO.DirectoryInfo(strDirPathToCheck);

            string strPathToReturn = zenraVio.Utilities.GetFirstDirPathOfADirNameFromParentDirectoryLevels(strDirPathToCheck, ApplicationsManager.Instance.AutodeskApplicationPluginsDirName);

            m_str_LastDirPathToCheck_For_AppPluginsParentDir = strDirPathToCheck;

            if (System.IO.Directory.Exists(strPathToReturn))
                m_strLastAppPluginsDirPath = strPathToReturn;
            else
                m_strLastAppPluginsDirPath = "";

            return m_strLastAppPluginsDirPath;
        }
        #endregion GetAppPluginsDirPathFromParentDirs

        #region MustDirBeChecked
        /// <summary>
        /// Directories outside any plugins folder are always checked. Inside one, a directory is
        /// checked only if its package folder (the direct child of the plugins folder on its path)
        /// holds the package-contents file. Example with plugins folder P: for
        /// P\A.bundle\Contents\Win the loop climbs Win, Contents, then A.bundle, whose parent is P,
        /// and returns whether P\A.bundle\&lt;PackageContentsXmlFileName&gt; exists.
        /// </summary>
        private Boolean MustDirBeChecked(string strDirPathToCheck)
        {
            if (!System.IO.Directory.Exists(strDirPathToCheck))
                return false;

            // GetAppPluginsDirPathFromParentDirs returns "" when no plugins folder is found, and
            // "" does not exist, so such directories are always checked.
            if (!System.IO.Directory.Exists(GetAppPluginsDirPathFromParentDirs(strDirPathToCheck)))
                return true;

            System.IO.DirectoryInfo diActual = new System.IO.DirectoryInfo(strDirPathToCheck);

            do
            {
                // Reaching the plugins folder itself ends the climb without a package file, which
                // gives the false result below.
                if ((diActual != null) && (diActual.Parent != null) && (string.Compare(diActual.Name, ApplicationsManager.Instance.AutodeskApplicationPluginsDirName, true) == 0))
                    break;

                if ((diActual != null) && (diActual.Parent != null) && (string.Compare(diActual.Parent.Name, ApplicationsManager.Instance.AutodeskApplicationPluginsDirName, true) == 0))
                {
                    // The path is joined with a backslash, so this assumes Windows-style paths.
                    if (System.IO.File.Exists(diActual.FullName + "\\" + ApplicationsManager.Instance.PackageContentsXmlFileName))
                        return true;
                }

                diActual = diActual.Parent;
            } while (diActual != null);

            return false;
        }
        #endregion MustDirBeChecked

        #region MustAddinBeCheckedByRvtVersion
        /// <summary>
        /// Only the first run of exactly four digits in the path decides. It must equal
        /// iRvtVersion, and paths with no such run pass. Example with iRvtVersion 2023:
        /// "C:\Addins\2022\x" gives false; "C:\v1\2023\x" skips "1" and gives true; "C:\a\20231"
        /// has only a five-digit run and gives true.
        /// </summary>
        private bool MustAddinBeCheckedByRvtVersion(String strFilePath, int iRvtVersion)
        {
            if (String.IsNullOrEmpty(strFilePath))
                return false;

            MatchCollection matches = Regex.Matches(strFilePath, @"\d+");

            if ((matches == null) || (matches.Count == 0))
            {
                return true;
            }

            foreach (Match m in matches)
            {
                int iValueToCheck;

                if (m == null)
                    continue;

                if (String.IsNullOrEmpty(m.Value))
                    continue;

                // Runs of any other length, such as "1" or "20231", are ignored rather than
                // treated as a mismatch.
                if (m.Value.Length != 4)
                    continue;

                if (!int.TryParse(m.Value, out iValueToCheck))
                    continue;

                if (iValueToCheck == iRvtVersion)
                {
                    return true;
                }

                // Returning on the first four-digit run means any later year in the path is never
                // looked at.
                return false;
            }

            return true;
        }
        #endregion MustAddinBeCheckedByRvtVersion

        #region GetAddinDirectoryPaths
        /// <summary>
        /// Scans every listed folder recursively for .addin files that lie outside strMainDirPath
        /// and pass the year filter. It reads the assembly path from each and collects the folder
        /// of that assembly, once per folder. An assembly is skipped when its file name is in the
        /// comma-separated exclusion list (case-insensitive), when it sits under the main folder,
        /// or when the .addin folder or the assembly folder has a NetAC parent. The .addin folder
        /// must also pass MustDirBeChecked.
        /// </summary>
        private System.Collections.Generic.List<String> GetAddinDirectoryPaths(String strMainDirPath, System.Collections.Generic.List<String> lstDirectoryPaths, int iRvtVersion, String strAddinLoaderDllsToNotCheck = "")
        {
            System.Collections.Generic.List<String> strAddinDirectoryPaths = new System.Collections.Generic.List<String>();

            if ((lstDirectoryPaths == null) || (lstDirectoryPaths.Count == 0))
            {
                return strAddinDirectoryPaths;
            }

            // A null result from the splitter is replaced by an empty list, so the later Find
            // never runs on null.
            System.Collections.Generic.List<string> lstAddinLoadersToNotCheck = zenraVio.Utilities.GetListFromStringTokensSplittedBySeparator(strAddinLoaderDllsToNotCheck, ',');

            if (lstAddinLoadersToNotCheck == null)
                lstAddinLoadersToNotCheck = new System.Collections.Generic.List<string>();

            foreach (string strDirPath in lstDirectoryPaths)
            {
                if (System.IO.Directory.Exists(strDirPath))
                {
                    System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(strDirPath);

                    System.IO.FileInfo[] fiAddIns = di.GetFiles("*.addin", System.IO.SearchOption.AllDirectories);

                    if ((fiAddIns != null) && (fiAddIns.Length > 0))
                    {
                        string strNewDirectory = "";

                        foreach (System.IO.FileInfo fi in fiAddIns)
                        {
                            // StartsWith(string) here is case-sensitive, so a main-folder path
                            // spelled with different casing is not excluded.
                            if ((fi != null) && (fi.Exists) && (!fi.FullName.StartsWith(strMainDirPath)) && (MustAddinBeCheckedByRvtVersion(fi.Directory.FullName, iRvtVersion)))
                            {
                                ManagedText mtAddin = new ManagedText(System.IO.File.ReadAllText(fi.FullName));

                                mtAddin.BuildTokens(m_strAssemblyStartToken, m_strAssemblyEndToken);

                                if ((mtAddin.Tokens != null) && (mtAddin.Tokens.Count > 0) && (mtAddin.Tokens[0] is Token))
                                {
                                    Token tDllCodeOfAddin = (Token)mtAddin.Tokens[0];

                                    // The assembly text is tested with File.Exists as written, so
                                    // a relative path resolves against the process's current
                                    // directory. A path that does not exist is ignored.
                                    if (System.IO.File.Exists(tDllCodeOfAddin.Text))
                                    {
                                        System.IO.FileInfo fiAddIn = new System.IO.FileInfo(tDllCodeOfAddin.Text);

                                        if ((lstAddinLoadersToNotCheck.Find(p => string.Compare(p, fiAddIn.Name, true) == 0) == null) && (!fiAddIn.FullName.StartsWith(strMainDirPath)) && (!IsNetACDirInParentDirsPresent(fi.Directory.FullName)))
                                        {
                                            strNewDirectory = fiAddIn.Directory.FullName;

                                            if ((!IsNetACDirInParentDirsPresent(strNewDirectory)) && MustDirBeChecked(fi.Directory.FullName))
                                            {
                                                // The duplicate check is an exact, case-sensitive
                                                // string match.
                                                if (!strAddinDirectoryPaths.Contains(strNewDirectory))
                                                    strAddinDirectoryPaths.Add(strNewDirectory);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return strAddinDirectoryPaths;
        }

        #endregion GetAddinDirectoryPaths

        #region GetFilesWithPossibleConflicts
        // DictionaryKey=DllName DictCont=ListFileInfos(First: The main dll, In range 1 .. n: Others)
        public System.Collections.Generic.Dictionary<String, System.Collections.Generic.List<System.IO.FileInfo>> GetFilesWithPossibleConflicts(String strMainDirPath, System.Collections.Generic.List<String> lstDirectoryPaths, int iRvtVersion, Boolean bCheckForAddinDirs = false, String strAddinLoaderDllsToNotCheck = "")
        {
            // The result maps a DLL file name to a list whose first entry is the main-folder DLL,
            // followed by each same-named DLL elsewhere with a different ProductVersion. Example:
            // main\Foo.dll at 1.0 and X.bundle\Foo.dll at 2.0 give "Foo.dll" -> [main\Foo.dll,
            // X.bundle\Foo.dll]. A missing main folder, an empty folder list or a main folder
            // without DLLs gives an empty dictionary.
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.IO.FileInfo>> dicDllsWithPossibleConflicts = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.IO.FileInfo>>();

            if (!System.IO.Directory.Exists(strMainDirPath))
            {
                return dicDllsWithPossibleConflicts;
            }

            if ((lstDirectoryPaths == null) || (lstDirectoryPaths.Count == 0))
            {
                return dicDllsWithPossibleConflicts;
            }

            // Add-in folders are always gathered here, whatever bCheckForAddinDirs is.
            System.Collections.Generic.List<String> strAddinDirectoryPaths = GetAddinDirectoryPaths(strMainDirPath, lstDirectoryPaths, iRvtVersion, strAddinLoaderDllsToNotCheck);

            // A copy of the caller's list; add-in folders already inside a listed folder are not
            // added again.
            System.Collections.Generic.List<string> lstFullDirectoryPathsToCheck = new System.Collections.Generic.List<string>(lstDirectoryPaths);
            lstFullDirectoryPathsToCheck.AddRange(strAddinDirectoryPaths.Where(strAddinDir => !IsDirInsideAnyDir(strAddinDir, lstDirectoryPaths)));

            System.IO.DirectoryInfo diMainDir = new System.IO.DirectoryInfo(strMainDirPath);
            // The scan covers subfolders too, so a DLL anywhere under the main folder counts as a
            // main DLL.
            System.IO.FileInfo[] fiDlls = diMainDir.GetFiles("*.dll", System.IO.SearchOption.AllDirectories);

            if ((fiDlls == null) || (fiDlls.Count() == 0))
            {
                return dicDllsWithPossibleConflicts;
            }

            foreach (string strDirPathToCheck in lstFullDirectoryPathsToCheck)
            {
                if (!System.IO.Directory.Exists(strDirPathToCheck))
                    continue;

                System.IO.DirectoryInfo diExtraDir = new System.IO.DirectoryInfo(strDirPathToCheck);
                System.IO.FileInfo[] fiDllsToCheck = diExtraDir.GetFiles("*.dll", System.IO.SearchOption.AllDirectories);

                if ((fiDllsToCheck == null) || (fiDllsToCheck.Count() == 0))
                    continue;

                foreach (System.IO.FileInfo fiDllToCheck in fiDllsToCheck)
                {
                    if (fiDllToCheck == null)
                        continue;

                    // Name matching is case-insensitive. If several main DLLs share a name, the
                    // first one GetFiles returned becomes the reference.
                    System.IO.FileInfo fiMainDllEqualNames = fiDlls.FirstOrDefault(fiToCheck => string.Compare(fiToCheck.Name, fiDllToCheck.Name, true) == 0);

                    if ((fiMainDllEqualNames == null) || (string.Compare(fiMainDllEqualNames.FullName, fiDllToCheck.FullName, true) == 0))
                        continue;

                    // The main folder can lie inside a scanned folder, as with the fixed
                    // %PROGRAMDATA% layout below. This keeps its own DLLs from being reported
                    // against themselves.
                    if (fiDllToCheck.FullName.StartsWith(diMainDir.FullName))
                        continue;

                    if (!MustAddinBeCheckedByRvtVersion(fiDllToCheck.FullName, iRvtVersion))
                        continue;

                    // The same parent-folder filters used for add-in folders apply to each
                    // candidate DLL's own directory, so their caches are shared across both
                    // passes.
                    if (IsNetACDirInParentDirsPresent(fiDllToCheck.Directory.FullName))
                        continue;

                    if (!MustDirBeChecked(fiDllToCheck.Directory.FullName))
                        continue;

                    System.Diagnostics.FileVersionInfo fviMainDllEqualNames = System.Diagnostics.FileVersionInfo.GetVersionInfo(fiMainDllEqualNames.FullName);
                    System.Diagnostics.FileVersionInfo fviDllToReview = System.Diagnostics.FileVersionInfo.GetVersionInfo(fiDllToCheck.FullName);

                    // Equal versions are not a conflict. Two null ProductVersion values also
                    // compare equal and are skipped.
                    if (string.Compare(fviMainDllEqualNames.ProductVersion, fviDllToReview.ProductVersion, true) == 0)
                        continue;

                    // Conflicted dlls
                    if (dicDllsWithPossibleConflicts.ContainsKey(fiMainDllEqualNames.Name))
                    {
                        dicDllsWithPossibleConflicts[fiMainDllEqualNames.Name].Add(fiDllToCheck);
                    }
                    else
                    {
                        // Create new List<FileInfo> to save the main dlls with the conflicted .
                        System.Collections.Generic.List<System.IO.FileInfo> lstNewFiDllEqualNames = new System.Collections.Generic.List<System.IO.FileInfo>(0);
                        // The first FileInfo is the Main dll
                        lstNewFiDllEqualNames.Add(fiMainDllEqualNames);
                        // The key takes the main DLL's casing, and its FileInfo is stored first so
                        // the text methods can tell it apart from the conflicting copies.
                        dicDllsWithPossibleConflicts.Add(fiMainDllEqualNames.Name, lstNewFiDllEqualNames);
                        dicDllsWithPossibleConflicts[fiMainDllEqualNames.Name].Add(fiDllToCheck);
                    }
                }
            }

            return dicDllsWithPossibleConflicts;
        }
        #endregion GetFilesWithPossibleConflicts

        /// <summary>
        /// Matches a directory equal to, or below, any existing listed folder. The base is
        /// normalised with DirectoryInfo.FullName and trailing separators are trimmed before the
        /// separator is added back, so "C:\A" contains "C:\A\B" but not "C:\AB". The tested path
        /// itself is used as given. Missing bases are skipped.
        /// </summary>
        private static bool IsDirInsideAnyDir(string strDirPath, System.Collections.Generic.List<String> lstDirPaths)
        {
            foreach (string strBaseDir in lstDirPaths)
            {
                if (!System.IO.Directory.Exists(strBaseDir))
                    continue;

                string strBase = new System.IO.DirectoryInfo(strBaseDir).FullName.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);

                if ((string.Compare(strDirPath, strBase, true) == 0) || strDirPath.StartsWith(strBase + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                    return true;
            }

            return false;
        }

        #region GetFilesWithPossibleConflictsText
        public string GetFilesWithPossibleConflictsText(System.Collections.Generic.Dictionary<String, System.Collections.Generic.List<System.IO.FileInfo>> dicFilesWithPossibleConflicts)
        {
            if ((dicFilesWithPossibleConflicts == null) || (dicFilesWithPossibleConflicts.Count == 0))
                return "";

            System.Text.StringBuilder sbToReturn = new System.Text.StringBuilder();

            int iNumberOfConflictedDllsFound = 0;
            int iCounterWithinCollectionDll = 0;

            foreach (string strKey in dicFilesWithPossibleConflicts.Keys)
            {
                if (String.IsNullOrEmpty(strKey))
                    continue;

                System.Collections.Generic.List<System.IO.FileInfo> fiDllAndPossibleConflicteds = dicFilesWithPossibleConflicts[strKey];

                if ((fiDllAndPossibleConflicteds == null) || (fiDllAndPossibleConflicteds.Count == 0))
                    continue;

                iCounterWithinCollectionDll = 0;

                foreach (System.IO.FileInfo fiDllWithPossibleConflicteds in fiDllAndPossibleConflicteds)
                {
                    if (fiDllWithPossibleConflicteds == null)
                        continue;

                    iCounterWithinCollectionDll++;

                    if (iCounterWithinCollectionDll <= 1)
                        continue;

                    // Numbering of dlls
                    iNumberOfConflictedDllsFound++;
                    System.Diagnostics.FileVersionInfo fviDll = System.Diagnostics.FileVersionInfo.GetVersionInfo(fiDllWithPossibleConflicteds.FullName);

                    sbToReturn.AppendLine($"{iNumberOfConflictedDllsFound}:~{fiDllWithPossibleConflicteds.FullName} - Ver.: {fviDll.ProductVersion}");
                }
            }

            string strToReturn = sbToReturn.ToString();

            // AppendLine adds a line break after every entry. Only the final one is removed,
            // assuming it is CRLF.
            if (strToReturn.EndsWith("\r\n"))
                strToReturn = strToReturn.Substring(0, strToReturn.Length - 2);

            return strToReturn;
        }
        #endregion GetFilesWithPossibleConflictsText

        #region GetMainFilesWithPossibleConflictsText
        /// <summary>
        /// Gives one numbered line per key for the main DLL, taken from index 0 of its list. Keys
        /// whose main file no longer exists are skipped and do not use up a number.
        /// </summary>
        public string GetMainFilesWithPossibleConflictsText(System.Collections.Generic.Dictionary<String, System.Collections.Generic.List<System.IO.FileInfo>> dicFilesWithPossibleConflicts)
        {
            if ((dicFilesWithPossibleConflicts == null) || (dicFilesWithPossibleConflicts.Count == 0))
                return "";

            System.Text.StringBuilder sbToReturn = new System.Text.StringBuilder();

            int iNumberOfConflictedDllsFound = 0;

            foreach (string strKey in dicFilesWithPossibleConflicts.Keys)
            {
                if (String.IsNullOrEmpty(strKey))
                    continue;

                System.Collections.Generic.List<System.IO.FileInfo> fiDllAndPossibleConflicteds = dicFilesWithPossibleConflicts[strKey];

                if ((fiDllAndPossibleConflicteds == null) || (fiDllAndPossibleConflicteds.Count == 0))
                    continue;

                if (!fiDllAndPossibleConflicteds[0].Exists)
                    continue;

                iNumberOfConflictedDllsFound++;
                System.Diagnostics.FileVersionInfo fviDll = System.Diagnostics.FileVersionInfo.GetVersionInfo(fiDllAndPossibleConflicteds[0].FullName);

                sbToReturn.AppendLine($"{ iNumberOfConflictedDllsFound}:~{ fiDllAndPossibleConflicteds[0].FullName} - Ver.: {fviDll.ProductVersion}");
            }

            string strToReturn = sbToReturn.ToString();

            if (strToReturn.EndsWith("\r\n"))
                strToReturn = strToReturn.Substring(0, strToReturn.Length - 2);

            return strToReturn;
        }
        #endregion GetMainFilesWithPossibleConflictsText

        #region GetFilesWithPossibleConflictsInfo
        /// <summary>
        /// Builds the dictionary and formats the conflicting copies; an empty result becomes "".
        /// </summary>
        public String GetFilesWithPossibleConflictsInfo(String strMainDirPath, System.Collections.Generic.List<String> lstDirectoryPaths, int iRvtVersion, Boolean bCheckForAddinDirs = false, String strAddinLoaderDllsToNotCheck = "")
        {
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.IO.FileInfo>> dicFilesWithPossibleConflicts = GetFilesWithPossibleConflicts(strMainDirPath, lstDirectoryPaths, iRvtVersion, bCheckForAddinDirs, strAddinLoaderDllsToNotCheck);

            if ((dicFilesWithPossibleConflicts == null) || (dicFilesWithPossibleConflicts.Count == 0))
                return "";

            return GetFilesWithPossibleConflictsText(dicFilesWithPossibleConflicts);
        }
        #endregion GetFilesWithPossibleConflictsInfo

        #region GetMainFilesWithPossibleConflictsInfo
        /// <summary>
        /// The optional arguments keep their defaults here, so no loader DLL is excluded when
        /// add-in folders are gathered.
        /// </summary>
        public String GetMainFilesWithPossibleConflictsInfo(String strMainDirPath, System.Collections.Generic.List<String> lstDirectoryPaths, int iRvtVersion)
        {
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.IO.FileInfo>> dicFilesWithPossibleConflicts = GetFilesWithPossibleConflicts(strMainDirPath, lstDirectoryPaths, iRvtVersion);

            if ((dicFilesWithPossibleConflicts == null) || (dicFilesWithPossibleConflicts.Count == 0))
                return "";

            return GetMainFilesWithPossibleConflictsText(dicFilesWithPossibleConflicts);
        }
        #endregion GetMainFilesWithPossibleConflictsInfo

        #region GetGalvatecOnRevitFilesWithPossibleConflicts
        // DictionaryKey=DllName DictCont=ListFileInfos(First: The main dll, In range 1 .. n: Others)
        public System.Collections.Generic.Dictionary<String, System.Collections.Generic.List<System.IO.FileInfo>> GetGalvatecOnRevitFilesWithPossibleConflicts(int iRvtVersion)
        {
            // The main folder sits inside the first scanned folder; the main-folder exclusions
            // keep its own DLLs and .addin files out of the results.
            String strMainDirPath = System.Environment.ExpandEnvironmentVariables(@"%PROGRAMDATA%\Autodesk\ApplicationPlugins\galvatecOnRevit.bundle");
            System.Collections.Generic.List<String> lstDirectoryPaths = new System.Collections.Generic.List<string>();

            lstDirectoryPaths.Add(System.Environment.ExpandEnvironmentVariables(@"%PROGRAMDATA%\Autodesk\ApplicationPlugins"));
            // iRvtVersion is embedded in the folder path; for example, 2023 gives
            // %PROGRAMDATA%\Autodesk\Revit\Addins\2023.
            lstDirectoryPaths.Add(System.Environment.ExpandEnvironmentVariables($@"%PROGRAMDATA%\Autodesk\Revit\Addins\{iRvtVersion}"));

            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<System.IO.FileInfo>> dicFilesWithPossibleConflicts = GetFilesWithPossibleConflicts(strMainDirPath, lstDirectoryPaths, iRvtVersion);

            return dicFilesWithPossibleConflicts;
        }
        #endregion GetGalvatecOnRevitFilesWithPossibleConflicts

        #region GetGalvatecOnRevitFilesWithPossibleConflictsInfo
        public String GetGalvatecOnRevitFilesWithPossibleConflictsInfo(int iRvtVersion)
        {
            String strMainDirPath = System.Environment.ExpandEnvironmentVariables(@"%PROGRAMDATA%\Autodesk\ApplicationPlugins\galvatecOnRevit.bundle");
            System.Collections.Generic.List<String> lstDirectoryPaths = new System.Collections.Generic.List<string>();

            lstDirectoryPaths.Add(System.Environment.ExpandEnvironmentVariables(@"%PROGRAMDATA%\Autodesk\ApplicationPlugins"));
            lstDirectoryPaths.Add(System.Environment.ExpandEnvironmentVariables($@"%PROGRAMDATA%\Autodesk\Revit\Addins\{iRvtVersion}"));

            // Only this loader DLL name is excluded, and only from the assemblies referenced by
            // .addin files.
            String strAddinLoaderDllsToNotCheck = m_strGalvatecPhoenixLoaderDllName;

            String strFilesWithPossibleConflicts = GetFilesWithPossibleConflictsInfo(strMainDirPath, lstDirectoryPaths, iRvtVersion, true, strAddinLoaderDllsToNotCheck);

            return strFilesWithPossibleConflicts;
        }
        #endregion GetGalvatecOnRevitFilesWithPossibleConflictsInfo

        #region GetGalvatecOnRevitMainFilesWithPossibleConflictsInfo
        public String GetGalvatecOnRevitMainFilesWithPossibleConflictsInfo(int iRvtVersion)
        {
            String strMainDirPath = System.Environment.ExpandEnvironmentVariables(@"%PROGRAMDATA%\Autodesk\ApplicationPlugins\galvatecOnRevit.bundle");
            System.Collections.Generic.List<String> lstDirectoryPaths = new System.Collections.Generic.List<string>();

            lstDirectoryPaths.Add(System.Environment.ExpandEnvironmentVariables(@"%PROGRAMDATA%\Autodesk\ApplicationPlugins"));
            lstDirectoryPaths.Add(System.Environment.ExpandEnvironmentVariables($@"%PROGRAMDATA%\Autodesk\Revit\Addins\{iRvtVersion}"));

            // Unlike GetGalvatecOnRevitFilesWithPossibleConflictsInfo, no loader DLL is excluded
            // here, so the set of gathered add-in folders can differ.
            String strFilesWithPossibleConflicts = GetMainFilesWithPossibleConflictsInfo(strMainDirPath, lstDirectoryPaths, iRvtVersion);

            return strFilesWithPossibleConflicts;
        }
        #endregion GetGalvatecOnRevitMainFilesWithPossibleConflictsInfo

    }

}
