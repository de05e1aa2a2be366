/*
 * Finds product updates and customer zip files that need refreshing, downloads them in parallel
 * and unzips them into target folders. The single shared instance first builds the update list
 * (GetWebProductUpdates or GetGalvatecCustomerZipWebFilesToUpdate), which keys each ZipWebFile by
 * its HTTP path. DownloadZipWebFiles then fetches that dictionary into a freshly recreated
 * directory and returns the local files paired with their ZipWebFile. InstallFilesInParallel takes
 * that pairing and unzips the customer zip types, using GetTargetPathForCustomerZipFile and the
 * path helpers to pick each folder. Progress is reported only through caller-supplied callbacks,
 * with empty private methods as fallbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using zenraVio.Applications;
using zenraVio.Diagnostics;
using zenraVio.Files;
using zenraVio.Licensing;
using zenraVio.Packing;
using Application = System.Windows.Forms.Application;

namespace zenraVio.Updating
{
    /// <summary>
    /// Used through the static Instance; the download folder paths are fixed once the object is
    /// built.
    /// </summary>
    public class ProductUpdatesManager
    {
        #region Variables
        private string m_strDownloadsFolderName = "Downloads";
        /// <summary>
        /// Set when the instance is built, so it is the startup folder plus a Downloads subfolder.
        /// </summary>
        private string m_strLocalDownloadDirectoryPath = Application.StartupPath + "\\" + "Downloads";


        // Objeto para manejar la actualizacion de los productos de Web.
        private static ProductUpdatesManager m_Instance;
        #endregion

        #region Properties

        /// <summary>
        /// Filled by the static constructor before any member is first used, so it never returns
        /// null.
        /// </summary>
        public static ProductUpdatesManager Instance
        {
            get { return m_Instance; }
        }



        public string LocalDownloadDirectoryPath
        {
            get
            {
                return m_strLocalDownloadDirectoryPath;
            }
        }
        #endregion

        #region Constructors

        static ProductUpdatesManager()
        {
            m_Instance = new ProductUpdatesManager();
        }

        #endregion

        #region Update Web files Methods

        /// <summary>
        /// Returns an empty list, never null, when the license id is negative or no update entries
        /// remain after filtering. A product is listed only when its table value is a WebProduct
        /// and a matching customer product is found for that entry's own license id; the
        /// strLicenseId argument itself is only checked for sign. The password is passed unchanged
        /// into every WebProductUpdate.
        /// </summary>
        public List<WebProductUpdate> GetWebProductUpdates(List<string> lstProductNamesToFilter, int iLicenseId, string strPassword, bool bSerializeNewData)
        {
            List<WebProductUpdate> lstWebProductUpdates = new List<WebProductUpdate>();

            if (iLicenseId < 0)
            {
                return lstWebProductUpdates;
            }

            Hashtable htWebProductsUpdates = ProductManager.Instance.GetUpdatedWebProductsForCurrentMachine(false, bSerializeNewData);

            if (htWebProductsUpdates == null)
            {
                return lstWebProductUpdates;
            }

            // A null or empty filter list keeps every product in the table.
            if (lstProductNamesToFilter != null && lstProductNamesToFilter.Count > 0)
            {
                // Recuperar solo los productos que tiene esta licencia.
                htWebProductsUpdates = ProductManager.Instance.FilterWebProductUpdatesByProductNames(htWebProductsUpdates, lstProductNamesToFilter);
            }

            // The filter step may return null or an empty table, so the check is repeated here.
            if (htWebProductsUpdates == null || htWebProductsUpdates.Count == 0)
            {
                return lstWebProductUpdates;
            }

            foreach (ProductLicenseReference productLicenseReference in htWebProductsUpdates.Keys)
            {
                if (productLicenseReference != null && htWebProductsUpdates[productLicenseReference] is WebProduct)
                {
                    WebProduct webProduct = (WebProduct)htWebProductsUpdates[productLicenseReference];
                    // The license id comes from each key, not from the iLicenseId argument, so
                    // entries under different licenses keep their own ids.
                    CustomerProduct customerProduct = ProductManager.Instance.GetCustomerProductBasedOnHsbWebSite(webProduct.ProductId, productLicenseReference.LicenseId, false, false);

                    if (customerProduct != null)
                    {
                        WebProductUpdate webProductUpdate = new WebProductUpdate(webProduct, customerProduct, productLicenseReference.LicenseId, strPassword);
                        lstWebProductUpdates.Add(webProductUpdate);
                    }
                }
            }

            return lstWebProductUpdates;
        }

        /// <summary>
        /// Returns null and sets strReturnMsg when the data is missing, incomplete or the product
        /// lookup fails; on success the message is left as the lookup set it.
        /// </summary>
        public WebProductUpdateLite GetWebProductUpdateWithoutPermissionControls(UpdateData updateData, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (updateData == null)
            {
                strReturnMsg = Translator.TM("|There is no data to update.|");
                return null;
            }

            if (!updateData.IsDataValid)
            {
                // The invalid case adds the data's own values after two line breaks so the user
                // can see what is missing.
                strReturnMsg = Translator.TM("|The information to update is incomplete.|") + "\n\n" + updateData.GetValues();
                return null;
            }

            strReturnMsg = "";
            WebProduct webProduct = ProductManager.Instance.GetWebProductByLicenseWithoutFingerprintsCheck(updateData.ProductName, updateData.LicenseId, ref strReturnMsg);
            
            if (webProduct == null)
            {
                // Any message the lookup wrote through its ref argument is replaced here by the
                // permission message.
                strReturnMsg = Translator.TM("|The Web Product information could not be gotten because you do not have the correct Maintenance Permissions.|");
                return null;
            }

            return new WebProductUpdateLite(webProduct, updateData);
        }

        /// <summary>
        /// Builds one ZipWebFile per usable customer file, keyed by HTTP path with case-insensitive
        /// comparison; if two files share a path only the first is kept. In UpdateAll mode every
        /// usable file is taken, otherwise a file is skipped when its local target folder holds
        /// newer content. An empty or null input gives an empty dictionary.
        /// </summary>
        public Dictionary<string, ZipWebFile> GetGalvatecCustomerZipWebFilesToUpdate(string strProductInstallPath, Dictionary<int, CustomerFile> dicCustomerFiles, UpdateMode updateMode)
        {
            Dictionary<string, ZipWebFile> dicZipWebFiles = new Dictionary<string, ZipWebFile>(StringComparer.InvariantCultureIgnoreCase);

            if (dicCustomerFiles == null || dicCustomerFiles.Count == 0)
            {
                return dicZipWebFiles;
            }

            ZipType zipType = ZipType.Unknown;
            ZipFileType zipFileType = null;

            // The zip file type stored under key 1, when the table holds it, is shared by every
            // ZipFile built below; otherwise they get null.
            if (ZipFileType.ZipFileTypes != null && ZipFileType.ZipFileTypes.ContainsKey(1))
            {
                zipFileType = ZipFileType.ZipFileTypes[1];
            }

            string strFileNameWithoutExt = "";
            string strTargetDirPath = "";

            foreach (CustomerFile customerFile in dicCustomerFiles.Values)
            {
                strFileNameWithoutExt = "";

                // Entries without an associated file reference or file type are skipped silently.
                if (customerFile == null || customerFile.FileRefAssociated == null || customerFile.FileRefAssociated.FileTypeAssociated == null)
                {
                    continue;
                }

                WebFile webFile = new WebFile(new WebFolder(customerFile.FileRefAssociated.FTPFolderPath, customerFile.FileRefAssociated.HttpFolderPath, customerFile.FileRefAssociated.WebFolderName),
                    customerFile.FileRefAssociated.Name, customerFile.FileRefAssociated.Name, customerFile.FileRefAssociated.Description,
                    customerFile.FileRefAssociated.LastWriteTime, customerFile.FileRefAssociated.SizeInKB);
                zipType = ZipFileManager.GetZipFileType(customerFile.FileRefAssociated.FileTypeAssociated.Id);

                // Replace removes every ".zip" occurrence in the name and is case-sensitive, so
                // "A.ZIP" stays unchanged.
                strFileNameWithoutExt = customerFile.FileRefAssociated.Name.Replace(".zip", "");
                ZipFile zf = new ZipFile(-1, customerFile.FileRefAssociated.Name, customerFile.FileRefAssociated.LastWriteTime, "0", zipType,
                    customerFile.FileRefAssociated.SizeInBytes, zipFileType, false, strFileNameWithoutExt);

                if (updateMode != UpdateMode.UpdateAll)
                {
                    strTargetDirPath = "";

                    // Chequear con versión actual.
                    if (zipType != ZipType.CustomerFile)
                    {
                        strTargetDirPath = GetTargetPathForCustomerZipFile(customerFile.FileRefAssociated.Name, zipType, strProductInstallPath);
                    }

                    // Converting null gives DateTime.MinValue, so a file with no existing target
                    // folder is always included.
                    DateTime dtLocalDate = Convert.ToDateTime(null);

                    if (Directory.Exists(strTargetDirPath))
                    {
                        // The newest local file date is moved 180 minutes later before comparing.
                        // Example: newest local file at 10:00 becomes 13:00; a web file modified
                        // at 12:00 is skipped, one modified at 14:00 is included.
                        dtLocalDate = Utilities.GetDateOfLastFileUpdatedInFolder(strTargetDirPath, true).AddMinutes(180);
                    }

                    if (dtLocalDate > webFile.LastModifyDate)
                    {
                        // No es necesario actualizar este archivo.
                        continue;
                    }
                }
                
                ZipWebFile zwf = new ZipWebFile(webFile, zf);

                if (!dicZipWebFiles.ContainsKey(zwf.HTTPPath))
                {
                    dicZipWebFiles.Add(zwf.HTTPPath, zwf);
                }
            }

            return dicZipWebFiles;
        }

        /// <summary>
        /// Shorthand that uses the only-new-information mode, so folder dates decide what is
        /// included.
        /// </summary>
        public Dictionary<string, ZipWebFile> GetGalvatecCustomerZipWebFilesToUpdate(Dictionary<int, CustomerFile> dicCustomerFiles, string strProductInstallPath)
        {
            return GetGalvatecCustomerZipWebFilesToUpdate(strProductInstallPath, dicCustomerFiles, UpdateMode.UpdateOnlyNewInformation);
        }

        /// <summary>
        /// Empty fallback used when DownloadZipWebFiles gets no detail callback.
        /// </summary>
        private void SendDetailMsg(string strMsg)
        {
        }

        private void SendSecondaryMsg(string strMsg)
        {
        }

        private void SendProcessProgress(double dValue)
        {
        }

        /// <summary>
        /// Gives LocalApplicationData\&lt;GarviNix directory&gt;\&lt;TalneNex
        /// product&gt;\&lt;product name&gt;\Downloads, or "" when the name is null or empty.
        /// </summary>
        public string GetLocalUserDownloadDirectoryPath(string strProductName)
        {
            if (string.IsNullOrEmpty(strProductName))
            {
                return "";
            }
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + ProductManager.Instance.GarviNixDirectoryName + "\\" + ProductManager.Instance.TalneNexProductName + "\\" +
                strProductName + "\\" + m_strDownloadsFolderName;
        }

        public string GetLocalUserDownloadDirectoryPath(Product product)
        {
            if (product == null)
            {
                return "";
            }
            return GetLocalUserDownloadDirectoryPath(product.Name);
        }

        /// <summary>
        /// Drops the last four characters as the extension and, when the uppercase name begins with
        /// the fixed prefix, also drops the prefix by its configured length. Example: "Plan.zip"
        /// becomes "Plan". A null name throws at Length.
        /// </summary>
        public string GetFileNameWithoutGalvatecPrefixAndExt(string strZipFileName)
        {
            if (strZipFileName.Length < 4)
            {
                return "";
            }

            if (!strZipFileName.ToUpper().StartsWith("GALVATEC_"))
            {
                return strZipFileName.Substring(0, strZipFileName.Length - 4);
            }
            else
            {
                return strZipFileName.Substring(ZipFileManager.GalvatecZipFilePrefixName.Length,
                    strZipFileName.Length - ZipFileManager.GalvatecZipFilePrefixName.Length - 4);
            }
        }

        /// <summary>
        /// Times one synchronous page download and divides its byte count by the elapsed seconds.
        /// Example: 524288 bytes in 0.5 s is 1048576 B/s, which on 4 processors returns 4 * 1048576
        /// / 1024 / 1024 = 4.
        /// </summary>
        public double GetMBsPerSecondEstimatedBandwidth()
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Reset();
            stopwatch.Start();
            WebClient client = new WebClient();
            byte[] dataTest = client.DownloadData("http://www.cnn.com");
            stopwatch.Stop();

            double dElapsedTime = stopwatch.Elapsed.TotalSeconds;
            double dBytesPerSecond = dataTest.Count() / dElapsedTime;
            double dKBsPerSecond = dBytesPerSecond / 1024;
            // The byte rate is multiplied by the processor count, which is the same number of
            // parallel workers the download method uses.
            double dMBsPerSecond = Environment.ProcessorCount * dBytesPerSecond / 1024 / 1024;

            return dMBsPerSecond;
        }

        /// <summary>
        /// Descarga los archivos haciendo la descarga de la informacion en paralelo para acelerar la descarga.
        /// </summary>
        public bool DownloadZipWebFiles(Dictionary<string, ZipWebFile> dicZipWebFiles, string strDownloadDirectoryPath,
            Action<double> sendProcessProgress, Action<string> sendSecondaryMsg,
            Action<string> sendDetailMsg, ref Dictionary<FileInfo, ZipWebFile> dicDownloadedFiles)
        {
            string strMsg = "";
            // The out dictionary is replaced up front, so on any false return the caller holds an
            // empty dictionary, not the one passed in.
            dicDownloadedFiles = new Dictionary<FileInfo, ZipWebFile>();

            // Nothing to fetch counts as success, and in that case the directory is neither
            // deleted nor created.
            if (dicZipWebFiles == null || dicZipWebFiles.Count == 0)
            {
                return true;
            }

            if (string.IsNullOrEmpty(strDownloadDirectoryPath))
            {
                return false;
            }

            // Missing callbacks are swapped for the empty private methods, so the body can call
            // them without null checks.
            if (sendSecondaryMsg == null)
            {
                sendSecondaryMsg = SendSecondaryMsg;
            }

            if (sendDetailMsg == null)
            {
                sendDetailMsg = SendDetailMsg;
            }

            if (sendProcessProgress == null)
            {
                sendProcessProgress = SendProcessProgress;
            }

            strMsg = string.Format(Translator.TM(" - |Deleting download directory: {0}.|"), strDownloadDirectoryPath);
            sendDetailMsg(strMsg);

            // The whole directory is removed first, so files from a previous run never remain in
            // the result.
            if (Directory.Exists(strDownloadDirectoryPath))
            {
                Utilities.DeleteDirectoryWithNotifications(strDownloadDirectoryPath, DeleteFileMode.ForceToDeleteFileInAnyCase);
            }

            strMsg = string.Format(Translator.TM(" - |Creating download directory: {0}.|"), strDownloadDirectoryPath);
            sendDetailMsg(strMsg);

            Directory.CreateDirectory(strDownloadDirectoryPath);
            // Working copy of the files still to fetch; successful downloads are removed from it,
            // and whatever remains after the retry passes means failure.
            Dictionary<string, ZipWebFile> dicTempNotDownloadedFiles = dicZipWebFiles.ToDictionary(e => e.Key, e => e.Value);
            double dZipWebFilesSizeInMBToDownload = ZipWebFile.GetZipWebFilesSizeInMB(dicZipWebFiles);

            sendDetailMsg(Translator.TM($" - |# of zip files to download: {dicZipWebFiles.Count}|"));
            sendDetailMsg(Translator.TM($" - |Zip files size to download in MB: {dZipWebFilesSizeInMBToDownload}|"));

            Dictionary<FileInfo, ZipWebFile> dicTempDownloadedFiles = new Dictionary<FileInfo, ZipWebFile>();

            // Total passes over the pending files, including the first one.
            int iMaxRetriesAllowedToDownload = 3;
            // Checksums are fetched once, using the HTTP path of the first entry in the
            // dictionary; they are only checked against Product zips.
            var lstFileChecksums = FilesManager.Instance.GetFileChecksums(dicZipWebFiles.Values.Cast<ZipWebFile>().ToList()[0].HTTPPath);

            Stopwatch stwtchFullDownload = new Stopwatch();
            stwtchFullDownload.Reset();
            stwtchFullDownload.Start();

            double dMBsDownloaded = 0;
            double dPercentageOfMBsDownloaded = 0;

            int iNumOfFilesDownloaded = 0;
            string strDownloadPerentage = "";
            string strElapsedTime = "";

            // Each pass retries only the files still pending; it stops when all are fetched or
            // after three passes.
            while (dicTempNotDownloadedFiles.Count != 0 && iMaxRetriesAllowedToDownload > 0)
            {
                // Descarga en paralelo.
                Parallel.ForEach(dicTempNotDownloadedFiles.Values.Cast<ZipWebFile>().ToList(),
                 new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount },
                          zwf =>
                          {
                              // Incomplete entries return without being removed from the pending
                              // set, so they are tried again in later passes and end up in the
                              // failure list.
                              if (zwf == null || zwf.ZipFileAssociated == null || zwf.WebPageAssociated == null)
                              {
                                  return;
                              }

                              string strLocalDir = "";
                              string strLocalFileName = "";

                              try
                              {
                                  if (!zwf.WebPageAssociated.Exists())
                                  {
                                      strMsg = string.Format(Translator.TM(" - |File: {0} not found in: {1}.|"), zwf.FileName, zwf.HTTPPath);
                                      sendDetailMsg(strMsg);
                                      return;
                                  }

                                  strMsg = string.Format(Translator.TM(" - |Downloading: {0} from: {1}.|"), zwf.FileName, zwf.HTTPPath);
                                  sendDetailMsg(strMsg);

                                  strLocalDir = strDownloadDirectoryPath + "\\" + zwf.ZipFileAssociated.ZipTypeAssociated.ToString();

                                  if (!Directory.Exists(strLocalDir))
                                  {
                                      Directory.CreateDirectory(strLocalDir);
                                  }

                                  strLocalFileName = strLocalDir + "\\" + zwf.FileName;

                                  var stopwatch = new Stopwatch();
                                  {
                                      stopwatch.Reset();
                                      stopwatch.Start();

                                      // A new client per file with a 30-minute timeout; the
                                      // response body is copied straight into the local file,
                                      // overwriting any earlier partial copy.
                                      var httpClient = new HttpClient();
                                      httpClient.Timeout = TimeSpan.FromMinutes(30);

                                      using (var stream = httpClient.GetAsync(zwf.HTTPPath).Result.Content.ReadAsStreamAsync().Result)
                                      using (var fileStream = File.Create(strLocalFileName))
                                      {
                                          stream.CopyTo(fileStream);
                                      }
                                      
                                      stopwatch.Stop();

                                      sendDetailMsg(Translator.TM($" - |File: {strLocalFileName} - Download Time: {stopwatch.Elapsed.TotalSeconds} scds.|"));
                                  }

                                  FileInfo fi = new FileInfo(strLocalFileName);
                                  bool bNeedRetry = false;
                                  string strRetryMsg = "";

                                  // The retry notice is added only while at least one more pass
                                  // remains after this one.
                                  if (iMaxRetriesAllowedToDownload > 1)
                                  {
                                      strRetryMsg = Translator.TM("|The app will retry to download the file again.|");
                                  }

                                  // A missing local file or, for Product zips only, a checksum
                                  // mismatch leaves the file pending for the next pass.
                                  if (!File.Exists(strLocalFileName))
                                  {
                                      bNeedRetry = true;
                                      strMsg = Translator.TM(" - |File: " + zwf.HTTPPath + " could not be downloaded.|") + (!string.IsNullOrEmpty(strRetryMsg) ? " " + strRetryMsg : "");
                                      sendDetailMsg(strMsg);
                                  }
                                  else if (zwf.ZipFileAssociated.ZipTypeAssociated == ZipType.Product &&
                                      lstFileChecksums != null && !FilesManager.Instance.IsFileChecksumValid(strLocalFileName, lstFileChecksums))
                                  {
                                      bNeedRetry = true;
                                      strMsg = Translator.TM(" - |Product file: " + zwf.HTTPPath + " had issues downloading.|") + (!string.IsNullOrEmpty(strRetryMsg) ? " " + strRetryMsg : "");
                                      sendDetailMsg(strMsg);
                                  }

                                  // The lock serializes the shared counters, the progress messages
                                  // and the callbacks across the parallel workers.
                                  if (!bNeedRetry)
                                  lock (dicTempDownloadedFiles)
                                  {
                                      iNumOfFilesDownloaded++;

                                      strMsg = string.Format(Translator.TM(" - |File: {0} downloaded.|"), zwf.HTTPPath);
                                      sendDetailMsg(strMsg);
                                      dMBsDownloaded += zwf.SizeInMB;

                                      sendDetailMsg(Translator.TM($"|{dMBsDownloaded} MB. downloaded.|"));

                                      // Progress is measured by size, not file count. Example: 50
                                      // MB done out of 200 MB gives 25.00 %.
                                      dPercentageOfMBsDownloaded = dMBsDownloaded / dZipWebFilesSizeInMBToDownload * 100;
                                      strDownloadPerentage = $"{dPercentageOfMBsDownloaded:0.00}";
                                      
                                      sendDetailMsg(Translator.TM("|" + strDownloadPerentage + " % of files downloaded.|"));

                                      strElapsedTime = stwtchFullDownload.Elapsed.ToString(@"m\:ss");
                                      sendDetailMsg(Translator.TM("|" + strElapsedTime + " running.|"));

                                      strMsg = strMsg =
                                          Translator.TM("|Download process advance: " + strDownloadPerentage + "%.|") + "\n" +
                                          Translator.TM($"|{iNumOfFilesDownloaded} of {dicZipWebFiles.Count} files downloaded.|") + "\n" +
                                          Translator.TM("|Elapsed time: " + strElapsedTime + ".|");

                                      sendSecondaryMsg(strMsg);
                                      sendProcessProgress(dPercentageOfMBsDownloaded);

                                      // The parallel downloads share both dictionaries.
                                      lock (dicTempDownloadedFiles)
                                      {
                                      dicTempDownloadedFiles.Add(fi, zwf);

                                      // Product zips are removed from the pending set by their
                                      // local file name, other zip types by HTTP path, matching
                                      // how their keys are looked up.
                                      if (zwf.ZipFileAssociated.ZipTypeAssociated == ZipType.Product)
                                      {
                                          // El id es el FileName.
                                          ZipWebFile.RemoveZipWebFileByKey(fi.Name, dicTempNotDownloadedFiles);
                                      }
                                      else
                                      {
                                          // El id es el Http Path. Ya es el id de los zip de los clientes.
                                          ZipWebFile.RemoveZipWebFileByKey(zwf.HTTPPath, dicTempNotDownloadedFiles);
                                      }
                                      }
                                  }
                              }
                              catch (Exception ex)
                              {
                                  // Any exception only reports the file and leaves it pending, so
                                  // one failed file does not stop the other workers.
                                  strMsg = string.Format(Translator.TM(" - |The file: {0} could not be downloaded because:{1}{2}.|"), zwf.HTTPPath, "\n\n", Utilities.GetExceptionMsg(ex));
                                  sendDetailMsg(strMsg);
                              }
                          });

                // The counter drops once per pass, not per file.
                iMaxRetriesAllowedToDownload--;

                if (dicTempNotDownloadedFiles.Count > 0 && iMaxRetriesAllowedToDownload > 0)
                {
                    // A ten-second pause before the next pass, skipped after the last pass and
                    // when nothing is left.
                    System.Threading.Thread.Sleep(10000);
                }
            }

            stwtchFullDownload.Stop();
            sendDetailMsg(Translator.TM($" - |{dicZipWebFiles.Count} files downloaded in parallel. {Environment.ProcessorCount} threads used to download files in parallel.|"));
            strElapsedTime = stwtchFullDownload.Elapsed.ToString(@"m\:ss");
            sendDetailMsg(Translator.TM($" - |Files download time in parallel: {strElapsedTime}.|"));

            // Average time per file is the total elapsed time divided by the number of files
            // requested, including those that failed.
            strElapsedTime = TimeSpan.FromSeconds(stwtchFullDownload.Elapsed.TotalSeconds / dicZipWebFiles.Count).ToString(@"m\:ss");
            sendDetailMsg(Translator.TM($" - |Download time average per file: {strElapsedTime}.|"));

            // Verificar si se puedo descargar todo, Ftp en algunos casos impide descargar ciertos archivos por problemas de permisos.
            if (dicTempNotDownloadedFiles.Count != 0)
            {
                strMsg = string.Format(Translator.TM(" - |Some of the files couldn't be downloaded properly, please check it with IT to ensure that you have all the permissions to download the files.|"));
                strMsg += "\n";

                foreach (var zwfEntry in dicTempNotDownloadedFiles)
                {
                    strMsg = strMsg + ("\n\t- " + zwfEntry.Key.ToString());
                }

                sendDetailMsg(strMsg);

                return false;
            }

            strMsg = Translator.TM(" - |Download files process finished successfully.|");
            sendDetailMsg(strMsg);
            // The pairing of local file and web file is only handed back when every file
            // succeeded.
            dicDownloadedFiles = dicTempDownloadedFiles;

            return true;
        }

        /// <summary>
        /// The WPF message box stays in its own method, so the rest of GetTargetPathForCustomerZipFile
        /// also runs where WPF cannot be loaded.
        /// </summary>
        private void ShowCustomerFileFolderMessage(string strZipFileName)
        {
            System.Windows.MessageBox.Show(Translator.TM("Please specify a folder in which to unzip the following file:\n\n") + strZipFileName + Translator.TM("\n\nCustomer specific file not recognized!"), Application.ProductName,
                MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, System.Windows.MessageBoxOptions.DefaultDesktopOnly);
        }

        /// <summary>
        /// Returns the dialog's path whatever button closed it; a cancelled dialog gives its
        /// default path, which the caller rejects when it is not an existing directory.
        /// </summary>
        private string SelectDirectory()
        {
            var dlg = new FolderBrowserDialog();
            dlg.ShowDialog();
            return dlg.SelectedPath;
        }

        /// <summary>
        /// Chooses the extraction folder by zip type, creating it when needed: the company
        /// directory, a folder the user picks, the install path's customs folder, or the company's
        /// Tsls folder. Other zip types, an empty name, or a missing install or chosen folder give
        /// "". Only the customer-file case shows UI.
        /// </summary>
        public string GetTargetPathForCustomerZipFile(string strZipFileName, ZipType zipType, string strProductInstallPath)
        {
            if (string.IsNullOrEmpty(strZipFileName))
            {
                return "";
            }

            if (zipType == ZipType.CompanyFile)
            {
                string strPath = TalneNexSettings.Instance.CompanyDirectoryPath;

                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }

                return strPath;
            }
            if (zipType == ZipType.CustomerFile)
            {
                // Zip con archivos especificos de clientes, usuario tiene qur especificar donde se descomprimen.
                ShowCustomerFileFolderMessage(strZipFileName);

                string strCustomerDirPath = SelectDirectory();

                if (!Directory.Exists(strCustomerDirPath))
                {
                    return "";
                }

                return strCustomerDirPath;
            }
            if (zipType == ZipType.CustomFile)
            {
                // The customs folder is created only inside an existing install path; it never
                // creates the install path itself.
                if (!Directory.Exists(strProductInstallPath))
                {
                    return "";
                }

                string strCustomsDirPath = strProductInstallPath + "\\" + ZipFileManager.GetZipTypeFilePrefixNameFromZipTypeFolder(ZipTypeFolder.Customs);

                if (!Directory.Exists(strCustomsDirPath))
                {
                    Directory.CreateDirectory(strCustomsDirPath);
                }

                return strCustomsDirPath;
            }
            else if (zipType == ZipType.TslFile)
            {
                string strTslsDirPath = TalneNexSettings.Instance.CompanyDirectoryPath + "\\" + ZipFileManager.GetZipTypeFilePrefixNameFromZipTypeFolder(ZipTypeFolder.Tsls);

                if (!Directory.Exists(strTslsDirPath))
                {
                    Directory.CreateDirectory(strTslsDirPath);
                }

                return strTslsDirPath;
            }
            return "";
        }

        /// <summary>
        /// Maps a zip file name to a folder under the install path by removing the prefix and
        /// extension and turning underscores into path separators. Example: "custom_NormalMap.zip"
        /// becomes &lt;install&gt;\custom\NormalMap. Returns "" when the path is empty or the file
        /// is null or missing.
        /// </summary>
        public string GetPathOfLastFolderForGalvatecProductZipFile(string strInstallPath, FileInfo fiZip)
        {
            if (string.IsNullOrEmpty(strInstallPath))
            {
                return "";
            }

            if (fiZip == null)
            {
                return "";
            }

            if (!fiZip.Exists)
            {
                return "";
            }

            // Los GALVATEC zip son de la forma (Están codificados así en CADEnviroment):
            // GALVATEC_Classic&4&0&0.zip
            // Los Custom zip tienen el mismo nombre que el Dir donde están incluidos los archivos, así: custom_NormalMap
            string strFileNameWithoutExt = GetFileNameWithoutGalvatecPrefixAndExt(fiZip.Name);
            string strDirName = strFileNameWithoutExt.Replace("^", "\\");

            // The result of the caret replacement is discarded here; only underscores become
            // separators.
            strDirName = strFileNameWithoutExt.Replace("_", "\\");

            return strInstallPath + "\\" + strDirName;
        }

        /// <summary>
        /// Con esta función se puede obtener el directorio uno de los tipos de archivos zip, posiblemente los de clientes.
        /// </summary>
        public string GetPathOfLastFolderForGalvatecProductZipFileName(string strSourceRootDirPath, string strFileNameWithoutExt)
        {
            if (string.IsNullOrEmpty(strSourceRootDirPath))
            {
                return "";
            }

            if (strFileNameWithoutExt.Trim().Length == 0)
            {
                return "";
            }

            string strDirName = strFileNameWithoutExt.Replace("^", "\\");

            // Los GALVATEC zip son de la forma (Están codificados así en CADEnviroment):
            // GALVATECContent___3___3___10
            // Que corresponden con una ruta: GALVATECContent \ 3 \ 3 \ 10.
            // Los Custom zip tienen el mismo nombre que el Dir donde están incluidos los archivos, así: CustomMapxml.
            if (strFileNameWithoutExt.ToUpper().StartsWith(zenraVio.Applications.ZipFileManager.CustomDirName.ToUpper()))
            {
                strDirName = "Custom";
            }
            else
            {
                strDirName = strDirName.Replace("_", "\\");
            }

            return strSourceRootDirPath + "\\" + strDirName;
        }

        /// <summary>
        /// Unzips the downloaded customer zip types in parallel and returns false when any unzip
        /// reports a message. Missing product name or install path gives false; no files gives
        /// true. Non-customer zip types and files that no longer exist are skipped without
        /// affecting the result.
        /// </summary>
        public bool InstallFilesInParallel(string strProductName, string strProductInstallPath, Dictionary<FileInfo, ZipWebFile> dicDownloadedFiles,
             ref string strTempDirPathToPrepareDirsToBackup)
        {
            if (string.IsNullOrEmpty(strProductName) || string.IsNullOrEmpty(strProductInstallPath))
            {
                return false;
            }

            if (dicDownloadedFiles == null || dicDownloadedFiles.Count == 0)
            {
                return true;
            }

            // The ref argument is set back to this value when the method ends, even after an
            // exception.
            string strCopyOfTempBackuplDirPathToPrepareDirsToBackup = strTempDirPathToPrepareDirsToBackup;
            // Written only as true by the workers, so one failed unzip is enough to make the
            // result false.
            bool bUnzipFailed = false;

            void forEachZipFile(FileInfo fi)
            {
                if (fi == null || !fi.Exists)
                {
                    return;
                }

                string strDirPath = "";
                // Each key comes from the same dictionary, so the lookup always finds its entry.
                ZipWebFile zwf = dicDownloadedFiles[fi];

                if (zwf == null || zwf.ZipFileAssociated == null || zwf.ZipFileAssociated.ZipFileTypeAssociated == null || string.IsNullOrEmpty(zwf.ZipFileAssociated.ZipFileTypeAssociated.Type))
                {
                    return;
                }

                GetFileNameWithoutGalvatecPrefixAndExt(fi.Name);

                if (!zwf.IsCustomerZipType())
                {
                    return;
                }

                // Customer specific zips keep the customs folder: the folder dialog cannot open on a parallel worker thread.
                strDirPath = GetTargetPathForCustomerZipFile(fi.Name, zwf.ZipFileAssociated.ZipTypeAssociated == ZipType.CustomerFile ? ZipType.CustomFile : zwf.ZipFileAssociated.ZipTypeAssociated, strProductInstallPath);

                if (strDirPath.Length == 0)
                {
                    return;
                }

                // For custom zips, the contents of the customs folder holding the zip's last
                // folder are deleted before unzipping, but only when that parent folder exists and
                // has the customs name.
                if (zwf.ZipFileAssociated.ZipTypeAssociated == ZipType.CustomFile)
                {
                    // Custom
                    string strLastFolderPath = GetPathOfLastFolderForGalvatecProductZipFile(strProductInstallPath, fi);
                    DirectoryInfo diLastFolder = new DirectoryInfo(strLastFolderPath);

                    if (diLastFolder.Parent.Exists)
                    {
                        DirectoryInfo diCustomsDir = diLastFolder.Parent;

                        if (string.Compare(diCustomsDir.Name, ZipFileManager.GetZipTypeFilePrefixNameFromZipTypeFolder(ZipTypeFolder.Customs), true) == 0)
                        {
                            Utilities.DeleteDirectoryContent(diCustomsDir.FullName, false, DeleteFileMode.ForceToDeleteFileInAnyCase,
                                new List<string>(), null);
                        }
                    }
                }

                string strUnzipMsg = "";
                // Any text returned through the message argument is treated as an unzip failure.
                ZipManager.Instance.UnzipFile(fi.FullName, strDirPath, ref strUnzipMsg);

                if (!string.IsNullOrEmpty(strUnzipMsg))
                {
                    bUnzipFailed = true;
                }
            }

            // The try/finally makes sure the ref argument is restored even when a worker's
            // exception is rethrown by Parallel.ForEach.
            try
            {
                Parallel.ForEach(dicDownloadedFiles.Keys.Cast<FileInfo>().ToList(),
                    new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount },
                    fi => forEachZipFile(fi));
            }
            finally
            {
                // Actualizar variable que apunta a la carpeta temporal que puede que se haya creado.
                strTempDirPathToPrepareDirsToBackup = strCopyOfTempBackuplDirPathToPrepareDirsToBackup;
            }

            return !bUnzipFailed;
        }

        #endregion
    }
}
