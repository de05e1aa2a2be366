using System;
using System.IO;
using System.Xml.Serialization;

namespace meldaVex.Operations
{
    /// <summary>
    /// A licence operation as exchanged through the operation XML file: the caller writes the
    /// input, meldaVex.exe writes back Result, ReturnMessage and the outputs.
    /// </summary>
    [XmlInclude(typeof(ActivateLicense))]
    [XmlInclude(typeof(ExtendLicense))]
    [XmlInclude(typeof(DecreaseLicenseAvailableAuthorization))]
    [XmlInclude(typeof(KillCode))]
    [XmlInclude(typeof(ValidateBaseCode))]
    public class SecurityServiceOperation
    {
        public bool Result { get; set; }
        /// <summary>
        /// Defaults to empty rather than null, because XmlSerializer leaves out a null string and
        /// writes an empty one as an empty element.
        /// </summary>
        public string ReturnMessage { get; set; } = "";

        /// <summary>
        /// Gives back the concrete subclass named by the root element's xsi:type, which must be one
        /// of the XmlInclude types. Any open or parse failure gives null, with the path and the
        /// reason in strReturnMsg.
        /// </summary>
        public static SecurityServiceOperation DeserializeInstance(string strFilePath, ref string strReturnMsg)
        {
            strReturnMsg = "";
            try
            {
                // FileMode.Open throws on a missing file, and the catch below reports that as a
                // read failure.
                using (FileStream fs = new FileStream(strFilePath, FileMode.Open, FileAccess.Read))
                {
                    return (SecurityServiceOperation)new XmlSerializer(typeof(SecurityServiceOperation)).Deserialize(fs);
                }
            }
            catch (Exception ex)
            {
                strReturnMsg = string.Format("The operation file '{0}' could not be read.\n\n{1}", strFilePath, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns true only when the whole object was serialised; on false, strReturnMsg holds the
        /// path and the reason.
        /// </summary>
        public static bool SerializeInstance(string strFilePath, SecurityServiceOperation secServOperation, ref string strReturnMsg)
        {
            strReturnMsg = "";
            try
            {
                // FileMode.Create replaces any file already at the path.
                using (FileStream fs = new FileStream(strFilePath, FileMode.Create, FileAccess.Write))
                {
                    new XmlSerializer(typeof(SecurityServiceOperation)).Serialize(fs, secServOperation);
                }
                return true;
            }
            catch (Exception ex)
            {
                strReturnMsg = string.Format("The operation file '{0}' could not be written.\n\n{1}", strFilePath, ex.Message);
                return false;
            }
        }
    }

    public class ActivateLicense : SecurityServiceOperation
    {
        public string BaseCode { get; set; } = "";
        public string StringRequestFP { get; set; } = "";
        /// <summary>
        /// Left unset, this is InSpecificFilePath, the enum's zero value.
        /// </summary>
        public FingerPrintSaveMode FingerprintSaveMode { get; set; }
        public string PathToSaveTheNewFingerprint { get; set; } = "";
        public bool CopyCompleFPToTalneNexProductFolder { get; set; }
        public int LicenseId { get; set; }
    }

    public class ExtendLicense : SecurityServiceOperation
    {
        public string StringRequestFP { get; set; } = "";
        public FingerPrintSaveMode FingerprintSaveMode { get; set; }
        public string PathToSaveTheNewFingerprint { get; set; } = "";
        public bool CopyCompleFPToTalneNexProductFolder { get; set; }
        public int LicenseId { get; set; }
    }

    public class DecreaseLicenseAvailableAuthorization : SecurityServiceOperation
    {
        public int LicenseId { get; set; }
    }

    public class KillCode : SecurityServiceOperation
    {
        public string StringRequestFP { get; set; } = "";
        public int LicenseId { get; set; }
    }

    public class ValidateBaseCode : SecurityServiceOperation
    {
        public string BaseCodePiece { get; set; } = "";
    }
}
