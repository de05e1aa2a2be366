/*
 * Gathers extension methods that connect entities, projects and elements with HsbMap storage, text
 * formatting and geometry. Map helpers store custom objects and coordinate-tagged sub-maps on an
 * IMapX, rebuild coordinate systems and projects from an HsbMap, and classify Dxx maps so the
 * right loader runs. Every Format and FormatObject overload builds a GarviNixFormatContext from a
 * unit notation, the object's unit system and a resolver chain, then hands it to
 * VariableFormatter. Geometry helpers derive beam and wall bodies, projected profiles, bounds and
 * dimensions by projecting body points onto the axes of a given coordinate system. Element helpers
 * move an element with its entities to another group and share a multi element's beams out among
 * its single elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

using lordaLio.BraneFen.Dxx;
using lordaLio.Collections;
using lordaLio.Formatters;
using lordaLio.Geometry;

using CymeNex;

using NLog;

namespace lordaLio.BraneFen
{
    public static partial class GarviNix
    {
        /// <summary>
        /// Named logger, used here only by ProfileBody to warn about a profile shape without rings.
        /// The shared resolver below serves every Format and FormatObject overload that receives no
        /// extra variables.
        /// </summary>
        private static Logger logger = LogManager.GetLogger("lordaLio.BraneFen.GarviNix");

        // Instantiate this once, because variable resolvers are thread safe.
        private static IVariableResolver defaultVariableResolver = new GarviNixFormatVariableResolver();

        /// <summary>
        /// Stores the object's ToMap result as a sub-map on mapX. A null object leaves mapX
        /// untouched, so reading it back later returns default(T).
        /// </summary>
        public static void SetCustomObject<T>(this IMapX mapX, T customObject) where T : IMapObject
        {
            if (customObject == null)
            {
                return;
            }

            // The key comes from CustomObjectAttribute when typeof(T) has one (inherited
            // attributes count), otherwise from the full type name. GetCustomObject searches the
            // same two keys, in the same order.
            if (TryGetAttribute(typeof(T), out CustomObjectAttribute attr))
            {
                string customObjKey = attr.Key;

                var customObjectMap = customObject.ToMap();

                mapX.SetSubMapX(customObjKey, customObjectMap);
            }
            else
            {
                // Use the custom object type name as the key.
                mapX.SetSubMapX(typeof(T).FullName, customObject.ToMap());
            }
        }

        /// <summary>
        /// Return an instance of type T from the specified MapX instance.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="mapX"></param>
        /// <returns></returns>
        public static T GetCustomObject<T>(this IMapX mapX) where T : IMapObject, new()
        {
            // Reads back what SetCustomObject wrote. The attribute key is tried first and the full
            // type name second, so objects stored under either key are found.
            string customObjectKey;

            if (TryGetAttribute(typeof(T), out CustomObjectAttribute attr))
            {
                customObjectKey = attr.Key;

                // Attribute key not found. Try the type name.
                if (!mapX.ContainsMapX(customObjectKey))
                {
                    // An attribute may be added to a type after objects were already saved under
                    // its type name; this fallback still finds those older entries.
                    customObjectKey = typeof(T).FullName;
                }
            }
            else
            {
                customObjectKey = typeof(T).FullName;
            }

            // Custom object not found.
            if (!mapX.ContainsMapX(customObjectKey))
            {
                // A missing key yields default(T), which is null when T is a reference type, so
                // callers must test the result.
                return default(T);
            }

            var customObjectMap = mapX.SubMapX(customObjectKey);

            // Construction or FromMap may throw on malformed map data. Any exception is swallowed
            // and reported as default(T), the same result as a missing key.
            try
            {
                var instance = new T();
                instance.FromMap(customObjectMap);
                return instance;
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Add an HsbMap under the specified key to MapX.
        /// Any coordinates in the specified HsbMap will
        /// be stored relative to the specified coordinate system.
        /// </summary>
        /// <param name="mapX"></param>
        /// <param name="key"></param>
        /// <param name="subMap"></param>
        /// <param name="csRefOrig"></param>
        public static void SetSubMapX(this IMapX mapX, string key, HsbMap subMap, CoordSys csRefOrig)
        {
            // Use a copy for all kinds of modifications seen below
            // to avoid modifications of the passed map.

            if (string.IsNullOrEmpty(key) || subMap == null || csRefOrig == null)
            {
                // With no key, map or coordinate system nothing can be tagged, so the sub-map is
                // stored as it was passed and SubMapX later returns it untransformed.
                mapX.SetSubMapX(key, subMap);
                return;
            }

            // The reference frame goes into its own small map under "csRef" using AddCoordSys, so
            // TryGetCoordSys can read it back from the same four keys.
            var csRefOrigMap = new HsbMap();

            csRefOrigMap.AddCoordSys(csRefOrig);

            // The extra "csRef" entry is set on the clone, so the caller's subMap does not gain
            // that entry.
            var localSubMap = subMap.Clone() as HsbMap;
            localSubMap.SetAddMap("csRef", csRefOrigMap);
            mapX.SetSubMapX(key, localSubMap);
        }

        /// <summary>
        /// Get the HsbMap stored as key in MapX, transformed
        /// from the original coordinate system specification
        /// to the current coordinate system. Return null if 
        /// the filter 'key' is not found.
        /// </summary>
        /// <param name="mapX"></param>
        /// <param name="key"></param>
        /// <param name="csRefMod"></param>
        /// <returns></returns>
        public static HsbMap SubMapX(this IMapX mapX, string key, CoordSys csRefMod)
        {
            // Counterpart of the tagging SetSubMapX overload. When csRefMod is null, no "csRef"
            // entry exists, or the stored frame cannot be read or is invalid, the sub-map comes
            // back as stored, with no transformation.
            var subMap = mapX.SubMapX(key);

            if (subMap == null || csRefMod == null)
            {
                return subMap;
            }

            // Maps written by the plain SetSubMapX overload have no "csRef" entry; they are
            // returned unchanged.
            var csRefOrigMap = subMap.GetMap("csRef");

            if (csRefOrigMap == null)
            {
                return subMap;
            }

            if (!TryGetCoordSys(csRefOrigMap, out CoordSys csRefOrig) || csRefOrig.IsInvalid())
            {
                return subMap;
            }

            // Invert the original and transform into the modified CS.
            // SubMapX.TransformBy(csOrigInverted.TransformBy(csMod))
            var csRefModTransf = csRefOrig.Inverse();
            // Inverting the stored frame and applying csRefMod yields one transform that moves
            // content from the old frame into the new one. Example with equal axes: stored under
            // origin (100,0,0) and read with origin (150,0,0), a point 10 units from the old
            // origin ends up 10 units from the new one, a shift of +50 in X.
            csRefModTransf.TransformBy(csRefMod);
            subMap.TransformBy(csRefModTransf);
            return subMap;
        }

        /// <summary>
        /// Reflection lookup of the first attribute of type T on type, inherited attributes
        /// included. Any exception thrown by the lookup is turned into a false result with a null
        /// attribute.
        /// </summary>
        private static bool TryGetAttribute<T>(Type type, out T attribute) where T : Attribute
        {
            try
            {
                // With several matching attributes, only the first one returned by reflection is
                // used.
                attribute = type.GetCustomAttributes(typeof(T), true).FirstOrDefault() as T;
                return attribute != null;
            }
            catch (Exception)
            {
            }
            attribute = null;
            return false;
        }

        /// <summary>
        /// Inside test for a point against a planar polyline. The point is first placed in the
        /// polyline's plane, then the angles it subtends to each pair of neighbouring vertices are
        /// added up.
        /// </summary>
        private static bool Contains(this PLine pline, Point3d p)
        {
            Vector3d plineNormal = pline.Normal();
            // Offsets p along the polyline normal by its signed distance to the plane origin. This
            // puts p in the polyline plane, so the angle test works in two dimensions.
            p.TransformBy(plineNormal * plineNormal.DotProduct(pline.MyCoordSys().PtOrg - p));
            Point3dCollection plinepoints = pline.VertexPoints(false);
            double angleSum = 0;
            // Only consecutive vertex pairs are visited. The closing edge therefore counts only if
            // the vertex list repeats the first vertex at its end.
            for (int i = 0; i < plinepoints.Count - 1; i++)
            {
                Point3d pt1 = plinepoints[i];
                Point3d pt2 = plinepoints[i + 1];
                Vector3d vecFirst = pt1 - p;
                Vector3d vecNext = pt2 - p;
                angleSum += Math.Abs(vecFirst.AngleTo(vecNext));
            }

            // The sum of unsigned angles is compared with a full turn at a loose tolerance of 0.1
            // radians. A point well inside a closed outline gives about 2π (6.283).
            return Tolerance.AreValuesEqual(2 * Math.PI, angleSum, 0.1);
        }

        /// <summary>
        /// Unit of a property, read from its UnitTypeAttribute. Only properties of type double can
        /// carry a unit; every other type, and any double without the attribute, gives NoUnit.
        /// </summary>
        public static UnitType UnitType(this PropertyInfo propertyInfo)
        {
            if (propertyInfo.PropertyType != typeof(double))
            {
                return lordaLio.Collections.UnitType.NoUnit;
            }

            // Inherited attributes are not searched here, unlike TryGetAttribute. When several are
            // present, the first is used.
            var attrs = propertyInfo.GetCustomAttributes(typeof(UnitTypeAttribute), false);

            if (attrs.Length == 0)
            {
                return lordaLio.Collections.UnitType.NoUnit;
            }

            return (attrs[0] as UnitTypeAttribute).UnitType;
        }

        /// <summary>
        /// Every formatting overload follows this pattern: build a GarviNixFormatContext from a
        /// unit notation, the unit system of the formatted object, a resolver and the fixed value
        /// 15, then let VariableFormatter expand the format for that object.
        /// </summary>
        public static string Format(this Entity entity, string format)
        {
            return VariableFormatter.Format(new GarviNixFormatContext(UnitNotation.Default, UnitSystemFromObject(entity), defaultVariableResolver, 15), entity, format);
        }

        public static string Format(this Entity entity, string format, IVariableResolver additionalVariableResolver)
        {
            IVariableResolver variableResolver;

            // A null extra resolver falls back to the shared default. Otherwise a composite is
            // built with the default listed first and the caller's resolver second. The dictionary
            // overloads list the two kinds in the reverse order.
            if (additionalVariableResolver != null)
                variableResolver = new CompositeVariableResolver(new[]
                {
                    defaultVariableResolver,
                    additionalVariableResolver
                });
            else
                variableResolver = defaultVariableResolver;

            return VariableFormatter.Format(new GarviNixFormatContext(UnitNotation.Default, UnitSystemFromObject(entity), variableResolver, 15), entity, format);
        }

        public static string Format(this Entity entity, string format, IDictionary<string, object> variables)
        {
            // A new GarviNixFormatVariableResolver is built on each call, not the shared one. It
            // is placed after the dictionary resolver that wraps the caller's variables.
            var additionalVariableResolver = new GarviNixFormatVariableResolver();
            var dictionaryVariableResolver = new DictionaryVariableResolver(variables);

            var variableResolver = new CompositeVariableResolver(new IVariableResolver[]
            {
                dictionaryVariableResolver,
                additionalVariableResolver
            });

            return VariableFormatter.Format(new GarviNixFormatContext(UnitNotation.Default, UnitSystemFromObject(entity), variableResolver, 15), entity, format);
        }

        public static string Format(this Entity entity, string format, UnitNotation unitNotation)
        {
            return VariableFormatter.Format(new GarviNixFormatContext(unitNotation, UnitSystemFromObject(entity), defaultVariableResolver, 15), entity, format);
        }

        public static string Format(this Entity entity, string format, IDictionary<string, object> variables, UnitNotation unitNotation)
        {
            var additionalVariableResolver = new GarviNixFormatVariableResolver();
            var dictionaryVariableResolver = new DictionaryVariableResolver(variables);

            var variableResolver = new CompositeVariableResolver(new IVariableResolver[]
            {
                dictionaryVariableResolver,
                additionalVariableResolver
            });

            return VariableFormatter.Format(new GarviNixFormatContext(unitNotation, UnitSystemFromObject(entity), variableResolver, 15), entity, format);
        }

        /// <summary>
        /// Group overloads match the Entity ones. The unit system comes from the group when it
        /// implements IUnitSystemAware.
        /// </summary>
        public static string Format(this Group group, string format)
        {
            return VariableFormatter.Format(new GarviNixFormatContext(UnitNotation.Default, UnitSystemFromObject(group), defaultVariableResolver, 15), group, format);
        }

        public static string Format(this Group group, string format, IDictionary<string, object> variables)
        {
            var additionalVariableResolver = new GarviNixFormatVariableResolver();
            var dictionaryVariableResolver = new DictionaryVariableResolver(variables);

            var variableResolver = new CompositeVariableResolver(new IVariableResolver[]
            {
                dictionaryVariableResolver,
                additionalVariableResolver
            });

            return VariableFormatter.Format(new GarviNixFormatContext(UnitNotation.Default, UnitSystemFromObject(group), variableResolver, 15), group, format);
        }

        /// <summary>
        /// Formats any object. UnitSystemFromObject picks the unit system, so a null or
        /// unit-unaware object uses the project default.
        /// </summary>
        public static string FormatObject(this object obj, string format)
        {
            return VariableFormatter.Format(new GarviNixFormatContext(UnitNotation.Default, UnitSystemFromObject(obj), defaultVariableResolver, 15), obj, format);
        }

        public static string FormatObject(this object obj, string format, Dictionary<string, object> variables)
        {
            var additionalVariableResolver = new GarviNixFormatVariableResolver();
            var dictionaryVariableResolver = new DictionaryVariableResolver(variables);

            var variableResolver = new CompositeVariableResolver(new IVariableResolver[]
            {
                dictionaryVariableResolver,
                additionalVariableResolver
            });

            return VariableFormatter.Format(new GarviNixFormatContext(UnitNotation.Default, UnitSystemFromObject(obj), variableResolver, 15), obj, format);
        }

        /// <summary>
        /// The pattern test is false for null, so a null object gets Project.DefaultUnitSystem and
        /// not an exception.
        /// </summary>
        private static UnitSystem UnitSystemFromObject(object obj)
        {
            var unitSys = Project.DefaultUnitSystem;

            if (obj is IUnitSystemAware unitSystemAware)
                unitSys = unitSystemAware.UnitSystem;

            return unitSys;
        }

        /// <summary>
        /// The callback is wrapped in a FunctionVariableResolver and passed to a new
        /// GarviNixFormatVariableResolver. That single resolver is used alone, without the shared
        /// default.
        /// </summary>
        public static string FormatObject(this object obj, string format, Func<object, string, object> memberResolver)
        {
            var additionalVariableResolver = new GarviNixFormatVariableResolver(new FunctionVariableResolver(memberResolver));

            return VariableFormatter.Format(new GarviNixFormatContext(UnitNotation.Default, UnitSystemFromObject(obj), additionalVariableResolver, 15), obj, format);
        }

        public static string FormatObject(this object obj, string format, UnitNotation unitNotation)
        {
            return VariableFormatter.Format(new GarviNixFormatContext(unitNotation, UnitSystemFromObject(obj), defaultVariableResolver, 15), obj, format);
        }

        public static string FormatObject(this object obj, string format, Dictionary<string, object> variables, UnitNotation unitNotation)
        {
            var additionalVariableResolver = new GarviNixFormatVariableResolver();
            var dictionaryVariableResolver = new DictionaryVariableResolver(variables);

            var variableResolver = new CompositeVariableResolver(new IVariableResolver[]
            {
                dictionaryVariableResolver,
                additionalVariableResolver
            });

            return VariableFormatter.Format(new GarviNixFormatContext(unitNotation, UnitSystemFromObject(obj), variableResolver, 15), obj, format);
        }

        /// <summary>
        /// Replaces proxy extrusion profiles of sourceProject with full definitions from
        /// profileProject, matched by profile name. Proxies whose name is absent from
        /// profileProject stay as they are.
        /// </summary>
        public static void ResolveProfiles(this IProject sourceProject, Project profileProject)
        {
            var extrusionProfiles = GetExtrusionProfiles(sourceProject);
            var profiles = GetExtrusionProfiles(profileProject);

            // Keeps only proxies whose ProfileName the profile collection contains, so the indexer
            // lookup in the loop cannot miss.
            var proxyExtrusionProfiles = extrusionProfiles.Where(s => s.IsProxy && profiles.Contains(s.ProfileName));

            foreach (var itemOnly in proxyExtrusionProfiles)
            {
                // The matching definition's data is copied onto the existing proxy object, so
                // references to that proxy stay valid.
                var sourceProfile = profiles[itemOnly.ProfileName];

                itemOnly.CopyFrom(sourceProfile);
            }
        }

        /// <summary>
        /// Return a collection of all extrusion profiles in the project.
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public static DictionaryObjectCollection<ExtrusionProfile> GetExtrusionProfiles(this IProject project)
        {
            // A typed view over the project's ExtrusionProfile collection; ResolveProfiles uses it
            // on both projects.
            return project.GetCollection<ExtrusionProfile>();
        }

        public static string Format(this IProject project, string format)
        {
            return VariableFormatter.Format(new GarviNixFormatContext(UnitNotation.Default, UnitSystemFromObject(project), defaultVariableResolver, 15), project, format);
        }

        public static string Format(this IProject project, string format, IDictionary<string, object> variables)
        {
            var additionalVariableResolver = new GarviNixFormatVariableResolver();
            var dictionaryVariableResolver = new DictionaryVariableResolver(variables);

            var variableResolver = new CompositeVariableResolver(new IVariableResolver[]
            {
                dictionaryVariableResolver,
                additionalVariableResolver
            });

            return VariableFormatter.Format(new GarviNixFormatContext(UnitNotation.Default, UnitSystemFromObject(project), variableResolver, 15), project, format);
        }

        /// <summary>
        /// Returns the queued commands whose name matches commandName, comparing by the current
        /// culture and ignoring case.
        /// </summary>
        public static IEnumerable<MMCommand> GetCommands(this IProject project, string commandName)
        {
            // A null project or command queue raises NullReferenceException here, at the call, and
            // not later during enumeration.
            if (project == null || project.MMCommandQueue == null)
            {
                throw new NullReferenceException();
            }

            // The filter is a deferred LINQ query: it reads the queue when enumerated, not when
            // GetCommands returns.
            return project.MMCommandQueue.Where(p => string.Equals(commandName, p.Name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Builds a polyline from the points in the order given and reports whether it runs
        /// clockwise, by the sign of SignedArea.
        /// </summary>
        internal static bool IsClockwise(this IEnumerable<Point3d> points)
        {
            return IsClockWise(new PLine(new Point3dCollection(points.ToArray())));
        }

        private static bool IsClockWise(this PLine pline)
        {
            // A positive signed area means clockwise (see the unit square example in SignedArea);
            // zero, as for collinear points, counts as not clockwise.
            return SignedArea(pline) > 0;
        }

        /// <summary>
        /// Signed area from the trapezoid rule over the polyline's vertices in its own plane. The
        /// polyline is worked on as a clone, so the caller's polyline is not transformed.
        /// </summary>
        private static double SignedArea(this PLine pline)
        {
            var clonePline = pline.Clone() as PLine;
            var invertedCoordSys = clonePline.MyCoordSys().Inverse();

            // The inverse of the polyline's own frame places it in local X/Y, where only the X and
            // Y of the vertices matter.
            clonePline.TransformBy(invertedCoordSys);
            // The line approximation (tolerance 0.0001, limit 100000) gives a vertex list that the
            // trapezoid sum can handle as straight edges.
            clonePline.ConvertToLineApprox(0.0001, 100000);

            Point3dCollection points = clonePline.VertexPoints(false);

            double sum = 0;

            for (int i = 0; i < points.Count - 1; i++)
            {
                Point3d p1 = points[i];
                Point3d p2 = points[i + 1];

                // Each edge adds the area under it down to the X axis. Unit square
                // (0,0),(1,0),(1,1),(0,1),(0,0): only the top edge counts, 0.5*(1+1)*(0-1) = -1.
                // So counterclockwise is negative and clockwise positive.
                sum += 0.5 * (p1.Y + p2.Y) * (p2.X - p1.X);
            }

            return sum;
        }

        public static double Area(this PLine pline)
        {
            // Unsigned area: the unit square gives 1 in either winding direction.
            return Math.Abs(SignedArea(pline));
        }

        /// <summary>
        /// Returns the SimpleBody for the Beam.
        /// </summary>
        /// <param name="beam"></param>
        /// <returns></returns>
        public static SimpleBody ProfileBody(this Beam beam)
        {
            // Without a profile or a profile shape, the beam's box shape (Quader) is used as the
            // body.
            if (beam.ExtrProf == null || beam.ExtrProf.Shape == null)
            {
                return new SimpleBody(beam.Quader());
            }
            else
            {
                var cs = beam.CoordSys;

                // prevent IndexOutOfRange exception when profile shape is empty
                var rings = beam.ExtrProf.Shape.AllRings();

                // An empty shape has no first ring; indexing rings[0] would throw, so a warning is
                // logged and the box is used.
                if (rings.Count() == 0)
                {
                    logger.Warn("No rings found in shape for profile '{0}'.", beam.ExtrProf.Name);

                    return new SimpleBody(beam.Quader());
                }

                // Only the first ring is extruded. A clone is taken so that positioning it does
                // not move the profile's own ring.
                var pline = rings[0].PLine.Clone() as PLine;

                // project this:
                //       ptRef
                //  *--------------
                //  |     |       |
                //  |  c  | x     |
                //  |     |       |
                //  |     |       |
                //  |     |       |
                //  |     |       |
                //  |     |       |
                //  ----------------
                //  *

                var projPt = new Line(beam.PtRef, cs.VecX)
                                .ClosestPointTo(beam.SolidCentre)
                                    - cs.VecX * beam.SolidLength / 2;

                // projPt is the point on the beam axis through PtRef nearest to SolidCentre, moved
                // back half the solid length. Example: axis point 1500 from PtRef, SolidLength
                // 2000, so projPt lies 500 from PtRef at the solid's start. This frame maps
                // profile X to beam Y, Y to Z and Z to X, with the origin at projPt.
                var csProf = CoordSys.NewAlignCoordSys(Point3d.WorldOrigin,
                                                       Vector3d.WorldX,
                                                       Vector3d.WorldY,
                                                       Vector3d.WorldZ,
                                                       projPt,
                                                       cs.VecY,
                                                       cs.VecZ,
                                                       cs.VecX);
                pline.TransformBy(csProf);

                // The placed profile is extruded along the beam axis for the full solid length, so
                // it covers the solid from start to end.
                return new SimpleBody(pline, beam.VecX * beam.SolidLength, beam.CoordSys);
            }
        }

        /// <summary>
        /// Returns the shape of the extrusion profile of the beam. It is projected onto
        /// a plane that is defined through the centroid of the beam and the normal, if
        /// it is parallel to the vecX of the beam.
        /// </summary>
        /// <param name="beam"></param>
        /// <param name="beamXPlane"></param>
        /// <returns></returns>
        public static PlaneProfile ExtrProfShapeInBeamXPlane(this Beam beam, Plane beamXPlane)
        {
            // Null is returned for a missing beam, profile, shape or frame, and for a plane that
            // is not perpendicular to the beam axis.
            if (beam == null || beam.ExtrProf == null || beam.ExtrProf.Shape == null)
            {
                return null;
            }

            var cs = beam.CoordSys;

            if (cs == null)
            {
                return null;
            }

            // Only a plane across the beam is accepted, meaning its normal runs along the beam X
            // axis; the profile could not lie flat in any other plane.
            if (!beamXPlane.Normal.IsParallelTo(cs.VecX))
            {
                return null;
            }

            // The profile origin is where the beam axis through PtRef meets the plane. The axis
            // mapping below is the same as in ProfileBody.
            var projPt = new Line(beam.PtRef, cs.VecX)
                .Intersect(beamXPlane, 0);

            var csProf = CoordSys.NewAlignCoordSys(Point3d.WorldOrigin,
                Vector3d.WorldX,
                Vector3d.WorldY,
                Vector3d.WorldZ,
                projPt,
                cs.VecY,
                cs.VecZ,
                cs.VecX);

            // The shape is cloned, so the profile stored on ExtrProf keeps its own placement.
            var profile = (beam.ExtrProf.Shape.Clone() as PlaneProfile);
            profile.TransformBy(csProf);

            return profile;
        }

        public static SimpleBody BodyWithAnalysedCuts(this GenBeam beam)
        {
            // The body is centred on SolidCentre, set on a cloned frame; the beam's own frame is
            // not the one whose origin is changed here.
            var actualCoordSys = beam.CoordSys.Clone() as CoordSys; // Just to emphasize that it is NOT extended!
            actualCoordSys.PtOrg = beam.SolidCentre;

            // Only AnalysedCut tools decide whether the body is lengthened and cut.
            var hasCuts = beam.AnalysedTools.OfType<AnalysedCut>().Any();

            if (!hasCuts)
            {
                // With no cuts, the plain solid box is returned with its real length, not
                // lengthened.
                return new SimpleBody(actualCoordSys, beam.SolidLength, beam.SolidWidth, beam.SolidHeight);
            }

            // When cuts exist, the length is extended by 100 mm converted to the beam's
            // length unit, and the cut planes define the ends of the body. Only cuts are applied;
            // other analysed tools are ignored.
            double extendedLength = beam.SolidLength + UnitSystem.ConvertLengthUnit(LengthUnit.Millimeter, beam.LengthUnit, 100);

            // Example: SolidLength 3000 in millimetres becomes a 3100 box, 50 past each end, so
            // the cut planes have material to trim.
            var body = new SimpleBody(actualCoordSys, extendedLength, beam.SolidWidth, beam.SolidHeight);
            
            foreach (var item in beam.AnalysedTools)
            {
                if(item is AnalysedCut analysedCut)
                {
                    var plane = new Plane(analysedCut.Origin, analysedCut.Normal);
                    // Each cut plane trims the convex body in turn, and the result feeds the next
                    // cut.
                    body = body.CutConvexBody(plane);
                }
            }

            return body;
        }

        public static SimpleBody CutRibBody(this Beam beam)
        {
            // Builds an eight-corner body whose length varies by corner. Each corner takes its own
            // X offset from the matching CutRib position on the beam.
            Vector3d vecX = beam.VecX;
            Vector3d vecY = beam.VecY;
            Vector3d vecZ = beam.VecZ;

            Point3d pt0 = beam.SolidCentre;

            var pts = new Point3dCollection();
            // Points 0 to 3 use the Pos offsets and 4 to 7 the Neg offsets. In both groups the
            // corners go round the section in the same order: +Y+Z, -Y+Z, -Y-Z, +Y-Z, with half
            // width and half height as offsets.
            pts.Add(pt0 + vecX * beam.CutRib1Pos + vecY * (beam.SolidWidth / 2) + vecZ * (beam.SolidHeight / 2));
            pts.Add(pt0 + vecX * beam.CutRib2Pos - vecY * (beam.SolidWidth / 2) + vecZ * (beam.SolidHeight / 2));
            pts.Add(pt0 + vecX * beam.CutRib3Pos - vecY * (beam.SolidWidth / 2) - vecZ * (beam.SolidHeight / 2));
            pts.Add(pt0 + vecX * beam.CutRib4Pos + vecY * (beam.SolidWidth / 2) - vecZ * (beam.SolidHeight / 2));
            pts.Add(pt0 + vecX * beam.CutRib1Neg + vecY * (beam.SolidWidth / 2) + vecZ * (beam.SolidHeight / 2));
            pts.Add(pt0 + vecX * beam.CutRib2Neg - vecY * (beam.SolidWidth / 2) + vecZ * (beam.SolidHeight / 2));
            pts.Add(pt0 + vecX * beam.CutRib3Neg - vecY * (beam.SolidWidth / 2) - vecZ * (beam.SolidHeight / 2));
            pts.Add(pt0 + vecX * beam.CutRib4Neg + vecY * (beam.SolidWidth / 2) - vecZ * (beam.SolidHeight / 2));

            // The frame maps the beam frame at SolidCentre onto the world frame, so the
            // transformed points are in beam-local coordinates.
            var cs = CoordSys.NewAlignCoordSys(pt0, beam.CoordSys.VecX, beam.CoordSys.VecY, beam.CoordSys.VecZ,
                                               Point3d.WorldOrigin, Vector3d.WorldX, Vector3d.WorldY, Vector3d.WorldZ);
            pts.TransformBy(cs);

            // Twelve edges: the two four-corner rings (0-3 and 4-7), then four edges joining
            // corner i to corner i+4.
            var edgeIndices = new Indices();
            edgeIndices.Add(0, 1);
            edgeIndices.Add(1, 2);
            edgeIndices.Add(2, 3);
            edgeIndices.Add(3, 0);
            edgeIndices.Add(4, 5);
            edgeIndices.Add(5, 6);
            edgeIndices.Add(6, 7);
            edgeIndices.Add(7, 4);
            edgeIndices.Add(0, 4);
            edgeIndices.Add(1, 5);
            edgeIndices.Add(2, 6);
            edgeIndices.Add(3, 7);

            // Six quadrilateral faces, each a four-index list into the eight corners.
            var surfIndices = new Indices();
            surfIndices.Add(0, 4, 5, 1);
            surfIndices.Add(7, 6, 5, 4);
            surfIndices.Add(7, 3, 2, 6);
            surfIndices.Add(0, 1, 2, 3);
            surfIndices.Add(0, 3, 7, 4);
            surfIndices.Add(1, 5, 6, 2);

            // The body holds local points; its CoordSys, a clone of the beam's frame, places them
            // back in the model.
            return new SimpleBody(pts, surfIndices, edgeIndices) { CoordSys = beam.CoordSys.Clone() as CoordSys };
        }

        public static BvnDataSet GetBvnDataSet(this Beam beam)
        {
            // A beam without a parent project has no data set, so null is returned and nothing is
            // looked up.
            var project = beam.ParentProject;

            if (project == null)
            {
                return null;
            }

            return project.BvnDataSets.GetBvnDataForBeam(beam);
        }

        public static PlaneProfile GetProjectedProfile(this IEnumerable<GenBeam> genBeams, CoordSys coordSys, Predicate<GenBeam> predicate, double dBlowupShrinkDistance)
        {
            // Union of the shadow profiles of the selected beams on the plane through
            // coordSys.PtOrg with normal VecZ. The predicate is called for every beam, so it must
            // not be null.
            var projProf = new PlaneProfile(coordSys);
            var plane = new Plane(coordSys.PtOrg, coordSys.VecZ);

            foreach (var genBeam in genBeams)
            {
                // Skip body if not valid
                if ((!predicate.Invoke(genBeam)) || genBeam.RealSimpleBody == null)
                {
                    continue;
                }

                // Beams whose shadow cannot be made (null) add nothing to the union.
                var genBeamProf = genBeam.RealSimpleBody.ShadowProfile(plane);

                if (genBeamProf == null)
                {
                    continue;
                }

                // A negative shrink grows each shadow by the distance before the union. Shrinking
                // the union back by the same amount closes gaps of about twice that distance.
                // Example: distance 6, two shadows 10 apart, each grows by 6, they overlap, and
                // after shrinking they stay joined.
                genBeamProf.Shrink(-dBlowupShrinkDistance);
                projProf.DoBooleanWith(genBeamProf, PlaneProfile.PlaneProfileBooleanType.Union);
            }

            // The whole union is shrunk once at the end, reversing the growth on its outer edges.
            projProf.Shrink(dBlowupShrinkDistance);

            return projProf;
        }

        public static bool GetBounds(this IEnumerable<GenBeam> genBeams,
                                     CoordSys coordSys,
                                     Predicate<GenBeam> predicate,
                                     out Point3d minPoint,
                                     out Point3d maxPoint)
        {
            // GenBeam version of GetEntityBounds; the Entity predicate casts each entity back to
            // GenBeam for the caller's predicate.
            return GetEntityBounds(genBeams,
                                   coordSys,
                                   e => predicate.Invoke(e as GenBeam),
                                   out minPoint,
                                   out maxPoint);
        }

        public static bool GetEntityBounds(
            this IEnumerable<Entity> entities,
            CoordSys coordSys,
            Predicate<Entity> predicate,
            out Point3d minPoint,
            out Point3d maxPoint)
        {
            // Axis-aligned bounds of the selected entities in coordSys. success only says that at
            // least one entity had body points.
            bool success = false;

            // Min, max initialization.
            double minLengthDistance = double.MaxValue;
            double minWidthDistance = double.MaxValue;
            double minHeightDistance = double.MaxValue;

            double maxLengthDistance = double.MinValue;
            double maxWidthDistance = double.MinValue;
            double maxHeightDistance = double.MinValue;

            Vector3d vecLength = coordSys.VecX;
            Vector3d vecWidth = coordSys.VecY;
            Vector3d vecHeight = coordSys.VecZ;

            // An entity is skipped when the predicate rejects it or when it has no RealSimpleBody.
            foreach (var entity in entities)
            {
                // Skip body if not valid
                if (!predicate.Invoke(entity) || entity.RealSimpleBody == null)
                {
                    continue;
                }

                var points = entity.RealSimpleBody.GetPoints();

                if (points != null && points.Count > 0)
                {
                    success = true;
                }

                foreach (var point in points)
                {
                    // Dot products with the frame axes give each point's local coordinates.
                    // Example: axes equal to world, PtOrg (100,0,0), point (250,20,5) gives
                    // (150,20,5).
                    double length = vecLength.DotProduct(point - coordSys.PtOrg);
                    double width = vecWidth.DotProduct(point - coordSys.PtOrg);
                    double height = vecHeight.DotProduct(point - coordSys.PtOrg);

                    minLengthDistance = Math.Min(length, minLengthDistance);
                    minWidthDistance = Math.Min(width, minWidthDistance);
                    minHeightDistance = Math.Min(height, minHeightDistance);

                    maxLengthDistance = Math.Max(length, maxLengthDistance);
                    maxWidthDistance = Math.Max(width, maxWidthDistance);
                    maxHeightDistance = Math.Max(height, maxHeightDistance);
                }
            }

            // With no points at all the local extremes keep their start values (MaxValue for the
            // minimum, MinValue for the maximum), so callers must check the return value.
            minPoint = new Point3d(minLengthDistance, minWidthDistance, minHeightDistance);
            maxPoint = new Point3d(maxLengthDistance, maxWidthDistance, maxHeightDistance);

            // The local minimum and maximum corners are turned back into model coordinates through
            // coordSys.
            minPoint.TransformBy(coordSys);
            maxPoint.TransformBy(coordSys);

            return success;
        }

        public static bool GetBounds(
            this IEnumerable<Point3d> points,
            CoordSys coordSys,
            out Point3d minPoint,
            out Point3d maxPoint)
        {
            // Same bounds computation as GetEntityBounds, applied directly to a point sequence
            // with no filter.
            bool success = false;

            // Min, max initialization.
            double minLengthDistance = double.MaxValue;
            double minWidthDistance = double.MaxValue;
            double minHeightDistance = double.MaxValue;

            double maxLengthDistance = double.MinValue;
            double maxWidthDistance = double.MinValue;
            double maxHeightDistance = double.MinValue;

            Vector3d vecLength = coordSys.VecX;
            Vector3d vecWidth = coordSys.VecY;
            Vector3d vecHeight = coordSys.VecZ;

            // A non-empty sequence is enough for success; Count() enumerates the sequence once
            // before the loop reads it again.
            if (points != null && points.Count() > 0)
            {
                success = true;
            }

            foreach (var point in points)
            {
                double length = vecLength.DotProduct(point - coordSys.PtOrg);
                double width = vecWidth.DotProduct(point - coordSys.PtOrg);
                double height = vecHeight.DotProduct(point - coordSys.PtOrg);

                minLengthDistance = Math.Min(length, minLengthDistance);
                minWidthDistance = Math.Min(width, minWidthDistance);
                minHeightDistance = Math.Min(height, minHeightDistance);

                maxLengthDistance = Math.Max(length, maxLengthDistance);
                maxWidthDistance = Math.Max(width, maxWidthDistance);
                maxHeightDistance = Math.Max(height, maxHeightDistance);
            }

            minPoint = new Point3d(minLengthDistance, minWidthDistance, minHeightDistance);
            maxPoint = new Point3d(maxLengthDistance, maxWidthDistance, maxHeightDistance);

            minPoint.TransformBy(coordSys);
            maxPoint.TransformBy(coordSys);

            return success;
        }

        public static void GetBounds(this IEnumerable<GenBeam> genBeams, CoordSys coordSys, out Point3d minPoint, out Point3d maxPoint)
        {
            // Always-true predicate, so all beams with a body count; the success flag is dropped.
            GetBounds(genBeams, coordSys, g => true, out minPoint, out maxPoint);
        }

        /// <summary>
        /// Return the bounds of all the beams contained in the collection.
        /// </summary>
        /// <param name="beams"></param>
        /// <param name="coordSys"></param>
        /// <param name="minPoint"></param>
        /// <param name="maxPoint"></param>
        public static void GetBounds(this IEnumerable<Beam> beams, CoordSys coordSys, out Point3d minPoint, out Point3d maxPoint)
        {
            // Casts each Beam to GenBeam and reuses the GenBeam bounds.
            GetBounds(beams.Cast<GenBeam>(), coordSys, out minPoint, out maxPoint);
        }

        /// <summary>
        /// Get the length of the Element in their internal CoordSys. 
        /// This length does not include all beam types.
        /// </summary>
        /// <param name="el"></param>
        /// <returns></returns>
        public static double Length(this Element el)
        {
            // Counts every GenBeam; the predicate overload below can leave some out.
            return el.Length(g => true);
        }

        public static double Length(this Element el, Predicate<GenBeam> genBeamPredicate)
        {
            // Uses the first out value of the element's GetDimensions overload as the length.
            el.GetDimensions(genBeamPredicate, out var length, out var _, out var _);
            return length;
        }

        /// <summary>
        /// Get the height of the Element in their internal CoordSys. 
        /// This height does not include all beam types.
        /// </summary>
        /// <param name="el"></param>
        /// <returns></returns>
        public static double Height(this Element el)
        {
            return el.Height(g => true);
        }

        public static double Height(this Element el, Predicate<GenBeam> genBeamPredicate)
        {
            // Uses the second out value of that overload as the height.
            el.GetDimensions(genBeamPredicate, out var _, out var height, out var _);
            return height;
        }

        /// <summary>
        /// Get the width of the Element in their internal CoordSys. 
        /// This width does not include all beam types.
        /// </summary>
        /// <param name="el"></param>
        /// <returns></returns>
        public static double Width(this Element el)
        {
            return el.Width(g => true);
        }

        public static double Width(this Element el, Predicate<GenBeam> genBeamPredicate)
        {
            // Uses the third out value of that overload as the width.
            el.GetDimensions(genBeamPredicate, out var _, out var _, out var width);
            return width;
        }

        /// <summary>
        /// Return length, width and height of all beams contained in the collection.
        /// </summary>
        /// <param name="beams"></param>
        /// <param name="coordSys"></param>
        /// <param name="length"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public static void GetDimensions(this IEnumerable<Beam> beams, CoordSys coordSys, out double length, out double width, out double height)
        {
            // Casts each Beam to GenBeam, counting every beam.
            GetDimensions(beams.Cast<GenBeam>(), coordSys, out length, out width, out height);
        }

        public static void GetDimensions(this IEnumerable<GenBeam> genBeams, CoordSys coordSys, out double length, out double width, out double height)
        {
            // Always-true predicate over all the beams.
            GetDimensions(genBeams, coordSys, g => true, out length, out width, out height);
        }

        public static void GetDimensions(this IEnumerable<GenBeam> genBeams,
                                         CoordSys coordSys,
                                         Predicate<GenBeam> predicate,
                                         out double length, out double width, out double height)
        {
            // The success flag is dropped, so a selection without any body points gives the huge
            // negative extents that come from the start values in GetEntityBounds.
            GetBounds(genBeams, coordSys, predicate, out Point3d min, out Point3d max);
            // Extents are the projections of the diagonal max-min on each axis. Example: local min
            // (0,0,0), max (2400,90,3000) gives length 2400, width 90, height 3000.
            length = coordSys.VecX.DotProduct(max - min);
            width = coordSys.VecY.DotProduct(max - min);
            height = coordSys.VecZ.DotProduct(max - min);
        }

        public static BeamCode BeamCode(this GenBeam beam)
        {
            // Wraps the beam's raw BeamCode string in a new BeamCode object on each call.
            return new BeamCode(beam.BeamCode);
        }

        public static IEnumerable<Beam> FilterBeamsParallel(this Vector3d direction, IEnumerable<Beam> beams)
        {
            // Deferred filters on each beam's X axis; the beams are tested only when the result is
            // enumerated.
            return beams.Where(b => b.VecX.IsParallelTo(direction));
        }

        public static IEnumerable<Beam> FilterBeamsPerpendicular(this Vector3d direction, IEnumerable<Beam> beams)
        {
            return beams.Where(b => b.VecX.IsPerpendicularTo(direction));
        }

        public static void GetDimensions(this IEnumerable<GenBeam> genBeams,
                                         CoordSys coordSys,
                                         Predicate<GenBeam> xpredicate,
                                         Predicate<GenBeam> ypredicate,
                                         Predicate<GenBeam> zpredicate,
                                         out double length, out double width, out double height)
        {
            // Like the single-predicate version, but each axis extent is measured only over the
            // beams its own predicate accepts.
            GetBounds(genBeams, coordSys, xpredicate, ypredicate, zpredicate, out Point3d min, out Point3d max);
            length = coordSys.VecX.DotProduct(max - min);
            width = coordSys.VecY.DotProduct(max - min);
            height = coordSys.VecZ.DotProduct(max - min);
        }

        public static SimpleBody GetBody(this Element element)
        {
            // Tries bodies in order: a wall's profile body, then its outline body, then a box
            // built from the element bounds for anything still null, including non-wall elements.
            var wall = element as ElementWall;
            SimpleBody body = null;

            // First dig through the generated body
            if (wall != null)
            {
                body = wall.GetProfileBody();

                if (body == null)
                {
                    body = wall.GetOutlineBody();
                }
            }

            // Nevertheless this still was not possible, just make a box out of the actual dimensions after all
            if (body == null)
            {
                body = element.GetFrameworkBody();
            }

            return body;
        }

        public static SimpleBody GetOutlineBody(this ElementWall wall)
        {
            // The four-corner outline of the wall is extruded along the wall Y axis by BaseHeight.
            var cs = wall.CoordSys;

            return new SimpleBody(wall.GetOutlineShape(), cs.VecY * wall.BaseHeight);
        }

        public static SimpleBody GetFrameworkBody(this Element element)
        {
            // Bounds come from the element's own GetBounds overload. Length and height span a
            // rectangle starting at min in the X/Z plane.
            element.GetBounds(out Point3d min, out Point3d max);
            var cs = element.CoordSys;

            double length = cs.VecX.DotProduct(max - min);
            double height = cs.VecZ.DotProduct(max - min);
            double width = cs.VecY.DotProduct(max - min);

            // Rectangle corners: min, +X length, +X length +Z height, +Z height. It is extruded
            // along Y by the width.
            return new SimpleBody(new PLine(min,
                                            min + cs.VecX * length,
                                            min + cs.VecX * length + cs.VecZ * height,
                                            min + cs.VecZ * height),
                                  cs.VecY * width);
        }

        public static SimpleBody GetProfileBody(this ElementWall wall)
        {
            // The wall body is taken from the first ring of the gross profile at index 0, or from
            // the wall envelope when that profile has no rings. It is null when neither gives a
            // polyline.
            var cs = wall.CoordSys;
            SimpleBody body = null;
            PLine pline = null;

            // Take the profile stored in the database, or the wall envelope if there is none

            var rings = wall.GetProfBrutto(0).AllRings();

            if (rings.Count() > 0)
            {
                pline = rings[0].PLine;
            }
            else
            {
                pline = wall.WallEnvelope();
            }

            if (pline != null)
            {
                // The polyline is moved along the wall Z axis by the distance between its plane
                // origin and the wall origin, so its plane passes through the wall origin.
                double depth = wall.CoordSys.VecZ.DotProduct(cs.PtOrg - pline.MyCoordSys().PtOrg);
                pline.TransformBy(cs.VecZ * depth);

                // The thickness is the Z distance between Point4 and Point1, taken as an absolute
                // value so the order of the two points does not matter.
                double height = Math.Abs(wall.CoordSys.VecZ.DotProduct(wall.Point4 - wall.Point1));

                // The extrusion runs along -Z from the wall origin plane.
                body = new SimpleBody(pline, -cs.VecZ * height);
            }

            return body;
        }

        public static PLine GetOutlineShape(this ElementWall wall)
        {
            // The four corner points Point1 to Point4 are joined in that order and closed into a
            // loop.
            var pline = new PLine(wall.Point1, wall.Point2, wall.Point3, wall.Point4);
            pline.Close();

            return pline;
        }

        public static void MoveWithEntitiesTo(this Element element, Group destinationGroup)
        {
            // Moves the element and its entities into destinationGroup's project. For a multi
            // element, each single element keeps the same entities after the move.
            bool isMultiWall = element is ElementMulti;
            Dictionary<string, Entity> entityLookup = null;
            Dictionary<string, IEnumerable<string>> singleWallEntityLookup = null;

            if (isMultiWall)
            {
                entityLookup = new Dictionary<string, Entity>();
                singleWallEntityLookup = new Dictionary<string, IEnumerable<string>>();

                // Before moving, each single element's entities are saved as handle paths under
                // its Number. Two single elements with the same Number would make Dictionary.Add
                // throw.
                foreach (var singleWall in ((ElementMulti) element).SingleElements)
                {
                    singleWallEntityLookup.Add(singleWall.Number,
                                               singleWall.EntitiesFromMultiElementBuild
                                                   .Select(e => e.Handle.HandlePath).ToList());
                }
            }

            // The list is copied first, because adding the entities to another project can change
            // what the element enumerates.
            var originalEntities = element.GetEntities<Entity>().ToList();
            var destinationProject = destinationGroup.ParentProject;

            // Move all entities in the element to the new project.
            foreach (var entity in originalEntities)
            {
                // The handle path is read before AddEntity, and entityLookup maps that earlier
                // path to the moved entity object.
                string originalHandlePath = entity.Handle.HandlePath;

                destinationProject.AddEntity(entity);

                if (isMultiWall)
                {
                    entityLookup.Add(originalHandlePath, entity);
                }
            }

            // And move the element to the destination group.
            destinationGroup.AddEntity(element);

            // Important! Add the entities back to the element in the new project.
            // This will trigger the re-evaluation of the EntitiesFromMultiElementBuild for
            // a multi wall.
            foreach (var entity in originalEntities)
            {
                // Re-adding after the element has joined the group ties the entities to it inside
                // the destination project. The single-element lists must be rebuilt after this
                // step, not before.
                element.AddEntity(entity);
            }

            // Update the single wall associations.
            if (isMultiWall)
            {
                // Each single element gets the moved entities found through its saved paths. A
                // path missing from entityLookup throws KeyNotFoundException.
                foreach (var singleWall in ((ElementMulti) element).SingleElements)
                {
                    // The lookup uses the same Number key under which the list was saved before
                    // the move.
                    var entityHandles = singleWallEntityLookup[singleWall.Number];
                    singleWall.EntitiesFromMultiElementBuild =
                        entityHandles
                            .Select(e => entityLookup[e])
                            .ToArray();
                }
            }
        }

        internal static void UpdateSingleWallEntities(this ElementMulti mw)
        {
            // Gives each GenBeam of the multi element to one single element. The single elements
            // are ordered along the multi element X axis and tested one at a time.
            var thisCoorSys = mw.CoordSys;
            // Sort the wallsOrdered based on their distance in the VecX direction of the MultiWall
            var sortedSingleWalls = mw.SingleElements.OrderBy(sw => thisCoorSys.VecX.DotProduct(sw.CoordSys.PtOrg - thisCoorSys.PtOrg)).ToList();
            // The entities which should be assigned to the SingleWall
            var singleWallEntities = new List<List<Entity>>();
            sortedSingleWalls.ForEach((s) =>
            {
                singleWallEntities.Add(new List<Entity>());
            });

            // Get all the beams in the MultiWall and figure out which SingleWall they belong to, based on their WorldCoordSys position

            foreach (GenBeam genBeam in mw.GetEntities<GenBeam>())
            {
                // The first single element whose next neighbour lies clear beyond the beam takes
                // it. Beams that fit no earlier element fall to the last one.
                for (int i = 0; i < sortedSingleWalls.Count; i++)
                {
                    // The last SingleWall can just uses the rest of the GenBeams as all the previous failed the condition
                    if (i == sortedSingleWalls.Count - 1)
                    {
                        // When there is only one single element, this branch takes every beam.
                        singleWallEntities[i].Add(genBeam);
                    }
                    else
                    {
                        // The half size toward the next element is half the width when the beam Z
                        // axis matches the multi element Z axis, otherwise half the height.
                        // Example: next origin 100 ahead along its X axis, half width 45, rounded
                        // 55 > 0, so the beam stays with element i. At 20 ahead, 20-45 < 0, so the
                        // next element is tried. Math.Round sends results under 0.5 to 0, and
                        // those fail.
                        var otherCoorSys = sortedSingleWalls[i + 1].CoordSys;
                        // Find the dimension which is parallel to our MultiWalls VecZ coordinate direction
                        double dim;
                        if (genBeam.VecZ.IsParallelTo(mw.CoordSys.VecZ))
                        {
                            dim = genBeam.SolidWidth / 2;
                        }
                        else
                        {
                            dim = genBeam.SolidHeight / 2;
                        }

                        // Get the closest dimension of the GenBeam to the other SingleWalls
                        if (Math.Round(otherCoorSys.VecX.DotProduct(otherCoorSys.PtOrg - genBeam.PtOrg) - dim) > 0)
                        {
                            singleWallEntities[i].Add(genBeam);
                            break;
                        }
                    }
                }
            }

            // Finally assign the calculated entitites to the SingleWalls
            for (int i = 0; i < sortedSingleWalls.Count; i++)
            {
                // Each single element's list is replaced entirely; a single element that received
                // no beams gets an empty array.
                sortedSingleWalls[i].EntitiesFromMultiElementBuild = singleWallEntities[i].ToArray();
            }
        }

        /// <summary>
        /// Return the height of the Element.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static double GetHeight(this Element element)
        {
            // Uses the element GetDimensions overload whose out values are in the order length,
            // width, height.
            element.GetDimensions(out var length, out var width, out var height);
            return height;
        }

        /// <summary>
        /// Return the width of the Element.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static double GetWidth(this Element element)
        {
            // Same overload as GetHeight; the width is returned.
            element.GetDimensions(out var length, out var width, out var height);
            return width;
        }

        public static bool GetZoneBounds(this Element el, int zoneIndex, out Point3d minPoint, out Point3d maxPoint)
        {
            // Bounds over the element's GenBeams whose ZoneIndex equals zoneIndex, through the
            // element's predicate GetBounds overload.
            return el.GetBounds(g => g.ZoneIndex == zoneIndex, out minPoint, out maxPoint);
        }

        public static bool GetBounds(this IEnumerable<GenBeam> genBeams,
                                     CoordSys coordSys,
                                     Predicate<GenBeam> xpredicate,
                                     Predicate<GenBeam> ypredicate,
                                     Predicate<GenBeam> zpredicate,
                                     out Point3d minPoint,
                                     out Point3d maxPoint)
        {
            // success is true as soon as any beam has body points, even if every predicate rejects
            // that beam. An axis that no beam passes keeps its start values.
            bool success = false;

            // Min, max initialization.
            double minLengthDistance = double.MaxValue;
            double minWidthDistance = double.MaxValue;
            double minHeightDistance = double.MaxValue;

            double maxLengthDistance = double.MinValue;
            double maxWidthDistance = double.MinValue;
            double maxHeightDistance = double.MinValue;

            Vector3d vecLength = coordSys.VecX;
            Vector3d vecWidth = coordSys.VecY;
            Vector3d vecHeight = coordSys.VecZ;

            foreach (var genBeam in genBeams)
            {
                // Skip body if not valid
                if (genBeam.RealSimpleBody == null)
                {
                    continue;
                }

                var points = genBeam.RealSimpleBody.GetPoints();

                if (points != null && points.Count > 0)
                {
                    success = true;
                }

                foreach (var point in points)
                {
                    // The predicates are tested for every point of the beam, so they should give
                    // the same answer each time for one beam.
                    if (xpredicate.Invoke(genBeam))
                    {
                        double length = vecLength.DotProduct(point - coordSys.PtOrg);

                        minLengthDistance = Math.Min(length, minLengthDistance);
                        maxLengthDistance = Math.Max(length, maxLengthDistance);
                    }

                    if (ypredicate.Invoke(genBeam))
                    {
                        double width = vecWidth.DotProduct(point - coordSys.PtOrg);

                        minWidthDistance = Math.Min(width, minWidthDistance);
                        maxWidthDistance = Math.Max(width, maxWidthDistance);
                    }

                    if (zpredicate.Invoke(genBeam))
                    {
                        double height = vecHeight.DotProduct(point - coordSys.PtOrg);

                        minHeightDistance = Math.Min(height, minHeightDistance);
                        maxHeightDistance = Math.Max(height, maxHeightDistance);
                    }
                }
            }

            // The local extremes are built per axis from possibly different beam sets, then placed
            // in the model through coordSys.
            minPoint = new Point3d(minLengthDistance, minWidthDistance, minHeightDistance);
            maxPoint = new Point3d(maxLengthDistance, maxWidthDistance, maxHeightDistance);

            minPoint.TransformBy(coordSys);
            maxPoint.TransformBy(coordSys);

            return success;
        }

        /// <summary>
        /// Reconstructs a ProjectInfo instance from an HsbMap.
        /// </summary>
        /// <param name="map"></param>
        /// <returns></returns>
        public static ProjectInfo GetProjectInfo(this HsbMap map)
        {
            // Null when the map has no "ProjectInfo" entry; otherwise ProjectInfo is built from
            // that sub-map.
            if (map.ContainsKey("ProjectInfo"))
            {
                return new ProjectInfo(map.GetMap("ProjectInfo"));
            }

            return null;
        }

        public static bool TryGetNamedMap(this HsbMap map, string key, string name, out HsbMap namedMap)
        {
            // Returns the first sub-map under key whose map name equals name, by ordinal string
            // equality; later duplicates are ignored.
            foreach (HsbMap item in map.GetEntries<HsbMap>(key))
            {
                if (item.GetMapName() == name)
                {
                    namedMap = item;
                    return true;
                }
            }
            namedMap = null;
            return false;
        }

        public static bool TryGetCoordSys(this HsbMap map, out CoordSys coordSys)
        {
            // The out value is an invalid frame, not null, whenever a key is missing, so SubMapX
            // can also test IsInvalid.
            coordSys = CoordSys.NewInvalid();

            // All four keys written by AddCoordSys must be present; a partial frame is rejected.
            if (!map.ContainsKey("PTORG") || !map.ContainsKey("VECX")
                || !map.ContainsKey("VECY") || !map.ContainsKey("VECZ"))
            {
                return false;
            }

            // The four values are passed as stored, without any normalisation of the vectors.
            coordSys = new CoordSys(map.GetPoint3d("PTORG"), map.GetVector3d("VECX"),
                                    map.GetVector3d("VECY"), map.GetVector3d("VECZ"));

            return true;
        }

        /// <summary>
        /// Return the specified HsbMap (<paramref name="map"/>) with
        /// its name set to <paramref name="name"/>.
        /// </summary>
        /// <param name="map"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static HsbMap WithName(this HsbMap map, string name)
        {
            // Renames the map in place and returns the same instance, so calls can be chained.
            map.SetMapName(name);
            return map;
        }

        /// <summary>
        /// Return the specified HsbMap (<paramref name="map"/>) with
        /// its key set to <paramref name="key"/>.
        /// </summary>
        /// <param name="map"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static HsbMap WithKey(this HsbMap map, string key)
        {
            // Sets the key in place and returns the same instance for chaining.
            map.Key = key;
            return map;
        }

        /// <summary>
        /// Add the specified coordinate system to the 
        /// HsbMap.
        /// </summary>
        /// <param name="map"></param>
        /// <param name="coordSys"></param>
        public static void AddCoordSys(this HsbMap map, CoordSys coordSys)
        {
            // Writes under the same four keys TryGetCoordSys reads, so a frame stored here can be
            // read back. Existing entries are set, not duplicated.
            map.SetAddPoint3d("PTORG", coordSys.PtOrg, TransformationType.Fixed);
            map.SetAddVector3d("VECX", coordSys.VecX, ScaleType.FixedSize);
            map.SetAddVector3d("VECY", coordSys.VecY, ScaleType.FixedSize);
            map.SetAddVector3d("VECZ", coordSys.VecZ, ScaleType.FixedSize);
        }

        /// <summary>
        /// Reconstructs a CoordSys instance from an HsbMap.
        /// </summary>
        /// <param name="map"></param>
        /// <returns></returns>
        public static CoordSys GetCoordSys(this HsbMap map)
        {
            // Strict form: a map without a frame throws instead of returning a default.
            return GetCoordSys(map, false);
        }

        public static CoordSys GetCoordSys(this HsbMap map, bool createIfNotExist)
        {
            if (TryGetCoordSys(map, out CoordSys coordSys))
            {
                return coordSys;
            }

            // With createIfNotExist a new default CoordSys is returned instead of throwing.
            if (createIfNotExist)
            {
                return new CoordSys();
            }

            // IndexOutOfRangeException here means the map lacks one of the four frame keys.
            throw new IndexOutOfRangeException("CoordSys not found in HsbMap.");
        }

        public static bool ContainsCadModel(this HsbMap map)
        {
            // A "PROJECTINFO" entry is what ToProject uses to pick the ModelMap loader.
            return map.ContainsKey("PROJECTINFO");
        }

        public static DxxMapType GetDxxType(this HsbMap map)
        {
            // None only for maps that IsDxxMap rejects.
            if (!IsDxxMap(map))
            {
                return DxxMapType.None;
            }

            // Archive keys are checked first, so a map holding them is an archive even when it
            // also has "DXA" or "HEADER".
            if (map.ContainsKey("Dxm[]") || map.ContainsKey("Dxa[]") || map.ContainsKey("Dxi[]"))
            {
                return DxxMapType.Archive;
            }

            // The order of the checks decides the result: a map with both "DXA" and "HEADER" is
            // DXM. Any other Dxx map without these keys counts as DXI.
            if (map.ContainsKey("DXA"))
            {
                return DxxMapType.DXM;
            }

            if (map.ContainsKey("HEADER"))
            {
                return DxxMapType.DXA;
            }

            return DxxMapType.DXI;
        }

        public static bool IsDxxMap(this HsbMap map)
        {
            // Go through all entries to check for well known keywords related to Dxi, Dxa and Dxm,
            // ignoring case as map keys do (archives write "Dxa[]" and "Dxm[]")
            foreach (var item in map)
            {
                // Keys are upper-cased before the switch, so a key like "Dxa[]" matches "DXA[]".
                // The first matching key ends the scan with true.
                switch (item.Key.ToUpper())
                {
                    case "SOLID":
                    case "PLAAT":
                    case "NAGEL":
                    case "FREES":
                    case "STEUN":
                    case "DXA[]":
                    case "DXI[]":
                    case "DXM[]":
                    case "HEADER":
                    case "PANEEL":
                    case "MUURICON":
                    case "OMTREKPOLY":
                    case "OPENING":
                        return true;

                    default:
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Create a Project object from an HsbMap instance.
        /// Any owner document that was on the HsbMap instance is ignored.
        /// A Dxx map will be transformed into a ModelX project.
        /// </summary>
        /// <param name="map"></param>
        /// <returns></returns>
        public static Project ToProject(this HsbMap map)
        {
            // Uses the map's own unit system and no extra assemblies.
            return ToProject(map, map.UnitSystem);
        }

        /// <summary>
        /// Create a Project object from an HsbMap instance.
        /// Any owner document that was on the HsbMap instance is ignored.
        /// A Dxx map will be transformed into a ModelX project.
        /// If the map contains types that originate from an external assembly, 
        /// the containing assemblies must explicitly be specified using the
        /// <paramref name="assemblies">assemblies</paramref> parameter.
        /// </summary>
        /// <param name="map"></param>
        /// <param name="assemblies"></param>
        /// <returns></returns>
        public static Project ToProject(this HsbMap map, params Assembly[] assemblies)
        {
            // Uses the map's own unit system together with the given assemblies.
            return ToProject(map, map.UnitSystem, assemblies);
        }

        /// <summary>
        /// Create a Project object from an HsbMap instance.
        /// Any owner document that was on the HsbMap instance is ignored.
        /// A Dxx map will be transformed into a ModelX project.
        /// </summary>
        /// <param name="map"></param>
        /// <param name="unitSystem"></param>
        public static Project ToProject(this HsbMap map, UnitSystem unitSystem)
        {
            // An empty assembly array stands for no external custom types.
            return ToProject(map, unitSystem, new Assembly[0]);
        }

        /// <summary>
        /// Create a Project object from an HsbMap instance.
        /// Any owner document that was on the HsbMap instance is ignored.
        /// A Dxx map will be transformed into a ModelX project.
        /// If the map contains types that originate from an external assembly, 
        /// the containing assemblies must explicitly be specified using the
        /// <paramref name="assemblies">assemblies</paramref> parameter.
        /// </summary>
        /// <param name="map"></param>
        /// <param name="unitSystem"></param>
        /// <param name="assemblies"></param>
        /// <returns></returns>
        public static Project ToProject(this HsbMap map, UnitSystem unitSystem, params Assembly[] assemblies)
        {
            // The Dxx test runs before the CAD model test, so a map that passes both is loaded as
            // a DxxProject.
            if (IsDxxMap(map))
            {
                var dxxType = GetDxxType(map);
                var project = new DxxProject();
                // The custom types must be registered before the Load call, so that types from the
                // given assemblies can be resolved while loading.
                project.SetCustomTypesFrom(assemblies);

                switch (dxxType)
                {
                    case DxxMapType.DXA:
                        {
                            project.LoadDxa(map);
                            break;
                        }
                    case DxxMapType.DXM:
                        {
                            project.LoadDxm(map);
                            break;
                        }
                    case DxxMapType.DXI:
                        {
                            project.LoadDxi(map);
                            break;
                        }
                    case DxxMapType.Archive:
                        {
                            project.LoadDxxArchive(map);
                            break;
                        }
                    // Reached only if GetDxxType returns a value without a case, and then no
                    // project is returned.
                    default:
                        return null;
                }

                return project;
            }

            // A ModelMap project is loaded with the unit system passed in, which for the shorter
            // overloads is the map's own.
            if (ContainsCadModel(map))
            {
                var project = new ModelMap.ModelMapProject();
                project.SetCustomTypesFrom(assemblies);
                project.Load(map, unitSystem);

                return project;
            }

            // Null when the map is neither a Dxx map nor holds a CAD model.
            return null;
        }

        /// <summary>
        /// Return a Project object from the specified entities.
        /// </summary>
        /// <param name="entities"></param>
        /// <returns></returns>
        public static Project ToProject(this IEnumerable<Entity> entities)
        {
            if (entities == null)
            {
                throw new ArgumentNullException(nameof(entities));
            }

            // Count() enumerates the sequence once; First() reads it again below.
            if (entities.Count() == 0)
            {
                throw new ArgumentException("entities cannot be empty.", nameof(entities));
            }

            // The document is reached through the first entity's parent project and that project's
            // own parent. All entities are assumed to share this document.
            var doc = entities.First().ParentProject.ParentProject;

            if (doc == null)
            {
                throw new ArgumentException("Entities must belong to an existing project.", nameof(entities));
            }

            // The entities are exported to a ModelX map and loaded back as a new project through
            // ToProject.
            var map = doc.ExportModelX(entities);

            return map.ToProject();
        }

        public static OpeningStickFrame ToOpeningStickFrame(this Opening opening)
        {
            // An opening that already is a stick frame is returned unchanged, with no removal and
            // no re-add.
            if (opening is OpeningStickFrame frame)
            {
                return frame;
            }

            // Only exact Opening instances are converted; any other subclass is rejected.
            if (opening.GetType() != typeof(Opening))
            {
                throw new ArgumentException("Opening must be of type Opening and not a subclass.", nameof(opening));
            }

            // A project is required, because the opening is removed from it and the result is
            // added to it.
            if (opening.ParentProject == null || opening.ParentProject.IsNull)
            {
                throw new ArgumentException("Opening does not belong to a Project.", nameof(opening));
            }

            var doc = opening.ParentProject;
            // The opening's map is nested under "Opening" in an empty stick frame's map. The new
            // frame is then built from that combined map.
            var openingMap = opening.ToMap();
            var openingStickFrameMap = new OpeningStickFrame().ToMap();
            openingStickFrameMap.SetAddMap("Opening", openingMap);

            // The original is removed before the replacement is built and added, so the document
            // never holds both.
            doc.RemoveEntity(opening);

            // Mimic that OpeningStickFrame is directly added to 'doc' so that
            // the zone group and opening entities are added to the same parent project.
            var result = new OpeningStickFrame(openingStickFrameMap, doc);

            doc.AddEntity(result);

            return result;
        }

        [Obsolete("Use IMapObject instead.")]
        public static CatalogueEntry ToCatalogue(this IMapPersistable target, string catalogueEntryName)
        {
            // The catalogue is chosen by the target's runtime type. The entry is added and the
            // catalogue saved at once, so every call writes to storage.
            var targetType = target.GetType();
            var catalogue = Catalogue.OpenCatalogue(targetType);

            var entry = catalogue.Add(catalogueEntryName, target);
            catalogue.Save();

            return entry;
        }

        public static CatalogueEntry ToCatalogue(this IMapObject target, string catalogueEntryName)
        {
            // Same flow as the obsolete IMapPersistable overload: open by runtime type, add, save.
            var targetType = target.GetType();
            var catalogue = Catalogue.OpenCatalogue(targetType);

            var entry = catalogue.Add(catalogueEntryName, target);
            catalogue.Save();

            return entry;
        }

        [Obsolete("Use IMapObject instead.")]
        public static void FromCatalogue(this IMapPersistable target, string catalogueEntryName)
        {
            var targetType = target.GetType();
            var catalogue = Catalogue.OpenCatalogue(targetType);

            // A missing entry leaves the target unchanged and raises no error.
            if (catalogue.TryGetEntry(catalogueEntryName, out var entry))
            {
                entry.Apply(target);
            }
        }

        public static void FromCatalogue(this IMapObject target, string catalogueEntryName)
        {
            var targetType = target.GetType();
            var catalogue = Catalogue.OpenCatalogue(targetType);

            // Same lookup as the obsolete overload; nothing happens when the name is absent.
            if (catalogue.TryGetEntry(catalogueEntryName, out var entry))
            {
                entry.Apply(target);
            }
        }

        public static bool SupportsCatalogues(this Type type)
        {
            // Only types that implement IMapPersistable count; a type that implements just
            // IMapObject gives false.
            return typeof(IMapPersistable).IsAssignableFrom(type);
        }

        public static bool IsPersistable(this object obj)
        {
            // Calls GetType on obj, so a null obj throws NullReferenceException.
            return typeof(IMapPersistable).IsAssignableFrom(obj.GetType());
        }

        public static IEnumerable<ExtrusionProfile> GetExtrusionProfilesFromProfileDat(string path)
        {
            // Reads extrusion profiles from a profile data file; a missing file yields an empty
            // list and nothing is read.
            var list = new List<ExtrusionProfile>();

            if (!File.Exists(path))
            {
                return list;
            }

            var map = new HsbMap(path);

            // Each "profiel" entry becomes one profile; entries with an empty "name" are skipped.
            foreach (var profile in map.GetEntries<HsbMap>("profiel", true))
            {
                string profiel = profile.Get("name", string.Empty);

                if (string.IsNullOrEmpty(profiel))
                {
                    continue;
                }

                var points = new PLine();

                // Vertices come from neighbouring entries, an "x" followed directly by a "y", with
                // key case ignored. Any other entry, or an "x" without a "y" right after it, is
                // passed over.
                for (int i = 0; i < profile.Count; i++)
                {
                    var xVal = profile.GetMapEntry(i);

                    if (xVal == null)
                    {
                        continue;
                    }

                    if (!xVal.Key.Equals("x", StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }

                    var yVal = profile.GetMapEntry(i + 1);

                    if (yVal == null)
                    {
                        continue;
                    }

                    if (!yVal.Key.Equals("y", StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }

                    // Invariant culture parsing reads "12.5" as 12.5 on any system locale; a value
                    // that is not a number throws FormatException.
                    double x = double.Parse(xVal.Value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    double y = double.Parse(yVal.Value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                    points.AddVertex(new Point3d(x, y, 0));
                    // Skips the "y" entry just used. Example: name, x=0, y=0, x=100, y=0 gives
                    // vertices (0,0,0) and (100,0,0).
                    i++;
                }

                // The points form a single-ring profile in the identity frame, with every vertex
                // at Z 0.
                var pp = new PlaneProfile(CoordSys.NewIdentity(), new[] { points });

                list.Add(new ExtrusionProfile(profiel, pp));
            }

            return list;
        }
    }
}
