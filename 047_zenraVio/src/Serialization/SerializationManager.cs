/*
 * Turns objects into Base64 text and back through one shared instance that the static constructor
 * creates. SerializeObjectAsBase64String and DeserializeObjectFromBase64 are a matching pair over
 * BinaryFormatter bytes. SerializeObjectAsBase64 instead encodes XmlSerializer output as UTF-8
 * before Base64, so its text is not in the binary format the deserializer reads. A null object
 * round-trips as "" and then null.
 */
using System;

namespace zenraVio.Serialization {
    public class SerializationManager {
        private static SerializationManager m_Instance;

        public static SerializationManager Instance {
            get {
                return m_Instance;
            }
        }

        /// <summary>
        /// The static constructor runs once before Instance is first read, so Instance never
        /// returns null.
        /// </summary>
        static SerializationManager() {
            m_Instance = new SerializationManager();
        }

        public string SerializeObjectAsBase64String(object obj) {
            // initialize default response
            if (obj == null) {
                // Nothing in this method catches exceptions, so a BinaryFormatter failure, such as
                // a type not marked serializable, reaches the caller.
                return "";
            }

            System.IO.MemoryStream ms = null;
            string strRetVal = "";
            using(ms= new System.IO.MemoryStream()) {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Serialize(ms, obj);
                strRetVal = System.Convert.ToBase64String(ms.ToArray());
            }
            return strRetVal;
        }

        public System.Text.StringBuilder SerializeObjectAsBase64(object obj) {
            System.Text.StringBuilder sbRetVal = new System.Text.StringBuilder();
            if (obj == null) {
                return sbRetVal;
            }

            System.Xml.Serialization.XmlSerializer xmlSerializer = null;
            try {
                xmlSerializer  = new System.Xml.Serialization.XmlSerializer(obj.GetType());
                using (System.IO.StringWriter swTextWriter = new System.IO.StringWriter()) {
                    xmlSerializer.Serialize(swTextWriter, obj);
                    sbRetVal.Append(System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(swTextWriter.ToString())));
                }
            } catch (Exception) {
                // Any XmlSerializer failure, including a type it cannot handle, yields an empty
                // builder rather than partial output.
                sbRetVal = new System.Text.StringBuilder();
            }

            return sbRetVal;
        }

        public object DeserializeObjectFromBase64(string strBase64) {
            if (string.IsNullOrEmpty(strBase64)) {
                return null;
            }

            System.IO.MemoryStream ms = null;
            object objRetVal = null;
            try { 
                byte[] bytearray = Convert.FromBase64String(strBase64);
                using (ms = new System.IO.MemoryStream(bytearray)) {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    objRetVal = bf.Deserialize(ms);
                }
                return objRetVal;
            } catch (Exception) {
                // Malformed Base64 and bytes that are not a BinaryFormatter stream both end here,
                // so null cannot be told apart from empty input.
                return null;
            }
        }
    }
}
