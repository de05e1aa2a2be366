// LocalUpdate.cs - Local Update Information related to update all the
// Installation Support Files by the Customer Product for a Customer Product Sub Version

using System;

namespace hsbUpdatesManager.Updates
{
	/// <summary>
	/// Update taken from a local server directory laid out as
	/// &lt;dir&gt;\&lt;PropietaryProductName&gt;\&lt;support dir&gt;.
	/// </summary>
	[Serializable]
	public class LocalUpdate : Update
	{
		// Properties
		public string LocalServerDirPath { get { return m_strLocalServerDirPath; } set { m_strLocalServerDirPath = value; } }

		// Members
		private string m_strLocalServerDirPath = "";

		// Constructor
		public LocalUpdate(string strLocalServerDirPath)
		{
			m_strLocalServerDirPath = strLocalServerDirPath;
		}
	}
}
