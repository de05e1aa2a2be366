using System;
using System.Collections;
using System.IO;
using System.Net;

namespace zenraVio.Applications
{
    /// <summary>
    /// The product's copy under ProductManager.ProductsRootDirectoryPath: one folder per product
    /// holding the product's display-name file, fetched from the product's folder on the web site;
    /// 042 lists the products from these copies when there is no Internet.
    /// </summary>
    public partial class WebProduct
    {
        /// <summary>
        /// The product kept in the folder: named after the folder, with the display name the
        /// folder's file holds. Without that file the name is empty.
        /// </summary>
        public WebProduct(string strDir)
            : this(0, ReadConfigFile(strDir) == null ? "" : Path.GetFileName(strDir.TrimEnd('\\', '/')),
                   ReadConfigFile(strDir) ?? "", false, "", true, new Hashtable(), null)
        {
        }

        /// <summary>
        /// Path of the product's file in its local folder. With bFromWeb it is first downloaded
        /// from the product's folder on the web site; a failed download leaves no file there.
        /// </summary>
        public string GetConfigFilePathFromWebSite(bool bFromWeb)
        {
            string strDir = ProductManager.Instance.ProductsRootDirectoryPath + "\\" + Name;
            string strFilePath = strDir + "\\" + ProductManager.Instance.ProductDisplayNameFileName;

            if (!bFromWeb || WebFolder == null || string.IsNullOrEmpty(WebFolder.HTTPPath))
                return strFilePath;

            try
            {
                Directory.CreateDirectory(strDir);
                using (WebClient client = new WebClient())
                {
                    client.Credentials = new NetworkCredential(Build.getName(), Build.getBuild(), "");
                    client.DownloadFile(WebFolder.HTTPPath.TrimEnd('/') + "/" + ProductManager.Instance.ProductDisplayNameFileName, strFilePath);
                }
            }
            catch (Exception)
            {
                if (File.Exists(strFilePath))
                    File.Delete(strFilePath);
            }

            return strFilePath;
        }

        private static string ReadConfigFile(string strDir)
        {
            string strFilePath = strDir + "\\" + ProductManager.Instance.ProductDisplayNameFileName;
            return File.Exists(strFilePath) ? File.ReadAllText(strFilePath).Trim() : null;
        }
    }

    public partial class ProductManager
    {
        /// <summary>
        /// Folder with the local copies of the web products (see WebProduct.GetConfigFilePathFromWebSite).
        /// </summary>
        public string ProductsRootDirectoryPath
        {
            get { return GarviNixProgramDataDirPath + "\\Products"; }
        }
    }
}
