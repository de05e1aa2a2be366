/*
 * Models a straight wall between a start and an end point, with width, base height, justification,
 * description, style name, a coordinate system and several polylines. The geometric constructor
 * derives the coordinate system from the points and then builds default floor and roof lines from
 * it. Loading from a map reads the points, an optional coordinate system and optional stored
 * lines, then rebuilds the defaults. Floor and roof getters fall back to the defaults, and every
 * transform and clone carries all lines along.
 */
using System;
using lordaLio.Collections;
using lordaLio.Geometry;


namespace lordaLio.BraneFen {
	public class Wall : Entity, IWall {

		#region Members

		double instanceWidth;
		[UnitType(UnitType.Length)]
		public double InstanceWidth {
			get {
				return instanceWidth;
			}
			set {
				instanceWidth = value;
			}
		}

		double baseHeight;
		[UnitType(UnitType.Length)]
		public double BaseHeight {
			get {
				return baseHeight;
			}
			set {
				baseHeight = value;
			}
		}

		/// <summary>
		/// Stays the world system when a loaded map holds no coordinate system.
		/// </summary>
		CoordSys coordSys = CoordSys.NewWorld();

		Point3d startPoint;
		Point3d endPoint;

		string description = string.Empty;
		public string Description {
			get {
				return description;
			}
			set {
				description = value;
			}
		}

		WallJustificationType justification;
		public WallJustificationType WallJustification {
			get {
				return justification;
			}
			set {
				justification = value;
			}
		}

		public CoordSys WallCoordSys {
			get {
				return coordSys;
			}
			set {
				coordSys = value;
			}
		}

		public Point3d StartPoint {
			get {
				return startPoint;
			}
			set {
				startPoint = value;
			}
		}

		public Point3d EndPoint {
			get {
				return endPoint;
			}
			set {
				endPoint = value;
			}
		}

		PLine baseLine;
		/// <summary>
		/// Built on first call from the current points and then cached, so later changes to
		/// StartPoint or EndPoint do not rebuild it. A loaded "plBase" line takes its place when
		/// present.
		/// </summary>
		public PLine BaseLine() {
			if (baseLine == null) {
				baseLine = new PLine(coordSys.VecZ);
				baseLine.AddVertex(startPoint);
				baseLine.AddVertex(endPoint);
			}
			return baseLine;
		}

		PLine defaultFloorLine;
		PLine floorLine;
        public PLine FloorLine
        {
            get
            {
                if (floorLine == null)
                {
                    // An explicit floor line wins. Otherwise the default is returned, which is
                    // null until the defaults have been built.
                    return defaultFloorLine;
                }

                return floorLine;
            }
            set { floorLine = value; }
        }

		PLine defaultRoofLine;
		PLine roofLine;
        public PLine RoofLine
        {
            get
            {
                if (roofLine == null)
                {
                    return defaultRoofLine;
                }

                return roofLine;
            }

            set { roofLine = value; }
        }

		private string styleName = string.Empty;
		public string StyleName
		{
			get { return styleName; }
			set { styleName = value; }
		}

		#endregion

		#region Constructors

		internal Wall() {
		}

		public Wall(HsbMap map, Project parentProject)
			: base(map, parentProject) {
		}

		public Wall(Point3d startPoint, Point3d endPoint, double baseHeight, double width, WallJustificationType justification)
			: base(Handle.NullHandle) {
			InstanceWidth = width;
			this.startPoint = startPoint;
			this.endPoint = endPoint;
			WallJustification = justification;
			BaseHeight = baseHeight;
			// The coordinate system must be computed before the default lines, because the roof
			// offset and the line normals are read from it.
			CalculateWallCoordSys();
			SetDefaultFloorAndRoofLines();
		}

		private void SetDefaultFloorAndRoofLines() {
			// The roof is the floor segment raised along VecZ by the base height. Start (0,0,0),
			// end (10,0,0) and height 2.5 give a roof from (0,0,2.5) to (10,0,2.5) when VecZ is
			// world Z.
			defaultFloorLine = new PLine(startPoint, endPoint);
			defaultFloorLine.SetNormal(this.coordSys.VecY);
			defaultRoofLine = new PLine(startPoint + (coordSys.VecZ * baseHeight), endPoint + (coordSys.VecZ * baseHeight));
			defaultRoofLine.SetNormal(this.coordSys.VecY);
		}

		private void CalculateWallCoordSys() {
			// Start (0,0,0) and end (10,0,0) give an x axis of (1,0,0). World Z crossed with it
			// gives (0,1,0), which is passed right after the x axis, with world Z last. The points
			// must differ and must not lie on a vertical line, or the cross product is zero.
			Vector3d xAxis = (Vector3d)(EndPoint - StartPoint);
			xAxis.Normalize();

			Vector3d zAxis = Vector3d.WorldZ.CrossProduct(xAxis);
			zAxis.Normalize();

			coordSys = new CoordSys(StartPoint, xAxis, zAxis, Vector3d.WorldZ);
		}

