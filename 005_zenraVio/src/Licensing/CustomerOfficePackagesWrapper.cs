/*
 * Loads and caches the office packages assigned to one customer, and answers lookups against that
 * cache. The private helper runs one query on the customer's id and turns each usable row into a
 * CustomerOfficePackage keyed by its row id. GetCustomerOfficePackages stores that result. The
 * CustomerOfficePackages property and both lookup methods read through it without refreshing, so
 * the database is queried on first access and again only when a caller passes true. A null
 * customer yields an empty set.
 */
using zenraVio.Users;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace zenraVio.Licensing
{
	public class CustomerOfficePackagesWrapper
	{
		private Customer m_Customer;
		/// <summary>
		/// Null until the first GetCustomerOfficePackages call; after that it holds the last loaded
		/// set, replaced as a whole on each refresh.
		/// </summary>
		private Dictionary<int, CustomerOfficePackage> m_dicCustomerOfficePackages;

		public Customer CustomerAssociated => m_Customer;
		/// <summary>
		/// Reads the cache without refreshing, so repeated use of this property costs one query in
		/// total.
		/// </summary>
		public Dictionary<int, CustomerOfficePackage> CustomerOfficePackages => GetCustomerOfficePackages(false);
		public CustomerOfficePackagesWrapper(Customer customer)
		{
			m_Customer = customer;
		}




		/// <summary>
		/// Builds a new dictionary from the database and returns it empty when the customer is null
		/// or the query gives no dataset, no table or no rows.
		/// </summary>
		private Dictionary<int, CustomerOfficePackage> GetCustomerOfficePackages_Helper()
		{
			Dictionary<int, CustomerOfficePackage> dicCustomerOfficePackages = new Dictionary<int, CustomerOfficePackage>();
			if (m_Customer == null) { return dicCustomerOfficePackages; }
			String strQuery = " SELECT UOP_ID, USE_ID, " +
				" OPA_ID, UOP_AMMOUNT " +
				" FROM GALVATEC_USER_OFFICE_PACKAGE WHERE USE_ID = " + m_Customer.CustomerId.ToString();
			DataSet ds = DataBase.GALVATECUserFPWeb.Instance.ExecuteQueryDS(strQuery, false);
			if (ds == null) { return dicCustomerOfficePackages; }
			if (ds.Tables.Count == 0) { return dicCustomerOfficePackages; }
			if (ds.Tables[0].Rows.Count == 0) { return dicCustomerOfficePackages; }

			int iCustomerOfficePackageId = -1;
			int iOfficePackageId = -1;
			int iOfficePackageAmount = 1;
			foreach (DataRow currRow in ds.Tables[0].Rows)
			{
				try
				{
					// A UOP_ID, USE_ID or OPA_ID that fails to convert skips the whole row; this
					// includes a database null, whose text is empty.
					iCustomerOfficePackageId = Convert.ToInt32(currRow["UOP_ID"].ToString());
				}
				catch (Exception) { continue; }
				try
				{
					// The converted value is discarded; this call only rejects rows whose USE_ID
					// is not an integer.
					Convert.ToInt32(currRow["USE_ID"].ToString());
				}
				catch (Exception) { continue; }

				try
				{
					iOfficePackageId = Convert.ToInt32(currRow["OPA_ID"].ToString());
				}
				catch (Exception) { continue; }
				try
				{
					// A bad amount does not drop the row; the amount falls back to 1 instead.
					iOfficePackageAmount = Convert.ToInt32(currRow["UOP_AMMOUNT"].ToString());
				}
				catch (Exception) { iOfficePackageAmount = 1; }

				// Rows whose package id the package manager does not know are left out.
				OfficePackage officePackage = ModulePackageManager.Instance.GetOfficePackageFromId(iOfficePackageId);
				if (officePackage != null)
				{
					CustomerOfficePackage currCustomerOfficePackage = new CustomerOfficePackage(iCustomerOfficePackageId, m_Customer, officePackage, iOfficePackageAmount, ObjectState.Unchanged);
					// A repeated UOP_ID keeps the first row read, so two rows with id 7 give one
					// entry.
					if (!dicCustomerOfficePackages.ContainsKey(currCustomerOfficePackage.Id))
					{
						dicCustomerOfficePackages.Add(currCustomerOfficePackage.Id, currCustomerOfficePackage);
					}

				}


			}
			return dicCustomerOfficePackages;
		}
		/// <summary>
		/// The first call loads the cache whatever bRefresh says. Later calls reload only when
		/// bRefresh is true; otherwise they return the same dictionary instance.
		/// </summary>
		public Dictionary<int, CustomerOfficePackage> GetCustomerOfficePackages(bool bRefresh)
		{
			if (m_dicCustomerOfficePackages == null)
			{
				m_dicCustomerOfficePackages = new Dictionary<int, CustomerOfficePackage>();
			}
			else
			{
				if (bRefresh == false) { return m_dicCustomerOfficePackages; }
			}
			m_dicCustomerOfficePackages = GetCustomerOfficePackages_Helper();
			return m_dicCustomerOfficePackages;
		}

		/**
		 * public bool IsOfficePackageAssociated(OfficePackage offPacToReview)
		 * @brief Queries if a/an <see cref="OfficePackage"/> is associated with a/an <see cref="Customer"/>
		 * @param offPacToReview <see cref="OfficePackage"/> to review
	     * @return true if <paramref name="offPacToReview"/> is associated with the customer.
		 */
		public bool IsOfficePackageAssociated(OfficePackage offPacToReview)
		{
			if (offPacToReview == null) { return false; };
			if (CustomerOfficePackages == null) { return false; }
			if (CustomerOfficePackages.Count == 0) { return false; }
			// Matches by package id, not by reference, so a different OfficePackage object with
			// the same id also counts.
			if (CustomerOfficePackages.Values.Cast<CustomerOfficePackage>().Where(cusOffPac => cusOffPac.OfficePackageAssociated.Id == offPacToReview.Id).Count() > 0)
			{
				return true;
			}
			return false;
		}

		public CustomerOfficePackage GetCustomerOfficePackageAssociated(OfficePackage offPacToReview)
		{
			if (offPacToReview == null) { return null; };
			if (CustomerOfficePackages == null) { return null; }
			if (CustomerOfficePackages.Count == 0) { return null; }
			IEnumerable<CustomerOfficePackage> query = CustomerOfficePackages.Values.Cast<CustomerOfficePackage>().Where(cusOffPac => cusOffPac.OfficePackageAssociated.Id == offPacToReview.Id);
			if (query == null) { return null; }
			// Returns null unless exactly one entry matches, so two customer packages for the same
			// office package also give null.
			if (query.ToList().Count != 1) { return null; }
			return query.ToList()[0];

		}

	}

}
