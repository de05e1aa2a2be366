/*
 * Reads geometry and one-letter codes out of HsbMap trees, writes those codes back, and defines
 * the abstract base for JSON type formatters. GetPline walks a map's unnamed child maps as
 * polyline vertices, reads each through GetPointBulge, and pairs them with the "nrm" vector. The
 * scale and transformation readers share the "trm" key but map "A" to opposite meanings.
 * JSONTypeFormatter keeps the engine as Parent and gives no-op or empty defaults that subclasses
 * override.
 */
namespace lordaLio.Formatters.TypeFormatters.JSON {
    using lordaLio.Collections;
    using lordaLio.Formatters.FormatterEngine;
    using lordaLio.Geometry;

    internal static class JSONShared {
        #region Geometry Helpers

        internal static PLine GetPline(HsbMap mapPline)
		{
			Vector3d nrm = JSONShared.GetVector3d(mapPline, "nrm");

			HsbMap parentMap= mapPline;

			Point3dCollection pts = new Point3dCollection();
			DoubleCollection bulges = new DoubleCollection();

			// Vertices are taken in the map's iteration order, so that order becomes the
			// polyline's vertex order.
			foreach (HsbMapEntry spNode in parentMap) {
				if (spNode.GetMapPrimitiveType == ValidTypes.HsbMap) {
					HsbMap nodeMapChild = spNode.GetMap();
					// Only child maps with an empty key count as vertices, so keyed children such
					// as "nrm" are skipped here.
					if (nodeMapChild.Key != "")
						continue;

					double? locBg;
					Point3d locPoint = JSONShared.GetPointBulge(nodeMapChild, out locBg);
					pts.Add(locPoint);
					// A vertex without "bg" gets a 0 bulge, so bulges keep the same count as pts
					// and line up with vertex indices.
					if (locBg.HasValue)
						bulges.Add(locBg.Value);
					else
						bulges.Add(0.0);
				}
			}

			return new PLine(pts, bulges, nrm);
		}


		/// <summary>
		/// A missing "trm" gives FixedSize; of all values compared with AreKeysEqual, only "A"
		/// gives Scalable, so "R" or any other text also yields FixedSize.
		/// </summary>
		internal static ScaleType GetScaleType(HsbMap parent) {
			if (!parent.ContainsKey("trm"))
				return ScaleType.FixedSize;

			if (HsbMapEntry.AreKeysEqual(parent.GetString("trm"), "A"))
				return ScaleType.Scalable;
			else
				return ScaleType.FixedSize;
		}

		/// <summary>
		/// Reads the same "trm" key with the opposite mapping: "A" gives Fixed, while a missing key
		/// or any other value gives Transformable.
		/// </summary>
		internal static TransformationType GetTransformationType(HsbMap parent) {
			if (!parent.ContainsKey("trm"))
				return TransformationType.Transformable;

			if (HsbMapEntry.AreKeysEqual(parent.GetString("trm"), "A"))
				return TransformationType.Fixed;
			else
				return TransformationType.Transformable;
		}

		/// <summary>
		/// Scalable writes "A" and every other value writes "R", which GetScaleType(HsbMap) reads
		/// back as FixedSize, so values round-trip.
		/// </summary>
		internal static string GetScaleType(ScaleType scaleType) {
			if (scaleType == ScaleType.Scalable)
				return "A";
			else
				return "R";
		}

		/// <summary>
		/// Fixed writes "A" and any other value writes "R", matching how
		/// GetTransformationType(HsbMap) reads "trm".
		/// </summary>
		internal static string GetTransformationType(TransformationType transType) {
			if (transType == TransformationType.Fixed)
				return "A";
			else
				return "R";
		}


		/// <summary>
		/// Reads only "x" and "y" and forces z to 0; bulge stays null unless the point map has a
		/// "bg" entry.
		/// </summary>
		internal static Point3d GetPointBulge2d(HsbMap parent, string key, out double? bulge) {
			bulge = null;
			HsbMap point = parent.GetMap(key);

			double locX = point.GetDouble("x");
			double locY = point.GetDouble("y");
			if (point.ContainsKey("bg"))
				bulge = point.GetDouble("bg");

			return new Point3d(locX, locY, 0);
		}

		internal static Point3d GetPointBulge2d(HsbMap point, out double? bulge) {
			bulge = null;
			double locX = point.GetDouble("x");
			double locY = point.GetDouble("y");
			if (point.ContainsKey("bg"))
				bulge = point.GetDouble("bg");

			return new Point3d(locX, locY, 0);
		}


