/*
 * Converts IFC and Xbim geometry into lordaLio points, vectors, coordinate systems and line
 * segments, and builds SimpleBody solids from triangulated meshes or B-rep faces. Point and length
 * conversions multiply by the shared static MtoMM factor, so SetUnitSytem has to run before them;
 * the ToVector overloads and the vector-list point overload leave values unscaled. The body
 * builders share one pipeline: triangles or faces become closed PLines, PLines that are coplanar
 * and share a normal direction are gathered into PlaneProfiles, and PlaneProfilesToSimpleBody
 * turns those profiles into a deduplicated point list, face loops and edge pairs. The two
 * IIfcElement builders change the global Tolerance while they work and put back a clone of it at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xbim.Ifc4.Interfaces;
using lordaLio.Collections;
using Xbim.Common.Geometry;
using lordaLio.Geometry;
using Xbim.ModelGeometry.Scene;
using Xbim.ModelGeometry.Scene.Extensions;
using Xbim.Ifc;
using Xbim.Common.XbimExtensions;

namespace garveVio
{
    public static class HsbxBimExtensions
    {

        #region " Mto MM Factor"
        /// <summary>
        /// Process-wide multiplier used by the point and length conversions below. It starts at 1
        /// and SetUnitSytem overwrites it, so every caller in the process shares the unit system
        /// that was set last.
        /// </summary>
        public static double MtoMM = 1;
        /// <summary>
        /// Sets MtoMM from the model's length unit. Meter gives 1000 and any other unit gives 1.
        /// Example: with metres, a coordinate of 2.5 later converts to 2500.
        /// </summary>
        public static void SetUnitSytem(this UnitSystem extUnitsystem)
        {
            if (extUnitsystem.LengthUnit == LengthUnit.Meter)
            {
                MtoMM = 1000;
            }
            else
            {
                MtoMM = 1;
            }
        }

        #endregion

        #region " Xbim3DGeometry Extensions "

        /// <summary>
        /// Builds a CoordSys whose origin is the matrix offset scaled by MtoMM. Its X, Y and Z axes
        /// are the matrix Right, Up and Backward vectors, copied unscaled because they are
        /// directions.
        /// </summary>
        public static CoordSys ToCoordsys(this XbimMatrix3D matrix)
        {
            return new CoordSys(new Point3d(matrix.OffsetX, matrix.OffsetY, matrix.OffsetZ) * MtoMM, new Vector3d(matrix.Right.X, matrix.Right.Y, matrix.Right.Z), new Vector3d(matrix.Up.X, matrix.Up.Y, matrix.Up.Z), new Vector3d(matrix.Backward.X, matrix.Backward.Y, matrix.Backward.Z));
        }

        /// <summary>
        /// Expects an IIfcLocalPlacement whose RelativePlacement is an IIfcAxis2Placement3D. For
        /// any other kind the as-casts yield null and the next member access throws. Only the
        /// relative placement is read; no parent placement is combined in.
        /// </summary>
        public static CoordSys ToCoordsys(this IIfcObjectPlacement placement)
        {
            IIfcLocalPlacement localPlacement = placement as IIfcLocalPlacement;
            IIfcAxis2Placement3D placement3d = localPlacement.RelativePlacement as IIfcAxis2Placement3D;
            XbimMatrix3D matrix = placement3d.ToMatrix3D();
            return ToCoordsys(matrix);
        }

        /// <summary>
        /// Exchanges start and end on the given LineSeg object itself, reversing its direction. The
        /// caller's segment changes and nothing new is returned.
        /// </summary>
        public static void SwapEnds(this LineSeg lineSeg)
        {
            Point3d pt = lineSeg.PtStart;
            lineSeg.PtStart = lineSeg.PtEnd;
            lineSeg.PtEnd = pt;
        }

        /// <summary>
        /// Does the same lookup as ToCoordsys on a placement and has the same cast requirements,
        /// but returns the raw matrix. Its offset is therefore not multiplied by MtoMM.
        /// </summary>
        public static XbimMatrix3D ToMatrix3D(this IIfcObjectPlacement placement)
        {
            IIfcLocalPlacement localPlacement = placement as IIfcLocalPlacement;
            IIfcAxis2Placement3D placement3d = localPlacement.RelativePlacement as IIfcAxis2Placement3D;
            XbimMatrix3D matrix = placement3d.ToMatrix3D();
            return matrix;
        }

        /// <summary>
        /// Returns the FullName of the first named unit whose UnitType matches. It returns null
        /// when the assignment itself is null or holds no unit of that type.
        /// </summary>
        public static string GetUnit(this IIfcUnitAssignment units, IfcUnitEnum type)
        {
            IIfcNamedUnit unit = (units != null ? units.Units.OfType<IIfcNamedUnit>().FirstOrDefault(u => u.UnitType == type) : null);
            if (unit == null)
            {
                return null;
            }
            return ((IIfcUnit)unit).FullName;
        }

        /// <summary>
        /// Flattens the polyline onto Z = 0 and scales each vertex by MtoMM. A null polyline gives
        /// null rather than an empty collection.
        /// </summary>
        public static Point3dCollection ToPoints3d(this IIfcPolyline poly)
        {
            if (poly != null)
            {
                Point3dCollection ThePoints = new Point3dCollection();
                foreach (IIfcCartesianPoint pt in poly.Points)
                {
                    ThePoints.Add(new Point3d(pt.X, pt.Y, 0) * MtoMM);
                }
                return ThePoints;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Two-dimensional counterpart of ToPoints3d: X and Y only, each scaled by MtoMM, with null
        /// in giving null out.
        /// </summary>
        public static Point2dCollection ToPoints2d(this IIfcPolyline poly)
        {
            if (poly != null)
            {
                Point2dCollection ThePoints = new Point2dCollection();
                foreach (IIfcCartesianPoint pt in poly.Points)
                {
                    ThePoints.Add(new Point2d(pt.X, pt.Y) * MtoMM);
                }
                return ThePoints;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Scales a length by MtoMM. For example, 0.3 becomes 300 once metres have been set.
        /// </summary>
        public static double ToDouble(this double d)
        {
            return d * MtoMM;
        }

        /// <summary>
        /// Direction components are copied without MtoMM; a null direction becomes the zero vector
        /// instead of throwing.
        /// </summary>
        public static Vector3d ToVector(this IIfcDirection vec)
        {
            if (vec != null)
            {
                return new Vector3d(vec.X, vec.Y, vec.Z);
            }
            else
            {
                return Vector3d.Zero;
            }
        }

        public static Vector3d ToVector(this XbimVector3D vec)
        {
            return new Vector3d(vec.X, vec.Y, vec.Z);
        }

        /// <summary>
        /// Same rule as the IIfcDirection overload: components are unscaled and null gives
        /// Vector3d.Zero.
        /// </summary>
        public static Vector3d ToVector(this IVector3D vec)
        {
            if (vec != null)
            {
                return new Vector3d(vec.X, vec.Y, vec.Z);
            }
            else
            {
                return Vector3d.Zero;
            }
        }

        /// <summary>
        /// All ToPoint3d overloads scale by MtoMM, unlike the ToVector overloads.
        /// </summary>
        public static Point3d ToPoint3d(this XbimPoint3D pt)
        {
            return new Point3d(pt.X, pt.Y, pt.Z) * MtoMM;
        }

        public static Point3d ToPoint3d(this IIfcCartesianPoint pt)
        {
            return new Point3d(pt.X, pt.Y, pt.Z) * MtoMM;
        }

        /// <summary>
        /// Takes the coordinates from the vertex's VertexGeometry and scales them like the other
        /// point overloads.
        /// </summary>
        public static Point3d ToPoint3d(this IXbimVertex pt)
        {
            return new Point3d(pt.VertexGeometry.X, pt.VertexGeometry.Y, pt.VertexGeometry.Z) * MtoMM;
        }

        /// <summary>
        /// Produces one LineSeg per edge, in the set's iteration order, with both ends scaled
        /// through the vertex overload of ToPoint3d.
        /// </summary>
        public static List<LineSeg> ToLineSegCollection(this IXbimEdgeSet edges)
        {
            List<LineSeg> allLines = new List<LineSeg>();
            foreach (IXbimEdge item in edges)
            {
                allLines.Add(new LineSeg(item.EdgeStart.ToPoint3d(), item.EdgeEnd.ToPoint3d()));
            }
            return allLines;
        }

        /// <summary>
        /// Scaled conversion used for mesh positions and triangulation vertices throughout the
        /// builders below.
        /// </summary>
        public static Point3dCollection ToPoint3dCollection(this List<XbimPoint3D> pts)
        {
            Point3dCollection points = new Point3dCollection();
            foreach (XbimPoint3D item in pts)
            {
                points.Add(item.ToPoint3d());
            }
            return points;
        }

        /// <summary>
        /// Copies each vector's components into a point without MtoMM, so vectors such as mesh
        /// normals keep their length.
        /// </summary>
        public static Point3dCollection ToPoint3dCollection(this List<XbimVector3D> pts)
        {
            Point3dCollection points = new Point3dCollection();
            foreach (XbimVector3D item in pts)
            {
                points.Add(new Point3d(item.X, item.Y, item.Z));
            }
            return points;
        }
        /// <summary>
        /// Each vertex is scaled through ToPoint3d(IXbimVertex).
        /// </summary>
        public static Point3dCollection ToPoint3dCollection(this List<IXbimVertex> pts)
        {
            Point3dCollection points = new Point3dCollection();
            foreach (IXbimVertex item in pts)
            {
                points.Add(item.ToPoint3d());
            }
            return points;
        }


        /// <summary>
        /// Projects the vertices of every solid in the set onto the three axes of coordsys. dX, dY
        /// and dZ are the extents along VecX, VecY and VecZ, and ptCen is the box centre. When
        /// there are no vertices it returns false and leaves all outputs at zero.
        /// </summary>
        public static bool GetBoundingBox(this IXbimGeometryObjectSet solidset, CoordSys coordsys, out double dX, out double dY, out double dZ, out Point3d ptCen)
        {
            dX = 0;
            dY = 0;
            dZ = 0;
            ptCen = Point3d.Zero;
            List<Point3d> pts = new List<Point3d>();
            foreach (IXbimSolid solid in solidset.Solids)
            {
                pts.AddRange(solid.Vertices.ToList().ToPoint3dCollection());
            }
            if (pts.Count == 0) return false;
            double dCenX;
            double dCenY;
            double dCenZ;

            // Each axis is measured independently, so the extents are those of a box aligned to
            // coordsys, not to the world axes.
            pts.GetMinCenMax(coordsys.VecX, out dCenX, out dX);
            pts.GetMinCenMax(coordsys.VecY, out dCenY, out dY);
            pts.GetMinCenMax(coordsys.VecZ, out dCenZ, out dZ);

            // The centre is built from the world origin as the sum of each axis' mid projection
            // times that axis, so coordsys.PtOrg plays no part. This lands on the box centre only
            // when the three axes are perpendicular unit vectors. Example: VecX projections
            // spanning 0..4, VecY 2..6 and VecZ 0..2 give dX = 4, dY = 4, dZ = 2 and centre 2·VecX
            // + 4·VecY + 1·VecZ.
            ptCen = ptCen + (dCenX * coordsys.VecX + dCenY * coordsys.VecY + dCenZ * coordsys.VecZ);
            return true;
        }

        /// <summary>
        /// Identical to the overload above except that it enumerates the solid set directly rather
        /// than its Solids property.
        /// </summary>
        public static bool GetBoundingBox(this IXbimSolidSet solidset, CoordSys coordsys, out double dX, out double dY, out double dZ, out Point3d ptCen)
        {
            dX = 0;
            dY = 0;
            dZ = 0;
            ptCen = Point3d.Zero;
            List<Point3d> pts = new List<Point3d>();
            foreach (IXbimSolid solid in solidset)
            {
                pts.AddRange(solid.Vertices.ToList().ToPoint3dCollection());
            }
            if (pts.Count == 0) return false;
            double dCenX;
            double dCenY;
            double dCenZ;

            pts.GetMinCenMax(coordsys.VecX, out dCenX, out dX);
            pts.GetMinCenMax(coordsys.VecY, out dCenY, out dY);
            pts.GetMinCenMax(coordsys.VecZ, out dCenZ, out dZ);

            ptCen = ptCen + (dCenX * coordsys.VecX + dCenY * coordsys.VecY + dCenZ * coordsys.VecZ);
            return true;
        }

        /// <summary>
        /// Orders the points by their dot product with vec and takes the two ends of that order.
        /// The centre and length depend only on that pair, so it does not matter which end is
        /// called min. Example: projections 5, 1 and 3 give dCen = 3 and dLen = 4. The list must
        /// not be empty; both callers check this first. vec should be a unit vector for dLen to be
        /// a distance.
        /// </summary>
        private static void GetMinCenMax(this List<Point3d> allpts, Vector3d vec, out double dCen, out double dLen)
        {
            var pts = allpts.OrderByDescending(pt => vec.DotProduct((Vector3d)pt));
            var dMin = vec.DotProduct((Vector3d)pts.First());
            var dMax = vec.DotProduct((Vector3d)pts.Last());
            dCen = 0.5 * (dMax + dMin);
            dLen = Math.Abs(dMax - dMin);
        }

        /// <summary>
        /// Konvertiert eine Liste von PlaneProfiles in ein SimpleBody
        /// </summary>
        /// <param name="mainprofiles">die zu konvertierenden Profiles</param>
        /// <returns>SimpleBody</returns>
        public static SimpleBody PlaneProfilesToSimpleBody(this List<PlaneProfile> mainprofiles)
        {
            // A null list gives null, while an empty list still yields an empty SimpleBody.
            if (mainprofiles == null) return null;
            // TheIndices collects edge pairs, IndicesPoints collects one vertex loop per lump, and
            // both index into the shared ThePoints.
            Indices TheIndices = new Indices();
            Indices IndicesPoints = new Indices();
            Point3dCollection ThePoints = new Point3dCollection();
            List<int> LinekPoints = new List<int>();

            foreach (PlaneProfile profile in mainprofiles)
            {
                // Any input profile containing a ring with fewer than three vertices is skipped as
                // a whole.
                if (profile.AllRings().Where(e => e.PLine.GetVertexPoints.Count < 3).FirstOrDefault() != null) continue;
                // Each connected lump is handled on its own and contributes one face loop, taken
                // from the ring that CreateSingleRingForLump returns.
                foreach (PlaneProfile Lump in profile.DecomposeIntoLumps())
                {
                    Ring mainRing = Lump.CreateSingleRingForLump();
                    var openings = Lump.OpeningRings();

                    // Lumps for which no single ring can be built add nothing to the body.
                    if (mainRing == null) continue;

                    List<int> iRings = new List<int>();
                    Point3dCollection PLinePoints = mainRing.PLine.GetVertexPoints;
                    int fi = -1;
                    int pi = -1;
                    // Walks the ring's vertices. Each point is looked up in ThePoints so that
                    // vertices shared by several faces get one index. Each consecutive pair
                    // becomes an edge, and the last vertex also closes back to the first. Example:
                    // a square a, b, c, d gives the loop [a,b,c,d] and edges (a,b), (b,c), (c,d),
                    // (d,a).
                    for (int Pk = 0; Pk < PLinePoints.Count; Pk++)
                    {
                        Point3d ptK = PLinePoints[Pk];
                        // IndexOf is a linear search, so building the body grows quadratically
                        // with the point count. Which points merge depends on the equality IndexOf
                        // applies.
                        int indK = ThePoints.IndexOf(ptK);
                        if (indK < 0) indK = ThePoints.Add(ptK);
                        iRings.Add(indK);
                        if (Pk == 0)
                        {
                            fi = indK;
                            pi = indK;
                        }
                        else
                        {
                            TheIndices.Add(new int[] { pi, indK });
                            pi = indK;
                            if (Pk + 1 == PLinePoints.Count) TheIndices.Add(new int[] { indK, fi });
                        }
                    }
                    IndicesPoints.Add(iRings);
                }
            }
            // Points, face loops and edge pairs are handed to SimpleBody together; every index
            // refers into ThePoints.
            SimpleBody body = new SimpleBody(ThePoints, IndicesPoints, TheIndices);
            foreach (int i in LinekPoints)
            {
                body.SetIsBridgingPoint(i, true);
            }
            return body;
        }

        /// <summary>
        /// Erzeugt Allesamt MergedPlaneProfiles mit zerlegen in alle Lumpanteile
        /// </summary>
        public static SimpleBody createSimpleBodyfromIfcTriangulationFacesMesh(this IXbimMeshGeometry3D mesh)
        {
            // Reads every three TriangleIndices as one triangle; a trailing remainder is dropped
            // by the integer division. Each triangle becomes a PLine carrying a normal computed
            // from its winding. It is then merged into the first PlaneProfile that is
            // co-directional and coplanar with it, or starts a new profile, and the profiles
            // finally go through PlaneProfilesToSimpleBody.
            Dictionary<string, Point3d> allLines = new Dictionary<string, Point3d>();
            Indices TheIndices = new Indices();
            Point3dCollection ThePoints = new Point3dCollection();
            List<PlaneProfile> ThePlaneProfiles = new List<PlaneProfile>();
            Point3dCollection UsedPnts = new Point3dCollection();
            // Eckpunkte erstellen
            ThePoints = mesh.Positions.ToList().ToPoint3dCollection();
            Point3dCollection TheNormals = mesh.Normals.ToList().ToPoint3dCollection();
            CoordSys Coordsys = new CoordSys();
            PLineCollection TheFaces = new PLineCollection();
            for (int i = 0; i < mesh.TriangleIndices.Count / 3; i++)
            {
                List<int> TheOrderedIndex = new List<int>();
                TheOrderedIndex.Add(mesh.TriangleIndices[i * 3]);
                TheOrderedIndex.Add(mesh.TriangleIndices[(i * 3) + 1]);
                TheOrderedIndex.Add(mesh.TriangleIndices[(i * 3) + 2]);
                Point3dCollection TempPoints = new Point3dCollection();
                Point3dCollection TempNormals = new Point3dCollection();
                List<int> TempIndicesPoints = new List<int>();
                foreach (int index in TheOrderedIndex)
                {
                    // UsedPnts deduplicates positions, so identical coordinates share one index in
                    // TheIndices even when the mesh lists them more than once.
                    int ind = UsedPnts.IndexOf(ThePoints[index]);
                    if (ind == -1) ind = UsedPnts.Add(ThePoints[index]);
                    TempPoints.Add(ThePoints[index]);
                    TempNormals.Add(TheNormals[index]);
                    TempIndicesPoints.Add(ind);
                }
                // The face normal comes from the order of the three corners, not from the mesh
                // normals.
                Vector3d dNormVec = GenerateFaceNormal((Vector3d)TempPoints[0], (Vector3d)TempPoints[1], (Vector3d)TempPoints[2]);
                TempPoints.TransformBy(Coordsys);

                TheIndices.Add(TempIndicesPoints);

                bool bNew = false;
                PLine pline = new PLine(TempPoints);
                pline.SetNormal(dNormVec);
                // A profile matches when its Z axis points the same way as the triangle normal and
                // its plane is coplanar with the triangle. The two opposite faces of a thin slab
                // therefore stay separate, and only the first match is used.
                PlaneProfile PlProf = ThePlaneProfiles.Where(e => e.CoordSys.VecZ.IsCoDirectionalTo(pline.Normal()) && new Plane(e.CoordSys.PtOrg, e.CoordSys.VecZ).IsCoplanarTo(pline.GetPlane())).FirstOrDefault();
                if (PlProf == null)
                {
                    bNew = true;
                    PlProf = new PlaneProfile(pline);
                }
                else
                {
                    // Passing false joins the triangle as added area, in contrast to the true
                    // passed for inner bounds in createSimpleBodyfromXbimSolid.
                    PlProf.JoinRing(pline, false);
                }
                // Simplify runs after every triangle, on new and existing profiles alike.
                PlProf.Simplify();

                if (bNew) ThePlaneProfiles.Add(PlProf);
            }
            return ThePlaneProfiles.PlaneProfilesToSimpleBody();
        }

        /// <summary>
        /// Returns the unit normal of (a − b) × (a − c), which points the same way as (b − a) × (c
        /// − a). Example: a = (0,0,0), b = (1,0,0), c = (0,1,0) give edge1 = (−1,0,0), edge2 =
        /// (0,−1,0) and normal (0,0,1). Corners that run counter-clockwise when seen from +Z
        /// therefore yield +Z.
        /// </summary>
        private static Vector3d GenerateFaceNormal(Vector3d a, Vector3d b, Vector3d c)
        {
            // Vektoren für die Kanten der Dreiecke
            Vector3d edge1 = a - b;
            Vector3d edge2 = a - c;
            Vector3d normal = edge1.CrossProduct(edge2);

            // Normalisieren des resultierenden Normalvektors
            normal.Normalize();
            return normal;
        }

        /// <summary>
        /// Decodes the instance's stored triangulation and flattens every triangle into nine
        /// doubles: X, Y, Z for each of its three corners in index order, so vertices shared by
        /// triangles repeat. Coordinates are scaled by MtoMM, but the instance transformation is
        /// not applied. It returns an empty list when the shape geometry is missing or cannot be
        /// decoded.
        /// </summary>
        public static List<double> GetMeshPoints(this IIfcProduct ifcproduct, XbimShapeInstance shapeinstance, Xbim3DModelContext _modelcontext)
        {
            List<double> pointstrianglesindices = new List<double>();
            XbimShapeGeometry shape = _modelcontext.ShapeGeometry(shapeinstance);
            if (shape != null)
            {
                // ShapeData holds the binary triangulation that ReadShapeTriangulation decodes
                // from the stream.
                using (MemoryStream stream = new MemoryStream(((IXbimShapeGeometryData)shape).ShapeData))
                {
                    using (BinaryReader br = new BinaryReader(stream))
                    {
                        XbimShapeTriangulation mesh = br.ReadShapeTriangulation();
                        if (mesh == null) return pointstrianglesindices;
                        Point3dCollection ThePoints = new Point3dCollection();
                        ThePoints = mesh.Vertices.ToList().ToPoint3dCollection();
                        for (int i = 0; i < mesh.Faces.Count; i++)
                        {
                            List<PlaneProfile> face = new List<PlaneProfile>();
                            XbimFaceTriangulation faceTriangulation = mesh.Faces[i];
                            // Each face stores its triangles as consecutive index triples into the
                            // mesh's shared vertex list.
                            for (int j = 0; j < faceTriangulation.TriangleCount; j++)
                            {
                                List<int> TheOrderedIndex = new List<int>();
                                TheOrderedIndex.Add(faceTriangulation.Indices[j * 3]);
                                TheOrderedIndex.Add(faceTriangulation.Indices[(j * 3) + 1]);
                                TheOrderedIndex.Add(faceTriangulation.Indices[(j * 3) + 2]);
                                Point3dCollection TempPoints = new Point3dCollection();
                                List<int> TempIndicesPoints = new List<int>();
                                foreach (int index in TheOrderedIndex)
                                {
                                    int ind = TempPoints.IndexOf(ThePoints[index]);
                                    Point3d pt;
                                    pt = ThePoints[index];
                                    pointstrianglesindices.Add(pt.X);
                                    pointstrianglesindices.Add(pt.Y);
                                    pointstrianglesindices.Add(pt.Z);
                                }
                            }
                        }
                    }
                }
            }
            return pointstrianglesindices;
        }

        /// <summary>
        /// For each shape instance of the element with the requested representation type, decodes
        /// the triangulation and moves every triangle into model space through the instance
        /// transformation. Coplanar triangles are merged into PlaneProfiles. ThePlaneProfiles
        /// accumulates across instances and the body is rebuilt after each one, so the result
        /// covers every instance read. With joinFaces false, each triangle becomes its own profile.
        /// </summary>
        public static SimpleBody createSimpleBodyfromIfcTriangulationFaces(this IIfcElement ifcElement, Xbim3DModelContext _modelcontext, XbimGeometryRepresentationType representationType, bool joinFaces = true)
        {
            SimpleBody retval = null;
            Dictionary<string, Point3d> allLines = new Dictionary<string, Point3d>();
            // A clone of the global tolerance is kept here and restored after the loop.
            Tolerance toleranceMaster = (Tolerance)Tolerance.TheGlobal.Clone();
            List<XbimShapeInstance> _shapeinstances = _modelcontext.ShapeInstancesOf(ifcElement).Where(e => e.RepresentationType == representationType).ToList();
            double multi = 1;
            List<PlaneProfile> ThePlaneProfiles = new List<PlaneProfile>();
            // Any exception ends the work without a report. retval then keeps the body built after
            // the last completed instance, or null.
            try
            {
                foreach (XbimShapeInstance shapeinstance in _shapeinstances)
                {
                    Indices TheIndices = new Indices();
                    Point3dCollection ThePoints = new Point3dCollection();
                    XbimShapeGeometry shape = _modelcontext.ShapeGeometry(shapeinstance);
                    if (shape != null)
                    {
                        List<double> pointstrotationsnormalsindices = ifcElement.GetMeshPoints(shapeinstance, _modelcontext);
                        using (MemoryStream stream = new MemoryStream(((IXbimShapeGeometryData)shape).ShapeData))
                        {
                            using (BinaryReader br = new BinaryReader(stream))
                            {
                                XbimShapeTriangulation mesh = br.ReadShapeTriangulation();
                                // An undecodable mesh skips only this instance; the using blocks
                                // still dispose the reader and stream.
                                if (mesh == null) continue;
                                List<int> faceIndices = new List<int>();
                                List<float[]> areaWeightedNormals = new List<float[]>();
                                mesh.ToPointsWithNormalsAndIndices(out areaWeightedNormals, out faceIndices);
                                Point3dCollection TheNormalVecs = new Point3dCollection();
                                ThePoints = mesh.Vertices.ToList().ToPoint3dCollection();
                                // Trans Matrix
                                CoordSys cosy = shapeinstance.Transformation.ToCoordsys();
                                PLineCollection alltriangles = new PLineCollection();
                                for (int i = 0; i < mesh.Faces.Count; i++)
                                {
                                    List<PlaneProfile> face = new List<PlaneProfile>();
                                    XbimFaceTriangulation faceTriangulation = mesh.Faces[i];
                                    for (int j = 0; j < faceTriangulation.TriangleCount; j++)
                                    {
                                        List<int> TheOrderedIndex = new List<int>();
                                        TheOrderedIndex.Add(faceTriangulation.Indices[j * 3]);
                                        TheOrderedIndex.Add(faceTriangulation.Indices[(j * 3) + 1]);
                                        TheOrderedIndex.Add(faceTriangulation.Indices[(j * 3) + 2]);
                                        Point3dCollection TempPoints = new Point3dCollection();
                                        Point3dCollection TempNormals = new Point3dCollection();
                                        List<int> TempIndicesPoints = new List<int>();
                                        foreach (int index in TheOrderedIndex)
                                        {
                                            // multi is 1, so the points pass through unchanged.
                                            int ind = TempPoints.IndexOf(ThePoints[index] * multi);
                                            TempPoints.Add(ThePoints[index] * multi);
                                        }
                                        // The first corner is repeated so that the PLine is
                                        // explicitly closed.
                                        TempPoints.Add(TempPoints.First());
                                        // Transforming before the normal is computed puts the
                                        // normal in model space, where the plane comparison
                                        // happens.
                                        TempPoints.TransformBy(cosy);
                                        bool bNew = false;
                                        PLine pline = new PLine(TempPoints);
                                        Vector3d dNormVec = GenerateFaceNormal((Vector3d)TempPoints[0], (Vector3d)TempPoints[1], (Vector3d)TempPoints[2]);
                                        pline.SetNormal(dNormVec);
                                        // The global vector and point tolerances are reset from
                                        // the saved clone before every plane comparison.
                                        Tolerance.TheGlobal.EqualVector = toleranceMaster.EqualVector;
                                        Tolerance.TheGlobal.EqualPoint = toleranceMaster.EqualPoint;
                                        PlaneProfile PlProf = ThePlaneProfiles.Where(e => e.CoordSys.VecZ.IsCoDirectionalTo(pline.Normal()) && new Plane(e.CoordSys.PtOrg, e.CoordSys.VecZ).IsCoplanarTo(pline.GetPlane())).FirstOrDefault();
                                        Vector3d vecz = pline.Normal();
                                        if (!joinFaces || PlProf == null)
                                        {
                                            bNew = true;
                                            PlProf = new PlaneProfile(pline);
                                        }
                                        else
                                        {
                                            PlProf.JoinRing(pline, false);
                                        }
                                        PlProf.Simplify();
                                        if (bNew) ThePlaneProfiles.Add(PlProf);
                                    }
                                }
                                // Rebuilt from all profiles gathered so far, including those from
                                // earlier instances.
                                retval = ThePlaneProfiles.PlaneProfilesToSimpleBody();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
            // Puts the saved clone back as the global tolerance, also after a swallowed exception.
            Tolerance.TheGlobal = toleranceMaster;
            return retval;
        }

        /// <summary>
        /// Takes the same input and transformation as createSimpleBodyfromIfcTriangulationFaces.
        /// Here triangles are only bucketed by plane together with their three edges, and GetEdges
        /// rebuilds each bucket's outline once, instead of merging profiles triangle by triangle.
        /// </summary>
        public static SimpleBody createSimpleBodyfromIfcTriangulationFacesFast(this IIfcElement ifcElement, Xbim3DModelContext _modelcontext, XbimGeometryRepresentationType representationType)
        {
            SimpleBody retval = null;
            Dictionary<string, Point3d> allLines = new Dictionary<string, Point3d>();
            Tolerance toleranceMaster = (Tolerance)Tolerance.TheGlobal.Clone();
            List<XbimShapeInstance> _shapeinstances = _modelcontext.ShapeInstancesOf(ifcElement).Where(e => e.RepresentationType == representationType).ToList();
            double multi = 1;
            List<PlaneProfile> ThePlaneProfiles = new List<PlaneProfile>();
            try
            {
                foreach (XbimShapeInstance shapeinstance in _shapeinstances)
                {
                    Indices TheIndices = new Indices();
                    Point3dCollection ThePoints = new Point3dCollection();

                    XbimShapeGeometry shape = _modelcontext.ShapeGeometry(shapeinstance);
                    if (shape != null)
                    {
                        List<double> pointstrotationsnormalsindices = ifcElement.GetMeshPoints(shapeinstance, _modelcontext);
                        using (MemoryStream stream = new MemoryStream(((IXbimShapeGeometryData)shape).ShapeData))
                        {
                            using (BinaryReader br = new BinaryReader(stream))
                            {
                                XbimShapeTriangulation mesh = br.ReadShapeTriangulation();
                                if (mesh == null) continue;
                                List<int> faceIndices = new List<int>();
                                List<float[]> areaWeightedNormals = new List<float[]>();
                                mesh.ToPointsWithNormalsAndIndices(out areaWeightedNormals, out faceIndices);
                                Point3dCollection TheNormalVecs = new Point3dCollection();
                                ThePoints = mesh.Vertices.ToList().ToPoint3dCollection();
                                CoordSys cosy = shapeinstance.Transformation.ToCoordsys();
                                // Per instance, maps the plane of the first triangle in each group
                                // to that group's PLines and edge segments.
                                Dictionary<Plane, Tuple<PLineCollection, List<LineSeg>>> alltriangles = new Dictionary<Plane, Tuple<PLineCollection, List<LineSeg>>>();
                                for (int i = 0; i < mesh.Faces.Count; i++)
                                {
                                    List<PlaneProfile> face = new List<PlaneProfile>();
                                    XbimFaceTriangulation faceTriangulation = mesh.Faces[i];
                                    for (int j = 0; j < faceTriangulation.TriangleCount; j++)
                                    {
                                        List<int> TheOrderedIndex = new List<int>();
                                        TheOrderedIndex.Add(faceTriangulation.Indices[j * 3]);
                                        TheOrderedIndex.Add(faceTriangulation.Indices[(j * 3) + 1]);
                                        TheOrderedIndex.Add(faceTriangulation.Indices[(j * 3) + 2]);
                                        Point3dCollection TempPoints = new Point3dCollection();
                                        Point3dCollection TempNormals = new Point3dCollection();
                                        List<int> TempIndicesPoints = new List<int>();
                                        foreach (int index in TheOrderedIndex)
                                        {
                                            int ind = TempPoints.IndexOf(ThePoints[index] * multi);
                                            TempPoints.Add(ThePoints[index] * multi);
                                        }
                                        TempPoints.Add(TempPoints.First());
                                        TempPoints.TransformBy(cosy);
                                        PLine pline = new PLine(TempPoints);
                                        Vector3d dNormVec = GenerateFaceNormal((Vector3d)TempPoints[0], (Vector3d)TempPoints[1], (Vector3d)TempPoints[2]);
                                        pline.SetNormal(dNormVec);
                                        Vector3d plineNormal = pline.Normal();
                                        Plane plinePlane = pline.GetPlane();
                                        // Grouping compares with a tolerance of 0.1 for vectors
                                        // and points. This stays in force for the rest of the
                                        // method until the final restore.
                                        Tolerance.TheGlobal.EqualVector = 0.1;
                                        Tolerance.TheGlobal.EqualPoint = 0.1;

                                        // Linear scan over the groups. When nothing matches, the
                                        // default KeyValuePair has a null Key, which is what the
                                        // test below checks.
                                        KeyValuePair<Plane, Tuple<PLineCollection, List<LineSeg>>> PlProf = alltriangles.Where((KeyValuePair<Plane, Tuple<PLineCollection, List<LineSeg>>> e) => e.Key.Normal.IsCoDirectionalTo(plineNormal) && e.Key.IsCoplanarTo(plinePlane)).FirstOrDefault();
                                        // Edges follow the winding order. An edge shared by two
                                        // triangles of the same plane appears twice, and GetEdges
                                        // uses this to drop it.
                                        LineSeg newLine1 = new LineSeg(TempPoints[0], TempPoints[1]);
                                        LineSeg newLine2 = new LineSeg(TempPoints[1], TempPoints[2]);
                                        LineSeg newLine3 = new LineSeg(TempPoints[2], TempPoints[0]);
                                        List<LineSeg> newLines = new List<LineSeg> { newLine1, newLine2, newLine3 };
                                        PLineCollection allFaceLines = new PLineCollection();
                                        if (PlProf.Key == null)
                                        {
                                            alltriangles.Add(plinePlane, new Tuple<PLineCollection, List<LineSeg>>(new PLineCollection { pline }, newLines));
                                        }
                                        else
                                        {
                                            PlProf.Value.Item1.Add(pline);
                                            PlProf.Value.Item2.AddRange(newLines);
                                        }
                                    }
                                }
                                foreach (KeyValuePair<Plane, Tuple<PLineCollection, List<LineSeg>>> item in alltriangles)
                                {
                                    // Groups whose edges produce no ring are left out of the body.
                                    PlaneProfile thePlaneProfile = GetEdges(item.Key, item.Value.Item2);
                                    if (thePlaneProfile.AllRings().Any()) ThePlaneProfiles.Add(thePlaneProfile);
                                }
                                retval = ThePlaneProfiles.PlaneProfilesToSimpleBody();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
            Tolerance.TheGlobal = toleranceMaster;
            return retval;
        }


        /// <summary>
        /// Rebuilds a plane's outline from the edges of its triangles. An edge whose midpoint
        /// equals another edge's midpoint counts as interior and is dropped. The remaining edges
        /// are chained end to end into PLines, and an edge is used reversed when its end rather
        /// than its start meets the chain. Example: two triangles forming a square both carry the
        /// diagonal; its two copies share a midpoint, so only the four sides remain and chain into
        /// one square.
        /// </summary>
        private static PlaneProfile GetEdges(Plane plane, List<LineSeg> allLines)
        {
            LineSeg curLine = new LineSeg();
            List<LineSegProcess> toDoLines = new List<LineSegProcess>();
            // Pairwise midpoint test, quadratic in the number of edges.
            foreach (LineSeg item in allLines)
            {
                LineSeg mirrorLine = null;
                foreach (LineSeg otherItem in allLines)
                {
                    if (otherItem != item)
                    {
                        Point3d itemPt = item.PtMid();
                        Point3d otherItemPt = otherItem.PtMid();
                        if (itemPt.Equals(otherItemPt)) mirrorLine = otherItem;
                    }
                }
                if (mirrorLine == null) toDoLines.Add(new LineSegProcess { PtStart = item.PtStart, PtEnd = item.PtEnd, Processed = false });
            }

            List<LineSegProcess> toProcessLines = toDoLines.ToList();
            PLineCollection plines = new PLineCollection();
            PLine curpline = new PLine();
            // Needs at least one remaining edge. The first edge seeds the chain, and its start is
            // kept in maxPoint as the point that closes the loop.
            curpline.AddVertex(toProcessLines.First().PtStart);
            curpline.SetNormal(plane.Normal);
            Point3d NextPoint = toProcessLines.First().PtEnd;
            toProcessLines.First().Processed = true;
            Point3d maxPoint = toProcessLines.First().PtStart;
            do
            {
                bool bFound = false;
                // One pass appends, in list order, every unprocessed edge that touches the current
                // end, so several edges can join during a single pass.
                foreach (LineSegProcess item in toProcessLines)
                {
                    if (!item.Processed)
                    {
                        Point3d itemStart = item.PtStart;
                        if (itemStart.Equals(NextPoint))
                        {
                            NextPoint = item.PtEnd;
                            curpline.AddVertex(item.PtStart);
                            bFound = true;
                            item.Processed = true;
                        }
                        else
                        {
                            itemStart = item.PtEnd;
                            if (itemStart.Equals(NextPoint))
                            {
                                NextPoint = item.PtStart;
                                curpline.AddVertex(item.PtEnd);
                                bFound = true;
                                item.Processed = true;
                            }
                        }
                    }
                }
                // A chain ends when it returns to its start or when a whole pass finds no
                // continuation. The next unprocessed edge then seeds a new PLine.
                if (NextPoint.Equals(maxPoint) || !bFound)
                {
                    plines.Add(curpline);
                    LineSegProcess nextLine = toProcessLines.Where(e => !e.Processed).FirstOrDefault();
                    if (nextLine != null)
                    {
                        curpline = new PLine(nextLine.PtStart, nextLine.PtEnd);
                        curpline.SetNormal(plane.Normal);
                        NextPoint = nextLine.PtEnd;
                        nextLine.Processed = true;
                        maxPoint = nextLine.PtStart;
                    }
                }
            } while (toProcessLines.Where(e => !e.Processed).Any());

            List<PlaneProfile> planeProfs = new List<PlaneProfile>();
            plines.ToList().ForEach(e => planeProfs.Add(new PlaneProfile(e)));

            // The first profile is the fallback outer ring. The search below replaces it with the
            // first profile whose origin lies inside no other profile.
            PlaneProfile firstProf = planeProfs.First();

            foreach (PlaneProfile planeProf in planeProfs)
            {
                if (planeProfs.Where(e => e != planeProf && e.PointInProfile(planeProf.CoordSys.PtOrg) == PlaneProfile.PointInProfileType.InProfile).FirstOrDefault() == null)
                {
                    firstProf = planeProf;
                    break;
                }
            }
            // The first ring of every other non-empty profile is joined with true, the flag used
            // for face inner bounds in createSimpleBodyfromXbimSolid.
            foreach (PlaneProfile prof in planeProfs)
            {
                if (prof != firstProf && prof.AllRings().Any())
                {
                    firstProf.JoinRing(prof.AllRings().First().PLine, true);
                }
            }
            firstProf.Simplify();
            return firstProf;
        }

        #endregion

        #region " Brep extraction "

        /// <summary>
        /// Builds one PlaneProfile per face from its outer bound only, closed by repeating the
        /// first vertex; faces are not merged by plane. A ring with positive ClockWiseArea relative
        /// to the face normal is reversed, so all outlines share one orientation. A null solid
        /// gives null.
        /// </summary>
        public static SimpleBody ToSimpleBody(this IXbimSolid solid)
        {
            if (solid == null) return null;
            List<PlaneProfile> ThePlaneProfiles = new List<PlaneProfile>();
            foreach (IXbimFace face in solid.Faces)
            {
                IXbimVertexSet allpoints = face.OuterBound.Vertices;
                PlaneProfile MergedPlaneProfile = null;
                Vector3d vecFaceNormal = face.Normal.ToVector();
                Point3dCollection pts = allpoints.ToList().ToPoint3dCollection();
                pts.Add(pts.First());
                Ring outline = new Ring(pts, null, vecFaceNormal);
                if (outline.ClockWiseArea() > 0) outline.PLine.Reverse();
                MergedPlaneProfile = new PlaneProfile(outline.PLine);
                ThePlaneProfiles.Add(MergedPlaneProfile);
            }
            var simpleBody = ThePlaneProfiles.PlaneProfilesToSimpleBody();
            return simpleBody;
        }

        /// <summary>
        /// Gathers the faces of all solids, then builds one profile per distinct plane. Each outer
        /// bound is oriented as in ToSimpleBody and merged into a coplanar profile with the same
        /// normal direction. Every inner bound is joined with true after the same orientation step.
        /// </summary>
        public static SimpleBody createSimpleBodyfromXbimSolid(this IXbimSolidSet solidset)
        {
            List<PlaneProfile> ThePlaneProfiles = new List<PlaneProfile>();
            List<IXbimFace> allfaces = new List<IXbimFace>();
            foreach (IXbimSolid solid in solidset)
            {
                allfaces.AddRange(solid.Faces);
            }
            allfaces.OrderBy(e => e.Area);
            foreach (IXbimFace face in allfaces)
            {
                Vector3d vecFaceNormal = face.Normal.ToVector();
                Ring outline = new Ring(face.OuterBound.Points.ToList().ToPoint3dCollection(), null, vecFaceNormal);
                if (outline.ClockWiseArea() > 0) outline.PLine.Reverse();
                PLine pline = outline.PLine;
                bool bNew = false;
                // Same matching rule as the mesh builders: a co-directional Z axis and a coplanar
                // plane, with the first match taken.
                PlaneProfile PlProf = ThePlaneProfiles.Where(e => e.CoordSys.VecZ.IsCoDirectionalTo(pline.Normal()) && new Plane(e.CoordSys.PtOrg, e.CoordSys.VecZ).IsCoplanarTo(pline.GetPlane())).FirstOrDefault();
                if (PlProf == null)
                {
                    bNew = true;
                    PlProf = new PlaneProfile(pline);
                }
                else
                {
                    PlProf.JoinRing(pline, false);
                }
                foreach (IXbimWire InnerWire in face.InnerBounds)
                {
                    Ring innerRing = new Ring(InnerWire.Points.ToList().ToPoint3dCollection(), null, vecFaceNormal);
                    // Inner rings get the same orientation as outer ones; only the true flag
                    // passed to JoinRing sets them apart.
                    if (innerRing.ClockWiseArea() > 0) innerRing.PLine.Reverse();
                    PlProf.JoinRing(innerRing.PLine, true);
                }
                PlProf.Simplify();
                if (bNew) ThePlaneProfiles.Add(PlProf);
            }
            return ThePlaneProfiles.PlaneProfilesToSimpleBody();
        }
        #endregion

        #region "private functions"
        /// <summary>
        /// Reads one index whose width depends on the vertex count: one byte up to 255, two bytes
        /// up to 65535, and four bytes beyond. Example: with 300 vertices, each index is read as a
        /// UInt16.
        /// </summary>
        private static int ReadIndex(BinaryReader br, int maxVertexCount)
        {
            if (maxVertexCount <= byte.MaxValue) return br.ReadByte();
            if (maxVertexCount <= ushort.MaxValue) return br.ReadUInt16();
            return (int)br.ReadUInt32();
        }
        #endregion

    }
}