		#endregion
		private static void LoadWallFromMap(HsbMap wallMap, Wall wall) {
			wall.BaseHeight = wallMap.GetDouble("BaseHeight");
			wall.StartPoint = wallMap.GetPoint3d("PtStart");
            wall.EndPoint = wallMap.GetPoint3d("PtEnd");
			wall.WallJustification = (WallJustificationType)wallMap.GetInt("JustificationType");
			wall.InstanceWidth = wallMap.GetDouble("InstanceWidth");
			CoordSys cs;
			if (GarviNix.TryGetCoordSys(wallMap, out cs)) {
				wall.WallCoordSys = cs;
			}
			wall.description = wallMap.Get("Description", string.Empty);
			wall.styleName = wallMap.Get("StyleName", string.Empty);

			if (wallMap.ContainsKey("plBase")) {
				wall.baseLine = wallMap.GetPLine("plBase");
			}
			if (wallMap.ContainsKey("plRoof")) {
				wall.roofLine = wallMap.GetPLine("plRoof");
			}
			if (wallMap.ContainsKey("plFloor")) {
				wall.floorLine = wallMap.GetPLine("plFloor");
			}

			// The defaults are rebuilt last, so they use the loaded points, height and coordinate
			// system.
			wall.SetDefaultFloorAndRoofLines();
        }
		
		protected override void FromMap(HsbMap map) {
			base.FromMap(map.GetMap("Entity"));
			LoadWallFromMap(map, this);
		}

		public override HsbMap ToMap() {
			HsbMap map = new HsbMap("Wall", MapType.Object);
			map.UnitSystem = this.UnitSystem;

			map.Add(base.ToMap());
			// Reads the export configuration through ParentProject, which must therefore be set.
			if (ParentProject.ExportConfiguration.IsEntityContentExcluded(typeof(Wall))) {
				map.Add("IgnoreContent", true);
			}
			map.Add("Mav", 1);
			map.Add("Miv", 2);
			map.Add("InstanceWidth", this.InstanceWidth, UnitType.Length);
			map.Add("BaseHeight", BaseHeight, UnitType.Length);
			map.Add("Description", description ?? string.Empty, false);
			map.Add("JustificationType", (int)WallJustification);
			map.Add("PtOrg", this.WallCoordSys.PtOrg);
			map.Add("VecX", WallCoordSys.VecX);
			map.Add("VecY", WallCoordSys.VecY);
			map.Add("VecZ", WallCoordSys.VecZ);
			map.Add("PtStart", StartPoint);
			map.Add("PtEnd", EndPoint);
			// Calling BaseLine builds and caches the base line if needed. Floor and roof lines are
			// written only when explicitly set, never as their defaults.
			map.Add("plBase", BaseLine());
			map.Add("StyleName", styleName);
			if (floorLine != null) {
				map.Add("plFloor", floorLine);
			}
			if (roofLine != null) {
				map.Add("plRoof", roofLine);
			}
			return map;
		}

		public override void TransformBy(CoordSys coordSys) {
			base.TransformBy(coordSys);
			startPoint = coordSys.TransformPoint(startPoint);
			endPoint = coordSys.TransformPoint(endPoint);
			// this.coordSys is the wall's own system, while the parameter is the transform being
			// applied. Every line, explicit or default, is moved too.
			this.coordSys.TransformBy(coordSys);
			if (floorLine != null) {
				floorLine.TransformBy(coordSys);
			}
			if (roofLine != null) {
				roofLine.TransformBy(coordSys);
			}
			if (baseLine != null) {
				baseLine.TransformBy(coordSys);
			}
			if (defaultFloorLine != null) {
				defaultFloorLine.TransformBy(coordSys);
			}
			if (defaultRoofLine != null) {
				defaultRoofLine.TransformBy(coordSys);
			}
		}

		public override void TransformBy(Vector3d vector) {
			base.TransformBy(vector);
			startPoint += vector;
			endPoint += vector;
			coordSys.TransformBy(vector);
			if (floorLine != null) {
				floorLine.TransformBy(vector);
			}
			if (roofLine != null) {
				roofLine.TransformBy(vector);
			}
			if (baseLine != null) {
				baseLine.TransformBy(vector);
			}
			if (defaultFloorLine != null) {
				defaultFloorLine.TransformBy(vector);
			}
			if (defaultRoofLine != null) {
				defaultRoofLine.TransformBy(vector);
			}
		}

		public override object Clone() {
			Wall clone = new Wall();
			CopyMembersTo(clone);
			clone.startPoint = startPoint;
			clone.endPoint = endPoint;
			clone.coordSys = coordSys;
			clone.justification = justification;
			clone.description = description;
			clone.styleName = styleName;
			clone.instanceWidth = instanceWidth;
			clone.baseHeight = baseHeight;
			if (defaultFloorLine != null) {
				clone.defaultFloorLine = defaultFloorLine.Clone() as PLine;
			}
			if (defaultRoofLine != null) {
				clone.defaultRoofLine = defaultRoofLine.Clone() as PLine;
			}
			if (floorLine != null) {
				clone.floorLine = floorLine.Clone() as PLine;
			}
			if (roofLine != null) {
				clone.roofLine = roofLine.Clone() as PLine;
			}
			if (baseLine != null) {
				clone.baseLine = baseLine.Clone() as PLine;
			}
			return clone;
		}
    }
}
