using calvaTra.Updating.Commands;
using calvaTra.Updating.Synchronization;
using garviNix.cysaRel;
using garviNix.Localisation;

namespace calvaTra.Support.ViewModels
{
    /// <summary>
    /// Synchronisation of the product files in one direction between the local product folder and a
    /// shared folder (SyncProductFilesCommand with the SyncData).
    /// </summary>
    public class SyncProFilesUCVM : SupportToolUCVM
    {
        public SyncData SyncData { get; }
        public SyncProductFilesCommand SyncProductFilesCommand { get; } = new SyncProductFilesCommand();
        public GetSourceDirPathCommand GetSourceDirPathCommand { get; } = new GetSourceDirPathCommand();

        public SyncProFilesUCVM(AppInfo appInfo, SyncMode syncMode)
        {
            // Only the product and the direction are set here. Both folders start empty.
            SyncData = new SyncData { AppInfo = appInfo, SyncMode = syncMode };
        }

        public override string Title
        {
            get
            {
                // Every mode but LocalToRemote, Unknown included, is shown as a copy from the
                // shared folder.
                return SyncData.SyncMode == SyncMode.LocalToRemote
                    ? Localisation.Translate("|Copy the product files to a shared folder|")
                    : Localisation.Translate("|Copy the product files from a shared folder|");
            }
        }

        public override string Description
        {
            get
            {
                return SyncData.SyncMode == SyncMode.LocalToRemote
                    ? Localisation.Translate("|The files of the local product folder replace those of the shared folder.|")
                    : Localisation.Translate("|The files of the shared folder replace those of the local product folder.|");
            }
        }
    }
}
