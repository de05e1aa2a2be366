/*
 * Describes one download: source URL, file name, local destination path and an attempt count, all
 * fixed by the constructor and exposed read-only.
 */
using zenraVio;
using zenraVio.DataBase;

namespace zenraVio.Files
{
	public class FileInfoToDownload
	{
		private string m_strFileUrl = "";
		private string m_strFileName = "";
		private string m_strFileLocalPath = "";
		/// <summary>
		/// Holds whatever count the caller passes in; nothing in this class increments it.
		/// </summary>
		private int m_iAttempToDownload = 0;

		public FileInfoToDownload(string strFileUrl,
															string strFileName,
															string strFileLocalPath,
															int iAttempToDownload)
		{
			m_strFileUrl = strFileUrl;
			m_strFileName = strFileName;
			m_strFileLocalPath = strFileLocalPath;
			m_iAttempToDownload = iAttempToDownload;
		}

		#region Properties
		public string FileUrl
		{
			get { return m_strFileUrl; }
		}

		public string FileName
		{
			get { return m_strFileName; }
		}

		public string FileLocalPath
		{
			get { return m_strFileLocalPath; }
		}

		public int AttempToDownload
		{
			get { return m_iAttempToDownload; }
		}
		#endregion
	}
}
