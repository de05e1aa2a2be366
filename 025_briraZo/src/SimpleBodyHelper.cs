/*
 * Converts a simple body, a vertex list with edge and face index lists, bridging point marks, face
 * flags and a coordinate system, to and from a map. Index lists are written as
 * semicolon-terminated strings by AsString and parsed back by GetIntArray, which the CSG brep
 * converter also uses. Reading requires the vertex and face lists, while edges, bridging points,
 * flags and the coordinate system are optional.
 */
using System.Linq;

namespace briraZo
{
	public static class SimpleBodyHelper
	{
		#region SimpleBody
		/// <summary>
		/// Collects the indices of bridging vertices as "i;" pairs, so vertices 3 and 7 give
		/// "3;7;". It returns an empty string when there are none, and the builder is created only
		/// on the first hit.
		/// </summary>
		static string GetIndexStringOfBridgePoints(lordaLio.Geometry.SimpleBody simpleBody)
		{
			lordaLio.Geometry.Point3dCollection vertexList = simpleBody.PointsInternal;
			System.Text.StringBuilder bridgingPoints = null;
			for (int i = 0; i < vertexList.Count; i++)
			{
				if (simpleBody.IsBridgingPoint(i))
				{
					if (bridgingPoints == null)
						bridgingPoints = new System.Text.StringBuilder();
					bridgingPoints.Append(i.ToString());
					bridgingPoints.Append(';');
				}
			}

			if (bridgingPoints == null)
				return "";
			else
				return bridgingPoints.ToString();
		}

		public static void AddSimpleBodyContent(this lordaLio.Collections.HsbMap map, lordaLio.Geometry.SimpleBody simpleBody, lordaLio.Collections.TransformationType tt)
		{
			// Only the coordinate system receives tt; vertices are stored with Fixed
			// transformation.
			GeoLibExt.AddQuaderCoordSys(map, simpleBody.CoordSys, tt);
			lordaLio.Geometry.Point3dCollection vertexList = simpleBody.PointsInternal;

			var itemPoints = new lordaLio.Collections.HsbMap("vertexList"); // make a copy of vertex list in this map
			map.Add(itemPoints);
			foreach (lordaLio.Geometry.Point3d pt in vertexList)
			{
				itemPoints.Add("p", pt, lordaLio.Collections.TransformationType.Fixed );
			}

			lordaLio.Geometry.Indices edgeListInternal = simpleBody.EdgeIndexList;

			var itemEdges = new lordaLio.Collections.HsbMap("edgeList"); // make a copy of edge list in this map
			map.Add(itemEdges);
			foreach (System.Collections.Generic.List<int> indexes in edgeListInternal)
			{
				itemEdges.Add("e", SimpleBodyHelper.AsString(indexes));
			}

			lordaLio.Geometry.Indices faceListInternal = simpleBody.FaceIndexList;

			var itemFaces = new lordaLio.Collections.HsbMap("faceList"); // make a copy of face list in this map
			map.Add(itemFaces);
			foreach (System.Collections.Generic.List<int> indexes in faceListInternal)
			{
				itemFaces.Add("f", SimpleBodyHelper.AsString(indexes));
			}

			string bridgePointIndices = GetIndexStringOfBridgePoints(simpleBody);
			// The key is written only when at least one vertex is bridging.
			if (bridgePointIndices.Length > 0)
				map.Add("bridgePoints", bridgePointIndices );
			System.Collections.Generic.List<long> faceFlags = simpleBody.FaceFlags;
			// Flags are written only when their count matches the face count and at least one is
			// nonzero; they are stored as strings under "f" in face order.
			if (faceFlags != null && faceFlags.Count == faceListInternal.Count)
			{
				bool hasSomeFlags = faceFlags.Any(f => f != 0);
				if (hasSomeFlags)
				{
					var itemFlags = new lordaLio.Collections.HsbMap("faceFlags"); // make a copy of face flag list in this map
					map.Add(itemFlags);
					foreach (long faceFlag in faceFlags)
					{
						itemFlags.Add("f", faceFlag.ToString());
					}
				}
			}
		}

		internal static string AsString(System.Collections.Generic.List<int> indexes)
		{
			// For [0, 1, 2] this yields "0;1;2;" with a trailing separator, and an empty list
			// gives "".
			System.Text.StringBuilder sb = new System.Text.StringBuilder(indexes.Count * 2);
			foreach (int i in indexes)
			{
				sb.Append(i.ToString());
				sb.Append(';');
			}

			return sb.ToString();
		}

