/*
 * Offers one shared instance, built by the static constructor, whose only method reduces a
 * Hashtable of DownloadedFile values to a list of distinct file names; the table's keys are never
 * read.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace talneNex
{
    public class DownloadedFileManager
    {
        private static DownloadedFileManager m_Instance;
        public static DownloadedFileManager Instance { get { return DownloadedFileManager.m_Instance; } }

        #region Constructor

        private DownloadedFileManager()
        {
        }

        static DownloadedFileManager()
        {
            m_Instance = new DownloadedFileManager();
        }

        #endregion

        #region Public Methods
        public List<string> GetZipFileNamesFromDownloadedFiles(Hashtable htDownloadedFiles)
        {
            List<string> lstToReturn = new List<string>();

            // Null and empty tables both yield a new empty list, never null.
            if (htDownloadedFiles == null)
            {
                return lstToReturn;
            }

            if (htDownloadedFiles.Count == 0)
            {
                return lstToReturn;
            }

            // The foreach casts each value to DownloadedFile, so a value of another type throws
            // InvalidCastException.
            foreach (DownloadedFile downloadedFileItem in htDownloadedFiles.Values)
            {
                if (downloadedFileItem == null)
                {
                    continue;
                }

                // Contains compares case-sensitively, and the result follows the Hashtable's
                // enumeration order, which is unspecified.
                if (!lstToReturn.Contains(downloadedFileItem.FileName))
                {
                    lstToReturn.Add(downloadedFileItem.FileName);
                }
            }//END foreach (DownloadedFile downloadedFileItem in htDownloadedFiles.Values)

            return lstToReturn;
        }
        #endregion
    }
}
