/*
 * Holds a three-part version (version, service pack, build) and renders it as dotted strings or as
 * a double of version plus service pack.
 */
using System.ComponentModel;

namespace zenraVio.Version
{
	public struct garviNixVersionInformation
	{
		private int m_iVersion;
		private int m_iServicePack;
		private int m_iBuild;

		/// <summary>
		/// The attributes make property grids show this value read-only and tell a parent property
		/// when it changes; code can still set it.
		/// </summary>
		[ReadOnly(true), NotifyParentProperty(true)]
		public int Version
		{
			get { return m_iVersion; }
			set { m_iVersion = value; }
		}
		[ReadOnly(true), NotifyParentProperty(true)]
		public int ServicePack
		{
			get { return m_iServicePack; }
			set { m_iServicePack = value; }
		}
		[ReadOnly(true), NotifyParentProperty(true)]
		public int Build
		{
			get { return m_iBuild; }
			set { m_iBuild = value; }
		}
		public string FullVersion
		{
			get
			{
				return m_iVersion.ToString() + "." + m_iServicePack.ToString() + "." + m_iBuild.ToString();
			}
		}
		public double VersionAndServicePack
		{
			get
			{
				// Version 5 with service pack 2 gives 5 + 2 / 10.0 = 5.2.
				return System.Convert.ToDouble(m_iVersion) + System.Convert.ToDouble(m_iServicePack) / 10.0;
			}
		}
		public string GetVersionAndServicePack()
		{
			return m_iVersion.ToString() + "." + m_iServicePack.ToString();
		}
		public override string ToString()
		{
			return "";
		}
	}
}
