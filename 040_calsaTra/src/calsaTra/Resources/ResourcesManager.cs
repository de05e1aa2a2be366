/*
 * Maps a platform code to one of the program's embedded .ico resources and loads it as a WPF
 * ImageSource through ImagesManager, using one shared instance.
 */
using zenraVio.Assemblies;
using zenraVio.Images;
using System;
using System.Reflection;
using System.Windows.Media;

namespace calsaTra.Resources
{
    public class ResourcesManager
    {
        /// <summary>
        /// Created once when the type loads; the private constructor keeps this the only instance.
        /// </summary>
        public static ResourcesManager Instance { get; private set; } = new ResourcesManager();

        private ResourcesManager()
        {
        }

        /// <summary>
        /// Namespace prefix of the embedded icons; each icon name below is appended to it after a
        /// dot.
        /// </summary>
        private string SupportToolsImagesResourcePath = "calsaTra.Resources";

        private string garviNixIconName = "calsaTraACARes.ico";
        private string galvatecComponentsIconName = "calsaTraCOMRes.ico";
        private string galvatecOnReviticonName = "calsaTraRVTRes.ico";
        private string galvatecProductionControllerIconName = "calsaTraMAKRes.ico";
        private string galvatecViewIconName = "calsaTraVIERes.ico";

        /// <summary>
        /// Returns null for an empty or unknown code. Codes compare without regard to case, so
        /// "rvt" with either flag value yields "calsaTra.Resources.calsaTraRVTRes.ico", and "ACA"
        /// yields the components icon only when bIsGalvatecComponents is true.
        /// </summary>
        public ImageSource GetPlatformIcon(string strPlatformCode, bool bIsGalvatecComponents)
        {
            if (String.IsNullOrEmpty(strPlatformCode))
                return null;

            Assembly asm = Assembly.GetExecutingAssembly();
            // Embedded resource names are the namespace path plus "." and the file name, for
            // example "calsaTra.Resources.calsaTraMAKRes.ico".
            string uri = SupportToolsImagesResourcePath + ".";
            // "ACA" has two icons, chosen by bIsGalvatecComponents; the other codes ignore that
            // flag.
            if (String.Compare(strPlatformCode, "ACA", true) == 0 && !bIsGalvatecComponents)
                uri += garviNixIconName;
            else if (String.Compare(strPlatformCode, "ACA", true) == 0 & bIsGalvatecComponents)
                uri += galvatecComponentsIconName;
            else if (String.Compare(strPlatformCode, "RVT", true) == 0)
                uri += galvatecOnReviticonName;
            else if (String.Compare(strPlatformCode, "MAK", true) == 0)
                uri += galvatecProductionControllerIconName;
            else if (String.Compare(strPlatformCode, "VIE", true) == 0)
                uri += galvatecViewIconName;
            else
                return null;
            
            return ImagesManager.Instance.GetIconFromAssemblyResourceAsImageSource(asm, uri);
        }
    }
}
