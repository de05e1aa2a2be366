using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace lordaLio.altaNo
{
    public static class ObjectMetaData
    {
        public static IEnumerable<string> FindPropertyNames(Type type)
        {
            return FindPropertyNames(type, GetAllFlags());
        }

        public static IEnumerable<string> FindPropertyNames(Type type, BindingFlags flags)
        {
            PropertyInfo[] properties = FindProperties(type, flags);
            if (properties == null)
                return new string[0] { };

            List<string> propertyNames = new List<string>();

            foreach (PropertyInfo prop in properties)
                propertyNames.Add(prop.Name);

            return propertyNames;
        }

        /// <summary>
        /// Find all public and non-public instance properties on object including inherited properties.
        /// </summary>
        /// <param name="type">The type object.</param>
        public static PropertyInfo[] FindProperties(Type type)
        {
            return FindProperties(type, GetAllFlags());
        }

       
        /// <summary>
        /// Returns the binding flags for all public and non-public instance members.
        /// </summary>
        static BindingFlags GetAllFlags()
        {
            return BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        }

        /// <summary>
        /// Find all properties matching the flags for an object including inherited properties.
        /// </summary>
        /// <param name="type">The type object.</param>
        public static PropertyInfo[] FindProperties(Type type, BindingFlags flags)
        {
            Collection<PropertyInfo> fields = new Collection<PropertyInfo>();
            FindProperties(fields, type, flags);
            return fields.ToArray();
        }

        static void FindProperties(ICollection<PropertyInfo> fields, Type type, BindingFlags flags)
        {
            // retrieve set of properties for type, not including
            // any inherited properties
            var properties = type.GetProperties(flags);
            foreach (var property in properties)
            {
                // GetProperties also returns inherited members; keeping only those declared on
                // this type stops one property being added once for each level of the hierarchy.
                if (property.DeclaringType == type)
                    fields.Add(property);
            }

            // if base has fields add them to list
            Type baseType = type.BaseType;
            // Walking base types adds private base properties, which the flags alone do not return
            // for a derived type. Entries are ordered from the most derived type to the base.
            if (baseType != null)
                FindProperties(fields, baseType, flags);
        }

        /// <summary>
        /// Finds all public and non-public instance fields on an object including inherited fields.
        /// </summary>
        /// <param name="type">The type object.</param>
        /// <returns>A list of fields on object including inherited fields.</returns>
        public static FieldInfo[] FindFields(Type type)
        {
            Collection<FieldInfo> fields = new Collection<FieldInfo>();
            FindFields(fields, type, GetAllFlags());
            return fields.ToArray();
        }

        static void FindFields(ICollection<FieldInfo> fields, Type type, BindingFlags flags)
        {
            // retrieve set of fields for type, not including
            // any inherited fields
            var typeFields = type.GetFields(flags);
            foreach (var field in typeFields)
            {
                // Same declared-only filter as for properties, so each field appears once and
                // private base fields are reached through the recursion.
                if (field.DeclaringType == type)
                    fields.Add(field);
            }

            // if base has fields add them to list
            Type baseType = type.BaseType;
            if (baseType != null)
                FindFields(fields, baseType, flags);
        }

        /// <summary>
        /// Find a PropertyInfo in the provided type and propertyName.
        /// This walks the inheritance tree to find the property if need be.
        /// </summary>
        /// <param name="type">The Type object to find the property on, also looks up inheritance chain.</param>
        /// <param name="propertyName">The name of the property to find.</param>
        /// <returns>Null if the type does not have a property with that name, otherwise return a PropertyInfo object with the specific property.</returns>
        public static PropertyInfo FindPropertyInfo(Type type, string propertyName)
        {
            return FindPropertyInfo(type, propertyName, GetAllFlags());
        }

        /// <summary>
        /// Returns null for a null type or an empty name. The property found on the nearest type
        /// wins over one with the same name further up the hierarchy.
        /// </summary>
        public static PropertyInfo FindPropertyInfo(Type type, string propertyName, BindingFlags flags)
        {
            if (type == null || string.IsNullOrEmpty(propertyName))
                return null;

            PropertyInfo propertyInfo = type.GetProperty(propertyName, flags);

            if (propertyInfo == null)
            {
                //This type does not have the property on it, check if there is an BaseType
                Type baseType = type.BaseType;

                if (baseType != null)
                {
                    //We have an basetype, call this method again on that type
                    return ObjectMetaData.FindPropertyInfo(baseType, propertyName);
                }
            }

            return propertyInfo;
        }
    }
}
