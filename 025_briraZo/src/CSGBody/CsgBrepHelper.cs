/*
 * Converts a boundary-represented CSG body to and from a map in two layouts. The current pair
 * nests the body as a simple body under "brep" through the simple body converters. The Old pair
 * writes the coordinate system, vertex list and face list directly into the map, with no edges.
 * Reading in either layout returns false with a null body when required data is missing.
 */
using System.Linq;

namespace briraZo.CSGBody
{
	static class CsgBrepHelper
	{
		#region csgBrep
		internal static void AddCsgBrepContent(lordaLio.Collections.HsbMap map, lordaLio.Geometry.CSGBody.CsgBrep body, lordaLio.Collections.TransformationType tt)
		{
			// The body is converted with AsSimpleBody, so it uses the same nested simple body
			// layout that GetSimpleBody reads back.
			GeoLibBodyExt.AddSimpleBody(map, "brep", body.AsSimpleBody(), tt);
		}

		internal static bool TryGetCsgBrepContent(lordaLio.Collections.HsbMap mapSB, out lordaLio.Geometry.CSGBody.CsgBrep body)
		{
			lordaLio.Geometry.SimpleBody simpleBody = GeoLibBodyExt.GetSimpleBody(mapSB, "brep"); // simple body kann auch wirklich null sein.

			if (simpleBody == null)
			{
				body = null;
				return false; // this is an error, should not happen, but we return it like a test, for compatibility reasons
			}

			body = new lordaLio.Geometry.CSGBody.CsgBrep(simpleBody);

			return true;
		}


		internal static void AddCsgBrepContentOld(lordaLio.Collections.HsbMap map, lordaLio.Geometry.CSGBody.CsgBrep body, lordaLio.Collections.TransformationType tt)
		{
			GeoLibExt.AddQuaderCoordSys(map, body.CoordSys, tt);
			lordaLio.Geometry.Point3dCollection pointList = body.Points;

			var itemPoints = new lordaLio.Collections.HsbMap("vertexList"); // make a copy of vertex list in this map
			map.Add(itemPoints);
			foreach (lordaLio.Geometry.Point3d pt in pointList)
			{
				// Each vertex is stored under key "p" with Fixed transformation, whatever tt is;
				// in this method tt is applied only to the coordinate system.
				itemPoints.Add("p", pt, lordaLio.Collections.TransformationType.Fixed);
			}

			lordaLio.Geometry.Indices faceListInternal = body.FaceIndexList;

			var itemFaces = new lordaLio.Collections.HsbMap("faceList"); // make a copy of face list in this map
			map.Add(itemFaces);
			foreach (System.Collections.Generic.List<int> indexes in faceListInternal)
			{
				// Each face becomes an "f" entry such as "0;1;2;", built by AsString.
				itemFaces.Add("f", SimpleBodyHelper.AsString(indexes));
			}
		}

		internal static bool TryGetCsgBrepContentOld(lordaLio.Collections.HsbMap mapSB, out lordaLio.Geometry.CSGBody.CsgBrep body)
		{
			if (!GeoLibExt.TryGetCoordSys(mapSB, out lordaLio.Geometry.CoordSys cs) || cs == null)
			{
				body = null;
				return false; //error
			}

			lordaLio.Geometry.Point3dCollection vertexList = null;
			lordaLio.Collections.HsbMap itemPoints = mapSB.GetMap("vertexList");

			if (itemPoints != null)
			{
				vertexList = new lordaLio.Geometry.Point3dCollection(itemPoints.Count);

				for (int i = 0; i < itemPoints.Count; i++)
				{
					// Only point-valued entries keyed "p", in any case, are kept, so the resulting
					// vertex order defines what the face indices refer to.
					if (itemPoints.Contains<lordaLio.Geometry.Point3d>(i))
					{
						if (itemPoints.KeyAt(i).ToLower() != "p")
							continue;
						//the point
						lordaLio.Geometry.Point3d pt = itemPoints.GetPoint3d(i);
						vertexList.Add(pt);
					}
				}
			}
			lordaLio.Geometry.Indices faceListInternal = null;
			lordaLio.Collections.HsbMap itemFaces = mapSB.GetMap("faceList");

			if (itemFaces != null)
			{
				faceListInternal = new lordaLio.Geometry.Indices(itemFaces.Count);
				for (int i = 0; i < itemFaces.Count; i++)
				{
					lordaLio.Collections.HsbMapEntry me = itemFaces.GetMapEntry(i);

					if (me.Key.ToLower() != "f")
						continue;
					//the face indices
					int[] indexes = SimpleBodyHelper.GetIntArray(me.Value.ToString());
					// Faces with no parsed index are dropped.
					if (!(indexes.Count() >= 1))
						continue;
					faceListInternal.Add(indexes);
				}
			}

			// An absent vertexList or faceList fails, but lists that are present and empty still
			// build a body.
			if (vertexList == null || faceListInternal == null)
			{
				body = null;
				return false; // geht nicht
			}

			body = new lordaLio.Geometry.CSGBody.CsgBrep(cs, vertexList, faceListInternal);
			return true;
		}
		#endregion

	}


}
