using zenraVio.Applications;

namespace zenraVio.Updating
{
    /// <summary>
    /// The update of a web product installed for a customer product and licence.
    /// </summary>
    public class WebProductUpdate : ProductUpdate
    {
        public WebProductUpdate(WebProduct webProduct, CustomerProduct cp, int iLicenseId, string strPassword)
            : base(webProduct, cp, iLicenseId, strPassword)
        {
        }

        public WebProduct WebProductAssociated
        {
            get { return m_Product as WebProduct; }
        }
    }
}
