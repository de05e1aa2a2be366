/*
 * Holds one serializable connection target (a domain, a name, HTTP and FTP sub-paths and a
 * protocol for each) and builds full HTTP and FTP addresses from them each time they are read.
 * Both computed addresses read the same domain field, so changing Domain or a protocol changes
 * them at once, and nothing is cached.
 */
using System;

using zenraVio.Serialization;
using zenraVio.Network;

namespace zenraVio.Settings
{
    [Serializable()]
    public class ConnectionSettings : SerializationBase
    {
		private string m_strDomain = "";
		private string m_strName = "";
		private string m_strInternalHttpPath = ""; //GALVATEC4
		private string m_strInternalFTPPath = ""; //Websetup
		private HttpProtocol m_HttpProtocol = HttpProtocol.Http;
		private FTPProtocol m_FTPProtocol = FTPProtocol.FTP;

		public string Domain
		{
			get { return m_strDomain; }
			set { m_strDomain = value; }
		}

		public string Name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}

		public string InternalHttpPath
		{
			get { return m_strInternalHttpPath; }
			set { m_strInternalHttpPath = value; }
		}

		public string InternalFTPPath
		{
			get { return m_strInternalFTPPath; }
			set { m_strInternalFTPPath = value; }
		}
		
		public string HttpPath
		{
			get 
			{
				string strHttpPath = "";

				if (m_HttpProtocol == zenraVio.Network.HttpProtocol.Http)
                    strHttpPath = "http://";
                else if (m_HttpProtocol == zenraVio.Network.HttpProtocol.Https)
                    strHttpPath = "https://";


				strHttpPath += m_strDomain;

				if (!string.IsNullOrEmpty(m_strInternalHttpPath))
					strHttpPath += "/" + m_strInternalHttpPath;

				return strHttpPath; 
			}
		}

		public string FTPPath
		{
			get 
            { 
                string strFTPPath = "";

                if (m_FTPProtocol == zenraVio.Network.FTPProtocol.FTP)
                    strFTPPath = "ftp://";
                else if (m_FTPProtocol == zenraVio.Network.FTPProtocol.FTPS)
                    strFTPPath = "ftps://";

                strFTPPath += m_strDomain + "/" + m_strInternalFTPPath;

				return strFTPPath; 
			}
		}

        	
		public HttpProtocol HttpProtocolAssociated
		{
			get { return m_HttpProtocol; }
			set { m_HttpProtocol = value;  }
		}

		public FTPProtocol FTPProtocolAssociated
		{
			get { return m_FTPProtocol; }
			set { m_FTPProtocol = value;  }
		}


        public ConnectionSettings()
        {
        }


       public ConnectionSettings(string strDomain, string strName
            , string strInternalHttpPath, string strInternalFTPPath
            , HttpProtocol httpProtocol, FTPProtocol ftpProtocol
            )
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
