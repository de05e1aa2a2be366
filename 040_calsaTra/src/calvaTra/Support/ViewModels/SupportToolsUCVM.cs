using System;
using System.Windows;
using calvaTra.Licensing;
using calvaTra.Updating.Synchronization;
using garviNix.Localisation;

namespace calvaTra.Support.ViewModels
{
    /// <summary>
    /// The support tools of one product: licensing, update, and the synchronisation of the product
    /// files in both directions.
    /// </summary>
    public class SupportToolsUCVM
    {
        /// <summary>
        /// All three start collapsed. They show only once set to Visible.
        /// </summary>
        public Visibility MainMsgVisbility { get; set; } = Visibility.Collapsed;
        public Visibility DescriptionsVisbility { get; set; } = Visibility.Collapsed;
        public Visibility SeparatorsVisbility { get; set; } = Visibility.Collapsed;

        public LicensingUCVM LicensingUCVM { get; }
        public UpdateUCVM UpdateUCVM { get; }
        public SyncProFilesUCVM SyncProFilesFromLocalDirToRemoteDirUCVM { get; }
        public SyncProFilesUCVM SyncProFilesFromRemoteDirToLocalDirUCVM { get; }

        public SupportToolsUCVM(AppLicensingData appLicensingData)
        {
            LicensingUCVM = new LicensingUCVM(appLicensingData);
            // A null appLicensingData gives every tool a null AppInfo rather than throwing.
            UpdateUCVM = new UpdateUCVM(appLicensingData?.AppInfo);
            SyncProFilesFromLocalDirToRemoteDirUCVM = new SyncProFilesUCVM(appLicensingData?.AppInfo, SyncMode.LocalToRemote);
            SyncProFilesFromRemoteDirToLocalDirUCVM = new SyncProFilesUCVM(appLicensingData?.AppInfo, SyncMode.RemoteToLocal);
        }

        /// <summary>
        /// The components product of the ACA platform, which has its own icon.
        /// </summary>
        public bool IsGalvatecComponents
        {
            get
            {
                string strProductName = LicensingUCVM.AppLicensingData?.AppInfo?.ProductName;
                // Prefix match ignoring case. Any product name that begins with this text counts,
                // not only an exact match.
                return strProductName != null && strProductName.StartsWith("galvatecComponents", StringComparison.OrdinalIgnoreCase);
            }
        }

        public string MainMsg
        {
            get
            {
                // Without a product the placeholder is empty, since string.Format writes a null
                // argument as nothing.
                return string.Format(Localisation.Translate("|Support tools of '{0}'|"), LicensingUCVM.AppLicensingData?.AppInfo?.ProductDisplayName);
            }
        }
    }
}
