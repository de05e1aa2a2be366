/*
 * Exposes a file's name, UTC last write time and length, read live from a FileInfo when one was
 * passed to the constructor and otherwise from values stored through the setters. This lets a
 * wrapper built from a real file be XML-serialized through its getters and come back with the same
 * values held in the fields.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Security.Permissions;

namespace zenraVio.Files
{
	[Serializable()]
	public class FileInfoWrapper
	{
		#region Variables
		/// <summary>
		/// While this is set, the setters still store values but the getters ignore them.
		/// </summary>
		private FileInfo m_FileInfo = null;

		private string m_strName = "";
		/// <summary>
		/// Convert.ToDateTime(null) gives DateTime.MinValue.
		/// </summary>
		private DateTime m_dtLastWriteTimeUtc = Convert.ToDateTime(null);
		private long m_lLength = 0;
		#endregion
		#region Propeties
		public string Name
		{
			get
			{
				if (m_FileInfo != null)
				{
					return m_FileInfo.Name;
				}
				return m_strName;
			}
			set
			{
				m_strName = value;
			}
	
		}
		public DateTime LastWriteTimeUtc
		{
			get
			{
				if (m_FileInfo != null)
				{
					return m_FileInfo.LastWriteTimeUtc;
				}
				return m_dtLastWriteTimeUtc;
			}
			set
			{
				m_dtLastWriteTimeUtc = value;
			}
			
		}
		public long LengthInBytes
		{
			get
			{
				if (m_FileInfo != null)
				{
					return m_FileInfo.Length;
				}
				return m_lLength;
			}
			set
			{
				m_lLength = value;
			}
			
		}
		public long LengthInKB
		{
			get
			{
				// Integer division truncates the result: 2047
				// bytes gives 1 KB.
				return LengthInBytes/1024;
			}
		}
		#endregion
		public FileInfoWrapper()
		{
		}
		public FileInfoWrapper(FileInfo fileInfo)
		{
			m_FileInfo = fileInfo;
		}
	}
}
