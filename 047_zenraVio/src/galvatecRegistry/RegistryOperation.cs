using System;
using System.IO;
using System.Xml.Serialization;

namespace zenraVio.galvatecRegistry
{
    /// <summary>
    /// One registry change under HKEY_LOCAL_MACHINE, handed to mibeZa.exe as an XML file.
    /// </summary>
    [XmlInclude(typeof(RegistrySubKeyData))]
    [XmlInclude(typeof(RegistryValueData))]
    public class RegistryOperation
    {
        /// <summary>
        /// XmlSerializer needs a parameterless constructor. Unknown marks an operation whose option
        /// was never set or not found in the file.
        /// </summary>
        public RegistryOperation()
        {
            RegistryOpeartionOptionAssociated = RegistryOperationOption.Unknown;
        }

        public RegistryOperation(RegistryOperationOption regOperationOption, object objRegistryData)
        {
            RegistryOpeartionOptionAssociated = regOperationOption;
            RegistryDataAssociated = objRegistryData;
        }

        public RegistryOperationOption RegistryOpeartionOptionAssociated { get; set; }

        /// <summary>
        /// A RegistrySubKeyData or a RegistryValueData.
        /// </summary>
        public object RegistryDataAssociated { get; set; }

        public static bool SerializeRegistryOperation(RegistryOperation regOperation, string strFilePath)
        {
            if (regOperation == null)
                return false;

            try
            {
                // The XmlInclude attributes let the serializer write RegistryDataAssociated as
                // either data class. Any other type there throws, which gives false.
                XmlSerializer serializer = new XmlSerializer(typeof(RegistryOperation));
                // An existing file at strFilePath is overwritten.
                using (StreamWriter sw = new StreamWriter(strFilePath))
                {
                    serializer.Serialize(sw, regOperation);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The operation read from the file, or null when it cannot be read.
        /// </summary>
        public static RegistryOperation DeserializeRegistryOperation(string strFilePath)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(RegistryOperation));
                using (StreamReader sr = new StreamReader(strFilePath))
                {
                    // Any read or XML error is caught and gives null.
                    return serializer.Deserialize(sr) as RegistryOperation;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
