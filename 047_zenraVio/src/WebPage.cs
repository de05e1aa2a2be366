/*
 * Checks whether a URI answers an HTTP HEAD request and reports the size the server gives for it.
 * Exists starts the request asynchronously and then polls every 10 ms until GetResponseCompleted,
 * running on another thread, clears InExecution. The result and size are then read back from the
 * same shared DownloadProductsProcessInfo.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;

namespace zenraVio
{
    [Serializable()]
    public class WebPage
    {
        private string m_strUri = "";
        public string Uri
        {
            get { return m_strUri; }
            set { m_strUri = value; }
        }

        public string Name
        {
            get { return GetNameFromUri(); }
        }

        /// <summary>
        /// Carries InExecution, LastExecutionResult and FileSizeInBytes from the callback thread
        /// back to the waiting Exists call.
        /// </summary>
        private DownloadProductsProcessInfo m_dowProPI = new DownloadProductsProcessInfo();

        public WebPage(string strUri)
            : base()
        {
            m_strUri = strUri;
        }

        private string GetNameFromUri()
        {
            if (m_strUri.Trim().Length == 0)
                return "";

            int nPos = m_strUri.LastIndexOf("/");
            if (nPos < 1)
                return "";

            if (nPos >= (m_strUri.Length - 1))
                return "";

            return m_strUri.Substring(nPos + 1);
        }

        public bool CheckIfWebPageExists()
        {
            long lFileSizeInBytes = 0;
            return Exists(ref lFileSizeInBytes);
        }

        public bool Exists()
        {
            long lFileSizeInBytes = 0;
            return Exists(ref lFileSizeInBytes);
        }

        public bool Exists(ref long lFileSizeInBytes)
        {
            // A blank URI returns false without sending a request, and a malformed URI makes the
            // Uri constructor throw.
            if (m_strUri.Trim().Length == 0)
                return false;

            lFileSizeInBytes = 0;

            Uri uriWebPage = new Uri(m_strUri);
            HttpWebRequest hwrWebRequest = (HttpWebRequest)WebRequest.Create(uriWebPage);
            hwrWebRequest.Method = "HEAD";
            hwrWebRequest.AllowAutoRedirect = true;
            hwrWebRequest.Credentials = new NetworkCredential(zenraVio.Build.getName(), zenraVio.Build.getBuild());

            // Set before BeginGetResponse, because a callback finishing first would otherwise have
            // its reset overwritten and the loop below would never end.
            m_dowProPI.InExecution = true;
            hwrWebRequest.BeginGetResponse(new AsyncCallback(GetResponseCompleted), new object[] { hwrWebRequest, uriWebPage });

            do
            {
                Thread.Sleep(10);
            }
            while (m_dowProPI.InExecution);

            lFileSizeInBytes = m_dowProPI.FileSizeInBytes;

            return m_dowProPI.LastExecutionResult;
        }

        private void GetResponseCompleted(IAsyncResult ar)
        {
            object[] data = ar.AsyncState as object[];
            HttpWebRequest request = data[0] as HttpWebRequest;
            Uri uriFile = data[1] as Uri;

            m_dowProPI.LastExecutionResult = false;

            HttpWebResponse response = null;

            long lFileSize = 0;

            try
            {
                response = request.EndGetResponse(ar) as HttpWebResponse;
                if (response.StatusCode == HttpStatusCode.OK)
                    m_dowProPI.LastExecutionResult = true;
                else
                    m_dowProPI.LastExecutionResult = false;

                lFileSize = 0;
                // The size comes from Content-Length, and a missing or non-numeric header gives 0.
                if (!long.TryParse(response.Headers.Get("Content-Length"), out lFileSize))
                    lFileSize = 0;
                m_dowProPI.FileSizeInBytes = lFileSize;

                Debug.WriteLine("Completed Good!. Name = " + data[1] + ". Result = " + m_dowProPI.LastExecutionResult);

            }
            catch (WebException webException)
            {
                // HttpWebRequest raises WebException for error status codes as well as network
                // failures. The response, when present, is used only for debug output.
                response = webException.Response as HttpWebResponse;
                if (response != null)
                {
                    Debug.WriteLine("Completed Bad!. StatusDescription = " + response.StatusDescription + ". Name = " + data[1]);
                }
                else
                {
                    Debug.WriteLine("Completed Bad!. LastException = " + webException.Message + ". Name = " + data[1]);
                    Debug.WriteLine("Completed Bad!. StackTrace = " + webException.StackTrace);
                }

                m_dowProPI.LastExecutionResult = false;

            }
            finally
            {
                // Runs on every path, and clearing InExecution here is what lets the polling loop
                // in Exists finish.
                if (response != null)
                    response.Close();

                m_dowProPI.InExecution = false;
            }
        }
    }
}
