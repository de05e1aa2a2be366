/*
 * Records, for one customer and one package, how many copies are assigned and how many come from
 * licenses. The customer and package are fixed at construction, while both counts can be changed
 * afterwards through their setters.
 */
namespace zenraVio.Licensing
{
    public class CustomerPackageSummary
    {
        private Users.Customer m_Customer = null;
        private Applications.Package m_Package;

        private int m_iAssignedPackageAmount = 0;
        private int m_iPackageFromLicensesAmount = 0;
        public Users.Customer CustomerAssociated => m_Customer;

        public Applications.Package PackageAssociated => m_Package;

        public int AssignedPackageAmount { get => m_iAssignedPackageAmount; set => m_iAssignedPackageAmount = value; }
        public int PackageFromLicenesAmount { get => m_iPackageFromLicensesAmount; set => m_iPackageFromLicensesAmount = value; }
        

        public CustomerPackageSummary(Users.Customer customer, Applications.Package package, int iAssignedPackageAmount, int iPackageFromLicensesAmount)
        {
            m_Customer = customer;
            m_Package = package;
            m_iAssignedPackageAmount = iAssignedPackageAmount;
            m_iPackageFromLicensesAmount = iPackageFromLicensesAmount;
        }
    }
}
