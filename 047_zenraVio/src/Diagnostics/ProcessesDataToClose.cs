/*
 * ProcessesDataToClose holds two collections: a map from directory paths to the names of processes
 * linked to each directory, and the set of process names already recorded as closed. Only code in
 * the same assembly can add closed names, through AddProcessClosed. Callers can then ask whether
 * any process was closed, or whether a given name was, with the name looked up through
 * ContainsIgnoreCase.
 */
using zenraVio.Collections;
using System;
using System.Collections.Generic;

namespace zenraVio.Diagnostics
{
    #region ProcessesDataToClose
    public class ProcessesDataToClose
    {
        #region ProcessesAssociatedToADirectory

        /// <summary>
        /// The setter replaces the whole map by reference, so callers that hold the old instance no
        /// longer see changes made here.
        /// </summary>
        Dictionary<string, HashSet<string>> m_dicProcessesRunningOnSpecificDirectories = new Dictionary<string, HashSet<string>>();

        /// <summary>
        /// A dicrectory can have associated n processes
        /// </summary>
        public Dictionary<string, HashSet<string>> ProcessesRunningOnSpecificDirectories
        {
            set { m_dicProcessesRunningOnSpecificDirectories = value; }
            get { return m_dicProcessesRunningOnSpecificDirectories; }
        }
        #endregion ProcessesAssociatedToADirectory

        #region ProcessesClosed

        HashSet<string> m_hsProcessesClosed = new HashSet<string>();

        public HashSet<string> ProcessesClosed
        {
            get { return m_hsProcessesClosed; }
        }
        #endregion ProcessesClosed

        #region AddProcessClosed
        internal void AddProcessClosed(string strProcessName)
        {
            // HashSet.Add ignores a name that is already present. With the default comparer, names
            // that differ only in case are stored as separate entries.
            m_hsProcessesClosed.Add(strProcessName);
        }
        #endregion AddProcessClosed

        #region IsThereAnyProcessClosed
        public Boolean IsThereAnyProcessClosed()
        {
            // The null test only matters as a guard, since the field is initialised here and
            // exposed without a setter.
            if ((m_hsProcessesClosed == null) || (m_hsProcessesClosed.Count == 0))
                return false;

            return true;
        }
        #endregion IsThereAnyProcessClosed

        #region IsProcessClosed
        public Boolean IsProcessClosed(string strProcessName)
        {
            // Null or empty names return false before the set is searched.
            if (String.IsNullOrEmpty(strProcessName))
                return false;

            if (m_hsProcessesClosed.ContainsIgnoreCase(strProcessName))
                return true;

            return false;
        }
        #endregion IsProcessClosed
    }
    #endregion ProcessesDataToClose
}
