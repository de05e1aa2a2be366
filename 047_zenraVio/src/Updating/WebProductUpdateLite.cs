using zenraVio.Applications;

namespace zenraVio.Updating
{
    /// <summary>
    /// The update of a web product from the update data alone (no customer product).
    /// </summary>
    public class WebProductUpdateLite : ProductUpdate
    {
        public WebProductUpdateLite(WebProduct webProduct, UpdateData updateData)
            : base(webProduct, updateData)
        {
        }

        public WebProduct WebProductAssociated
        {
            get { return m_Product as WebProduct; }
        }
    }
}
