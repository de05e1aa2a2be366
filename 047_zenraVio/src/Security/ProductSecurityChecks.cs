/*
 * A serializable container, deriving from SerializationBase, that holds a list of
 * ProductSecurityCheck entries.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace zenraVio.Security
{
    [Serializable]
    public class ProductSecurityChecks : Serialization.SerializationBase
    {
        /// <summary>
        /// Starts empty. The list constructor and the setter replace this reference with the
        /// caller's list without copying it, so later changes to that list show here.
        /// </summary>
        private List<ProductSecurityCheck> m_lstProductSecurityCheck = new List<ProductSecurityCheck>();

        /// <summary>
        /// List of ProductSecurityCheck
        /// </summary>
        public List<ProductSecurityCheck> ProductSecurityCheckList
        {
            get { return m_lstProductSecurityCheck; }
            set {m_lstProductSecurityCheck = value; }
        }

        /// <summary>
        /// Keeps the empty list created by the field initializer.
        /// </summary>
        public ProductSecurityChecks()
        {
        }

        public ProductSecurityChecks(List<ProductSecurityCheck> lstProductSecurityCheck)
        {
            m_lstProductSecurityCheck = lstProductSecurityCheck;
        }
    }
}
