using System;

namespace zenraVio.Property
{
    /// <summary>
    /// A property name with its PropertyOrderAttribute order; sorts by order, then by name.
    /// </summary>
    public class PropertyOrderPair : IComparable
    {
        private readonly int m_iOrder;
        private readonly string m_strName;

        public PropertyOrderPair(string strName, int iOrder)
        {
            m_iOrder = iOrder;
            m_strName = strName;
        }

        public string Name { get { return m_strName; } }

        public int Order { get { return m_iOrder; } }

        /// <summary>
        /// obj must be a PropertyOrderPair, or the cast throws. Order decides first, then the name
        /// through culture-sensitive string.Compare: "b" (1) sorts before "a" (2), and "a" (1)
        /// before "b" (1).
        /// </summary>
        public int CompareTo(object obj)
        {
            PropertyOrderPair other = (PropertyOrderPair)obj;
            if (other.m_iOrder == m_iOrder)
                return string.Compare(m_strName, other.m_strName);

            return m_iOrder.CompareTo(other.m_iOrder);
        }
    }
}
