using System.Windows.Forms;
using System.Net;
using System.IO;
using System;
using System.Threading;
using System.Collections.Generic;
using zenraVio.Files;

namespace talneNex
{
	/// <summary>
	/// Downloads one file on its own thread. The static fields are shared by every instance: the
	/// concurrency counter, the gate flag, the error flag and the list of finished URLs.
	/// </summary>
	public class DownloadThread
	{
		#region Atributes
		/// <summary>
		/// Holds file URLs (see AddFileDownloaded), not local paths. Callers use it to skip files
		/// already fetched in this session.
		/// </summary>
		static List<string> m_arFilesDownloaded = new List<string>();//Attribute that saves files already downloaded to avoid being downloaded a second time
		private static readonly object m_FilesDownloadedLock = new object();
		private FileInfoToDownload m_FileInfoToDownload;//Attribute that saves the file info to download
		public DlgMain m_dlgRef;//main dialog reference
		/// <summary>
		/// Stays true after the first failure until something resets it. While true, no later file
		/// is added to the downloaded list.
		/// </summary>
		private static bool m_bAreThereErrorsInDownload = false;//Attribute that inidicates if there are errors in download 

		private TimerCallback m_TimerDelegate;
		private System.Threading.Timer m_DownloadTimer;

		//Atributos para calcular el tiempo que resta en la descarga del fichero.
		private long m_lSecondsForFile;
		private long m_lPendingSecondsToDownload;
		private long m_lFileCopiedSize;
        //Atributos para controlar el número máximo de descargas simultaneas
        private static int m_iMaximumSimultaneusDownloads = 70;
        private static int m_iSimultaneusDownloads = 0;
        private static bool m_bIsMutexActivated = false;
		#endregion

		#region Properties
		//To save files downloaded in order to supress duplicated files downloads
		public static List<string> FilesDownloaded
		{
			get { return DownloadThread.m_arFilesDownloaded; }
			set { DownloadThread.m_arFilesDownloaded = value; }
		}

        public static int SimultaneusDownloads
        {
            get { return DownloadThread.m_iSimultaneusDownloads; }
            set { DownloadThread.m_iSimultaneusDownloads = value; }
        }

        public static bool IsMutexActivated
        {
            get { return DownloadThread.m_bIsMutexActivated; }
            set { DownloadThread.m_bIsMutexActivated = value; }
        }

		public FileInfoToDownload FileInfoToDownloadAssociated
		{
			get { return m_FileInfoToDownload; }
		}

		public ZipFileInfoToDownload ZipFileInfoToDownloadAssociated
		{
			get 
			{
				if (m_FileInfoToDownload is ZipFileInfoToDownload)
				{
					return (ZipFileInfoToDownload)m_FileInfoToDownload;
				}
				else
				{
					return null;
				}
			}
		}

		public static bool AreThereErrorsInDownload
		{ 
			get { return DownloadThread.m_bAreThereErrorsInDownload; }
			set { DownloadThread.m_bAreThereErrorsInDownload = value; }
		}
		#endregion //End of Properties

		#region Constructor
		/// <summary>
		/// A proxy is applied once, before the first instance exists, so every request created here
		/// uses it.
		/// </summary>
		static DownloadThread()
		{
			if (zenraVio.Proxy.ProxyEnable == true)
			{
				WebRequest.DefaultWebProxy = zenraVio.Proxy.GetProxy();
			}
		}

		public DownloadThread(FileInfoToDownload fileInfoToDownload, DlgMain dlgRef)
		{
			this.m_FileInfoToDownload = fileInfoToDownload;
			this.m_dlgRef = dlgRef;
		}

		#endregion //End of Constructor

		#region Public Methods

