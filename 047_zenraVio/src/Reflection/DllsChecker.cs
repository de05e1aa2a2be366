/*
 * Builds a tab-separated table of the assemblies loaded in the current app domain, returned
 * through one shared instance. The table starts with a header line, followed by one row per
 * distinct file location, sorted by assembly name.
 */
using System;
using System.Text;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;

namespace zenraVio.Reflection
{
    /// <summary>
    /// This class determines the .Net assemblies loaded in the current appdomain
    /// </summary>
    public class DllsChecker
    {
        // Define the static member with lazy initialization.
        private static DllsChecker m_Instance = new DllsChecker();

        /// <summary>
        /// Gets the instance of this singleton
        /// </summary>
        public static DllsChecker Instance
        {
            // The static field initializer creates the instance once, so every caller shares the
            // same object.
            get { return m_Instance; }
        }

        /// <summary>
        /// Being private, the constructor leaves Instance as the only way to get an object.
        /// </summary>
        private DllsChecker()
        {
        }

        /// <summary>
        /// This method returns all the .Net assemblies loaded in the current appdomain
        /// </summary>
        /// <returns>Assemblies loaded</returns>
        public StringBuilder GetDotNetDllsLoaded()
        {
            Assembly[] arrAssemblies = AppDomain.CurrentDomain.GetAssemblies();

            StringBuilder sbReturnStr = new StringBuilder();
            // The header is always written, so even an empty result holds this line.
            string strHeaderLine = "Assembly name\tPath\tVersion";
            sbReturnStr.Append(strHeaderLine);
            if (arrAssemblies == null || arrAssemblies.Count() == 0)
            {
                //return
                return sbReturnStr;
            }

            string strAssemblyLine = "";
            // Locations already written go here, so assemblies sharing a Location yield one row.
            // For example, several in-memory assemblies with an empty Location produce only the
            // first row.
            HashSet<string> hashSetFilePaths = new HashSet<string>();

            // Order the collection of arrAssemblies ascendingly using the assembly name
            List<Assembly> lstSortedAssemblies = arrAssemblies
                                                   .ToList()
                                                   .OrderBy(assm => assm?.GetName()?.Name)
                                                   .ToList();

            if (lstSortedAssemblies == null || lstSortedAssemblies.Count == 0)
            {
                //return
                return sbReturnStr;
            }

            //double-check the 'Location' is not empty
            foreach (Assembly assm in lstSortedAssemblies)
            {
                if (assm == null)
                {
                    continue;
                }
                try
                {
                    if (hashSetFilePaths.Contains(assm.Location))
                    {
                        continue;
                    }
                    // Each row is preceded by a newline, so the text never ends with one.
                    sbReturnStr.Append("\n");
                    // A null Version leaves the third column empty.
                    strAssemblyLine = assm.GetName().Name + "\t" + assm.Location + "\t" + assm.GetName().Version?.ToString();
                    hashSetFilePaths.Add(assm.Location);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    continue;
                }

                sbReturnStr.Append(strAssemblyLine);
            }

            return sbReturnStr;
        }
    }
}
