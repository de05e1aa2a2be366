/*
 * Reads the AutoCAD version table once into a cached id-keyed dictionary and answers lookups from
 * it. It also reports which installed products from 2014 to 2016 carry one of the serial numbers
 * kept in three per-year lists. It can pull a request code out of an HTML file under the shared
 * Autodesk folder. The single instance is built by the static constructor, which fills the serial
 * lists before any caller can reach Instance. Cached data lives in instance fields, so every
 * caller shares one cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using zenraVio.DataBase;
using zenraVio.IO;

namespace zenraVio.Applications
{
	public class AcadVersionManager
	{
		// SINGLETON
		private static AcadVersionManager				m_Instance							= null;

		/// <summary>
		/// This and the next name are joined under the common application data folder to give the
		/// directory searched for ARCHDESK files.
		/// </summary>
		private const string							m_strAutodeskDirName				= "Autodesk";
		private const string							m_strAdlmDirName					= "Adlm";
		private const string							m_strAchDeskFilePrefixName			= "ARCHDESK";
		/// <summary>
		/// Start and end markers handed to token building when the request code is cut out of the
		/// HTML text.
		/// </summary>
		private const string							m_strAutodeskRequestCodeStartTagName= "'word-break:break-all'>";
		private const string							m_strAutodeskRequestCodeEndTagName	= "</td>";
		/// <summary>
		/// Null until the first load; after that it stays non-null even when the query returns
		/// nothing.
		/// </summary>
		private Dictionary<int, AcadVersion>			m_dicAcadVersions					= null;

		/// <summary>
		/// These lists are filled once from the static constructor, and the getters return the same
		/// mutable instances.
		/// </summary>
		private List<string>							m_lstAutodeskProductSerialNumbersForACAOEM2014 =
			new List<string>();
		private List<string>							m_lstAutodeskProductSerialNumbersForACAOEM2015 =
			new List<string>();
		private List<string>							m_lstAutodeskProductSerialNumbersForACAOEM2016 =
			new List<string>();

		public List<string> AutodeskProductSerialNumbersForACAOEM2014
		{
			get { return m_lstAutodeskProductSerialNumbersForACAOEM2014; }
		}

		public List<string> AutodeskProductSerialNumbersForACAOEM2015
		{
			get { return m_lstAutodeskProductSerialNumbersForACAOEM2015; }
		}

		public List<string> AutodeskProductSerialNumbersForACAOEM2016
		{
			get
			{
				return m_lstAutodeskProductSerialNumbersForACAOEM2016;
			}
		}

		public static AcadVersionManager Instance
		{
			get{ return m_Instance; }
		}

		public Dictionary<int, AcadVersion> AcadVersions
		{
			get{ return GetAcadVersions( false ); }
		}

		private AcadVersionManager()
		{
			// Empty, it's a singleton but the instance is
			// created in the static constructor, first time it is referenced
		}

		/// <summary>
		/// Only appends to the lists, so it must run once; the static constructor is the only
		/// caller shown.
		/// </summary>
		private void InitializeAutodeskProductSerialNumbersForACAOEM()
		{
			m_lstAutodeskProductSerialNumbersForACAOEM2014.Add( "381-64688207" );
			m_lstAutodeskProductSerialNumbersForACAOEM2014.Add( "381-64688306" );
			m_lstAutodeskProductSerialNumbersForACAOEM2014.Add( "381-64688306" );
			m_lstAutodeskProductSerialNumbersForACAOEM2014.Add( "381-64688504" );
			m_lstAutodeskProductSerialNumbersForACAOEM2014.Add( "381-64688603" );
			m_lstAutodeskProductSerialNumbersForACAOEM2014.Add( "381-64688702" );

			m_lstAutodeskProductSerialNumbersForACAOEM2015.Add( "555-27465404" );
			m_lstAutodeskProductSerialNumbersForACAOEM2015.Add( "555-27465503" );
			m_lstAutodeskProductSerialNumbersForACAOEM2015.Add( "555-27465798" );
			m_lstAutodeskProductSerialNumbersForACAOEM2015.Add( "555-27465602" );
			m_lstAutodeskProductSerialNumbersForACAOEM2015.Add( "555-27465996" );
			m_lstAutodeskProductSerialNumbersForACAOEM2015.Add( "555-27465897" );

			m_lstAutodeskProductSerialNumbersForACAOEM2016.Add( "559-14022676" );
			m_lstAutodeskProductSerialNumbersForACAOEM2016.Add( "559-14022775" );
			m_lstAutodeskProductSerialNumbersForACAOEM2016.Add( "559-14022478" );
			m_lstAutodeskProductSerialNumbersForACAOEM2016.Add( "559-14022577" );
			m_lstAutodeskProductSerialNumbersForACAOEM2016.Add( "559-14022874" );
			m_lstAutodeskProductSerialNumbersForACAOEM2016.Add( "559-14022973" );
			m_lstAutodeskProductSerialNumbersForACAOEM2016.Add( "559-14023072" );
			m_lstAutodeskProductSerialNumbersForACAOEM2016.Add( "559-1402317" );
		}

		/// <summary>
		/// Runs before the first use of any static member, so Instance is already built and its
		/// serial lists filled.
		/// </summary>
		static AcadVersionManager()
		{
			m_Instance			= new AcadVersionManager();
			m_Instance.InitializeAutodeskProductSerialNumbersForACAOEM();
		}

		/// <summary>
		/// AcadVersions always passes false here, so after the first load the cached dictionary is
		/// returned without querying again.
		/// </summary>
		private Dictionary<int, AcadVersion> GetAcadVersions( bool bRefresh )
		{
			if( m_dicAcadVersions != null )
			{
				if( bRefresh == false )
				{
					return m_dicAcadVersions;
				}
			}
			if( m_dicAcadVersions != null )
			{
				m_dicAcadVersions.Clear();
			}
			else
			{
				m_dicAcadVersions	= new Dictionary<int, AcadVersion>();
			}
			string		strSql	= " SELECT AVE_ID, AVE_VERSION FROM GALVATEC_ACAD_VERSION";
			DataSet		dsRsAds = GALVATECUserFPWeb.Instance.ExecuteQueryDS( strSql, true );
			// A null or empty result still leaves an empty dictionary in the cache, so later
			// non-refresh calls do not retry the query.
			if( dsRsAds == null )
			{
				return m_dicAcadVersions;
			}
			if( dsRsAds.Tables.Count == 0 )
			{
				return m_dicAcadVersions;
			}
			if( dsRsAds.Tables[ 0 ].Rows.Count == 0 )
			{
				return m_dicAcadVersions;
			}
			int		iId		= 0;
			int		iVer	= 0;
			// A row whose AVE_ID or AVE_VERSION cannot be parsed as an integer is skipped; a
			// DBNull becomes "" and fails the parse.
			foreach( DataRow dr in dsRsAds.Tables[ 0 ].Rows )
			{
				if( dr == null )
				{
					continue;
				}
				try
				{
					iId	= Convert.ToInt32( dr[ "AVE_ID" ].ToString() );
				}
				catch ( Exception )
				{
					continue;
				}
				try
				{
					iVer	= Convert.ToInt32( dr[ "AVE_VERSION" ].ToString() );
				}
				catch ( Exception )
				{
					continue;
				}
				// When an id appears twice, the first row read wins and later rows with that id
				// are ignored.
				if( m_dicAcadVersions.ContainsKey( iId ) == false )
				{
					AcadVersion		acadVersion	= new AcadVersion( iId, iVer );
					m_dicAcadVersions.Add( acadVersion.Id, acadVersion );
				}
			}
			return m_dicAcadVersions;
		}

		/// <summary>
		/// Returns null for an unknown id or an empty cache, and does not try to reload.
		/// </summary>
		public AcadVersion GetAcadVersionById( int iId )
		{
			var	acadVersions = this.AcadVersions;
			if( acadVersions == null )
			{
				return null;
			}
			if( acadVersions.Count == 0 )
			{
				return null;
			}
			if( acadVersions.ContainsKey( iId ) == false )
			{
				return null;
			}
			return acadVersions[ iId ];
		}

		/// <summary>
		/// Collects one year entry for each installed product whose serial is in the list for its
		/// year. Two matching products of the same year add that year twice.
		/// </summary>
		public List<int> GetOEMAcadVersions()
		{
			List<int>	arIVersions	= new List<int>();
			ArrayList	arNumVer	= new ArrayList();
			// Requests products for every year from 2014 to 2100 inclusive, 87 values in all.
			for( int i = 2014; i <= 2100; i++ )
			{
				arNumVer.Add( i );
			}
			Hashtable	htAcadProducts	= GalvatecIO.GetAcadProducts( arNumVer );
			if( htAcadProducts == null )
			{
				return arIVersions;
			}
			if( htAcadProducts.Count == 0 )
			{
				return arIVersions;
			}
			foreach( AcadProductInfo acadProductInfo in htAcadProducts.Values )
			{
				if( acadProductInfo == null )
				{
					continue;
				}
				// Only 2014, 2015 and 2016 have serial lists; products of any other year never
				// reach the result.
				if( acadProductInfo.Version == 2014 )
				{
					if( Instance.AutodeskProductSerialNumbersForACAOEM2014 != null )
					{
						if( Instance.AutodeskProductSerialNumbersForACAOEM2014.Contains( acadProductInfo.SerialNumber ) == true )
						{
							arIVersions.Add( 2014 );
						}
					}
				}
				else if ( acadProductInfo.Version == 2015 )
				{
					if( Instance.AutodeskProductSerialNumbersForACAOEM2015 != null )
					{
						if( Instance.AutodeskProductSerialNumbersForACAOEM2015.Contains( acadProductInfo.SerialNumber ) == true )
						{
							arIVersions.Add( 2015 );
						}
					}
				}
				else if ( acadProductInfo.Version == 2016 )
				{
					if( Instance.AutodeskProductSerialNumbersForACAOEM2016 != null )
					{
						if( Instance.AutodeskProductSerialNumbersForACAOEM2016.Contains( acadProductInfo.SerialNumber ) == true )
						{
							arIVersions.Add( 2016 );
						}
					}
				}
			}
			return arIVersions;
		}

		private string GetAutodeskAdlmDirPath()
		{
			// For example, C:\ProgramData as the common data folder gives
			// C:\ProgramData\Autodesk\Adlm.
			return
				Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData ) +
				"\\" + m_strAutodeskDirName + "\\" + m_strAdlmDirName;
		}

		/// <summary>
		/// Returns null when the folder is missing; otherwise the array may be empty.
		/// </summary>
		private FileInfo[] GetArchDeskFilesFromDir()
		{
			string		strDirPath = GetAutodeskAdlmDirPath();
			if( Directory.Exists( strDirPath ) == false )
			{
				return null;
			}
			DirectoryInfo		di			= new DirectoryInfo( strDirPath );
			FileInfo[]			arFiResult	= di.GetFiles( m_strAchDeskFilePrefixName + "*.html" );
			return arFiResult;
		}

		private FileInfo GetArchDeskFileByAcadVersion( FileInfo[] arFiArchDesk, int iVersion )
		{
			if( arFiArchDesk == null )
			{
				return null;
			}
			foreach( FileInfo fileInfo in arFiArchDesk )
			{
				if( fileInfo == null )
				{
					continue;
				}
				if( fileInfo.Exists == false )
				{
					continue;
				}
				// For version 2015 the prefix is "ARCHDESK2015", compared in upper case, and the
				// first matching file in array order is returned.
				string		strFileNamePrefix	= m_strAchDeskFilePrefixName + iVersion.ToString();
				if( fileInfo.Name.ToUpper().StartsWith( strFileNamePrefix.ToUpper() ) == false )
				{
					continue;
				}
				return fileInfo;
			}
			return null;
		}

		private FileInfo GetArchDeskFileByAcadVersion( int iVersion )
		{
			FileInfo[]		arFiArchDesk	= GetArchDeskFilesFromDir();
			if( arFiArchDesk == null )
			{
				return null;
			}
			if( arFiArchDesk.Count() == 0 )
			{
				return null;
			}
			return GetArchDeskFileByAcadVersion( arFiArchDesk, iVersion );
		}

		/// <summary>
		/// Returns "" when there is no file, the file text is empty, or fewer than two tokens are
		/// built. Otherwise the trimmed texts of the first two tokens are joined by one space, so
		/// tokens " AB12 " and "CD34" give "AB12 CD34".
		/// </summary>
		public string GetAutodeskRequestCodeByAcadVersion( int iVersion )
		{
			FileInfo	fiArchDesk	= GetArchDeskFileByAcadVersion( iVersion );
			if( fiArchDesk == null )
			{
				return "";
			}
			string	strErrorInfo	= "";
			string	strFileText		= FileManager.Instance.GetTextFromFile( fiArchDesk.FullName, ref strErrorInfo );
			if( string.IsNullOrEmpty( strFileText ) )
			{
				return "";
			}
			ManagedText	managedText	= new ManagedText( strFileText );
			managedText.BuildTokens( m_strAutodeskRequestCodeStartTagName, m_strAutodeskRequestCodeEndTagName );
			if( managedText.Tokens == null )
			{
				return "";
			}
			if( managedText.Tokens.Count < 2 )
			{
				return "";
			}
			int		iCount			= 0;
			string	strResult		= "";
			foreach( Token token in managedText.Tokens )
			{
				iCount++;
				if( iCount > 2 )
				{
					break;
				}
				// A null token still counts toward the two, so the result can then hold a single
				// part.
				if( token == null )
				{
					continue;
				}
				if( strResult.Length > 0 )
				{
					strResult			+= " ";
				}
				strResult			+= token.Text.Trim();
			}
			return strResult;
		}

    }
}