		/// <summary>
		/// Metodo que realiza la descarga del fichero.
		/// </summary>
		public void Download()
		{
            #region Controlar el número máximo de descargas simultaneas
            // Admission rule: while fewer than max-1 (69) downloads are counted, a thread takes a
            // slot without blocking. Beyond that, one thread at a time may hold ThreadMutex and
            // run as the extra download. Others that find the gate taken wait on the mutex,
            // release it at once and retry the check.
            bool bIsWaiting = false;
            bool bIWaited = false;
            do
            {
                bIsWaiting = false;
                if (DownloadThread.m_iSimultaneusDownloads < DownloadThread.m_iMaximumSimultaneusDownloads - 1)
                {
                    DownloadThread.m_iSimultaneusDownloads++;
                }
                else
                {
                    // The flag is read before waiting. A thread that saw the gate held only queues
                    // behind it and does not download on this pass.
                    if (DownloadThread.m_bIsMutexActivated == true)
                        bIsWaiting = true;

                    Console.WriteLine("Mutex Activated - m_iSimultaneusDownloads = " + DownloadThread.m_iSimultaneusDownloads.ToString() + " - m_iMaximumSimultaneusDownloads = " + DownloadThread.m_iMaximumSimultaneusDownloads.ToString());

                    // Wait until it is safe to enter.
                    m_dlgRef.ThreadMutex.WaitOne();

                    if (bIsWaiting == true)
                    {
                        Console.WriteLine("Mutex released without exceute the download process - m_iSimultaneusDownloads = " + DownloadThread.m_iSimultaneusDownloads.ToString() + " - m_iMaximumSimultaneusDownloads = " + DownloadThread.m_iMaximumSimultaneusDownloads.ToString());
                        m_dlgRef.ThreadMutex.ReleaseMutex();
                    }
                    else
                    {
                        #region Do download
                        // This thread now owns the mutex and keeps it for the whole download. The
                        // finally block releases it.
                        DownloadThread.m_bIsMutexActivated = true;
                        bIWaited = true;
                        DownloadThread.m_iSimultaneusDownloads++;
                        #endregion //End of Do download
                    }
                }
            }
            while (bIsWaiting == true);
            #endregion Controlar el número máximo de descargas simultaneas

            try
            {
                this.m_lSecondsForFile = 0;
                this.m_lPendingSecondsToDownload = 0;
                this.m_TimerDelegate = new TimerCallback(this.timer_Tick);
                // The timer fires at once and then every 1000 ms. Each tick counts one second, so
                // m_lSecondsForFile is the elapsed time in whole seconds.
                this.m_DownloadTimer = new System.Threading.Timer(this.m_TimerDelegate, null, 0, 1000);
                this.StartDownload();
            }
            catch (AbandonedMutexException abandonedMutExept)
            {
                string strErrorMsg = zenraVio.Utilities.GetExceptionMsg(abandonedMutExept);
                zenraVio.MessageManager.ShowMessage(Application.ProductName, zenraVio.messageType.Error, strErrorMsg);
            }
            finally
            {
                // Always runs, so every path that took a slot gives it back. The mutex is released
                // only by the thread that set bIWaited, because ReleaseMutex requires the owning
                // thread.
                DownloadThread.m_iSimultaneusDownloads--;
                if (bIWaited == true && this.m_dlgRef.ThreadMutex != null)
                {
                    DownloadThread.m_bIsMutexActivated = false;
                    Console.WriteLine("Mutex released after execute the download process - m_iSimultaneusDownloads = " + DownloadThread.m_iSimultaneusDownloads.ToString() + " - m_iMaximumSimultaneusDownloads = " + DownloadThread.m_iMaximumSimultaneusDownloads.ToString());
                    m_dlgRef.ThreadMutex.ReleaseMutex();
                }
            }
		}

		/// <summary> 
		/// Controla los eventos del temporizador. 
		/// </summary>
		/// <param name="state">If the callback method executes in response to the SynchronizationContext.Post method, state is initially null.</param>
		private void timer_Tick(Object state)
		{
			//cada segundo extraido el tiempo en 1 segundo.
			m_lSecondsForFile++;
			//Actualizar " tiempo de descarga que queda" en label debajo del progress bar
			this.m_dlgRef.CalculateTimeToDownAllFilesLabel(this.m_lFileCopiedSize);
		}

