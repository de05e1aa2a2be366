using System;
using System.IO;
using System.Reflection;

namespace zenraVio.Reflection
{
    /// <summary>
    /// Loads a dll from disk and invokes a public static method by name. Each failed lookup maps to
    /// its own CallErrorCode, and any exception maps to ExceptionThrown.
    /// </summary>
    public class AssemblyLoader
    {
        /// <summary>
        /// Loads an assembly and call a method contained within.
        /// </summary>
        /// <param name="strPath">Path to the assembly file (dll)</param>
        /// <param name="strType">Type of the class that contains the staic method invocation (not the target type)</param>
        /// <param name="strMethod">Method to invoke</param>
        /// <param name="parameters">Parameters to pass</param>
        /// <param name="result">Returned value</param>
        /// <returns>Error code</returns>
        public static CallErrorCode Call(string strPath, string strType, string strMethod, object[] parameters, ref object result)
        {
            try
            {
                // Assembly Exists?
                FileInfo oFileInfo = new FileInfo(strPath);
                if (oFileInfo.Exists == false)
                {
                    return CallErrorCode.AssemblyDoesNotExist;
                }
                //get the assembly
                Assembly assm = Assembly.LoadFrom(oFileInfo.FullName);
                if (assm == null)
                {
                    return CallErrorCode.CouldNotLoadAssembly;
                }
                //get the assembly type
                Type typeAssm = assm.GetType(strType);
                if (typeAssm == null)
                {
                    return CallErrorCode.AssemblyDoesNotHaveType;
                }
                //get the specific method from the type
                MethodInfo methodInfo = typeAssm.GetMethod(strMethod);
                if (methodInfo == null)
                {
                    return CallErrorCode.TypeDoesNotHaveMethod;
                }

                //invoke the method
                // -------------------------------------
                // Passing null in "Invoke" the 1st
                // parameter implies the method to call
                // is static
                // -------------------------------------
                result = methodInfo.Invoke(null, parameters);
            }
            catch (System.Exception)
            {
                //exception thrown
                return CallErrorCode.ExceptionThrown;
            }

            return CallErrorCode.Ok;
        }
    }
}
