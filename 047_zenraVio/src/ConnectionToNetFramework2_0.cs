/*
 * Lazily loads System.dll from the folder returned by
 * CaspolSecurityPolicyCreator.GetFrameworkFolder2_0 and caches the Assembly. A missing folder or
 * file gives null, which is not cached, so the next call looks again.
 */
using System.IO;
using System.Reflection;
using System.Security.Policy;

namespace zenraVio
{
    public class ConnectionToNetFramework2_0
    {
        /// <summary>
        /// This field is public, so any code can preset or clear the cached assembly.
        /// </summary>
        public static Assembly m_assSystemDll = null;

        public static Assembly SystemDll
        {
            get
            {
                if (m_assSystemDll != null)
                {
                    return m_assSystemDll;
                }

                string strReturnDirectory = CaspolSecurityPolicyCreator.GetFrameworkFolder2_0();

                if (!System.IO.Directory.Exists(strReturnDirectory))
                {
                    return null;
                }

                DirectoryInfo directoryInfo = new DirectoryInfo(strReturnDirectory);

                if (!File.Exists(directoryInfo.FullName + @"\System.dll"))
                {
                    return null;
                }

                m_assSystemDll = Assembly.LoadFile(new FileInfo(directoryInfo.FullName + @"\System.dll").FullName);

                return m_assSystemDll;
            }
        }
    }
}