		/// <summary>
		/// Borrar fichero existente antes de descargar
		/// </summary>
		private void DeleteOldFile(string strFileLocalName)
		{
			//si no existe el fichero salir
            if (File.Exists(strFileLocalName) == false)
            {
                return;
            }
			
			bool bOk = false;
			do
			{
				try
				{
					//Borrar el fichero original
                    File.SetAttributes(strFileLocalName, FileAttributes.Normal);
                    File.Delete(strFileLocalName);
					bOk = true;
				}
				catch(Exception)
				{
                    string strMsg = String.Format(zenraVio.Translator.TM("|Please close this file: {0} in order to update.{1}Click Ok after you close this file.|"), strFileLocalName, "\n\n");
					zenraVio.MessageManager.ShowMessage(Application.ProductName, zenraVio.messageType.Warning, strMsg);
				}
			}
			while(bOk == false);
		}

		/// <summary>
		/// Controla que la ruta de ficheros descargado sea válida
		/// </summary>
		/// <param name="strFileLocalPath">Ruta del fichero descargado</param>
		/// <returns>Si la ruta del fichero es válida</returns>
		private bool IsFileLocalPathValid(string strFileLocalPath)
		{
			//Controlar la ruta
			if (strFileLocalPath == null)
				return false;
			if (strFileLocalPath.Length == 0)
				return false;
			if (strFileLocalPath.IndexOf(".") < 0)
				return false;
			if (strFileLocalPath.LastIndexOf("\\") < 0)
				return false;

			return true;
		}
		#endregion //End of Public Methods

		#region Private Methods
		private void PrintStartDownloadMessages()
		{
			if (this.m_FileInfoToDownload == null)
			{
				return;
			}

            // Counts this file as started, so the "n of m" progress text includes it.
            this.m_dlgRef.ShowInStatusBar(zenraVio.Translator.TM("|Downloading| ") + this.m_FileInfoToDownload.FileName);//Downloading
			this.m_dlgRef.NotifyFileBeingDownloadingInListView(this.m_FileInfoToDownload.FileName);
			this.m_dlgRef.NumDownloadedFiles = this.m_dlgRef.NumDownloadedFiles + 1; 
		}

