/*
 * Base class for objects saved to XML or JSON files, with change detection. At construction, and
 * again after loading from XML, it keeps a base64 XML snapshot and a JSON snapshot of itself; the
 * save methods can compare these with freshly serialized text and skip writing when nothing
 * changed. The static methods write objects to .xml or .json files, wrap serialized text in
 * base64, and read objects back from files or UTF-8 bytes, reporting failures through a ref
 * message and a false or null result.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace zenraVio.Serialization
{
    //-----------------------------------------------
    public class SerializationBase
    {
        /// <summary>
        /// Base64 of the UTF-8 XML taken at construction or by
        /// SetCurrentSerializedBase64StringAsInitial; an empty builder means that serialization
        /// failed.
        /// </summary>
        private StringBuilder m_sbInitialXmlSerializedInBase64 = new StringBuilder();
        private StringBuilder m_sbInitialJsonSerialized = new StringBuilder();

        //-------------------------------------------
        public SerializationBase()
        {
            // Runs inside the base constructor, before any derived constructor body, so the
            // snapshot holds the derived type's field initializer values but not what its
            // constructor body assigns.
            m_sbInitialXmlSerializedInBase64 = SerializeObjectInXmlWrappedInBase64(this);
            m_sbInitialJsonSerialized = new StringBuilder(JsonSerializer.Serialize(this));
        }

        //-------------------------------------------
        public static bool SerializeObjectInXml(SerializationBase obj, string strSerializedXmlFilePath, bool bSerializeOnlyIfHashCodeHasChanged, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (obj == null)
            {
                strReturnMsg = Translator.TM("|There is no information to be saved.|");
                return false;
            }

            // StringBuilder.Equals compares contents, so an unchanged object reports success
            // without touching the file. A serialization failure gives an empty snapshot, which
            // never counts as unchanged, so the save below runs and reports the failure.
            if (bSerializeOnlyIfHashCodeHasChanged &&
                obj.GetInitialXmlSerializedInBase64().Length > 0 &&
                obj.GetInitialXmlSerializedInBase64().Equals(obj.GetCurrentXmlSerializedInBase64()))
            {
                return true;
            }

            if (!Utilities.IsValidFilePath(strSerializedXmlFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' file path to save the object information is invalid.|"), strSerializedXmlFilePath);
                return false;
            }

            // The extension check ignores case, e.g. data.Xml passes while data.txt is rejected.
            if (!strSerializedXmlFilePath.ToUpper().EndsWith(".XML"))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' file path to save the object information is not a valid xml file path.|"), strSerializedXmlFilePath);
                return false;
            }

            System.Xml.XmlWriter w = null;
            try
            {
                XmlSerializer xs = new XmlSerializer(obj.GetType());

                System.Xml.XmlWriterSettings setts = new System.Xml.XmlWriterSettings();
                setts.Indent = true;
                // Output is indented and has no XML declaration line.
                setts.OmitXmlDeclaration = true;

                // XmlWriter.Create overwrites any existing file at the path.
                w = System.Xml.XmlWriter.Create(strSerializedXmlFilePath, setts);
                // The serializer was built for obj.GetType(), so members of the runtime type are
                // written, not only those of this base class.
                xs.Serialize(w, obj);

                return true;
            }
            catch (Exception ex)
            {
                strReturnMsg = Translator.TM("|The object information could not be saved.|") +
                "\n\n" + Utilities.GetExceptionMsg(ex);
                return false;
            }
            finally
            {
                // Closing in finally flushes output and releases the file even when serialization
                // throws, which can leave a partly written file.
                if (w != null)
                {
                    w.Close();
                    w = null;
                }
            }
        }

        //-------------------------------------------
        public static StringBuilder SerializeObjectInXmlWrappedInBase64(object obj)
        {
            // An empty builder comes back for null input or any serialization failure, and
            // SerializeObjectInXml never treats an empty snapshot as unchanged.
            StringBuilder sb = new StringBuilder();

            if (obj == null)
            {
                return sb;
            }

            XmlSerializer xs = null;
            try
            {
                xs = new XmlSerializer(obj.GetType());
                
                using (StringWriter sw = new StringWriter())
                {
                    xs.Serialize(sw, obj);

                    // The XML text is encoded as UTF-8 and then as base64, giving one string that
                    // can be compared whole.
                    sb.Append(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(sw.ToString())));
                }
            }
            catch (Exception exc)
            {
                sb = new StringBuilder();
            }

            return sb;
        }

        //-------------------------------------------
        public StringBuilder GetInitialXmlSerializedInBase64()
        {
            return m_sbInitialXmlSerializedInBase64;
        }

        //-------------------------------------------
        public StringBuilder GetCurrentXmlSerializedInBase64()
        {
            return SerializeObjectInXmlWrappedInBase64(this);
        }

        //-------------------------------------------
        public void SetCurrentSerializedBase64StringAsInitial()
        {
            // Makes the current state the new baseline, so later saves with change detection skip
            // until the object changes again.
            m_sbInitialXmlSerializedInBase64 = SerializeObjectInXmlWrappedInBase64(this);
        }

        //: This Method could be used to Deserialize any Familiar SerializedObject, getting the Valid File Path
        //-------------------------------------------
        public static SerializationBase DeserializeObjectFromXml(string strSerializedXmlFilePath, Type type, ref string strReturnMsg)
        {
            if (!File.Exists(strSerializedXmlFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' File Path to recover the Object Information does not exist.|"), strSerializedXmlFilePath);
                return null;
            }

            if (type == null)
            {
                strReturnMsg = Translator.TM("|There is no the Object Type to recover the Object Information.|");
                return null;
            }

            FileStream fs = null;
            SerializationBase obj = null;
            try
            {
                XmlSerializer xs = new XmlSerializer(type);

                using (fs = new FileStream(strSerializedXmlFilePath, FileMode.Open, FileAccess.Read))
                {
                    // The cast needs type to be SerializationBase or derived from it; otherwise
                    // the InvalidCastException is caught below and reported as a failed recovery.
                    obj = (SerializationBase)xs.Deserialize(fs);
                }

                // Deserializing runs the constructor, whose snapshot holds default values, so it
                // is retaken here to make the loaded state the baseline.
                obj.SetCurrentSerializedBase64StringAsInitial();

                return obj;
            }
            catch (System.Exception ex)
            {
                strReturnMsg = Translator.TM("|The Object Information could not be recovered.|") +
                "\n\n" + Utilities.GetExceptionMsg(ex);

                try
                {
                    // The failure is also shown as a warning box; if that cannot be shown, the
                    // message goes to the console, and null is returned either way.
                    MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
                }
                catch (System.Exception msgExc)
                {
                    Console.WriteLine(strReturnMsg);
                }

                return null;
            }
        }

        //-------------------------------------------
        public StringBuilder GetInitialJsonSerialized()
        {
            return m_sbInitialJsonSerialized;
        }

        //-------------------------------------------
        public StringBuilder GetCurrentJsonSerialized()
        {
            // Serialized anew on each call and compared with the initial snapshot through
            // StringBuilder.Equals, which compares contents.
            return new StringBuilder(JsonSerializer.Serialize(this));
        }

        //-------------------------------------------
        public void SetCurrentJsonSerializedAsInitial()
        {
            m_sbInitialJsonSerialized = new StringBuilder(JsonSerializer.Serialize(this));
        }

        //-------------------------------------------
        public static bool SerializeObjectInJson(SerializationBase obj, string strSerializedJsonFilePath, bool bSerializeOnlyIfHashCodeHasChanged, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (obj == null)
            {
                strReturnMsg = Translator.TM("|There is no information to be saved.|");
                return false;
            }

            if (bSerializeOnlyIfHashCodeHasChanged &&
                obj.GetInitialJsonSerialized().Equals(obj.GetCurrentJsonSerialized()))
            {
                return true;
            }

            if (!Utilities.IsValidFilePath(strSerializedJsonFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' file path to save the object information is invalid.|"), strSerializedJsonFilePath);
                return false;
            }

            if (!strSerializedJsonFilePath.ToUpper().EndsWith(".JSON"))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' file path to save the object information is not a valid JSON file path.|"), strSerializedJsonFilePath);
                return false;
            }

            try
            {
                // Serializing with obj.GetType() writes the members of the runtime type;
                // File.WriteAllText replaces any existing file.
                File.WriteAllText(strSerializedJsonFilePath, JsonSerializer.Serialize(obj, obj.GetType()));

                return true;
            }
            catch (Exception ex)
            {
                strReturnMsg = Translator.TM("|The object information could not be saved.|") +
                "\n\n" + Utilities.GetExceptionMsg(ex);
                return false;
            }
        }

        //-------------------------------------------
        public static StringBuilder SerializeObjectInJsonWrappedInBase64(SerializationBase obj, bool bSerializeOnlyIfHashCodeHasChanged, ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (obj == null)
            {
                strReturnMsg = Translator.TM("|There is no information to be serialized.|");
                return null;
            }

            if (bSerializeOnlyIfHashCodeHasChanged &&
                obj.GetInitialJsonSerialized().Equals(obj.GetCurrentJsonSerialized()))
            {
                // When nothing changed, the stored initial snapshot is encoded instead of
                // serializing again.
                return new StringBuilder(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(obj.GetInitialJsonSerialized().ToString())));
            }

            try
            {
                string strJsonSerialized = JsonSerializer.Serialize(obj, obj.GetType());
                return new StringBuilder(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(strJsonSerialized)));
            }
            catch (Exception ex)
            {
                strReturnMsg = Translator.TM("|The object information could not be serialized.|") +
                "\n\n" + Utilities.GetExceptionMsg(ex);
                return null;
            }
        }

        //-------------------------------------------
        public static StringBuilder SerializeObjectInJsonWrappedInBase64(SerializationBase obj)
        {
            string strReturnMsg = "";
            // Change detection is off and the message is discarded, so a failure shows only as a
            // null result.
            return SerializeObjectInJsonWrappedInBase64(obj, false, ref strReturnMsg);
        }

        // : This Method could be used to Deserialize any Familiar SerializedObject, getting the Valid File Path
        //-------------------------------------------
        public static object DeserializeObject(string strSerializedJsonFilePath, Type type, ref string strReturnMsg)
        {
            if (!File.Exists(strSerializedJsonFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' file path to recover the object information does not exist.|"), strSerializedJsonFilePath);
                return null;
            }

            if (type == null)
            {
                strReturnMsg = Translator.TM("|There is no the object type to recover the object information.|");
                return null;
            }

            try
            {
                // Parsing first separates text that is not JSON at all from JSON that does not fit
                // the type, each with its own message; the file is read twice.
                JsonDocument.Parse(File.ReadAllText(strSerializedJsonFilePath));
            }
            catch(Exception ex)
            {
                strReturnMsg = string.Format(Translator.TM("|The file '{0}' does not contain valid JSON.|"), strSerializedJsonFilePath);
                return null;
            }

            try
            {
                // For a reference type, a file holding the JSON literal null gives null without
                // setting a message.
                return JsonSerializer.Deserialize(File.ReadAllText(strSerializedJsonFilePath), type);
            }
            catch (Exception ex)
            {
                strReturnMsg = Translator.TM("|The object information could not be recovered.|") +
                "\n\n" + Utilities.GetExceptionMsg(ex);

                try
                {
                    MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
                }
                catch (Exception msgExc)
                {
                    Console.WriteLine(strReturnMsg);
                }

                return null;
            }
        }

        //-------------------------------------------
        public static object DeserializeObjectFromXmlFile(string strSerializedXmlFilePath, Type type, ref string strReturnMsg)
        {
            // Same steps as DeserializeObjectFromXml but returned as object;
            // ProductSecurityCheckerManager uses it to read its check list.
            if (!File.Exists(strSerializedXmlFilePath))
            {
                strReturnMsg = string.Format(Translator.TM("|The '{0}' file path to recover the object information does not exist.|"), strSerializedXmlFilePath);
                return null;
            }

            if (type == null)
            {
                strReturnMsg = Translator.TM("|There is no the object type to recover the object information.|");
                return null;
            }

            FileStream fs = null;
            SerializationBase obj = null;
            try
            {
                XmlSerializer xs = new XmlSerializer(type);

                using (fs = new FileStream(strSerializedXmlFilePath, FileMode.Open, FileAccess.Read))
                {
                    obj = (SerializationBase)xs.Deserialize(fs);
                }

                obj.SetCurrentSerializedBase64StringAsInitial();

                return obj;
            }
            catch (System.Exception ex)
            {
                strReturnMsg = Translator.TM("|The object information could not be recovered.|") +
                "\n\n" + Utilities.GetExceptionMsg(ex);

                try
                {
                    MessageManager.ShowMessage(Application.ProductName, messageType.Warning, strReturnMsg);
                }
                catch (System.Exception msgExc)
                {
                    Console.WriteLine(strReturnMsg);
                }

                return null;
            }
        }

        //-------------------------------------------
        public static object DeserializeObject(byte[] arBytesOfJson, Type type, ref string strReturnMsg)
        {
            if (arBytesOfJson == null)
            {
                strReturnMsg = Translator.TM("|There is no data.|");
                return null;
            }

            // Count() here is the LINQ extension and equals the array length.
            if (arBytesOfJson.Count() == 0)
            {
                strReturnMsg = Translator.TM("|The data is empty.|");
                return null;
            }

            if (type == null)
            {
                strReturnMsg = Translator.TM("|There is no the object type to recover the object information.|");
                return null;
            }

            string strConfigurationLogJson = "";
            try
            {
                // Under Encoding.UTF8's default behaviour, invalid byte sequences become
                // replacement characters, which are then judged by the JSON step.
                strConfigurationLogJson = System.Text.Encoding.UTF8.GetString(arBytesOfJson);
            }
            catch(Exception ex)
            {
                strReturnMsg = Translator.TM("|The json content is invalid.\n\n" + ex.ToString() + "|");
                return null;
            }

            if (string.IsNullOrEmpty(strConfigurationLogJson))
            {
                strReturnMsg = Translator.TM("|There is no the json content to get the information.|");
                return null;
            }

            try
            {
                return JsonSerializer.Deserialize(strConfigurationLogJson, type);
            }
            catch (Exception ex)
            {
                strReturnMsg = Translator.TM("|The json content could not be deserialized.\n\n" + ex.ToString() + "|");
                return null;
            }
        }
    }
}
