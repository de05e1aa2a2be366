/*
 * Reflection over a type's instance fields, public and non-public, drives all three operations.
 * SetDefaultValues copies each galvatecDefaultAttribute's DefaultValue into its field.
 * LoadDefaultOrPersistedValues reads a text file named after the type, falling back to
 * SetDefaultValues when that file is absent. PersistToFile writes the lines produced by
 * ExtractInfo.GetInfo to that same file.
 */
using System;
using System.Collections;
using System.Reflection;
using System.IO;

namespace zenraVio.Persistence.Forms
{
    /// <summary>
    /// Fills the fields marked with galvatecDefaultAttribute from their declared defaults or from a
    /// per-type file under ExtractInfo.GetDefaultPath. It can also write that file back.
    /// </summary>
    [CreatedBy("John Smith", "01/06/06", Url = "http://www.vendor.example", Contact = "john.smith@vendor.example")]
    public class DefaultValueLoader
    {
        // *** Methods of the Class
        // set the default values in the members of the class

        #region METHODS_STATIC_PUBLIC

        #region SetDefaultValues
        public static void SetDefaultValues(Object obj, Boolean unitConversionNeeded)
        {
            // Only fields are considered, and a field whose attribute has a null DefaultValue
            // keeps its current value. If a field carries several galvatecDefaultAttribute
            // instances, each non-null one is applied in turn, so the last one wins.
            MemberInfo[] mInfo = obj.GetType().GetMembers(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            for (int i = 0; i < mInfo.Length; i++)
                if (mInfo[i].MemberType == MemberTypes.Field)
                {
                    Object[] attributes = mInfo[i].GetCustomAttributes(true);
                    for (Int32 j = 0; j < attributes.Length; j++)
                        if (attributes[j] is galvatecDefaultAttribute)
                        {
                            galvatecDefaultAttribute hsbDA = attributes[j] as galvatecDefaultAttribute;
                            FieldInfo fi = mInfo[i] as FieldInfo;
                            if (hsbDA.DefaultValue != null)
                                fi.SetValue(obj, hsbDA.DefaultValue);
                        }
                }
        }
        #endregion

        #region LoadDefaultOrPersistedValues
        /// <summary>
        /// Reads the file as lines in which a line equal to a field's name is followed by that
        /// field's value. A field is loaded only if it has galvatecDefaultAttribute with a non-null
        /// DefaultValue and its type is Double, String, Int32 or Boolean. Fields not named in the
        /// file keep their values, because defaults are applied only when the file is absent.
        /// Convert parses numbers using the current culture.
        /// </summary>
        public static void LoadDefaultOrPersistedValues(ref Object objectResult, Boolean unitConversionNeeded)
        {
            String filePath = "";
            try
            {
                Type tObj = objectResult.GetType();
                filePath = ExtractInfo.GetDefaultPath + "\\" + tObj.Name;
                if (!File.Exists(filePath))
                {
                    SetDefaultValues(objectResult, unitConversionNeeded);
                    return;
                }
                ArrayList dataFromFile = new ArrayList();
                StreamReader sr = new StreamReader(filePath);
                while (true)
                {
                    String strLine = sr.ReadLine();
                    // The final null from ReadLine is stored too, so the last real line still has
                    // an entry after it at u + 1.
                    dataFromFile.Add(strLine);
                    if (strLine == null)
                        break;
                }
                sr.Close();

                MemberInfo[] mInfo = tObj.GetMembers(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                for (Int32 i = 0; i < mInfo.Length; i++)
                {
                    if (mInfo[i].MemberType == MemberTypes.Field)
                        for (Int32 u = 0; u < dataFromFile.Count; u++)
                        {

                            if (((String)dataFromFile[u]) == mInfo[i].Name)
                            {
                                // hay que buscar si el campo es o no persistido
                                Object[] attributes = mInfo[i].GetCustomAttributes(true);
                                for (Int32 j = 0; j < attributes.Length; j++)
                                    if (attributes[j] is galvatecDefaultAttribute)
                                    {
                                        galvatecDefaultAttribute hsbDA = attributes[j] as galvatecDefaultAttribute;
                                        FieldInfo fi = mInfo[i] as FieldInfo;
                                        Type tFi = fi.FieldType;
                                        if (hsbDA.DefaultValue != null)
                                            if (tFi == typeof(Double))
                                                fi.SetValue(objectResult, Convert.ToDouble(dataFromFile[u + 1]));
                                            else if (tFi == typeof(String))
                                                fi.SetValue(objectResult, Convert.ToString(dataFromFile[u + 1]));
                                            else if (tFi == typeof(Int32))
                                                fi.SetValue(objectResult, Convert.ToInt32(dataFromFile[u + 1]));
                                            else if (tFi == typeof(Boolean))
                                                fi.SetValue(objectResult, Convert.ToBoolean(dataFromFile[u + 1]));
                                        // Only the first galvatecDefaultAttribute on a field is used.
                                        break;
                                    }
                            }
                        }
                }
            }
            catch
            {
                // Any failure while reading or converting deletes the file, so the next call takes
                // the defaults path. Fields already set before the failure keep their loaded
                // values.
                if (File.Exists(filePath))
                    File.Delete(filePath);
            }
        }
        #endregion

        #region PersistToFile
        /// <summary>
        /// Overwrites the type's file on each call, writing one line per item from
        /// ExtractInfo.GetInfo in the order they are returned.
        /// </summary>
        public static void PersistToFile(Object objToPersist, Boolean unitConversionNeeded)
        {
            Type tObj = objToPersist.GetType();
            String fileName = ExtractInfo.GetDefaultPath + "\\" + tObj.Name;
            ArrayList fieldList = ExtractInfo.GetInfo(objToPersist, UnitObjectModification.DontChangeObject, unitConversionNeeded);
            StreamWriter sr = TextManager.GetStreamWriterWithDefEncoding(fileName, false);
            foreach (Object fi in fieldList)
                sr.WriteLine(fi.ToString());

            sr.Close();
        }
        #endregion

        #endregion
    }
}