		public void StartDownload()
		{
			// Throws rather than returning, so Download's finally still frees the slot.
			// NotifyThreadComplete is not reached on this path.
			if (this.m_dlgRef.Aborted == true)
			{
				this.m_dlgRef.ShowInStatusBar(zenraVio.Translator.TM("|Connection aborted|"));
				this.m_dlgRef.NumDownloadedFiles = 0;
				this.m_dlgRef.SizeOfFilesToDownload = 0;
				
				throw new Exception("File downloading process aborted.");
			}

			if (this.m_FileInfoToDownload == null)
			{
				return;
			}

			PrintStartDownloadMessages();

			try
			{
				#region Zip File Server Part
				HttpWebRequest fileRequest;
				WebResponse response;
				fileRequest = (HttpWebRequest)WebRequest.Create(this.m_FileInfoToDownload.FileUrl);
				// Credentials are built from the values zenraVio.Build returns, with an empty
				// domain.
				fileRequest.Credentials = new NetworkCredential(zenraVio.Build.getName(), zenraVio.Build.getBuild(), "");
				// Timeout is in milliseconds: 3000000 ms = 50 minutes.
				fileRequest.Timeout = 3000000;

				response = (HttpWebResponse)fileRequest.GetResponse();

				bool bFileDownloaded = false;
				using (Stream stream = response.GetResponseStream())
				{
					//controlar error "Cadena de mensaje no válida"
					Thread.Sleep(1);//https://support.microsoft.com/en-us/help/2541239/http-requests-made-from-a-software-as-a-service-application-to-internet-fail-intermittently
					//HTTP Header (From MSDN): Length in decimal number of octets.
					string strLength = response.Headers["Content-Length"];

					//Default Value is 32768 (32 Kb)
					int iBufferSizeToDownload = 32768;
                    long lFileLength = -1;
					try
                    {
						if (strLength != null)
						{
                            // Convert.ToInt32 limits the header to the int range. A larger or
                            // malformed value throws and falls back to -1, the same as a missing
                            // header.
                            lFileLength = Convert.ToInt32(strLength);
						}
                    }
                    catch (Exception ex2)
					{
						string strErrMsg = zenraVio.Utilities.GetExceptionMsg(ex2);
						lFileLength = -1;
					}
                    // Without a usable Content-Length, the size recorded for the associated zip is
                    // used. Only zip downloads have this fallback.
                    if (lFileLength < 0)
					{
						ZipFileInfoToDownload zipFileInfoToDownload = ZipFileInfoToDownloadAssociated;
						if (zipFileInfoToDownload != null)
						{
							if (zipFileInfoToDownload.ZipFileAssociated != null)
							{
								lFileLength = zipFileInfoToDownload.ZipFileAssociated.FileSizeInBytes;
							}
						}
					}

                    // A length is required, because ReadFully compares the written file against
                    // it.
                    if (lFileLength < 0)
                    {
                        throw new Exception(zenraVio.Translator.TM("|The File Length could not be gotten.|"));
                    }
					
					//Control Local File Path
					if (IsFileLocalPathValid(this.m_FileInfoToDownload.FileLocalPath) == false)
					{
						throw new Exception(String.Format(zenraVio.Translator.TM("|Local File Path to download: {0} is not valid.|"), this.m_FileInfoToDownload.FileLocalPath));
					}

					//1) Delete old zip file.
                    DeleteOldFile(this.m_FileInfoToDownload.FileLocalPath);

					//2) Copy new Zip File from HOUSE Server.
					bFileDownloaded = ReadFully(stream, iBufferSizeToDownload, lFileLength, this.m_FileInfoToDownload.FileLocalPath);

					stream.Close();
				}

				this.m_dlgRef.ShowInStatusBar("");

				// An abort reports nothing, neither success nor failure.
				if (this.m_dlgRef.Aborted == false)
				{
					if (bFileDownloaded == true)
					{
						NotifyFileDownloadResult(true);

						// Sets LastWriteTime attribute to the original value in the .zip
						var info = m_FileInfoToDownload as ZipFileInfoToDownload;
						// Applied only after a successful write, so the local timestamp matches
						// the zip's recorded date. A later write would overwrite it.
						if (info != null && info.ZipFileAssociated != null && File.Exists(info.FileLocalPath))
						{
                            File.SetLastWriteTime(info.FileLocalPath, info.ZipFileAssociated.ModifiedDate);
						}
					}
					else
					{
						NotifyFileDownloadResult(false);
					}
				}
				#endregion
			}
			catch(Exception ex)
			{
				// Any failure, including a bad length or path, is reported as not downloaded,
				// which also sets the shared error flag.
				NotifyFileDownloadResult(false);
                string strMessageToView = zenraVio.Utilities.GetExceptionMsg(ex);

                if (WebSetupData.WebSetup == true)
                {
                    zenraVio.MessageManager.ShowMessage(Application.ProductName, zenraVio.messageType.Information, strMessageToView, true);
                }
                m_dlgRef.Notify(strMessageToView);
			}
			finally
			{
				// Stops the per-second tick once this file is done, whatever the outcome.
				this.m_DownloadTimer.Dispose();
			}

            // The URL is recorded only while no download in the session has failed and nothing was
            // aborted.
            if (m_bAreThereErrorsInDownload == false && this.m_dlgRef.Aborted == false)
            {
                DownloadThread.AddFileDownloaded(this.m_FileInfoToDownload.FileUrl);
            }
			this.m_dlgRef.NotifyThreadComplete();
		}

