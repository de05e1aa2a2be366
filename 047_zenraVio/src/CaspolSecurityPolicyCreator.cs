using System.IO;
using System.Runtime.InteropServices;

namespace zenraVio
{
    /// <summary>
    /// Finds the .NET Framework folders, where each framework version keeps its caspol tool and its
    /// System.dll (ConnectionToNetFramework2_0 loads the 2.0 one).
    /// </summary>
    public static class CaspolSecurityPolicyCreator
    {
        /// <summary>
        /// The .NET Framework 2.0 folder (v2.0.50727) beside the folder of the running framework.
        /// </summary>
        public static string GetFrameworkFolder2_0()
        {
            string strRuntimeDirectory = RuntimeEnvironment.GetRuntimeDirectory().TrimEnd('\\', '/');
            return Path.GetDirectoryName(strRuntimeDirectory) + "\\v2.0.50727";
        }
    }
}
