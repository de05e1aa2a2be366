using calvaTra.Licensing;
using garviNix.Localisation;

namespace calvaTra.Support.ViewModels
{
    /// <summary>
    /// Licence state of the product: a user version needs a valid security passport on this machine
    /// (LicensingManager asks the licence service).
    /// </summary>
    public class LicensingUCVM : SupportToolUCVM
    {
        public AppLicensingData AppLicensingData { get; }

        public LicensingUCVM(AppLicensingData appLicensingData)
        {
            AppLicensingData = appLicensingData;
        }

        public override string Title
        {
            get { return Localisation.Translate("|Licensing|"); }
        }

        public override string Description
        {
            get { return Localisation.Translate("|Information about the license of the product.|"); }
        }

        public string LicenseStatusMsg
        {
            get
            {
                return LicensingManager.Instance.IsUserVersion()
                    ? Localisation.Translate("|The product has a valid license.|")
                    : Localisation.Translate("|There is no valid license for the product.|");
            }
        }
    }
}
