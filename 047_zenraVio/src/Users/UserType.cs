/*
 * Serializable record of a user type with an id, type text and description, which default to -1
 * and empty strings.
 */
using System;

namespace zenraVio.Users
{
	[Serializable()]
	public class UserType
	{
		#region VARIABLES
		public int Id
		{
			get{return m_iId;}
			set{m_iId=value;}
		}
		public string Type
		{
			get{return m_strType;}
			set{m_strType=value;}
		}
		public string Description
		{
			get{return m_strDescription;}
			set{m_strDescription=value;}
		}

		private int m_iId=-1;
		private string m_strType="";
		private string m_strDescription="";
		#endregion VARIABLES

		#region INITS
		public UserType(int iId,string strType,string strDescription)
		{
			m_iId=iId;
			m_strType=strType;
			m_strDescription=strDescription;
		}
		#endregion INITS

		/// <summary>
		/// Only the Type text is returned, so Id and Description don't appear when the object is
		/// shown as a string.
		/// </summary>
		public override string ToString()
		{
			return m_strType;
		}

	}
}
