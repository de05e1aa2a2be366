using calvaTra.Applications;
using garviNix.cysaRel;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using zenraVio.Applications;

namespace zenraVio.Updating
{
    /// <summary>
    /// The update client of the passport-licensed products: reads the user's application
    /// permissions, finds the version to update a product to on the web site, and runs the update
    /// through the updater (ProductUpdatesController).
    /// </summary>
    public class UpdatesManager
    {
        public static UpdatesManager Instance { get; } = new UpdatesManager();

        private UpdatesManager() { }

        /// <summary>
        /// The user's permissions as the licence service gives them (cached by UserAppsPermsManager).
        /// </summary>
        public async Task<ReadUserAppsPermsReply> GetReadUserAppsPermissionsFromDriveOrTacticalCloud(AppInfo appInfo)
        {
            // Result stays false unless the permissions can be used; ReturnMsg then says why.
            ReadUserAppsPermsReply reply = new ReadUserAppsPermsReply();
            ReadUserAppsPermsResult result = await UserAppsPermsManager.Instance.ReadUserAppsPermissions(true);
            // Only these two results fail. Any other result is taken as success and uses the
            // permissions UserAppsPermsManager holds at this point.
            if (result == ReadUserAppsPermsResult.UserAccountNotValidated)
            {
                reply.ReturnMsg = Translator.TM("|The user account could not be validated to read the permissions of the applications.|");
                return reply;
            }
            if (result == ReadUserAppsPermsResult.NoUserPlatformPermissions)
            {
                reply.ReturnMsg = Translator.TM("|The user has no permissions for any platform.|");
                return reply;
            }

            reply.Permissions = UserAppsPermsManager.Instance.UserAppsPermissionsAssociated;
            // JsonPermissions is the Json.NET serialisation of the same permissions.
            reply.JsonPermissions = JsonConvert.SerializeObject(reply.Permissions);
            reply.Result = true;
            return reply;
        }

        /// <summary>
        /// The version of the product to update to; the message is empty when the installed
        /// version is the newest one the user may have.
        /// </summary>
        public UpdatesNotificationResult GetUpdateNotification(AppInfo appInfo, UserAppsPermissions userAppsPermissions, string strJsonPermissions)
        {
            UpdatesNotificationResult result = new UpdatesNotificationResult();
            string strReturnMsg = "";
            // A null web product ends the query with Result false and the reason from
            // GetWebProduct.
            WebProduct webProduct = GetWebProduct(appInfo, userAppsPermissions, ref strReturnMsg);
            if (webProduct == null)
            {
                result.Message = strReturnMsg;
                return result;
            }

            bool bIsCurVerUpdated = false;
            // From here on Result is true, even when ProductManager returns no download location.
            result.DownloadLocationToUpdate = ProductManager.Instance.GetNewOrSameDownloadLocationToUpdate(webProduct, ref bIsCurVerUpdated);
            result.IsCurrentVersionUpdated = bIsCurVerUpdated;
            result.Result = true;
            // A message is built only for a newer version. When the installed version is current,
            // or no location comes back, Message stays "" while Result is true.
            if (result.DownloadLocationToUpdate != null && !bIsCurVerUpdated)
            {
                result.Message = string.Format(Translator.TM("|There is a new Version '{0}' of the '{1}' Product to update.|"),
                    result.DownloadLocationToUpdate.ToString(), appInfo.ProductDisplayName);
            }
            return result;
        }

        public Task<UpdateResult> UpdateCustomerFiles(AppInfo appInfo, CDownloadLocation dl, StringBuilder sbLog)
        {
            // The whole update runs on a pool thread, because RunUpdate blocks until the updater
            // exits. sbLog is written from that thread, and StringBuilder is not thread-safe, so
            // the caller should leave it alone until the task completes.
            return Task.Run(() => RunUpdate(appInfo, dl, sbLog));
        }

        /// <summary>
        /// Updates the installed version (or moves to the same release line's newest build).
        /// </summary>
        public UpdateResult ExecuteUpdate(AppInfo appInfo, int iPackageSizeMB, StringBuilder sbLog)
        {
            string strReturnMsg = "";
            // Uses the permissions UserAppsPermsManager holds now; they are not read again here.
            WebProduct webProduct = GetWebProduct(appInfo, UserAppsPermsManager.Instance.UserAppsPermissionsAssociated, ref strReturnMsg);
            if (webProduct == null)
                return new UpdateResult { ReturnMsg = strReturnMsg };

            bool bIsCurVerUpdated = false;
            // bIsCurVerUpdated is not checked here. The updater runs even for the installed
            // version's location, and a null location fails in RunUpdate.
            return RunUpdate(appInfo, ProductManager.Instance.GetNewOrSameDownloadLocationToUpdate(webProduct, ref bIsCurVerUpdated), sbLog);
        }