		/// <summary>
		/// Called once per chunk written. iChunck is the byte count of that chunk and is used as
		/// the progress-bar step, so the bar advances in bytes.
		/// </summary>
		private void CreateDownloadingProcessMessages(long lFileSize, long lRead, int iChunck)
		{
			if (this.m_FileInfoToDownload == null)
			{
				return;
			}

			string strDownloading = zenraVio.Translator.TM("|Downloading:| ");//Downloading
			string strMessageToStatus = zenraVio.Translator.TM(" |bytes|)");//bytes
			string strMessageToStatusAlernative = zenraVio.Translator.TM(" |MB.|)");//MB.
			string strOf = zenraVio.Translator.TM(" |of| ");//Of

			string strMessage = "";
            string strSize = "";
            string strReadSizeToView = "";
            string strTotalReadSizeToView = "";
            string strFileSizesToDownloadToView = "";

			double dSize = 0;
            double dReadSizeToView = 0;
            double dTotalReadSizeToView = 0;
			double dFileSizesToDownloadToView = 0;
			double dSeconds = 0;
            
            long lTotaReadSize = 0;
            long lSecondsToDownload = 0;
			
			//Conversion a KBytes and Show in Status Bar.
			this.m_dlgRef.SetProgressStep(iChunck);
			this.m_dlgRef.PerformStep();
			dSize = ((double)lFileSize) / zenraVio.Files.FileTools.Mb;			
			strSize = zenraVio.TextManager.FormatAsDoubleNumber(dSize.ToString());
			// The timer tick reads this value to update the remaining-time label.
			this.m_lFileCopiedSize = lRead;

            dReadSizeToView = ((double)m_lFileCopiedSize) / zenraVio.Files.FileTools.Mb;//F2 por defecto
            strReadSizeToView = zenraVio.TextManager.FormatAsDoubleNumber(dReadSizeToView.ToString());
			strMessage = strDownloading + this.m_FileInfoToDownload.FileName + "  (" + strReadSizeToView + strOf + strSize + strMessageToStatusAlernative;

			strMessage = strMessage + "  " + this.m_dlgRef.NumDownloadedFiles.ToString() + strOf + this.m_dlgRef.NumFilesToDownload.ToString();

			lTotaReadSize = this.m_dlgRef.SizeOfDownloadedFiles + iChunck;

            dTotalReadSizeToView = ((double)lTotaReadSize) / zenraVio.Files.FileTools.Mb;
            strTotalReadSizeToView = zenraVio.TextManager.FormatAsDoubleNumber(dTotalReadSizeToView.ToString());
            dFileSizesToDownloadToView = ((double)this.m_dlgRef.SizeOfFilesToDownload) / zenraVio.Files.FileTools.Mb;
            strFileSizesToDownloadToView = zenraVio.TextManager.FormatAsDoubleNumber(dFileSizesToDownloadToView.ToString());
			strMessage = strMessage + zenraVio.Translator.TM("       |Total files size|  (") + strTotalReadSizeToView + strOf + strFileSizesToDownloadToView + strMessageToStatusAlernative;

			//calcular tiempo de descarga del fichero.
			lSecondsToDownload = Convert.ToInt64(Convert.ToDouble(lFileSize * m_lSecondsForFile / lRead));
            strMessage = strMessage + "\n\nlSecondsToDownload = " + lSecondsToDownload.ToString() + "   lFileSize = " + lFileSize.ToString() + "   m_lSecondsForFile = " + m_lSecondsForFile.ToString() + "\tread = " + lRead.ToString();

			// From the example above: 25 - 5 = 20 seconds still to go.
			m_lPendingSecondsToDownload = lSecondsToDownload - m_lSecondsForFile;
			this.m_dlgRef.SizeOfDownloadedFiles = lTotaReadSize;
		}

		/// <summary>
		/// Metodo que lee fichero descargado de cliente
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		public bool ReadFully(Stream stream, int iBufferSizeToDownload, long lFileSize, string strFileLocalPath)
		{
			int iChunck = iBufferSizeToDownload + 1;
			byte[] buffer = new byte[iChunck];
			long lTotalBytesDownloaded = 0;
			int lRead = 0;

			//Crear el stream donde lo dumpearemos.
			using (FileStream file = new FileStream(strFileLocalPath, FileMode.Create, FileAccess.Write))
			{
				m_lFileCopiedSize = 0;
				//Mientras que no acabe descargar.
				while ((lRead = stream.Read(buffer, 0, iBufferSizeToDownload)) > 0)
				{
					//Aborted.
					if (this.m_dlgRef.Aborted == true)
					{
						return false;
					}

					lTotalBytesDownloaded += lRead;
					//when "download update process aborted" insert statement in "before file copy process"
					//to not able to insert correct downloaded file list into html and text files.
					if (this.m_dlgRef.Aborted == true)
					{
                        this.m_dlgRef.ShowInStatusBar(zenraVio.Translator.TM("|Connection aborted|"));
						this.m_dlgRef.NumDownloadedFiles = 0;
						this.m_dlgRef.SizeOfDownloadedFiles = 0;
						return false;
					}
					//Moramos el fichero en disco.
					try
					{
						file.Write(buffer, 0, lRead);
						CreateDownloadingProcessMessages(lFileSize, lTotalBytesDownloaded, lRead);
					}
					catch (ThreadAbortException)
					{
					}
					catch(Exception ex)
					{
						string strErrorMessage = zenraVio.Utilities.GetExceptionMsg(ex);
						m_dlgRef.Notify(strErrorMessage);
						return false;
					}
				}
			}

			if (File.Exists(strFileLocalPath) == false)
			{	
				return false;
			}

			System.IO.FileInfo finfo = new System.IO.FileInfo(strFileLocalPath);
			// A short file means the stream ended early. The caller then reports the file as not
			// downloaded.
			if (finfo.Length < lFileSize)
			{
				return false;
			}

			return true;
		}

