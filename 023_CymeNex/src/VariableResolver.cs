/*
 * Resolves a variable name, first through an optional global object resolver and then by walking
 * its dotted path through the context object. Each step of the walk tries in turn the member
 * object resolver, a public property found by reflection, a dictionary entry and a map path,
 * recursing on the rest of the name. Doubles read from properties become length-typed
 * UnitTypedDouble values, and GetObjectFromValue wraps or unwraps the final value according to
 * PrepareValueForFormatting. Property lookups, hits and misses alike, are cached in static
 * dictionaries shared by every instance.
 */
using garviNix;
using lordaLio.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CymeNex
{
    public class VariableResolver : IVariableResolver
    {
        /// <summary>
        /// Keyed by full type name, a dot and the upper-cased member name, so later lookups of the
        /// same type and name skip reflection.
        /// </summary>
        private static Dictionary<string, PropertyInfo> properties = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Records names with no matching property, so misses are not searched for again.
        /// </summary>
        private static Dictionary<string, string> notProperties = new Dictionary<string, String>(StringComparer.OrdinalIgnoreCase);

        public IObjectResolver MemberObjectResolver { get; set; }
        public IObjectResolver GlobalObjectResolver { get; set; }
        public bool PrepareValueForFormatting { get; set; }
        
        public VariableResolver()
        {
            PrepareValueForFormatting = true;
            MemberObjectResolver = null;
            GlobalObjectResolver = null;
        }

        public bool TryGetValue(string variableName, out object value, object context = null)
        {
            value = null;
            // The global resolver sees the full name, any m. prefix included, and takes priority
            // over the context object.
            if (GlobalObjectResolver?.TryGetValue(variableName, out value) ?? false)
            {
                value = GetObjectFromValue(value);
                return true;
            }

            var actualVariableName = variableName;
            // An m. prefix in any case is dropped, so m.Width and Width walk the same path.
            if (variableName.StartsWith("m.", StringComparison.CurrentCultureIgnoreCase))
            {
                actualVariableName = variableName.Substring(2);
            }

            // A null context counts as found with a null value, so any name not taken by the
            // global resolver resolves to null.
            var found = TryGetMemberVariable(context, actualVariableName, out value);
            if (found)
            {
                value = GetObjectFromValue(value);
            }

            return found;
        }

        /// <summary>
        /// With formatting on, a plain double becomes a length-typed UnitTypedDouble; with it off,
        /// a UnitTypedDouble is unwrapped to its double. Everything else, and null, is returned
        /// unchanged.
        /// </summary>
        private object GetObjectFromValue(object varValue)
        {
            if (varValue == null) return null;

            if (this.PrepareValueForFormatting)
            {                
                if (varValue is Double)
                {
                    return new UnitTypedDouble((double) varValue, UnitType.Length);
                }
            }
            else
            {
                if (varValue is UnitTypedDouble)
                {
                    return ((UnitTypedDouble)varValue).Value;
                }
            }
            
            return varValue;
        }

        /// <summary>
        /// Walks one dotted segment per call. Null, a number, a string or an enum ends the walk
        /// with success whatever is left of the name: for a string property Name, Name.Length
        /// yields that string.
        /// </summary>
        private bool TryGetMemberVariable(object source, string variable, out object value)
        {
            if (source == null)
            {
                value = null;
                return true;
            }

            if (source is UnitTypedDouble)
            {
                value = source;
                return true;
            }

            if (source is Double)
            {
                value = source;
                return true;
            }

            if ((source is string) || (source.GetType().IsEnum))
            {
                value = source.ToString();
                return true;
            }

            // Splits into the first segment and the untouched rest: A.B.C gives A and B.C.
            var arrDotSplit = variable.Split(new char[] { '.' }, 2);
            var left = arrDotSplit.Length > 0 ? arrDotSplit[0] : "";
            var leftRight = arrDotSplit.Length == 2 ? arrDotSplit[1] : "";


            object objRes;
            if (MemberObjectResolver != null)
            {                
                objRes = null;
                // The member object resolver is asked for the whole remaining name, and a non-null
                // answer continues the walk on the part after the first dot.
                MemberObjectResolver.TryGetValue(variable, out objRes);
                if (objRes != null)
                {                                        
                    return TryGetMemberVariable(objRes, leftRight, out value);
                }
            }

            // An empty name means the walk has arrived, so the object itself is the value.
            if (string.IsNullOrEmpty(variable))
            {
                value = source;
                return true;
            }

            value = null;

            // A found property returns its value or recurses on the rest, so a null property value
            // still counts as found.
            if (TryGetReflectionProperty(left, source, out objRes))
            {
                if (leftRight.Length > 0)
                {
                    return TryGetMemberVariable(objRes, leftRight, out value);
                }
                value = objRes;
                return true;
            }           
                        

            IDictionary idRes = source as IDictionary;
            if (idRes != null)
            {
                objRes = null;
                try
                {
                    // Indexing errors are swallowed, and a null or missing entry falls through to
                    // the map check.
                    objRes = idRes[left];
                }
                catch (Exception) { }

                if (objRes != null)
                {
                    return TryGetMemberVariable(objRes, leftRight, out value);
                }
            }

            var map = source as HsbMap;
            
            if (map != null && TryGetMapValue(variable, map, out value))
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Splits the name at its last dot: a.b.c looks up key c in the map at path a.b. When
        /// ContainsKey&lt;double&gt; reports a double, the value is built from GetDouble with the
        /// unit type it returns; any other key is read by path. A missing map, empty key or null
        /// value gives false.
        /// </summary>
        private static bool TryGetMapValue(string variable, HsbMap map, out object value)
        {
            value = null;
            if (map == null || string.IsNullOrEmpty(variable))
            {
                return false;
            }

            var workingMap = map;
            var workingVariableName = variable;
            
            var lastDotIndex = variable.LastIndexOf('.');
            if (lastDotIndex >= 0)
            {
                var pathToWorkingMap = variable.Substring(0, lastDotIndex);
                workingMap = map.GetValueAtPath(pathToWorkingMap) as HsbMap;

                workingVariableName = variable.Substring(lastDotIndex + 1);
            }

            if (workingMap == null || string.IsNullOrEmpty(workingVariableName))
            {
                return false;
            }
            
            bool isDouble;
            if (workingMap.ContainsKey<double>(workingVariableName, out isDouble) && isDouble)
            {
                UnitType ut; 
                value = new UnitTypedDouble(workingMap.GetDouble(workingVariableName, out ut), ut);
            }
            else
            {
                value = workingMap.GetValueAtPath(workingVariableName);
            }
            
            return value != null;
        }
        
        /// <summary>
        /// Matches a public property by name, ignoring case; the cache key upper-cases the name so
        /// width and Width share one entry. A double property value is wrapped as a length-typed
        /// UnitTypedDouble.
        /// </summary>
        private static bool TryGetReflectionProperty(string memberName, object sourceObject, out object value)
        {
            value = null;
            var sourceType = sourceObject.GetType();
            var fqName = string.Format("{0}.{1}", sourceType.FullName, memberName.ToUpper());

            if (notProperties.ContainsKey(fqName))
            {
                return false;
            }

            PropertyInfo pi;
            if (!properties.TryGetValue(fqName, out pi))
            {
                pi = sourceType.GetProperties().FirstOrDefault(p => p.Name.Equals(memberName, StringComparison.CurrentCultureIgnoreCase));
                if (pi == null)
                {
                    notProperties.Add(fqName, fqName);
                    return false;
                }
                else
                {
                    properties.Add(fqName, pi);
                }
            }
            
            var retVal = pi.GetValue(sourceObject, null);
            value = retVal is Double ? new UnitTypedDouble((double)retVal, UnitType.Length) : retVal;

            return true;
        }
    }
}
