/*
 * A read-only company type record with id, type text and description; ToString returns the type
 * text for display.
 */
using System;

namespace zenraVio.Companies
{
	public class CompanyType
	{
		private int m_iId							= -1;
		private string m_strType					= "";
		private string m_strDescription				= "";
		
		public int Id
		{
			get{ return m_iId; }
		}

		public string Type
		{
			get{ return m_strType; }
		}

		public string Description
		{
			get{ return m_strDescription; }
		}

		public CompanyType( int iId, string strType, string strDescription )
		{
			m_iId			= iId;
			m_strType		= strType;
			m_strDescription	= strDescription;
		}

		public override string ToString()
		{
			return m_strType;
		}
	}
}
