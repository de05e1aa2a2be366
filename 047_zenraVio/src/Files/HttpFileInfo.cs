/*
 * Pairs a local file's details with its HTTP location and converts lists of these pairs to and
 * from a DataSet by way of XML. GetHttpFileInfoDS serializes the list with XmlSerializer into a
 * memory stream and lets the DataSet read that XML. GetHttpFileInfoListFromDS writes the DataSet's
 * XML and deserializes it back into a list. Both methods catch every exception: the first then
 * returns null, the second an empty list.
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
	public class HttpFileInfo
	{
		#region Variables
		private FileInfoWrapper m_FileInfoWrapper = null;
		private HttpFileWrapper m_HttpFileWrapper = null;
		#endregion
		#region Properties
		public FileInfoWrapper FileInfoWrapperAssociated
		{
			get
			{
				return m_FileInfoWrapper;
			}
			set
			{
				m_FileInfoWrapper = value;
			}
		}
		public HttpFileWrapper HttpFileWrapperAssociated
		{
			get
			{
				return m_HttpFileWrapper;
			}
			set
			{
				m_HttpFileWrapper = value;
			}
		}
		#endregion
		/// <summary>
		/// XmlSerializer needs this public parameterless constructor to rebuild instances during
		/// deserialization.
		/// </summary>
		public HttpFileInfo()
		{
		}
		public HttpFileInfo(FileInfoWrapper fileInfoWrapper, HttpFileWrapper httpFileWrapper)
		{
			m_FileInfoWrapper = fileInfoWrapper;
			m_HttpFileWrapper = httpFileWrapper;
		}
		/// <summary>
		/// Null or empty input returns null rather than an empty DataSet, so callers must check the
		/// result.
		/// </summary>
		public static DataSet GetHttpFileInfoDS(List<HttpFileInfo> lstHttpFileInfo)
		{
			if (lstHttpFileInfo == null)
			{
				return null;
			}
			if (lstHttpFileInfo.Count == 0)
			{
				return null;
			}
			MemoryStream memStream = null;
		
			try
			{
				using (memStream = new MemoryStream())
				{
					XmlSerializer xmlSer = new XmlSerializer(lstHttpFileInfo.GetType());
					xmlSer.Serialize(memStream, lstHttpFileInfo);
					if (memStream.Length > 0)
					{
						// Serialize leaves the position at the end of the stream; without
						// rewinding, ReadXml would find no data.
						memStream.Seek(0, SeekOrigin.Begin);
					}
					DataSet dsHttpFileInfo = new DataSet();
					dsHttpFileInfo.ReadXml(memStream);
					return dsHttpFileInfo;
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
		/// Never returns null: null input, a result of another type or any exception yields an
		/// empty list. Deserialize expects the element layout XmlSerializer writes for a List of
		/// HttpFileInfo, so a DataSet whose XML uses other element names also ends in the empty
		/// list.
		/// </summary>
		public static List<HttpFileInfo> GetHttpFileInfoListFromDS(DataSet dsHttpFileInfo)
		{
			List<HttpFileInfo> lstHttpFileInfo = new List<HttpFileInfo>();
			if (dsHttpFileInfo == null)
			{
				return lstHttpFileInfo;
			}
			MemoryStream memStream = null;
			try
			{
				using (memStream = new MemoryStream())
				{
					dsHttpFileInfo.WriteXml(memStream);
					if (memStream == null)
					{
						return lstHttpFileInfo;
					}
					XmlSerializer xmlSer = new XmlSerializer(lstHttpFileInfo.GetType());
					if (memStream.Length > 0)
					{
						// WriteXml leaves the stream at its end, so it is rewound before
						// Deserialize reads it.
						memStream.Seek(0, SeekOrigin.Begin);
					}
					object objDeserialized = xmlSer.Deserialize(memStream);
					if (!(objDeserialized is List<HttpFileInfo>))
					{
						return lstHttpFileInfo;
					}
					lstHttpFileInfo = (List<HttpFileInfo>)objDeserialized;
					return lstHttpFileInfo;
				}
			}
			catch (Exception exc)
			{
				string strMsg = exc.Message;
				return lstHttpFileInfo;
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
