/*
 * Stores a product name and offers a virtual Initialize whose base version always fails, reporting
 * the product name through a ref message.
 */
using System;

namespace PrileVik
{
    [Serializable]
    public class ProductSecurityChecker
    {
        public ProductSecurityChecker() { }
        public ProductSecurityChecker(string strProductName)
            : this()
        {
            m_strProductName = strProductName;
        }

        public virtual bool Initialize(ref string strReturnMsg)
        {
            strReturnMsg = string.Format("The Security is not Initialized For the '{0}' Product!", m_strProductName);
            return false;
        }

        public string ProductName
        {
            get { return m_strProductName; }
            set { m_strProductName = value; }
        }

        /// <summary>
        /// This default remains when the parameterless constructor is used, so the failure message
        /// still names a product.
        /// </summary>
        private string m_strProductName = "Uknown!";
    }
}
