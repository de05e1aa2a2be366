/*
 * Bundles what installing one downloaded zip file needs: the product, customer product,
 * sub-version, downloaded-file and zip records, a web-update flag, and callbacks for status text,
 * notifications, message boxes and list updates. IsDataValid checks that the required parts are
 * set.
 */
using zenraVio.Applications;
using System;
using System.Drawing;

namespace talneNex.Installation
{
    public class ZipFileInstallationData
    {
        public zenraVio.Applications.Product ProductAssociated { get; set; }
        public zenraVio.Applications.CustomerProduct CustomerProductAssociated { get; set; }
        public zenraVio.Applications.CPSubVersion CPSubVersionAssociated { get; set; }
        public DownloadedFile DownloadedFileAssociated { get; set; }
        public zenraVio.Applications.ZipFile ZipFileAssociated { get; set; }
        public bool WebProductUpdate { get; set; }
        public Action<string> ShowStatusMsgDel { get; set; }
        public Action<string> ShowNotificationDel { get; set; }
        public ShowMessageDelegate ShowMsgDel { get; set; }
        /// <summary>
        /// Both Color callbacks take two strings and a font colour, matching the shape of
        /// SetListViewSubItemValue in talneNex.cs.
        /// </summary>
        public Action<string, string, System.Drawing.Color> SetZipFileStatus { get; set; }
        public Action<string, string, System.Drawing.Color> SetZipFileLastUpdatingDateInPC { get; set; }
        /// <summary>
        /// Returns false if any of the five records or the status, message or zip-status callbacks
        /// is null. ShowNotificationDel and SetZipFileLastUpdatingDateInPC are not checked, so they
        /// may still be null when this returns true.
        /// </summary>
        public bool IsDataValid()
        {
            if (ProductAssociated == null ||
                CustomerProductAssociated == null ||
                CPSubVersionAssociated == null ||
                DownloadedFileAssociated == null ||
                ZipFileAssociated == null ||
                ShowStatusMsgDel == null ||
                ShowMsgDel == null ||
                SetZipFileStatus == null)
            {
                return false;
            }

            return true;
        }
    }
}
