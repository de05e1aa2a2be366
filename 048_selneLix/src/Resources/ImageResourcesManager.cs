using zenraVio;
using System.IO;
using System.Reflection;
using System.Windows.Media.Imaging;

namespace selneLix.Resources
{
    /// <summary>
    /// Singleton that loads images embedded as manifest resources in the executing assembly.
    /// </summary>
    public class ImageResourcesManager
    {
        #region Private Members

        string m_strGarvinixIconName = "garvinix.ico";

        #endregion

        #region Construction

        /// <summary>
        /// Creates the singleton ImageResourcesManager.
        /// This must be a one-line static constructor to enable lazy init.
        /// </summary>
        static ImageResourcesManager() { Instance = new ImageResourcesManager(); }
        private ImageResourcesManager() { }

        #endregion Construction

        #region Public Members

        /// <summary>
        /// Returns the BitmapFrame from a Resource Stream according to the mentioned Image Name
        /// </summary>
        /// <param name="strImageName">Name of the Image</param>
        /// <returns>BitmapFrame</returns>
        public BitmapFrame GetBitmapFrame(string strImageName)
        {
            // Returns null rather than throwing for an empty name or a missing resource, so
            // callers must handle null.
            if (string.IsNullOrEmpty(strImageName))
                return null;

            var assembly = Assembly.GetExecutingAssembly();

            if (assembly == null)
                return null;

            var imageManagerType = typeof(ImageResourcesManager);
            
            if (imageManagerType == null)
                return null;

            var strNameSpace = imageManagerType.Namespace;

            if (string.IsNullOrEmpty(strNameSpace))
                return null;

            // Resource names are built as namespace, image folder and file name joined by dots. If
            // ImagesDirectoryName were "Images", "reinstall.png" would resolve to
            // "selneLix.Resources.Images.reinstall.png". Names are case-sensitive.
            string strResourceName = strNameSpace + "." + CDownloadLocationManager.Instance.ImagesDirectoryName + "." + strImageName;

            Stream stream = assembly.GetManifestResourceStream(strResourceName);

            if (stream == null)
                return null;

            // The stream is not disposed here, because a frame created with the default cache
            // option may still read from it.
            return BitmapFrame.Create(stream);
        }

        public BitmapFrame GetGarvinixIcon()
        {
            return GetBitmapFrame(m_strGarvinixIconName);
        }

        /// <summary>
        /// The icon of a platform ("ACA.ico", "RVT.ico", ...); null for a platform without one.
        /// </summary>
        public BitmapFrame GetPlatformIcon(garviNix.cysaRel.PlatformType platformType)
        {
            return GetBitmapFrame(platformType.ToString() + ".ico");
        }

        #endregion Public Members

        #region Public Properties

        /// <summary>
        /// Gets the singleton ImageResourcesManager.
        /// </summary>
        public static ImageResourcesManager Instance { get; }

        #endregion
    }
}
