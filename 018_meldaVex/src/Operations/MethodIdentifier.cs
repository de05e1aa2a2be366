using System;

namespace meldaVex.Operations
{
    /// <summary>
    /// The number by which meldaVex.exe and galvatecAppSecurityCallsManager pick a handler method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MethodIdentifier : Attribute
    {
        private int m_iMethodNumber;

        public MethodIdentifier(int iMethodNumber)
        {
            m_iMethodNumber = iMethodNumber;
        }

        public int MethodNumber { get { return m_iMethodNumber; } }
    }
}
