/*
 * Runs one automatic product update from command-line arguments as a chain of guarded steps, each
 * of which either fills in the shared ProductUpdateReturn or ends the run through Fail. The data
 * narrows at each step: the web product selects the customer product and its installed version,
 * these fix the license id, the license gives the allowed zip files, the arguments cut that set
 * down, and the download location and that set give the zip web files to download and install.
 * Fields set before a failure stay on the returned object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using calvaTra.Applications;
using evmeDex;
using zenraVio;
using zenraVio.Applications;
using zenraVio.Updating;

namespace talneNex
{
  public partial class AutomaticUpdatesManager
  {
    /// <summary>
    /// The automatic update: checks the arguments, the Internet, the product on the web site, the
    /// installed version at /instPath, the license and its allowed zip files, picks the download
    /// location, downloads the zip files that are newer and installs them by level.
    /// </summary>
    private async Task<ProductUpdateReturn> UpdateProduct_Helper(AppArguments appArguments)
    {
      // UpdateResult starts at None and only Fail changes it, so a run that downloads and installs
      // everything returns None.
      ProductUpdateReturn proUpRet = new ProductUpdateReturn { UpdateResult = talneNexResult.None };
      string strMsg = "";

      SendMainCurrentProcessMessage(string.Format(Translator.TM("|Updating '{0}'|"), appArguments.productName));

      // The argument checks run before any network call, so a bad command line fails without
      // contacting the web site.
      if (string.IsNullOrEmpty(appArguments.productName))
        return Fail(proUpRet, talneNexResult.EmptyProductName, Translator.TM("|The product name is empty.|"));

      if (string.IsNullOrEmpty(appArguments.installationPath))
        return Fail(proUpRet, talneNexResult.CustomerProductVersionPathIsEmpty, Translator.TM("|The installation path is empty.|"));

      if (!Directory.Exists(appArguments.installationPath))
        return Fail(proUpRet, talneNexResult.CustomerProductVersionPathNotExists,
          string.Format(Translator.TM("|The installation path '{0}' does not exist.|"), appArguments.installationPath));

      if (!CDownloadLocationManager.IsInternetAvailable)
        return Fail(proUpRet, talneNexResult.NotInternetAvailable, Translator.TM("|Internet connection is not available.|"));

      // Product on the web site.
      SendSecondaryMessage(Translator.TM("|Getting the product information from the web site.|"));
      // An entry that is not a WebProduct becomes null through the as cast and fails below.
      WebProduct wp = ProductManager.Instance.GetWebProducts(true)[appArguments.productName] as WebProduct;
      if (wp == null)
        return Fail(proUpRet, talneNexResult.WebProductNotExistsOrLicenseDoesNotHaveRigthsForIt,
          string.Format(Translator.TM("|The product '{0}' does not exist on the web site.|"), appArguments.productName));
      proUpRet.WebProductAssociated = wp;

      // Installed product and the version in the installation path.
      CustomerProduct cp = CustomerProduct.GetCustomerProduct(wp.Name) ?? CreateCustomerProductFromWebProduct(wp);
      if (cp == null)
        return Fail(proUpRet, talneNexResult.CustomerProductCouldNotBeCreated, Translator.TM("|The customer product could not be created.|"));

      // Both paths are made full, stripped of trailing separators and compared ignoring case, so
      // an argument of C:\Prod\ matches a stored c:\prod. When none matches, a new version is
      // created for the given path.
      string strInstallPath = Path.GetFullPath(appArguments.installationPath).TrimEnd('\\', '/');
      CPSubVersion cpsv = cp.GetCPSubVersions.Values.Cast<CPSubVersion>().FirstOrDefault(v => v != null &&
        !string.IsNullOrEmpty(v.InstallPath) &&
        string.Compare(Path.GetFullPath(v.InstallPath).TrimEnd('\\', '/'), strInstallPath, true) == 0)
        ?? CreateCPSubVersionForCustomerProduct(cp, appArguments.installationPath);
      if (cpsv == null)
        return Fail(proUpRet, talneNexResult.CustomerProductVersionCouldNotBeGottenOrCreated,
          Translator.TM("|The customer product version could not be gotten or created.|"));
      proUpRet.CPSubVersionAssociated = cpsv;

      // License: the fingerprint below the version folder, which must match /licId when given.
      int iLicenseId = appArguments.licenseId;
      if (appArguments.checkLicense)
      {
        string strFPReturn = "";
        int iFPLicenseId = GetLicenseIDFromFP(cpsv, ref strFPReturn);
        // With a fingerprint license of 7, a /licId of 0 passes and becomes 7, while a /licId of 5
        // fails. A fingerprint result of 0 or less always fails.
        if (iFPLicenseId <= 0 || (iLicenseId > 0 && iLicenseId != iFPLicenseId))
          return Fail(proUpRet, talneNexResult.FPNotFoundBelowProductVerFolderOrFPLicIdIsDifToLicIdFromArgs,
            Translator.TM("|The fingerprint was not found below the product version folder or its license is not the given one.|") + "\n" + strFPReturn);
        iLicenseId = iFPLicenseId;
      }

      // Without the license check the id comes only from the arguments, so a missing /licId ends
      // the run here.
      if (iLicenseId <= 0)
        return Fail(proUpRet, talneNexResult.LicenseIdNotValid, Translator.TM("|The license id is not valid.|"));

      SendSecondaryMessage(Translator.TM("|Validating user credentials.|"));
      Dictionary<string, ZipFile> dicAllowedZips = null;
      // When user app permissions are in use they supply the allowed zip files and no password
      // check runs. Otherwise the credential check fills dicAllowedZips through ref.
      if (UserAppsPermsManager.Instance.IsUserAppsPermissionsInUse())
      {
        dicAllowedZips = GetAllowedZips(UserAppsPermsManager.Instance.UserAppsPermissionsAssociated, wp.Name, ref strMsg);
      }
      else if (!AreUserPermissionsToUpdateValid(wp, iLicenseId, appArguments.userPassword, ref dicAllowedZips, ref strMsg))
      {
        return Fail(proUpRet, talneNexResult.UserCredentialsAreNotValid, strMsg);
      }

      // Only the modules and zip files named in the arguments, when they name any.
      List<string> lstModules = appArguments.GetModulesList();
      if (dicAllowedZips != null && lstModules.Count > 0)
      {
        string strModulesMsg = "";
        Dictionary<string, ZipFile> dicModuleZips = GetAllowedZips(string.Join(",", lstModules), ref strModulesMsg);
        // Keeps only the allowed zip files whose keys the module list also yields. For example,
        // allowed A, B, C and module zips B, D leave only B. The rebuilt dictionary compares keys
        // ignoring case.
        dicAllowedZips = dicAllowedZips.Where(kv => dicModuleZips.ContainsKey(kv.Key))
          .ToDictionary(kv => kv.Key, kv => kv.Value, StringComparer.InvariantCultureIgnoreCase);
      }
      FilterAllowedZipFiles(appArguments.GetZipsList(), ref dicAllowedZips);

      // The run stops here when the permissions gave no zip files or the filters removed them all.
      // strMsg carries the permission step's reason.
      if (dicAllowedZips == null || dicAllowedZips.Count == 0)
        return Fail(proUpRet, talneNexResult.NotZipFilesAllowed, Translator.TM("|There are no zip files allowed to update.|") + "\n" + strMsg);

      // Download location.
      zenraVio.Results.OperationResult operRes = new zenraVio.Results.OperationResult();
      CDownloadLocation dl;
      // An explicit version takes precedence, then a version type, and only after those the newest
      // location above the installed version.
      if (appArguments.UpdateToSpecificVersion)
      {
        dl = wp.GetDownLocByProductVersion(appArguments.ProductVersionToUpdate, true, operRes);
        if (dl == null)
          return Fail(proUpRet, talneNexResult.SpecificProductVersionDownloadLocationCouldNotBeGotten,
            string.Format(Translator.TM("|The version {0} could not be found on the web site.|"), appArguments.versionToUpdate));
      }
      else if (appArguments.SoftwareVersionTypeAssociated != softVersionType.Unknown)
      {
        dl = wp.GetMajorDownloadLocation(appArguments.SoftwareVersionTypeAssociated);
        if (dl == null)
          return Fail(proUpRet, talneNexResult.NotDownloadLocationsAvailable, Translator.TM("|There are no download locations available.|"));
      }
      else
      {
        dl = wp.GetMajorDownLocFromNewerDownLocs(cpsv.VersionInfo, false, operRes);
        if (dl == null)
          return Fail(proUpRet, operRes.Code == 0 ? talneNexResult.IsUpdated : GetUpdaterResultBy(operRes.Code),
            Translator.TM("|There are no newer versions to download.|"));
      }

      if (Utilities.IsServerBeingUpdated(dl, SendDetailMessage))
        return Fail(proUpRet, talneNexResult.ProductVersionIsBeingUpdated,
          Translator.TM("|galvatecWeb server is currently being updated. Please try again in a few minutes|"));

      // Zip files newer than the installed ones.
      SendSecondaryMessage(Translator.TM("|Getting the files to update.|"));
      Dictionary<string, ZipWebFile> dicZipWebFiles = GetZipWebFilesToUpdate(wp, cp, cpsv, dl, iLicenseId, dicAllowedZips,
        appArguments.UpdateModeAssociated, appArguments.UpdateToSpecificVersion);
      // The product's updater plug-in leaves out the zip files this machine does not need.
      if (!UpdaterPluginsManager.Instance.LoadUpdaterPlugin(wp.Name) ||
        !UpdaterPluginsManager.Instance.CurrentUpdaterPlugin.FilterZipWebFilesToUpdate(dicZipWebFiles).Result)
        return Fail(proUpRet, talneNexResult.NotSpecified, Translator.TM("|The updater plug-in of the product could not filter the files to update.|"));
      if (dicZipWebFiles == null || dicZipWebFiles.Count == 0)
        return Fail(proUpRet, talneNexResult.IsUpdated, Translator.TM("|The product is up to date.|"));

      // Sub-process info is reset before each phase so the download and the install report their
      // progress separately.
      ResetSubProcessInfo();
      SendMainCurrentProcessMessage(Translator.TM("|Downloading files|"));
      Dictionary<FileInfo, ZipWebFile> dicDownloadedFiles = null;
      string strDownloadDir = ProductUpdatesManager.Instance.GetLocalUserDownloadDirectoryPath(wp);
      // On success dicDownloadedFiles is filled through ref, pairing each local file with its zip
      // web file. The files go to this product's download directory for the current user.
      if (!ProductUpdatesManager.Instance.DownloadZipWebFiles(dicZipWebFiles, strDownloadDir,
        SendProcessProgress, SendSecondaryMessage, SendDetailMessage, ref dicDownloadedFiles))
        return Fail(proUpRet, talneNexResult.DownloadFilesFail, Translator.TM("|The files could not be downloaded.|"));
      proUpRet.NumOfFilesDownloaded = dicDownloadedFiles.Count;

      ResetSubProcessInfo();
      SendMainCurrentProcessMessage(Translator.TM("|Installing files|"));
      if (!InstallDownloadedFiles(wp, cp, cpsv, dl, dicDownloadedFiles))
        return Fail(proUpRet, talneNexResult.InstallFilesFail, Translator.TM("|The files could not be installed.|"));
      // The installed count is taken from the downloaded count, because InstallDownloadedFiles
      // reports only overall success.
      proUpRet.NumOfFilesInstalled = dicDownloadedFiles.Count;

      return proUpRet;
    }

    /// <summary>
    /// Records the result and message on the shared return object, reports the message as detail,
    /// and returns the same object so each failure is a single return statement.
    /// </summary>
    private ProductUpdateReturn Fail(ProductUpdateReturn proUpRet, talneNexResult result, string strMsg)
    {
      proUpRet.UpdateResult = result;
      proUpRet.ReturnMessage = strMsg;
      SendDetailMessage(strMsg);
      return proUpRet;
    }
  }
}
