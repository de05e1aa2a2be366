/*
 * Pushes pending file changes to the FTP server for the download web site. UpdateFileRefTracksInfo
 * walks the web products, picks each product's changed file tracks and sends Created ones to
 * UploadFile, Modified ones to ModifyFile and Deleted ones to DeleteFile. All three share one
 * cached FTPManager, which GetConfiguredFTPManagerForFileRef swaps whenever a file lives in a
 * different remote folder. Upload progress travels from an UploadFileTrack, passed to the FTP
 * upload, through an UploadFileTrackSuscriptor that relays its events to listeners with the
 * FileRef attached. WebFile separately describes a published file for display.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Security.Permissions;
using zenraVio.Settings;
using zenraVio.Applications;
using System.Threading;
using System.Xml.Schema;
using System.Xml.Serialization;

#pragma warning disable CS0168

namespace zenraVio.Files
{
	/// <summary>
	/// Holds the one FTPManager used by every operation, so its remote path follows the last file
	/// processed.
	/// </summary>
	public class UpdatedFilesManager
	{
		#region Variables
		/// <summary>
		/// Created by the static constructor before the class is first used, so Instance never
		/// returns null.
		/// </summary>
		private static UpdatedFilesManager m_Instance = null;
		/// <summary>
		/// Shared by FTPManagerAssociated and GetConfiguredFTPManagerForFileRef; whichever runs
		/// first creates it, and the latter replaces it when a file's folder differs.
		/// </summary>
		private FTPManager m_FTPManager = null;
		#endregion
		#region Properties
		/// <summary>
		/// The associated FTPManger
		/// </summary>
		public FTPManager FTPManagerAssociated
		{
			get
			{
				// Created lazily with the internal FTP path from the download connection settings
				// wrapped in slashes, so a setting of files gives /files/. If
				// GetConfiguredFTPManagerForFileRef already set the field, that manager is
				// returned whatever its path.
				if (m_FTPManager == null)
				{
					m_FTPManager = new FTPManager("/" + ConnectionSettingsManager.Instance.HsbDownloadConnectionSettings.InternalFTPPath + "/");
				}
				return m_FTPManager;
			}
		}
        /// <summary>
        /// An instance of this class.
        /// </summary>
        public static UpdatedFilesManager Instance
        {
            get
            {
                return m_Instance;
            }
        }

		#endregion
		// Static constructor, to ensure that
		// a singleton instance is created
		// only once when the class is loaded.
		/// <summary>
		/// The default constructor.
		/// </summary>
		static UpdatedFilesManager()
		{
			m_Instance = new UpdatedFilesManager();
		}

        // Private to prevent direct instantiation.
        /// <summary>
        /// The default constructor (private).
        /// </summary>
        private UpdatedFilesManager()
		{
		}

		/// <summary>
		/// Returns a manager pointed at the file's FTPInternalFolderPath, reusing the cached one
		/// when its remote path matches ignoring case, so /Docs/ and /DOCS/ match. Otherwise the
		/// field is replaced by a new manager and the old one's CloneCredentials is called with it,
		/// so later calls and FTPManagerAssociated see the new folder. A null file ref returns null
		/// and leaves the cache unchanged.
		/// </summary>
		private FTPManager GetConfiguredFTPManagerForFileRef(FileRef fileRef)
		{
			if (fileRef == null)
			{
				return null;
			}
			if (m_FTPManager == null)
			{
				// First use: there is no earlier manager to take credentials from.
				m_FTPManager = new FTPManager(fileRef.FTPInternalFolderPath);
				return m_FTPManager;
			}
			// Upper-casing with the invariant culture makes the comparison case-insensitive
			// regardless of the machine's locale.
			if (m_FTPManager.getRemotePath().ToUpper(CultureInfo.InvariantCulture) == fileRef.FTPInternalFolderPath.ToUpper(CultureInfo.InvariantCulture))
			{
				return m_FTPManager;
			}
			// Keeps the old manager so it can pass its credentials on after the field is
			// overwritten.
			FTPManager ftpMngTemp = m_FTPManager;
			m_FTPManager = new FTPManager(fileRef.FTPInternalFolderPath);
			ftpMngTemp.CloneCredentials(m_FTPManager);
			return m_FTPManager;
		}
		
		/// <summary>
		/// Runs its checks in order: the file ref is present, the local file exists (only when
		/// bValidateLocalPath is true), and the FTP info is valid. The first failure sets
		/// strReturnMsg and returns false; the message is cleared first, so a success leaves it
		/// empty.
		/// </summary>
		private bool IsFileRefInfoValid(FileRef fileRef, 
										bool bValidateLocalPath,
										ref String strReturnMsg)
		{
			strReturnMsg = "";
			if (fileRef == null)
			{
				strReturnMsg = "The file is unknown";
				return false;
			}
			if (bValidateLocalPath)
			{
				if (!File.Exists(fileRef.LocalPath))
				{
					strReturnMsg = String.Format("The file {0} does not exist", fileRef.LocalPath);
					return false;
				}
			}
			if (!fileRef.IsFTPInfoValid)
			{
				strReturnMsg = String.Format("The FTP Information of the file {0} is invalid", fileRef.LocalPath);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Validates the file, ensures a subscriber exists, gets the manager for the file's folder
		/// and uploads the local file. The new track is loaded into the subscriber before the
		/// upload, so progress events raised during it reach the subscriber's listeners; loading
		/// also detaches the subscriber from any previous track. strReturnMsg describes the outcome
		/// either way.
		/// </summary>
		private bool UploadFile(FileRef fileRef, 
								ref UploadFileTrackSuscriptor uftSuscriptor,
								ref String strReturnMsg)
		{
			strReturnMsg = "";
			if (!IsFileRefInfoValid(fileRef, true, ref strReturnMsg))
			{
				return false;
			}
			// A null subscriber is replaced and, being passed by ref, the new one is handed back
			// to the caller.
			if (uftSuscriptor == null)
			{
				uftSuscriptor = new UploadFileTrackSuscriptor();
			}
			FTPManager ftpMng = GetConfiguredFTPManagerForFileRef(fileRef);
			if (ftpMng == null)
			{
				strReturnMsg = "The FTP Manager could not be gotten.";
				return false;
			}
			UploadFileTrack uploadFileTrack = new UploadFileTrack();
			UploadFileRef uploadFileRef = new UploadFileRef(fileRef, uploadFileTrack);
			uftSuscriptor.LoadUploadFileRef(uploadFileRef);
			try
			{
				// Any exception from the upload becomes a false result, with its message included
				// in strReturnMsg.
				ftpMng.upload(fileRef.LocalPath, true, uploadFileRef.UploadFileTrackAssociated);
			}
			catch (Exception exc)
			{
				strReturnMsg = String.Format("The file {0} could not be uploaded because " + exc.Message, fileRef.LocalPath);
				return false;
			}
			strReturnMsg = String.Format("The file {0} was uploaded successfully", fileRef.LocalPath);
			return true;
		}
		/// <summary>
		/// Replaces a remote file. The record currently in the database, looked up by the file's
		/// Id, supplies the old remote name and folder to delete; the new file is then uploaded to
		/// its own folder. Requires a non-null uftSuscriptor; UpdateFileRefTracksInfo creates one
		/// before calling.
		/// </summary>
		private bool ModifyFile(FileRef fileRef, 
								ref UploadFileTrackSuscriptor uftSuscriptor,
								ref String strReturnMsg)
		{
			strReturnMsg = "";
			if (!IsFileRefInfoValid(fileRef, true, ref strReturnMsg))
			{
				return false;
			}
			// The stored record, not the modified one, names the remote file to delete, since the
			// two can differ in name or folder.
			FileRef fileRefInDB = FilesManager.Instance.GetFileByFileId(fileRef.Id);
			if (fileRefInDB == null)
			{
				strReturnMsg = String.Format("The File {0} can not modify another file,\n\nThe Information of the File to be modified has not been found on DataBase", fileRef.LocalPath);
				return false;
			}
			FTPManager ftpMng = GetConfiguredFTPManagerForFileRef(fileRefInDB);
			if (ftpMng == null)
			{
				strReturnMsg = "The FTP Manager could not be gotten";
				return false;
			}
			// A failed delete only sets strReturnMsg and does not stop the upload; the upload
			// outcome then overwrites that message.
			try
			{
				ftpMng.deleteRemoteFile(fileRefInDB.Name);
			}
			catch(Exception exc)
			{
				strReturnMsg = String.Format("The local file {0} could not be modified because the ftp file {1} could not be deleted.\nException = " + exc.Message, fileRef.LocalPath, fileRefInDB.Name);
			}
			System.Threading.Thread.Sleep(10);
			// May switch the shared manager to the new file's folder, passing on credentials from
			// the manager used for the delete.
			ftpMng = GetConfiguredFTPManagerForFileRef(fileRef);
			if (ftpMng == null)
			{
				strReturnMsg = "The FTP Manager could not be gotten";
				return false;
			}
			UploadFileTrack uploadFileTrack = new UploadFileTrack();
			UploadFileRef uploadFileRef = new UploadFileRef(fileRef, uploadFileTrack);
			uftSuscriptor.LoadUploadFileRef(uploadFileRef);
			try
			{
				ftpMng.upload(fileRef.LocalPath, true, uploadFileTrack);
			}
			catch (Exception exc)
			{
				strReturnMsg = String.Format("The file {0} could not be modified because it could not be uploaded.\nException = " + exc.Message, fileRef.LocalPath);
				return false;
			}
            strReturnMsg = String.Format("The file {0} was modified successfully", fileRef.LocalPath);
            return true;
		}
		/// <summary>
		/// Removes the remote file named by fileRef.Name from its folder; the local file is not
		/// required to exist.
		/// </summary>
		private bool DeleteFile(FileRef fileRef,
								ref String strReturnMsg)
		{
			strReturnMsg = "";
			if (!IsFileRefInfoValid(fileRef, false, ref strReturnMsg))
			{
				return false;
			}
			FTPManager ftpMng = GetConfiguredFTPManagerForFileRef(fileRef);
			if (ftpMng == null)
			{
				strReturnMsg = "The FTP Manager could not be gotten";
				return false;
			}
			try
			{
				ftpMng.deleteRemoteFile(fileRef.Name);
			}
			catch (Exception exc)
			{
				strReturnMsg = String.Format("The file {0} could not be deleted because " + exc.Message, fileRef.LocalPath);
				return false;
			}
			strReturnMsg = String.Format("The file {0} was deleted successfully", fileRef.LocalPath);
			return true;
		}
		/// <summary>
		/// Returns true with an empty strProcessInfo when FilesManager reports nothing to update.
		/// Otherwise every track of every web product is processed even after failures; each
		/// operation's message is appended on its own line, and the final text is prefixed with a
		/// summary. The result is false if any file failed or no web products could be read.
		/// </summary>
		public bool UpdateFileRefTracksInfo(Dictionary<int, FileRefTrack> dicFileRefTracks,
											ref UploadFileTrackSuscriptor uftSuscriptor,
											ref String strProcessInfo)
		{
			strProcessInfo = "";
			if (!FilesManager.Instance.IsThereFileRefTracksInfoToUpdate(dicFileRefTracks))
			{
				return true;
			}
			// The Web Products must be updated, the others Products don't make sense here, because they are not related with the Download Web Site
			Hashtable hstWebProducts = zenraVio.Applications.ProductManager.Instance.GetWebProducts(true);
			// Null and empty product lists are both failures, because no track can then be matched
			// to a product.
			if (hstWebProducts == null)
			{
				strProcessInfo = "\nThere is not Information of Web Products.";
				return false;
			}
			if (hstWebProducts.Count == 0)
			{
				strProcessInfo = "\nThere is not Information of Web Products.";
				return false;
			}
			if (uftSuscriptor == null)
			{
				uftSuscriptor = new UploadFileTrackSuscriptor();
			}
			// Reused for each operation; every called method clears it first, so no message
			// carries over from the previous file.
			Dictionary<int,FileRefTrack> dicFileRefTracksByWebProduct = null;
			String strProcessInfoTemp = "";
			bool bResult = false;
			// Keyed by file Id, so a file that fails under several tracks or products is counted
			// once.
			Dictionary<int, FileRef> dicFilesWithErrors = new Dictionary<int,FileRef>();
			foreach (WebProduct webProduct in hstWebProducts.Values)
			{
				if (webProduct == null)
				{
					// A null product is reported in the text but does not by itself make the run
					// fail.
					strProcessInfo += "\nThere is a Web Product with empty information.";
				}
				else
				{
					dicFileRefTracksByWebProduct = FilesManager.Instance.GetFileRefTracksByWebProduct(dicFileRefTracks, webProduct);
					if (!((dicFileRefTracksByWebProduct == null)||(dicFileRefTracksByWebProduct.Count == 0)))
					{
						foreach (FileRefTrack fileRefTrack in dicFileRefTracksByWebProduct.Values)
						{
							// Reset for each track so an earlier success cannot mark this one as
							// done.
							bResult = false;
							// Tracks with no file, or whose state is Unchanged or Unknown, are
							// skipped and never count as errors.
							if (!((fileRefTrack == null) || 
								  (fileRefTrack.FileRefWrapperAssociated == null) ||
								  (fileRefTrack.FileRefWrapperAssociated.FileRefAssociated == null) ||
								  (fileRefTrack.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Unchanged) ||
								  (fileRefTrack.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Unknown)))
							{
								if (fileRefTrack.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Created)
								{
									bResult = UploadFile(fileRefTrack.FileRefWrapperAssociated.FileRefAssociated,
															ref uftSuscriptor,
															ref strProcessInfoTemp);
									strProcessInfo += "\n" + strProcessInfoTemp;
								}
								else if (fileRefTrack.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Modified)
								{
									bResult = ModifyFile(fileRefTrack.FileRefWrapperAssociated.FileRefAssociated,
															ref uftSuscriptor,
															ref strProcessInfoTemp);
									strProcessInfo += "\n" + strProcessInfoTemp;
								}
								else if (fileRefTrack.FileRefWrapperAssociated.CurrentObjectState == ObjectState.Deleted)
								{
									bResult = DeleteFile(fileRefTrack.FileRefWrapperAssociated.FileRefAssociated,
															ref strProcessInfoTemp);
									strProcessInfo += "\n" + strProcessInfoTemp;
								}
								// Also reached for any state other than Created, Modified or
								// Deleted, since bResult then stays false and the file is listed
								// as failed.
								if (!bResult)
								{
									if (!dicFilesWithErrors.ContainsKey(fileRefTrack.FileRefWrapperAssociated.FileRefAssociated.Id))
									{
										dicFilesWithErrors.Add(fileRefTrack.FileRefWrapperAssociated.FileRefAssociated.Id, fileRefTrack.FileRefWrapperAssociated.FileRefAssociated);
									}
								}
							}
						}
					}	
				}
			}
			// Example: two successful uploads and one failed delete give false, and the text
			// begins with There were files not updated.
			if (dicFilesWithErrors.Count > 0)
			{
				strProcessInfo = "There were files not updated.\n\n" + strProcessInfo;
				return false;
			}
			strProcessInfo = "The files were updated successfully.\n\n" + strProcessInfo;
			return true;
		}
	}
	/// <summary>
	/// Pairs a file with the track that reports its upload progress; both are fixed at
	/// construction.
	/// </summary>
	public class UploadFileRef
	{
		#region Variables
		private FileRef m_FileRef = null;
		private UploadFileTrack m_UploadFileTrack = null;
		#endregion
		#region Properties
		public FileRef FileRefAssociated
		{
			get
			{
				return m_FileRef;
			}
		}
		public UploadFileTrack UploadFileTrackAssociated
		{
			get
			{
				return m_UploadFileTrack;
			}
		}
		#endregion
		public UploadFileRef (	FileRef fileRef, 
								UploadFileTrack uploadFileTrack)
		{
			m_FileRef = fileRef;
			m_UploadFileTrack = uploadFileTrack;
		}
	}
	/// <summary>
	/// Progress state for one upload, passed to FTPManager.upload as the object whose values and
	/// events report progress. The setters of MaxLengthInKB, FilePositionToStartUpload, StepInKB
	/// and HasFileBeenUploaded raise their event only when the value actually changes, so setting
	/// the same value twice notifies once.
	/// </summary>
	public class UploadFileTrack : IUploadFile
	{
		#region Variables
		private List<zenraVio.Text.MessageWrapper> lstMessageWrrapers = new List<Text.MessageWrapper>();

		private double m_dMaxLengthInKB = 0;
		private int m_iFilePositionToStartUpload = 0;
		private int m_iStepInKB = 0;
		private int m_iSentBytes = 0;
		private int m_iAccumulatedBytes = 0;
		private double m_dRelationBetweenAccBytesAndStep = 0;
		private bool m_bHasFileBeenUploaded = false;
		private bool m_bResume = false;

		public event SetDoubleDel FileLengthHasBeenChanged;
		public event SetDoubleDel FilePositionToStartUploadHasBeenChanged;
		public event SetDoubleDel StepHasBeenChanged;

		public event VoidDel PerformStep;
		public event VoidDel FileHasBeenUploaded;
		public event VoidDel FileUploadHasStarted;
		#endregion
		#region Properties
		public List<zenraVio.Text.MessageWrapper> MessageWrappers
		{
			get
			{
				return lstMessageWrrapers;
			}
			set
			{
				lstMessageWrrapers = value;
			}
		}
		public double MaxLengthInKB
		{
			get
			{
				return m_dMaxLengthInKB;
			}
			set
			{
				if (m_dMaxLengthInKB == value)
				{
					return;
				}
				m_dMaxLengthInKB = value;
				if (FileLengthHasBeenChanged != null)
				{
					FileLengthHasBeenChanged(m_dMaxLengthInKB);
				}
			}
		}
		public int FilePositionToStartUpload
		{
			get
			{
				return m_iFilePositionToStartUpload;
			}
			set
			{
				if (m_iFilePositionToStartUpload == value)
				{
					return;
				}
				m_iFilePositionToStartUpload = value;
				if (FilePositionToStartUploadHasBeenChanged != null)
				{
					FilePositionToStartUploadHasBeenChanged(m_iFilePositionToStartUpload);
				}
			}
		}
		/// <summary>
		/// Math.Round with no mode rounds halves to even: 2.5 KB gives 2 and 3.5 KB gives 4.
		/// </summary>
		public int MaxLengthInKBAsInt
		{
			get
			{
				return Convert.ToInt32(Math.Round(m_dMaxLengthInKB, 0));
			}
		}
		public int StepInKB
		{
			get
			{
				return m_iStepInKB;
			}
			set
			{
				if (m_iStepInKB == value)
				{
					return;
				}
				m_iStepInKB = value;
				if (StepHasBeenChanged != null)
				{
					StepHasBeenChanged(m_iStepInKB);
				}
			}
		}
		public int SentBytes
		{
			get
			{
				return m_iSentBytes;
			}
			set
			{
				m_iSentBytes = value;
			}
		}
		public int AccumulatedBytes
		{
			get
			{
				return m_iAccumulatedBytes;
			}
			set
			{
				m_iAccumulatedBytes = value;
			}
		}
		public double RelationBetweenAccBytesAndStep
		{
			get
			{
				return m_dRelationBetweenAccBytesAndStep;
			}
			set
			{
				m_dRelationBetweenAccBytesAndStep = value;
			}
		}
		public bool HasFileBeenUploaded
		{
			get
			{
				return m_bHasFileBeenUploaded;
			}
			set
			{
				if (m_bHasFileBeenUploaded == value)
				{
					return;
				}
				// The event fires on any change, including a reset from true back to false.
				m_bHasFileBeenUploaded = value;
				if (FileHasBeenUploaded != null)
				{
					FileHasBeenUploaded();
				}
			}
		}
		public bool Resume
		{
			get
			{
				return m_bResume;
			}
			set
			{
				m_bResume = value;
			}
		}
		#endregion
		#region Notifications
		/// <summary>
		/// Raised on demand rather than from a setter, since a step carries no value.
		/// </summary>
		public void NotifyToPerformStep()
		{
			if (PerformStep != null)
			{
				PerformStep();
			}
		}
		public void NotifyFileUploadStart()
		{
			if (FileUploadHasStarted != null)
			{
				FileUploadHasStarted();
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Relays the events of one UploadFileTrack at a time, so a listener subscribes here once and
	/// keeps receiving progress as successive files are uploaded. Start and finish are also
	/// re-raised as FileRef events carrying the current file.
	/// </summary>
	public class UploadFileTrackSuscriptor : IUploadFile
	{
		#region Variables
		private UploadFileRef m_UploadFileRefAssociated = null;

		public event SetDoubleDel FileLengthHasBeenChanged;
		public event SetDoubleDel FilePositionToStartUploadHasBeenChanged;
		public event SetDoubleDel StepHasBeenChanged;
		public event VoidDel FileUploadHasStarted;
		public event FileRefDel FileRefUploadHasStarted;
		public event VoidDel PerformStep;
		public event VoidDel FileHasBeenUploaded;
		public event FileRefDel FileRefHasBeenUploaded;
		#endregion
		public UploadFileTrackSuscriptor()
		{
		}
		#region Loading
		/// <summary>
		/// Rejects a ref that is missing its file or track and keeps the current one attached.
		/// Otherwise it detaches from the previous track before attaching, so that track's later
		/// events no longer reach listeners and no handler is registered twice.
		/// </summary>
		public bool LoadUploadFileRef(UploadFileRef uploadFileRef)
		{
			if (uploadFileRef == null)
			{
				return false;
			}
			if (uploadFileRef.FileRefAssociated == null)
			{
				return false;
			}
			if (uploadFileRef.UploadFileTrackAssociated == null)
			{
				return false;
			}
			if (m_UploadFileRefAssociated != null)
			{
				UnRegisterUploadFileTrackEvents(m_UploadFileRefAssociated);
			}
			m_UploadFileRefAssociated = uploadFileRef;
			RegisterUploadFileTrackEvents(m_UploadFileRefAssociated);
			return true;
		}
		#endregion
		#region Registration/UnResgistration
		private void RegisterUploadFileTrackEvents(UploadFileRef uploadFileRef)
		{
			if (uploadFileRef == null)
			{
				return;
			}
			if (uploadFileRef.UploadFileTrackAssociated == null)
			{
				return;
			}
			// Each track event maps to a private relay method; UnRegisterUploadFileTrackEvents
			// must remove exactly the same set.
			uploadFileRef.UploadFileTrackAssociated.FileLengthHasBeenChanged += NotifyFileLengthChange;
			uploadFileRef.UploadFileTrackAssociated.FilePositionToStartUploadHasBeenChanged += NotifyFilePostionToStartUploadChange;
			uploadFileRef.UploadFileTrackAssociated.StepHasBeenChanged += NotifyStepChange;
			uploadFileRef.UploadFileTrackAssociated.FileUploadHasStarted += NotifyFileUploadStart;
			uploadFileRef.UploadFileTrackAssociated.PerformStep += NotifyPerformStep;
			uploadFileRef.UploadFileTrackAssociated.FileHasBeenUploaded += NotifyFileHasBeenUploaded;
		}
		private void UnRegisterUploadFileTrackEvents(UploadFileRef uploadFileRef)
		{
			if (uploadFileRef == null)
			{
				return;
			}
			if (uploadFileRef.UploadFileTrackAssociated == null)
			{
				return;
			}
			uploadFileRef.UploadFileTrackAssociated.FileLengthHasBeenChanged -= NotifyFileLengthChange;
			uploadFileRef.UploadFileTrackAssociated.FilePositionToStartUploadHasBeenChanged -= NotifyFilePostionToStartUploadChange;
			uploadFileRef.UploadFileTrackAssociated.StepHasBeenChanged -= NotifyStepChange;
			uploadFileRef.UploadFileTrackAssociated.FileUploadHasStarted -= NotifyFileUploadStart;
			uploadFileRef.UploadFileTrackAssociated.PerformStep -= NotifyPerformStep;
			uploadFileRef.UploadFileTrackAssociated.FileHasBeenUploaded -= NotifyFileHasBeenUploaded;
		}
		#endregion
		#region Notifications
		/// <summary>
		/// Each relay checks for listeners first, since invoking an event with no handlers attached
		/// throws a NullReferenceException.
		/// </summary>
		private void NotifyFileLengthChange(double dLength)
		{
			if (FileLengthHasBeenChanged == null)
			{
				return;
			}
			FileLengthHasBeenChanged(dLength);
		}
		private void NotifyFilePostionToStartUploadChange(double dFilePositionToStart)
		{
			if (FilePositionToStartUploadHasBeenChanged == null)
			{
				return;
			}
			FilePositionToStartUploadHasBeenChanged(dFilePositionToStart);
		}
		private void NotifyStepChange(double dNewStep)
		{
			if (StepHasBeenChanged == null)
			{
				return;
			}
			StepHasBeenChanged(dNewStep);
		}
		/// <summary>
		/// Raises the plain event first, then the FileRef variant with the loaded file.
		/// m_UploadFileRefAssociated is set whenever this runs, because the handler is attached
		/// only by LoadUploadFileRef.
		/// </summary>
		private void NotifyFileUploadStart()
		{
			if (FileUploadHasStarted != null)
			{
				FileUploadHasStarted();
			}
			if (FileRefUploadHasStarted == null)
			{
				return;
			}
			if (m_UploadFileRefAssociated.FileRefAssociated != null)
			{
				FileRefUploadHasStarted(m_UploadFileRefAssociated.FileRefAssociated);
			}
		}
		private void NotifyPerformStep()
		{
			if (PerformStep == null)
			{
				return;
			}
			PerformStep();
		}
		/// <summary>
		/// Same order as NotifyFileUploadStart: the plain event, then FileRefHasBeenUploaded with
		/// the current file.
		/// </summary>
		private void NotifyFileHasBeenUploaded()
		{
			if (FileHasBeenUploaded != null)
			{
				FileHasBeenUploaded();
			}
			if (FileRefHasBeenUploaded == null)
			{
				return;
			}
			if (m_UploadFileRefAssociated.FileRefAssociated != null)
			{
				FileRefHasBeenUploaded(m_UploadFileRefAssociated.FileRefAssociated);
			}
		}
		#endregion
	}
	/// <summary>
	/// Describes a published file by its HTTP path, last write time, size and free file type,
	/// optionally tied to a product.
	/// </summary>
	public class WebFile
	{
		#region Variables
		private Product m_Product = null;
		private string m_strFileHttpPath = "";
		/// <summary>
		/// Convert.ToDateTime(null) yields DateTime.MinValue, which is what the property returns
		/// until a value is set.
		/// </summary>
		private DateTime m_dtFileLastWrite = Convert.ToDateTime(null);
		private long m_lFileSizeInBytes = 0;
		private FreeFileType m_FreeFileType;
		#endregion
		#region Properties
		public Product ProductAssociated
		{
			get
			{
				return m_Product;
			}
			set
			{
				m_Product = value;
			}
		}
		public string FileHttpPath
		{
			get
			{
				return m_strFileHttpPath;
			}
			set
			{
				m_strFileHttpPath = value;
			}
		}
		public DateTime FileLastWrite
		{
			get
			{
				return m_dtFileLastWrite;
			}
			set
			{
				m_dtFileLastWrite = value;
			}
		}
		public long FileSizeInBytes
		{
			get
			{
				return m_lFileSizeInBytes;
			}
			set
			{
				m_lFileSizeInBytes = value;
			}
		}
		public FreeFileType FreeFileTypeAssociated
		{
			get
			{
				return m_FreeFileType;
			}
			set
			{
				m_FreeFileType = value;
			}
		}
		/// <summary>
		/// True when no product is set, as with the constructor that takes no product.
		/// </summary>
		public bool IsIndependent
		{
			get
			{
				if (m_Product == null)
				{
					return true;
				}
				return false;
			}
		}
		#endregion
		public WebFile()
		{
		}
		public WebFile(Product product,
						string strFileHttpPath,
						DateTime dtFileLastWrite,
						long lFileSizeInBytes,
						FreeFileType freeFileType)
		{
			m_Product = product;
			m_strFileHttpPath = strFileHttpPath;
			m_dtFileLastWrite = dtFileLastWrite;
			m_lFileSizeInBytes = lFileSizeInBytes;
			m_FreeFileType = freeFileType;
		}
		public WebFile(	string strFileHttpPath,
						DateTime dtFileLastWrite,
						long lFileSizeInBytes,
						FreeFileType freeFileType) : this(null, strFileHttpPath, dtFileLastWrite, lFileSizeInBytes, freeFileType)
		{
		}
		public double GetFileSizeInKB()
		{
			// The division runs on long values before the conversion to double, so fractions are
			// dropped: 2047 bytes gives 1.0.
			return (m_lFileSizeInBytes / 1024);
		}
		public double GetFileSizeInMB()
		{
			// The first division truncates to whole KB, then the double division keeps fractions:
			// 1,572,864 bytes gives 1536 KB and 1.5 MB, while 1,500 bytes gives 1 KB and about
			// 0.00098 MB.
			return (m_lFileSizeInBytes / 1024 / (Double)1024);
		}
		public double GetFileSizeInGB()
		{
			// Same whole-KB truncation, then two double divisions: 3,221,225,472 bytes gives 3.0
			// GB.
			return (m_lFileSizeInBytes / 1024 / (Double)1024 / (Double)1024);
		}
		/// <summary>
		/// Builds an HTML fragment with each field preceded by an HTML line break tag; the product
		/// fields appear only when a product is set. The size is shown in MB rounded to two
		/// decimals, so 1,572,864 bytes shows 1.5.
		/// </summary>
		public string GetWebFileInfo()
		{
			string strWebInfo = "";
			if (m_Product != null)
			{
				strWebInfo += "<BR>- Product Name = " + m_Product.Name;
				strWebInfo += "<BR>- Product Diaply Name = " + m_Product.DisplayName;
			}
			strWebInfo += "<BR>- File Http Path = " + m_strFileHttpPath;
			strWebInfo += "<BR>- File Last Write = " + m_dtFileLastWrite.ToString();
			strWebInfo += "<BR>- File Size In MB. = " + Math.Round(GetFileSizeInMB(), 2).ToString();
			strWebInfo += "<BR>- Free File Type. = " + m_FreeFileType.ToString();
			return strWebInfo;
		}
	}
}
