/*
 * Loads file references (GALVATEC_FILE rows) and their links to customers (GALVATEC_USER_FILE
 * rows) through SQL queries, and turns them into FileRef and CustomerFile objects. Each
 * reference's HTTP, internal HTTP and FTP locations are derived from the connection settings, the
 * product name and the file-type folder, and HttpFileInfo is attached to it from one batched
 * web-service call. Edits are held in FileRefTrack and CustomerFilesTrack containers whose
 * wrappers carry an ObjectState. Saving turns Created, Modified and Deleted states into SQL
 * statements, runs them in one transaction, and only then resets or drops the saved wrappers. Also
 * checks downloaded files against MD5 checksums, using a JSON converter delegate that the host
 * supplies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using zenraVio.Applications;
using zenraVio.DataBase;
using zenraVio.Licensing;
using zenraVio.Settings;
using zenraVio.Users;
using zenraVio.WebServices;

namespace zenraVio.Files
{
    /// <summary>
    /// Stateless apart from the converter delegate; every database and web-service access goes
    /// through other managers' singletons.
    /// </summary>
    public class FilesManager
    {
        #region Properties And Attributes

        /// <summary>
        /// Deserializer supplied by the host, called with the JSON text and the target type
        /// List&lt;FileChecksum&gt;. GetFileChecksums is its only caller, and while it is unset
        /// checksum lists always come back empty.
        /// </summary>
        public Func<string, Type, object> FileChecksumsJsonConverterFunc { get; set; }

        /// <summary>
        /// Backing field for Instance. It is assigned once in the static constructor, so the
        /// instance exists before any static or instance member is first used.
        /// </summary>
        private static FilesManager m_Instance;
        public string FilesFolderName { get { return "Files"; } }
        public string FreeSoftwareFolderName { get { return "FreeSoftware"; } }

        public static FilesManager Instance { get { return m_Instance; } }

        #endregion // Properties And Attributes

        #region Constructors And Destructors

        /// <summary>
        /// Static constructors run once per type, so every caller of Instance shares this single
        /// object.
        /// </summary>
        static FilesManager()
        {
            m_Instance = new FilesManager();
        }
        #endregion // Constructors And Destructors

        #region Public Methods

        #region FileRef

        #region Query and creation From Db

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Brien
        /// becomes O''Brien. A null input gives null back.
        /// </summary>
        private static string EscapeSqlString(string strValue)
        {
            return strValue?.Replace("'", "''");
        }

        /// <summary>
        /// Columns are read with the DataRow indexer, which throws if a column is missing, so the
        /// row must carry all seven columns. DOW_LOC_NAME is optional and is not checked here.
        /// </summary>
        private bool IsFileRefDataRowValid(DataRow drFileRef)
        {
            if (drFileRef == null)
                return false;
            if (drFileRef["FIL_ID"] == null)
                return false;
            if (drFileRef["FTY_ID"] == null)
                return false;
            if (drFileRef["PRO_ID"] == null)
                return false;
            if (drFileRef["FIL_NAME"] == null)
                return false;
            if (drFileRef["FIL_HTTPPATH"] == null)
                return false;
            if (drFileRef["FIL_ALLOW_OVERWRITE"] == null)
                return false;
            if (drFileRef["FIL_DESCRIPTION"] == null)
                return false;
            return true;
        }

        /// <summary>
        /// Builds a FileRef from one row. Any id that fails to parse, or a file type or product
        /// that cannot be resolved, gives null. So does any derived path that comes out blank.
        /// Callers therefore treat null as "skip this row".
        /// </summary>
        private FileRef GetFileRefFromDataRow(DataRow drFileRef)
        {
            if (drFileRef == null)
                return null;
            if (!IsFileRefDataRowValid(drFileRef))
                return null;
            int iId = -1;
            int iFileTypeId = -1;
            int iWebProductId = -1;
            string strName = "";
            string strDowLocName = "";
            string strHttpPath = "";
            string strHttpInternalFolderPath = "";
            string strFTPPath = "";
            string strFTPInternalFolderPath = "";
            bool bAllowOverwrite = false;
            string strDescription = "";
            try 
            {
                iId = Convert.ToInt32(drFileRef["FIL_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }
            try
            {
                iFileTypeId = Convert.ToInt32(drFileRef["FTY_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }
            try 
            { 
                iWebProductId = Convert.ToInt32(drFileRef["PRO_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }
            strName = drFileRef["FIL_NAME"].ToString();
            // None of the SQL queries in this class select DOW_LOC_NAME, so their rows keep an
            // empty location name and build paths without a location segment. Only tables that
            // carry the column add one.
            if (drFileRef.Table.Columns.Contains("DOW_LOC_NAME") && drFileRef["DOW_LOC_NAME"] != null)
                strDowLocName = drFileRef["DOW_LOC_NAME"].ToString();
            strHttpPath = drFileRef["FIL_HTTPPATH"].ToString();
            strDescription = drFileRef["FIL_DESCRIPTION"].ToString();
            // Convert.ToBoolean accepts only "True"/"False" text (case-insensitive). A stored "1"
            // throws and falls back to false instead of failing the whole row.
            try 
            {
                bAllowOverwrite = Convert.ToBoolean(drFileRef["FIL_ALLOW_OVERWRITE"].ToString());
            }
            catch (Exception) 
            { 
                bAllowOverwrite = false;
            }
            FileType ft = FileType.GetFileTypeById(iFileTypeId);
            if (ft == null)
                return null;
            WebProduct wp = ProductManager.Instance.GetWebProduct(iWebProductId);
            if (wp == null)
                return null;
            // The three derived paths all come from the same product, location and type, so they
            // differ only in their base and suffix. The FTP file path also needs a non-blank name,
            // so an empty FIL_NAME makes the row yield null.
            strHttpInternalFolderPath = GetGalvatecHttpInternalFolderPathFromLocalFile(wp, strDowLocName, ft);
            if (strHttpInternalFolderPath.Trim().Length == 0)
                return null;
            strFTPPath = GetGalvatecFTPPathFromLocalFile(strName, wp, strDowLocName, ft);
            if (strFTPPath.Trim().Length == 0)
                return null;
            strFTPInternalFolderPath = GetGalvatecFTPInternalFolderPathFromLocalFile(wp, strDowLocName, ft);
            if (strFTPInternalFolderPath.Trim().Length == 0)
                return null;
            return new FileRef(iId, ft, wp, strName, "", strHttpPath, strHttpInternalFolderPath, strFTPPath, strFTPInternalFolderPath, bAllowOverwrite, strDescription);
        }

        /// <summary>
        /// Ids below 1 return null without a query. The result must be exactly one row; zero or
        /// several rows give null. Unlike the filter queries, no HttpFileInfo is attached here.
        /// </summary>
        public FileRef GetFileByFileId(int iFileId)
        {
            if (iFileId < 1)
                return null;
            string strSqlQuery = " SELECT FIL_ID, FTY_ID, PRO_ID, FIL_NAME, FIL_HTTPPATH, FIL_ALLOW_OVERWRITE, FIL_DESCRIPTION FROM GALVATEC_FILE WHERE FIL_ID = " + iFileId.ToString();
            DataSet dsRes = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSqlQuery, false);
            if (dsRes == null || dsRes.Tables == null || dsRes.Tables.Count == 0 || dsRes.Tables[0].Rows.Count != 1)
                return null;
            return this.GetFileRefFromDataRow(dsRes.Tables[0].Rows[0]);
        }
        
        /// <summary>
        /// Combines up to three optional filters into one WHERE clause. For example, product 7,
        /// type 3 and name "abc" give " WHERE PRO_ID = 7 AND FTY_ID = 3 AND FIL_NAME LIKE 'abc%'".
        /// A null filter means no restriction, and an empty name adds no clause. The name must not
        /// be null, because its Length is read.
        /// </summary>
        public Dictionary<int, FileRef> GetFileRefsByFilters(WebProduct wp, FileType fileType, string strFileName)
        {
            var dicFileRefs = new Dictionary<int, FileRef>();
            string strSqlQuery = " SELECT FIL_ID, FTY_ID, PRO_ID, FIL_NAME, FIL_HTTPPATH, FIL_ALLOW_OVERWRITE, FIL_DESCRIPTION FROM GALVATEC_FILE";
            string strSqlFilter = "";
            // A product or type whose id is not positive returns an empty dictionary before any
            // query runs, rather than ignoring that filter.
            if (wp != null)
            {
                if (wp.ProductId > 0)
                    strSqlFilter += (" PRO_ID = " + wp.ProductId.ToString());
                else
                    return dicFileRefs;
            }
            if (fileType != null)
            {
                if (strSqlFilter.Length > 0)
                    strSqlFilter += " AND";
                if(fileType.Id > 0)
                    strSqlFilter += (" FTY_ID = " + fileType.Id.ToString());
                else
                    return dicFileRefs;
            }
            if (strFileName.Length > 0)
            {
                if (strSqlFilter.Length > 0)
                    strSqlFilter += " AND";
                strSqlFilter += (" FIL_NAME LIKE '" + EscapeSqlString(strFileName) + "%'");
            }
            if (strSqlFilter.Length > 0)
                strSqlQuery += " WHERE" + strSqlFilter;
            DataSet dsRes = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSqlQuery, false);
            if (dsRes == null || dsRes.Tables == null || dsRes.Tables.Count == 0 || dsRes.Tables[0].Rows.Count == 0)
                return dicFileRefs;
            // The dictionary is keyed by FIL_ID. Rows that fail conversion are dropped, and if an
            // id repeats the first row wins.
            foreach (DataRow drFileRef in dsRes.Tables[0].Rows)
            {
                FileRef frCreated = this.GetFileRefFromDataRow(drFileRef);
                if (frCreated != null)
                {
                    if (!dicFileRefs.ContainsKey(frCreated.Id))
                        dicFileRefs.Add(frCreated.Id, frCreated);
                }
            }
            // HTTP details for all references are fetched in a single web-service round trip, then
            // matched back by HttpPath.
            var lstFileInfo = this.GetHttpFileInfoListFromFileRefs(dicFileRefs);
            this.AssociateHttpFileInfoInstancesToFileRefs(lstFileInfo, ref dicFileRefs);
            return dicFileRefs;
        }

        /// <summary>
        /// Packs the wrappers into a DataSet and sends it in one call to the validation web
        /// service, then parses the reply. The exception message is collected but not returned, so
        /// any failure shows only as an empty list.
        /// </summary>
        private List<HttpFileInfo> GetHttpFileInfoListFromHttpFileWrapperList(List<HttpFileWrapper> lstHttpFileWrapper)
        {
            var lstHttpFileInfo = new List<HttpFileInfo>();
            if (lstHttpFileWrapper == null || lstHttpFileWrapper.Count == 0)
                return lstHttpFileInfo;
            var dsHttpFileWrappers = HttpFileWrapper.GetHttpFileWrappersDS(lstHttpFileWrapper);
            if (dsHttpFileWrappers == null)
                return lstHttpFileInfo;
            DataSet dsRes;
            string strExceptionMsg = "";
            dsRes = ValidationService.Instance.WebService.GetHttpFileInfoDSFromHttpFileWrapperDS(dsHttpFileWrappers, ref strExceptionMsg);
            if (dsRes == null)
                return lstHttpFileInfo;
            lstHttpFileInfo = HttpFileInfo.GetHttpFileInfoListFromDS(dsRes);
            return lstHttpFileInfo;
        }

        /// <summary>
        /// Builds one HttpFileWrapper from name, HTTP path and internal folder for each track that
        /// has a FileRef. Tracks missing a wrapper or FileRef are skipped.
        /// </summary>
        private List<HttpFileWrapper> GetHttpFileWrapperListFromFileRefTracks(Dictionary<int, FileRefTrack> dicFileRefTracks)
        {
            var lstHttpFileWrapper = new List<HttpFileWrapper>();
            if (dicFileRefTracks == null || dicFileRefTracks.Count == 0)
                return lstHttpFileWrapper;
            foreach (var fileRefTrack in dicFileRefTracks.Values)
            {
                if (fileRefTrack != null && fileRefTrack.FileRefWrapperAssociated != null && fileRefTrack.FileRefWrapperAssociated.FileRefAssociated != null)
                {
                    var httpFileWrapper = new HttpFileWrapper(fileRefTrack.FileRefWrapperAssociated.FileRefAssociated.Name,
                                                              fileRefTrack.FileRefWrapperAssociated.FileRefAssociated.HttpPath,
                                                              fileRefTrack.FileRefWrapperAssociated.FileRefAssociated.HttpInternalFolderPath);
                    lstHttpFileWrapper.Add(httpFileWrapper);
                }
            }
            return lstHttpFileWrapper;
        }
        
        private List<HttpFileWrapper> GetHttpFileWrapperListFromCustomerFileWrappers(Dictionary<int, CustomerFileWrapper> dicCustomerFileWrappers)
        {
            var lstHttpFileWrapper = new List<HttpFileWrapper>();
            if (dicCustomerFileWrappers == null || dicCustomerFileWrappers.Count == 0)
                return lstHttpFileWrapper;
            foreach (var cusFileWrapper in dicCustomerFileWrappers.Values)
            {
                if (cusFileWrapper != null && cusFileWrapper.FileRefWrapperAssociated != null && cusFileWrapper.FileRefWrapperAssociated.FileRefAssociated != null)
                {
                    var httpFileWrapper = new HttpFileWrapper(cusFileWrapper.FileRefWrapperAssociated.FileRefAssociated.Name,
                                                              cusFileWrapper.FileRefWrapperAssociated.FileRefAssociated.HttpPath,
                                                              cusFileWrapper.FileRefWrapperAssociated.FileRefAssociated.HttpInternalFolderPath);
                    lstHttpFileWrapper.Add(httpFileWrapper);
                }
            }
            return lstHttpFileWrapper;
        }

        private List<HttpFileWrapper> GetHttpFileWrapperListFromFileRefs(Dictionary<int, FileRef> dicFileRefs)
        {
            var lstHttpFileWrapper = new List<HttpFileWrapper>();
            if (dicFileRefs == null || dicFileRefs.Count == 0)
                return lstHttpFileWrapper;
            foreach (var fileRef in dicFileRefs.Values)
            {
                if (fileRef != null)
                {
                    var httpFileWrapper = new HttpFileWrapper(fileRef.Name, fileRef.HttpPath, fileRef.HttpInternalFolderPath);
                    lstHttpFileWrapper.Add(httpFileWrapper);
                }
            }
            return lstHttpFileWrapper;
        }
        
        private List<HttpFileInfo> GetHttpFileInfoListFromFileRefTracks(Dictionary<int, FileRefTrack> dicFileRefTracks)
        {
            var lstHttpFileInfo = new List<HttpFileInfo>();
            if (dicFileRefTracks == null || dicFileRefTracks.Count == 0)
                return lstHttpFileInfo;
            var lstHttpFileWrapper = this.GetHttpFileWrapperListFromFileRefTracks(dicFileRefTracks);
            if (lstHttpFileWrapper == null || lstHttpFileWrapper.Count == 0)
                return lstHttpFileInfo;
            lstHttpFileInfo = this.GetHttpFileInfoListFromHttpFileWrapperList(lstHttpFileWrapper);
            return lstHttpFileInfo;
        }

        private List<HttpFileInfo> GetHttpFileInfoListFromCustomerFileWrappers(Dictionary<int, CustomerFileWrapper> dicCustomerFileWrappers)
        {
            var lstHttpFileInfo = new List<HttpFileInfo>();
            if (dicCustomerFileWrappers == null || dicCustomerFileWrappers.Count == 0)
                return lstHttpFileInfo;
            var lstHttpFileWrapper = this.GetHttpFileWrapperListFromCustomerFileWrappers(dicCustomerFileWrappers);
            if (lstHttpFileWrapper == null)
                return lstHttpFileInfo;
            if (lstHttpFileWrapper.Count == 0)
                return lstHttpFileInfo;
            lstHttpFileInfo = this.GetHttpFileInfoListFromHttpFileWrapperList(lstHttpFileWrapper);
            return lstHttpFileInfo;
        }

        private List<HttpFileInfo> GetHttpFileInfoListFromFileRefs(Dictionary<int, FileRef> dicFileRefs)
        {
            var lstHttpFileInfo = new List<HttpFileInfo>();
            if (dicFileRefs == null || dicFileRefs.Count == 0)
                return lstHttpFileInfo;
            var lstHttpFileWrapper = this.GetHttpFileWrapperListFromFileRefs(dicFileRefs);
            if (lstHttpFileWrapper == null || lstHttpFileWrapper.Count == 0)
                return lstHttpFileInfo;
            lstHttpFileInfo = this.GetHttpFileInfoListFromHttpFileWrapperList(lstHttpFileWrapper);
            return lstHttpFileInfo;
        }
        
        /// <summary>
        /// Matches on the wrapper's HttpFilePath, compared upper-cased with the invariant culture,
        /// so the match ignores case. No match, or two or more matches, returns null, which leaves
        /// the caller's FileRef without info.
        /// </summary>
        private HttpFileInfo GetHttpFileInfoFromList(List<HttpFileInfo> lstHttpFileInfo, string strHttpFilePathToLook)
        {
            if (lstHttpFileInfo == null || lstHttpFileInfo.Count == 0)
                return null;
            var lstColRes = lstHttpFileInfo.Where(httpFileInfo => httpFileInfo.HttpFileWrapperAssociated.HttpFilePath.ToUpper(CultureInfo.InvariantCulture) == strHttpFilePathToLook.ToUpper(CultureInfo.InvariantCulture));
            if (lstColRes == null || lstColRes.Count() != 1)
                return null;
            return lstColRes.ToList()[0];
        }

        /// <summary>
        /// Mutates the FileRef objects held inside the tracks; the dictionary itself is not
        /// replaced despite the ref parameter. FileRefs without a unique match keep whatever
        /// HttpFileInfo they already had.
        /// </summary>
        private void AssociateHttpFileInfoInstancesToFileRefTracks(List<HttpFileInfo> lstHttpFileInfo, ref Dictionary<int, FileRefTrack> dicFileRefTracks)
        {
            if (lstHttpFileInfo == null || lstHttpFileInfo.Count == 0)
                return;
            if (dicFileRefTracks == null || dicFileRefTracks.Count == 0)
                return;
            foreach (var fileRefTrack in dicFileRefTracks.Values)
            {
                if (fileRefTrack != null && fileRefTrack.FileRefWrapperAssociated != null && fileRefTrack.FileRefWrapperAssociated.FileRefAssociated != null)
                {
                    var httpFileInfo = this.GetHttpFileInfoFromList(lstHttpFileInfo, fileRefTrack.FileRefWrapperAssociated.FileRefAssociated.HttpPath);
                    if (httpFileInfo != null)
                        fileRefTrack.FileRefWrapperAssociated.FileRefAssociated.HttpFileInfoAssociated = httpFileInfo;
                }
            }
        }
        
        private void AssociateHttpFileInfoInstancesToCustomerFileWrappers(List<HttpFileInfo> lstHttpFileInfo, ref Dictionary<int, CustomerFileWrapper> dicCustomerFileWrappers)
        {
            if (lstHttpFileInfo == null || lstHttpFileInfo.Count == 0)
                return;
            if (dicCustomerFileWrappers == null || dicCustomerFileWrappers.Count == 0)
                return;
            foreach (var cusFileWrapper in dicCustomerFileWrappers.Values)
            {
                if (cusFileWrapper != null && cusFileWrapper.FileRefWrapperAssociated != null && cusFileWrapper.FileRefWrapperAssociated.FileRefAssociated != null)
                {
                    var httpFileInfo = this.GetHttpFileInfoFromList(lstHttpFileInfo, cusFileWrapper.FileRefWrapperAssociated.FileRefAssociated.HttpPath);
                    if (httpFileInfo != null)
                        cusFileWrapper.FileRefWrapperAssociated.FileRefAssociated.HttpFileInfoAssociated = httpFileInfo;
                }
            }
        }

        private void AssociateHttpFileInfoInstancesToFileRefs(List<HttpFileInfo> lstHttpFileInfo, ref Dictionary<int, FileRef> dicFileRefs)
        {
            if (lstHttpFileInfo == null || lstHttpFileInfo.Count == 0)
                return;
            if (dicFileRefs == null || dicFileRefs.Count == 0)
                return;
            foreach (var fileRef in dicFileRefs.Values)
            {
                if (fileRef != null)
                {
                    var httpFileInfo = this.GetHttpFileInfoFromList(lstHttpFileInfo, fileRef.HttpPath);
                    if (httpFileInfo != null)
                        fileRef.HttpFileInfoAssociated = httpFileInfo;
                }
            }
        }

        /// <summary>
        /// Same filtering rules as GetFileRefsByFilters, but each FileRef is wrapped in a
        /// FileRefTrack marked Unchanged, so later edits can be detected against the loaded state.
        /// </summary>
        public Dictionary<int, FileRefTrack> GetFileRefTracksByFilters(WebProduct wp, FileType fileType, string strFileName)
        {
            var dicFileRefTracks = new Dictionary<int, FileRefTrack>();
            string strSqlQuery = " SELECT FIL_ID, FTY_ID, PRO_ID, FIL_NAME, FIL_HTTPPATH, FIL_ALLOW_OVERWRITE, FIL_DESCRIPTION FROM GALVATEC_FILE";
            string strSqlFilter = "";
            if (wp != null)
            {
                if (wp.ProductId > 0)
                    strSqlFilter += (" PRO_ID = " + wp.ProductId.ToString());
                else
                    return dicFileRefTracks;
            }
            if (fileType != null)
            {
                if (strSqlFilter.Length > 0)
                    strSqlFilter += " AND";
                if (fileType.Id > 0)
                    strSqlFilter += (" FTY_ID = " + fileType.Id.ToString());
                else
                    return dicFileRefTracks;
            }
            if (strFileName.Length > 0)
            {
                if (strSqlFilter.Length > 0)
                    strSqlFilter += " AND";
                strSqlFilter += (" FIL_NAME LIKE '" + EscapeSqlString(strFileName) + "%'");
            }
            if (strSqlFilter.Length > 0)
                strSqlQuery += " WHERE" + strSqlFilter;
            DataSet dsRes = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSqlQuery, false);
            if (dsRes == null || dsRes.Tables == null || dsRes.Tables.Count == 0 || dsRes.Tables[0].Rows.Count == 0)
                return dicFileRefTracks;
            foreach (DataRow drFileRef in dsRes.Tables[0].Rows)
            {
                FileRef frCreated = this.GetFileRefFromDataRow(drFileRef);
                if (frCreated != null)
                {
                    if (!dicFileRefTracks.ContainsKey(frCreated.Id))
                    {
                        // Freshly loaded references start as Unchanged; only later edits move them
                        // to Created, Modified or Deleted, which the save path looks for.
                        var frtCreated = new FileRefTrack(new FileRefWrapper(frCreated, ObjectState.Unchanged));
                        dicFileRefTracks.Add(frtCreated.FileRefWrapperAssociated.FileRefAssociated.Id, frtCreated);
                    }
                }
            }
            var lstFileInfo = this.GetHttpFileInfoListFromFileRefTracks(dicFileRefTracks);
            this.AssociateHttpFileInfoInstancesToFileRefTracks(lstFileInfo, ref dicFileRefTracks);
            return dicFileRefTracks;
        }

        /// <summary>
        /// Wraps already loaded references without any query or web-service call, so no
        /// HttpFileInfo is fetched here. Keys are FileRef ids and a repeated id keeps the first
        /// one.
        /// </summary>
        public Dictionary<int, FileRefTrack> GetFileRefTracksFromFileRefs(Dictionary<int, FileRef> dicFileRefs)
        {
            var dicFileRefTracks = new Dictionary<int, FileRefTrack>();
            if (dicFileRefs == null || dicFileRefs.Count == 0)
                return dicFileRefTracks;
            foreach (var fileRef in dicFileRefs.Values)
            {
                if (fileRef != null)
                {
                    if (!dicFileRefTracks.ContainsKey(fileRef.Id))
                    {
                        var frtCreated = new FileRefTrack(new FileRefWrapper(fileRef, ObjectState.Unchanged));
                        dicFileRefTracks.Add(frtCreated.FileRefWrapperAssociated.FileRefAssociated.Id, frtCreated);
                    }
                }
            }
            return dicFileRefTracks;
        }

        #endregion // Query and creation From Db

        #region Methods

        public string GetGalvatecHttpPathFromLocalFile(string strFileName, FileRefSettings fileRefSettings)
        {
            if (strFileName.Trim().Length == 0)
                return "";
            if (fileRefSettings == null || fileRefSettings.WebProductAssociated == null || fileRefSettings.FileTypeAssociated == null)
                return "";
            string strURL = ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.HttpPath + "/" + fileRefSettings.WebProductAssociated.Name + "/" + FilesFolderName + "/" + fileRefSettings.FileTypeAssociated.FilesFolderName;
            if (!string.IsNullOrEmpty(fileRefSettings.DowLocName))
                strURL += ("/" + fileRefSettings.DowLocName);
            strURL += ("/" + strFileName);
            return strURL;
        }

        public string GetGalvatecHttpInternalFolderPathFromLocalFile(WebProduct wp, string strDowLocName, FileType fileType)
        {
            if (wp == null || fileType == null)
                return "";
            var fileRefSettings = new FileRefSettings(fileType, wp, strDowLocName, "", false, "");
            return GetGalvatecHttpInternalFolderPathFromLocalFile(fileRefSettings);
        }
        
        /// <summary>
        /// Same layout as the public URL but rooted at InternalHttpPath. It stops at the folder,
        /// without a file name or a trailing slash.
        /// </summary>
        public string GetGalvatecHttpInternalFolderPathFromLocalFile(FileRefSettings fileRefSettings)
        {
            if (fileRefSettings == null || fileRefSettings.WebProductAssociated == null)
                return "";
            if (fileRefSettings.FileTypeAssociated == null)
                return "";
            string strURL = ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalHttpPath + "/" 
                            + fileRefSettings.WebProductAssociated.Name + "/" + FilesFolderName + "/" + fileRefSettings.FileTypeAssociated.FilesFolderName;
            if (!string.IsNullOrEmpty(fileRefSettings.DowLocName))
                strURL += ("/" + fileRefSettings.DowLocName);
            return strURL;
        }

        public string GetGalvatecFTPPathFromLocalFile(string strFileName, WebProduct wp, string strDowLocName, FileType fileType)
        {
            if (wp == null || fileType == null)
                return "";
            var fileRefSettings = new FileRefSettings(fileType, wp, strDowLocName, "", false, "");
            return GetGalvatecFTPPathFromLocalFile(strFileName, fileRefSettings);
        }
        
        /// <summary>
        /// FTP path of a file, built like the HTTP URL but on the FTPPath base. It returns "" for a
        /// blank name, which GetFileRefFromDataRow treats as an invalid row.
        /// </summary>
        public string GetGalvatecFTPPathFromLocalFile(string strFileName, FileRefSettings fileRefSettings)
        {
            if (strFileName.Trim().Length == 0 || fileRefSettings == null)
                return "";
            if (fileRefSettings.WebProductAssociated == null || fileRefSettings.FileTypeAssociated == null)
                return "";
            string strURL = ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.FTPPath + "/" + fileRefSettings.WebProductAssociated.Name + "/" + FilesFolderName + "/" + fileRefSettings.FileTypeAssociated.FilesFolderName;
            if (!string.IsNullOrEmpty(fileRefSettings.DowLocName))
                strURL += ("/" + fileRefSettings.DowLocName);
            strURL += ("/" + strFileName);
            return strURL;
        }

        public string GetGalvatecFTPInternalFolderPathFromLocalFile(WebProduct wp, string strDowLocName, FileType fileType)
        {
            if (wp == null || fileType == null)
                return "";
            var fileRefSettings = new FileRefSettings(fileType, wp, strDowLocName, "", false, "");
            return this.GetGalvatecFTPInternalFolderPathFromLocalFile(fileRefSettings);
        }

        /// <summary>
        /// Unlike the other builders, the root is concatenated without an added slash and every
        /// segment ends in "/". For example, product Alpha, folder Docs and location L1 give
        /// &lt;FTPDownloadRootFolder&gt;Alpha/Files/Docs/L1/.
        /// </summary>
        public string GetGalvatecFTPInternalFolderPathFromLocalFile(FileRefSettings fileRefSettings)
        {
            if (fileRefSettings == null || fileRefSettings.WebProductAssociated == null)
                return "";
            if (fileRefSettings.FileTypeAssociated == null)
                return "";
            string strURL = CDownloadLocationManager.Instance.FTPDownloadRootFolder + fileRefSettings.WebProductAssociated.Name + "/" + FilesFolderName + "/" + fileRefSettings.FileTypeAssociated.FilesFolderName + "/";
            if (!string.IsNullOrEmpty(fileRefSettings.DowLocName))
                strURL += (fileRefSettings.DowLocName + "/");
            return strURL;
        }

        /// <summary>
        /// Returns true as soon as any row has this exact HTTP path, and reports the first row's
        /// id. A row whose id does not parse still returns true, with iFileId left at -1. A blank
        /// path returns false without querying.
        /// </summary>
        public bool ExistsHttpFilePathInDB(string strHttpFilePath, out int iFileId)
        {
            iFileId = -1;
            if (strHttpFilePath.Trim().Length == 0)
                return false;
            string strSqlQuery = " SELECT FIL_ID FROM GALVATEC_FILE WHERE FIL_HTTPPATH = '" + EscapeSqlString(strHttpFilePath) + "'";
            DataSet dsRes = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSqlQuery, false);
            if (dsRes == null || dsRes.Tables == null || dsRes.Tables.Count == 0 || dsRes.Tables[0].Rows.Count == 0)
                return false;
            try
            {
                iFileId = Convert.ToInt32(dsRes.Tables[0].Rows[0]["FIL_ID"].ToString());
            }
            catch (Exception)
            {
                iFileId = -1;
            }
            return true;
        }

        #endregion // Methods

        #endregion // FileRef

        #region CustomerFile

        #region Query and creation From Db

        /// <summary>
        /// The three id columns must exist in the row, since the indexer throws on a missing
        /// column. Their values are parsed later.
        /// </summary>
        private bool IsCustomerDataRowValid(DataRow drCustomer)
        {
            if (drCustomer == null)
                return false;
            if (drCustomer["UFI_ID"] == null || drCustomer["USE_ID"] == null || drCustomer["FIL_ID"] == null)
                return false;
            return true;
        }

        /// <summary>
        /// Rebuilds a customer link from one row, loading the customer with one UserManager call
        /// per row. The supplied FileRef is reused only when its id equals the row's FIL_ID.
        /// Otherwise, including when it is null, the reference is reloaded by id from the database.
        /// </summary>
        private CustomerFile GetCustomerFileFromDataRow(DataRow drCustomerFile, FileRef fileRef)
        {
            if (drCustomerFile == null)
                return null;
            if (!IsCustomerDataRowValid(drCustomerFile))
                return null;
            int iUserFileId = -1;
            int iCustomerId = -1;
            int iFileId = -1;
            try
            {
                iUserFileId = Convert.ToInt32(drCustomerFile["UFI_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }
            try
            {
                iCustomerId = Convert.ToInt32(drCustomerFile["USE_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }
            try
            {
                iFileId = Convert.ToInt32(drCustomerFile["FIL_ID"].ToString());
            }
            catch (Exception)
            {
                return null;
            }
            Customer customer = UserManager.Instance.GetCustomerByCustomerId(iCustomerId);
            if (customer == null)
                return null;
            if (fileRef == null)
                fileRef = this.GetFileByFileId(iFileId);
            else if(fileRef.Id != iFileId)
                fileRef = this.GetFileByFileId(iFileId);
            if (fileRef == null)
                return null;
            return new CustomerFile(iUserFileId, customer, fileRef);
        }

        private CustomerFile GetCustomerFileFromDataRow(DataRow drCustomerFile)
        {
            return this.GetCustomerFileFromDataRow(drCustomerFile, null);
        }

        /// <summary>
        /// The link id is set to the FileRef id rather than a UFI_ID, so customer files built this
        /// way are keyed per file.
        /// </summary>
        private CustomerFile GetCustomerFileFromDataRow(Customer customer, FileRef fileRef)
        {
            if (customer == null || fileRef == null)
                return null;
            return new CustomerFile(fileRef.Id, customer, fileRef);
        }

        /// <summary>
        /// Identifies the customer by name only. Like the overload above, it uses the file id as
        /// the link id.
        /// </summary>
        private CustomerFile GetCustomerFileFromDataRow(string strCustomerOrAccountName, FileRef fileRef)
        {
            if (string.IsNullOrEmpty(strCustomerOrAccountName) || fileRef == null )
                return null;
            return new CustomerFile(fileRef.Id, strCustomerOrAccountName, fileRef);
        }

        /// <summary>
        /// Lists every customer linked to one file. Each link becomes a CustomerFileWrapper over a
        /// fresh Unchanged FileRefWrapper keyed by UFI_ID. No HttpFileInfo is fetched.
        /// </summary>
        public Dictionary<int, CustomerFileWrapper> GetCustomerFileWrappers(FileRef fileRef)
        {
            var dicCustomerFileWrappers = new Dictionary<int, CustomerFileWrapper>();
            if (fileRef == null)
                return dicCustomerFileWrappers;
            string strSqlQuery = " SELECT UFI_ID, USE_ID, FIL_ID FROM GALVATEC_USER_FILE WHERE FIL_ID = " + fileRef.Id.ToString();
            DataSet dsRes = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSqlQuery, false);
            if (dsRes == null || dsRes.Tables == null || dsRes.Tables.Count == 0 || dsRes.Tables[0].Rows.Count == 0)
                return dicCustomerFileWrappers;
            foreach (DataRow drCustomerFile in dsRes.Tables[0].Rows)
            {
                if (drCustomerFile != null)
                {
                    CustomerFile cusFileCreated = this.GetCustomerFileFromDataRow(drCustomerFile, fileRef);
                    if (cusFileCreated != null)
                    {
                        var frwTmp = new FileRefWrapper(cusFileCreated.FileRefAssociated, ObjectState.Unchanged);
                        CustomerFileWrapper cfwCreated = new CustomerFileWrapper(cusFileCreated.Id, cusFileCreated.CustomerAssociated, frwTmp, ObjectState.Unchanged);
                        if (!dicCustomerFileWrappers.ContainsKey(cfwCreated.Id))
                            dicCustomerFileWrappers.Add(cfwCreated.Id, cfwCreated);
                    }
                }
            }
            return dicCustomerFileWrappers;
        }

        /// <summary>
        /// Customer files of the user who owns license iLicenseId, limited to files of product pr.
        /// The subquery resolves the license to its USE_ID. A license id below 1 or a null product
        /// returns empty without querying.
        /// </summary>
        public Dictionary<int, CustomerFile> GetCustomerFilesByProduct(int iLicenseId, Product pr)
        {
            var dicCustomerFiles = new Dictionary<int, CustomerFile>();
            if (iLicenseId < 1)
                return dicCustomerFiles;
            if (pr == null)
                return dicCustomerFiles;
            string strSqlQuery = " SELECT UFI0.UFI_ID, UFI0.USE_ID, UFI0.FIL_ID FROM GALVATEC_FILE AS FIL0, GALVATEC_USER_FILE UFI0 WHERE FIL0.FIL_ID = UFI0.FIL_ID AND FIL0.PRO_ID = "
                                + pr.ProductId.ToString() + " AND UFI0.USE_ID = ( SELECT USE1.USE_ID FROM GALVATEC_USER AS USE1, GALVATEC_LICENSE AS LIC1 WHERE USE1.USE_ID = LIC1.USE_ID AND LIC1.LIC_ID = " + iLicenseId.ToString() + " )";
            DataSet dsRes = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSqlQuery, false);
            if (dsRes == null || dsRes.Tables == null || dsRes.Tables.Count == 0)
                return dicCustomerFiles;
            if (dsRes.Tables[0].Rows.Count == 0)
                return dicCustomerFiles;
            // All referenced files are loaded in one IN query instead of one query per row. Rows
            // whose file could not be built are skipped below.
            var dicFileRefs = this.GetFileRefsFromCustomerFilesDataTable(dsRes.Tables[0]);
            if (dicFileRefs == null || dicFileRefs.Count == 0)
                return dicCustomerFiles;
            int iFileId = -1;
            foreach (DataRow drCustomerFile in dsRes.Tables[0].Rows)
            {
                if (drCustomerFile == null)
                    continue;
                try
                {
                    iFileId = Convert.ToInt32(drCustomerFile["FIL_ID"].ToString());
                }
                catch (Exception)
                {
                    continue;
                }
                if (dicFileRefs.ContainsKey(iFileId))
                {
                    CustomerFile cusFileCreated = this.GetCustomerFileFromDataRow(drCustomerFile, dicFileRefs[iFileId]);
                    if (cusFileCreated != null)
                    {
                        if (!dicCustomerFiles.ContainsKey(cusFileCreated.Id))
                            dicCustomerFiles.Add(cusFileCreated.Id, cusFileCreated);
                    }
                }
            }
            // HTTP info is fetched once per distinct file. AssociateFileRefsToCustomerFiles then
            // points every customer file at the enriched instance for its id.
            var dicFileRefsInCustomerFiles = this.GetFileRefsInCustomerFiles(dicCustomerFiles);
            if (dicFileRefsInCustomerFiles == null || dicFileRefsInCustomerFiles.Count == 0)
                return dicCustomerFiles;
            var lstFileInfo = this.GetHttpFileInfoListFromFileRefs(dicFileRefsInCustomerFiles);
            this.AssociateHttpFileInfoInstancesToFileRefs(lstFileInfo, ref dicFileRefsInCustomerFiles);
            this.AssociateFileRefsToCustomerFiles(dicFileRefsInCustomerFiles, ref dicCustomerFiles);
            return dicCustomerFiles;
        }

        /// <summary>
        /// Asks the web service for the customer's file rows by product name and location name,
        /// rather than querying the database. Keys are file ids, because the CustomerFile overload
        /// used here takes its id from the FileRef.
        /// </summary>
        public Dictionary<int, CustomerFile> GetCustomerFilesByProduct(string strCustomerOrAccountName, string strProductName, string strDowLocName)
        {
            var dicCustomerFiles = new Dictionary<int, CustomerFile>();
            if (string.IsNullOrEmpty(strCustomerOrAccountName) || string.IsNullOrEmpty(strProductName))
                return dicCustomerFiles;
            DataSet dsRes = null;
            string strExceptionMsg = "";
            // With no web service configured, dsRes stays null and an empty dictionary comes back.
            if (ValidationService.Instance.WebService is not null)
            {
                dsRes = ValidationService.Instance.WebService.GetGalvatecCustomerFileRefsX(strProductName, strDowLocName, strCustomerOrAccountName, ref strExceptionMsg);
            }
            if (dsRes == null || dsRes.Tables == null || dsRes.Tables.Count == 0)
                return dicCustomerFiles;
            if (dsRes.Tables[0].Rows == null || dsRes.Tables[0].Rows.Count == 0)
                return dicCustomerFiles;
            var dicFileRefs = this.GetFileRefsFromDataTable(dsRes.Tables[0]);
            if (dicFileRefs == null || dicFileRefs.Count == 0)
                return dicCustomerFiles;
            foreach (var fileRef in dicFileRefs.Values)
            {
                if (fileRef != null)
                {
                    CustomerFile cusFile = this.GetCustomerFileFromDataRow(strCustomerOrAccountName, fileRef);
                    if (cusFile != null)
                    {
                        if (!dicCustomerFiles.ContainsKey(cusFile.Id))
                        {
                            // Besides the id check, a file whose HttpPath equals one already
                            // added, ignoring case, is dropped. Two entries whose paths are both
                            // null also count as equal, since string.Compare treats them as the
                            // same.
                            var matchedConditions = from fr in dicCustomerFiles.Values where
                                                    string.Compare(fr?.FileRefAssociated?.HttpPath, cusFile?.FileRefAssociated?.HttpPath, true) == 0
                                                    select fr;
                            if (matchedConditions == null || matchedConditions.Count() <= 0) {
                                dicCustomerFiles.Add(cusFile.Id, cusFile);
                            }
                        }
                    }
                }
            }
            // HTTP info is attached to the FileRef instances that were handed to the customer
            // files above.
            var lstFileInfo = this.GetHttpFileInfoListFromFileRefs(dicFileRefs);
            this.AssociateHttpFileInfoInstancesToFileRefs(lstFileInfo, ref dicFileRefs);
            return dicCustomerFiles;
        }
        /// <summary>
        /// Convenience overload that passes the product's and download location's names to the
        /// string-based query.
        /// </summary>
        public Dictionary<int, CustomerFile> GetCustomerFilesByProduct(string strCustomerOrAccountName, Product pr, CDownloadLocation dl)
        {
            var dicCustomerFiles = new Dictionary<int, CustomerFile>();
            if (string.IsNullOrEmpty(strCustomerOrAccountName) || pr == null || dl == null)
                return dicCustomerFiles;
            dicCustomerFiles = this.GetCustomerFilesByProduct(strCustomerOrAccountName, pr.Name, dl.Name);
            return dicCustomerFiles;
        }

        /// <summary>
        /// Collects each customer file's FileRef keyed by its id. ToDictionary requires distinct
        /// keys, so two customer files carrying the same file id raise an exception here.
        /// </summary>
        private Dictionary<int, FileRef> GetFileRefsInCustomerFiles(Dictionary<int, CustomerFile> dicCustomerFiles)
        {
            var dicFileRefs = new Dictionary<int, FileRef>();
            if (dicCustomerFiles == null || dicCustomerFiles.Count == 0)
                return dicFileRefs;
            var lstColRes = from cusFile in dicCustomerFiles.Values select cusFile.FileRefAssociated;
            if (lstColRes == null || lstColRes.Count() == 0)
                return dicFileRefs;
            return lstColRes.ToDictionary(fileRef => fileRef.Id);
        }

        /// <summary>
        /// Distinct FIL_ID values of the table, in first-seen order. Unparseable ids are skipped.
        /// </summary>
        private List<int> GetFileRefIdsInCustomerFiles(DataTable dtCustomerFiles)
        {
            List<int> lstFileRefIds = new List<int>();
            if (dtCustomerFiles == null || dtCustomerFiles.Rows == null || dtCustomerFiles.Rows.Count == 0)
                return lstFileRefIds;
            int iFileId = -1;
            foreach (DataRow row in dtCustomerFiles.Rows)
            {
                if (row == null)
                    continue;
                try
                {
                    iFileId = Convert.ToInt32(row["FIL_ID"].ToString());
                }
                catch (Exception)
                {
                    continue;
                }
                if (!lstFileRefIds.Contains(iFileId))
                    lstFileRefIds.Add(iFileId);
            }
            return lstFileRefIds;
        }

        /// <summary>
        /// Converts every row with GetFileRefFromDataRow, dropping failed rows and keeping the
        /// first reference for a repeated id.
        /// </summary>
        private Dictionary<int, FileRef> GetFileRefsFromDataTable(DataTable dtFileRefs)
        {
            Dictionary<int, FileRef> dicFileRefs = new Dictionary<int, FileRef>();
            if (dtFileRefs == null || dtFileRefs.Rows == null || dtFileRefs.Rows.Count == 0)
                return dicFileRefs;
            foreach (DataRow row in dtFileRefs.Rows)
            {
                if (row == null)
                    continue;
                FileRef fileRef = this.GetFileRefFromDataRow(row);
                if (fileRef != null && !dicFileRefs.ContainsKey(fileRef.Id))
                    dicFileRefs.Add(fileRef.Id, fileRef);
            }
            return dicFileRefs;
        }

        /// <summary>
        /// Loads the referenced files with one FIL_ID IN (...) query built from the distinct ids. A
        /// failed query returns null, while no rows or no ids return an empty dictionary; callers
        /// check for both.
        /// </summary>
        private Dictionary<int, FileRef> GetFileRefsFromCustomerFilesDataTable(DataTable dtCustomerFiles)
        {
            var dicFileRefs = new Dictionary<int, FileRef>();
            if (dtCustomerFiles == null || dtCustomerFiles.Rows == null || dtCustomerFiles.Rows.Count == 0)
                return dicFileRefs;
            var colFileRefIds = this.GetFileRefIdsInCustomerFiles(dtCustomerFiles);
            if (colFileRefIds == null || colFileRefIds.Count == 0)
                return dicFileRefs;
            string strFilterValues = Utilities.GetStringTokensSeparatedByCommaFromStringList(colFileRefIds);
            if (strFilterValues.Trim().Length == 0)
                return dicFileRefs;
            string strSqlQuery = " SELECT FIL_ID, FTY_ID, PRO_ID, FIL_NAME, FIL_HTTPPATH, FIL_ALLOW_OVERWRITE, FIL_DESCRIPTION FROM GALVATEC_FILE WHERE FIL_ID IN ("
                               + strFilterValues + ")";
            DataSet dsRes = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSqlQuery, false);
            if (dsRes == null || dsRes.Tables == null || dsRes.Tables.Count == 0)
                return null;
            dicFileRefs = this.GetFileRefsFromDataTable(dsRes.Tables[0]);
            return dicFileRefs;
        }

        /// <summary>
        /// Swaps each customer file's FileRef for the dictionary's instance with the same id. This
        /// way every link shares the object that received HttpFileInfo. Ids missing from the
        /// dictionary keep their current reference.
        /// </summary>
        private void AssociateFileRefsToCustomerFiles(Dictionary<int, FileRef> dicFileRefs, ref Dictionary<int, CustomerFile> dicCustomerFiles)
        {
            if (dicFileRefs == null || dicFileRefs.Count == 0 || dicCustomerFiles == null || dicCustomerFiles.Count == 0)
                return;
            foreach (CustomerFile cusFile in dicCustomerFiles.Values)
            {
                if (cusFile != null && cusFile.FileRefAssociated != null)
                {
                    if (dicFileRefs.ContainsKey(cusFile.FileRefAssociated.Id))
                        cusFile.FileRefAssociated = dicFileRefs[cusFile.FileRefAssociated.Id];
                }
            }
        }

        /// <summary>
        /// All file links of one customer, loaded in three steps: the link rows, then their files
        /// in one batch, then HTTP info in one batch. Wrappers are keyed by UFI_ID and start
        /// Unchanged.
        /// </summary>
        public Dictionary<int, CustomerFileWrapper> GetCustomerFileWrappers(Customer customer)
        {
            var dicCustomerFileWrappers = new Dictionary<int, CustomerFileWrapper>();
            if (customer == null)
                return dicCustomerFileWrappers;
            string strSqlQuery = " SELECT UFI_ID, USE_ID, FIL_ID FROM GALVATEC_USER_FILE WHERE USE_ID = " + customer.CustomerId.ToString();
            DataSet dsRes = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSqlQuery, false);
            if (dsRes == null || dsRes.Tables == null || dsRes.Tables.Count == 0 || dsRes.Tables[0].Rows.Count == 0)
                return dicCustomerFileWrappers;
            var dicFileRefs = this.GetFileRefsFromCustomerFilesDataTable(dsRes.Tables[0]);
            if (dicFileRefs == null || dicFileRefs.Count == 0)
                return dicCustomerFileWrappers;
            int iFileId = -1;
            foreach (DataRow drCustomerFile in dsRes.Tables[0].Rows)
            {
                if (drCustomerFile == null)
                    continue;
                try
                {
                    iFileId = Convert.ToInt32(drCustomerFile["FIL_ID"].ToString());
                }
                catch (Exception)
                {
                    continue;
                }
                if (dicFileRefs.ContainsKey(iFileId))
                {
                    CustomerFile cusFileCreated = this.GetCustomerFileFromDataRow(drCustomerFile, dicFileRefs[iFileId]);
                    if (cusFileCreated != null)
                    {
                        var frwTmp = new FileRefWrapper(cusFileCreated.FileRefAssociated, ObjectState.Unchanged);
                        CustomerFileWrapper cfwCreated = new CustomerFileWrapper(cusFileCreated.Id, cusFileCreated.CustomerAssociated, frwTmp, ObjectState.Unchanged);
                        if (!dicCustomerFileWrappers.ContainsKey(cfwCreated.Id))
                            dicCustomerFileWrappers.Add(cfwCreated.Id, cfwCreated);
                    }
                }
            }
            var lstFileInfoList = this.GetHttpFileInfoListFromCustomerFileWrappers(dicCustomerFileWrappers);
            this.AssociateHttpFileInfoInstancesToCustomerFileWrappers(lstFileInfoList, ref dicCustomerFileWrappers);
            return dicCustomerFileWrappers;
        }

        #endregion // Query and creation From Db

        #region Methods

        /// <summary>
        /// Customer lookup with all its filters is delegated to UserManager. Each customer becomes
        /// an empty CustomerFilesTrack keyed by CustomerId, with no file links loaded.
        /// </summary>
        public Dictionary<int, CustomerFilesTrack> GetCustomerFilesTracksDicByFilters(int iCustomerId, string strCustomerName, bool bMatchExactCustomerName, string strUserType, string strCountryName,
                                                                                      string strCityName, string strOfficeName, SiteLicenseStateFilter siteLicStateFilter, bool bSilent)
        {
            var dicCustomerFilesTracks = new Dictionary<int, CustomerFilesTrack>();
            var dicCustomers = UserManager.Instance.GetCustomersDicByFilters(iCustomerId, strCustomerName, bMatchExactCustomerName, strUserType, strCountryName, strCityName,
                                                                             strOfficeName, siteLicStateFilter, bSilent);
            if (dicCustomers == null || dicCustomers.Count == 0)
                return dicCustomerFilesTracks;
            foreach (var customer in dicCustomers.Values)
            {
                if (customer != null)
                {
                    if (!dicCustomerFilesTracks.ContainsKey(customer.CustomerId))
                    {
                        var cusFileTrackCreated = new CustomerFilesTrack(customer);
                        dicCustomerFilesTracks.Add(cusFileTrackCreated.CustomerAssociated.CustomerId, cusFileTrackCreated);
                    }
                }
            }
            return dicCustomerFilesTracks;
        }

        /// <summary>
        /// Same wrapping as the filtered variant, for customers the caller already holds; the first
        /// track wins for a repeated CustomerId.
        /// </summary>
        public Dictionary<int, CustomerFilesTrack> GetCustomerFilesTracksFromCustomers(Dictionary<int, Customer> dicCustomers)
        {
            var dicCustomerFilesTracks = new Dictionary<int, CustomerFilesTrack>();
            if (dicCustomers == null || dicCustomers.Count == 0)
                return dicCustomerFilesTracks;
            foreach (var customer in dicCustomers.Values)
            {
                if (customer != null)
                {
                    if (!dicCustomerFilesTracks.ContainsKey(customer.CustomerId))
                    {
                        var cusFileTrackCreated = new CustomerFilesTrack(customer);
                        dicCustomerFilesTracks.Add(cusFileTrackCreated.CustomerAssociated.CustomerId, cusFileTrackCreated);
                    }
                }
            }
            return dicCustomerFilesTracks;
        }

        /// <summary>
        /// Creates one Created wrapper per customer, all sharing the track's FileRefWrapper. Ids
        /// count down from MinCustomerFileWrapperId - 1, so if that minimum is -3 they become -4,
        /// -5, -6 and so on.
        /// </summary>
        public Dictionary<int, CustomerFileWrapper> CreateCustomerFileWrappers(FileRefTrack fileRefTack, Dictionary<int, Customer> dicCustomers)
        {
            Dictionary<int, CustomerFileWrapper> dicCustomerFileWrappers = new Dictionary<int, CustomerFileWrapper>();
            if (fileRefTack == null)
                return dicCustomerFileWrappers;
            if (fileRefTack.FileRefWrapperAssociated == null)
                return dicCustomerFileWrappers;
            if (dicCustomers == null || dicCustomers.Count == 0)
                return dicCustomerFileWrappers;
            // The id is decremented only after a successful add, so null customers do not consume
            // an id.
            int iCustomerFileWrapperId = fileRefTack.MinCustomerFileWrapperId - 1;
            foreach (var customer in dicCustomers.Values)
            {
                if (customer != null)
                {
                    if (!dicCustomerFileWrappers.ContainsKey(iCustomerFileWrapperId))
                    {
                        CustomerFileWrapper cfwObj = new CustomerFileWrapper(iCustomerFileWrapperId, customer, fileRefTack.FileRefWrapperAssociated, ObjectState.Created);
                        dicCustomerFileWrappers.Add(cfwObj.Id, cfwObj);
                        iCustomerFileWrapperId--;
                    }
                }
            }
            return dicCustomerFileWrappers;
        }

        #region Add Or Remove File To Db

        /// <summary>
        /// Builds an INSERT for a new GALVATEC_FILE row whose id is computed inside SQL. Missing
        /// type or product returns "", which the caller skips.
        /// </summary>
        private string GetSqlSentenceToAddFileRef(FileRef fileRef)
        {
            if (fileRef == null || fileRef.FileTypeAssociated == null)
                return "";
            if (fileRef.WebProductAssociated == null)
                return "";
            // The id is the larger of MAX(FIL_ID)+1 and 1. An empty table gives MAX over {NULL, 1}
            // = 1; a table whose highest id is 41 gives 42. The INSERT ... SELECT adds one row per
            // row of GALVATEC_DUMMY. AllowOverwrite is written unquoted as True or False.
            return " INSERT INTO GALVATEC_FILE (FIL_ID, FTY_ID, PRO_ID, FIL_NAME, FIL_HTTPPATH, FIL_ALLOW_OVERWRITE, FIL_DESCRIPTION) SELECT (SELECT MAX(ID) AS FIL_ID FROM (SELECT MAX(FIL_ID) + 1 AS [ID] FROM GALVATEC_FILE UNION SELECT 1 AS [ID] FROM GALVATEC_DUMMY)), " 
                 + fileRef.FileTypeAssociated.Id.ToString() + ", "
                 + fileRef.WebProductAssociated.ProductId.ToString() + ", '"
                 + EscapeSqlString(fileRef.Name) + "', '" 
                 + EscapeSqlString(fileRef.HttpPath) + "', "
                 + fileRef.AllowOverwrite.ToString() + ", '"
                 + fileRef.Description.Replace("'", "''") + "' FROM GALVATEC_DUMMY";
        }

        /// <summary>
        /// Rewrites every column of the row identified by fileRef.Id from the in-memory values; it
        /// is not limited to the changed columns.
        /// </summary>
        private string GetSqlSentenceToUpdateFileRef(FileRef fileRef)
        {
            if (fileRef == null || fileRef.FileTypeAssociated == null)
                return "";
            if (fileRef.WebProductAssociated == null)
                return "";
            return " UPDATE GALVATEC_FILE SET FTY_ID = " + fileRef.FileTypeAssociated.Id.ToString()
                 + ", PRO_ID = "  + fileRef.WebProductAssociated.ProductId.ToString()
                 + ", FIL_NAME = '"  + EscapeSqlString(fileRef.Name)
                 + "', FIL_HTTPPATH = '"  + EscapeSqlString(fileRef.HttpPath)
                 + "', FIL_ALLOW_OVERWRITE = "  + fileRef.AllowOverwrite.ToString()
                 + ", FIL_DESCRIPTION = '"  + fileRef.Description.Replace("'", "''")
                 + "' WHERE FIL_ID = "  + fileRef.Id.ToString();
        }

        /// <summary>
        /// Deletes by id only. Links in GALVATEC_USER_FILE are removed by separate statements that
        /// the caller emits before this one.
        /// </summary>
        private string GetSqlSentenceToRemoveFileRef(FileRef fileRef)
        {
            if (fileRef == null)
                return "";
            return " DELETE FROM GALVATEC_FILE WHERE FIL_ID = " + fileRef.Id.ToString();
        }

        /// <summary>
        /// The new UFI_ID uses the same MAX+1-or-1 pattern as files. FIL_ID is resolved by a
        /// subquery on FIL_HTTPPATH rather than taken from the object. This lets a link point at a
        /// file inserted earlier in the same transaction, whose database id is not known in memory.
        /// </summary>
        private string GetSqlSentenceToAddCustomerFile(CustomerFile cusFile)
        {
            if (cusFile == null || cusFile.CustomerAssociated == null)
                return "";
            if (cusFile.FileRefAssociated == null)
                return "";
            return " INSERT INTO GALVATEC_USER_FILE (UFI_ID, USE_ID, FIL_ID) SELECT (SELECT MAX(ID) AS UFI_ID FROM ((SELECT MAX(UFI_ID) + 1 AS [ID] FROM GALVATEC_USER_FILE UNION SELECT 1 AS [ID] FROM GALVATEC_DUMMY))), "
                 + cusFile.CustomerAssociated.CustomerId.ToString()
                 + ", (SELECT FIL0.FIL_ID FROM GALVATEC_FILE AS FIL0 WHERE FIL0.FIL_HTTPPATH = '" + EscapeSqlString(cusFile.FileRefAssociated.HttpPath) + "') FROM GALVATEC_DUMMY";
        }
        
        /// <summary>
        /// Deletes the link by its UFI_ID, so it only affects rows loaded from the database with
        /// real ids.
        /// </summary>
        private string GetSqlSentenceToRemoveCustomerFile(CustomerFile cusFile)
        {
            if (cusFile == null)
                return "";
            return " DELETE FROM GALVATEC_USER_FILE WHERE UFI_ID = " + cusFile.Id.ToString();
        }

        /// <summary>
        /// Brings the tracks in line with the database after a successful save. The loop runs over
        /// a copy, because Deleted entries are removed from the original while iterating.
        /// </summary>
        private void UpdateFileRefTracksObjectStateAfterSaveInfo(ref Dictionary<int, FileRefTrack> dicFileRefTracks)
        {
            if (dicFileRefTracks == null || dicFileRefTracks.Count == 0)
                return;
            Dictionary<int, FileRefTrack> dicFileRefTracksClone = new Dictionary<int, FileRefTrack>(dicFileRefTracks);
            foreach (var fileRefTrack in dicFileRefTracksClone.Values)
            {
                if (fileRefTrack != null && fileRefTrack.FileRefWrapperAssociated != null && fileRefTrack.FileRefWrapperAssociated.FileRefAssociated != null)
                {
                    if (dicFileRefTracks.ContainsKey(fileRefTrack.FileRefWrapperAssociated.FileRefAssociated.Id) && dicFileRefTracks[fileRefTrack.FileRefWrapperAssociated.FileRefAssociated.Id].FileRefWrapperAssociated != null)
                    {
                        // Created and Modified references become Unchanged. A Deleted one is
                        // removed together with its whole track, skipping its customer wrappers.
                        if (fileRefTrack.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Created || fileRefTrack.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Modified)
                        {
                            dicFileRefTracks[fileRefTrack.FileRefWrapperAssociated.FileRefAssociated.Id].FileRefWrapperAssociated.CurrentObjectState = ObjectState.Unchanged;
                        }
                        else if (fileRefTrack.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Deleted)
                        {
                            dicFileRefTracks.Remove(fileRefTrack.FileRefWrapperAssociated.FileRefAssociated.Id);
                            continue;
                        }
                        // Customer links go through the same state reset, again iterating a copy
                        // so Deleted links can be removed from the live dictionary.
                        if (fileRefTrack.CustomerFileWrappers != null && fileRefTrack.CustomerFileWrappers.Count != 0)
                        {
                            Dictionary<int, CustomerFileWrapper> dicCustomerFileWrappersClone = new Dictionary<int, CustomerFileWrapper>(fileRefTrack.CustomerFileWrappers);
                            foreach (var customerFileWrapper in dicCustomerFileWrappersClone.Values)
                            {
                                if (customerFileWrapper != null && fileRefTrack.CustomerFileWrappers.ContainsKey(customerFileWrapper.Id))
                                {
                                    if (customerFileWrapper.CurrentObjectState == ObjectState.Created || customerFileWrapper.CurrentObjectState == ObjectState.Modified)
                                    {
                                        fileRefTrack.CustomerFileWrappers[customerFileWrapper.Id].CurrentObjectState = ObjectState.Unchanged;
                                    }
                                    else if (customerFileWrapper.CurrentObjectState == ObjectState.Deleted)
                                    {
                                        fileRefTrack.CustomerFileWrappers.Remove(customerFileWrapper.Id);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the post-save state reset to the per-customer tracks: saved links become
        /// Unchanged and deleted links are removed. The tracks themselves are never removed.
        /// </summary>
        private void UpdateCustomerFilesTracksObjectStateAfterSaveInfo(ref Dictionary<int, CustomerFilesTrack> dicCustomerFilesTracks)
        {
            if (dicCustomerFilesTracks == null || dicCustomerFilesTracks.Count == 0)
                return;
            foreach (var customerFileTrack in dicCustomerFilesTracks.Values)
            {
                if (customerFileTrack != null)
                {
                    if (customerFileTrack.CustomerFileWrappers != null && customerFileTrack.CustomerFileWrappers.Count != 0)
                    {
                        Dictionary<int, CustomerFileWrapper> dicCustomerFileWrappersClone = new Dictionary<int, CustomerFileWrapper>(customerFileTrack.CustomerFileWrappers);
                        foreach (var customerFileWrapper in dicCustomerFileWrappersClone.Values)
                        {
                            if (customerFileWrapper != null && customerFileTrack.CustomerFileWrappers.ContainsKey(customerFileWrapper.Id))
                            {
                                if (customerFileWrapper.CurrentObjectState == ObjectState.Created || customerFileWrapper.CurrentObjectState == ObjectState.Modified)
                                {
                                    customerFileTrack.CustomerFileWrappers[customerFileWrapper.Id].CurrentObjectState = ObjectState.Unchanged;
                                }
                                else if (customerFileWrapper.CurrentObjectState == ObjectState.Deleted)
                                {
                                    customerFileTrack.CustomerFileWrappers.Remove(customerFileWrapper.Id);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When nothing is pending it returns true without any side effects. Otherwise
        /// UpdatedFilesManager processes the file tracks first, and the database save runs only if
        /// that succeeds. Both messages are joined with a blank line between them.
        /// </summary>
        public bool SaveFileRefTracksAndCustomerFileTracksInfo(Dictionary<int, FileRefTrack> dicFileRefTracks, ref UploadFileTrackSuscriptor uftSuscriptor, Dictionary<int, CustomerFilesTrack> dicCustomerFilesTracks, ref string strProcessInfo)
        {
            strProcessInfo = "";
            bool bThereIsFileRefTracksToUpdate = this.IsThereFileRefTracksInfoToUpdate(dicFileRefTracks);
            bool bThereIsCustomerFilesTracksToUpdate = this.IsThereCustomerFilesTrackInfoToUpdate(dicCustomerFilesTracks);
            if (!bThereIsFileRefTracksToUpdate && !bThereIsCustomerFilesTracksToUpdate)
                return true;
            if (!UpdatedFilesManager.Instance.UpdateFileRefTracksInfo(dicFileRefTracks, ref uftSuscriptor, ref strProcessInfo))
                return false;
            string strInfoToReturn = "";
            bool bBoolRes = this.SaveFileRefTracksAndCustomerFileTracksToDB(dicFileRefTracks, dicCustomerFilesTracks, ref strInfoToReturn);
            strProcessInfo = strProcessInfo + "\n\n" + strInfoToReturn;
            return bBoolRes;
        }

        /// <summary>
        /// Every statement runs in a single transaction, so either all changes reach the database
        /// or none do. Object states are reset only after success, so after a failure the same
        /// tracks produce the same statements again.
        /// </summary>
        public bool SaveFileRefTracksAndCustomerFileTracksToDB(Dictionary<int, FileRefTrack> dicFileRefTracks, Dictionary<int, CustomerFilesTrack> dicCustomerFilesTracks, ref string strReturnMsg)
        {
            strReturnMsg = "";
            bool bThereIsFileRefTracksToUpdate = this.IsThereFileRefTracksInfoToUpdate(dicFileRefTracks);
            bool bThereIsCustomerFilesTracksToUpdate = this.IsThereCustomerFilesTrackInfoToUpdate(dicCustomerFilesTracks);
            if (!bThereIsFileRefTracksToUpdate && !bThereIsCustomerFilesTracksToUpdate)
                return true;
            ArrayList arrSqlSentences = this.CreateSqlSentencesFromFileRefTracksAndCustomerFileTracks(dicFileRefTracks, dicCustomerFilesTracks);
            if (arrSqlSentences == null)
            {
                strReturnMsg = "The Sql Sentences to Update Information have not been able to be created.";
                return false;
            }
            strReturnMsg = "";
            if (!DataBaseManager.Instance.ExeNonQueriesInTransaction(arrSqlSentences, ref strReturnMsg))
            {
                strReturnMsg = "The Sql Sentences to Update Information have generated the next conflicts:\n\n" + strReturnMsg + "\n\nThe Information has not been updated to the DataBase.";
                return false;
            }
            // Each group is reset only if it had pending changes, so unchanged inputs are left
            // untouched.
            if (bThereIsFileRefTracksToUpdate)
                this.UpdateFileRefTracksObjectStateAfterSaveInfo(ref dicFileRefTracks);
            if (bThereIsCustomerFilesTracksToUpdate)
                this.UpdateCustomerFilesTracksObjectStateAfterSaveInfo(ref dicCustomerFilesTracks);
            return true;             
        }

        /// <summary>
        /// Removes customer-side links that would clash with this file track's own pending changes.
        /// A Created or Unknown track filters nothing. The dictionary is replaced, not edited, so
        /// callers must store the ref result back.
        /// </summary>
        private void FilterCustomerFileWrappersToAddOrDeleteFromDir(FileRefTrack frtUsedToFilter, ref Dictionary<int, CustomerFileWrapper> dicCustomerFileWrappers)
        {
            if (frtUsedToFilter == null || frtUsedToFilter.FileRefWrapperAssociated == null)
                return;
            if (frtUsedToFilter.FileRefWrapperAssociated.FileRefAssociated == null)
                return;
            if (frtUsedToFilter.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Created || frtUsedToFilter.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Unknown)
                return;
            if (dicCustomerFileWrappers == null || dicCustomerFileWrappers.Count == 0)
                return;
            // First pass: keep links unless they point at this file's id and are themselves
            // Created or Deleted. The file track's own statements already cover those links.
            var lstCFwExisting = from cfw in dicCustomerFileWrappers.Values where !(cfw.FileRefWrapperAssociated.FileRefAssociated.Id == frtUsedToFilter.FileRefWrapperAssociated.FileRefAssociated.Id && 
                                                                                   (cfw.CurrentObjectState == ObjectState.Created || cfw.CurrentObjectState == ObjectState.Deleted)) select cfw;
            if (lstCFwExisting == null)
            {
                dicCustomerFileWrappers = new Dictionary<int, CustomerFileWrapper>(); 
                return;
            }
            if (lstCFwExisting.Count() == 0)
            {
                dicCustomerFileWrappers = new Dictionary<int, CustomerFileWrapper>();
                return;
            }
            var listCFwExisting = lstCFwExisting.ToList();
            dicCustomerFileWrappers = listCFwExisting.ToDictionary(cfw => cfw.Id);
            // Second pass: each Created or Deleted link in the file track removes any
            // customer-side link with the same HttpPath, ignoring case, so one change is never
            // applied twice.
            if (frtUsedToFilter.CustomerFileWrappers == null || frtUsedToFilter.CustomerFileWrappers.Count == 0)
                return;
            foreach (var cfwToReview in frtUsedToFilter.CustomerFileWrappers.Values)
            {
                if (cfwToReview != null)
                {
                    if (cfwToReview.CurrentObjectState == ObjectState.Created || cfwToReview.CurrentObjectState == ObjectState.Deleted)
                    {
                        lstCFwExisting = (from cfw in dicCustomerFileWrappers.Values where cfwToReview.FileRefWrapperAssociated.FileRefAssociated.HttpPath.ToUpper(CultureInfo.InvariantCulture) != cfw.FileRefWrapperAssociated.FileRefAssociated.HttpPath.ToUpper(CultureInfo.InvariantCulture)
                                                                             select cfw);
                        if (lstCFwExisting == null)
                        {
                            dicCustomerFileWrappers = new Dictionary<int, CustomerFileWrapper>();
                            return;
                        }
                        if (lstCFwExisting.Count() == 0)
                        {
                            dicCustomerFileWrappers = new Dictionary<int, CustomerFileWrapper>();
                            return;
                        }
                        listCFwExisting = lstCFwExisting.ToList();
                        dicCustomerFileWrappers = listCFwExisting.ToDictionary(cfw => cfw.Id);
                    }
                }
            }
        }

        /// <summary>
        /// The copy made below holds the same CustomerFilesTrack objects, so the filtered wrapper
        /// dictionaries are written into the caller's tracks as well as the returned ones.
        /// </summary>
        private Dictionary<int, CustomerFilesTrack> FilterConflictedChangesFromCusFileTracksRespectToFileRefTracks(Dictionary<int, FileRefTrack> dicFileRefTracks, 
                                                                                                                   Dictionary<int, CustomerFilesTrack> dicCustomerFilesTracks,
                                                                                                                   ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (dicFileRefTracks == null || dicCustomerFilesTracks == null)
                return dicCustomerFilesTracks;
            if (dicFileRefTracks.Count == 0 || dicCustomerFilesTracks.Count == 0)
                return dicCustomerFilesTracks;
            Dictionary<int, CustomerFilesTrack> dicCustomerFileTracksClone = new Dictionary<int, CustomerFilesTrack>(dicCustomerFilesTracks);
            Dictionary<int, CustomerFileWrapper> dicCustomerFileWrappers = null;
            foreach (var fileRefTrack in dicFileRefTracks.Values)
            {
                if (fileRefTrack != null)
                {
                    foreach (var customerFilesTrack in dicCustomerFileTracksClone.Values)
                    {
                        if (customerFilesTrack != null && customerFilesTrack.CustomerFileWrappers != null && customerFilesTrack.CustomerFileWrappers.Count != 0)
                        {
                            dicCustomerFileWrappers = customerFilesTrack.CustomerFileWrappers;
                            this.FilterCustomerFileWrappersToAddOrDeleteFromDir(fileRefTrack, ref dicCustomerFileWrappers);
                            customerFilesTrack.CustomerFileWrappers = dicCustomerFileWrappers;
                        }
                    }
                }
            }
            return dicCustomerFileTracksClone;
        }

        /// <summary>
        /// File statements come first, then customer-link statements. This order lets a link INSERT
        /// find a file inserted earlier via the FIL_HTTPPATH subquery. Conflict filtering runs only
        /// when both dictionaries are non-empty.
        /// </summary>
        private ArrayList CreateSqlSentencesFromFileRefTracksAndCustomerFileTracks(Dictionary<int, FileRefTrack> dicFileRefTracks, Dictionary<int, CustomerFilesTrack> dicCustomerFilesTracks)
        {
            ArrayList arrResults = new ArrayList();
            var arrSqlFromFileRefTracks = this.CreateSqlSentencesFromFileRefTracks(dicFileRefTracks);
            string strReturnMsg = "";
            if (dicFileRefTracks != null && dicCustomerFilesTracks != null && dicFileRefTracks.Count > 0 && dicCustomerFilesTracks.Count > 0)
                dicCustomerFilesTracks = dicCustomerFilesTracks = this.FilterConflictedChangesFromCusFileTracksRespectToFileRefTracks(dicFileRefTracks, dicCustomerFilesTracks, ref strReturnMsg);
            var arrSqlFromCustomerFileTracks = this.CreateSqlSentencesFromCustomerFileTracks(dicCustomerFilesTracks);
            if (arrSqlFromFileRefTracks != null && arrSqlFromFileRefTracks.Count > 0)
                arrResults.AddRange(arrSqlFromFileRefTracks);
            if (arrSqlFromCustomerFileTracks != null && arrSqlFromCustomerFileTracks.Count > 0)
                arrResults.AddRange(arrSqlFromCustomerFileTracks);
            return arrResults;
        }

        /// <summary>
        /// Returns true at the first Created, Deleted or Modified file or customer link. Unchanged
        /// and Unknown states do not count.
        /// </summary>
        public bool IsThereFileRefTracksInfoToUpdate(Dictionary<int, FileRefTrack> dicFileRefTracks)
        {
            if (dicFileRefTracks == null || dicFileRefTracks.Count == 0)
                return false;
            foreach (var fileTrack in dicFileRefTracks.Values)
            {
                if (fileTrack != null && fileTrack.FileRefWrapperAssociated != null)
                {
                    if (fileTrack.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Created || fileTrack.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Deleted
                        || fileTrack.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Modified)
                        return true;
                    if (fileTrack.CustomerFileWrappers != null && fileTrack.CustomerFileWrappers.Count != 0)
                    {
                        foreach (var customerFileWrapper in fileTrack.CustomerFileWrappers.Values)
                        {
                            if (customerFileWrapper != null)
                            {
                                if (customerFileWrapper.CurrentObjectState == ObjectState.Created || customerFileWrapper.CurrentObjectState == ObjectState.Deleted || customerFileWrapper.CurrentObjectState == ObjectState.Modified)
                                    return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Created links become INSERTs and Deleted links become DELETEs. Modified or Unchanged
        /// links produce no statement.
        /// </summary>
        private ArrayList CreateSqlSentencesFromCustomerFiles(Dictionary<int, CustomerFileWrapper> dicCustomerFileWrappers)
        {
            ArrayList arrSqlSentences = new ArrayList();
            if (dicCustomerFileWrappers == null || dicCustomerFileWrappers.Count == 0)
                return arrSqlSentences;
            string strSqlSentence = "";
            foreach (var customerFileWrapper in dicCustomerFileWrappers.Values)
            {
                strSqlSentence = "";
                if (customerFileWrapper != null)
                {
                    if (customerFileWrapper.CurrentObjectState == ObjectState.Created)
                        strSqlSentence = this.GetSqlSentenceToAddCustomerFile(customerFileWrapper);
                    else if (customerFileWrapper.CurrentObjectState == ObjectState.Deleted)
                        strSqlSentence = this.GetSqlSentenceToRemoveCustomerFile(customerFileWrapper);
                    if (strSqlSentence.Trim().Length != 0)
                    {
                        var sqlInfoObj = new SqlInfo(strSqlSentence, false, true);
                        arrSqlSentences.Add(sqlInfoObj);
                    }
                }
            }
            return arrSqlSentences;
        }

        /// <summary>
        /// Used when a whole file is deleted. Every link that already exists in the database is
        /// deleted, while Created links are simply not emitted, since they were never stored.
        /// </summary>
        private ArrayList CreateSqlDeleteSentencesFromCustomerFiles(Dictionary<int, CustomerFileWrapper> dicCustomerFileWrappers)
        {
            ArrayList arrSqlSentences = new ArrayList();
            if (dicCustomerFileWrappers == null || dicCustomerFileWrappers.Count == 0)
                return arrSqlSentences;
            string strSqlSentence = "";
            foreach (var customerFileWrapper in dicCustomerFileWrappers.Values)
            {
                strSqlSentence = "";
                if (customerFileWrapper != null)
                {
                    if (customerFileWrapper.CurrentObjectState != ObjectState.Created)
                        strSqlSentence = this.GetSqlSentenceToRemoveCustomerFile(customerFileWrapper);
                    if (strSqlSentence.Trim().Length != 0)
                    {
                        var sqlInfoObj = new SqlInfo(strSqlSentence, false, true);
                        arrSqlSentences.Add(sqlInfoObj);
                    }
                }
            }
            return arrSqlSentences;
        }

        /// <summary>
        /// For each file track emits the statements in dependency order. A Deleted file gets its
        /// link DELETEs before the file DELETE. A Created or Modified file gets its INSERT or
        /// UPDATE before its link statements.
        /// </summary>
        private ArrayList CreateSqlSentencesFromFileRefTracks(Dictionary<int, FileRefTrack> dicFileRefTracks)
        {
            ArrayList arrSqlSentences = new ArrayList();
            if (dicFileRefTracks == null || dicFileRefTracks.Count == 0)
                return arrSqlSentences;
            string strSqlSentence = "";
            foreach (var fileTrack in dicFileRefTracks.Values)
            {
                strSqlSentence = "";
                if (fileTrack != null && fileTrack.FileRefWrapperAssociated != null && fileTrack.FileRefWrapperAssociated.FileRefAssociated != null)
                {
                    if (fileTrack.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Deleted)
                    {
                        if (fileTrack.CustomerFileWrappers != null && fileTrack.CustomerFileWrappers.Count > 0)
                        {
                            var arrSqlDeleteCfw = this.CreateSqlDeleteSentencesFromCustomerFiles(fileTrack.CustomerFileWrappers);
                            if (arrSqlDeleteCfw != null && arrSqlDeleteCfw.Count > 0)
                                arrSqlSentences.AddRange(arrSqlDeleteCfw);
                        }
                        strSqlSentence = this.GetSqlSentenceToRemoveFileRef(fileTrack.FileRefWrapperAssociated.FileRefAssociated);
                        if (strSqlSentence.Trim().Length != 0)
                        {
                            var sqlInfoObj = new SqlInfo(strSqlSentence, false, true);
                            arrSqlSentences.Add(sqlInfoObj);
                        }
                    }
                    else
                    {
                        if (fileTrack.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Created)
                            strSqlSentence = this.GetSqlSentenceToAddFileRef(fileTrack.FileRefWrapperAssociated.FileRefAssociated);
                        else if (fileTrack.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Modified)
                            strSqlSentence = this.GetSqlSentenceToUpdateFileRef(fileTrack.FileRefWrapperAssociated.FileRefAssociated);
                        if (fileTrack.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Created || fileTrack.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Modified)
                        {
                            // A Created or Modified file whose statement could not be built skips
                            // its link statements too, so links are never written for a file row
                            // that was not written.
                            if (strSqlSentence.Trim().Length == 0)
                                continue;
                            var sqlInfoObj = new SqlInfo(strSqlSentence, false, true);
                            arrSqlSentences.Add(sqlInfoObj);
                        }
                        // Unchanged and Unknown files still pass their pending link changes
                        // through here.
                        if (fileTrack.CustomerFileWrappers != null && fileTrack.CustomerFileWrappers.Count != 0)
                        {
                            var arrSqlCfws = this.CreateSqlSentencesFromCustomerFiles(fileTrack.CustomerFileWrappers);
                            if (arrSqlCfws != null && arrSqlCfws.Count != 0)
                                arrSqlSentences.AddRange(arrSqlCfws);
                        }
                    }
                }
            }
            return arrSqlSentences;
        }

        /// <summary>
        /// Same test as for file tracks, restricted to the customer links.
        /// </summary>
        public bool IsThereCustomerFilesTrackInfoToUpdate(Dictionary<int, CustomerFilesTrack> dicCustomerFilesTracks)
        {
            if (dicCustomerFilesTracks == null || dicCustomerFilesTracks.Count == 0)
                return false;
            foreach (var customerFilesTrack in dicCustomerFilesTracks.Values)
            {
                if (customerFilesTrack != null && customerFilesTrack.CustomerFileWrappers != null && customerFilesTrack.CustomerFileWrappers.Count != 0)
                {
                    foreach (var customerFileWrapper in customerFilesTrack.CustomerFileWrappers.Values)
                    {
                        if (customerFileWrapper != null)
                        {
                            if (customerFileWrapper.CurrentObjectState == ObjectState.Created || customerFileWrapper.CurrentObjectState == ObjectState.Deleted || customerFileWrapper.CurrentObjectState == ObjectState.Modified)
                                return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Concatenates the link statements of every customer track in dictionary order.
        /// </summary>
        private ArrayList CreateSqlSentencesFromCustomerFileTracks(Dictionary<int, CustomerFilesTrack> dicCustomerFilesTracks)
        {
            ArrayList arrSqlSentences = new ArrayList();
            if (dicCustomerFilesTracks == null || dicCustomerFilesTracks.Count == 0)
                return arrSqlSentences;
            foreach (var customerFilesTrack in dicCustomerFilesTracks.Values)
            {
                if (customerFilesTrack != null && customerFilesTrack.CustomerFileWrappers != null && customerFilesTrack.CustomerFileWrappers.Count != 0)
                {
                    var arrSqlCfws = this.CreateSqlSentencesFromCustomerFiles(customerFilesTrack.CustomerFileWrappers);
                    if (arrSqlCfws != null && arrSqlCfws.Count != 0)
                        arrSqlSentences.AddRange(arrSqlCfws);
                }
            }
            return arrSqlSentences;
        }

        #endregion

        /// <summary>
        /// True only when exactly one of the track's links references this file id, with that
        /// link's id returned. No match or several matches return false with the id left at 0.
        /// </summary>
        public bool IsFileRefAssociatedToCustomerFilesTrack(FileRef fileRef, CustomerFilesTrack cft, ref int iExistingCustomerFileWrapper)
        {
            iExistingCustomerFileWrapper = 0;
            if (fileRef == null || cft == null)
                return false;
            if (cft.CustomerFileWrappers == null || cft.CustomerFileWrappers.Count == 0)
                return false;
            var lstColRes = from cfw in cft.CustomerFileWrappers.Values where cfw.FileRefWrapperAssociated.FileRefAssociated.Id == fileRef.Id select cfw;
            if (lstColRes == null)
                return false;
            if (lstColRes.Count() != 1)
                return false;
            iExistingCustomerFileWrapper = lstColRes.ToList()[0].Id;
            return true;
        }

        /// <summary>
        /// Keeps tracks whose FileRef belongs to the product's id, keyed by FileRef id. Every track
        /// must carry a FileRef with a product, since the filter dereferences them without checks.
        /// </summary>
        public Dictionary<int, FileRefTrack> GetFileRefTracksByWebProduct(Dictionary<int, FileRefTrack> dicFileRefTracks, WebProduct wp)
        {
            var dicFileRefTracksRes = new Dictionary<int, FileRefTrack>();
            if (dicFileRefTracks == null || dicFileRefTracks.Count == 0)
                return dicFileRefTracksRes;
            if (wp == null)
                return dicFileRefTracksRes;
            var lstColRes = from frt in dicFileRefTracks.Values where frt.FileRefWrapperAssociated.FileRefAssociated.WebProductAssociated.ProductId == wp.ProductId
                            select frt;
            if (lstColRes == null)
                return dicFileRefTracksRes;
            if (lstColRes.Count() == 0)
                return dicFileRefTracksRes;
            dicFileRefTracksRes = lstColRes.ToList().ToDictionary(frt => frt.FileRefWrapperAssociated.FileRefAssociated.Id);
            return dicFileRefTracksRes;
        }

        /// <summary>
        /// True when any GALVATEC_FILE row has exactly this name. A blank name returns false
        /// without querying.
        /// </summary>
        public bool IsFileRefNameAlreadyUsed(string strFileRefName)
        {
            if (strFileRefName.Trim().Length == 0)
                return false;
            string strSqlQuery = " SELECT FIL_ID FROM GALVATEC_FILE WHERE FIL_NAME = '" + EscapeSqlString(strFileRefName) + "'";
            DataSet dsRes = GALVATECUserFPWeb.Instance.ExecuteQueryDS(strSqlQuery, false);
            if (dsRes == null || dsRes.Tables == null || dsRes.Tables.Count == 0 || dsRes.Tables[0].Rows.Count == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Empty or unparseable text falls back to General. Enum.Parse is case-sensitive here and
        /// also accepts numeric text, so "5" becomes (FreeFileType)5 whether or not that value is
        /// defined.
        /// </summary>
        public FreeFileType GetFreeFileTypeFromString(string strFreeFileType)
        {
            if (string.IsNullOrEmpty(strFreeFileType))
                return FreeFileType.General;
            try
            {
                return (FreeFileType)Enum.Parse(typeof(FreeFileType), strFreeFileType);
            }
            catch (Exception)
            {
                return FreeFileType.General;
            }
        }

        /// <summary>
        /// File.Create creates the file or truncates an existing one, and the handle is closed at
        /// once, leaving an empty file. A blank path returns false without setting strReturnMsg.
        /// </summary>
        public bool CreateFile(string strLocalFilePath, ref string strReturnMsg)
        {
            if (strLocalFilePath.Trim().Length == 0)
                return false;
            FileStream fs = null;
            try 
            {
                fs = File.Create(strLocalFilePath);
                return true;
            }
            catch (Exception e)
            {
                strReturnMsg = Utilities.GetExceptionMsg(e);
                return false;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
            }
        }

        /// <summary>
        /// A path the caller already supplied is accepted as is. Otherwise the folder is found from
        /// the current directory and ProductManager's NetACDirectoryName, and the result is its
        /// parent. The cp argument is not read.
        /// </summary>
        public bool GetProductInstallationPath(CustomerProduct cp, ref string strInstallPath)
        {
            if (strInstallPath.Trim().Length > 0)
                return true;
            strInstallPath = Utilities.GetFirstDirPathOfADirNameFromParentDirectoryLevels(Directory.GetCurrentDirectory().ToString(), ProductManager.Instance.NetACDirectoryName);
            DirectoryInfo directoryInfo = new DirectoryInfo(strInstallPath);
            strInstallPath = directoryInfo.Parent.FullName.ToString();
            if (Directory.Exists(strInstallPath))
                return true;
            return false;
        }

        /// <summary>
        /// The checksum file sits in the same folder as the file, so the last segment is swapped,
        /// e.g. &lt;base&gt;/Alpha/Files/Docs/a.zip → &lt;base&gt;/Alpha/Files/Docs/compHash.txt.
        /// Null means the file is absent or the download failed. An empty list means no converter
        /// or no usable data.
        /// </summary>
        public List<FileChecksum> GetFileChecksums(string strFileHttpPath)
        {
            var strChecksumPath = strFileHttpPath.Substring(0, strFileHttpPath.LastIndexOf('/') + 1) + "compHash.txt";
            strChecksumPath = string.Format(strChecksumPath);
            var internetCheckDes = new WebPage(strChecksumPath);
            if (!internetCheckDes.Exists())
                return null;
            try
            {
                var handler = new HttpClientHandler();
                var client = new HttpClient(handler)
                                 {
                                     BaseAddress = new Uri(strChecksumPath),
                                     Timeout = new TimeSpan(0, 2, 0),
                                     DefaultRequestHeaders = { {"ContentType", "text/plain" }}
                                 };
                // Blocks on the async calls with .Result. The client's timeout is two minutes, and
                // the body is decoded as UTF-8.
                var response = client.GetAsync(strChecksumPath).Result;
                var strJsonString = String.Empty;
                using (StreamReader reader = new StreamReader(response.Content.ReadAsStreamAsync().Result, System.Text.Encoding.GetEncoding(System.Text.Encoding.UTF8.CodePage)))
                {
                    strJsonString = reader.ReadToEnd();
                }
                List<FileChecksum> lstFileChecksums = new List<FileChecksum>();
                
                object objRes = null;
                // Without a converter, or when it returns something other than List<FileChecksum>,
                // the empty list created above is returned.
                if (this.FileChecksumsJsonConverterFunc != null)
                {
                    objRes = this.FileChecksumsJsonConverterFunc(strJsonString, typeof(List<FileChecksum>));
                }
                if (objRes is List<FileChecksum>)
                {
                    lstFileChecksums = (List<FileChecksum>)objRes;
                }
                
                return lstFileChecksums;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Verification only fails on a proven mismatch. A missing local file, an empty list or no
        /// entry with the file's name all return true. The first entry whose name matches, ignoring
        /// case, decides the result.
        /// </summary>
        public bool IsFileChecksumValid(string strChecksumsFilePath, List<FileChecksum> lstFileChecksums)
        {
            if (!File.Exists(strChecksumsFilePath))
                return true;
            if (lstFileChecksums == null || lstFileChecksums.Count == 0)
                return true;
            var fileInfo = new FileInfo(strChecksumsFilePath);
            foreach (var fileChecksum in lstFileChecksums)
            {
                if (fileChecksum == null)
                    continue;
                if (string.Compare(fileChecksum.file, fileInfo.Name.ToUpper(), true) == 0)
                {
                    using (MD5 md5 = MD5.Create())
                    {
                        using (var stream = File.OpenRead(strChecksumsFilePath))
                        {
                            var hashFromList = fileChecksum.hash.ToUpper().Trim();
                            // BitConverter.ToString writes the MD5 bytes as upper-case hex pairs
                            // separated by dashes, e.g. bytes 0x0A 0xFF become "0A-FF". The listed
                            // hash must use that dashed form to be equal.
                            var hashFromFile = System.BitConverter.ToString(md5.ComputeHash(stream)).ToUpper().Trim();
                            if (hashFromList.Equals(hashFromFile))
                                return true;
                        }
                    }
                    return false;
                }
            }
            return true;
        }
        #endregion // Methods

        #endregion // CustomerFile

        #endregion // Public Methods

    }
}
