namespace zenraVio.Users
{
	/// <summary>
	/// Defines the types of Customer Data used in the Filter
	/// </summary>
	public class CustomerDataFilter
	{
		/// <summary>
		/// Both flags are fixed at construction; the filter exposes no setters.
		/// </summary>
		private bool m_bIncludeName;
		private bool m_bIncludePassword;

		public bool IncludeName
		{
			get { return m_bIncludeName; }
		}

		public bool IncludePassword
		{
			get { return m_bIncludePassword; }
		}

		public CustomerDataFilter(bool bIncludeName, bool bIncludePassword)
		{
			m_bIncludeName = bIncludeName;
			m_bIncludePassword = bIncludePassword;
		}
	}
}
