/*
 * For one FileRefWrapper, tracks the customer file wrappers keyed by id. They are loaded on first
 * read through FilesManager.Instance and then cached, and the setter replaces the cache. The
 * minimum-id helper reports the lowest key only when it is zero or negative.
 * IsCustomerFileWrapperAlreadyAdded finds an existing entry for the same HTTP path and customer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace zenraVio.Files
{
    /// <summary>
    /// Summary description for FileRefTrack.
    /// </summary>
    public class FileRefTrack
    {
        private FileRefWrapper m_FileRefWrapper = null;
        private Dictionary<int, CustomerFileWrapper> m_dicCustomerFileWrappers = null;

        public FileRefWrapper FileRefWrapperAssociated
        {
            get { return m_FileRefWrapper; }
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

        public FileRefTrack(FileRefWrapper fileRefWrapper)
        {
            m_FileRefWrapper = fileRefWrapper;
        }

        /// <summary>
        /// Returns the cached dictionary if one exists. An empty dictionary is cached when there is
        /// no wrapper or file ref, so later calls return it without asking FilesManager.
        /// </summary>
        public Dictionary<int, CustomerFileWrapper> GetCustomerFileWrappers()
        {
            if (m_dicCustomerFileWrappers != null)
                return m_dicCustomerFileWrappers;

            m_dicCustomerFileWrappers = new Dictionary<int, CustomerFileWrapper>();

            if (m_FileRefWrapper == null)
                return m_dicCustomerFileWrappers;
            if (m_FileRefWrapper.FileRefAssociated == null)
                return m_dicCustomerFileWrappers;

            // If FilesManager returns null, the field is null again and the next call repeats the
            // lookup.
            m_dicCustomerFileWrappers = FilesManager.Instance.GetCustomerFileWrappers(m_FileRefWrapper.FileRefAssociated);

            return m_dicCustomerFileWrappers;
        }

        /// <summary>
        /// Reads through the CustomerFileWrappers property, so it can trigger the first load.
        /// </summary>
        private int GetMinCustomerFileWrapperId()
        {
            if (CustomerFileWrappers == null)
                return 0;

            if (CustomerFileWrappers.Count == 0)
                return 0;

            // Keys {-2, 3} give -2; keys {1, 5} give 0, as does an empty dictionary.
            if (CustomerFileWrappers.Keys.Min() > 0)
                return 0;

            return CustomerFileWrappers.Keys.Min();
        }

        public bool IsCustomerFileWrapperAlreadyAdded(CustomerFileWrapper cusFileWrapperToReview, 
            ref int iExistingCusFileWrapperId)
        {
            // Reset first so that every false return leaves the id at 0.
            iExistingCusFileWrapperId = 0;

            if (cusFileWrapperToReview == null)
                return false;
            if (CustomerFileWrappers == null)
                return false;
            if (CustomerFileWrappers.Count == 0)
                return false;

            // Matches on HttpPath compared in upper case with the invariant culture, so "a/B.zip"
            // equals "A/b.zip", plus equal CustomerId. Every stored wrapper and the one under
            // review must have a non-null file ref and customer.
            var listCustomerFileWrapper = CustomerFileWrappers.Values.Cast<CustomerFileWrapper>()
                .Where<CustomerFileWrapper>(cusFileWrapper =>
                    cusFileWrapper.FileRefWrapperAssociated.FileRefAssociated.HttpPath.
                    ToUpper(System.Globalization.CultureInfo.InvariantCulture) ==
                    cusFileWrapperToReview.FileRefWrapperAssociated.FileRefAssociated.HttpPath.
                    ToUpper(System.Globalization.CultureInfo.InvariantCulture)
                    // Avoid error when cusFileWrapper.CustomerAssociated.CustomerId == 0
                    // this happens when we are about to create a new customer. Example
                    // cus --> Fb, cus --> 0, cus ==> 0, cus ==> 0, ...
                    && cusFileWrapper.CustomerAssociated.CustomerId == cusFileWrapperToReview.CustomerAssociated.CustomerId);

            if (listCustomerFileWrapper == null)
                return false;

            // Requires exactly one match; no match and duplicate matches both return false with
            // the id left at 0.
            if (listCustomerFileWrapper.Count() != 1)
                return false;

            iExistingCusFileWrapperId = listCustomerFileWrapper.ToList()[0].Id;

            return true;
        }
    }
}
