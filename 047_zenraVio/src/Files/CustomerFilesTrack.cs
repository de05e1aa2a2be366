/*
 * Holds one customer's file wrappers keyed by id, loading them through FilesManager on first
 * access and caching the result; the setter can replace the cache directly.
 * MinCustomerFileWrapperId reports the smallest key, but never a value above zero.
 */
using System.Collections.Generic;
using System.Linq;
using zenraVio.Users;

namespace zenraVio.Files
{
	public class CustomerFilesTrack
	{
		private Customer m_Customer = null;
		private Dictionary<int, zenraVio.Files.CustomerFileWrapper> m_dicCustomerFileWrappers = null;

		public CustomerFilesTrack(Customer customer)
		{
			m_Customer = customer;
		}

		#region Properties
		public Customer CustomerAssociated
		{
			get { return m_Customer; }
		}

		public Dictionary<int, CustomerFileWrapper> CustomerFileWrappers
		{
			get { return GetCustomerFileWrappers(); }
			set { m_dicCustomerFileWrappers = value; }
		}

		public int MinCustomerFileWrapperId
		{
			get { return GetMinCustomerFileWrapperId(); }
		}
		#endregion Properties

		#region Utils
		private Dictionary<int, CustomerFileWrapper> GetCustomerFileWrappers()
		{
			// Any non-null cache is reused, including an empty one, so only a null cache triggers
			// a fresh load.
			if (m_dicCustomerFileWrappers != null)
				return m_dicCustomerFileWrappers;

			m_dicCustomerFileWrappers = new Dictionary<int, CustomerFileWrapper>();

			if (m_Customer == null)
				return m_dicCustomerFileWrappers;

			// If this returns null, the cache stays null and the next access tries the load again.
			m_dicCustomerFileWrappers = FilesManager.Instance.GetCustomerFileWrappers(m_Customer);

			return m_dicCustomerFileWrappers;
		}

		private int GetMinCustomerFileWrapperId()
		{
			if (CustomerFileWrappers == null)
				return 0;
			if (CustomerFileWrappers.Count == 0)
				return 0;
			// Example: keys {-3, 2} give -3, while keys {1, 4} give 0, as does an empty
			// dictionary.
			if (CustomerFileWrappers.Keys.Min() > 0)
				return 0;

			return CustomerFileWrappers.Keys.Min();
		}
		#endregion
	}
}
