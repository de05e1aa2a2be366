/*
 * Declares shared types for the updater. talneNexResult holds the codes an update run can end
 * with. A set of delegate types reads and writes list views, combo boxes, products, sub-versions,
 * download locations and message boxes. FileUpdatingStatus gives a file's stages from download to
 * installation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using zenraVio.Applications;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using zenraVio;
using calvaTra;
using zenraVio.Updating;

namespace talneNex
{
    /// <summary>
    /// Only the first two members have explicit values, so the rest count upward from IsUpdated.
    /// Inserting a member anywhere but the end renumbers every later one.
    /// </summary>
    public enum talneNexResult
    {
        /// <summary>
        /// Indicate that user or delegate signaled to finish by clicking Cancel button or clicking done button or signaling another way
        /// </summary>
        SecurityPassportLoginCancelled = -2,
        IsUpdated = -1,
        /// <summary>
        /// IsUpdated is -1, so None takes 0 and is the enum's default. WrongParameters is 1, and
        /// the last member, SpecificProductVersionDownloadLocationCouldNotBeGotten, is 31.
        /// </summary>
        None,
        /// <summary>
        /// ProductName, Major, Minor, SubMinor, LicenseId, AdditionalParam
        /// </summary>
        WrongParameters,
        NotInternetAvailable,
        /// <summary>
        /// Remove space in product name.
        /// </summary>
        EmptyProductName,
        CustomerProductNotInstalled,
        WebProductNotExistsOrLicenseDoesNotHaveRigthsForIt,
        NotDownloadLocationsAvailable,
        LicenseIdNotValid,
        NotSpecified,
        ProductVersionIsBeingUpdated,
        UserCredentialsAreNotValid,
        NotZipFilesAllowed,
        DownloadFilesFail,
        InstallFilesFail,
        AutoUpdatingFail,
        UpdateAfterAutoUpdateFail,
        /// <summary>
        /// Check CPV re cpr and cpr re  path. Or validate CreateVersion.
        /// </summary>
        CustomerProductVersionPathNotExists,
        FPNotFoundBelowProductVerFolderOrFPLicIdIsDifToLicIdFromArgs,
        CustomerProductCouldNotBeCreated,
        CustomerProductVersionCouldNotBeCreated,
        CustomerProductVersionCouldNotBeGottenOrCreated,
        MajorCustomerProductVersionCouldNotBeGotten,
        CustomerProductVersionPathCouldNotBeCreated,
        WrongNumberOfParameters,
        CustomerProductVersionPathIsEmpty,
        WrongNewArguments,
        NoExistArguments,
        UserAccountNotValidated,
        PackagesNotAssigned,
        GetDownloadLocationsBySoftwareVersionFailed,
        UserProductVersionPermissionsNotAssigned,
        SpecificProductVersionDownloadLocationCouldNotBeGotten
    }

    /// <summary>
    /// Takes a download location and returns a bool, so one signature serves both filters and
    /// yes-or-no handlers.
    /// </summary>
    public delegate bool CDownLocReceiverDelegate(CDownloadLocation dl);
    public delegate void DownloadCompleteHandler(Byte[] dataDownloaded);
    public delegate bool GetBoolDelegate();
    /// <summary>
    /// Takes the ListView as a parameter and returns its live item collection, not a copy of the
    /// list.
    /// </summary>
    public delegate ListView.ListViewItemCollection GetListViewItemsDel(ListView lstView);
    public delegate List<ZipFile> GetZipFilesCheckedDelegate();
    public delegate int GetNumOfZipFilesInListViewDelegate();
    /// <summary>
    /// Builds DlgOptions from a password, the list to download, an int version number and the
    /// FileInfo of a file.
    /// </summary>
    public delegate DlgOptions GetDlgOptionsDelegate(string strPassword, ListToDownload listToDownload, int iGarviNixVersion, FileInfo fiFP);
    /// <summary>
    /// Get value that is in Manual Update window.
    /// </summary>
    public delegate CPSubVersion GetCPSubVersionDelegate();
    /// <summary>
    /// Get last valid CDL that is in Manual Update window. If invalid is in UI, then the lust valid is returned.
    /// </summary>
    public delegate CDownloadLocation GetCDownloadLocationDelegate();
    public delegate ListViewItem GetListViewItemByNameDelegate(string strName);
    public delegate void SetCPSubVersionDelegate(CPSubVersion cpsv);
    public delegate void SetDownloadLocationDelegate(CDownloadLocation dl);
    /// <summary>
    /// Addresses a cell by the ListViewItem and a column name. SetListViewSubItemValue instead
    /// finds the row by file name and has no column parameter.
    /// </summary>
    public delegate void SetListViewSubItemDelegate(ListViewItem lvi, string strColumn, string strText, System.Drawing.Color fontColorToListViewItem);
    public delegate void SetListViewSubItemValue(string strFileName, string strText, System.Drawing.Color color);
    public delegate void SetLongValueDelegate(long lValue);
    public delegate void SetBoolValueDelegate(bool bValue);
    public delegate string GetListViewSubItemTextDelegate(ListViewItem lvi, string strColumn);
    public delegate void UpdateListViewSubItemTextDelegate(ListViewItem lvi, string strColumn, string strText);
    public delegate System.Windows.Forms.ComboBox.ObjectCollection GetComboBoxObjectsCollectionDelegate();
    public delegate void NotifyDelegate(string strMsg);
    public delegate bool ProductOperationDelegate(Product p);
    public delegate void ProductReceiverDelegate(Product p);
    public delegate Product GetProductDelegate();
    public delegate void SetProductDelegate(Product p);
    public delegate void VoidDelegate();
    public delegate int GetIntValueDelegate();
    public delegate void SetIntValueDelegate(int iValue);
    public delegate void SetStringDelegate(string strText);
    public delegate string GetStringValueDelegate();
    public delegate int GetNumberOfProductsDelegate();
    /// <summary>
    /// ShowMsgDel in ZipFileInstallationData has this type. The DialogResult lets the caller branch
    /// on which button the user pressed.
    /// </summary>
    public delegate DialogResult ShowMessageDelegate(string strProductName, messageType msgType, string strMg);
    /// <summary>
    /// Values run in stage order, from Downloading at 0 to Installed at 4, and Unknown is 5. So
    /// default(FileUpdatingStatus) is Downloading, not Unknown.
    /// </summary>
    public enum FileUpdatingStatus
    {
        Downloading = 0,
        Downloaded = 1,
        Unzipping = 2,
        Unzipped = 3,
        Installed = 4,
        Unknown = 5
    }
}
