/*
 * Provides the fixed set of company subdirectory names and a default company folder on the system
 * drive root. It also keeps a cache of companies, loaded from CYNEZA_COMPANY on the authorize
 * database and keyed by id. Lookups by id or name read the Companies property, and each read calls
 * GetCompanies(false). A failed load caches nothing, so the next read queries again. Helper checks
 * test whether a name is one of the known subdirectories and whether a company folder holds any
 * files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Globalization;
using zenraVio.DataBase;
using System.IO;

namespace zenraVio.Companies
{
	public class CompanyManager
	{
		private static CompanyManager							m_Instance				= null;
		private Dictionary<int, Company>						m_dicCompanies;

		public string GalvatecCompanyDirName
		{
			get{ return "galvatecCompany"; }
		}

		public string AbbundDirName
		{
			get { return "Abbund"; }
		}

		public string CNCDirName
		{
			get { return "CNC"; }
		}

		public string ConstructionPluginsName
		{
			get { return "ConstructionPlugins"; }
		}

		public string ElementDirName
		{
			get { return "Element"; }
		}

		public string ElementRoofDirName
		{
			get { return "ElementRoof"; }
		}

		public string ExportDirName
		{
			get { return "Export"; }
		}

		public string GlulamDirName
		{
			get { return "Glulam"; }
		}

		public string ITEMSDirName
		{
			get { return "ITEMS"; }
		}

		public string LogDirName
		{
			get { return "Log"; }
		}

		public string ProfileDirName
		{
			get { return "Profile"; }
		}

		public string RoofDirName
		{
			get { return "Roof"; }
		}

		public string SipsDirName
		{
			get { return "Sips"; }
		}

		public string StickFrameDirName
		{
			get { return "StickFrame"; }
		}

		public string Stickframe_ImperialDirName
		{
			get { return "Stickframe_Imperial"; }
		}

		public string StructuralDirName
		{
			get { return "Structural"; }
		}

		public string TemplateDirName
		{
			get { return "template"; }
		}

		public string TextureDirName
		{
			get { return "Texture"; }
		}

		public string TrussDirName
		{
			get { return "Truss"; }
		}

		public string TSLDirName
		{
			get { return "TSL"; }
		}

		/// <summary>
		/// Root of the system drive plus the folder name, e.g. "C:\" + "\" + "galvatecCompany"
		/// gives a doubled separator.
		/// </summary>
		public string DefaultGalvatecCompanyTargetDirPath
		{
			get
			{
				return Path.GetPathRoot( Environment.SystemDirectory ) + "\\" + GalvatecCompanyDirName;
			}
		}

		public static CompanyManager Instance
		{
			get{ return m_Instance; }
		}

		public Dictionary<int, Company> Companies
		{
			get{ return GetCompanies( false ); }
		}

		static CompanyManager()
		{
			m_Instance			= new CompanyManager();
		}

		/// <summary>
		/// Returns null when COM_ID is not an integer or is below 1, so such rows never enter the
		/// dictionary.
		/// </summary>
		private Company GetCompanyFromDataRow( DataRow drCompany )
		{
			if( drCompany == null )
			{
				return null;
			}
			int			iId				= -1;
			string		strName			= "";
			try
			{
				iId	= Convert.ToInt32( drCompany[ "COM_ID" ].ToString() );
			}
			catch ( Exception )
			{
				return null;
			}
			if( iId < 1 )
			{
				return null;
			}
			strName	= drCompany[ "COM_NAME" ].ToString();
			return new Company( iId, strName );
		}

		/// <summary>
		/// When ids repeat, the first row read is kept and later ones are dropped.
		/// </summary>
		private Dictionary<int, Company> GetCompaniesFromDataTable( DataTable dtCompanies )
		{
			Dictionary<int, Company>	dicCompanies	= new Dictionary<int, Company>();
			if( dtCompanies == null )
			{
				return dicCompanies;
			}
			if( dtCompanies.Rows == null )
			{
				return dicCompanies;
			}
			if( dtCompanies.Rows.Count == 0 )
			{
				return dicCompanies;
			}
			foreach( DataRow drCompany in dtCompanies.Rows )
			{
				if( drCompany == null )
				{
					continue;
				}
				Company		company		= GetCompanyFromDataRow( drCompany );
				if( company == null )
				{
					continue;
				}
				if( dicCompanies.ContainsKey( company.Id ) == true )
				{
					continue;
				}
				dicCompanies.Add( company.Id, company );
			}
			return dicCompanies;
		}

		/// <summary>
		/// Companies always passes false, so once loaded the dictionary is reused until a load
		/// fails and resets it.
		/// </summary>
		private Dictionary<int, Company> GetCompanies( bool bRefresh )
		{
			if( m_dicCompanies != null )
			{
				if( bRefresh == false )
				{
					return m_dicCompanies;
				}
			}
			if( m_dicCompanies == null )
			{
				m_dicCompanies	= new Dictionary<int, Company>();
			}
			m_dicCompanies.Clear();
			string	strSql	= " SELECT * FROM CYNEZA_COMPANY";
			DataSet	dsRsCompanies		= null;

			// The active database is switched to the authorize database only for this query. The
			// finally block restores the previous one even if the query throws.
			DataBase.DataBase	databaseOld = DBConnectionManager.Instance.CurrentDataBase;
			DBConnectionManager.Instance.SetDataBase = DataBase.DataBase.GalvatecAuthorize;
			string		strErrorInfo	= "";
			try
			{
				dsRsCompanies		= DBConnectionManager.Instance.ExecuteQueryDS( strSql, ref strErrorInfo );
			}
			finally
			{
				DBConnectionManager.Instance.SetDataBase = databaseOld;
			}
			// On query failure an empty dictionary is returned and nothing is cached, so the next
			// access loads again.
			if( dsRsCompanies == null || dsRsCompanies.Tables == null || dsRsCompanies.Tables.Count == 0 )
			{
				m_dicCompanies = null;
				return new Dictionary<int, Company>();
			}
			// On success the field gets a new dictionary instead of the one cleared above.
			m_dicCompanies = this.GetCompaniesFromDataTable( dsRsCompanies.Tables[ 0 ] );
			return m_dicCompanies;
		}

		/// <summary>
		/// Ids below 1 return null at once, without loading companies.
		/// </summary>
		public Company GetCompanyById( int iId )
		{
			if( iId < 1 )
			{
				return null;
			}
			if( this.Companies == null )
			{
				return null;
			}
			if( this.Companies.Count == 0 )
			{
				return null;
			}
			if( this.Companies.ContainsKey( iId ) == false )
			{
				return null;
			}
			return this.Companies[ iId ];
		}

		/// <summary>
		/// The name is matched with invariant upper-casing, and the first match in dictionary order
		/// is returned. A blank or all-space name returns null.
		/// </summary>
		public Company GetCompanyByName( string strName )
		{
			if( strName.Trim().Length == 0 )
			{
				return null;
			}
			if( this.Companies == null )
			{
				return null;
			}
			if( this.Companies.Count == 0 )
			{
				return null;
			}

			IEnumerable<Company>	enCompanies		= 
				Companies.Values.Where( company => 
					company.Name.ToUpper( CultureInfo.InvariantCulture ) == strName.ToUpper( CultureInfo.InvariantCulture ) );
			if( enCompanies == null )
			{
				return null;
			}
			if( enCompanies.Count() == 0 )
			{
				return null;
			}
			return enCompanies.ToList()[ 0 ];
		}

		public List<string> GetPossibleCompanySubDirectories()
		{
			return
			new List<string>()
			{
				AbbundDirName,
				CNCDirName,
				ConstructionPluginsName,
				ElementDirName,
				ElementRoofDirName,
				ExportDirName,
				GlulamDirName,
				ITEMSDirName,
				LogDirName,
				ProfileDirName,
				RoofDirName,
				SipsDirName,
				StickFrameDirName,
				Stickframe_ImperialDirName,
				StructuralDirName,
				TemplateDirName,
				TextureDirName,
				TrussDirName,
				TSLDirName
			};
		}

		/// <summary>
		/// Matching ignores case, so "cnc" or "Cnc" are accepted as CNC. There are 19 accepted
		/// names.
		/// </summary>
		public bool IsPossibleCompanySubDirectory( string strSubDirNameToCheck )
		{
			if( string.IsNullOrEmpty( strSubDirNameToCheck ) )
			{
				return false;
			}
			List<string>	arManagedSubDirs	= GetPossibleCompanySubDirectories();
			if( arManagedSubDirs.Any( strSubDir => String.Compare( strSubDir.ToUpper(), strSubDirNameToCheck, true ) == 0 == true ) )
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// True once any immediate subdirectory holds at least one file directly inside it. Files
		/// in the company folder itself or deeper in the tree do not count, and subdirectory names
		/// are not checked against the known list.
		/// </summary>
		public bool IsThereGalvatecCompanyContent( string strCompanyDirPath )
		{
			if( Directory.Exists( strCompanyDirPath ) == false )
			{
				return false;
			}
			DirectoryInfo	diCompany		= new DirectoryInfo( strCompanyDirPath );
			DirectoryInfo[]	arDirsCompany	= diCompany.GetDirectories();
			if( arDirsCompany == null )
			{
				return false;
			}
			if( arDirsCompany.Count() == 0 )
			{
				return false;
			}
			foreach( DirectoryInfo dirCompany in arDirsCompany )
			{
				if( dirCompany == null )
				{
					continue;
				}
				FileInfo[] arFiCompany = dirCompany.GetFiles();
				if( arFiCompany == null )
				{
					continue;
				}
				if( arFiCompany.Length == 0 )
				{
					continue;
				}
				return true;
			}
			return false;
		}
	}
}
