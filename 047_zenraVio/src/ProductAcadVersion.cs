using System;
using zenraVio.Applications;

namespace zenraVio
{
	/// <summary>
	/// ProductAcadVersion class.
	/// </summary>
	[Serializable()]
	public class ProductAcadVersion
	{

		//--------------------
		// Attributes
		private int m_iId;
		/// <summary>
		/// Product and version are fixed at construction; there are no setters.
		/// </summary>
		private Product m_Product;
		private AcadVersion m_AcadVersion;

		
		//--------------------
		// Properties

		/// <summary>
		/// Get the ProductAcadVersion correspondence Id.
		/// </summary>
		public int Id
		{
			get
			{
				return m_iId;
			}
		}

		/// <summary>
		/// Get the product that is associated with the current AutoCAD version.
		/// </summary>
		public Product ProductAssociated
		{
			get
			{
				return m_Product;
			}
		}

		/// <summary>
		/// Get the AutoCAD version that is associated with the current product.
		/// </summary>
		public AcadVersion AcadVersionAssociated
		{
			get
			{
				return m_AcadVersion;
			}
		}

		//--------------------
		// Constructors

		/// <summary>
		/// ProductAcasVersion constructor.
		/// </summary>
		/// <param name="iId">Id corresponding to the correspondence between the product and the AutoCAD version</param>
		/// <param name="product">Product eventually associated with an AutoCAD version (via the given parameter)</param>
		/// <param name="acadVersion">AutoCAD Version eventually associated with a product (via the given parameter)</param>
		public ProductAcadVersion(int iId, Product product, AcadVersion acadVersion)
		{
			m_iId = iId;
			m_Product = product;
			m_AcadVersion = acadVersion;
		}

		//--------------------
		// Methods

        public override string ToString()
        {
            // A missing version or version 0 shows as empty text. Any other version shows as its
            // number.
            if (m_AcadVersion == null)
            {
                return "";
            }
            if (m_AcadVersion.Version == 0)
            {
                return "";
            }
            return m_AcadVersion.Version.ToString();
        }
	}
}
