using Newtonsoft.Json;
using System;
using System.IO;

namespace zenraVio.Applications
{
    /// <summary>
    /// Reads and writes a product folder's ProductSettings (installation mode, shared files
    /// folder), kept as JSON in the product folder.
    /// </summary>
    public class ProductSettingsManager
    {
        public static ProductSettingsManager Instance { get; } = new ProductSettingsManager();

        private ProductSettingsManager() { }

        public string ProductSettingsFileName
        {
            get { return "ProductSettings.json"; }
        }

        /// <summary>
        /// The licence manager program in a version's NetAC folder, which 042 closes while it
        /// updates that folder and starts again afterwards.
        /// </summary>
        public string CysaRelManagerExeName
        {
            get { return "cysaRelManager.exe"; }
        }

        /// <summary>
        /// Default settings when the folder has no settings file; null when the file can't be read.
        /// </summary>
        public ProductSettings GetProductSettingsFromDir(string strDirPath)
        {
            string strFilePath = strDirPath + "\\" + ProductSettingsFileName;
            if (!File.Exists(strFilePath))
                return new ProductSettings();

            try
            {
                return JsonConvert.DeserializeObject<ProductSettings>(File.ReadAllText(strFilePath));
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool SaveProductSettings(ProductSettings productSettings, string strDirPath, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (productSettings == null || !Directory.Exists(strDirPath))
            {
                strReturnMsg = string.Format(Translator.TM("|The product settings could not be saved in the '{0}' directory.|"), strDirPath);
                return false;
            }

            try
            {
                File.WriteAllText(strDirPath + "\\" + ProductSettingsFileName, JsonConvert.SerializeObject(productSettings, Formatting.Indented));
                return true;
            }
            catch (Exception ex)
            {
                strReturnMsg = ex.Message;
                return false;
            }
        }

        public bool IsGalvatecMakeServerInstallationMode(string strInstallPath)
        {
            ProductSettings productSettings = GetProductSettingsFromDir(strInstallPath);
            return productSettings != null && productSettings.InstallationMode == zenraVio.Setup.InstallationMode.Server;
        }
    }
}