		internal static int[] GetIntArray(string line)
		{
			System.Collections.Generic.List<int> indexList = new System.Collections.Generic.List<int>();
			// Splitting "0;1;2;" yields "0", "1", "2" and an empty piece that the blank check
			// skips, giving [0, 1, 2]. Convert.ToInt32 throws on a non-numeric piece, and nothing
			// here catches it.
			foreach (string str in line.Split(';'))
			{
				if (str.Trim() != string.Empty)
				{
					indexList.Add(System.Convert.ToInt32(str));
				}
			}
			int[] indexes = new int[indexList.Count];
			indexList.CopyTo(indexes);

			return indexes;
		}

		internal static bool TryGetSimpleBodyContent(lordaLio.Collections.HsbMap mapSB, out lordaLio.Geometry.SimpleBody simpleBody)
		{
			lordaLio.Geometry.Point3dCollection vertexList = null;
			lordaLio.Collections.HsbMap itemPoints = mapSB.GetMap("vertexList");

			if (itemPoints != null)
			{
				vertexList = new lordaLio.Geometry.Point3dCollection(itemPoints.Count);

				for (int i = 0; i < itemPoints.Count; i++)
				{
					// Only point entries keyed "p", in any case, are kept, and their order defines
					// what the edge and face indices refer to.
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
			lordaLio.Geometry.Indices edgeListInternal = null;
			lordaLio.Collections.HsbMap itemEdges = mapSB.GetMap("edgeList");

			if (itemEdges != null)
			{
				var ed = itemEdges;
				edgeListInternal = new lordaLio.Geometry.Indices(ed.Count);
				for (int i = 0; i < ed.Count; i++)
				{
					lordaLio.Collections.HsbMapEntry me = ed.GetMapEntry(i);

					if (me.Key.ToLower() != "e")
						continue;
					//the point index
					int[] indexes = GetIntArray(me.Value.ToString());
					// An edge needs exactly two indices, so other entries are skipped.
					if (indexes.Count() != 2)
						continue;
					edgeListInternal.Add(indexes);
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
					int[] indexes = GetIntArray(me.Value.ToString());
					// A face needs at least one index.
					if (!(indexes.Count() >= 1))
						continue;
					faceListInternal.Add(indexes);
				}
			}

			// The bridging point string is read here but applied only after the body has been
			// constructed.
			string bridgePointIndices = mapSB.Get<string>("bridgePoints", "");

			// A missing vertexList or faceList fails, but a list that is present and empty does
			// not.
			if (vertexList == null || faceListInternal == null)
			{
				simpleBody = null; // geht nicht
				return false;
			}

			if (edgeListInternal == null)
			{
				edgeListInternal = new lordaLio.Geometry.Indices(); // Kein Fehler, das kann leer sein.
			}

			simpleBody = new lordaLio.Geometry.SimpleBody(vertexList, faceListInternal, edgeListInternal);

			if (bridgePointIndices.Length > 0)
			{
				int[] arr = GetIntArray(bridgePointIndices);
				foreach (int index in arr)
				{
					simpleBody.SetIsBridgingPoint(index, true);
				}
			}

			if (GeoLibExt.TryGetCoordSys(mapSB, out lordaLio.Geometry.CoordSys cs))
			{
				// wenn der Typ in der Map angegeben ist, aber kein gültiger Wert enthalten ist, soll das Koordinatensystem NULL sein und nicht der Vorgabewert.

				if (cs != null)
				{
					simpleBody.CoordSys = cs;
				}
				// Sonst nicht verwenden, bleibt eh schon das Standardkoordinatensystem.
			}

			var mapFlags = mapSB.GetMap("faceFlags");
			// Flags are copied only when the stored count equals the body's own flag list count.
			// Entry i sets flag i, so a skipped non-"f" entry leaves that flag as constructed.
			// Convert.ToInt64 throws on a non-numeric value.
			if (mapFlags != null && simpleBody.FaceFlags != null && mapFlags.Count == simpleBody.FaceFlags.Count)
			{
				for (int i = 0; i < mapFlags.Count; i++)
				{
					lordaLio.Collections.HsbMapEntry me = mapFlags.GetMapEntry(i);
					if (me.Key.ToLower() != "f")
						continue;
					long value = System.Convert.ToInt64(me.Value.ToString());
					simpleBody.FaceFlags[i] = value;
				}
			}
			return true;
		}
		#endregion




	}
}