		#region Notify Method
		private void NotifyFileDownloadResult(bool bFileDownloaded)
		{
			if (this.m_FileInfoToDownload == null)
			{
				return;
			}

			string strStateMessage = "";
			if (bFileDownloaded == true)
			{
				// Elapsed time split for display: 125 s gives 2 minutes 5 seconds.
				long lSeconds = m_lSecondsForFile % 60;
				long lMinutes = m_lSecondsForFile / 60;
                strStateMessage = zenraVio.Translator.TM("- |File downloaded successfully:| ") + this.m_FileInfoToDownload.FileName + zenraVio.Translator.TM(" - |Download time|: ") + lMinutes.ToString() + zenraVio.Translator.TM(" |minutes| ") + lSeconds.ToString() + zenraVio.Translator.TM(" |seconds|");
				this.m_dlgRef.NotifyFileDownloaded(this.m_FileInfoToDownload.FileLocalPath, m_FileInfoToDownload.AttempToDownload);
			}
			else
			{
				strStateMessage = zenraVio.Translator.TM("- |File can not be downloaded:| ") + this.m_FileInfoToDownload.FileName;
				this.m_dlgRef.NotifyFileNotDownloaded(this.m_FileInfoToDownload.FileLocalPath);
				// Sets the shared flag, which stops recording of downloaded URLs for the rest of
				// the session.
				DownloadThread.AreThereErrorsInDownload = true;
			}
			m_dlgRef.Notify(strStateMessage);
		}
		#endregion
		#endregion //End Of Private Methods

        #region Static Methods

        /// <summary>
        /// Add file to the static array to check what files have been downloaded.
        /// </summary>
        /// <param name="strFileUrl">Atribute to be added</param>
        public static void AddFileDownloaded(string strFileUrl)
        {
            lock (DownloadThread.m_FilesDownloadedLock)
            {
                if (DownloadThread.FilesDownloaded.Contains(strFileUrl) == true)
                {
                    return;
                }
                DownloadThread.FilesDownloaded.Add(strFileUrl);
            }
        }

        /// <summary>
        /// Indicate if the file has been downloaded before.
        /// </summary>
        /// <param name="strFileUrl">Value corresponding to the member of hashtable, which indicates the file has been downloaded before.</param>
        /// <returns>True: The member is in hashtable, false: The member is not in hashtable</returns>
        public static bool IsFileDownloaded(string strFileUrl)
        {
            // Null or empty URLs are never treated as downloaded.
            if(string.IsNullOrEmpty(strFileUrl) == true)
                return false;
            if(DownloadThread.FilesDownloaded == null)
                return false;
            if(DownloadThread.FilesDownloaded.Count == 0)
                return false;

            if (DownloadThread.FilesDownloaded.Contains(strFileUrl) == true)
                return true;
            return false;
        }

        /// <summary>
        /// Remove all member of hashtable, which indicates the file has been downloaded before.
        /// </summary>
        public static void ClearFilesDownloaded()
        {
            // The list may have been replaced with null through the FilesDownloaded setter, so it
            // is recreated before clearing.
            if (DownloadThread.FilesDownloaded == null)
                DownloadThread.FilesDownloaded = new List<string>();
            DownloadThread.FilesDownloaded.Clear();
        }


        #endregion //End of Static Methods
	}





}
