/*
 * Holds the criteria for a license-registrations report: customer name, license id, three
 * associated filter values, a registration date range, and lists of office and web-product
 * selectors. The two AreAll...Checked properties are recomputed from the selector lists on every
 * read, and their setters discard the value. SetLicenseId turns text into LicenseId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zenraVio.Applications;
using zenraVio.Licensing;
using zenraVio.Locations;
using zenraVio.Selection;

namespace zenraVio.Reports
{
    public class LicenseRegistrationsFilters
    {
        /// <summary>
        /// Both lists start empty, so the all-checked properties read false until items are added;
        /// assigning null through a setter also gives false.
        /// </summary>
        private List<zenraVio.Locations.GalvatecOfficeWrapper> m_lstGalvatecOfficeWrappers = new List<GalvatecOfficeWrapper>();
        private List<WebProductSelector> m_lstWebProductSelectors = new List<WebProductSelector>();

        public string CustomerName
        {
            get;
            set;
        }

        public int LicenseId
        {
            get;
            set;
        }

        public LicenseActivationFilter LicenseActivationFilterAssociated
        {
            get;
            set;
        }

        public AllowFixedGuidUseFilter AllowFixedGuidUseFilterAssociated
        {
            get;
            set;
        }

        public RegistrationTypeFilter RegistrationTypeFilterAssociated
        {
            get;
            set;
        }

        public DateTime RegistrationStartDate
        {
            get;
            set;
        }

        public DateTime RegistrationEndDate
        {
            get;
            set;
        }

        public List<zenraVio.Locations.GalvatecOfficeWrapper> GalvatecOfficeWrappers
        {
            get
            {
                return m_lstGalvatecOfficeWrappers;
            }
            set
            {
                m_lstGalvatecOfficeWrappers = value;
            }
        }

        public bool AreAllOfficesChecked
        {
            get
            {
                return AreAllObjectsInCheckStatus<GalvatecOfficeWrapper>(m_lstGalvatecOfficeWrappers, true);
            }
            // The value is ignored; the result always comes from the office list.
            set { }
        }

        public bool AreAllWebProductsChecked
        {
            get
            {
                return AreAllObjectsInCheckStatus<WebProductSelector>(m_lstWebProductSelectors, true);
            }
            set { }
        }

        public List<WebProductSelector> WebProductSelectors
        {
            get
            {
                return m_lstWebProductSelectors;
            }
            set
            {
                m_lstWebProductSelectors = value;
            }
        }

        public LicenseRegistrationsFilters()
        {}

        /// <summary>
        /// Returns true only for a non-empty list whose every item has IsSelected equal to
        /// bChecked; e.g. three offices with two selected count 2, which is not 3, so false. A null
        /// or empty list gives false.
        /// </summary>
        private bool AreAllObjectsInCheckStatus<T>(List<T> lstObjects, bool bChecked) where T:Selector
        {
            if (lstObjects == null || lstObjects.Count == 0)
            {
                return false;
            }

            var fStateSelectorList = lstObjects.Where(obj => obj.IsSelected == bChecked);
            if (fStateSelectorList == null)
            {
                return false;
            }
            else
            {
                if (fStateSelectorList.Count() == lstObjects.Count)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Set LicenseId property
        /// </summary>
        /// <param name="strLicenseId"></param>
        /// <returns>true or false</returns>
        public bool SetLicenseId(string strLicenseId)
        {
            // Reset first so that any failed parse leaves 0 instead of an earlier id.
            LicenseId = 0;
            if (string.IsNullOrEmpty(strLicenseId))
            {
                return false;
            }

            int iLicenseId = -1;
            try
            {
                // Convert.ToInt32 throws on text such as "12a" or "3000000000" (beyond Int32
                // range); the catch then returns false with LicenseId still 0.
                iLicenseId = Convert.ToInt32(strLicenseId);
                LicenseId = iLicenseId;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }

}
