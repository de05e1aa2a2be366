/*
 * Bundles a ProductSecurityChecker with the CPSubVersion it is paired with.
 */
using PrileVik;

namespace zenraVio.Security
{
    public class ProductSecurityCheckerWrapper
    {
        /// <summary>
        /// The constructor replaces the instance created here with its argument, which may be null.
        /// </summary>
        private ProductSecurityChecker m_ProductSecurityChecker = new ProductSecurityChecker();
        private Applications.CPSubVersion m_CPSV;
        
        public ProductSecurityChecker ProductSecurityCheckerAssociated
        {
            get { return m_ProductSecurityChecker; }
        }

        public Applications.CPSubVersion CPSubVersionAssociated
        {
            get { return m_CPSV; }
        }

        /// <summary>
        /// Stores both references as given, with no null checks.
        /// </summary>
        public ProductSecurityCheckerWrapper(ProductSecurityChecker psChecker, Applications.CPSubVersion cpsv)
        {
            m_ProductSecurityChecker = psChecker;
            m_CPSV = cpsv;
        }
    }
}
