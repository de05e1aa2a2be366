using calvaTra.Updating.Commands;
using garviNix.cysaRel;
using garviNix.Localisation;

namespace calvaTra.Support.ViewModels
{
    /// <summary>
    /// Update of the product to its newest version (UpdateCommand with the product's AppInfo).
    /// </summary>
    public class UpdateUCVM : SupportToolUCVM
    {
        public AppInfo AppInfo { get; }
        public UpdateCommand UpdateCommand { get; } = new UpdateCommand();

        public UpdateUCVM(AppInfo appInfo)
        {
            AppInfo = appInfo;
        }

        public override string Title
        {
            get { return Localisation.Translate("|Update|"); }
        }

        public override string Description
        {
            get { return Localisation.Translate("|Looks for a new version of the product and installs it.|"); }
        }
    }
}
