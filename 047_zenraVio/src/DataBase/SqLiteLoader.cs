/*
 * Lets the SQLite assemblies load from a configured folder instead of the application's own
 * probing path. The single instance, built by the static constructor, registers an AssemblyResolve
 * handler. That handler reads the shared m_SqLiteInfo each time the runtime fails to find an
 * assembly, so SqLiteInfoAssociated can be set or replaced at any time before SQLite types are
 * first needed. ExistsSqlLiteEngine lets callers check the configuration and DLL up front and get
 * a translated reason when something is missing.
 */
using System;
using System.IO;
using System.Windows.Forms ;
using System.Reflection;
using System.Linq ;
using zenraVio;
using lordaLio;
using zenraVio.DataBase;

namespace zenraVio.DataBase
{
    /// <summary>
    /// Loads the SqLite Dlls from the configured directory
    /// </summary>
    public class SqLiteLoader
    {
        private static SqLiteLoader m_Instance;
        /// <summary>
        /// Static and read by the resolver on every call; while it is null, every resolve request
        /// returns null.
        /// </summary>
        private static SqLiteInfo m_SqLiteInfo;

        public static SqLiteLoader Instance
        {
            get { return m_Instance ; }
        }

        public SqLiteInfo SqLiteInfoAssociated
        {
            get { return m_SqLiteInfo; }
            set { m_SqLiteInfo = value; }
        }

        private SqLiteLoader()
        {
            // The private constructor is called only from the static constructor, so the handler
            // is attached to the domain once.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(SQLiteDllsResolver);
        }

        static SqLiteLoader()
        {
            m_Instance = new SqLiteLoader();
        }

        /// <summary>
        /// Check that there is a SqLite Engine configuration and its Dll
        /// </summary>
        public bool ExistsSqlLiteEngine(ref string strReturnMsg)
        {
            // Cleared first, so a success returns an empty message; on a missing DLL,
            // ExistsSqLiteDll supplies the text.
            strReturnMsg = "";
            //---------------------------------
            if (m_SqLiteInfo == null)
            {
                strReturnMsg = Translator.TM("|The SqLite Engine is not Configured|");
                return false;
            }
            //-------------------------------
            //DLL
            if (!m_SqLiteInfo.ExistsSqLiteDll(ref strReturnMsg))
            {
                return false;
            }
            //---------------------------------
            return true ;
        }

        /// <summary>
        /// Add Resolver in order to get SqLite Dll.
        /// </summary>
        private Assembly SQLiteDllsResolver(object sender, ResolveEventArgs args)
        {
            try
            {
                if (m_SqLiteInfo == null)
                {
                    return null;
                }
                //checking DLL Path-------------------------------------------
                if (!Directory.Exists(m_SqLiteInfo.SqlLiteDllDirectoryPath))
                {
                    return null;
                }
                //-------------------------------------------------------------
                if (args == null)
                {
                    return null;
                }
                if (args.Name.Trim().Length == 0)
                {
                    return null;
                }
                //-------------------------------------------------------------
                AssemblyName requestedAssemblyName;
                // Only the simple name is used below; the version, culture and public key token in
                // the requested full name play no part.
                requestedAssemblyName = new AssemblyName(args.Name);
                if (requestedAssemblyName == null)
                {
                    return null;
                }
                //-------------------------------------------------------------
                string DllFilePath;
                DllFilePath = m_SqLiteInfo.SqlLiteDllDirectoryPath + "\\" + requestedAssemblyName.Name + ".dll";

                if (!File.Exists(DllFilePath))
                {
                    return null;
                }
                else
                {
                    try
                    {

                        return Assembly.LoadFile(DllFilePath);
                    }
                    catch (Exception e)
                    {
                        string strMsg;
                        strMsg = Utilities.GetExceptionMsg(e);
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                string strMsg;
                strMsg = Utilities.GetExceptionMsg(e);
                return null;
            }
        }
    }
}
