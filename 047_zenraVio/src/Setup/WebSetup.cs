/*
 * Describes one downloadable setup for a product: the product and version, a software version
 * type, the download path, the setup file's last-write time and size, and an updating flag. The
 * size helpers convert the stored byte count. The two info methods format the fields either as one
 * plain line or as HTML-style lines split by <BR>.
 */
using System;
using zenraVio.Applications;

namespace zenraVio.Setup
{
	/// <summary>
    /// This class has the Setup data for one (1) product
	/// </summary>
	[Serializable]
	public class WebSetup
	{
		private Product m_Product = null;
		private ProductVersion m_ProductVersion = null;
		private softVersionType m_SoftVersionType;
        private string m_strSetupFileDownloadHttpPath = "";
        /// <summary>
        /// Convert.ToDateTime(null) gives DateTime.MinValue, so an unset last-write time prints as
        /// that minimum date.
        /// </summary>
        private DateTime m_dtSetupFileLastWrite = Convert.ToDateTime(null);
        private long m_lSetupFileSizeInBytes = 0;
        private bool m_bIsBeingUpdated = false;
		
		/// <summary>
		/// Returns an empty string, not null, when no product is attached; ProductDisplayName does
		/// the same.
		/// </summary>
		public string ProductName
		{
			get 
			{ 
				if (m_Product == null)
					return "";
                return m_Product.Name;
            }
        }

		public string ProductDisplayName
		{
			get 
			{
                if (m_Product == null)
                    return "";

                return m_Product.DisplayName;
            }
		}

		public ProductVersion ProductVersionAssociated
		{
			get { return m_ProductVersion; }
			set { m_ProductVersion = value;  }
		}

		public softVersionType SoftwareVersionType
		{
			get { return m_SoftVersionType; }
			set { m_SoftVersionType = value;  }
		}

		public string SetupFileDownloadHttpPath
		{
			get { return m_strSetupFileDownloadHttpPath; }
			set { m_strSetupFileDownloadHttpPath = value;  }
		}

		public DateTime SetupFileLastWrite
		{
			get { return m_dtSetupFileLastWrite; }
			set { m_dtSetupFileLastWrite = value;  }
		}

		public long SetupFileSizeInBytes
		{
			get { return m_lSetupFileSizeInBytes; }
			set { m_lSetupFileSizeInBytes = value;  }
		}

		public bool IsBeingUpdated
		{
			get { return m_bIsBeingUpdated; }
			set { m_bIsBeingUpdated = value;  }
		}

		public WebSetup()
		{
		}
	
		public WebSetup(Product product, ProductVersion pv, softVersionType svt, string strSetupFileDownloadHttpPath
			, DateTime dtSetupFileLastWrite, long lSetupFileInBytes, bool bIsBeingUpdated)
		{
            m_Product = product;
			m_ProductVersion = pv;
			m_SoftVersionType = svt;
			m_strSetupFileDownloadHttpPath = strSetupFileDownloadHttpPath;
			m_dtSetupFileLastWrite = dtSetupFileLastWrite;
			m_lSetupFileSizeInBytes = lSetupFileInBytes;
			m_bIsBeingUpdated = bIsBeingUpdated;
		}

		/// <summary>
		/// The division is done on long values, so the result is whole kilobytes: 1536 bytes gives
		/// 1.
		/// </summary>
		public double GetSetupFilesSizeInKB()
		{
			return m_lSetupFileSizeInBytes / 1024;
		}

		public double GetSetupFilesSizeInMB()
		{
			// The first division by 1024 is integer division on the long, so leftover bytes are
			// dropped, and the rest is done in double. Example: 3,146,240 bytes becomes 3072,
			// which gives 3.0 MB.
			return m_lSetupFileSizeInBytes / 1024 / 1024d;
		}

		public double GetSetupFilesSizeInGB()
		{
			return m_lSetupFileSizeInBytes / 1024 / 1024d / 1024d;
		}

        /// <summary>
        /// The size is shown in GB rounded to two decimals, so a 3 MB setup prints as 0. The
        /// version part is left out when no version is set.
        /// </summary>
        public string GetWebSetupBasicAdditionalInfo()
        {
            string strInfo = "";

            strInfo += " Software Version Type = " + CDownloadLocation.GetDispayNameBySoftVersionType(m_SoftVersionType);
            if (m_ProductVersion != null)
                strInfo += " - Product Version: " + m_ProductVersion.FullVersion;

            strInfo += " - Modified Date = " + m_dtSetupFileLastWrite.ToString();
            strInfo += " - Size in GB. = " + Math.Round(GetSetupFilesSizeInGB(), 2).ToString();

            return strInfo;
        }

        /// <summary>
        /// Product name lines appear only when a product is attached. Every other field is always
        /// listed, each one prefixed with &lt;BR&gt; for HTML display.
        /// </summary>
        public string GetWebSetupInfo()
		{
			string strInfo = "";

            if (this.m_Product != null)
            {
                strInfo += "<BR>- Product Name = " + m_Product.Name;
                strInfo += "<BR>- Product Display Name = " + m_Product.DisplayName;
            }

            if (m_ProductVersion != null)
                strInfo += "<BR>- Product Version = " + m_ProductVersion.FullVersion;

			strInfo += "<BR>- Software Version Type = " + CDownloadLocation.GetDispayNameBySoftVersionType(m_SoftVersionType);
			strInfo += "<BR>- Setup File Download Http Path = " + m_strSetupFileDownloadHttpPath;
			strInfo += "<BR>- Setup File Last Write = " + m_dtSetupFileLastWrite.ToString();
			strInfo += "<BR>- Setup File Size In GB. = " + Math.Round(GetSetupFilesSizeInGB(), 2).ToString();
			strInfo += "<BR>- Is Being Updated = " + m_bIsBeingUpdated.ToString();

			return strInfo;
		}

	}
}
