using System.Collections.Generic;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	/// <summary>
	///     The AnalysedPlaning object stores and analyses the Planing data.
	///
	///     Sample ACAD syntax:
	///         (setq an (list
	///				(list "AnalysedPlaning")
	///				(list "Mav" 1)
	///				(list "NAME" "AnalysedPlaning")
	///				(list "pt1" (list -250.85 176.271 -322.294))
	///				(list "pt2" (list -272.613 198.033 -400.92))
	///				(list "vec1" (list 0 -0.707107 -0.707107))
	///				(list "vec2" (list 0.707107 0 -0.707107))
	///				(list "vec3" (list 0 0.707107 -0.707107))
	///				(list "vec4" (list 0 0 0))
	///				(list "NAME" "AnalysedPlaning")
	///			)
	///		)
	/// </summary>
	public class AnalysedPlaning : AnalysedTool
	{
		/// <summary>
		/// point 1
		/// </summary>
		public Point3d Point1 { get; set; } = Point3d.Invalid;

		/// <summary>
		/// point 2
		/// </summary>
		public Point3d Point2 { get; set; } = Point3d.Invalid;

		/// <summary>
		/// list of surface normal vectors
		/// </summary>
		public List<Vector3d> SurfaceNormals { get; } = new List<Vector3d>(4);


		private AnalysedPlaning()
		{

		}

		#region constructors

		// used by Dispatcher
		public AnalysedPlaning(HsbMap map)
		: base(map)
		{
			// All four vec keys are read; zero or invalid vectors are dropped, so SurfaceNormals
			// holds only usable normals.
			Point1 = map.GetPoint3d("pt1");
			Point2 = map.GetPoint3d("pt2");
			GetAndAddSurfaceVector(map, "vec1");
			GetAndAddSurfaceVector(map, "vec2");
			GetAndAddSurfaceVector(map, "vec3");
			GetAndAddSurfaceVector(map, "vec4");
		}


		private void GetAndAddSurfaceVector(HsbMap map, string key)
		{
			// A missing key defaults to zero and is skipped like a stored zero vector.
			var vector = map.Get(key, Vector3d.Zero);
			if (vector.IsInvalid() || vector.IsZeroLength())
			{
				return;
			}

			SurfaceNormals.Add(vector);
		}

		/// <summary>
		/// The normal given here is added without the zero or invalid check the map path applies.
		/// </summary>
		public AnalysedPlaning(Point3d point1, Point3d point2, Vector3d surfaceNormal)
		{
			SurfaceNormals.Add(surfaceNormal);
			Point1 = point1;
			Point2 = point2;
		}


		public AnalysedPlaning(GenBeam gb, Point3d point1, Point3d point2, Vector3d surfaceNormal)
				: base(gb)
		{
			SurfaceNormals.Add(surfaceNormal);
			Point1 = point1;
			Point2 = point2;
		}

		#endregion

		/// <summary>
		/// Converts the object to a map and returns the map.
		/// </summary>
		/// <returns>The resulting map.</returns>
		public override HsbMap ConvertToMap()
		{
			var result = new HsbMap("AnalysedPlaning")
			{
				{ "Mav", 1 },
				base.ConvertToMap(),
				{ "pt1", Point1, TransformationType.Transformable },
				{ "pt2", Point2, TransformationType.Transformable }
			};


			// At most four normals are written, packed from vec1 with invalid or zero ones
			// skipped. Example: normals a, zero, b give vec1=a, vec2=b, and vec3 and vec4 zero.
			var ix = 1;
			foreach (var vector in SurfaceNormals)
			{
				if (ix > 4)
				{
					break;
				}
				if (vector.IsInvalid() || vector.IsZeroLength())
				{
					continue;
				}

				result.Add($"vec{ix++}", vector);
			}

			// The remaining slots up to vec4 are filled with zero vectors; the map constructor
			// drops these on reload.
			while (ix < 5)
			{
				result.Add($"vec{ix++}", Vector3d.Zero);
			}

			return result;
		}

		/// <summary>
		/// Copies the AnalysedPlaning object.
		/// </summary>
		/// <returns>Returns a copy of this object.</returns>
		public override object Clone()
		{
			var result = new AnalysedPlaning(ConvertToMap());
			result.GenBeam = GenBeam;

			return result;
		}

		/// <summary>
		/// Transforms the whole tool by the given coordinate system.
		/// Notice: This function assumes the tool is part of a beam: No bulge geometry check is made.
		/// </summary>
		/// <param name="coordSys">The coordinate system by which to transform all points</param>
		public override void TransformBy(CoordSys coordSys)
		{
			base.TransformBy(coordSys);
			Point1 = coordSys.TransformPoint(Point1);
			Point2 = coordSys.TransformPoint(Point2);
			// Normals are transformed as directions, so the translation part of coordSys does not
			// shift them.
			for (var ix = 0; ix < SurfaceNormals.Count; ix++)
			{
				SurfaceNormals[ix] = coordSys.TransformVector(SurfaceNormals[ix]);
			}
		}

		/// <summary>
		/// Moves the whole tool by the given vector.
		/// Notice: This function assumes the tool is part of a beam: No bulge geometry check is made.
		/// </summary>
		/// <param name="vector">The vector by which to transfrom</param>
		public override void TransformBy(Vector3d vector)
		{
			// A pure move leaves direction vectors unchanged, so only the points are shifted.
			base.TransformBy(vector);
			Point1 += vector;
			Point2 += vector;
		}

		public override void Analyse(Quader quader, QuaderSide[] sides, out string[] messages)
		{
			messages = new string[0];
		}

		public override bool IsEqualTo(AnalysedTool tool)
		{
			return base.IsEqualTo(tool);
		}
	}
}