        /// <summary>
        /// Updates to the newest version the user may have.
        /// </summary>
        public UpdateResult UpdateToNewestVersion(AppInfo appInfo, int iPackageSizeMB, StringBuilder sbLog)
        {
            string strReturnMsg = "";
            WebProduct webProduct = GetWebProduct(appInfo, UserAppsPermsManager.Instance.UserAppsPermissionsAssociated, ref strReturnMsg);
            if (webProduct == null)
                return new UpdateResult { ReturnMsg = strReturnMsg };

            // Takes the main web site location of the product, not the one
            // GetNewOrSameDownloadLocationToUpdate picks.
            return RunUpdate(appInfo, ProductManager.Instance.GetMajorWebSiteDownloadLocation(webProduct), sbLog);
        }

        /// <summary>
        /// Waits for the given process (the caller's host program) to end, then updates to the
        /// newest version.
        /// </summary>
        public UpdateResult UpdateToNewVersion(AppInfo appInfo, int iProcIdToWait, StringBuilder sbLog)
        {
            // 0 or a negative id means there is nothing to wait for.
            if (iProcIdToWait > 0)
            {
                try
                {
                    // Waits with no timeout. GetProcessById throws ArgumentException when no
                    // process has that id.
                    System.Diagnostics.Process.GetProcessById(iProcIdToWait).WaitForExit();
                }
                catch (System.ArgumentException)
                {
                    // the process has already ended
                }
            }
            // -1 is passed as the package size.
            return UpdateToNewestVersion(appInfo, -1, sbLog);
        }

        private WebProduct GetWebProduct(AppInfo appInfo, UserAppsPermissions userAppsPermissions, ref string strReturnMsg)
        {
            if (appInfo == null)
            {
                strReturnMsg = Translator.TM("|The application information could not be recovered to query new updates.|");
                return null;
            }

            WebProduct webProduct = ProductManager.Instance.GetWebProduct(appInfo.ProductName, userAppsPermissions,
                ProductManager.Instance.GetSoftwarePermission, false, ref strReturnMsg);
            // A message from ProductManager is kept. Only a null result without one gets the
            // generic "not found" text.
            if (webProduct == null && string.IsNullOrEmpty(strReturnMsg))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' Product was not found on the web site for the user.|"), appInfo.ProductDisplayName);
            }
            return webProduct;
        }

        private UpdateResult RunUpdate(AppInfo appInfo, CDownloadLocation dl, StringBuilder sbLog)
        {
            UpdateResult updateResult = new UpdateResult();
            // A null location (no version to go to) fails here, before the web product is looked
            // up.
            if (appInfo == null || dl == null)
            {
                updateResult.ReturnMsg = Translator.TM("|There is no Information To Update The Product.|");
                return updateResult;
            }

            string strReturnMsg = "";
            // The web product is looked up again and may be null.
            // ProductUpdatesController.ExecuteUpdate clears strReturnMsg first, so only its own
            // message reaches the result.
            WebProduct webProduct = GetWebProduct(appInfo, UserAppsPermsManager.Instance.UserAppsPermissionsAssociated, ref strReturnMsg);
            // No modules or zip files are listed. The installation path comes from GalvatecIO, and
            // only new information is updated.
            AutomaticUpdate au = new AutomaticUpdate(webProduct, dl, true, new List<Module>(), true, new List<ZipFile>(),
                GalvatecIO.GetProductInstallationPath(appInfo.ProductName), -1, TalneNexSettings.Instance.CustomerPassword,
                UpdateMode.UpdateOnlyNewInformation, false, false, false, false);

            // sbLog may be null. The target goes in before the updater runs and its message after
            // it, which is an empty line on success.
            sbLog?.AppendLine(string.Format("Updating '{0}' to '{1}'.", appInfo.ProductName, dl.ToString()));
            updateResult.Result = ProductUpdatesController.Instance.ExecuteUpdate(au, ref strReturnMsg);
            updateResult.ReturnMsg = strReturnMsg;
            sbLog?.AppendLine(strReturnMsg);
            return updateResult;
        }
    }
}
