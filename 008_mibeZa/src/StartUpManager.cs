/*
 * Loads a registry operation from an XML file named by the first command-line argument and runs it
 * against the local machine. RunProcess checks that the path exists and ends in .xml (any case),
 * deserializes it into a RegistryOperation and hands it to TriggerRegistryOperation.
 * TriggerRegistryOperation dispatches on the operation option to the matching RegistryManager
 * call. A single shared instance comes from the static constructor, and every check that fails
 * here yields false.
 */
using System;
using System.IO;
using zenraVio;
using galvatecRegistry = zenraVio.galvatecRegistry;

namespace mibeZa
{
    public class StartUpManager
    {
        /// <summary>
        /// Set once by the static constructor, so Instance never returns null.
        /// </summary>
        private static StartUpManager m_Instance;

        public static StartUpManager Instance
        {
            get { return m_Instance; }
        }

        static StartUpManager()
        {
            m_Instance = new StartUpManager();
        }

        /// <summary>
        /// Returns the RegistryManager result for the three handled options; a null operation
        /// yields false.
        /// </summary>
        private bool TriggerRegistryOperation(galvatecRegistry.RegistryOperation regOperation)
        {
            if (regOperation == null)
            {
                return false;
            }


            // Each option demands a matching data type; a mismatch returns false without touching
            // the registry. DeleteKeyFromLocalMachine reuses RegistrySubKeyData like CreateSubKeyInLocalMachine.
            if (regOperation.RegistryOpeartionOptionAssociated == galvatecRegistry.RegistryOperationOption.CreateSubKeyInLocalMachine)
            {
                if (!(regOperation.RegistryDataAssociated is galvatecRegistry.RegistrySubKeyData))
                { 
                    return false;
                }

                return galvatecRegistry.RegistryManager.Instance.CreateSubKeyInLocalMachine(regOperation.RegistryDataAssociated as galvatecRegistry.RegistrySubKeyData);                
            }
            else if (regOperation.RegistryOpeartionOptionAssociated == galvatecRegistry.RegistryOperationOption.SetValueToLocalMachine)
            {
                if (!(regOperation.RegistryDataAssociated is galvatecRegistry.RegistryValueData))
                {
                    return false;
                }

                return galvatecRegistry.RegistryManager.Instance.SetValueToLocalMachine(regOperation.RegistryDataAssociated as  galvatecRegistry.RegistryValueData);
            }
            else if (regOperation.RegistryOpeartionOptionAssociated == galvatecRegistry.RegistryOperationOption.DeleteKeyFromLocalMachine)
            {
                if (!(regOperation.RegistryDataAssociated is galvatecRegistry.RegistrySubKeyData))
                {
                    return false;
                }

                return galvatecRegistry.RegistryManager.Instance.DeleteKeyFromLocalMachine(regOperation.RegistryDataAssociated as galvatecRegistry.RegistrySubKeyData);
            }

            // Reached for any option other than the three handled above.
            return false;


        }

        public bool RunProcess(String[] arStrArgs)
        {
            if (arStrArgs == null || arStrArgs.Length == 0)
            {
                return false;
            }

            // Only the first argument is used; any further ones are ignored.
            String strPathToLoad = arStrArgs[0];

            // only valid file which ends xml is loadable
            if (!System.IO.File.Exists(strPathToLoad))
            {
                return false;
            }

            FileInfo info = new FileInfo(strPathToLoad);
            // ToUpper with the invariant culture makes the check case-insensitive, so "data.Xml"
            // passes, while "data.xml.bak" has the extension ".bak" and fails.
            if (info.Extension.ToUpper(System.Globalization.CultureInfo.InvariantCulture) != ".XML")
            { 
                return false;
            }

            // FullName gives the deserializer an absolute path even when the argument was
            // relative.
            galvatecRegistry.RegistryOperation registryOperation = galvatecRegistry.RegistryOperation.DeserializeRegistryOperation(info.FullName);
            if (registryOperation == null)
            {
                return false;
            }

            return TriggerRegistryOperation(registryOperation);
        }
    }
}
