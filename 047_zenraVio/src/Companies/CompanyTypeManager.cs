/*
 * Loads company types from the local database into a cached dictionary keyed by CTY_ID. The cache
 * is created empty on the first call and replaced after a successful query. The SQL text and the
 * table-to-dictionary step are public, so callers can run the query themselves and reuse the
 * conversion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using zenraVio.DataBase;

namespace zenraVio.Companies
{
	public class CompanyTypeManager
	{
		private static CompanyTypeManager				m_Instance						= null;
		private Dictionary<int, CompanyType>			m_dicCompanyTypes;

		public Dictionary<int, CompanyType> CompanyTypes
		{
			get{ return GetCompanyTypes( false ); }
		}

		public static CompanyTypeManager Instance
		{
			get{ return m_Instance; }
		}

		static CompanyTypeManager()
		{
			m_Instance	= new CompanyTypeManager();
		}

		public string GetCompanyTypesSqlSentence()
		{
			string	strSql = " SELECT * FROM GALVATEC_COMPANY_TYPE";
			return strSql;
		}

		/// <summary>
		/// Only a CTY_ID that fails to parse skips a row. CTY_TYPE and CTY_DESCRIPTION are read
		/// through ToString, so a DBNull becomes "". The first row for an id wins.
		/// </summary>
		public Dictionary<int, CompanyType> GetCompanyTypesFromDataTable( DataTable dtCompanyTypes )
		{
			Dictionary<int, CompanyType>		dicCompanyTypes			= new Dictionary<int, CompanyType>();
			if( dtCompanyTypes == null )
			{
				return dicCompanyTypes;
			}
			if( dtCompanyTypes.Rows == null )
			{
				return dicCompanyTypes;
			}
			if( dtCompanyTypes.Rows.Count == 0 )
			{
				return dicCompanyTypes;
			}
			int		iId			= -1;
			string	strType		= "";
			string	strDesc		= "";
			foreach( DataRow dr in dtCompanyTypes.Rows )
			{
				if( dr == null )
				{
					continue;
				}
				try
				{
					iId			= Convert.ToInt32( dr[ "CTY_ID" ].ToString() );
				}
				catch ( Exception )
				{
					continue;
				}
				if( dicCompanyTypes.ContainsKey( iId ) == false )
				{
					strType	= dr[ "CTY_TYPE" ].ToString();
					strDesc	= dr[ "CTY_DESCRIPTION" ].ToString();
					CompanyType		companyType			= new CompanyType( iId, strType, strDesc );
					dicCompanyTypes.Add( companyType.Id, companyType );
				}
			}
			return dicCompanyTypes;
		}

		/// <summary>
		/// With no local database, or when the query yields no table, an empty dictionary stays
		/// cached. Later calls without refresh then return it without trying again.
		/// </summary>
		public Dictionary<int, CompanyType> GetCompanyTypes( bool bRefresh )
		{
			if( m_dicCompanyTypes != null )
			{
				if( bRefresh == false )
				{
					return m_dicCompanyTypes;
				}
			}
			if( m_dicCompanyTypes == null )
			{
				m_dicCompanyTypes	= new Dictionary<int,CompanyType> ();
			}
			else
			{
				m_dicCompanyTypes.Clear();
			}
			if( GALVATECUserFPLocal.Instance.DataBase == null )
			{
				return m_dicCompanyTypes;
			}
			string	strSql	= GetCompanyTypesSqlSentence();
			if( strSql.Trim().Length == 0 )
			{
				return m_dicCompanyTypes;
			}
			string		strErrorInfo		= "";
			DataTable	dtCompanyTypes		= 
				GALVATECUserFPLocal.Instance.DataBase.ExecuteQuery( strSql,ref strErrorInfo );
			if( dtCompanyTypes == null )
			{
				return m_dicCompanyTypes;
			}
			m_dicCompanyTypes = this.GetCompanyTypesFromDataTable( dtCompanyTypes );
			return m_dicCompanyTypes;
		}
	}
}
