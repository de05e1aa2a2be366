/*
 * Grants one access rule on an existing directory through a single shared instance.
 * SetDirectorySecurity checks its inputs, stops the directory inheriting rules from its parent
 * while keeping the inherited ones as explicit rules, writes that back, rereads the descriptor,
 * adds the new rule and writes again. Every failure is reported through the ref message and a
 * false result.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace zenraVio.Security
{
    // : Access Control Lists
    //-------------------------------------------
    public class ACLManager
    {
        /// <summary>
        /// Created once by the static constructor and exposed through Instance; the private
        /// constructor keeps other code from making more.
        /// </summary>
        private static ACLManager m_Instance;

        //------------------
        public static ACLManager Instance 
        { get { return m_Instance; } }


        // : It was added to the default constructor to avoid the Exception called
        // BeforeFieldInitException at runtime
        //-------------------------------------------
        private ACLManager() { }

        //-------------------------------------------
        static ACLManager()
        {
            m_Instance = new ACLManager();
        }

        //---------------------------------------------
        public bool SetDirectorySecurity(
            string strDirPath, 
            SecurityIdentifier secIdent,
            FileSystemRights filSysRights, 
            InheritanceFlags inhFlags,
            PropagationFlags propFlags,
            AccessControlType ctrlType,
            ref string strReturnMsg)
        {
            // Cleared first so a caller reusing the same string never sees an older message after
            // a true result.
            strReturnMsg = "";

            if (!Directory.Exists(strDirPath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' directory does not exist.|"), strDirPath);
                return false;
            }

            // Building a FileSystemAccessRule with a null identity throws, so a null identifier is
            // rejected here with its own message.
            if (secIdent == null)
            {
                strReturnMsg = Translator.TM("|The security identifier to add the directory security is unknown.|");
                return false;
            }


            DirectoryInfo dirInfo = new DirectoryInfo(strDirPath);

            try
            {
                // Get a DirectorySecurity object that represents the 
                // current security settings.
                DirectorySecurity dirSec = dirInfo.GetAccessControl();

                // The first true stops the directory inheriting rules from its parent; the second
                // true copies the rules inherited so far into explicit rules, so access already
                // granted is kept.
                dirSec.SetAccessRuleProtection(true, true);

                // Written at once so the copied rules are part of the stored descriptor before the
                // new rule is merged in.
                dirInfo.SetAccessControl(dirSec);

                // Reread so dirSec reflects the stored descriptor, including the copied rules,
                // rather than the object changed in memory.
                dirSec = dirInfo.GetAccessControl();


                // Add the FileSystemAccessRule to the security settings.
                FileSystemAccessRule fileSysAccRule = new FileSystemAccessRule(
                    secIdent, filSysRights, inhFlags,
                    propFlags, ctrlType);

                // AddAccessRule merges the rule with an existing compatible rule for the same
                // identity and access type instead of adding a second entry.
                dirSec.AddAccessRule(fileSysAccRule);

                // Set the new access settings.
                dirInfo.SetAccessControl(dirSec);
                return true;

            }
            catch (Exception e)
            {
                // ToString gives the exception type, message and stack trace, not only the
                // message.
                strReturnMsg = e.ToString();
                return false;
            }
        }
    }
}
