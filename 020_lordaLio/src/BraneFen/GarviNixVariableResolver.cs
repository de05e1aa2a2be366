/*
 * Resolves dotted variable names such as "Element.ElNum" or "Group.GroupName" to values by walking
 * an object graph one path segment at a time. TryGetValue first checks FormattingInfo variables
 * and then hands the rest to TryGetInternalVariable. TryGetInternalVariable tries, in a fixed
 * order, an optional outer resolver, cached reflection properties, maps, property sets, TSL
 * properties, fixed keywords per domain type and dictionaries, and recurses on the rest of the
 * path with each new context. Reflection lookups are cached in static collections shared by all
 * instances under one lock. Doubles found along the way are wrapped as UnitTypedDouble, with a
 * unit when one is known.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using lordaLio.Collections;
using lordaLio.Geometry;
using CymeNex;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Each step of a path resolves against the current context object, and the value it finds
    /// becomes the context for the remaining segments.
    /// </summary>
    internal class GarviNixVariableResolver : IVariableResolver
    {
        /// <summary>
        /// Optional outer resolver. At every recursion step it gets the first segment before any
        /// built-in lookup, and its result becomes the new context. It may be null.
        /// </summary>
        private readonly IVariableResolver variableResolver;
        /// <summary>
        /// Positive reflection cache keyed by the type's full name plus "." plus the upper-cased
        /// member name, for example "Ns.Beam.WIDTH". It is static, so every resolver instance
        /// shares it.
        /// </summary>
        private static readonly Dictionary<string, PropertyInfo> properties = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Negative cache that uses the same key format. It records type and member pairs that have
        /// no public property, so the type's properties are not scanned again for them.
        /// </summary>
        private static readonly HashSet<string> notProperties = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Guards both static caches, because lookups can run on several instances and threads at
        /// once.
        /// </summary>
        private static readonly object cacheLock = new object();

        /// <summary>
        /// Passing no resolver leaves only the built-in lookups in play.
        /// </summary>
        public GarviNixVariableResolver(IVariableResolver variableResolver = null)
        {
            this.variableResolver = variableResolver;
        }

        /// <summary>
        /// The context is the root object the path starts from. A null context resolves to true
        /// with a null value. Any double result is wrapped as a UnitTypedDouble that carries no
        /// unit.
        /// </summary>
        public bool TryGetValue(string variableName, out object value, object context = null)
        {
            // FormattingInfo variables take precedence over the context object, and their value is
            // always returned as a string.
            var formattingInfoVariable = FormattingInfo.GetVariable(variableName);
            if(formattingInfoVariable != null)
            {
                value = formattingInfoVariable.ToString();
                
                return true;
            }

            // The outer resolver is threaded through the whole recursion so that it can intercept
            // every path segment, not only the first.
            var result = TryGetInternalVariable(variableName, context, out value, variableResolver);

            // Only a raw double is rewrapped. Values that are already UnitTypedDouble, as well as
            // strings and lists, pass through unchanged.
            if(result)
            {
                double doubleValue;
                if(value is double)
                {
                    doubleValue = (double)value;
                    value = new UnitTypedDouble(doubleValue);
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves "Set.Key.Sub" by splitting at the first dot only. The set name must exist on
        /// the entity, and the remainder is then looked up inside that set's map.
        /// </summary>
        private static bool TryResolvePropertySet(string variable, Entity sourceObject, out object value)
        {
            value = null;

            // The split limit of 2 keeps any further dots in the second part, so nested map paths
            // reach TryGetMapValue intact.
            var pc = variable.Split(new[] { '.' }, 2);
            if(pc.Length < 2)
            {
                return false;
            }

            var ps = pc[0];
            var cv = pc[1];

            if(!sourceObject.ContainsPropertySet(ps))
            {
                return false;
            }

            HsbMap map = sourceObject.GetPropertySet(ps);

            return TryGetMapValue(cv, map, out value);
        }

        /// <summary>
        /// Works the same way as TryResolvePropertySet, but for named sub-maps on an IMapX.
        /// "MapName.a.b" opens the sub-map "MapName" and resolves "a.b" inside it.
        /// </summary>
        private static bool TryResolveMapX(string variable, IMapX sourceObject, out object value)
        {
            value = null;

            var mapNameSplit = variable.Split(new[] { '.' }, 2);
            if(mapNameSplit.Length < 2)
            {
                return false;
            }

            var mapName = mapNameSplit[0];
            var childVariable = mapNameSplit[1];

            if(!sourceObject.ContainsMapX(mapName))
            {
                return false;
            }

            HsbMap map = sourceObject.SubMapX(mapName);

            return TryGetMapValue(childVariable, map, out value);
        }

        /// <summary>
        /// Reads a value from a map given a dotted path. All segments before the last dot select a
        /// nested map, and the last segment is the key. A missing map, a missing key or a null
        /// value gives false.
        /// </summary>
        private static bool TryGetMapValue(string variable, HsbMap map, out object value)
        {
            value = null;

            // An empty name cannot address a key, so the lookup fails instead of returning the
            // whole map.
            if(map == null || String.IsNullOrEmpty(variable))
            {
                return false;
            }

            var realMap = map;
            var realKey = variable;

            // Split the variable into path and key
            // In a variable in the form of a.b.c, create a.b and c
            var realMapPathSplit = variable.LastIndexOf('.');

            // No dot means the key belongs to the given map itself. Otherwise, for "a.b.c", the
            // map found at path "a.b" is used with key "c".
            if(realMapPathSplit >= 0)
            {
                var realMapPath = variable.Substring(0, realMapPathSplit);
                // If the intermediate path leads to something other than a map, the as-cast yields
                // null and the check below returns false.
                realMap = map.GetValueAtPath(realMapPath) as HsbMap;

                realKey = variable.Substring(realMapPathSplit + 1);
            }

            // A trailing dot, as in "a.b.", leaves an empty key and is rejected here.
            if(realMap == null || String.IsNullOrEmpty(realKey))
            {
                return false;
            }

            UnitType unitType = default(UnitType);
            bool stored;

            // A double stored in the map is read together with its stored unit type, so the unit
            // survives into the UnitTypedDouble.
            if(realMap.ContainsKey<double>(realKey, out stored) && stored)
            {
                value = new UnitTypedDouble(realMap.GetDouble(realKey, out unitType), unitType);
            }
            else
            {
                // Values that are not doubles are fetched by path on the final map, using the
                // single key segment.
                value = realMap.GetValueAtPath(realKey);
            }

            // A null value counts as not found, so the caller moves on to its next lookup
            // strategy.
            if(value == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A plain name without a dot is looked up among the TSL instance's properties first. A
        /// dotted name, or a name with no matching property, falls through to the instance map.
        /// </summary>
        private static bool TryGetTslValue(string variable, TslInstance tsl, out object value)
        {
            value = null;

            if(!variable.Contains(".") && tsl.Properties.Contains(variable))
            {
                var tslProperty = tsl.Properties[variable];
                if(tslProperty != null)
                {
                    // A double property keeps its own unit type. Other property kinds return their
                    // raw Value.
                    if(tslProperty is TslDoubleProperty tslDoubleProperty)
                    {
                        value = new UnitTypedDouble((double)tslDoubleProperty.Value, tslDoubleProperty.UnitType);
                    }
                    else
                    {
                        value = tslProperty.Value;
                    }

                    return true;
                }
            }

            // With no map on the instance, the lookup simply fails.
            return tsl.Map != null && TryGetMapValue(variable, tsl.Map, out value);
        }

        /// <summary>
        /// Finds a public instance property whose name matches memberName case-insensitively, and
        /// reads it from sourceObject. The PropertyInfo, or the fact that none exists, is cached
        /// per runtime type.
        /// </summary>
        private static bool TryGetReflectionProperty(string memberName, object sourceObject, out object value)
        {
            value = null;

            var t = sourceObject.GetType();

            PropertyInfo propInfo;
            // The whole check, scan and store sequence runs under the lock so that a concurrent
            // call cannot read either collection while the other is being modified.
            lock(cacheLock)
            {
                // A miss recorded earlier returns immediately, without scanning the type's
                // properties.
                if(notProperties.Contains($"{t.FullName}.{memberName.ToUpper()}"))
                {
                    return false;
                }

                if(!properties.TryGetValue($"{t.FullName}.{memberName.ToUpper()}", out propInfo))
                {
                    // Matching uses the current culture and ignores case. If several properties
                    // match, the first one returned by GetProperties wins.
                    propInfo = t.GetProperties().FirstOrDefault(p => p.Name.Equals(memberName, StringComparison.CurrentCultureIgnoreCase));
                    if(propInfo == null)
                    {
                        // The miss is recorded before returning, so later lookups of the same name
                        // on this type stop at the negative-cache check.
                        notProperties.Add($"{t.FullName}.{memberName.ToUpper()}");
                        return false;
                    }

                    properties[$"{t.FullName}.{memberName.ToUpper()}"] = propInfo;
                }
            }

            // The property is read outside the lock, so a slow getter does not block other
            // lookups.
            var val = propInfo.GetValue(sourceObject, null);

            // A double property is wrapped with the unit that GarviNix reports for that property.
            // Other values pass through unchanged.
            value = val is double ? new UnitTypedDouble((double)val, GarviNix.UnitType(propInfo)) : val;

            return true;
        }

        /// <summary>
        /// Core recursive walk. Each call either ends at a terminal value or consumes the first
        /// segment of variable and recurses with the remainder. An empty remainder returns the
        /// context itself, which ends the path. Lookups are tried in a fixed order, and the first
        /// success wins.
        /// </summary>
        private static bool TryGetInternalVariable(string variable, object sourceObject, out object value, IVariableResolver variableResolver)
        {
            // A null context means an earlier segment resolved to null. This counts as success
            // with a null value, so a path such as "A.B" on a null A yields true and null.
            if(sourceObject == null)
            {
                value = null;
                return true;
            }

            // Terminal values end the walk. Any remaining path segments are ignored for them.
            if(sourceObject is UnitTypedDouble)
            {
                value = sourceObject;
                return true;
            }

            if(sourceObject is double d)
            {
                value = new UnitTypedDouble(d);
                return true;
            }

            // Strings and enums resolve to their text, so any further segments are ignored.
            if(sourceObject is string || sourceObject.GetType().IsEnum)
            {
                value = sourceObject.ToString();
                return true;
            }

            // "A.B.C" gives the head "A" and the remainder "B.C". A name without a dot gives an
            // empty remainder.
            var split = variable.Split(new[] { '.' }, 2);

            var theVariable = split.Length > 0 ? split[0] : "";
            var remainingVariable = split.Length == 2 ? split[1] : "";

            // The outer resolver receives only the head, with the current object as its context.
            // If it succeeds, the rest of the path is resolved against the value it produced.
            if(variableResolver != null && variableResolver.TryGetValue(theVariable, out object newContext, sourceObject))
            {
                return TryGetInternalVariable(remainingVariable, newContext, out value, variableResolver);
            }

            // An empty name selects the current object. This is how recursion ends after the last
            // segment has been consumed.
            if(String.IsNullOrEmpty(variable))
            {
                value = sourceObject;
                return true;
            }

            value = null;


            object reflectionValue;
            // Reflection runs before every keyword switch below. A public property whose name
            // matches a keyword, such as a property called ElNum, therefore shadows that keyword.
            if(TryGetReflectionProperty(theVariable, sourceObject, out reflectionValue))
            {
                // A remaining path means the property's value becomes the context for the next
                // segment.
                if(remainingVariable.Length > 0)
                {
                    return TryGetInternalVariable(remainingVariable, reflectionValue, out value, variableResolver);
                }

                value = reflectionValue;
                return true;
            }

            // The map and property-set lookups receive the full dotted name, because they do their
            // own splitting.
            if(sourceObject is IMapX mxSourceObject && TryResolveMapX(variable, mxSourceObject, out object mxValue))
            {
                value = mxValue;
                return true;
            }

            if(sourceObject is Entity entity && TryResolvePropertySet(variable, entity, out object psValue))
            {
                value = psValue;
                return true;
            }

            if(sourceObject is HsbMap)
            {
                HsbMap map = sourceObject as HsbMap;
                if(TryGetMapValue(variable, map, out object mapValue))
                {
                    value = mapValue;
                    return true;
                }
            }

            var upperCase = variable.ToUpper();

            // TSL properties are tried with the full variable name before the keyword switches,
            // which compare against the upper-cased name.
            if(sourceObject is TslInstance)
            {
                TslInstance tsl = sourceObject as TslInstance;
                if(TryGetTslValue(variable, tsl, out object tslValue))
                {
                    value = tslValue;
                    return true;
                }
            }

            // Single element references answer only the element-number keywords. Other names fall
            // through to the later checks.
            if(sourceObject is SingleElementRef)
            {
                var singleElementRef = sourceObject as SingleElementRef;

                switch(upperCase)
                {
                    case "ELEMENTNUMBER":
                    case "ELNUM":
                        value = singleElementRef.Number;
                        return true;
                }
            }

            // Element keywords are matched exactly on the upper-cased name. For example, "elnum"
            // becomes "ELNUM" and returns el.Number.
            if(sourceObject is Element)
            {
                Element el = sourceObject as Element;
                switch(upperCase)
                {
                    case "ELEMENTDEFINITION":
                        value = el.Definition;
                        return true;
                    case "ELEMENTNUMBER":
                    case "ELNUM":
                        value = el.Number;
                        return true;
                    // For a plain element, the single-wall keywords return the element's own
                    // number. For an ElementMulti the break lets the ElementMulti block below
                    // compute the list instead.
                    case "SINGLEWALLS":
                    case "SW":
                    case "REVERSESINGLEWALLS":
                    case "RSW":
                        if(!(sourceObject is ElementMulti))
                        {
                            // Treat Element (non multi element) common single elements case
                            value = el.Number;
                            return true;
                        }
                        break;
                    case "ELEMENTTYPE":
                    case "ELTYPE":
                        value = el.Code;
                        return true;
                    case "ELEMENTLENGTH":
                    case "EL":
                        // Length and height are rounded to whole units, with midpoint values
                        // rounded away from zero. For example, 2400.5 becomes 2401 and -0.5
                        // becomes -1.
                        value = new UnitTypedDouble(Math.Round(GarviNix.Length(el), MidpointRounding.AwayFromZero));
                        return true;
                    case "ELEMENTHEIGHT":
                    case "EH":
                        value = new UnitTypedDouble(Math.Round(GarviNix.Height(el), MidpointRounding.AwayFromZero));
                        return true;
                }
            }

            // ElementMulti derives from Element, so a multi element reaches this point only when
            // the Element switch above did not return.
            if(sourceObject is ElementMulti el1)
            {
                switch(upperCase)
                {
                    case "SINGLEWALLS":
                    case "SW":
                    case "REVERSESINGLEWALLS":
                    case "RSW":
                        var wcs = el1.CoordSys;
                        // Each single element is ordered by its origin projected onto the multi
                        // element's X axis, relative to the multi element's origin. Origins at
                        // offsets 0, 2400 and 1200 give the order 0, 1200, 2400.
                        var elems = el1.SingleElements
                            .Select(e => new { e, pos = el1.CoordSys.VecX.DotProduct(e.CoordSys.PtOrg - wcs.PtOrg) })
                            .OrderBy(a => a.pos)
                            .Select(a => a.e.Number)
                            .ToList();
                        // The reverse variants list the same numbers from the far end of the X
                        // axis.
                        if(upperCase == "REVERSESINGLEWALLS" || upperCase == "RSW")
                        {
                            elems.Reverse();
                        }
                        // A multi element with no single elements still yields a one-item list
                        // that holds its own number, so callers always receive a list.
                        if(elems.Count == 0)
                        {
                            value = new List<string> { el1.Number };
                        }
                        else
                        {
                            value = elems;
                        }

                        return true;
                }
            }

            if(sourceObject is Group)
            {
                Group gr = sourceObject as Group;
                if(gr == null)
                {
                    return false;
                }

                // The name parts are fetched before the switch. The level keywords index them by
                // position.
                var parts = gr.GetParts();

                switch(upperCase)
                {
                    case "GROUPNAME":
                        value = gr.Name;
                        return true;
                    case "GROUPFILENAME":
                        // Backslashes become underscores so that the result can serve as a file
                        // name, for example "B1\L2" becomes "B1_L2".
                        value = gr.Name.Replace(@"\", "_");
                        return true;
                    case "GROUPLEVEL1":
                        if(parts.Length > 0)
                        {
                            value = parts[0];
                        }
                        else
                        {
                            value = string.Empty;
                        }

                        return true;
                    case "GROUPLEVEL2":
                        if(parts.Length > 1)
                        {
                            value = parts[1];
                        }
                        else
                        {
                            value = string.Empty;
                        }

                        return true;
                    case "GROUPLEVEL3":
                        if(parts.Length > 2)
                        {
                            value = parts[2];
                        }
                        else
                        {
                            value = string.Empty;
                        }

                        return true;
                    case "GROUPEQUIVALENTSTORY":
                    case "GROUPSTORY":
                        // On a level-2 group, the group named by joining the first two name parts
                        // with a backslash is looked up in the project. If found, its equivalent
                        // story is used; otherwise the group's own value is.
                        if(gr.Level == 2 && gr.ParentProject.Groups.TryGetByName(parts[0] + @"\" + parts[1], out Group deliverableGroup))
                        {
                            value = deliverableGroup.EquivalentStory;
                        }
                        else
                        {
                            value = gr.EquivalentStory;
                        }

                        return true;
                    case "GROUPFLOORHEIGHT":
                    case "GROUPHEIGHT":
                        // Uses the same level-2 lookup as the story keywords. Only the fallback
                        // branch wraps the floor height as a UnitTypedDouble.
                        if(gr.Level == 2 && gr.ParentProject.Groups.TryGetByName(parts[0] + @"\" + parts[1], out Group dg))
                        {
                            value = dg.FloorHeight;
                        }
                        else
                        {
                            value = new UnitTypedDouble(gr.FloorHeight);
                        }

                        return true;
                }
            }

            // A general entity forwards element and group keywords to its element or group, and
            // handles prefixed paths such as "ELEMENT.", "PROJECT.", "SINGLEELEMENTREF." and
            // "GROUP.".
            if(sourceObject is Entity)
            {
                Group eg = null;
                Entity sourceEntity = sourceObject as Entity;

                switch(upperCase)
                {
                    case "ELEMENTDEFINITION":
                    case "ELEMENTNUMBER":
                    case "ELEMENTTYPE":
                    case "ELNUM":
                    case "ELTYPE":
                    case "ELEMENTLENGTH":
                    case "ELEMENTHEIGHT":
                        // The same name is resolved again with the entity's element as the
                        // context, so the Element switch above produces the answer.
                        return TryGetInternalVariable(variable, sourceEntity.GetElement(), out value, variableResolver);

                    case "GROUPNAME":
                    case "GROUPFILENAME":
                    case "GROUPLEVEL1":
                    case "GROUPLEVEL2":
                    case "GROUPLEVEL3":
                    case "GROUPEQUIVALENTSTORY":
                    case "GROUPSTORY":
                    case "GROUPFLOORHEIGHT":
                    case "GROUPHEIGHT":
                        // The entity's group may be null. In that case the recursion returns true
                        // with a null value.
                        eg = GetEntityGroup(sourceEntity);
                        return TryGetInternalVariable(variable, eg, out value, variableResolver);
                }

                // Only this branch requires the entity to have an Element. The "PROJECT." and
                // later branches are tested only when this condition fails.
                if(sourceEntity.GetElement() is Element el && upperCase.StartsWith("ELEMENT.", StringComparison.OrdinalIgnoreCase))
                {
                    // The remainder is upper-cased, so it relies on case-insensitive matching
                    // further down. For example, "element.elnum" becomes "ELNUM".
                    var restName = upperCase.Replace("ELEMENT.", "");
                    if(restName != string.Empty)
                    {
                        return TryGetInternalVariable(restName, el, out value, variableResolver);
                    }
                }
                else if(sourceEntity != null && sourceEntity.ParentProject != null && upperCase.StartsWith("PROJECT.", StringComparison.OrdinalIgnoreCase))
                {
                    // The remainder is resolved against the parent project, which goes through the
                    // Project switch or on into ProjectInfo.
                    var restName = upperCase.Replace("PROJECT.", "");
                    if(restName != string.Empty)
                    {
                        return TryGetInternalVariable(restName, sourceEntity.ParentProject, out value, variableResolver);
                    }
                }
                else if(upperCase.StartsWith("SINGLEELEMENTNUMBER", StringComparison.OrdinalIgnoreCase))
                {
                    // A multi element reports the number of the single element that contains this
                    // entity, and a plain element reports its own number. When neither gives a
                    // number, the result is an empty string, still reported as success.
                    if(sourceEntity.GetElement() is Element el2)
                    {
                        var e = el2 as ElementMulti;
                        if(e != null)
                        {
                            var ser = e.GetSingleElementRefForEntity(sourceEntity);
                            if(ser != null)
                            {
                                value = ser.Number;
                                return true;
                            }
                        }
                        else
                        {
                            value = el2.Number;
                            return true;
                        }
                    }
                    value = "";
                    return true;
                }
                else if(upperCase.StartsWith("SINGLEELEMENTREF.", StringComparison.OrdinalIgnoreCase))
                {
                    // The rest of the path is resolved against the single element reference that
                    // contains the entity. Any failure along the way yields an empty string and
                    // true, not false.
                    if(sourceEntity.GetElement() is Element el2 && el2 is ElementMulti)
                    {
                        var ser = (el2 as ElementMulti).GetSingleElementRefForEntity(sourceEntity);
                        if(ser != null)
                        {
                            var restName = upperCase.Replace("SINGLEELEMENTREF.", "");
                            if(restName != string.Empty)
                            {
                                return TryGetInternalVariable(restName, ser, out value, variableResolver);
                            }
                        }
                    }
                    value = "";
                    return true;
                }
                else if((eg = GetEntityGroup(sourceEntity)) != null)
                {
                    // The group is looked up only when none of the earlier prefix branches
                    // matched. A "GROUP." path is then resolved on that group.
                    if(upperCase.StartsWith("GROUP.", StringComparison.OrdinalIgnoreCase))
                    {
                        var restName = upperCase.Replace("GROUP.", "");
                        if(restName != string.Empty)
                        {
                            return TryGetInternalVariable(restName, eg, out value, variableResolver);
                        }
                    }
                }
            }

            if(sourceObject is HandledObject)
            {
                HandledObject hso = sourceObject as HandledObject;

                // Objects with a null handle skip this forwarding step, so project keywords on
                // them are not resolved here.
                if(!hso.Handle.IsNull)
                {
                    switch(upperCase)
                    {
                        case "DWGNAME":
                        case "TELBENIXPROJECTID":
                        case "PARENTPROJECTDWGNAME":
                        case "PROJECTCITY":
                        case "PROJECTCOMMENT":
                        case "PROJECTDIR":
                        case "PROJECTDIRNAME":
                        case "PROJECTDWGNAME":
                        case "PROJECTNAME":
                        case "PROJECTNUMBER":
                        case "PROJECTREVISION":
                        case "PROJECTSTREET":
                        case "PROJECTUSER":
                            return TryGetInternalVariable(variable, hso.ParentProject, out value, variableResolver);
                        default:
                            // Drawing property paths keep their original casing, because they are
                            // forwarded as-is to the project.
                            if(variable.StartsWith("DrawingProperties.", StringComparison.OrdinalIgnoreCase))
                            {
                                return TryGetInternalVariable(variable, hso.ParentProject, out value, variableResolver);
                            }

                            break;
                    }
                }
            }

            // Maps project keywords to ProjectInfo fields. Any other name is resolved against
            // ProjectInfo itself, either through its reflection properties or through the
            // drawing-properties prefix.
            if(sourceObject is Project)
            {
                var project = (sourceObject as Project);
                var projInfo = project.ProjectInfo;

                switch(upperCase)
                {
                    case "PROJECTNAME":
                        value = projInfo.Name;
                        return true;
                    case "PROJECTNUMBER":
                        value = projInfo.Number;
                        return true;
                    case "PROJECTDIR":
                        value = projInfo.DwgPath;
                        return true;
                    case "PROJECTDIRNAME":
                        // An empty path would make DirectoryInfo throw, so an empty string is
                        // returned instead. For a non-empty path, the last folder name is
                        // returned.
                        if(string.IsNullOrEmpty(projInfo.DwgPath))
                        {
                            value = string.Empty;
                        }
                        else
                        {
                            value = new System.IO.DirectoryInfo(projInfo.DwgPath).Name;
                        }
                        return true;
                    case "PROJECTCOMMENT":
                        value = projInfo.Comment;
                        return true;
                    case "PROJECTCITY":
                        value = projInfo.City;
                        return true;
                    case "PROJECTDWGNAME":
                        value = projInfo.DwgName;
                        return true;
                    case "PARENTPROJECTDWGNAME":
                        // Without a parent project, the project's own drawing name is used.
                        var parentProjectInfo = project.ParentProject?.ProjectInfo;
                        value = parentProjectInfo == null ? projInfo.DwgName : parentProjectInfo.DwgName;
                        return true;
                    case "PROJECTREVISION":
                        value = projInfo.Revision;
                        return true;
                    case "TELBENIXPROJECTID":
                        value = projInfo.TelbeNixProjectId;
                        return true;
                    case "PROJECTSTREET":
                        value = projInfo.Street;
                        return true;
                    case "PROJECTUSER":
                        value = projInfo.User;
                        return true;
                    case "PROJECTCOMPANY":
                        value = projInfo.CompanyPath;
                        return true;
                    case "PROJECTWALLDETAILPATH":
                        value = projInfo.WallDetailPath;
                        return true;
                    case "PROJECTFLOORDETAILPATH":
                        value = projInfo.FloorDetailPath;
                        return true;
                    default:
                        if(variable.StartsWith("DrawingProperties.", StringComparison.OrdinalIgnoreCase))
                        {
                            // The prefix is removed, and the rest is read from the drawing
                            // properties. If nothing is found, the switch breaks and the later
                            // checks still run.
                            if(TryGetDrawingProperties(variable.Substring("DrawingProperties.".Length), projInfo.DrawingProperties, out var returnValue))
                            {
                                value = returnValue;
                                return true;
                            }
                        }
                        else
                        {
                            // Forwards the original casing, so reflection on ProjectInfo can match
                            // property names case-insensitively.
                            var result = TryGetInternalVariable(variable, projInfo, out value, variableResolver);
                            return result;
                        }
                        break;
                }
            }

            // A name starting with "SIP" is redirected to the panel's first SIP. For example,
            // "SipWidth" resolves "Width" on Sips[0]. A name that is only "SIP" does not match.
            if(sourceObject is MasterPanel && upperCase.Length > 3 && upperCase.Substring(0, 3) == "SIP")
            {
                MasterPanel mp = sourceObject as MasterPanel;
                if(mp.Sips.Count > 0 && mp.Sips[0] != null)
                {
                    var sipVariable = variable.Substring(3);
                    var firstSip = (sourceObject as MasterPanel).Sips[0];
                    return TryGetInternalVariable(sipVariable, firstSip, out value, variableResolver);
                }
                else
                {
                    // A panel with no first SIP yields an empty string, still reported as success.
                    value = "";
                    return true;
                }
            }

            // This is the last chance before the dictionary check: the whole name is retried
            // against the entity's map. A failure here lets the dictionary check run.
            if(sourceObject is TslInstance || sourceObject is GenBeam)
            {
                if(TryGetInternalVariable(variable, (sourceObject as Entity).Map, out value, variableResolver))
                {
                    return true;
                }
            }

            var dictionary = sourceObject as IDictionary;

            if(dictionary != null)
            {
                object dictionaryValue = null;
                try
                {
                    // Any exception from the indexer, for example for an unsupported key type, is
                    // treated as a missing key.
                    dictionaryValue = dictionary[theVariable];
                }
                catch(Exception)
                {
                }

                // A found entry becomes the context for the remaining path. A missing or null
                // entry yields false.
                return dictionaryValue != null
                    ? TryGetInternalVariable(remainingVariable, dictionaryValue, out value, variableResolver)
                    : false;
            }

            // Nothing matched, so the lookup fails.
            return false;
        }

        /// <summary>
        /// Looks up a public instance property of DrawingProperties by name, ignoring case, and
        /// falls back to the custom properties when none matches. The result is success only when
        /// the value is non-null.
        /// </summary>
        private static bool TryGetDrawingProperties(string variable, DrawingProperties drawingProperties, out object propertyValue)
        {
            propertyValue = string.Empty;

            // Names that are blank or whitespace-only are rejected before any lookup.
            if(String.IsNullOrEmpty(variable.Trim()))
            {
                return false;
            }

            // A public property takes precedence, so a custom property with the same name is never
            // reached.
            PropertyInfo p = typeof(DrawingProperties).GetProperty(variable, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
            if(p != null)
            {
                propertyValue = p.GetValue(drawingProperties, null);
                return true;
            }

            propertyValue = drawingProperties.GetCustomProperty(variable);
            return propertyValue != null;
        }

        /// <summary>
        /// Picks the group an entity reports for group keywords. It prefers a deliverable
        /// container, then the first group, then the element's floor group. The result can be null.
        /// </summary>
        private static Group GetEntityGroup(Entity e)
        {
            var groups = e.GetGroups().ToList();
            // The groups are materialised once, so the two FirstOrDefault calls enumerate the same
            // list.
            var gr = groups.FirstOrDefault(g => g.IsDeliverableContainer);

            if(gr == null)
            {
                gr = groups.FirstOrDefault();
                if(gr == null)
                {
                    var el = e.GetElement();
            
                    if(el != null)
                    {
                        // Used only when the entity belongs to no group at all.
                        gr = el.FloorGroup;
                    }
                }
            }
            return gr;
        }
    }
}
