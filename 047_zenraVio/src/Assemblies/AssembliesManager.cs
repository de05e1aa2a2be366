/*
 * Locates folders relative to the file of the executing assembly: its own directory, that
 * directory's parent, and a Utilities folder found by walking up the tree. The EULA viewer path is
 * built from the Utilities path. Each method returns "" when a step fails, and a single instance
 * is created by the static constructor.
 */
using System;
using System.IO;
using System.Reflection;

namespace zenraVio.Assemblies
{
	public class AssembliesManager
	{
		private static AssembliesManager m_Instance = null;
		public static AssembliesManager Instance
		{
			get{ return m_Instance; }
		}

		private string m_strUtilitiesDirName		= "Utilities";
		private string m_strEULAViewerDirName		= "galvatecEULAViewer";

		public string CurrentDllDirPath
		{
			get{ return GetCurrentDllDirPath(); }
		}

		public string CurrentDllParentDirPath
		{
			get{ return GetCurrentDllParentDirPath(); }
		}

		private AssembliesManager()
		{
		}

		static AssembliesManager()
		{
			m_Instance	= new AssembliesManager();
		}

		/// <summary>
		/// Returns "" when the assembly location is not an existing file, as happens when the
		/// location string is empty.
		/// </summary>
		public string GetCurrentDllDirPath()
		{
			Assembly	dllAssembly	= Assembly.GetExecutingAssembly();
			if( dllAssembly == null )
			{
				return "";
			}
			if( File.Exists( dllAssembly.Location ) == false )
			{
				return "";
			}
			FileInfo	dllFile	= new FileInfo( dllAssembly.Location );
			return dllFile.Directory.FullName;
		}

		public string GetCurrentDllParentDirPath()
		{
			Assembly	dllAssembly	= Assembly.GetExecutingAssembly();
			if( dllAssembly == null )
			{
				return "";
			}
			if( File.Exists( dllAssembly.Location ) == false )
			{
				return "";
			}
			FileInfo	dllFile	= new FileInfo( dllAssembly.Location );
			if( dllFile.Directory == null )
			{
				return "";
			}
			if( dllFile.Directory.Parent == null )
			{
				return "";
			}
			return dllFile.Directory.Parent.FullName;
		}

		/// <summary>
		/// The DLL's own folder counts first if it is named Utilities (case ignored). Otherwise
		/// each ancestor is checked for a Utilities child; a DLL in C:\App\bin tries
		/// C:\App\bin\Utilities, then C:\App\Utilities, then C:\Utilities.
		/// </summary>
		public string GetUtilitiesDirPath()
		{
			string	strCurrentDllDirPath	= GetCurrentDllDirPath();
			if( Directory.Exists( strCurrentDllDirPath ) == false )
			{
				return "";
			}
			DirectoryInfo	diCurrent		= new DirectoryInfo( strCurrentDllDirPath );
			// Check the current dll dir
			if( String.Compare( diCurrent.Name, m_strUtilitiesDirName, true ) == 0 )
			{
				return diCurrent.FullName;
			}

			string	strCurrentPath	= "";
			while( true )
			{
				strCurrentPath		= diCurrent.FullName + "\\" + m_strUtilitiesDirName;
				if( Directory.Exists( strCurrentPath ) == true )
				{
					return strCurrentPath;
				}
				diCurrent		= diCurrent.Parent;
				if( diCurrent == null )
				{
					break;
				}
			}
			return "";
		}

		/// <summary>
		/// Only the Utilities folder must exist; the returned viewer subfolder path is not checked
		/// on disk.
		/// </summary>
		public string GetEULAViewerDirPath()
		{
			string	strUtilitiesDirPath	= GetUtilitiesDirPath();
			if( Directory.Exists( strUtilitiesDirPath ) == false )
			{
				return "";
			}
			return strUtilitiesDirPath + "\\" + m_strEULAViewerDirName;
		}
	}
}
