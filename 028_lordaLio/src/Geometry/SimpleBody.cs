/*
 * Models a closed polyhedral body as a list of vertices plus face and edge index lists, all held
 * in a private local frame whose `CoordSys` maps them into model space. The constructors fill
 * these lists for boxes, cylinders, cones, polyline extrusions, dovetail shapes or raw data, often
 * recentring the points and moving the frame origin to match. Transforms change only the frame, so
 * the points keep their local values. `CorrectNegativeCoordSys` keeps the frame right-handed after
 * any mirroring. Any change to the geometry has to be followed by `ResetCachedGeometry`, because
 * derived lines and face points are read from a shared cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using lordaLio.Geometry.SimpleBodyTools;
using lordaLio.Geometry.SimpleBodyBoolean;

namespace lordaLio.Geometry
{
	/// <summary>
	/// Callers see world geometry only through `GetPoints`, `GetFaces`, `GetLines` and the property
	/// methods, which apply `coordSys` on the way out; `Points` and the index lists stay local.
	/// </summary>
	[Versioning("Diabolo", "2.0.0.7", Tested = true,
				LastModified = "14Jun2023",
				Url = "http://www.vendor.example",
				Contact = "contact@vendor.example")]
	public class SimpleBody : IBody, IABody, ITransformable, System.ICloneable
	{
		//! All linear data refers to this CoordSys
		CoordSys coordSys;

		/// <summary>
		/// Each entry lists the point indices of one face in winding order; the order decides which
		/// way the face normal points.
		/// </summary>
		public Indices FaceIndexList { get; private set; }
		/// <summary>
		/// Each entry should hold exactly two point indices, as `IsValidLevel1` checks.
		/// </summary>
		public Indices EdgeIndexList { get; private set; }
		/// <summary>
		/// Kept parallel to `FaceIndexList`, one flag per face; every constructor and `Join` keep
		/// both counts equal, and the full-data constructor throws if they differ.
		/// </summary>
		public List<long> FaceFlags { get; private set; }

		/// <summary>
		/// Vertices in local coordinates of `coordSys`; the index lists refer to positions in this
		/// collection.
		/// </summary>
		private Point3dCollection points;

		/// <summary>
		/// Used as a set of point indices; the value is always 0, and the dictionary stays null
		/// until a first point is marked.
		/// </summary>
		private Dictionary<int, int> bridgingIndexLookup;

		/// <summary>
		/// Holds derived lines, face points and boolean data for this body; it must be told through
		/// `ResetCachedGeometry` whenever points, faces or the frame change.
		/// </summary>
		private SimpleBodyTools.SimpleBodyCachedGeometry cachedGeometry;

		/// <summary>
		/// Starts an empty body in a default frame; all other constructors chain here so every list
		/// exists before they fill it.
		/// </summary>
		public SimpleBody()
		{
			cachedGeometry = new SimpleBodyTools.SimpleBodyCachedGeometry(this);

			points = new Point3dCollection();
			
			FaceIndexList = new Indices();
			EdgeIndexList = new Indices();
			FaceFlags = new List<long>();

			coordSys = new CoordSys();
			ResetCachedGeometry();
		}
		
		/// <summary>
		/// Swaps in a new frame while keeping every vertex at the same world position.
		/// </summary>
		private void MakeSureMyInternalCoordSysIsAlignedWith(CoordSys csTarget)
		{
			var csSelf = coordSys.Clone() as CoordSys;
			coordSys = csTarget.Clone() as CoordSys;

			// Composing the old frame with the inverse of the new one gives the map from old local
			// to new local coordinates.
			var csTransform = coordSys.Inverse();
			csSelf.TransformBy(csTransform);
			points.TransformBy(csSelf);

			// The target frame may be mirrored, so handedness is corrected before the cache is
			// cleared.
			CorrectNegativeCoordSys();
			ResetCachedGeometry();
		}
		
		/// <summary>
		/// The body is built in the polyline's own frame first and then re-expressed in `coordsys`
		/// without moving it in space.
		/// </summary>
		public SimpleBody(PLine ringToExtrude, Vector3d extrudeDirection, CoordSys coordsys) : this(ringToExtrude, extrudeDirection)
		{
			MakeSureMyInternalCoordSysIsAlignedWith(coordsys);
		}

		/// <summary>
		/// Degenerate inputs leave the body empty, which `IsNothing` then reports.
		/// </summary>
		public SimpleBody(LineSeg segAxis, double dRadius, int nNumCircleSegments) : this()
		{
			SetToCylinder(segAxis, dRadius, nNumCircleSegments);
		}
		
		/// <summary>
		/// Builds an n-gon prism: the circle lies in local XY at the origin and is extruded along
		/// local Z by the axis length.
		/// </summary>
		private void SetToCylinder(LineSeg segAxis, double dRadius, int nNumCircleSegments)
		{
			var vecCyl = (Vector3d)(segAxis.PtEnd - segAxis.PtStart);
			// Fewer than 3 segments, a zero-length axis or a zero radius return early with no
			// points.
			if (nNumCircleSegments < 3 || vecCyl.IsZeroLength() || Tolerance.IsValueZero(dRadius)) {
				return;
			}
			Point3dCollection pntsCircle = new Point3dCollection(nNumCircleSegments);
			// For example n = 4 gives 90° steps and points (r,0), (0,r), (−r,0), (0,−r), a
			// counter-clockwise square.
			double dAngleStep = (2 * Math.PI) / (nNumCircleSegments);
			for (int i = 0; i < nNumCircleSegments; i++) {
				Point3d pntDir = new Point3d(dRadius * Math.Cos(dAngleStep * i), dRadius * Math.Sin(dAngleStep * i), 0);
				pntsCircle.Add(pntDir);
			}
			// The frame origin sits on the axis start with Z along the axis, so local Z of the
			// extrusion runs from start to end.
			coordSys.SetToAlignWorldToPlane(new Plane(segAxis.PtStart, vecCyl));
			var extrudeDirection = vecCyl.Length() * Vector3d.WorldZ;
			createEdgesAndFacesForExtrusion(extrudeDirection, pntsCircle);
		}

		/// <summary>
		/// The cone has n base points plus one apex on local Z at the axis length, n side triangles
		/// and one base face.
		/// </summary>
		public SimpleBody(LineSeg segAxis, double dRadius, int nNumCircleSegments, bool asCone) : this()
		{
			if ( ! asCone) {
				SetToCylinder(segAxis, dRadius, nNumCircleSegments);
				return;
			}

			var vecCyl = (Vector3d)(segAxis.PtEnd - segAxis.PtStart);
			if (nNumCircleSegments < 3 || vecCyl.IsZeroLength() || Tolerance.IsValueZero(dRadius)) {
				return;
			}

			//!! following code assumes (nNumCircleSegments > 2)
			Point3dCollection pntsCircle = new Point3dCollection(nNumCircleSegments+1);
			double dAngleStep = (2 * Math.PI) / (nNumCircleSegments);
			List<int> lstFaceIndices = new List<int>(nNumCircleSegments);
			for (int i = 0; i < nNumCircleSegments; i++) {
				Point3d pntDir = new Point3d(dRadius * Math.Cos(dAngleStep * i), dRadius * Math.Sin(dAngleStep * i), 0);
				pntsCircle.Add(pntDir);
				lstFaceIndices.Add(i);
			}
			// `Add` returns the new point's index, which is n here and is used as the apex of
			// every side triangle.
			var iEnd = pntsCircle.Add(new Point3d(0,0,vecCyl.Length()));
			var myFaceIndexList = new Indices(nNumCircleSegments+1); 
			for (int i = 0; i < nNumCircleSegments ; i++)
			{
				var p1 = i;
				// The modulo closes the fan: for n = 4, i = 3 gives the triangle (3, 0, 4).
				var p2 = (i+1)%nNumCircleSegments;
				myFaceIndexList.Add( new List<int>(3) { p1, p2, iEnd} );
			}
			// The base ring is counter-clockwise seen from +Z; reversing it makes the base face
			// look along −Z, away from the apex.
			lstFaceIndices.Reverse();
			myFaceIndexList.Add(lstFaceIndices);
			FaceIndexList = myFaceIndexList;
			// One zero flag per face: n triangles plus the base.
			FaceFlags = Enumerable.Repeat(0L, myFaceIndexList.Count).ToList();
			coordSys.SetToAlignWorldToPlane(new Plane(segAxis.PtStart, vecCyl));
			points = pntsCircle;
		}

		/// <summary>
		/// Closes and flattens the polyline into straight segments, extrudes it in the polyline's
		/// frame, then recentres the points on their bounding box.
		/// </summary>
		public SimpleBody(PLine ringToExtrude, Vector3d extrudeDirection) : this()
		{
			var pLine = new PLine(ringToExtrude);
			if (!pLine.IsClosed()) {
				pLine.Close();
			}
			// Arcs become straight segments so each vertex can be a face corner.
			pLine.ConvertToLineApprox();

			var myPoints = pLine.GetVertexPoints;
			var shapePoints = new Point3dCollection(myPoints.Count);
			// The last vertex is left out, and a vertex equal to the one added before it is
			// skipped, so consecutive duplicates never become zero-length edges.
			for (int i = 0; i < myPoints.Count - 1; i++) {
				var point = myPoints[i];

				if (i <= 0 || shapePoints[shapePoints.Count-1] != point) {
					shapePoints.Add(point);
				}
			}
			// The polyline's frame becomes the body frame; the profile and extrusion vector are
			// brought into it so the profile lies in local XY.
			coordSys = pLine.MyCoordSys();
			var transformCover = coordSys.Inverse();
			shapePoints.TransformBy(transformCover);
			extrudeDirection = transformCover.TransformVector(extrudeDirection);
			createEdgesAndFacesForExtrusion(extrudeDirection, shapePoints);

			// position at mid of bounding box 
			var bBox = points.BoundingBoxDiagonal(CoordSys.NewIdentity());
			// Shifting the points by −mid and moving the frame origin to the world position of mid
			// keeps the body in place. For example, a local mid of (5,0,0) makes every point 5
			// smaller in X and moves the origin 5 units along `VecX`.
			var ptMid = bBox.PtMid();
			points.TransformBy(-ptMid);
			ptMid = coordSys.TransformPoint(ptMid);
			coordSys.PtOrg = ptMid;
		}

		/// <summary>
		/// Appends base points, their extruded copies, both caps and one quad per profile edge,
		/// then rebuilds edges from faces. It expects the profile in local XY.
		/// </summary>
		private void createEdgesAndFacesForExtrusion(Vector3d extrudeDirection, Point3dCollection shapePoints)
		{
			var faceIndices = new List<int>(2 * shapePoints.Count);

			// An existing equal point reuses its index, so a profile that passes through the same
			// vertex twice shares one point.
			foreach (var point in shapePoints) {
				var iIndex = points.IndexOf(point);
				if (iIndex < 0) {
					points.Add(point);
					faceIndices.Add(points.Count - 1);
				}
				else {
					faceIndices.Add(iIndex);
				}
			}
			// Every point present so far gets a copy at index i + extrudeOffset; the side quads
			// and the top cap depend on this pairing.
			var extrudeOffset = points.Count;
			for (int i = 0; i < extrudeOffset; i++) {
				var pntSrc = points[i];
				var pntExtruded = pntSrc + extrudeDirection;
				points.Add(pntExtruded);
			}

			var iCount = shapePoints.Count;
			// With fewer than two profile points no faces are made, but the points added above
			// stay.
			if (iCount < 2) return;
			var ip0s = new List<int>(iCount+1);
			var ip1s = new List<int>(iCount+1);
			for (int i = 0; i < iCount; i++)
			{
				int ip0 = faceIndices[i]; 
				ip0s.Add(ip0); 
				ip1s.Add(ip0 + extrudeOffset); 
			}
			// Consecutive repeated indices are dropped from both caps so no face has a zero-length
			// side.
			Indices.RemoveConsequtiveEqualsInList(ip0s);
			Indices.RemoveConsequtiveEqualsInList(ip1s);

			// determine of the profile is counter clock wise or not
			// if it is counter clock wise, then we have to reverse the list of vertix indexes of 
			// one of the two faces, othrw the normals are inconsistent
			var dTotalArea = 0.0;
			// Shoelace sum: positive for a counter-clockwise profile. For the unit square
			// (0,0),(1,0),(1,1),(0,1) only the edge (1,1)→(0,1) adds 0.5·2·1 = 1.
			for (int i = 0; i < shapePoints.Count; i++)
			{
				int i1 = (i + 1) % shapePoints.Count; // closed PLINE 
				Point3d p0 = shapePoints[i]; Point3d p1 = shapePoints[i1];
				dTotalArea += 0.5 * (p0.Y + p1.Y) * (p0.X - p1.X);
			}
			// The cap on the side opposite the extrusion is reversed so that both cap normals face
			// outward: with a counter-clockwise profile and +Z extrusion the bottom must look
			// down.
			if ((dTotalArea > 0 && extrudeDirection.Z > 0) || (dTotalArea < 0 && extrudeDirection.Z < 0))
			{
				ip0s.Reverse();
			}
			else
			{
				ip1s.Reverse();
			}
			// The bottom cap is added as a copy because `ip0s` is closed with its first index
			// below; `ip1s` is not changed again and is added directly.
			FaceIndexList.Add(new List<int>(ip0s));
			FaceIndexList.Add(ip1s);

			// Edges flagged by `Indices.IdentifyBridgeEdges` get no side face, so a bridge that
			// links an outer ring to an inner ring does not become a wall.
			var doBridge = Indices.IdentifyBridgeEdges(ip0s);

			// Repeating the first index lets the loop build the closing side quad from the last
			// vertex back to the first.
			ip0s.Add(ip0s[0]);
			for (int i = 0; i < ip0s.Count-1; ++i)
			{
				if (doBridge[i]) continue;

				var p0 = ip0s[i];
				var p1 = ip0s[i+1];
				// The quad runs p1, p0 down the bottom and back along the top, which matches the
				// winding chosen for the bottom cap.
				var edgeIndices = new[] { p1, p0, p0 + extrudeOffset, p1 + extrudeOffset } ;

				FaceIndexList.Add(edgeIndices);
			}

			FaceFlags = Enumerable.Repeat(0L, FaceIndexList.Count).ToList();

			// Edges are derived from the finished faces with the default angle tolerance of 0.
			RecalculateEdgeIndexListFromFaces();
		}

		/// <summary>
		/// Builds the same kind of prism explicitly: bottom points at 0..n−1, top points at
		/// n..2n−1, with edges written by hand rather than derived.
		/// </summary>
		public SimpleBody(PLine bodyShape, Vector3d extrudeDirection, bool old) : this()
		{
			var pline = new PLine(bodyShape);
			pline.ConvertToLineApprox(10,100);
			Point3dCollection vertexPoints = pline.VertexPoints(true);
			coordSys = pline.MyCoordSys();
			var transform = coordSys.Inverse();
			vertexPoints.TransformBy(transform);
			extrudeDirection = transform.TransformVector(extrudeDirection);

			foreach (var vertexPoint in vertexPoints) {
				points.Add(vertexPoint);
			}

			foreach (var vertexPoint in vertexPoints) {
				var extraointPoint = vertexPoint + extrudeDirection;
				points.Add(extraointPoint);
			}

			// iLength is the bottom vertex count; top vertex i is at i + iLength.
			var iLength = points.Count/2;
			var lBottomIndices = new List<int>(iLength);
			var lTopIndices = new List<int>(iLength);
			// Each step adds a bottom edge, a top edge and a vertical edge; the closing bottom,
			// top and last vertical edges follow after the loop.
			for (int i = 0; i < iLength - 1; i++) {
				lBottomIndices.Add(i);
				lTopIndices.Add(i + iLength);
				EdgeIndexList.Add(new[] { i, i + 1 });
				EdgeIndexList.Add(new[] { i + iLength, i + iLength + 1 });
				EdgeIndexList.Add(new[] { i, i + iLength });
			}
			lBottomIndices.Add(iLength-1);
			lTopIndices.Add(points.Count-1);
			EdgeIndexList.Add(new []{ iLength-1, 0 } );
			EdgeIndexList.Add(new []{ points.Count-1, iLength } );
			EdgeIndexList.Add(new []{ points.Count-1, iLength-1 } );

			// The shoelace sum runs over consecutive pairs only, with no wrap from the last point
			// to the first.
			var dTotalArea = 0.0;
			for (int i = 0; i < vertexPoints.Count - 1; i++) {
				var point1 = vertexPoints[i];
				var point2 = vertexPoints[i + 1];
				dTotalArea += 0.5 * (point1.Y + point2.Y) * (point1.X - point2.X);
			}
			// The same cap-orientation rule as in `createEdgesAndFacesForExtrusion`.
			if ((dTotalArea > 0 && extrudeDirection.Z > 0) || (dTotalArea < 0 && extrudeDirection.Z < 0)) {
				lBottomIndices.Reverse();
			}
			else {
				lTopIndices.Reverse();
			}
			FaceIndexList.Add(lBottomIndices);
			FaceIndexList.Add( lTopIndices);

			// Bottom and top lists have equal length, so this offset maps each bottom index to its
			// top partner.
			var extraOffset = lBottomIndices.Count;
			for (int i = 0; i < lBottomIndices.Count-1; i++) {
				FaceIndexList.Add(new[] { lBottomIndices[i+1], lBottomIndices[i], 
				lBottomIndices[i] + extraOffset, lBottomIndices[i+1] + extraOffset} );
			}

			// The closing side quad joins the last bottom vertex back to the first.
			FaceIndexList.Add(new[] {lBottomIndices[0], lBottomIndices[lBottomIndices.Count - 1],
				lBottomIndices[lBottomIndices.Count - 1] + extraOffset,lBottomIndices[0] + extraOffset} );

			FaceFlags = Enumerable.Repeat(0L, FaceIndexList.Count).ToList();

			// Recentres on the bounding box exactly as the other polyline constructor does.
			var bBox = points.BoundingBoxDiagonal(CoordSys.NewIdentity());
			var ptMid = bBox.PtMid();
			points.TransformBy(-ptMid);
			ptMid = coordSys.TransformPoint(ptMid);
			coordSys.PtOrg = ptMid;
		}

		/// <summary>
		/// Uses the world frame with all face flags 0.
		/// </summary>
		public SimpleBody(Point3dCollection points, Indices faceIndexList, Indices edgeIndexList)
		: this(CoordSys.NewWorld(), points, faceIndexList, edgeIndexList, Enumerable.Repeat(0L, faceIndexList.Count))
		{
		}

		public SimpleBody(CoordSys coordSys, Point3dCollection points, Indices faceIndexList, Indices edgeIndexList)
		: this(coordSys, points, faceIndexList, edgeIndexList, Enumerable.Repeat(0L, faceIndexList.Count))
		{
		}

		/// <summary>
		/// Clones the points and face list, so later changes by the caller do not reach this body;
		/// a null edge list keeps the empty list from the default constructor.
		/// </summary>
		public SimpleBody(CoordSys coordSys, Point3dCollection points, Indices faceIndexList, Indices edgeIndexList, IEnumerable<long> faceFlags) : this()
		{
			this.points = points.Clone() as Point3dCollection;
			FaceIndexList = faceIndexList.Clone() as Indices;
			// Null flags default to one 0 per face.
			FaceFlags = faceFlags != null ? faceFlags.ToList() : Enumerable.Repeat(0L, faceIndexList.Count).ToList();

			if (FaceFlags.Count != FaceIndexList.Count)
			{
				throw new ArgumentException("FaceFlags must have the same number of elements as FaceIndexList");
			}

			if (edgeIndexList != null) {
				EdgeIndexList = edgeIndexList.Clone() as Indices;
			}

			this.coordSys = coordSys.Clone() as CoordSys;
			// Runs after the lists are set so a mirrored frame can flip point Z values and reverse
			// the index lists.
			CorrectNegativeCoordSys();
		}

		/// <summary>
		/// Reports whether `SetIsBridgingPoint` has marked this index; it is false while no point
		/// has been marked.
		/// </summary>
		public bool IsBridgingPoint(int pointIndex)
		{
			if (bridgingIndexLookup == null) return false;
			return bridgingIndexLookup.ContainsKey(pointIndex);
		}

		/// <summary>
		/// Adding an index that is already marked, or removing one that is not, does nothing.
		/// </summary>
		public void SetIsBridgingPoint(int pointIndex, bool bSet)
		{
			if (!bSet) {
				if (bridgingIndexLookup != null) {
					if (bridgingIndexLookup.ContainsKey(pointIndex)) {
						bridgingIndexLookup.Remove(pointIndex);
					}
				}
			}
			else {
				if (bridgingIndexLookup == null) {
					bridgingIndexLookup = new Dictionary<int, int>();
				}

				if (!bridgingIndexLookup.ContainsKey(pointIndex)) {
					bridgingIndexLookup.Add(pointIndex, 0);
				}
			}
		}
		
		/// <summary>
		/// A box centred on the frame origin, with no shift.
		/// </summary>
		public SimpleBody(CoordSys coordSys, double length, double width, double height)
		: this(coordSys, length, width, height, 0, 0, 0)
		{

		}

		public SimpleBody(Quader quader) : this(quader.CoordSys, quader.Length, quader.Width, quader.Height, 0, 0, 0)
		{
		}

		public SimpleBody(Quader quader, double radius)
		      : this(new PLine(RoundedBoxHelper.RoundedBoxVerticesXY(quader, radius, -1)), quader.Height * quader.VecZ, quader.CoordSys)
		{
		}

		/// <summary>
		/// Builds a prism from matching outer and inner vertex rings returned by
		/// `DoveTailExtrusionHelper`: outer points first, inner points after, one quad per ring
		/// edge.
		/// </summary>
		public SimpleBody(Point3d ptSurfSmall, Vector3d vecY, Vector3d vecZS2L, double dYHeight
							, double dXWidth, double dFlatWidth, double dZDepth, double doveAngle, double flankAngle, double dOverSizeY, bool bContinuous) 
							: this()
		{
			var (outerPoints, innerPoints) = DoveTailExtrusionHelper.DoveTailVertices(ptSurfSmall, vecY, vecZS2L, dYHeight
										, dXWidth, dFlatWidth, dZDepth, doveAngle, flankAngle, dOverSizeY, bContinuous);

			var innerPointsCount = innerPoints.Count;
			// Rings of unequal length or empty rings leave the body empty.
			if (innerPoints.Count != outerPoints.Count || innerPointsCount == 0) {
				return;
			}

			var pnts = new Point3dCollection( System.Linq.Enumerable.Concat(outerPoints,innerPoints) );
			var fIndices = new Indices(innerPointsCount + 2);
			var indicesF1 = new List<int>(innerPointsCount);
			fIndices.Add(indicesF1);
			var indicesF2 = new List<int>(innerPointsCount);
			fIndices.Add(indicesF2);
			for (int i = 0; i < innerPointsCount; i++)
			{
				indicesF1.Add(i);
				indicesF2.Add(i + innerPointsCount);

				var ip1 = (i + 1) % innerPointsCount;

				var iIndices = new List<int> {
					i,
					ip1,
					ip1 + innerPointsCount,
					i + innerPointsCount
				};
				fIndices.Add(iIndices);
			}
			// The outer cap is reversed so its normal faces away from the inner cap.
			indicesF1.Reverse();
			
			FaceIndexList = fIndices;
			FaceFlags = Enumerable.Repeat(0L, fIndices.Count).ToList();
			// Local X is vecY × vecZS2L, local Y is vecY and local Z is vecZS2L, with the origin
			// at ptSurfSmall; the world points are then mapped into this frame.
			coordSys = new CoordSys(
							ptSurfSmall
							, (vecY.CrossProduct(vecZS2L)).Normalized()
							, vecY
							, vecZS2L);
			pnts.TransformBy(coordSys.Inverse());
			points = pnts;
			CorrectNegativeCoordSys();
		}
		
		/// <summary>
		/// Box of the given size; each flag shifts the centre by that many half-extents. For
		/// example, length 4 and xFlag 1 move the centre 2 along `VecX`, so the box runs from the
		/// original origin to +4.
		/// </summary>
		public SimpleBody(CoordSys csArg, double length, double width, double height, double xFlag, double yFlag, double zFlag) : this()
		{

			coordSys = csArg.Clone() as CoordSys;
			var vecX = coordSys.VecX;
			var vecY = coordSys.VecY;
			var vecZ = coordSys.VecZ;
			coordSys.PtOrg = coordSys.PtOrg + vecX*(xFlag*length/2) + vecY*(yFlag*width/2) + vecZ*(zFlag*height/2);

			var pt = coordSys.PtOrg;
			// Corners 0 to 3 lie on the +X side and 4 to 7 on the −X side, in matching order, so
			// corner i + 4 sits opposite corner i.
			points = new Point3dCollection(8);
			points.Add(pt + vecX*(length / 2) + vecY*(width / 2) + vecZ*(height / 2));
			points.Add(pt + vecX*(length / 2) - vecY*(width / 2) + vecZ*(height / 2));
			points.Add(pt + vecX*(length / 2) - vecY*(width / 2) - vecZ*(height / 2));
			points.Add(pt + vecX*(length / 2) + vecY*(width / 2) - vecZ*(height / 2));
			points.Add(pt - vecX*(length / 2) + vecY*(width / 2) + vecZ*(height / 2));
			points.Add(pt - vecX*(length / 2) - vecY*(width / 2) + vecZ*(height / 2));
			points.Add(pt - vecX*(length / 2) - vecY*(width / 2) - vecZ*(height / 2));
			points.Add(pt - vecX*(length / 2) + vecY*(width / 2) - vecZ*(height / 2));

			// Maps the box from its world placement into local coordinates centred on the origin,
			// leaving only ±half extents.
			var transformation = CoordSys.NewAlignCoordSys(pt, coordSys.VecX, coordSys.VecY, coordSys.VecZ,
			Point3d.WorldOrigin, Vector3d.WorldX, Vector3d.WorldY, Vector3d.WorldZ);

			points.TransformBy(transformation);

			// Four edges round the +X side, four round the −X side and four joining them.
			EdgeIndexList.Add(new[] { 0, 1 });
			EdgeIndexList.Add(new[] { 1, 2 });
			EdgeIndexList.Add(new[] { 2, 3 });
			EdgeIndexList.Add(new[] { 3, 0 });
			EdgeIndexList.Add(new[] { 4, 5 });
			EdgeIndexList.Add(new[] { 5, 6 });
			EdgeIndexList.Add(new[] { 6, 7 });
			EdgeIndexList.Add(new[] { 7, 4 });
			EdgeIndexList.Add(new[] { 0, 4 });
			EdgeIndexList.Add(new[] { 1, 5 });
			EdgeIndexList.Add(new[] { 2, 6 });
			EdgeIndexList.Add(new[] { 3, 7 });

			// Winding is counter-clockwise seen from outside: face {0,4,5,1} lies at +Z, and its
			// corners (1,1), (−1,1), (−1,−1), (1,−1) turn counter-clockwise seen from +Z.
			FaceIndexList.Add(new[] { 0, 4, 5, 1 });
			FaceIndexList.Add(new[] { 7, 6, 5, 4 });
			FaceIndexList.Add(new[] { 7, 3, 2, 6 });
			FaceIndexList.Add(new[] { 0, 1, 2, 3 });
			FaceIndexList.Add(new[] { 0, 3, 7, 4 });
			FaceIndexList.Add(new[] { 1, 5, 6, 2 });
			FaceFlags = Enumerable.Repeat(0L, FaceIndexList.Count).ToList();

			CorrectNegativeCoordSys();
		}

		/// <summary>
		/// Maps local points to model space; the points themselves never change when it is
		/// replaced.
		/// </summary>
		public CoordSys CoordSys
		{
			get
			{
				return coordSys;
			}
			set
			{
				// The object is stored as given, not cloned, so a mirrored frame passed in has its
				// `VecZ` flipped in place.
				coordSys = value;
				CorrectNegativeCoordSys();
				ResetCachedGeometry();
			}
		}

		/// <summary>
		/// Checks only that every index is in range and that every edge has two indices; it does
		/// not look at geometry.
		/// </summary>
		public bool IsValidLevel1()
		{
			foreach (var faceIndices in FaceIndexList) {
				foreach (var p in faceIndices) {
					if (p < 0 || p >= points.Count) {
						return false;
					}
				}
			}

			foreach (var edgeIndices in EdgeIndexList) {
				if (2 != edgeIndices.Count) {
					return false;
				}

				foreach (var p in edgeIndices) {
					if (p < 0 || p >= points.Count) {
						return false;
					}
				}
			}

			return true;
		}

		public void ResetCachedGeometry()
		{
			cachedGeometry.BodyGeometryChanged();
		}

		/// <summary>
		/// Converts the requested frame into local coordinates, boxes the local points in it and
		/// maps the result back, so the box is aligned to `cs` but uses no world copy of the
		/// points.
		/// </summary>
		public LineSeg BoundingBoxDiagonal(CoordSys cs)
		{
			var myCoordSys = coordSys.Inverse();

			var csTmp = new CoordSys(cs);
			csTmp.TransformBy(myCoordSys);

			var result = points.BoundingBoxDiagonal(csTmp) as LineSeg;

			result.TransformBy(coordSys);

			return result;
		}

		/// <summary>
		/// Returns the extent of the world points projected on `vector`; a non-unit vector scales
		/// the result by its length.
		/// </summary>
		public double GetDimensionInDirection(Vector3d vector)
		{
			double dMin = double.MaxValue;
			double dMax = double.MinValue;

			foreach (var pnt in GetPoints()) {
				double dProjection = vector.DotProduct(pnt-CoordSys.PtOrg);
				dMin = Math.Min(dProjection, dMin);
				dMax = Math.Max(dProjection, dMax);
			}

			// With no points the loop never runs, and MinValue − MaxValue overflows, so the result
			// is positive infinity.
			return Math.Abs(dMax - dMin);
		}

		//! In internal coordinates
		public Point3dCollection Points
		{
			// The collection itself is returned, so changes through it alter the body without
			// `ResetCachedGeometry` being called.
			get { return points; }
			protected set { points = value; }
		}

		//! In internal coordinates
		public Point3dCollection PointsInternal
		{
			get { return points; }
			protected set { points = value; }
		}

		/// <summary>
		/// A world-space copy; changes to it do not affect the body.
		/// </summary>
		public Point3dCollection GetPoints()
		{
			var result = new Point3dCollection(points);
			result.TransformBy(coordSys);
			return result;
		}

#pragma warning disable 612, 618
		/// <summary>
		/// Copies the cached local lines and maps them to model space.
		/// </summary>
		[Obsolete]
		public LineSegmentCollection GetLines()
		{
			var result = new LineSegmentCollection(cachedGeometry.Lines);
			result.TransformBy(coordSys);
			return result;
		}
#pragma warning restore 612, 618

		/// <summary>
		/// Builds one polyline per cached face ring, still in local coordinates.
		/// </summary>
		private PLineCollection BuildFaces()
		{
			var faces = new PLineCollection();
			foreach (var points in cachedGeometry.FacePoints) {
				var ring = new Ring(points);
				var pline = ring.PLine;
				faces.Add(pline);
			}

			return faces;
		}

		public PLineCollection GetFaces()
		{
			var result = BuildFaces();
			result.TransformBy(coordSys);
			return result;
		}

		/// <summary>
		/// Invalid when the frame or any local point is invalid.
		/// </summary>
		public bool IsInvalid()
		{
			if (coordSys.IsInvalid()) {
				return true;
			}

			return points.Any(p => p.IsInvalid());
		}

		//! Transform stuff to model space
		public void TransformBy(Vector3d vecTranslate)
		{
			// A translation cannot mirror, so no handedness check is needed here.
			coordSys.TransformBy(vecTranslate);
			ResetCachedGeometry();
		}

		//! Transform stuff to model space
		public void TransformBy(CoordSys csTrans)
		{
			coordSys.TransformBy(csTrans);
			CorrectNegativeCoordSys();
			ResetCachedGeometry();
		}

		/// <summary>
		/// Negating both `VecZ` and every local Z leaves each world position the same while making
		/// the frame right-handed. Reversing every face and edge list then flips the winding that
		/// the mirror had turned inside out.
		/// </summary>
		private void CorrectNegativeCoordSys()
		{
			// only take note of mirroring response
			if (coordSys.Determinant() < 0) {
				coordSys.VecZ = -coordSys.VecZ;
				for (int i = 0; i < points.Count; i++) {
					var point = points[i];
					points[i] = new Point3d(point.X, point.Y, -point.Z);
				}

				foreach (var faceIndices in FaceIndexList) {
					faceIndices.Reverse();
				}

				foreach (var edgeIndices in EdgeIndexList) {
					edgeIndices.Reverse();
				}

				ResetCachedGeometry();
			}
		}

		/// <summary>
		/// Copies points, index lists, flags, bridging marks and frame into a fresh body; the cache
		/// is new, so no cached data is carried over.
		/// </summary>
		public object Clone()
		{
			var result = new SimpleBody();
			result.points = points != null ? points.Clone() as Point3dCollection : null;
			result.EdgeIndexList = EdgeIndexList != null ? EdgeIndexList.Clone() as Indices : null;
			result.FaceIndexList = FaceIndexList != null ? FaceIndexList.Clone() as Indices : null;
			if (bridgingIndexLookup != null) {
				result.bridgingIndexLookup = new Dictionary<int, int>(bridgingIndexLookup);
			}
			result.FaceFlags = FaceFlags.ToList();
			result.coordSys = coordSys.Clone() as CoordSys;
			return result;
		}

		public PlaneProfile ShadowProfile(Plane plane)
		{
			return new ShadowProfileGenerator(plane, this).ResultProfile;
		}

		public PlaneProfile ExtractContactFaceInPlane(Plane plane, double dTolerancePoint, double dToleranceVector)
		{
			return new ContactFaceInPlaneExtractor(plane, dTolerancePoint, dToleranceVector, this).ResultProfile;
		}

		/// <summary>
		/// The plane is moved into local coordinates so it can be compared with the local points.
		/// </summary>
		public SimpleBody CutConvexBody(Plane planeCut)
		{
			Plane planeCutInternal = planeCut.Clone() as Plane;
			planeCutInternal.TransformBy(CoordSys.Inverse());

			return CutSolidHelper.ModifyBody(this, planeCutInternal);
		}

		/// <summary>
		/// Splits a face into rings, keeps the ring with the largest absolute area as the outer
		/// boundary and adds the others as voids.
		/// </summary>
		private PlaneProfile GetPlaneProfileForFaceAtOld(int faceIndex)
		{
			if (faceIndex > FaceIndexList.Count || faceIndex < 0) {
				return null;
			}

			var ringIndeces = FaceIndexList.DecomposeIntoRings(faceIndex);

			if (ringIndeces == null) {
				return null;
			}

			// The rings are built from world points, so the profile is in model space.
			var rings = GetClosedPLinesForRingIndices(GetPoints(), ringIndeces).ToList();

			if (!rings.Any()) {
				return null;
			}

			var outerPLine = GetLargestPLine(rings);

			// Rings are compared by reference, so only the chosen outer ring is left out.
			var innerPLines = rings.Where(w => w != outerPLine)
								   .Select(s => s).ToList();

			var profile = new PlaneProfile(outerPLine.PLine);
			innerPLines.ForEach(f => 
			{
				var pline = f.PLine;
				pline.IsVoid = true;
				profile.Add(pline);
			});
			return profile;
		}

		/// <summary>
		/// Makes a world-space profile from one face, resolves its rings, then moves the
		/// largest-area ring to index 0 so callers can treat it as the outer boundary.
		/// </summary>
		public PlaneProfile GetPlaneProfileForFaceAt(int faceIndex)
		{
			// build face indexlist for face
			if (faceIndex >= FaceIndexList.Count || faceIndex < 0) {
				return null;
			}

			// The face corners are read from local points and then mapped to model space.
			var ringIndices = new Point3dCollection ( FaceIndexList[faceIndex].Select(i => Points[i]) );
			ringIndices.TransformBy(coordSys);
			// A positive clockwise area means the ring runs the wrong way for the profile normal,
			// so the normal is flipped.
			var pl = new PLine(ringIndices);

			// result coplanar but not oriented in desired direction, turning PLine around.
			if (Ring.ClockWiseArea(pl) > 0) {
				pl.SetNormal(-pl.Normal());
			}

			var result = new PlaneProfile(pl);
			result.ProjectAndResolve();	// Find and mark result rings as inner or outer rings

				if (result.Rings.Count > 0) {
					double largestOuterRingArea = 0;
					int iIndex = -1;
					for (int i=0 ; i<result.Rings.Count; i++)
					{
						var area = result.Rings[i].Area();
						// The i == 0 test picks the first ring by default, so the search still
						// finds a result when every area is negative.
						if (i == 0 || area > largestOuterRingArea) {
							largestOuterRingArea = area;
							iIndex = i;
						}
					}
					var ring = result.Rings[iIndex];
					result.Rings.RemoveAt(iIndex);
					result.Rings.Insert(0, ring);
				}

			return result;
		}

		/// <summary>
		/// Returns the index of the largest value, the first one on ties, or −1 for an empty
		/// sequence.
		/// </summary>
		private int IndexOfMax(IEnumerable<double> numbers)
		{
			var i = 0;
			var indexMax = -1;
			var max = 0.0;

			foreach (var t in numbers)
			{
				if (t > max || indexMax < 0) {
					indexMax = i;
					max = t;
				}
				i++;
			}
			return indexMax;
		}

		/// <summary>
		/// Turns each index ring into a ring of the given points, in the same order.
		/// </summary>
		private static IEnumerable<Ring> GetClosedPLinesForRingIndices(Point3dCollection bodyPoints,
																		 Indices ringIndeces)
		{
			return ringIndeces.Select(ringIndece => ringIndece.Select(s => bodyPoints[s]))
							   .Select(ringPoints => new Ring(new PLine(new Point3dCollection(ringPoints))));
		}

		private static Ring GetLargestPLine(List<Ring> rings)
		{
			if (!rings.Any()) {
				return null;
			}

			var areas = new Dictionary<Ring, double>();
			rings.ForEach(f => areas.Add(f, Math.Abs(f.Area())));
			// Areas are compared as absolute values, so winding does not matter; the last entry
			// after the ascending sort is the largest.
			return areas.OrderBy(m => m.Value).Last().Key;
		}

		public SimpleBody GetSimpleBody() {
			return this;
		}

		/// <summary>
		/// Appends the other body's points, expressed in this body's local frame, and shifts its
		/// edge and face indices by this body's former point count. For example, with 8 points
		/// already here, the other body's index 0 becomes 8.
		/// </summary>
		public void Join(SimpleBody bdOther)
		{
			// The other body's frame followed by the inverse of this frame maps its local points
			// into this frame's local coordinates.
			var myOffset = bdOther.coordSys.Clone() as CoordSys;
			myOffset.TransformBy(this.coordSys.Inverse());
			int pointBaseIndex = Points.Count;
			Points.AddRange(bdOther.Points);
			for (int i = pointBaseIndex; i < Points.Count; ++i) {
				Points[i] = myOffset.TransformPoint(Points[i]);
			}
			int edgeBaseIndex = EdgeIndexList.Count;
			// The index lists are cloned before the shift, so the other body's lists keep their
			// values.
			EdgeIndexList.AddRange(bdOther.EdgeIndexList.Clone() as Indices);
			for (int a = edgeBaseIndex; a < EdgeIndexList.Count; ++a) {
				var index = EdgeIndexList[a];
				for (int i = 0; i < index.Count; ++i) {
					index[i] += pointBaseIndex;
				}
			}
			int faceBaseIndex = FaceIndexList.Count;
			FaceIndexList.AddRange(bdOther.FaceIndexList.Clone() as Indices);
			for (int a = faceBaseIndex; a < FaceIndexList.Count; ++a) {
				var index = FaceIndexList[a];
				for (int i = 0; i < index.Count; ++i) {
					index[i] += pointBaseIndex;
				}
			}

			// The flags are appended in face order so they stay parallel to the merged face list.
			FaceFlags.AddRange(bdOther.FaceFlags);
			ResetCachedGeometry();
		}

		/// <summary>
		/// Flips every face normal by reversing its winding; the edge lists are left as they are.
		/// </summary>
		public void TurnInsideOut()
		{
			foreach (var faceIndex in FaceIndexList) {
				faceIndex.Reverse();
			}

			ResetCachedGeometry();
		}

		/// <summary>
		/// Calculates the volume in cubic external units in world coordinates
		/// </summary>
		/// <returns></returns>
		public double Volume()
		{
			// World points are used, so the result is in model-space units.
			var points = GetPoints();
			return new SimpleBodyPropertiesCalculator(points, FaceIndexList).Volume();
		}

		/// <summary>
		/// Calculates the centroid of the body in external units in model space.
		/// </summary>
		/// <returns></returns>
		public Point3d Centroid()
		{
			var points = GetPoints();
			return new SimpleBodyPropertiesCalculator(points, FaceIndexList).Centroid();
		}

		/// <summary>
		/// Calculates the area in square external units in world coordinates
		/// </summary>
		/// <returns></returns>
		public double Area()
		{
			var points = GetPoints();
			return new SimpleBodyPropertiesCalculator(points, FaceIndexList).Area();
		}

		/// <summary>
		/// True for degenerate constructor input, which returns before adding points.
		/// </summary>
		public bool IsNothing()
		{
			return points.Count == 0;
		}

		public ISBBCacheData SimpleBodyBooleanData {
			get {
				return cachedGeometry.SimpleBodyBooleanData;
			}
			set {
				cachedGeometry.SimpleBodyBooleanData = value;
			}
		}

		/// <summary>
		/// Hands the work to the registered provider; an unknown operation returns null.
		/// </summary>
		public SimpleBody DoBoolean(SimpleBody bdOther, BodyBooleanOperation oper)
		{
			var booleanProvider = SBBCurrentProvider.Instance;
			if (booleanProvider == null) {
				throw new NullReferenceException("SimpleBody boolean operation provider missing!");
			}

			switch (oper)
			{
				case BodyBooleanOperation.Union: return booleanProvider.Union(this, bdOther);
				case BodyBooleanOperation.Subtract: return booleanProvider.Subtract(this, bdOther);
				case BodyBooleanOperation.Intersect: return booleanProvider.Intersect(this, bdOther);
				default: return null;
			}
		}

		public SimpleBody Union(SimpleBody bdOther)
		{
			return DoBoolean(bdOther, BodyBooleanOperation.Union);
		}

		public SimpleBody Intersect(SimpleBody bdOther)
		{
			return DoBoolean(bdOther, BodyBooleanOperation.Intersect);
		}

		public SimpleBody Subtract(SimpleBody bdOther)
		{
			return DoBoolean(bdOther, BodyBooleanOperation.Subtract);
		}

		/// <summary>
		/// Replaces the edge list with one derived from the current faces; the tolerance is passed
		/// straight to `EdgeListBuilder`.
		/// </summary>
		public void RecalculateEdgeIndexListFromFaces(double dAngleBetweenFacesTolerance = 0)
		{
			var edgeListBuilder = new EdgeListBuilder(Points, FaceIndexList);
			var edgeIndices = edgeListBuilder.Result(dAngleBetweenFacesTolerance);

			EdgeIndexList = edgeIndices;
		}
	}
}
