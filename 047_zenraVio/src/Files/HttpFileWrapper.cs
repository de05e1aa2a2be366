/*
 * Holds three strings locating a file over HTTP: its name, its path and an internal folder path,
 * all empty until set. Lists of wrappers are converted to a DataSet and back through XML.
 * GetHttpFileWrappersDS serializes the list with XmlSerializer into memory and loads it with
 * DataSet.ReadXml. GetHttpFileWrappersListFromDS writes the DataSet out and deserializes a list
 * from it. Exceptions are caught in both directions, giving null from the first method and an
 * empty list from the second.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Permissions;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Schema;

namespace zenraVio.Files
{
	[Serializable()]
	public class HttpFileWrapper
	{
		#region Variables
		private string m_strHttpFileName = "";
		private string m_strHttpFilePath = "";
		private string m_strHttpInternalFolderPath = "";
		#endregion
		#region Properties
		public string HttpFileName
		{
			get
			{
				return m_strHttpFileName;
			}
			set
			{
				m_strHttpFileName = value;
			}
		}
		public string HttpFilePath
		{
			get
			{
				return m_strHttpFilePath;
			}
			set
			{
				m_strHttpFilePath = value;
			}
		}
		public string HttpInternalFolderPath
		{
			get
			{
				return m_strHttpInternalFolderPath;
			}
			set
			{
				m_strHttpInternalFolderPath = value;
			}
		}
		#endregion
		/// <summary>
		/// XmlSerializer needs this public parameterless constructor to create instances when
		/// deserializing.
		/// </summary>
		public HttpFileWrapper()
		{
		}
		public HttpFileWrapper(string strHttpFileName, string strHttpFilePath, string strHttpInternalFolderPath)
		{
			m_strHttpFileName = strHttpFileName;
			m_strHttpFilePath = strHttpFilePath;
			m_strHttpInternalFolderPath = strHttpInternalFolderPath;
		}
		/// <summary>
		/// Null or empty lists give null instead of an empty DataSet; a serialization failure also
		/// ends in null after the catch.
		/// </summary>
		public static DataSet GetHttpFileWrappersDS(List<HttpFileWrapper> lstHttpFileWrappers)
		{
			if (lstHttpFileWrappers == null)
			{
				return null;
			}
			if (lstHttpFileWrappers.Count == 0)
			{
				return null;
			}
			MemoryStream memStream = null;
		
			try
			{
				using (memStream = new MemoryStream())
				{
					XmlSerializer xmlSer = new XmlSerializer(lstHttpFileWrappers.GetType());
					xmlSer.Serialize(memStream, lstHttpFileWrappers);
					// Rewinds so ReadXml starts at the beginning of the written XML instead of the
					// end of the stream.
					if (memStream.Length > 0)
					{
						memStream.Seek(0, SeekOrigin.Begin);
					}
					DataSet dsHttpFileWrappers = new DataSet();
					dsHttpFileWrappers.ReadXml(memStream);
					return dsHttpFileWrappers;
				}
			}
			catch (Exception exc)
			{
				string strMsg = exc.Message;
			}
			finally
			{
				if (memStream != null)
				{
					memStream.Close();
				}
			}
			return null;
		}
		/// <summary>
		/// Always returns a list: empty for null input, for a deserialized object of another type,
		/// or for any exception.
		/// </summary>
		public static List<HttpFileWrapper> GetHttpFileWrappersListFromDS(DataSet dsHttpFileWrappers)
		{
			List<HttpFileWrapper> lstHttpFileWrappers = new List<HttpFileWrapper>();
			if (dsHttpFileWrappers == null)
			{
				return lstHttpFileWrappers;
			}
			MemoryStream memStream = null;
			try
			{
				using (memStream = new MemoryStream())
				{
					// The DataSet's XML must keep the element names XmlSerializer uses for a List
					// of HttpFileWrapper, or Deserialize throws and the empty list is returned.
					dsHttpFileWrappers.WriteXml(memStream);
					if (memStream == null)
					{
						return lstHttpFileWrappers;
					}
					XmlSerializer xmlSer = new XmlSerializer(lstHttpFileWrappers.GetType());
					// WriteXml leaves the position at the end, so the stream is rewound before
					// deserializing.
					if (memStream.Length > 0)
					{
						memStream.Seek(0, SeekOrigin.Begin);
					}
					object objDeserialized = xmlSer.Deserialize(memStream);
					if (!(objDeserialized is List<HttpFileWrapper>))
					{
						return lstHttpFileWrappers;
					}
					lstHttpFileWrappers = (List<HttpFileWrapper>)objDeserialized;
					return lstHttpFileWrappers;
				}
			}
			catch (Exception exc)
			{
				string strMsg = exc.Message;
				return lstHttpFileWrappers;
			}
			finally
			{
				if (memStream != null)
				{
					memStream.Close();
				}
			}
		}
	}
}
