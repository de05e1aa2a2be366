/*
 * Holds small file helpers: a serializable pair of source and destination directories, a wrapper
 * that tags each FileInfo with an OS platform value, and a singleton FileManager that reads or
 * overwrites whole text files. The file methods report failure through a ref message string
 * instead of throwing, so callers must check that message and not just the return value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Shell32;

namespace zenraVio.IO
{
	#region DIRECTORY COPY REFERENCE OBJECT CLASS

	/// <summary>
	/// Marked [Serializable] so its two path fields can be persisted; both start as empty strings,
	/// not null.
	/// </summary>
	[Serializable]
	public class DirectoryCopyRef
	{
		// Serialized members

		#region DIRECTORY COPY REF MEMBERS

		private string m_strSourceDirPath = "";
		private string m_strDestinyDirPath = "";

		#endregion

		#region DIRECTORY COPY REF GETTERS AND SETTERS

		public string SourceDirPath
		{
			get
			{
				return m_strSourceDirPath;
			}
			set
			{
				m_strSourceDirPath = value;
			}
		}

		public string DestinyDirPath
		{
			get
			{
				return m_strDestinyDirPath;
			}
			set
			{
				m_strDestinyDirPath = value;
			}
		}

		#endregion

		#region CONSTRUCTORS


		public DirectoryCopyRef()
			: base()
		{
		}

		public DirectoryCopyRef( string strSourceDirPath,
			string strDestinyDirPath)
			: base()
		{
			m_strSourceDirPath = strSourceDirPath;
			m_strDestinyDirPath = strDestinyDirPath;
		}

		#endregion

		#region DIRECTORY COPY REF PUBLIC METHODS

		public DirectoryCopyRef Clone()
		{
			DirectoryCopyRef dirCopRef = new DirectoryCopyRef( this.m_strSourceDirPath,
				this.m_strDestinyDirPath );

			return dirCopRef;
		}

		/// <summary>
		/// Returns a new pair with the two paths swapped, so source A and destination B become
		/// source B and destination A; the current object is left unchanged.
		/// </summary>
		public DirectoryCopyRef GetDirectoryCopyRefWithSourceAndDestinyFlipped()
		{
			DirectoryCopyRef dirCopRef = new DirectoryCopyRef( this.m_strDestinyDirPath,
				this.m_strSourceDirPath );

			return dirCopRef;
		}

		#endregion
	}

	#endregion

	#region FILE INFO BY PLATFORM CLASS

	public class FileInfoByPlatform
	{
		#region MEMBERS

		private FileInfo m_fi;
		private zenraVio.Hardware.OSPlatform m_osPlatform;

		#endregion

		#region GETTERS AND SETTERS

		public FileInfo File
		{
			get
			{
				return m_fi;
			}
		}

		public zenraVio.Hardware.OSPlatform OperatingSystemPlatform
		{
			get
			{
				return m_osPlatform;
			}
		}

		#endregion

		#region CONSTRUCTORS

		public FileInfoByPlatform( FileInfo fi, zenraVio.Hardware.OSPlatform osPlatform )
		{
			m_fi = fi;
			m_osPlatform = osPlatform;
		}

		#endregion

		#region STATIC METHODS

		/// <summary>
		/// Returns an empty list, never null, for a null or empty array. Otherwise it holds one
		/// wrapper per file, in array order, all with the same platform value.
		/// </summary>
		public static List<FileInfoByPlatform> GetListOfFileInfoByPlatform( FileInfo[] arFi,
			zenraVio.Hardware.OSPlatform osPlatform )
		{
			List<FileInfoByPlatform> lstFileInfoByPlatform = new List<FileInfoByPlatform>();
			if( arFi == null )
				return lstFileInfoByPlatform;
			if( arFi.Length == 0 )
				return lstFileInfoByPlatform;
			foreach( FileInfo fi in arFi )
			{
				lstFileInfoByPlatform.Add( new FileInfoByPlatform( fi, osPlatform ) );
			}

			return lstFileInfoByPlatform;
		}

		#endregion
	}

	#endregion

	#region FILE MANAGER CLASS

	public class FileManager
	{
		private static FileManager m_Instance;

		#region GETTERS AND SETTERS

		public static FileManager Instance
		{
			get
			{
				return m_Instance;
			}
		}

		#endregion

		static FileManager()
		{
			m_Instance = new FileManager();
		}

		#region PUBLIC METHODS

		/// <summary>
		/// Returns an empty string both for an empty file and on failure; only a non-empty
		/// strReturnMsg tells the two apart. The message is cleared first, so an old message never
		/// carries into a successful call.
		/// </summary>
		public string GetTextFromFile( string strFilePath, ref string strReturnMsg )
		{
			strReturnMsg = "";
			if( !File.Exists( strFilePath ) )
			{
				strReturnMsg = string.Format( "The {0} File does not exist.", strFilePath );
				return "";
			}

			FileInfo file = new FileInfo( strFilePath );
			try
			{
				using( StreamReader reader = file.OpenText() )
				{
					return reader.ReadToEnd();
				}
			}
			catch( Exception ex )
			{
				strReturnMsg = Utilities.GetExceptionMsg( ex );
				return "";
			}
		}

		/// <summary>
		/// Only overwrites a file that already exists; a missing path is reported, not created. The
		/// writer opens with append set to false, so the file is truncated and strNewText replaces
		/// its whole content.
		/// </summary>
		public bool ReplaceFileText( string strFilePath, string strNewText, ref string strReturnMsg )
		{
			strReturnMsg = "";
			if( !File.Exists( strFilePath ) )
			{
				strReturnMsg = string.Format( "The {0} File does not exist.", strFilePath );
				return false;
			}

			try
			{
				using( StreamWriter fileWriter = new StreamWriter( strFilePath, false ) )
				{
					fileWriter.Write( strNewText );
				}
				return true;
			}
			catch( Exception ex )
			{
				strReturnMsg = Utilities.GetExceptionMsg( ex );
				return false;
			}
		}

		#endregion
	}

	#endregion
}
