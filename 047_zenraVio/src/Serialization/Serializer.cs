/*
 * Converts between a typed list and a DataSet by round-tripping through XML in memory.
 * GetDSFromObjectsList serializes the list with XmlSerializer and lets DataSet.ReadXml infer
 * tables from that XML; GetObjectsListFromDS writes the DataSet's XML and deserializes it back as
 * List<T>, which works when that XML has the shape the list serializer produces. Errors are not
 * reported: the first returns null, the second an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml.Serialization;

namespace zenraVio.Serialization
{
    //------------------------------------------------
    public class Serializer
    {
        private static Serializer m_Instance;

        //------------------
        public static Serializer Instance 
        { get { return m_Instance; } }

        //: Fixed to avoid the Exception BeforeFieldInitException at runtime
        //------------------
        static Serializer()
        {
            // The only instance, made once when the type is first used and reached through
            // Instance.
            m_Instance = new Serializer();
        }

        //------------------------------------------------
        public DataSet GetDSFromObjectsList<T>(List<T> lstObjects)
        {
            // Null and empty lists both give null, the same result as a failure.
            if (lstObjects == null) 
            { 
                return null; 
            }

            if (lstObjects.Count == 0) 
            { 
                return null; 
            }

            MemoryStream ms = null;
            try
            {
                using (ms = new MemoryStream())
                {
                    XmlSerializer xml = new XmlSerializer(lstObjects.GetType());
                    xml.Serialize(ms, lstObjects);

                    // Serialize leaves the position at the end; rewinding lets ReadXml read from
                    // the start.
                    if (ms.Length > 0)
                        ms.Seek(0, SeekOrigin.Begin);

                    DataSet dsObjects = new DataSet();
                    // ReadXml infers tables and columns from the XML, since the new DataSet has no
                    // schema.
                    dsObjects.ReadXml(ms);

                    return dsObjects;
                }
            }
            catch (Exception ex)
            {
                string strErrorMsg = ex.Message;

                return null;
            }
            finally
            {
                if (ms != null)
                {
                    ms.Close();
                }
            }
        }

        //------------------------------------------------
        public List<T> GetObjectsListFromDS<T>(DataSet dsObjects)
        {
            // Starts as an empty list so every early or failing return still gives a usable list.
            List<T> lstObjects = new List<T>();

            if (dsObjects == null) { return lstObjects; }

            MemoryStream ms = null;
            try
            {
                using (ms = new MemoryStream())
                {
                    dsObjects.WriteXml(ms);
                    if (ms == null) { return lstObjects; }

                    // Uses List<T>'s serializer, so the XML from WriteXml must match its root and
                    // element names, e.g. a DataSet made by GetDSFromObjectsList.
                    XmlSerializer xml = new XmlSerializer(lstObjects.GetType());

                    if (ms.Length > 0)
                        ms.Seek(0, SeekOrigin.Begin);

                    object objDeserialized = xml.Deserialize(ms);
                    // Anything other than a List<T> gives the empty list instead of a cast error.
                    if (!(objDeserialized is List<T>)) { return lstObjects; }

                    lstObjects = (List<T>)objDeserialized;

                    return lstObjects;
                }
            }
            catch (Exception ex)
            {
                string strErrorMsg = ex.Message;

                return lstObjects;
            }
            finally
            {
                if (ms != null)
                {
                    ms.Close();
                }
            }
        }
    }
}