		/// <summary>
		/// The 3D form of GetPointBulge2d, reading "z" as well; GetPline calls this overload and
		/// turns a null bulge into 0.
		/// </summary>
		internal static Point3d GetPointBulge(HsbMap point, out double? bulge) {
			bulge = null;
			double locX = point.GetDouble("x");
			double locY = point.GetDouble("y");
			double locZ = point.GetDouble("z");
			if (point.ContainsKey("bg"))
				bulge = point.GetDouble("bg");

			return new Point3d(locX, locY, locZ);
		}

		/// <summary>
		/// Same as the map overload, but it first looks up the point map under key in parent.
		/// </summary>
		internal static Point3d GetPointBulge(HsbMap parent, string key, out double? bulge) {
			bulge = null;
			HsbMap point = parent.GetMap(key);

			double locX = point.GetDouble("x");
			double locY = point.GetDouble("y");
			double locZ = point.GetDouble("z");
			if (point.ContainsKey("bg"))
				bulge = point.GetDouble("bg");

			return new Point3d(locX, locY, locZ);
		}


		internal static Point3d GetPoint3d(HsbMap point) {			
			double locX = point.GetDouble("x");
			double locY = point.GetDouble("y");
			double locZ = point.GetDouble("z");

			return new Point3d(locX, locY, locZ);
		}

		internal static Point3d GetPoint3d(HsbMap parent, string key) {			
			HsbMap point=parent.GetMap(key);

			double locX = point.GetDouble("x");
			double locY = point.GetDouble("y");
			double locZ = point.GetDouble("z");

			return new Point3d(locX, locY, locZ);
		}


		internal static Vector3d GetVector3d(HsbMap parent, string key) {
			HsbMap vector = parent.GetMap(key);

			double locX = vector.GetDouble("x");
			double locY = vector.GetDouble("y");
			double locZ = vector.GetDouble("z");

			return new Vector3d(locX, locY, locZ);
		}

		internal static Vector3d GetVector3d(HsbMap vector) {
			double locX = vector.GetDouble("x");
			double locY = vector.GetDouble("y");
			double locZ = vector.GetDouble("z");

			return new Vector3d(locX, locY, locZ);
		}

		#endregion


		#region UnitType Helpers

		/// <summary>
		/// ToUpper lets lowercase codes match, so "s" gives Area; "N" and any unknown code give
		/// NoUnit.
		/// </summary>
		internal static UnitType GetUnitType(string unitType) {
			UnitType locUnitType = UnitType.Length;
			switch (unitType.ToUpper()) {
				case "L":
					locUnitType = UnitType.Length;
					break;
				case "A":
					locUnitType = UnitType.Angle;
					break;
				case "S":
					locUnitType = UnitType.Area;
					break;
				case "V":
					locUnitType = UnitType.Volume;
					break;
				case "N":
					locUnitType = UnitType.NoUnit;
					break;
				default:
					locUnitType = UnitType.NoUnit;
					break;
			}

			return locUnitType;
		}

		/// <summary>
		/// Inverse of the string overload; an enum value outside the five cases falls through to
		/// "N".
		/// </summary>
		internal static string GetUnitType(UnitType unitType) {
			switch (unitType) {
				case UnitType.Length:
					return "L";
				case UnitType.Angle:
					return "A";
				case UnitType.Area:
					return "S";
				case UnitType.Volume:
					return "V";
				case UnitType.NoUnit:
					return "N";
			}

			return "N";
		}



		#endregion
    }

	internal abstract class JSONTypeFormatter : TypeFormatter {
        protected JSONTypeFormatter(HsbMap map, JSONMapFormat formatterEngine)
            : base(map, formatterEngine) {
            // The engine goes to the base constructor and is also kept here as the typed
            // JSONMapFormat, with a private setter.
            this.Parent = formatterEngine;
        }

        protected internal abstract bool IsMyCode(string key);

        public override void EntryOut() {
        }

        public override bool EntryIn() {
            return false;
        }

        protected internal virtual bool IsMap() {
            return false;
        }

        internal HsbMap ParentJSONObject { get; set; }

        public JSONMapFormat Parent { get; private set; }

        protected internal HsbMapEntry OutMapEntry { get; set; }

        /// <summary>
        /// Uses the same comparison that reads "trm", so keyword matching behaves alike in both
        /// places.
        /// </summary>
        protected bool AreJSONKeywordsEqual(string key1, string key2) {
            return HsbMapEntry.AreKeysEqual(key1, key2);
        }

        /// <summary>
        /// Returns null unless a subclass overrides it.
        /// </summary>
        protected internal virtual HsbMap ToObject(HsbMapEntry entry) {
            return null;
        }

        public virtual string getTypeFormaterTypeKeyword() {
            return "";
        }
    }
}
