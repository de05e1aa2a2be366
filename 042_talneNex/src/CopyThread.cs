using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using zenraVio;
using System.Threading;

namespace talneNex
{
	/**
	<summary> Thread process designed to copy downloaded file from server to local folder. </summary>
	**/

	public class CopyThread
	{
		public DlgMain dlgRef;

		// File destination and source where download file is stored
		public string m_strLocalServerFile = "";
		public string m_strDestinationFile = "";

		public CopyThread() {}

		/**
        <summary> Performs the file copy. </summary>
        **/

        public void CopyFiles()
		{
			// The shared mutex serializes copy threads; it is released in the finally block, so
			// every path that acquires it must reach that block.
			dlgRef.ThreadMutex.WaitOne();
			try
			{
				Thread.Sleep(1000);
				dlgRef.ShowInStatusBar("");
				// These calls only register the progress texts with the translator; their results
				// are discarded.
				Translator.TM("|Downloading:| ");
				Translator.TM(" |bytes|)");
				Translator.TM(" |MB.|)");
				Translator.TM(" |of| ");
				int lSize = 0;
				using (FileStream lSourceStream = File.OpenRead(m_strLocalServerFile))
				{
					// Convert.ToInt32 throws OverflowException for files of 2 GB or more, which
					// the general catch reports as a failed download.
					lSize = Convert.ToInt32(lSourceStream.Length);
					// One progress step per 1024-byte chunk, matching the buffer size, so a
					// 3000-byte file advances three steps.
					dlgRef.SetProgressStep(1024);
					FileStream lDestStream = null;

					lDestStream = new FileStream(m_strDestinationFile, FileMode.Create, FileAccess.Write);

					int bytesRead = 0;
					bool bAborted = false;

					byte[] lBuffer = new byte[1024];

					do
					{
						bytesRead = lSourceStream.Read(lBuffer, 0, 1024);

						if (bytesRead > 0)
						{
							lDestStream.Write(lBuffer, 0, bytesRead);
							dlgRef.PerformStep();

							string strTotalSizeValue = TextManager.FormatAsIntegerNumber(Convert.ToString(lSize));

							if (dlgRef.Aborted)
							{
								dlgRef.ShowInStatusBar(Translator.TM("|Connection aborted|"));
								// An abort stops copying and the partial destination file is
								// reported as not downloaded.
								bAborted = true;
								break;
							}
						}

					}
					while (bytesRead != 0);

					lSourceStream.Close();
					lDestStream.Close();

					NotifyFileCopyResult(!bAborted, m_strDestinationFile);

					dlgRef.ShowInStatusBar("");
				}

				dlgRef.NotifyThreadComplete();
			}
			catch (AbandonedMutexException ex)
			{
				string strExceptionMessage = Translator.TM("|Exception:| ") + ex.Message;

				if (ex.InnerException != null)
				{
					strExceptionMessage = strExceptionMessage + "\n\n" + Translator.TM("Inner Exception:| ") + ex.InnerException.Message;
				}

				MessageManager.ShowMessage(Application.ProductName, messageType.Error, strExceptionMessage);
			}
			catch (Exception ex)
			{
				// Any other failure, including a missing source or destination path, is reported
				// as a failed download.
				NotifyFileCopyResult(false, m_strDestinationFile);
				dlgRef.Notify(ex.Message);
			}
			finally
			{
				if (dlgRef.ThreadMutex != null)
				{
					dlgRef.ThreadMutex.ReleaseMutex();
				}
			}
		}

		/**
        <summary> Raises the File copy result event. </summary>

		<param name="bFileCopy">    true to file copy. </param>
        <param name="strFileName">  Filename of the file. </param>
        **/

        void NotifyFileCopyResult(bool bFileCopy, string strFileName)
		{
			FileInfo fi = new FileInfo(strFileName);
			string strNotification = "";

			if (bFileCopy)
			{
				strNotification = Translator.TM("- |File downloaded successfully:| ") + fi.Name;
				dlgRef.NotifyFileDownloaded(fi.FullName, 1);
			}
			else
			{
				strNotification = Translator.TM("- |File can not be downloaded:| ") + fi.Name;
			}

			dlgRef.Notify(strNotification);
		}
	}
}
