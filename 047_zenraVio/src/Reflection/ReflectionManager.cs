using System;
using System.Reflection;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ComponentModel;

namespace zenraVio.Reflection
{
    /// <summary>
    /// Singleton reflection helpers: instantiating and listing subclasses in an assembly, reading a
    /// stream into bytes, resolving embedded dlls, and turning simple properties into "Name=value"
    /// text and back.
    /// </summary>
    public class ReflectionManager
    {
        #region Members

        // Define the static member with lazy initialization.
        private static ReflectionManager m_Instance;

        /// <summary>
        /// Property use to return the instance of the singleton
        /// </summary>
        public static ReflectionManager Instance
        {
            get { return m_Instance; }
        }

        private ReflectionManager()
        {
        }

        #region Constructors

        static ReflectionManager()
        {
            m_Instance = new ReflectionManager();
        }

        #endregion Constructors

        /// <summary>
        /// This method returns an assembly object for the specified Assembly Name or null if it is not a valid
        /// Assembly
        /// </summary>
        /// <param name="assm">Assembly</param>
        /// <param name="type">The base class for which all objects in the specified assembly will derive and
        /// instantiated</param>
        /// <returns>List of instance objects of a certain assembly</returns>
        public List<T> GetObjectInstancesFromType<T>(Assembly assm, Type type)
        {
            List<T> lstinstances = new List<T>();

            //if there is null on the parameters given, return null
            if (assm == null)
            {
                return lstinstances;
            }
            try
            {
                // Get the Types defined in this Assembly.
                Type[] typesInAssembly = assm.GetTypes();

                if (typesInAssembly == null || typesInAssembly.Count() == 0)
                {
                    //return an empty collection
                    return lstinstances;
                }

                // Look for a Type that derives from the type given as an argument and instantiates it.
                foreach (Type typeAssm in typesInAssembly)
                {
                    if (typeAssm == null)
                    {
                        continue;
                    }
                    if (typeAssm.IsSubclassOf(type))
                    {
                        // CreateInstance needs a public parameterless constructor. It returns null
                        // when the name is not found, and null fails the "is T" test. A subclass
                        // without such a constructor throws, which empties the whole result.
                        object objInstance = assm.CreateInstance(typeAssm.FullName);
                        if (objInstance is T)
                        {
                            lstinstances.Add((T)objInstance);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                string str = ex.Message;
                lstinstances = new List<T>();
            }

            return lstinstances;
        }

        /// <summary>
        /// This returns all the derived classes in an assembly for a base class
        /// </summary>
        /// <param name="assm">Assembly</param>
        /// <param name="type">The base class for which all objects in the specified assembly will derive</param>
        /// <returns>List of derived objects</returns>
        public List<Type> GetDerivedTypesFromBaseClassInAssembly(Assembly assm, Type type)
        {
            List<Type> lstDerivedTypes = new List<Type>();

            //if there is null on the parameters given, return null
            if (assm == null || type == null)
            {
                return lstDerivedTypes;
            }

            // Look for a Type that derives from the type given as an argument and instantiates it.
            var result = assm.GetTypes()
                    .Where(derivedType => derivedType.IsSubclassOf(type));
            if (result == null || result.Count() == 0)
            {
                //return an empty collection
                return lstDerivedTypes;
            }
            lstDerivedTypes = result.ToList();
            return lstDerivedTypes;
        }

        /// <summary>
        /// This method derives the string representation from a stream
        /// </summary>
        /// <param name="streamInput">Input stream</param>
        /// <returns>Byte array representing the bytes of the stream </returns>
        public byte[] StreamToBytes(Stream streamInput)
        {
            if (streamInput == null)
            {
                return null;
            }

            int length = 0;
            // get the length of the stream, if length is 0 then return null
            if (streamInput.CanSeek)
            {
                // A length above int.MaxValue wraps in this cast, and the MemoryStream constructor
                // then throws on the negative capacity.
                length = (int)streamInput.Length;
            }

            if (length == 0)
            {
                return null;
            }
            // create a memory stream with the same capacity and read the stream into memory copy it
            // The nice thing about this technique is if the input stream is a network stream then we can not compute
            // the length or rewind it.
            using (MemoryStream ms = new MemoryStream(length))
            {
                int count = 0;
                // use 4 k bytes as buffer size this assumes that most logic will 
                // be less than 4 K chunks when manipulated a character at a time.
                byte[] buf = new byte[4096];

                // read the stream into the buffer 
                do
                {
                    // The loop ends when Read returns 0. The last Write of zero bytes has no
                    // effect.
                    count = streamInput.Read(buf, 0, buf.Length);
                    ms.Write(buf, 0, count);
                } while (count!=0);

                // after copy into memory complete then return a byte array of all....
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Event handler for 'AppDomain.CurrentDomain.AssemblyResolve' event. For this type of event, related to 'resolveEventArgs.Name', this function will try to 
        /// load the assembly with this associated name from the embedded resource in the current assembly. If successful, it will return an Assembly object that represents
        /// dynamically loaded dll from current assembly embedded resource
        /// </summary>
        /// <param name="objSender">Object that triggers the event</param>
        /// <param name="resolveEventArgs">ResolveEventArgs that triggers the event</param>
        /// <returns></returns>
        public Assembly ExecuteLocalAssemblyResolver(Object objSender, ResolveEventArgs resolveEventArgs)
        {
            if (resolveEventArgs == null)
            {
                return null;
            }
            
            //the resource embedded in the assembly is only the dll name, not the full info, e.g. PrileVik.dll is the resource name
            string strAssemblyResourceName = new AssemblyName(resolveEventArgs.Name).Name + ".dll";

            //get the current assembly
            Assembly currentAssm = Assembly.GetExecutingAssembly();
            if (currentAssm == null)
            {
                return null;
            }

            using (Stream strm = currentAssm.GetManifestResourceStream(strAssemblyResourceName))
            {
                if (strm == null)
                {
                    return null;
                }
                // An empty resource makes StreamToBytes return null, and Assembly.Load then throws
                // ArgumentNullException. An assembly loaded from bytes has an empty Location.
                return Assembly.Load(StreamToBytes(strm));
            }
        }

        /// <summary>
        /// This method returns a string representation of the properties and values of an object composed only of value type properties, e.g. int, bool, string, double, etc
        /// The format for the string representation is 'Property1=value1,Property2=value2,...'
        /// </summary>
        /// <param name="obj">Object</param>
        /// <returns>String representation of the properties and values of an object</returns>
        public string GetPropertiesAndValuesFromValueTypePropertiesAsStringTokensSeparatedByComma(object obj)
        {
            if (obj == null)
            {
                return "";
            }

            //get all the public properties of the object
            PropertyInfo[] arrPropInfos = obj.GetType().GetProperties();
            if (arrPropInfos == null || arrPropInfos.Length == 0)
            {
                return "";
            }

            string strValue = "";
            foreach (PropertyInfo propInfo in arrPropInfos)
            {
                if (propInfo == null || string.IsNullOrEmpty(propInfo.Name) || propInfo.GetValue(obj, null) == null)
                {
                    continue;
                }
                if (!(propInfo.GetValue(obj, null) is string || propInfo.GetValue(obj, null).GetType().IsValueType))
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(strValue))
                {
                    strValue += ",";
                }
                // Values are not escaped, and ToString uses the current culture. A double 1.5
                // written as "1,5" would be split at that comma when parsed back.
                strValue += propInfo.Name + "=" + propInfo.GetValue(obj, null)?.ToString();
            }
            return strValue;
        }

        /// <summary>
        /// Method to create an instance of the specified generic type and assign property values to it according to the string representation specified as argument. This
        /// method works only for classes composed only of value type properties, e.g. int, bool, string, double, etc
        /// </summary>
        /// <typeparam name="T">Generic type</typeparam>
        /// <param name="strPropertiesAndValues">String representation of properties and values, separated by ','. The format is Property1=value1,Property2=value2,...</param>
        /// <returns>Object of specified generic type instantiated with the values of the properties specified</returns>
        public T CreateInstanceAndAssingValuesToValueTypeProperties<T>(string strPropertiesAndValues)
        {
            if (string.IsNullOrEmpty(strPropertiesAndValues))
            {
                return default(T);
            }
            //split strPropertiesAndValues using ','
            string[] arrPropsAndVals = strPropertiesAndValues.Split(',');
            if (arrPropsAndVals == null || arrPropsAndVals.Length == 0)
            {
                return default(T);
            }

            Dictionary<string, string> dicPropAndValues = new Dictionary<string, string>();
            foreach (string strPropAndVal in arrPropsAndVals)
            {
                if (string.IsNullOrEmpty(strPropAndVal))
                {
                    continue;
                }
                string[] arrSplitString = strPropAndVal.Split(new[] { '=' }, 2);
                if (arrSplitString == null || arrSplitString.Length != 2 || dicPropAndValues.ContainsKey(arrSplitString[0]))
                {
                    continue;
                }
                dicPropAndValues.Add(arrSplitString[0], arrSplitString[1]);
            }

            if (dicPropAndValues == null || dicPropAndValues.Count == 0)
            {
                return default(T);
            }

            //create the istance of class T
            T objClass = Activator.CreateInstance<T>();

            //get all the public properties of this object
            PropertyInfo[] arrPropInfos = objClass.GetType().GetProperties();
            if (arrPropInfos == null || arrPropInfos.Length == 0)
            {
                return objClass;
            }

            string strValue = "";
            foreach (PropertyInfo propInfo in arrPropInfos)
            {
                if (propInfo == null || !propInfo.CanWrite || !dicPropAndValues.ContainsKey(propInfo.Name))
                {
                    continue;
                }
                if (dicPropAndValues[propInfo.Name] == null)
                {
                    strValue = "";
                }
                else
                {
                    // Environment variables such as %TEMP% are expanded in every value before it
                    // is assigned.
                    strValue = System.Environment.ExpandEnvironmentVariables(dicPropAndValues[propInfo.Name]);
                }
                try
                {
                    // The raw string is tried first. It only fits string or object properties;
                    // other property types throw here and go to the parsing chain below.
                    propInfo.SetValue(objClass, strValue, null);
                }
                catch (Exception)
                {
                    //try to convert and assign value according to the property type 
                    if (bool.TryParse(strValue, out bool bValue))
                    {
                        propInfo.SetValue(objClass, bValue, null);
                    }
                    else if (double.TryParse(strValue, out double dValue))
                    {
                        // Whole numbers are narrowed to int first, e.g. "3.0" becomes 3 and is
                        // then converted to the property type, while "3.5" stays a double. Parsing
                        // uses the current culture.
                        int iValue = (int)dValue;
                        if (iValue == dValue)
                        {
                            propInfo.SetValue(objClass, ConvertToPropertyType(iValue, propInfo.PropertyType), null);
                        }
                        else
                        {
                            propInfo.SetValue(objClass, ConvertToPropertyType(dValue, propInfo.PropertyType), null);
                        }
                    }
                    else
                    {
                        // If the converter throws, null is assigned. An exception from SetValue
                        // inside this catch leaves the method.
                        object objValue = null;
                        try { objValue = TypeDescriptor.GetConverter(propInfo.PropertyType).ConvertFromString(strValue); }
                        catch (Exception) { }
                        propInfo.SetValue(objClass, objValue, null);
                    }
                }
                
            }
            return objClass;
        }

        /// <summary>
        /// Converts a parsed int or double to a primitive or decimal property type, unwrapping
        /// Nullable&lt;&gt;, e.g. 3 for a long? property becomes 3L. Other target types get the
        /// value unchanged. Convert.ChangeType throws OverflowException when the value does not
        /// fit, e.g. 300 into a byte.
        /// </summary>
        private static object ConvertToPropertyType(object value, Type propertyType)
        {
            Type targetType = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            if ((targetType.IsPrimitive || targetType == typeof(decimal)) && !targetType.IsInstanceOfType(value))
            {
                return Convert.ChangeType(value, targetType);
            }
            return value;
        }

        #endregion Members
    }
}
