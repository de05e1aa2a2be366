/*
 * Bundles the product, customer product, subversion, download location and product version that
 * one installation download needs, fixed at construction and then only read. Each object has two
 * read-only properties that return the same stored reference.
 */
using zenraVio;
using zenraVio.Applications;

namespace talneNex
{
	/**
	<summary> Class designed to handle the download files data for the installation process. </summary>
	**/

	public class DataToInstallDownloadFiles
	{
		Product m_Product;
		CustomerProduct m_cp;
		CPSubVersion m_cpsv;
		CDownloadLocation m_dl;
		ProductVersion m_pv;

		/// <summary>
		/// ProductAssociated forwards to this getter, so both names always give the same m_Product;
		/// the other four pairs follow this pattern.
		/// </summary>
		public Product GetProductAssociated
		{
			get { return m_Product; }
		}
		public Product ProductAssociated
		{
			get { return GetProductAssociated; }
		}

		public CustomerProduct GetCustomerProduct
		{
			get { return m_cp; }
		}
		public CustomerProduct CustomerProductAssociated
		{
			get { return GetCustomerProduct; }
		}

		public CPSubVersion GetCPSubVersion
		{
			get { return m_cpsv; }
		}
		public CPSubVersion CPSubCVersionAssociated
		{
			get { return GetCPSubVersion; }
		}

		public CDownloadLocation GetDownloadLocation
		{
			get { return m_dl; }
		}
		public CDownloadLocation DownloadLocation
		{
			get { return GetDownloadLocation; }
		}

		public ProductVersion GetProductVersion
		{
			get { return m_pv; }
		}
		public ProductVersion ProductVersionAssociated
		{
			get { return GetProductVersion; }
		}

		/// <summary>
		/// Arguments are stored as given with no null check, so a null argument makes both matching
		/// properties return null.
		/// </summary>
		public DataToInstallDownloadFiles(Product pr, CustomerProduct cp, CPSubVersion cpsv, CDownloadLocation dl, ProductVersion pv)
		{
			m_Product = pr;
			m_cp = cp;
			m_cpsv = cpsv;
			m_dl = dl;
			m_pv = pv;
		}
	}
}
