/*
 * Decides which CLR types can live in a map entry by matching type names against the ValidTypes
 * enum names, with three aliases: Handle accepts String, Int32 accepts Boolean and String accepts
 * Byte[]. The static constructor builds the name array and the list of valid kinds once.
 * IsTypeSupported(Type) caches each answer per type in a dictionary. ItemEditableCheck uses the
 * same name rules to decide whether a value of one type may take the place of another.
 */
using System;
using System.Collections.Generic;

namespace lordaLio.Collections.Tools
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Validates the type of the hsb map entry.
    /// </summary>
    internal sealed class HsbMapEntryValidator
    {
        #region Fields
        /// <summary>
        /// The type separator
        /// </summary>
        const string typeSeparator = ";";
        /// <summary>
        /// The _names of the valid types
        /// </summary>
        private static string[] namesOfTheValidTypes = null;
        /// <summary>
        /// The _valid types
        /// </summary>
        private static List<ValidTypes> validTypes;

        /// <summary>
        /// The names are computed once so each IsTypeSupported call compares strings without
        /// calling ToString again.
        /// </summary>
        private static string validTypesHandleStringRep;
        private static string stringTypeName;

        private static string validTypesInt32StringRep;
        private static string boolTypeName;

        private static string byteArrayTypeName;
        private static string validTypesStringStringRep;
        #endregion

        static HsbMapEntryValidator()
        {
            validTypesHandleStringRep = ValidTypes.Handle.ToString();
            stringTypeName = typeof(string).Name;

            validTypesInt32StringRep = ValidTypes.Int32.ToString();
            boolTypeName = typeof(bool).Name;

            byteArrayTypeName = typeof(byte[]).Name;
            validTypesStringStringRep = ValidTypes.String.ToString();

            // Set here because the field is declared further down without an initializer.
            isTypeSupportedCash = new Dictionary<Type, bool>();

            #region Filling validTypes Method relayed lists - both validTypes and namesOfTheValidTypes
            // Joining with the separator and then trimming and splitting gives back the same enum
            // names in order, Null included.
            List<string> arrayOfvalidTypeNames = new List<string>(Enum.GetNames(typeof(ValidTypes)));
            StringBuilder sb = new StringBuilder();
            foreach (string item in arrayOfvalidTypeNames)
            {
                sb.Append(item);
                sb.Append(typeSeparator);
            }
            // Update all valid types separated by semicolons
            namesOfTheValidTypes = sb.ToString().TrimEnd(typeSeparator.ToCharArray()).Split(typeSeparator.ToCharArray());//Used for XMLMaps

            validTypes = new List<ValidTypes>();
            // Null marks no value: it has no entry kind and no type formatter.
            foreach (ValidTypes item in Enum.GetValues(typeof(ValidTypes)))
                if (item != ValidTypes.Null)
                    validTypes.Add(item);
            #endregion
        }

        internal static string[] GetNamesOfTheValidTypes
        {
            get { return HsbMapEntryValidator.namesOfTheValidTypes; }
        }

        internal static List<ValidTypes> GetValidTypes
        {
            get { return HsbMapEntryValidator.validTypes; }
        }

        #region Methods
        internal static bool ItemEditableCheck(object source, object target)
        {
            return ItemEditableCheck(source, target, true);
        }

        /// <summary>
        /// Null on either side gives false; identical runtime types give true; otherwise some valid
        /// type name must accept both names. For a bool source and an int target, Int32 matches
        /// "Int32" by name and "Boolean" by alias, so the result is true.
        /// </summary>
        internal static bool ItemEditableCheck(object source, object target, bool throwException)
        {
            if (source == null || target == null)
            {
                return false;
            }

            Type targetType = target.GetType();
            Type sourceType = source.GetType();

            if (sourceType == targetType)
            {
                return true;
            }

            string targetTypeName = targetType.Name;
            string[] namesOfTheValidTypes = GetNamesOfTheValidTypes;
            string sourceTypeName = sourceType.Name;

            foreach (string item in namesOfTheValidTypes)
            {
                if (IsTypeSupported(targetTypeName, item) && IsTypeSupported(sourceTypeName, item))
                {
                    return true;
                }
            }
            return false;
        }

        internal static bool IsTypeSupported(Type targetType, ValidTypes mapPrimitiveType)
        {
            return IsTypeSupported(targetType.Name, mapPrimitiveType);
        }

        internal static bool IsTypeSupported(string TargetTypeName, ValidTypes mapPrimitiveType)
        {
            return IsTypeSupported(TargetTypeName, mapPrimitiveType.ToString());
        }

        /// <summary>
        /// For example ("Boolean", "Int32") and ("Byte[]", "String") are true, while ("Int32",
        /// "Boolean") is false because each alias works in one direction only.
        /// </summary>
        internal static bool IsTypeSupported(string TargetTypeName, string mapPrimitiveTypeName)
        {
            if ((mapPrimitiveTypeName == TargetTypeName )
                || ((mapPrimitiveTypeName == validTypesHandleStringRep)
                                        && (TargetTypeName == HsbMapEntryValidator.stringTypeName))
                || ((mapPrimitiveTypeName == validTypesInt32StringRep)
                                    && (TargetTypeName == HsbMapEntryValidator.boolTypeName))
                || ((mapPrimitiveTypeName == validTypesStringStringRep)
                                    && (TargetTypeName == HsbMapEntryValidator.byteArrayTypeName)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Exact name match only, with no aliases: bool gives null, and Handle, Key, Unit and Null
        /// are never returned. Matching uses the simple name, so a type called Point3d in any
        /// namespace also maps.
        /// </summary>
        internal static ValidTypes? GetValidTypeStrict<T>()
        {
            string tName = typeof(T).Name;
            switch (tName)
            {
                case "String":
                    return ValidTypes.String;
                case "Int32":
                    return ValidTypes.Int32;
                case "Double":
                    return ValidTypes.Double;
                case "HsbMap":
                    return ValidTypes.HsbMap;
                case "PlaneProfile":
                    return ValidTypes.PlaneProfile;
                case "PLine":
                    return ValidTypes.PLine;
                case "Point3d":
                    return ValidTypes.Point3d;
                case "Vector3d":
                    return ValidTypes.Vector3d;
                case "Point3dCollection":
                    return ValidTypes.Point3dCollection;
                default:
                    return null;
            }
        }


        /// <summary>
        /// Filled by IsTypeSupported(Type); each type is stored once along with its answer.
        /// </summary>
        private static Dictionary<Type, bool> isTypeSupportedCash ;

        /// <summary>
        /// Is given type supported.
        /// </summary>
        /// <param name="type">Type to check.</param>
        /// <returns>True if ValidTypes enumeration supports type, false otherwise.</returns>
        public static bool IsTypeSupported(Type type)
        {
            // A null type is answered false without touching the cache.
            if (type == null)
            {
                return false;
            }
            if (isTypeSupportedCash.ContainsKey(type))
            {
                return isTypeSupportedCash[type];
            }

            // Tries each valid kind except Null. typeof(bool) matches at Int32 through the alias
            // and is cached as true; a type that matches none is cached as false.
            foreach (ValidTypes t in GetValidTypes)
            {
                if (IsTypeSupported(type, t))
                {
                    if (!isTypeSupportedCash.ContainsKey(type))
                    {
                        isTypeSupportedCash.Add(type, true);
                    }
                    return true;
                }
            }
            if (!isTypeSupportedCash.ContainsKey(type))
            {
                isTypeSupportedCash.Add(type, false);
            }
            return false;
        }
        #endregion
    }
}
