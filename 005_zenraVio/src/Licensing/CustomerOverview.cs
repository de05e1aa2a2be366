/*
 * Holds one customer together with that customer's package summaries and license overviews, each
 * in an id-keyed dictionary that callers may read or replace. Setting CustomerAssociated raises
 * CustomerChanged with the previous and the new customer, even when both are the same.
 */
using System;
using System.Collections.Generic;

namespace zenraVio.Licensing
{
	/// <summary>
	/// Carries the customer before and after a change to a CustomerOverview's customer.
	/// </summary>
	public class CustomerChangedEventArgs : EventArgs
	{
		private Users.Customer m_OldCustomer;
		private Users.Customer m_NewCustomer;

		public Users.Customer OldCustomer => m_OldCustomer;
		public Users.Customer NewCustomer => m_NewCustomer;


		public CustomerChangedEventArgs(Users.Customer oldCustomer,  Users.Customer newCustomer)
		{
			m_OldCustomer = oldCustomer;
			m_NewCustomer = newCustomer;
		}
	}


	public class CustomerOverview
	{
		public delegate void CustomerChangedDelegate(object sender, CustomerChangedEventArgs args);
		public event CustomerChangedDelegate CustomerChanged;
		private Users.Customer m_Customer;
		public Users.Customer CustomerAssociated
		{
			get { return m_Customer; }
			set
			{
				// The args are built before the assignment so that OldCustomer still sees the
				// prior value.
				CustomerChangedEventArgs args = new CustomerChangedEventArgs(m_Customer, value);
				m_Customer = value;
				CustomerChanged?.Invoke(this, args);
			}
		}



		private Dictionary<int, CustomerPackageSummary> m_dicCustomerPackageSummaries = new Dictionary<int, CustomerPackageSummary>();

		public Dictionary<int, CustomerPackageSummary> CustomerPackageSummaries { get { return m_dicCustomerPackageSummaries; } set { m_dicCustomerPackageSummaries = value; } }

		private Dictionary<int, CustomerLicenseOverview> m_dicCustomerLicenseOverviews = new Dictionary<int, CustomerLicenseOverview>();

		public Dictionary<int, CustomerLicenseOverview> CustomerLicenseOverviews { get { return m_dicCustomerLicenseOverviews; } set { m_dicCustomerLicenseOverviews = value; } }

		public CustomerOverview(Users.Customer customer)
		{
			// Mirrors the setter; OldCustomer is null here because the field has not been set yet.
			CustomerChangedEventArgs args = new CustomerChangedEventArgs(m_Customer, customer);
			m_Customer = customer;
			CustomerChanged?.Invoke(this, args);

		}
		/// <summary>
		/// Leaves the customer null and both dictionaries empty.
		/// </summary>
		public CustomerOverview()
		{
		}


	}

}
