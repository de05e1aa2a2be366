/*
 * Rebuilds an object graph from an HsbMap by reflection. A public FromMap picks the root map and
 * hands it to the private FromMap. The root is the given map, or its first child map when the
 * given map has no parent. CreateInstance builds an object from the type name held in the map's
 * key. The private FromMap then either fills a collection through FillCollection or sets writable
 * properties from entries keyed "name:type", recursing into nested maps. An "&ObjectId" entry
 * registers the instance in the shared ObjectTable, and an "&Ref" entry returns an already built
 * object, so repeated references resolve to one instance.
 */
using lordaLio.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace lordaLio.altaNo
{
    public static class MapToObject
    {
        private static LogHelper LogHelper = new LogHelper(typeof(MapToObject));
        private static Type objectType = typeof(object);

        /// <summary>
        /// Delegates to the bool overload with the assembly restriction off.
        /// </summary>
        public static object FromMap(HsbMap map)
        {
            return FromMap(map, false);
        }

        /// <summary>
        /// Returns null when either argument is null; otherwise calls
        /// ObjectFactory.ReadLoadAppDomainAssemblies before starting a top-level conversion that is
        /// not restricted to the given assembly.
        /// </summary>
        public static object FromMap(HsbMap map, Assembly assembly)
        {
            if (map == null || assembly == null)
                return null;

            ObjectFactory.ReadLoadAppDomainAssemblies();

            return FromMap(map, assembly, true, false);
        }

        /// <summary>
        /// Assembly.GetCallingAssembly gives the assembly of the method that called this overload;
        /// types are resolved against it, and the flag is passed to ObjectFactory.CreateType.
        /// </summary>
        public static object FromMap(HsbMap map, bool onlyUSeCallingAssembly)
        {
            return FromMap(map, Assembly.GetCallingAssembly(), true, onlyUSeCallingAssembly);
        }


        /// <summary>
        /// initiator is true only for the public entry calls; every recursive call passes false.
        /// </summary>
        private static object FromMap(HsbMap map, Assembly callingAssembly, bool initiator, bool onlyUseThisAssembly)
        {
            // Clearing only at the top level keeps ids registered by outer objects visible to
            // nested calls, so an "&Ref" deep in the graph can find an object built higher up.
            if (initiator)
                ObjectTable.Clear();

            if (map == null || callingAssembly == null)
                return null;

            // A parentless map is treated as a container whose first child map holds the real
            // object; with no child map the result is null.
            if (map.GetParent == null)
            {
                var entries = map.GetEntries<HsbMap>();
                if (entries.Count() == 0)
                    return null;

                map = entries.First();

                if (map == null)
                    return null;
            }

            // KeyValuePair instances are complete once their constructor runs, so they return here
            // with no id registration or property filling.
            var instance = CreateInstance(map, callingAssembly, onlyUseThisAssembly, out bool typeAndPropCreated);

            if (typeAndPropCreated)
                return instance;

            if (instance == null)
                return null;

            var instanceType = instance.GetType();

            // A new id is stored with the fresh instance. When the id is absent or already known,
            // an "&Ref" to a known id returns the earlier object and drops the fresh one; e.g.
            // after an object is stored under id 5, a later map with "&Ref" 5 yields that same
            // object.
            var mapObjectId = map.GetHandleFromMap("&ObjectId");
            if (mapObjectId != null && !ObjectTable.Contains((long)mapObjectId))
            {
                ObjectTable.Add((long)mapObjectId, instance);
            }
            else
            {
                var mapObjectRef = map.GetHandleFromMap("&Ref");
                if (mapObjectRef != null && ObjectTable.Contains((long)mapObjectRef))
                {
                    return ObjectTable.GetObject((long)mapObjectRef);
                }
            }

            // Any IEnumerable, arrays included, is filled item by item and its ordinary properties
            // are not set from the map.
            if (instance.GetType().GetInterface("IEnumerable") != null)
            {
                FillCollection(map, callingAssembly, instance, initiator, onlyUseThisAssembly);
                return instance;
            }
            
            using (var mapEnumerator = map.GetEnumerator())
            {
                while (mapEnumerator.MoveNext())
                {
                    var mapEntry = mapEnumerator.Current;
                    // Null entries leave the property at its constructed value, and the id handle
                    // is metadata rather than a property.
                    if (mapEntry.GetMapPrimitiveType == ValidTypes.Null)
                        continue;
                    if (mapEntry.GetMapPrimitiveType == ValidTypes.Handle && mapEntry.Key == "&ObjectId")
                        continue;
                    string mapKey;
                    string valueType;
                    string valueName;
                    // For a primitive entry the key splits into name and type, e.g.
                    // "Count:System.Int32"; for a nested map the type is the map key and the name
                    // is its first key entry.
                    GetPropertyNameAndType(mapEntry, out mapKey, out valueType, out valueName);

                    var realValueType = ObjectFactory.CreateType(valueType, callingAssembly, onlyUseThisAssembly);
                    if (realValueType == null)
                    {
                        LogHelper.Log.Warn("ObjectFactory could not create type.");
                        continue;
                    }

                    // A property missing from the current type is skipped, so maps with extra
                    // entries still load.
                    PropertyInfo pi = ObjectMetaData.FindPropertyInfo(instanceType, valueName);

                    if (pi == null)
                    {
                        LogHelper.Log.Info($"Could not find property name {valueName} of type {realValueType.Name}.\nThe object metadata its different from the serialized format.\nThe property will be ignored.");
                        continue;
                    }

                    // A value that cannot be read leaves the property unchanged; indexers only get
                    // an extra warning.
                    if (!GetValueFromMap(map, callingAssembly, onlyUseThisAssembly, mapKey, realValueType, out object value))
                    {
                        if (pi.IsIndexer())
                        {
                            LogHelper.Log.Warn("MapToObject does not support setting values of indexers.");
                        }
                        continue;
                    }

                    if (pi.CanWrite)
                    {
                        pi.SetValue(instance, value, null);
                    }
                    else
                    {
                        LogHelper.Log.Warn($"Cannot write to property {valueName} of type {realValueType.Name}. Instance of type {instanceType}");
                    }
                }
            }

            return instance;
        }

        /// <summary>
        /// The map key is the type name. typeAndPropCreated is set only for KeyValuePair, whose key
        /// and value are read here and passed to the constructor. Any other failure logs an error
        /// and returns null.
        /// </summary>
        private static object CreateInstance(HsbMap map, Assembly callingAssembly, bool onlyUseThisAssembly, out bool typeAndPropCreated)
        {
            typeAndPropCreated = false;

            string mapKey = map.Key;

            object instance = null;

            var realType = ObjectFactory.CreateType(mapKey, callingAssembly, onlyUseThisAssembly);

            if (realType != null)
            {
                bool isArray = realType.IsArray;

                bool isDictionaryEntry = realType.IsGenericType &&
                            realType.GetGenericTypeDefinition() == typeof(KeyValuePair<,>);

                if (isArray)
                {
                    int length = map.Count - 2; //-2 cause were storing 2 specialkeys, TypeInfo & ObjectID

                    // A map of 5 entries gives a 3-element array; with only the two special keys
                    // no array is made, so the method logs an error and returns null.
                    if (length > 0)
                        instance = Array.CreateInstance(realType.GetElementType(), length);
                }

                else if (isDictionaryEntry)
                {
                    // Only a two-parameter constructor is used; the key and value read from the
                    // map become its arguments.
                    foreach (var constructorInfo in realType.GetConstructors())
                    {
                        if (constructorInfo.GetParameters().Length == 2)
                        {
                            if (GetKeyValueDictEntryFromMap(callingAssembly, onlyUseThisAssembly, map, out object dictionayKey, out object dictionayValue))
                            {
                                instance = constructorInfo.Invoke(new object[] { dictionayKey, dictionayValue });
                                typeAndPropCreated = true;
                                break;
                            }
                            else
                            {
                                LogHelper.Log.Error(@"Could not get key and value pair from the given hsbMap.
Error in format.
Non critical object is ignored.
Map key:" + (map != null ? map.Key : " null map."));
                                // A malformed pair aborts at once, and the calling FromMap then
                                // returns null as well.
                                return null;
                            }
                        }
                    }
                }
                else
                {
                    instance = ObjectFactory.CreateInstance(realType, callingAssembly, onlyUseThisAssembly);
                }
            }


            if (instance == null)
            {
                LogHelper.Log.Error($"Could not create an instance of: {mapKey}");
                return null;
            }

            return instance;
        }

        /// <summary>
        /// The key comes from the first entry whose key contains "Key:" and is read as a primitive
        /// of the type after the colon. Failing that, a nested map named "Key" is converted
        /// recursively, with initiator false so ObjectTable is kept. The value is found the same
        /// way through "Value:" or a nested "Value" map. A value entry marked null gives a null
        /// value and still returns true.
        /// </summary>
        private static bool GetKeyValueDictEntryFromMap(Assembly callingAssembly, bool onlyUseThisAssembly, HsbMap map, out object dictionayKey, out object dictionayValue)
        {
            dictionayKey = null;
            dictionayValue = null;

            if (map == null)
                return false;


            // Both predicates match the text anywhere in an entry key, and only the first match is
            // used.
            var keyPredicate = new Predicate<HsbMapEntry>(entry =>
            {
                return entry.Key.Contains("Key:");
            });

            var valuePredicate = new Predicate<HsbMapEntry>(entry =>
            {
                return entry.Key.Contains("Value:");
            });

            var keyEntry = map.GetEntries(keyPredicate).FirstOrDefault();
            if (keyEntry == null)
            {
                var keyMap = map.GetNamedMap("Key");
                if (keyMap != null)
                {
                    dictionayKey = FromMap(keyMap, callingAssembly, false, onlyUseThisAssembly);
                }
                else
                {
                    LogHelper.Log.Warn("GetKeyValueDictEntryFromMap: Could not get key from hsbmap.");
                    return false;
                }

            }
            else
            {
                // For an entry "Key:System.String", GetPropertyType yields "System.String", which
                // is resolved to the Type used to read the entry.
                var keyType = ObjectFactory.CreateType(GetPropertyType(keyEntry), callingAssembly, onlyUseThisAssembly);
                if (!GetValueFromMap(map, callingAssembly, onlyUseThisAssembly, keyEntry.Key, keyType, out dictionayKey))
                {
                    return false;
                }
            }

            var valueEntry = map.GetEntries(valuePredicate).FirstOrDefault();

            if (valueEntry == null)
            {
                var valueMap = map.GetNamedMap("Value");
                if (valueMap != null)
                {
                    dictionayValue = FromMap(valueMap, callingAssembly, false, onlyUseThisAssembly);
                    return true;
                }
            }

            // A null-marked value entry is accepted, because a pair may hold a null value.
            if (valueEntry.IsNull())
            {
                dictionayValue = null;
                return true;
            }

            if (valueEntry == null)
            {
                LogHelper.Log.Warn("GetKeyValueDictEntryFromMap:Could not get value from hsbmap.");
                return false;
            }

            var valueType = ObjectFactory.CreateType(GetPropertyType(valueEntry), callingAssembly, onlyUseThisAssembly);
            if (!GetValueFromMap(map, callingAssembly, onlyUseThisAssembly, valueEntry.Key, valueType, out dictionayValue))
            {
                return false;
            }

            return true;
        }


        private static string GetPropertyName(HsbMapEntry mapEntry)
        {
            GetPropertyNameAndType(mapEntry, out string propertyType, out string propertyName);
            return propertyName;
        }

        /// <summary>
        /// Returns the part after the colon; for "Count:System.Int32" that is "System.Int32".
        /// </summary>
        private static string GetPropertyType(HsbMapEntry mapEntry)
        {
            GetPropertyNameAndType(mapEntry, out string propertyType, out string propertyName);
            return propertyType;
        }

        private static void GetPropertyNameAndType(HsbMapEntry mapEntry, out string propertyType, out string propertyName)
        {
            GetPropertyNameAndType(mapEntry, out string keyOfMapEntry, out propertyType, out propertyName);
        }

        /// <summary>
        /// For a nested map, keyOfMapEntry and propertyName both become the map's first key entry
        /// and propertyType becomes the map's key. For other entries the key must split into
        /// exactly two parts on ':'. If it does not, a warning is logged, name and type stay empty
        /// and keyOfMapEntry keeps the raw key.
        /// </summary>
        private static void GetPropertyNameAndType(HsbMapEntry mapEntry, out string keyOfMapEntry, out string propertyType, out string propertyName)
        {
            if (mapEntry == null)
                new NullReferenceException("GetPropertyNameAndType: mapentry cannot be null.");

            propertyName = string.Empty;
            keyOfMapEntry = mapEntry.Key;
            propertyType = string.Empty;

            if (mapEntry.GetMapPrimitiveType == ValidTypes.HsbMap)
            {
                var mapToInspect = mapEntry as HsbMap;
                propertyType = mapToInspect.Key;
                var firstKeyInMap = mapToInspect.GetFirstKeyEntry();
                if (firstKeyInMap != null)
                {
                    keyOfMapEntry = firstKeyInMap;
                    propertyName = firstKeyInMap;
                }
                return;
            }

            var items = mapEntry.Key.Split(':');

            if (items.Count() != 2)
            {
                LogHelper.Log.Warn("Expected property name and type, unknow format");
                return;
            }

            propertyName = items[0];
            propertyType = items[1];
        }

        /// <summary>
        /// Tries a typed read first and, failing that, a nested map named by the type's full name
        /// and the key. Next comes a string entry parsed with the type's TypeDescriptor converter,
        /// so "42" read as Int32 gives 42. It returns false only when neither a string entry nor a
        /// nested map exists. A null-marked entry gives a null value with success.
        /// </summary>
        private static bool GetValueFromMap(HsbMap map, Assembly callingAssembly, bool onlyUseThisAssembly, string mapKey, Type valueType, out object value)
        {
            value = null;
            if (map == null || callingAssembly == null || mapKey == null || valueType == null)
                return false;

            //This gets typesafe keys only, and we will inspect the valuetype as
            //the value of the validtype so we need to get the type from a string 
            //and get the index of the key entry.
            int keyIndex;
            value = map.Get(valueType, mapKey, out keyIndex);

            if (value == null)
            {
                // Only class types try the nested map here; value types go straight to the string
                // path.
                if (valueType.IsClass)
                {
                    var hsbMap = map.GetNamedMap(valueType.FullName, mapKey);
                    if (hsbMap != null)
                    {
                        value = FromMap(hsbMap, callingAssembly, false, onlyUseThisAssembly);
                        return true;
                    }
                }

                if (value == null)
                {
                    // The sentinel is passed as the default, so getting it back means no string
                    // entry exists under mapKey. This tells absence apart from a stored empty or
                    // null string.
                    var notFoundConstant = "/|%^@*(&!~`[(notfound";
                    string prop = map.Get<string>(mapKey, notFoundConstant, out keyIndex);
                    if (prop == notFoundConstant)
                    {
                        var hsbMap = map.GetNamedMap(valueType.FullName, mapKey);
                        if (hsbMap != null)
                        {
                            value = FromMap(hsbMap, callingAssembly, false, onlyUseThisAssembly);
                            return true;
                        }

                        if (value == null)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // keyIndex -1 means the entry was not located, so the null marker is
                        // checked only for a real position.
                        if (keyIndex != -1 && map.GetMapEntry(keyIndex).IsNull())
                        {
                            value = null;
                            return true;
                        }

                        var converter = TypeDescriptor.GetConverter(valueType);

                        // A conversion exception is not caught here and reaches the caller.
                        value = converter.ConvertFromString(prop);
                        return true;
                    }
                }
            }


            // Reached only after the typed read succeeded; keyIndex comes from that read.
            if (map.GetMapEntry(keyIndex).IsNull())
            {
                value = null;
                return true;
            }

            return true;
        }


        /// <summary>
        /// Items start at entry index 2 because the first two entries hold type information and the
        /// object id. "TypeInfo" gives one item type for all items. "MultipleTypeInfo" gives a
        /// colon-separated list with one type name per item, where "null" marks a null item. Arrays
        /// are filled by index, other collections through Add, Push or Enqueue, tried in that
        /// order.
        /// </summary>
        private static void FillCollection(HsbMap map, Assembly callingAssembly, object instance, bool initiator, bool onlyUseThisAssembly)
        {
            if (map == null || instance == null)
                return;

            var instanceType = instance.GetType();

            if (instanceType.GetInterface("IEnumerable") == null)
                return;

            bool isArray = instanceType.IsArray;
            bool isList = false;
            MethodInfo addMethod = null;

            if (!isArray)
            {
                addMethod = instanceType.GetMethod("Add");
                if (addMethod == null)
                {
                    addMethod = instanceType.GetMethod("Push");
                    // isList is set only when Push is used; those collections are filled from the
                    // last entry back to the first, so the first serialized item is pushed last
                    // and ends on top.
                    isList = addMethod != null;
                    if (addMethod == null)
                    {
                        addMethod = instanceType.GetMethod("Enqueue");
                        if (addMethod == null)
                        {
                            LogHelper.Log.Warn("Collection not supported:" + instanceType.Name);
                            return;
                        }
                    }
                }
            }

            bool serializedWithTypeInfo = true;
            var typeInfo = map.Get("TypeInfo", string.Empty);

            if (string.IsNullOrEmpty(typeInfo))
            {
                typeInfo = map.Get("MultipleTypeInfo", string.Empty);
                serializedWithTypeInfo = false;
            }
            if (string.IsNullOrEmpty(typeInfo))
            {
                LogHelper.Log.Warn("Uknown collection format, typeInfo is misssing.");
                return;
            }

            IList<string> fullTypeNames;

            if (serializedWithTypeInfo)
            {
                fullTypeNames = new string[] { typeInfo };
            }
            else
                fullTypeNames = typeInfo.Split(':');

            if (fullTypeNames == null)
            {
                LogHelper.Log.Warn("typeInfo.Split(':') retuned null;");
                return;
            }

            Type collectionItemsType = null;
            if (serializedWithTypeInfo)
                collectionItemsType = ObjectFactory.CreateType(fullTypeNames[0]);

            int collection_total_items_count = map.Count;
            int collection_items_count = map.Count - 2;

            // The type list must match the item count: with 5 entries, "A:B:C" is accepted and
            // "A:B" is rejected.
            if (!serializedWithTypeInfo & (fullTypeNames.Count() != (collection_total_items_count - 2)))
            {
                LogHelper.Log.Warn("fullTypeNames.Count is different from collection item count. Uknown format");
                return;
            }

            // With 5 entries the loop visits indices 2, 3, 4, or 4, 3, 2 for Push; type_info_index
            // is then 0 to 2, used both as the type list index and the array slot.
            int entry_i_inc = isList ? -1 : 1;
            for (int entry_i = isList ? collection_total_items_count - 1 : 2; isList ? entry_i >= 2 : entry_i < collection_total_items_count; entry_i += entry_i_inc)
            {
                HsbMapEntry current_entry = map.GetMapEntry(entry_i);

                int type_info_index = entry_i - 2;

                // Strings and nested maps may need converting to the hinted type; any other
                // primitive is read below with its own runtime type.
                if (current_entry.Value.GetType() == typeof(string) || current_entry.Value.GetType() == typeof(HsbMap))
                {
                    Type hint_typeOfCurrentEntry = null;
                    if (serializedWithTypeInfo)
                    {
                        if (collectionItemsType == null)
                        {
                            LogHelper.Log.Warn("CollectionItemsType is null unknown format.");
                            continue;
                        }
                        hint_typeOfCurrentEntry = collectionItemsType;
                    }
                    else
                    {
                        if (fullTypeNames[type_info_index] == "null")
                        {
                            AddValueToCollection(instance, instanceType, isArray, addMethod, collection_items_count, type_info_index, null);
                            continue;
                        }
                        hint_typeOfCurrentEntry = ObjectFactory.CreateType(fullTypeNames[type_info_index]);
                    }

                    // A hint that differs from the stored type triggers conversion. A nested map
                    // goes through a recursive FromMap; a string such as "42" hinted as Int32 goes
                    // through GetValueFromMap. A string hinted as string falls through to the
                    // plain read below.
                    if (hint_typeOfCurrentEntry != current_entry.Value.GetType())
                    {
                        object collectionItem = null;
                        if (current_entry.GetMapPrimitiveType == ValidTypes.HsbMap)
                        {
                            collectionItem = FromMap(map.GetMap(entry_i), callingAssembly, false, onlyUseThisAssembly);
                        }
                        else if (!GetValueFromMap(map, callingAssembly, onlyUseThisAssembly, current_entry.Key, hint_typeOfCurrentEntry, out collectionItem))
                        {
                            continue;
                        }

                        AddValueToCollection(instance, instanceType, isArray, addMethod, collection_items_count, type_info_index, collectionItem);
                        continue;
                    }
                }
                if (GetValueFromMap(map, callingAssembly, onlyUseThisAssembly, current_entry.Key, current_entry.Value.GetType(), out object collectionItem2))
                {
                    AddValueToCollection(instance, instanceType, isArray, addMethod, collection_items_count, type_info_index, collectionItem2);
                }
            }
        }

        /// <summary>
        /// Dictionaries are filled by reading Key and Value from the item, a KeyValuePair built by
        /// CreateInstance, and passing both to the two-argument Add. Other non-array collections
        /// get the item through their single-argument method. For arrays, the value is written
        /// through the one indexer property ObjectMetaData reports, at arrayIndex; with no indexer
        /// or more than one, nothing is written.
        /// </summary>
        private static void AddValueToCollection(object instance, Type collectionType, bool isArray, MethodInfo mi, int collectionLength, int arrayIndex, object value)
        {
            if (instance == null || collectionType == null) return;

            if (!isArray)
            {
                if (mi == null)
                {
                    LogHelper.Log.Error("Method Info is null");
                }

                if (collectionType.GetInterface("IDictionary") != null)
                {
                    if (GetKeyAndValueFromDictionaryEntry(value, out object dictionaryEntryKey, out object dictionaryEntryValue))
                    {
                        mi.Invoke(instance, new object[] { dictionaryEntryKey, dictionaryEntryValue });
                    }
                    else
                        LogHelper.Log.Warn("Got a valid key from dictionary entry.");
                }
                else
                    mi.Invoke(instance, new object[] { value });
            }
            else
            {
                if (collectionLength < 0)
                {
                    LogHelper.Log.Error("CollectionLength < 0");
                    return;
                }

                var propInfos = ObjectMetaData.FindProperties(collectionType).Where(pi => pi.GetIndexParameters().Length != 0);
                if (propInfos != null && propInfos.Count() == 1)
                {
                    var indexProp = propInfos.ElementAt(0);
                    if (indexProp == null)
                        return;
                    indexProp.SetValue(instance, value, new object[] { arrayIndex });
                }
            }
        }

        /// <summary>
        /// Reads the Key and Value properties by reflection on the item's runtime type. It returns
        /// false for a null item, a missing property or a null key; a null value is allowed.
        /// </summary>
        private static bool GetKeyAndValueFromDictionaryEntry(object value, out object dictionaryEntryKey, out object dictionaryEntryValue)
        {
            dictionaryEntryKey = null;
            dictionaryEntryValue = null;

            if (value == null)
                return false;

            var dictEntryType = value.GetType();

            var dictionaryEntryKeyPI = ObjectMetaData.FindPropertyInfo(dictEntryType, "Key");
            if (dictionaryEntryKeyPI == null)
                return false;

            dictionaryEntryKey = dictionaryEntryKeyPI.GetValue(value, null);
            if (dictionaryEntryKey == null)
                return false;

            var dictionaryEntryValuePI = ObjectMetaData.FindPropertyInfo(dictEntryType, "Value");
            if (dictionaryEntryValuePI == null)
                return false;

            dictionaryEntryValue = dictionaryEntryValuePI.GetValue(value, null);

            return true;
        }
    }
}
