/*
 * Bundles a product with its current version, license id, password and customer product for
 * updating, plus a list of AutomaticUpdate runs that starts out null. The constructors fill
 * different subsets of these. The UpdateData overload copies the version and license id from the
 * data object, and keeps only the product when that object is null.
 */
using System.Collections.Generic;

namespace zenraVio.Updating
{
	public class ProductUpdate
    {
        #region VARIABLES
        protected zenraVio.Applications.Product m_Product = null;
        private zenraVio.Applications.CustomerProduct m_CustomerProduct = null;
        private int m_iLicenseId = -1;
        private string m_strPassword = "";
        private zenraVio.Applications.ProductVersion m_pvCurrent = null;
        /// <summary>
        /// Stays null until assigned through AutomaticUpdates, so callers must check before
        /// iterating.
        /// </summary>
        private List<AutomaticUpdate> m_lstAutomaticUpdates = null;
        #endregion

        #region PROPERTIES
        protected zenraVio.Applications.Product ProductAssociated
        {
            get{return m_Product;}
            set{m_Product=value;}
        }

        public zenraVio.Applications.CustomerProduct CustomerProductAssociated
        {
            get { return m_CustomerProduct; }
        }

        public int LicenseId
        {
            get { return m_iLicenseId; }
            set { m_iLicenseId = value; }
        }

        public string Password
        {
            get{return m_strPassword;}
        }   

        public zenraVio.Applications.ProductVersion CurrentProductVersion
        {
            get{return m_pvCurrent;}
            set{m_pvCurrent=value;}
        }
        public List<AutomaticUpdate> AutomaticUpdates
        {
            get{return m_lstAutomaticUpdates;}
            set{m_lstAutomaticUpdates=value;}
        }
        #endregion PROPERTIES

        #region INITS
        /// <summary>
        /// Private base that the version and customer-product overloads chain to for the product
        /// and license id.
        /// </summary>
        private ProductUpdate(zenraVio.Applications.Product product,int iLicenseId)
        {
            m_Product = product;
            m_iLicenseId = iLicenseId;
        }
        public ProductUpdate(zenraVio.Applications.Product product, UpdateData updateData)
        {
            m_Product = product;
            // With null data, the license id stays -1 and the current version stays null.
            if (updateData == null) return;
            m_pvCurrent = updateData.CurrentProductVersion;
            m_iLicenseId = updateData.LicenseId;
        }

        public ProductUpdate(zenraVio.Applications.Product product,zenraVio.Applications.ProductVersion pvCurrent,int iLicenseId)
            : this(product, iLicenseId)
        {
            m_pvCurrent = pvCurrent;
        }
        /// <summary>
        /// Leaves the current version null. Assign CurrentProductVersion afterwards if a caller
        /// needs it.
        /// </summary>
        public ProductUpdate(zenraVio.Applications.Product product, zenraVio.Applications.CustomerProduct cp, int iLicenseId, string strPassword)
            : this(product, iLicenseId)
        {
            m_iLicenseId = iLicenseId;
            m_strPassword = strPassword;
            m_CustomerProduct = cp;
        }

        #endregion INITS
    }
}
