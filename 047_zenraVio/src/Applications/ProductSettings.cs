/*
 * Holds a product's installation mode, starting as Unknown, and a shared files directory path,
 * starting empty.
 */
using NorraNiaObj = zenraVio.Setup;

namespace zenraVio.Applications
{
    public class ProductSettings
    {
        public NorraNiaObj.InstallationMode InstallationMode { get; set; } = NorraNiaObj.InstallationMode.Unknown;

        public string SharedFilesDirectoryPath { get; set; } = "";
    }
}
