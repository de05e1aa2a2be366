/*
 * Pairs a Customer with a separate integer id, both fixed at construction; this id is independent
 * of the customer's own CustomerId.
 */
namespace zenraVio.Users
{
    public class CustomerWrapper
    {
        #region Variables

        private Customer m_Customer = null;
        private int m_iId = -1;
        #endregion


        #region Properties
        public Customer CustomerAssociated
        {
            get
            {
                return m_Customer;
            }
        }

        public int Id
        {
            get
            {
                return m_iId;
            }
        }
        #endregion


        public CustomerWrapper(Customer customer, int iId)
        {
            m_Customer = customer;
            m_iId = iId;
        }
    }
}
