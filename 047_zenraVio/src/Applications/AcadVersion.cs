/*
 * Holds an AutoCAD version record as a fixed pair of database id and version number, marked
 * serializable.
 */
using System;

namespace zenraVio.Applications
{
	[Serializable]
	public class AcadVersion
	{
		private int m_iId;
		private int m_iVersion;

		public int Id
		{
			get{ return m_iId; }
		}

		public int Version
		{
			get{ return m_iVersion; }
		}

		public AcadVersion( int iId, int iVersion )
		{
			m_iId			= iId;
			m_iVersion	= iVersion;
		}
	}
}
