using System;
using System.IO;
using System.Net;
using zenraVio.Files;
using zenraVio.Settings;

namespace zenraVio
{
    /// <summary>
    /// Uploads and deletes files in one folder of the garvinix FTP server. The server and its
    /// protocol come from the connection settings; the credentials are those of the web services.
    /// </summary>
    public class FTPManager
    {
        private string m_strRemotePath;
        private NetworkCredential m_credentials;
        /// <summary>
        /// 16 KB per read and write; the upload track counts its progress steps in this unit.
        /// </summary>
        private const int m_iBufferSize = 16 * 1024;

        public FTPManager(string strRemotePath)
        {
            m_strRemotePath = strRemotePath;
            m_credentials = new NetworkCredential(Build.getName(), Build.getBuild());
        }

        public string getRemotePath()
        {
            return m_strRemotePath;
        }

        public void CloneCredentials(FTPManager ftpManager)
        {
            // A new credential object is built, so later changes to one manager do not reach the
            // other.
            ftpManager.m_credentials = new NetworkCredential(m_credentials.UserName, m_credentials.Password);
        }

        private string GetRemoteFileUri(string strFileName)
        {
            ConnectionSettings cs = ConnectionSettingsManager.Instance.GarvinixConnectionSettings;
            string strScheme = cs.FTPProtocolAssociated == zenraVio.Network.FTPProtocol.FTPS ? "ftps://" : "ftp://";
            return strScheme + cs.Domain + "/" + m_strRemotePath.Trim('/') + "/" + strFileName;
        }

        private FtpWebRequest CreateRequest(string strFileName, string strMethod)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(GetRemoteFileUri(strFileName));
            request.Method = strMethod;
            request.Credentials = m_credentials;
            // Binary mode stops line endings from being converted in transfer.
            request.UseBinary = true;
            request.UsePassive = true;
            // The control connection is closed after each request, so every call logs in again.
            request.KeepAlive = false;
            if (Proxy.ProxyEnable)
                request.Proxy = Proxy.GetProxy();
            return request;
        }

        private long GetRemoteFileSize(string strFileName)
        {
            try
            {
                // Any WebException gives 0, so the file is then sent whole.
                using (FtpWebResponse response = (FtpWebResponse)CreateRequest(strFileName, WebRequestMethods.Ftp.GetFileSize).GetResponse())
                {
                    return response.ContentLength;
                }
            }
            catch (WebException)
            {
                // The file is not on the server yet.
                return 0;
            }
        }

        public void upload(string strFilePath)
        {
            upload(strFilePath, false, null);
        }

        /// <summary>
        /// With bResume, a file already partly on the server is completed from its remote size
        /// instead of being sent again. Progress goes to the track when one is given.
        /// </summary>
        public void upload(string strFilePath, bool bResume, UploadFileTrack uploadFileTrack)
        {
            FileInfo fi = new FileInfo(strFilePath);
            long lStart = bResume ? GetRemoteFileSize(fi.Name) : 0;
            // A remote file larger than the local one is overwritten from the start, because
            // lStart 0 picks UploadFile rather than AppendFile.
            if (lStart > fi.Length)
                lStart = 0;

            if (uploadFileTrack != null)
            {
                uploadFileTrack.Resume = bResume;
                uploadFileTrack.MaxLengthInKB = fi.Length / 1024.0;
                // Whole kilobytes, truncated: a 40,000-byte remote file starts the progress at 39
                // KB.
                uploadFileTrack.FilePositionToStartUpload = (int)(lStart / 1024);
                uploadFileTrack.StepInKB = m_iBufferSize / 1024;
                uploadFileTrack.NotifyFileUploadStart();
            }

            // Resume example: 40,960 bytes already sent of 102,400 gives AppendFile with 61,440
            // bytes, read from offset 40,960.
            FtpWebRequest request = CreateRequest(fi.Name, lStart > 0 ? WebRequestMethods.Ftp.AppendFile : WebRequestMethods.Ftp.UploadFile);
            request.ContentLength = fi.Length - lStart;
            using (FileStream fs = fi.OpenRead())
            using (Stream rs = request.GetRequestStream())
            {
                fs.Seek(lStart, SeekOrigin.Begin);
                byte[] buffer = new byte[m_iBufferSize];
                int iRead;
                while ((iRead = fs.Read(buffer, 0, buffer.Length)) > 0)
                {
                    rs.Write(buffer, 0, iRead);
                    if (uploadFileTrack != null)
                    {
                        uploadFileTrack.SentBytes = iRead;
                        // Counts only bytes sent by this call; the resumed part is in
                        // FilePositionToStartUpload.
                        uploadFileTrack.AccumulatedBytes += iRead;
                        // In buffer steps: 49,152 accumulated bytes over a 16,384 buffer gives
                        // 3.0.
                        uploadFileTrack.RelationBetweenAccBytesAndStep = uploadFileTrack.AccumulatedBytes / (double)m_iBufferSize;
                        uploadFileTrack.NotifyToPerformStep();
                    }
                }
            }
            // Read only after the request stream is closed; this ends the transfer and throws if
            // the server refused it.
            using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
            {
            }
            if (uploadFileTrack != null)
                uploadFileTrack.HasFileBeenUploaded = true;
        }

        public void deleteRemoteFile(string strFileName)
        {
            using (FtpWebResponse response = (FtpWebResponse)CreateRequest(strFileName, WebRequestMethods.Ftp.DeleteFile).GetResponse())
            {
            }
        }
    }
}
