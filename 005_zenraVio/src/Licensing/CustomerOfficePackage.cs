/*
 * Links one customer to one office package with an id, an amount and an ObjectState, all shown
 * under a single Category group in a property grid. Only Amount and CurrentObjectState can change
 * after construction.
 */
using System.ComponentModel;
using zenraVio.Users;

namespace zenraVio.Licensing
{
    public class CustomerOfficePackage
    {
        /// <summary>
        /// Stores iAmount as given, so the constructor can set a value below 1 that the Amount
        /// setter would refuse.
        /// </summary>
        public CustomerOfficePackage( int iId, Customer customer, OfficePackage officePackage, int iAmount, ObjectState objectState )
        {
            m_iId = iId;
            m_Customer = customer;
            m_OfficePackage = officePackage;
            m_iAmount = iAmount;
            m_ObjectState = objectState;
        }

        [Category( "Customer Office Package Information" )]
        public int Id
        {
            get{ return m_iId; }
        }

        [Category("Customer Office Package Information")]
        public Customer CustomerAssociated
        {
            get{ return m_Customer; }
        }

        [Category("Customer Office Package Information")]
        public OfficePackage OfficePackageAssociated
        {
            get{ return m_OfficePackage; }
        }
		
        [Category("Customer Office Package Information")]
        public int Amount
        {
            set
            {
                // Values below 1 are ignored without error: setting 0 or -3 keeps the previous
                // amount.
                if(value < 1)
                {
                    return;
                }
				
                m_iAmount = value;
            }
            get{ return m_iAmount; }
        }

        [Category("Customer Office Package Information")]
        [ReadOnly(true)]
        public ObjectState CurrentObjectState
        {
            set{ m_ObjectState = value; }
            get{ return m_ObjectState; }
        }

        private Customer m_Customer;
        private OfficePackage m_OfficePackage;
        private int m_iId = -1;
        private int m_iAmount = 1;
        private ObjectState m_ObjectState = ObjectState.Unchanged;
    }
}
