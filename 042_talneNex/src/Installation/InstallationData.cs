/*
 * Carries the state an installation works from: the chosen product, customer product, sub-version
 * and download location, the downloaded files keyed by their local file, counters and a stopwatch
 * for file progress, and three callbacks for progress and messages. IsDatavalid checks that the
 * required parts are set.
 */
using zenraVio.Applications;
using System.Diagnostics;
using System.Collections.Generic;
using System;
using zenraVio;
using System.IO;

namespace talneNex.Installation
{
    public class InstallationData
    {
        public Product Product { get; set; }

        public CustomerProduct CustomerProduct { get; set; }

        public CPSubVersion CPSubVersion { get; set; }

        public CDownloadLocation DownloadLocation { get; set; }

        public int NumOfFilesToInstall { get; set; }

        public Stopwatch FilesInstallationStopWatch { get; set; }

        public int NumOfFilesInstalled { get; set; }

        public string TempDirPathToPrepareDirsToBackup { get; set; } = "";

        /// <summary>
        /// Starts empty, so IsDatavalid returns false until at least one downloaded file is added.
        /// </summary>
        public Dictionary<FileInfo, ZipWebFile> DownloadedFiles { get; set; } = new();

        public Action<double> SendProcessProgress { get; set; }

        public Action<string> SendSecondaryMsg { get;set; }

        public Action<string> SendDetailMsg { get;set; }


        public InstallationData()
        {
        
        }

        /// <summary>
        /// Returns false if any of the four selection objects or three callbacks is null, or no
        /// files were downloaded; the counters, stopwatch and temp path are not checked.
        /// </summary>
        public bool IsDatavalid()
        {
            if (Product == null || CustomerProduct == null || CPSubVersion == null || DownloadLocation == null)
                return false;

            if ((SendProcessProgress == null) || (SendSecondaryMsg == null) || (SendDetailMsg == null))
            { 
                return false; 
            }

            if(DownloadedFiles == null || DownloadedFiles.Count == 0)
            {
                return false;
            }

            return true;
        }
    }
}
