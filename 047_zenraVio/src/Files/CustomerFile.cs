/*
 * Links a file reference to a customer, given either as a Customer object or only as a customer
 * name, and resolves CustomerName from whichever one was supplied; the file reference can be
 * replaced after construction.
 */
using zenraVio.Users;

namespace zenraVio.Files
{
	public class CustomerFile
	{
		private int m_iId = -1;
		private Customer m_Customer = null;
		private string m_strCustomerName = "";
		private FileRef m_FileRef = null;

		public CustomerFile(int iId, Customer customer, FileRef fileRef)
		{
			m_iId = iId;

			m_Customer = customer;

			m_FileRef = fileRef;
		}

		public CustomerFile(int iId, string strCustomerName, FileRef fileRef)
		{
			m_iId = iId;

			m_strCustomerName = strCustomerName;

			m_FileRef = fileRef;
		}

		#region Properties
		public int Id
		{
			get { return m_iId; }
		}

		public Customer CustomerAssociated
		{
			get { return m_Customer; }
		}

		public string CustomerName
		{
			get
			{
				// A supplied Customer always wins, so the stored name is only used by the
				// name-only constructor, and the name is empty when the first constructor received
				// a null customer.
				if (m_Customer != null)
					return m_Customer.Name;

				return m_strCustomerName;
			}
		}

		public FileRef FileRefAssociated
		{
			get { return m_FileRef; }
			set { m_FileRef = value; }
		}
		#endregion Properties
	}
}
