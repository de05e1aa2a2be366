/*
 * Serialises an object graph into nested HsbMap structures by reflection. Each object becomes a
 * one-entry map keyed by its runtime type's full name, holding a list map that starts with an
 * &ObjectId entry. When the same instance was already written, that list holds only a &Ref entry,
 * so shared and cyclic references are emitted once. Readable properties are dispatched by type:
 * class types, including collections, go through OutputClass and OutputCollection, which nest
 * child maps via AddClass, while value types and strings go through OutputValueTypeOrString and
 * are stored as supported values or as strings. Property keys carry a type as
 * "name:Full.Type.Name", and collection items use "[index]".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using lordaLio.Collections;

namespace lordaLio.altaNo
{
    public static class ObjectToMap
    {
        #region Public Members

        public static HsbMap ToMap(object instance)
        {
            // Starts a fresh conversion, so ids restart because the shared id table is cleared;
            // nested calls pass false to keep the table.
            return ToMap(instance, true);
        }

        #endregion

        #region Private members 

        private static LogHelper LogHelper = new LogHelper(typeof (ObjectToMap));
        /// <summary>
        /// Used to spot properties declared as object, whose real type must be read from the value.
        /// </summary>
        private static Type objectType = typeof (object);

        /// <summary>
        /// Converts an object to an HsbMap object.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="initiator">if set to <c>true</c> This is the initiator of the ToMap object.</param>
        /// <returns></returns>
        private static HsbMap ToMap(object instance, bool initiator)
        {
            if (initiator)
            {
                ObjectIdTable.Clear();
            }

            if (instance == null)
            {
                return null;
            }

            // Created parent map
            var parentMap = new HsbMap() {OutputUnits = false};

            // Create child map
            var classMap = new HsbMap() {MapType = MapType.List};

            // Add class name type to parent map.
            parentMap.Add(instance.GetType().FullName, classMap);

            // We need to insert the ObjectId first so it will not be scrambled after parsed.
            if (!ObjectIdTable.Contains(instance))
            {
                // The id is recorded before the properties are walked, so a cycle back to this
                // instance produces a &Ref entry instead of endless recursion.
                ObjectIdTable.Add(instance);
                classMap.Add("&ObjectId", ObjectIdTable.GetId(instance).ToString(), true);
            }
            else
            {
                // A repeated instance is written as a reference only, and its properties are not
                // output again.
                classMap.Add("&Ref", ObjectIdTable.GetId(instance).ToString(), true);
                return parentMap;
            }

            foreach (var propertyInfo in ObjectMetaData.FindProperties(instance.GetType()))
            {
                // Write-only properties are skipped.
                if (!propertyInfo.CanRead)
                {
                    continue;
                }

                var propertyName = propertyInfo.Name;

                Type fieldType = propertyInfo.PropertyType;
                if (fieldType == null || propertyName == null)
                {
                    continue;
                }

                // Object-typed properties take the runtime type of their value; null values and
                // indexers are left out.
                if (!CorrectTypeIfOfTypeObject(instance, propertyInfo, ref fieldType))
                {
                    continue;
                }

                // Collections and other classes go through OutputClass, which handles
                // collections before plain objects; strings (IsClass() is false) are values.
                if (fieldType.IsClass())
                {
                    OutputClass(propertyInfo, instance, classMap);
                }
                else
                {
                    OutputValueType(propertyInfo, instance, classMap);
                }
            }

            // Example: an instance of Demo.Item with a string property Name = "x" yields a map
            // with the single key "Demo.Item", whose list holds the &ObjectId entry followed by
            // "Name:System.String" with the value "x".
            return parentMap;
        }

        private static bool CorrectTypeIfOfTypeObject(object instance,
            PropertyInfo propertyInfo,
            ref Type propertyType)
        {
            // Other declared types pass through unchanged. For an object-typed property the value
            // is read here to find its type, so a null value means the property is skipped
            // entirely rather than written as null.
            if (propertyType == objectType)
            {
                if (propertyInfo.IsIndexer())
                {
                    return false;
                }

                var fieldValue = propertyInfo.GetValue(instance, null);

                if (fieldValue == null)
                {
                    LogHelper.Log.Warn("CorrectTypeIfOfTypeObject: Could not get Object property value");
                    return false;
                }
                else
                {
                    propertyType = fieldValue.GetType();
                }
            }
            return true;
        }

        /// <summary>
        /// Dissects a complex object and adds it to the classMap.
        /// </summary>
        /// <param name="propertyInfo"></param>
        /// <param name="parentInstance"></param>
        /// <param name="classMap"></param>
        /// <returns></returns>
        private static bool OutputClass(PropertyInfo propertyInfo,
            object parentInstance,
            HsbMap classMap)
        {
            if (propertyInfo == null || parentInstance == null || classMap == null)
            {
                return false;
            }

            var propertyName = propertyInfo.Name;
            Type propertyType = propertyInfo.PropertyType;

            if (!CorrectTypeIfOfTypeObject(parentInstance, propertyInfo, ref propertyType))
            {
                return false;
            }

            if (!propertyType.IsClass())
            {
                return false;
            }

            if (propertyInfo.IsIndexer())
            {
                return false;
            }

            // Collections are tried first, and a collection property is fully handled there even
            // when its value is null.
            if (OutputCollection(propertyInfo, parentInstance, classMap, propertyName, propertyType))
            {
                return true;
            }

            object property = propertyInfo.GetValue(parentInstance, null);

            // We could be null
            if (property == null)
            {
                // A null reference is written as the string "null" under a key carrying the
                // declared type, e.g. "Owner:Demo.Person".
                OutputPrimitiveWithString(classMap, propertyName, propertyType, null, false);
                return true;
            }

            // Is it referencing self.
            if (property == parentInstance)
            {
                // A property that returns its own owner is dropped.
                return false;
            }

            // We are an other instance, we are not storing base class information
            HsbMap spaceMap = ToMap(property, false);

            // The nested result must be exactly one type-keyed entry holding a non-empty list,
            // otherwise the property is not written; a &Ref map also passes this check.
            if (spaceMap == null || 
                spaceMap.Count != 1 || 
                spaceMap.GetMapEntry(0).GetMapPrimitiveType != ValidTypes.HsbMap|| 
                spaceMap.GetMap(0).Count == 0)
            {
                return false;
            }

            // The child list is re-keyed by the declared property type, with the property name
            // placed in front of it by AddClass.
            AddClass(classMap, propertyName, propertyType, spaceMap.GetMap(0), parentInstance);

            return true;
        }

        private static bool OutputCollection(PropertyInfo propertyInfo, 
                                            object instance, 
                                            HsbMap parentMap, 
                                            string propertyName, 
                                            Type propertyType)
        {
            // A type qualifies through the non-generic IEnumerable interface, while an indexer
            // property instead enumerates the owning object itself.
            Type superType = propertyType.GetInterface("IEnumerable");
            bool isIndexer = propertyInfo.IsIndexer();
            if (superType == null && !isIndexer)
            {
                return false;
            }

            var collectionMap = new HsbMap() { MapType = MapType.List };
            IEnumerable collection = null;
            if (isIndexer)
            {
                collection = instance as IEnumerable;
            }
            else
            {
                collection = propertyInfo.GetValue(instance, null) as IEnumerable;
            }
            // A null collection writes nothing but still counts as handled, so the property is not
            // then output as a plain object.
            if (collection == null)
            {
                LogHelper.Log.Info(string.Format("Property {0} is null.", propertyInfo.Name));
                return true;
            }
            // listIndex numbers the items, typeSet gathers the distinct element type names,
            // genericTypes keeps one type name per item in order, and first stays true only if
            // nothing was enumerated.
            var listIndex = 0;
            var typeSet = new HashSet<string>();
            var genericTypes = new List<string>();
            var first = true;

            // First processing
            foreach (var element in collection)
            {
                if (first)
                {
                    first = false;
                }
                // Null items are written as "null" under their index and are counted as the type
                // "null".
                if (element == null)
                {
                    if (!typeSet.Contains("null"))
                    {
                        typeSet.Add("null");
                    }
                    genericTypes.Add("null");
                    collectionMap.Add(string.Format("[{0}]", listIndex++), "null", true);
                    continue;
                }

                Type elementType = element.GetType();
                String fullName = elementType.FullName;
                genericTypes.Add(fullName);
                if (!typeSet.Contains(fullName))
                {
                    typeSet.Add(fullName);
                }
                var nameBrackets = string.Format("[{0}]", listIndex++);
                // Values and strings are keyed by the bare index, because the collection-item flag
                // suppresses the type suffix; e.g. the item 5 at position 2 becomes "[2]".
                if (elementType.IsValueType || elementType == typeof(string))
                {
                    OutputValueTypeOrString(instance, collectionMap, nameBrackets, elementType, element, true);
                }
                else
                {
                    var propertyMap = ToMap(element, false);

                    if (propertyMap == null)
                    {
                        continue;
                    }
                    if (propertyMap.GetMap(0) == null)
                    {
                        continue;
                    }

                    // Class items are nested under their runtime type with the index in front,
                    // just as properties are.
                    if (elementType.IsClass)
                    {
                        AddClass(collectionMap, nameBrackets, elementType, propertyMap.GetMap(0), element);
                    }
                    else if (propertyMap.GetMap(0).Count > 1)
                    {
                        // A struct item that produced more than its id entry is nested like a
                        // class.
                        AddClass(collectionMap, nameBrackets, elementType, propertyMap.GetMap(0), element);
                    }
                    else
                    {
                        // The ToMap method will return as a hierarchy of classes. However, since we are a ValueType , we want only the value and no class type.
                        // So we flatten the hierarchy.
                        foreach (var e in propertyMap.GetMap(0))
                        {
                            e.Key = nameBrackets;
                            collectionMap.Add(e);
                        }
                    }
                }
            }
            // The collection map is attached before the empty check, so an empty collection still
            // appears as a typed entry holding only its property name.
            AddClass(parentMap, propertyName, propertyType, collectionMap, instance);
            
            // Second processing. Not focused on items, but rather on the whole collection.

            // If no iterations have been made the collection is empty.
            if (first)
            {
                return true;
            }

            if (parentMap.Count == 0)
            {
                LogHelper.Log.Warn("Expect at leaqst one element that is a collection. Unknown format.");
                return false;
            }
            // We only see one type that is not null
            if (!typeSet.Contains("null") && typeSet.Count == 1)
            {
                // Add to collectionMap, which is the last entry of the parent map
                parentMap.GetMap(parentMap.Count - 1).Insert(1, "TypeInfo", typeSet.ElementAt(0));
            }
            else
            {
                // We want to keep the type of each item.
                StringBuilder genericTypeString = new StringBuilder();
                // With mixed types or any null item, every item's type is listed in order and
                // joined by colons; e.g. {1, "a", null} gives "System.Int32:System.String:null". A
                // single non-null type is stored instead as TypeInfo, and both entries go at index
                // 1, right after the property name.
                for (var i = 0; i < genericTypes.Count; i++)
                {
                    var t = genericTypes[i];
                    genericTypeString.Append(t);
                    if (i != genericTypes.Count - 1)
                    {
                        genericTypeString.Append(":");
                    }
                }

                parentMap.GetMap(parentMap.Count - 1).Insert(1, "MultipleTypeInfo", genericTypeString.ToString());
            }
            return true;
        }

        /// <summary>
        /// Sets both maps to list form and adds subMap under the type's full name, so the property
        /// name comes first in the child list; an empty name, null type or null map adds nothing.
        /// </summary>
        private static void AddClass(HsbMap parentMap, string propertyName, Type propertyType,
            HsbMap subMap, object instance)
        {
            if (parentMap == null ||
                string.IsNullOrEmpty(propertyName) || 
                propertyType == null ||
                subMap == null)
            {
                return;
            }

            // We are calling a class
            parentMap.MapType = MapType.List;
            parentMap.Add(propertyType.FullName , subMap);

            subMap.MapType = MapType.List;

            // We add the name of the property at index 0 of the classMap
            subMap.Insert(0, propertyName);
        }

        /// <summary>
        /// Outputs primitive types as strings.
        /// </summary>
        /// <param name="propertyInfo"></param>
        /// <param name="parentInstance"></param>
        /// <param name="classMap"></param>
        /// <returns></returns>
        private static bool OutputValueType(PropertyInfo propertyInfo,
            object parentInstance,
            HsbMap classMap)
        {
            if (propertyInfo == null || parentInstance == null || classMap == null)
            {
                return false;
            }

            // When the owning object is itself enumerable, the property is handed to OutputClass,
            // and true is returned whatever that call writes.
            var enumerableInstance = parentInstance as IEnumerable;
            if (enumerableInstance != null)
            {
                OutputClass(propertyInfo, enumerableInstance, classMap);
                return true;
            }

            // Indexers cannot be read without arguments, so they are skipped.
            var indexParameters = propertyInfo.GetIndexParameters();
            if (indexParameters != null && indexParameters.Length > 0)
            {
                return false;
            }

            var propertyName = propertyInfo.Name;
            Type propertyType = propertyInfo.PropertyType;

            if (!CorrectTypeIfOfTypeObject(parentInstance, propertyInfo, ref propertyType))
            {
                return false;
            }

            object propertyValue = propertyInfo.GetValue(parentInstance, null);

            return OutputValueTypeOrString(parentInstance, classMap, propertyName, propertyType, propertyValue, false);
        }

        private static bool OutputValueTypeOrString(object parentInstance, HsbMap classMap, string fieldName, Type fieldType, object fieldValue, bool isCollectionItem)
        {
            // A value that is the owner itself, by reference, is dropped.
            if (fieldValue == parentInstance)
            {
                return false;
            }

            // DateTime is always stored as its string form, ahead of the supported-type check.
            if (fieldValue != null && fieldType == typeof(DateTime))
            {
                OutputPrimitiveWithString(classMap, fieldName, fieldType, fieldValue, isCollectionItem);
                return true;
            }
            // Supported values are stored as they are, keyed with their runtime type; e.g. a
            // property Count holding 3 becomes "Count:System.Int32".
            if (fieldValue != null && classMap.IsTypeSupported(fieldValue))
            {
                classMap.AddObject(GetKeyEmbeddedType(fieldName, fieldValue, isCollectionItem), fieldValue);
            }
            else if (!fieldType.IsEnum && 
                fieldType.IsValueType && 
                fieldValue != null &&
                fieldValue.GetType() != parentInstance.GetType())
            {
                // A non-primitive value-type indicates that the value type is actually a struct with properties. Hence, we will display it as a value-type
                if (ObjectMetaData.FindProperties(fieldType).Length > 0 && !fieldType.IsPrimitive)
                {
                    // A struct with readable properties is nested under its declared type with the
                    // field name first, mirroring AddClass, and must pass the same shape check as
                    // in OutputClass.
                    HsbMap spaceMap = ToMap(fieldValue, false);

                    if (spaceMap == null || 
                        spaceMap.Count != 1 || 
                        spaceMap.GetMapEntry(0).GetMapPrimitiveType != ValidTypes.HsbMap ||
                        spaceMap.GetMap(0).Count == 0)
                    {
                        return false;
                    }

                    spaceMap.GetMap(0).MapType = MapType.List;

                    // We add the name of the property at index 0 of the classMap
                    spaceMap.GetMap(0).Insert(0, fieldName);

                    // We want only the value
                    classMap.Add(fieldType.FullName, spaceMap.GetMap(0));
                }
                else
                {
                    // Structs without readable properties, and primitives the map does not accept,
                    // fall back to their string form.
                    OutputPrimitiveWithString(classMap, fieldName, fieldType, fieldValue, isCollectionItem);
                }
                
            }
            else
            {
                // Remaining cases, such as null values, enums the map does not accept and other
                // unsupported types, are written as strings.
                OutputPrimitiveWithString(classMap, fieldName, fieldType, fieldValue, isCollectionItem);
            }

            return true;
        }

        private static void OutputPrimitiveWithString(HsbMap classMap, string fieldName, Type fieldType,
            object fieldValue, bool isCollectionItem)
        {
            if (classMap == null || fieldName == null || fieldType == null)
            {
                return;
            }

            // Null becomes the string "null"; because the key then uses the declared type, a null
            // property still records the type it would hold.
            if (fieldValue != null)
            {
                classMap.Add(GetKeyEmbeddedType(fieldName, fieldType, isCollectionItem),
                    fieldValue.ToString());
            }
            else
            {
                classMap.Add(GetKeyEmbeddedType(fieldName, fieldType, isCollectionItem),
                    "null", true);
            }
        }

        /// <summary>
        /// Keys by the value's runtime type, and throws NullReferenceException on an empty name or
        /// a null value.
        /// </summary>
        private static string GetKeyEmbeddedType(string fieldName, object instance, bool isCollectionItem)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                throw new NullReferenceException("GetKeyEmbeddedType: filedName cannot be null");
            }
            if (instance == null)
            {
                throw new NullReferenceException("GetKeyEmbeddedType: instance cannot be null");
            }
            var type = instance.GetType();
            return GetKeyEmbeddedType(fieldName, type, isCollectionItem);
        }

        private static string GetKeyEmbeddedType(string fieldName, Type fieldType, bool isCollectionItem)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                throw new NullReferenceException("GetKeyEmbeddedType: filedName cannot be null");
            }
            if (fieldType == null)
            {
                throw new NullReferenceException("GetKeyEmbeddedType: fieldType cannot be null");
            }
            // Example: "Count" with System.Int32 gives "Count:System.Int32" for a property, while
            // a collection item keeps its name, such as "[0]", unchanged.
            var typeName = new StringBuilder(fieldName);
            if (!isCollectionItem)
            {
                typeName.Append(":");
                typeName.Append(fieldType.FullName);
            }
            return typeName.ToString();
        }

        #endregion
    }
}
