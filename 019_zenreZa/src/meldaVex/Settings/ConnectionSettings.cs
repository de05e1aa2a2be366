/*
 * Holds the settings for one named server connection, a domain plus an HTTP and an FTP sub-path,
 * and builds full HTTP and FTP addresses from them. The stored values are plain get/set fields.
 * HttpPath and FTPPath are rebuilt on each read from the domain, the matching protocol field and
 * the sub-path, so changing any of these changes the next address returned. The class derives from
 * SerializationBase and is marked Serializable.
 */
using System;
using System.Windows.Forms;

using meldaVex.Serialization;
using meldaVex.Network;

namespace meldaVex.Settings
{
	[Serializable]
    public class ConnectionSettings : SerializationBase
	{
        private string m_strDomain = "";
        public string Domain
        {
            get
            {
                return m_strDomain;
            }
            set
            {
                m_strDomain = value;
            }
        }
        private string m_strName = "";
        public string Name
        {
            get
            {
                return m_strName;
            }
            set
            {
                m_strName = value;
            }
        }

        private string m_strInternalHttpPath = "";
        public string InternalHttpPath
        {
            get
            {
                return m_strInternalHttpPath;
            }
            set
            {
                m_strInternalHttpPath = value;
            }
        }

        private string m_strInternalFTPPath = "";
        public string InternalFTPPath
        {
            get
            {
                return m_strInternalFTPPath;
            }
            set
            {
                m_strInternalFTPPath = value;
            }
        }

        public string HttpPath
        {
            get
            {
                string strReturnPath = "";

                if (m_HttpProtocol == HttpProtocol.Http)
                {
                    strReturnPath = "http://";
                }
                else if (m_HttpProtocol == HttpProtocol.Https)
                {
                    strReturnPath = "https://";
                }

                strReturnPath = strReturnPath + m_strDomain;

                if (String.IsNullOrEmpty(m_strInternalHttpPath) == false)
                {
                    strReturnPath = strReturnPath + @"/" + m_strInternalHttpPath;
                }

                return strReturnPath;
            }
        }

        public string FTPPath
        {
            get
            {
                // ftp://
                // ftps://
                string strReturnPath = "";

                if (m_FTPProtocol == FTPProtocol.FTP)
                {
                    strReturnPath = "ftp://";
                }
                else if (m_FTPProtocol == FTPProtocol.FTPS)
                { 
                    strReturnPath = "ftps://";
                }

                strReturnPath = strReturnPath + m_strDomain + @"/" + m_strInternalFTPPath;

                return strReturnPath;
            }
        }

        private HttpProtocol m_HttpProtocol = HttpProtocol.Http;
        public HttpProtocol HttpProtocolAssociated
        {
            get
            {
                return m_HttpProtocol;
            }
            set
            {
                m_HttpProtocol = value;
            }
        }

        private FTPProtocol m_FTPProtocol = FTPProtocol.FTP;
        public FTPProtocol FTPProtocolAssociated
        {
            get
            {
                return m_FTPProtocol;
            }
            set
            {
                m_FTPProtocol = value;
            }
        }

        public ConnectionSettings()
        {
        }

        /// <summary>
        /// Assigns each argument as given, with no checks; null strings are stored as null rather
        /// than the empty-string defaults.
        /// </summary>
        public ConnectionSettings(string strDomain, string strName, string strInternalHttpPath, string strInternalFTPPath, HttpProtocol httpProtocol, FTPProtocol ftpProtocol)
		{
            m_strDomain = strDomain;
            m_strName = strName;
            m_strInternalHttpPath = strInternalHttpPath;
            m_strInternalFTPPath = strInternalFTPPath;
            m_HttpProtocol = httpProtocol;
            m_FTPProtocol = ftpProtocol;
		}
	}
}
