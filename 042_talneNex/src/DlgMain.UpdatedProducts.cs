/*
 * Fills the main dialog's product combo box and starts automatic updates from either a local
 * server directory or the web product list. GetUpdatedProductsBasedOnWebSite builds a table of web
 * products, keyed by name, whose config file exists on disk, and AddUpdatedProductsBasedOnWebSite
 * adds that table to the combo box. The two AutoUpdate methods go ahead only when the product is
 * already in the combo box and both it and a sub-version can be selected; then they call
 * ReviewAndDownloadNewTalneNex. Each populate method first calls InitializeFields to reset the
 * dialog's product, version, download and progress state.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Updating;

// Importing necessary namespaces for file operations, threading, UI, and library functions
namespace talneNex
{
    public partial class DlgMain : Form
    {
        // Method to handle updates from local server
        private void AutoUpdateFromLocalServer(string strLocalServerPath)
        {
            if (!Directory.Exists(strLocalServerPath))
            {
                return;
            }

            // The product must be found on the server and also be one of the combo box items,
            // which means a populate method has to have run before this one.
            LocalServerProduct lspTalneNex = ProductManager.Instance.GetLocalServerProduct(ProductManager.Instance.TalneNexProductName, strLocalServerPath);
            if (lspTalneNex == null || !m_cbProduct.Items.Contains(lspTalneNex))
            {
                return;
            }

            // Because of short-circuit evaluation, the sub-version is selected only after the
            // product selection succeeds.
            if (!SelectProductInComboBox(lspTalneNex) || !SelectCPSubVersionInComboBox())
            {
                return;
            }

            // For the local server path all three flags are passed as true, while the web path
            // passes the product's own UntestedServiceReleaseUser, BetaUser and DevelopmentUser
            // values.
            ReviewAndDownloadNewTalneNex(true, true, true);
        }

        // Method for automatic updates based on GALVATEC website
        private void AutoUpdateFromGalvatecWebSite(WebProduct wpTalneNex)
        {
            // With an empty combo box there is nothing to select, so the method leaves before it
            // searches.
            if (wpTalneNex == null || GetNumberOfProductsInComboBox() == 0)
            {
                return;
            }

            if (!ExistsProductInComboBox(wpTalneNex))
            {
                return;
            }

            if (!SelectProductInComboBox(wpTalneNex) || !SelectCPSubVersionInComboBox())
            {
                return;
            }

            ReviewAndDownloadNewTalneNex(wpTalneNex.UntestedServiceReleaseUser, wpTalneNex.BetaUser, wpTalneNex.DevelopmentUser);
        }

        // Initialize fields and UI components
        private void InitializeFields()
        {
            EnableDownloadInformationGroup(true);
            InitializeProducts();
            ClearVersionToUpdateItems();
            ClearDownloadLocationItems();
            SetProductPath("");
            SetProductVersion("");
            ClearZipDownloadList();
            ResetProgressBar();
            SetTimeToDownAllFilesMsg("");
            EnableClose(true);
        }

        /// <summary>
        /// Returns null only when the machine is offline and the products root has no
        /// subdirectories. Otherwise it returns a table, which may be empty.
        /// </summary>
        private async Task<Hashtable> GetUpdatedProductsBasedOnWebSite()
        {
            InitializeFields();

            if (CDownloadLocationManager.IsInternetAvailable)
            {
                Hashtable webProductsTable = new Hashtable();
                // When the machine is online, candidates come from the product manager's web
                // product list.
                foreach (WebProduct wp in ProductManager.Instance.GetWebProducts(true).Values)
                {
                    if (wp == null)
                    {
                        continue;
                    }

                    string strConfigFilePathFromWebDir = wp.GetConfigFilePathFromWebSite(true);
                    if (File.Exists(strConfigFilePathFromWebDir))
                    {
                        // Entries are keyed by Name, so a later product with the same name
                        // replaces an earlier one.
                        webProductsTable[wp.Name] = wp;
                    }
                }
                    
                return webProductsTable;
            }
            else
            {
                // When the machine is offline, each top-level directory under the products root is
                // treated as a product.
                string strConfigDir = ProductManager.Instance.ProductsRootDirectoryPath;
                string[] strDirs = Directory.GetDirectories(strConfigDir, "*", SearchOption.TopDirectoryOnly);
                if (strDirs.Length == 0)
                {
                    return null;
                }

                Hashtable webProductsTable = new Hashtable();
                foreach (string strDir in strDirs)
                {
                    WebProduct wp = new WebProduct(strDir);
                    // Directories that give a product with an empty name are skipped.
                    if (wp.Name.Equals(string.Empty))
                    {
                        continue;
                    }

                    string strConfigFilePathFromWebDir = wp.GetConfigFilePathFromWebSite(false);
                    if (File.Exists(strConfigFilePathFromWebDir))
                    {
                        webProductsTable[wp.Name] = wp;
                    }
                }
                return webProductsTable;                
            }
        }

        // Method to add updated products based on web site to the combobox
        private void AddUpdatedProductsBasedOnWebSite(Hashtable htUpdatedWebProducts)
        {
            InitializeFields();

            // Both a null table and an empty table leave the dialog in its freshly initialized
            // state.
            if (htUpdatedWebProducts == null)
                return;

            if (htUpdatedWebProducts.Count == 0)
                return;

            foreach (WebProduct wp in htUpdatedWebProducts.Values)
            {
                if (wp == null)
                    continue;

                AddProductToComboBox(wp);
            }
        }

        // Method to add all Products based on GALVATEC web site
        private void AddAllProductsBasedOnHsbWebSite()
        {
            InitializeFields();
            
            // Unlike the updated-products path, every web product is added here, with no check
            // that its config file exists.
            Hashtable wpUpdates = ProductManager.Instance.GetWebProducts(true);
            if (wpUpdates == null || wpUpdates.Count == 0)
                return;

            foreach (WebProduct wp in wpUpdates.Values)
            {
                if (wp == null)
                    continue;

                AddProductToComboBox(wp);
            }
        }

        // Method to add updated products based on local server to the combobox
        private void AddUpdatedProductsBasedOnLocalServer(string strLocalServerPath)
        {
            InitializeFields();

            // A null result adds nothing, but the fields have already been reset.
            Hashtable lspUpdates = ProductManager.Instance.GetUpdatedLocalServerProducts(strLocalServerPath);
            if (lspUpdates == null)
                return;

            foreach (LocalServerProduct lsp in lspUpdates.Values)
            {
                if (lsp == null)
                    continue;

                AddProductToComboBox(lsp);
            }
        }

        // Method to define and create the local download directory
        private void DefineLocalDownloadDirectory()
        {
            // The field is set even if the directory later can't be created, so it always holds
            // the configured path.
            m_strZipFileLocationToDownloadedFiles = ProductUpdatesManager.Instance.LocalDownloadDirectoryPath;
            if (Directory.Exists(m_strZipFileLocationToDownloadedFiles))
                return;
                
            // Create download directory if it doesn't exists
            try
            {
                Directory.CreateDirectory(m_strZipFileLocationToDownloadedFiles);
                // The attributes are set only after a check that the directory now exists.
                if (Directory.Exists(m_strZipFileLocationToDownloadedFiles))
                {
                    zenraVio.Utilities.SetFileAttributesToDirectory(m_strZipFileLocationToDownloadedFiles, FileAttributes.Normal);
                }
            }
            catch (Exception ex)
            {
                // A failure to create the directory is shown to the user as an error message and
                // is not thrown further.
                MessageManager.ShowMessage(Application.ProductName, messageType.Error, ex.Message);
            }
        }

        // Override Dispose method to ensure proper cleanup when the form is closed
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                // Dispose of the components container if it exists
                components.Dispose();
            }
            // Call the base class Dispose method
            base.Dispose(disposing);
        }
    }
}
