/*
 * Resolves dotted formatting variable names such as "Group.Name" against a drawing object by
 * walking the path one segment at a time. TryGetValue first asks FormattingInfo for the name, then
 * hands off to TryGetInternalVariable. That method splits off the first segment, resolves it on
 * the current object, and recurses on the rest with the found value as the new source. Each
 * segment is tried in a fixed order: the injected resolver, reflected properties, map-like
 * containers, then upper-case keyword tables for elements, groups, entities and projects, then a
 * few fallbacks. Reflected property lookups are cached in static, lock-guarded tables shared by
 * all instances.
 */
using lordaLio.Collections;
using lordaLio.Geometry;
using CymeNex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Resolves formatting variables using reflection and the drawing context
    /// </summary>
    public class GarviNixFormatVariableResolver : IVariableResolver
    {
        /// <summary>
        /// Optional resolver that gets the first say on every path segment; when null, only the
        /// built-in rules below apply.
        /// </summary>
        private readonly IVariableResolver variableResolver;

        public GarviNixFormatVariableResolver(IVariableResolver variableResolver = null)
        {
            this.variableResolver = variableResolver;   
        }

        /// <summary>
        /// A non-null FormattingInfo variable wins and is returned as its string form. Otherwise
        /// context is the root object of the path, and with a null context only an empty name
        /// resolves.
        /// </summary>
        public bool TryGetValue(string variableName, out object value, object context = null)
        {
            object varValue = FormattingInfo.GetVariable(variableName);
            if (varValue != null)
            {
                value = varValue.ToString();
                return true;
            }

            // The project starts as null and is picked up from the first HandledObject met along
            // the path.
            var resolved = TryGetInternalVariable(variableName, context, out value, variableResolver, null);
            // A bare double result is wrapped with the single-argument UnitTypedDouble
            // constructor, so callers see one numeric type.
            if (resolved && value is double d)
                value = new UnitTypedDouble(d);

            return resolved;
        }

        /// <summary>
        /// Succeeds only when the entity has a property set of that name, and yields the set itself
        /// so that later segments can read its members.
        /// </summary>
        private static bool TryResolvePropertySet(string propertySetName, Entity sourceObject, out object value)
        {
            value = null;

            if (!sourceObject.ContainsPropertySet(propertySetName))
                return false;

            value = sourceObject.GetPropertySet(propertySetName);
            return true;
        }

        /// <summary>
        /// Yields the sub-map stored under the given key, so that later segments can read from it;
        /// a missing key fails.
        /// </summary>
        private static bool TryResolveMapX(string appKey, IMapX sourceObject, out object value)
        {
            value = null;

            if (!sourceObject.ContainsMapX(appKey))
                return false;

            value = sourceObject.SubMapX(appKey);
            return true;
        }

        /// <summary>
        /// Reads one entry of an HsbMap. A dotted name is split at the last dot: for "a.b.c", the
        /// map at path "a.b" is fetched and entry "c" is read from it.
        /// </summary>
        private static bool TryGetMapValue(string variable, HsbMap map, out object value, Project project, bool allowHandle)
        {
            value = null;
            if (map == null || string.IsNullOrEmpty(variable))
                return false;

            var targetMap = map;
            var entryName = variable;

            var dotIndex = variable.LastIndexOf('.');
            if (dotIndex >= 0)
            {
                var mapPath = variable.Substring(0, dotIndex);
                targetMap = map.GetValueAtPath(mapPath) as HsbMap;
                entryName = variable.Substring(dotIndex + 1);
            }

            // A path that doesn't lead to a map, or a trailing dot that leaves an empty entry
            // name, fails here.
            if (targetMap == null || string.IsNullOrEmpty(entryName))
                return false;

            // Double entries come back as UnitTypedDouble with the unit that GetDouble reports for
            // the entry.
            if (targetMap.ContainsKey<double>(entryName, out var isDouble) && isDouble)
            {
                value = new UnitTypedDouble(
                    targetMap.GetDouble(entryName, out var u),
                    u);
            }
            else if (allowHandle && targetMap.ContainsKey<string>(entryName, out var isString) && isString && targetMap.GetMapEntry(entryName).GetMapPrimitiveType ==
                     ValidTypes.Handle)
            {
                var handle = targetMap.GetHandle(entryName);
                var h = new Handle(handle);
                value = (object)project?.ResolveEntity(h, true) ?? handle;
            }
            else
            {
                value = targetMap.GetValueAtPath(entryName);
            }

            // Any non-null value counts as found, so an entry stored as null fails.
            return value != null;
        }

        /// <summary>
        /// Only dotless names that the TSL's property list contains are read. A double property
        /// keeps its unit type, and a null property counts as not found.
        /// </summary>
        private static bool TryGetTslValue(string variable, TslInstance tsl, out object value)
        {
            value = null;
            if (!variable.Contains(".") &&
                tsl.Properties.Contains(variable)
               )
            {
                var propertyValue = tsl.Properties[variable];
                if (propertyValue != null)
                {
                    if (propertyValue is TslDoubleProperty tdp)
                    {
                        value = new UnitTypedDouble(System.Convert.ToDouble(tdp.Value), tdp.UnitType);
                    }
                    else
                    {
                        value = propertyValue.Value;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds a public property by case-insensitive name. The cache key is the type's full name
        /// plus the upper-cased member name: "length" on type N.Beam gives "N.Beam.LENGTH". Misses
        /// go to notProperties, so a failing name is scanned only once per type.
        /// </summary>
        private static bool TryGetReflectionProperty(string memberName, object sourceObject, out object value)
        {
            value = null;
            var sourceType = sourceObject.GetType();
            var key = $"{sourceType.FullName}.{memberName.ToUpper()}";
            PropertyInfo result;
            // Only the cache lookup and update are locked; reading the property value happens
            // after the lock is released.
            lock (cacheLock)
            {
                if (notProperties.Contains(key))
                    return false;

                if (!properties.TryGetValue(key, out result))
                {
                    // When several properties differ only by case, the first one GetProperties
                    // returns is used and cached.
                    result = sourceType.GetProperties()
                        .FirstOrDefault(p => p.Name.Equals(memberName, StringComparison.CurrentCultureIgnoreCase));

                    if (result == null)
                    {
                        notProperties.Add(key);
                        return false;
                    }

                    properties[key] = result;
                }
            }

            // A property whose value is null still counts as found, so the segment resolves to
            // null rather than falling through to later rules.
            var propertyValue = result.GetValue(sourceObject, null);

            // Doubles are tagged with the unit the property reports through UnitType().
            value = propertyValue is double d
                ? new UnitTypedDouble(d, result.UnitType())
                : propertyValue;

            return true;
        }

        /// <summary>
        /// A HandledObject supplies its own ParentProject; any other source keeps the project
        /// passed down the path.
        /// </summary>
        private static Project RelevantProject(object sourceObject, Project projectDefault)
        {
            var handledObject = sourceObject as HandledObject;
            return handledObject != null ? handledObject.ParentProject : projectDefault;
        }

        /// <summary>
        /// Returns true with value set when a rule matches; false means nothing matched. Several
        /// keyword cases return true with an empty string when the related element, group or SIP is
        /// missing. The project travels along the recursion so that map handles can be resolved.
        /// </summary>
        private static bool TryGetInternalVariable(string variable, object sourceObject, out object value, IVariableResolver variableResolver, Project project)
        {
            // Reaching null counts as success only when the path is also used up, which gives a
            // null value.
            if (sourceObject == null)
            {
                value = null;
                return string.IsNullOrEmpty(variable);
            }

            // UnitTypedDouble, double, string and enum values are leaves that match only an empty
            // remaining path, so "Name.Length" fails once "Name" yields a string.
            if (sourceObject is UnitTypedDouble)
            {
                if (string.IsNullOrEmpty(variable))
                {
                    value = sourceObject;
                    return true;
                }
                else
                {
                    value = null;
                    return false;
                }
            }

            if (sourceObject is double)
            {
                if (string.IsNullOrEmpty(variable))
                {
                    // Plain doubles are wrapped the same way as in TryGetValue, so leaf numbers
                    // are always UnitTypedDouble.
                    value = new UnitTypedDouble((double)sourceObject);
                    return true;
                }
                else
                {
                    value = null;
                    return false;
                }
            }

            if (sourceObject is string || sourceObject.GetType().IsEnum)
            {
                if (string.IsNullOrEmpty(variable))
                {
                    value = sourceObject.ToString();
                    return true;
                }
                else
                {
                    value = null;
                    return false;
                }
            }

            // Splits only at the first dot: "Group.Name.Length" gives memberName "Group" and
            // subName "Name.Length". A dotless name leaves subName empty.
            var parts = variable.Split(new char[] { '.' }, 2);
            var memberName = parts.Length >= 1 ? parts[0] : "";
            var subName = parts.Length == 2 ? parts[1] : "";

            value = null;

            project = RelevantProject(sourceObject, project);

            var hasSubName = !string.IsNullOrEmpty(subName);

            // A trailing dot such as "Group." splits into two parts with an empty subName and is
            // rejected.
            if (parts.Length == 2 && string.IsNullOrEmpty(subName))
                return false;

            // The injected resolver is asked about the first segment, with the current object as
            // context, ahead of every built-in rule; its answer becomes the source for the rest of
            // the path.
            if (variableResolver != null && variableResolver.TryGetValue(memberName, out var parsedValue, sourceObject))
            {
                return TryGetInternalVariable(subName, parsedValue, out value, variableResolver, project);
            }

            // An exhausted path returns the current object itself; only the injected resolver runs
            // before this.
            if (string.IsNullOrEmpty(variable))
            {
                value = sourceObject;
                return true;
            }

            // Property of the object itself.
            if (TryGetReflectionProperty(memberName, sourceObject, out var subValue))
            {
                // Reflection runs before maps, property sets and keyword tables, so a public
                // property whose name equals a keyword answers instead of the keyword.
                if (subName.Length > 0)
                {
                    return TryGetInternalVariable(subName, subValue, out value, variableResolver, project);
                }
                else
                {
                    value = subValue;
                    return true;
                }
            }

            // Properties on a MapX.
            if (sourceObject is IMapX mapX && TryResolveMapX(memberName, mapX, out subValue))
            {
                if (hasSubName)
                {
                    return TryGetInternalVariable(subName, subValue, out value, variableResolver, project);
                }
                else
                {
                    value = subValue;
                    return true;
                }
            }

            // Property on an entity.
            if (sourceObject is Entity sourceEntity &&
                TryResolvePropertySet(memberName, sourceEntity, out subValue))
            {
                if (hasSubName)
                {
                    return TryGetInternalVariable(subName, subValue, out value, variableResolver, project);
                }
                else
                {
                    value = subValue;
                    return true;
                }
            }

            // Map handles are turned into entities only when more path follows, so the next
            // segment can be read on the entity. A final segment gets the stored value as is.
            if (sourceObject is HsbMap map && TryGetMapValue(memberName, map, out subValue, project, hasSubName))
            {
                if (hasSubName)
                {
                    return TryGetInternalVariable(subName, subValue, out value, variableResolver, project);
                }
                else
                {
                    value = subValue;
                    return true;
                }
            }

            // TSL properties are matched on the whole variable, so only dotless names reach them.
            if (sourceObject is TslInstance)
            {
                {
                    var tsl = sourceObject as TslInstance;
                    if (TryGetTslValue(variable, tsl, out var vObj))
                    {
                        value = vObj;
                        return true;
                    }
                }
            }

            // The keyword tables below compare the whole variable upper-cased, not just the first
            // segment. "ElNum" and "ELNUM" match alike, while dotted names can match only the
            // prefix cases.
            var upperMemberName = variable.ToUpper();

            // Special cases
            if (sourceObject is SingleElementRef)
            {
                {
                    var se = sourceObject as SingleElementRef;
                    // A single-element reference answers only its number keywords; other names go
                    // on to the later rules.
                    if (upperMemberName == "ELEMENTNUMBER" ||
                         upperMemberName == "ELNUM")
                    {
                        value = se.Number;
                        return true;
                    }
                }
            }

            if (sourceObject is Element)
            {
                var el = sourceObject as Element;
                switch (upperMemberName)
                {
                    case "ELEMENTDEFINITION":
                        value = el.Definition;
                        return true;
                    case "ELEMENTNUMBER":
                    case "ELNUM":
                        value = el.Number;
                        return true;
                    case "SINGLEWALLS":
                    case "SW":
                    case "REVERSESINGLEWALLS":
                    case "RSW":
                        // A plain element's wall list is just its own number. An ElementMulti
                        // skips this case and falls through to the ordering below.
                        if (!(sourceObject is ElementMulti))
                        {
                            value = el.Number;
                            return true;
                        }
                        break;
                    case "ELEMENTTYPE":
                    case "ELTYPE":
                        value = el.Code;
                        return true;
                    case "ELEMENTLENGTH":
                    case "SIZEX":
                    case "EL":
                        // Sizes are rounded to whole numbers with midpoints away from zero: 2400.5
                        // becomes 2401 and 2400.4 becomes 2400.
                        value = new UnitTypedDouble(Math.Round(el.Length(), MidpointRounding.AwayFromZero));
                        return true;
                    case "ELEMENTHEIGHT":
                    case "SIZEY":
                    case "EH":
                        value = new UnitTypedDouble(Math.Round(el.Height(), MidpointRounding.AwayFromZero));
                        return true;
                    case "SIZEZ":
                    case "ELEMENTDEPTH":
                        // Depth is read from Width().
                        value = new UnitTypedDouble(Math.Round(el.Width(), MidpointRounding.AwayFromZero));
                        return true;
                }
            }

            if (sourceObject is ElementMulti)
            {
                var el = sourceObject as ElementMulti;
                if (upperMemberName == "SINGLEWALLS" || upperMemberName == "SW"
                    || upperMemberName == "REVERSESINGLEWALLS" || upperMemberName == "RSW")
                {
                    // Orders single elements by how far each origin lies along the multi's X axis
                    // from the multi's own origin. Offsets 1200, 0 and 600 give the order 0, 600,
                    // 1200.
                    var distances = el.SingleElements.Select(e => new { e, pos = el.CoordSys.VecX.DotProduct(e.CoordSys.PtOrg - el.CoordSys.PtOrg) })
                        .OrderBy(a => a.pos)
                        .Select(a => a.e.Number)
                        .ToList();

                    // The reverse keywords flip that order, so "RSW" gives 1200, 600, 0.
                    if (upperMemberName == "REVERSESINGLEWALLS" || upperMemberName == "RSW")
                        distances.Reverse();

                    // With no single elements, the multi's own number comes back as a one-item
                    // list, so the result is a list in both cases.
                    if (distances.Count == 0)
                        value = new List<string>() { el.Number };
                    else
                        value = distances;
                    return true;
                }
            }

            if (sourceObject is Group)
            {
                var g = sourceObject as Group;
                if (g == null)
                    return false;
                // Levels come from GetParts; asking for a level beyond the part count gives an
                // empty string rather than failing.
                var parts1 = g.GetParts();

                switch (upperMemberName)
                {
                    case "GROUPNAME":
                        value = g.Name;
                        return true;
                    case "GROUPFILENAME":
                        // A backslash-separated name such as "House\Floor1" becomes
                        // "House_Floor1".
                        value = g.Name.Replace("\\", "_");
                        return true;
                    case "GROUPLEVEL1":
                        value = parts1.Length > 0 ? parts1[0] : string.Empty;
                        return true;
                    case "GROUPLEVEL2":
                        value = parts1.Length > 1 ? parts1[1] : string.Empty;
                        return true;
                    case "GROUPLEVEL3":
                        value = parts1.Length > 2 ? parts1[2] : string.Empty;
                        return true;
                    case "GROUPEQUIVALENTSTORY":
                    case "GROUPSTORY":

                        // For a level-2 group, the story is read from the project group named by
                        // its first two parts joined with a backslash, when that group exists;
                        // otherwise it comes from this group.
                        if (g.Level == 2 && g.ParentProject.Groups.TryGetByName(parts1[0] + "\\" + parts1[1], out var storyGroup))
                            value = storyGroup.EquivalentStory;
                        else
                            value = g.EquivalentStory;
                        return true;
                    case "GROUPHEIGHT":
                    case "GROUPFLOORHEIGHT":
                        // Floor height follows the same level-2 lookup as the story.
                        if (g.Level == 2 && g.ParentProject.Groups.TryGetByName(parts1[0] + "\\" + parts1[1], out var hg))
                            value = hg.FloorHeight;
                        else
                            value = new UnitTypedDouble(g.FloorHeight);
                        return true;
                }
            }

            if (sourceObject is Entity)
            {
                Group g = null;

                var entity = sourceObject as Entity;

                // Element and group keywords on an entity are re-run with the same variable on its
                // element or group. With no element or group, the result is an empty string and
                // still true.
                switch (upperMemberName)
                {
                    case "ELEMENTDEFINITION":
                    case "ELEMENTNUMBER":
                    case "ELEMENTLENGTH":
                    case "ELEMENTHEIGHT":
                    case "ELEMENTTYPE":
                    case "ELNUM":
                    case "ELTYPE":
                    case "ELEMENTDEPTH":
                        var element = entity.GetElement();
                        if (element != null)
                        {
                            return TryGetInternalVariable(variable, element, out value, variableResolver, project);
                        }
                        else
                        {
                            value = "";
                            return true;
                        }
                    case "GROUPFILENAME":
                    case "GROUPLEVEL1":
                    case "GROUPLEVEL2":
                    case "GROUPLEVEL3":
                    case "GROUPHEIGHT":
                    case "GROUPNAME":
                    case "GROUPEQUIVALENTSTORY":
                    case "GROUPSTORY":
                    case "GROUPFLOORHEIGHT":
                        g = GetEntityGroup(entity);
                        if (g != null)
                        {
                            return TryGetInternalVariable(variable, g, out value, variableResolver, project);
                        }
                        else
                        {
                            value = "";
                            return true;
                        }
                    default:
                        var el = entity.GetElement();
                        // Prefixed names forward the remainder: "ELEMENT.NUMBER" on an entity
                        // resolves "NUMBER" on its element. The remainder is upper-case, which the
                        // reflection cache and keyword tables accept. Because this is an else-if
                        // chain, an ELEMENT. name on an entity without an element ends unresolved.
                        if (el != null && upperMemberName.StartsWith("ELEMENT.", System.StringComparison.OrdinalIgnoreCase))
                        {
                            // Replace drops every occurrence of the prefix, not only the leading
                            // one.
                            var s = upperMemberName.Replace("ELEMENT.", "");
                            if (s != string.Empty)
                                return TryGetInternalVariable(s, el, out value, variableResolver, project);
                        }
                        else if (entity != null && entity.ParentProject != null && upperMemberName.StartsWith("PROJECT.", System.StringComparison.OrdinalIgnoreCase))
                        {
                            var s = upperMemberName.Replace("PROJECT.", "");
                            if (s != string.Empty)
                                return TryGetInternalVariable(s, entity.ParentProject, out value, variableResolver, project);
                        }
                        else if (upperMemberName.StartsWith("SINGLEELEMENTNUMBER", System.StringComparison.OrdinalIgnoreCase))
                        {
                            if (el != null)
                            {
                                if (el is ElementMulti mu)
                                {
                                    var eref = mu.GetSingleElementRefForEntity(entity);
                                    if (eref != null)
                                    {
                                        value = eref.Number;
                                        return true;
                                    }
                                }
                                else
                                {
                                    value = el.Number;
                                    return true;
                                }
                            }
                            value = "";
                            return true;
                        }
                        else if (upperMemberName.StartsWith("SINGLEELEMENTREF.", System.StringComparison.OrdinalIgnoreCase))
                        {
                            if (el != null && el is ElementMulti)
                            {
                                var eref = (el as ElementMulti).GetSingleElementRefForEntity(entity);
                                if (eref != null)
                                {
                                    var s = upperMemberName.Replace("SINGLEELEMENTREF.", "");
                                    if (s != string.Empty)
                                        return TryGetInternalVariable(s, eref, out value, variableResolver, project);
                                }
                            }
                            value = "";
                            return true;
                        }
                        else
                        {
                            // Any other name is tried as a GROUP.-prefixed path on the group that
                            // GetEntityGroup picks.
                            g = GetEntityGroup(entity);
                            if (g != null && upperMemberName.StartsWith("GROUP.", System.StringComparison.OrdinalIgnoreCase))
                            {
                                var s = upperMemberName.Replace("GROUP.", "");
                                if (s != string.Empty)
                                    return TryGetInternalVariable(s, g, out value, variableResolver, project);
                            }
                        }

                        break;
                }
            }

            // Objects with a non-null handle forward the project keywords and DrawingProperties.
            // names to their parent project, where the Project branch answers them.
            if (sourceObject is HandledObject)
            {
                var handledObject = sourceObject as HandledObject;
                if (!handledObject.Handle.IsNull)
                {
                    switch (upperMemberName)
                    {
                        case "PROJECTNAME":
                        case "PROJECTCITY":
                        case "PROJECTUSER":
                        case "PROJECTNUMBER":
                        case "PROJECTSTREET":
                        case "PROJECTDIR":
                        case "PROJECTDIRNAME":
                        case "PROJECTCOMMENT":
                        case "PROJECTDWGNAME":
                        case "PARENTPROJECTDWGNAME":
                        case "PROJECTREVISION":
                        case "TELBENIXPROJECTID":
                        case "DRAWINGID":
                            return TryGetInternalVariable(variable, handledObject.ParentProject, out value, variableResolver, project);
                        default:
                            if (variable.StartsWith("DrawingProperties.", StringComparison.OrdinalIgnoreCase))
                            {
                                return TryGetInternalVariable(variable, handledObject.ParentProject, out value, variableResolver, project);
                            }

                            break;
                    }
                }
            }

            if (sourceObject is Project)
            {
                var projectInfo = (sourceObject as Project).ProjectInfo;
                switch (upperMemberName)
                {
                    case "PROJECTNAME":
                        value = projectInfo.Name;
                        return true;
                    case "PROJECTNUMBER":
                        value = projectInfo.Number;
                        return true;
                    case "PROJECTDIR":
                        value = projectInfo.DwgPath;
                        return true;
                    case "PROJECTDIRNAME":
                        // An empty DwgPath gives an empty name; otherwise the result is the last
                        // path segment, as DirectoryInfo.Name reports it.
                        if (string.IsNullOrEmpty(projectInfo.DwgPath))
                            value = string.Empty;
                        else
                        {
                            var di = new DirectoryInfo(projectInfo.DwgPath);
                            value = di.Name;
                        }

                        return true;
                    case "PROJECTCOMMENT":
                        value = projectInfo.Comment;
                        return true;
                    case "PROJECTCITY":
                        value = projectInfo.City;
                        return true;
                    case "PROJECTDWGNAME":
                        value = projectInfo.DwgName;
                        return true;
                    case "PARENTPROJECTDWGNAME":
                        // Falls back to this project's own drawing name when there is no parent
                        // project.
                        var pi = (sourceObject as Project).ParentProject?.ProjectInfo;
                        value = (pi == null) ? projectInfo.DwgName : pi.DwgName;
                        return true;
                    case "PROJECTREVISION":
                        value = projectInfo.Revision;
                        return true;
                    case "TELBENIXPROJECTID":
                        value = projectInfo.TelbeNixProjectId;
                        return true;
                    case "DRAWINGID":
                        value = projectInfo.DrawingId;
                        return true;
                    case "PROJECTSTREET":
                        value = projectInfo.Street;
                        return true;
                    case "PROJECTUSER":
                        value = projectInfo.User;
                        return true;
                    case "PROJECTCOMPANY":
                        value = projectInfo.CompanyPath;
                        return true;
                    case "PROJECTWALLDETAILPATH":
                        value = projectInfo.WallDetailPath;
                        return true;
                    case "PROJECTFLOORDETAILPATH":
                        value = projectInfo.FloorDetailPath;
                        return true;
                    default:
                        // DrawingProperties. names read the rest from the drawing properties and
                        // fall through to later rules on a miss. Any other name is resolved on
                        // ProjectInfo itself, for example through its reflected properties.
                        if (variable.StartsWith("DrawingProperties.", StringComparison.OrdinalIgnoreCase))
                        {
                            if (TryGetDrawingProperties(variable.Substring("DrawingProperties.".Length), projectInfo.DrawingProperties, out var dpValue))
                            {
                                value = dpValue;
                                return true;
                            }
                        }
                        else
                        {
                            return TryGetInternalVariable(variable, projectInfo, out value, variableResolver, project);
                        }
                        break;
                }
            }

            // Names starting with SIP and longer than three characters are read from the panel's
            // first SIP, with the prefix cut off the original-case name: "SipThickness" resolves
            // "Thickness". A panel without a SIP gives an empty string.
            if (sourceObject is MasterPanel && upperMemberName.Length > 3 && upperMemberName.Substring(0, 3) == "SIP")
            {
                var masterPanel = sourceObject as MasterPanel;
                if (masterPanel.Sips.Count > 0 && masterPanel.Sips[0] != null)
                {
                    var sipPart = variable.Substring(3);
                    var sip = masterPanel.Sips[0];
                    return TryGetInternalVariable(sipPart, sip, out value, variableResolver, project);
                }
                else
                {
                    value = "";
                    return true;
                }
            }

            // TSL instances and GenBeams fall back to their Map with the full dotted variable, so
            // map paths work even where the map rules above did not apply.
            if (sourceObject is TslInstance || sourceObject is GenBeam)
            {
                if (TryGetInternalVariable(variable, (sourceObject as Entity).Map, out value, variableResolver, project))
                    return true;
            }

            // Dictionary keys are looked up with the first segment only. An indexer that throws
            // counts as a miss, and so does a stored null.
            if (sourceObject is IDictionary dictionary)
            {
                // Attempt to find key in dictionary
                object dictionaryValue = null;
                try
                {
                    dictionaryValue = dictionary[memberName];
                }
                catch (Exception)
                {
                }

                if (dictionaryValue != null)
                {
                    // The rest of the path is resolved on the value found, so an empty subName
                    // returns that value itself.
                    return TryGetInternalVariable(subName, dictionaryValue, out value, variableResolver, project);
                }
            }

            if (sourceObject is ToolEntity te)
            {
                // Only "Hardware0" is understood: the remaining path is read on the first hardware
                // component. Without a remaining path it doesn't match.
                if (memberName.Equals("Hardware0", StringComparison.OrdinalIgnoreCase) &&
                    te.HardwareComponents.Count > 0 &&
                    subName.Length > 0 &&
                    TryGetInternalVariable(subName, te.HardwareComponents[0], out value, variableResolver, project))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Blank or whitespace names fail, with the out value left as an empty string.
        /// </summary>
        private static bool TryGetDrawingProperties(string variable, DrawingProperties drawingProperties, out object propertyValue)
        {
            propertyValue = string.Empty;

            if (string.IsNullOrEmpty(variable.Trim()))
                return false;

            // A public instance property of DrawingProperties matching the name in any case wins,
            // and returns true even when its value is null.
            var dpInfo = typeof(DrawingProperties).GetProperty(variable,
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

            if (dpInfo != null)
            {
                propertyValue = dpInfo.GetValue(drawingProperties);
                return true;
            }

            // Otherwise the name is read as a custom property, which succeeds only when the result
            // is non-null.
            propertyValue = drawingProperties.GetCustomProperty(variable);

            return propertyValue != null;
        }

        /// <summary>
        /// Prefers the floor group of the entity's element, then the first of the entity's groups
        /// marked as a deliverable container, then its first group; returns null when the entity
        /// has none.
        /// </summary>
        private static Group GetEntityGroup(Entity e)
        {
            var element = e.GetElement();
            if (element != null && element.FloorGroup != null)
            {
                return element.FloorGroup;
            }
            var groups = e.GetGroups().ToArray();
            var group = groups.FirstOrDefault(g => g.IsDeliverableContainer);
            if (group == null)
                group = groups.FirstOrDefault();

            return group;
        }

        /// <summary>
        /// Hit cache of reflected properties, keyed by type full name plus member name and compared
        /// case-insensitively; shared by all instances and guarded by cacheLock.
        /// </summary>
        private static readonly Dictionary<string, PropertyInfo> properties =
            new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Keys known to have no matching property, so repeated misses skip the reflection scan.
        /// </summary>
        private static readonly HashSet<string> notProperties = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// A single lock covers both caches; the property value itself is read outside it.
        /// </summary>
        private static readonly object cacheLock = new object();
    }
}
