using System;
using System.IO;
using System.Reflection;

namespace zenraVio.Reflection
{
    /// <summary>
    /// Resolves assemblies by file name from one fixed directory. Execute matches the
    /// ResolveEventHandler signature so it can be attached to AppDomain.AssemblyResolve.
    /// </summary>
    public class AssemblyResolver
    {
        private string m_strDllsDirPath = "";

        public string DllsDirPath
        {
            get { return m_strDllsDirPath; }
        }
        public AssemblyResolver(string strDllsDirPath)
        {
            m_strDllsDirPath = strDllsDirPath;
        }

        /// <summary>
        /// Returns the dll name from a dll full name
        /// </summary>
        /// <param name="strDllFullName">Full name of the dll, e.g. DllName, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null, processorArchitecture=x64</param>
        /// <returns>Dll name with extension, e.g. DllName.dll. If 'strDllFullName' is null, returns empty string</returns>
        public string GetDllNameFromDllFullName(string strDllFullName)
        {
            if (string.IsNullOrEmpty(strDllFullName))
            {
                return "";
            }
            //get the tokens using the comma as delimiter, we are interested only in the first token
            string[] arrSplit = strDllFullName.Split(',');
            if (arrSplit == null || arrSplit.Length == 0)
            {
                return "";
            }
            string strDllName = arrSplit[0];
            // The check ignores case, so "Foo.DLL" is not turned into "Foo.DLL.dll".
            if (!strDllName.ToLower().EndsWith(".dll"))
            {
                strDllName += ".dll";
            }
            return strDllName;
        }

        /// <summary>
        /// Method to resolve an assembly 
        /// </summary>
        /// <param name="objSender">Object that triggers the event</param>
        /// <param name="resolveEventArgs">ResolveEventArgs that triggers the event</param>
        /// <returns></returns>
        public System.Reflection.Assembly Execute(object objSender, ResolveEventArgs resolveEventArgs)
        {
            if (resolveEventArgs == null)
            {
                return null;
            }

            //get the dll name from the assembly name
            string strDllName = GetDllNameFromDllFullName(resolveEventArgs.Name);
            if (string.IsNullOrEmpty(strDllName))
            {
                return null;
            }
            //the path of the dll
            string strAssemblyFilePath = m_strDllsDirPath + "\\" + strDllName;
            if (!File.Exists(strAssemblyFilePath))
            {
                return null;
            }

            //load the dll
            Assembly assembly = null;
            // Returning null tells the runtime this handler could not resolve the name, so a
            // failed load does not throw out of the event.
            try
            {
                assembly = System.Reflection.Assembly.LoadFile(strAssemblyFilePath);
            }
            catch (System.Exception ex)
            {
                string str = ex.Message;
                assembly = null;
            }
            return assembly;
        }
    }
}
