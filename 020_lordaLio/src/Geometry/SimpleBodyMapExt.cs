/*
 * Converts a SimpleBody to and from a flat HsbMap. Each vertex is written as four consecutive
 * entries: U, V, W and F, where F is the bridging flag. Each edge becomes a "LINE" string "a;b;0",
 * and each face a "FACE" string with a semicolon after every index. The reader walks the entries
 * in order and, on a "U", takes the next three entries by position, so V, W and F must follow
 * their U directly.
 */
using lordaLio.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace lordaLio.Geometry
{
	public static class SimpleBodyMapExt
	{
		/// <summary>
		/// Fixed culture with a point as decimal separator, so parsing does not depend on the
		/// machine's culture.
		/// </summary>
		private static NumberFormatInfo formatInfo = CultureInfo.GetCultureInfo("en-GB").NumberFormat;


		/// <summary>
		/// Splits on ';' and skips blank parts, so the trailing semicolon that ToMap writes after
		/// face indices adds no value: "0;1;2;" yields [0, 1, 2]. A non-numeric part throws.
		/// </summary>
		private static int[] GetIntArray(string line)
		{
            List<int> ints = new List<int>();
			foreach (string l in line.Split(';')) 
			{
                if (l.Trim() != string.Empty)
                {
                    ints.Add(Convert.ToInt32(l));
                }
			}
            int[] intArray = new int[ints.Count];
            ints.CopyTo(intArray);
            return intArray;
		}
		

        public static SimpleBody NewSimpleBodyFromMap(this HsbMap map3D)
        {
            Point3dCollection pntVtx = new Point3dCollection();
            Indices indices_Edge = new Indices();
            Indices indices_Face = new Indices();
            List<int> bridgingIndices = new List<int>();
            for (int i = 0; i < map3D.Count; i++)
            {
                HsbMapEntry entry = map3D.GetMapEntry(i);
                // Keys match in any letter case. V, W and F entries fall to the default case
                // because they are consumed when their U is read.
                switch (entry.Key.ToUpper())
                {
                    case "U":
                        Point3d p = new Point3d(
                            Convert.ToDouble(entry.Value, formatInfo),
                            Convert.ToDouble(map3D[i+1], formatInfo),
                            Convert.ToDouble(map3D[i+2], formatInfo));
                        pntVtx.Add(p);
                        // An F value of "1" marks the vertex just added as bridging. Its index is
                        // recorded and applied once the body exists.
                        if (map3D[i+3].ToString()=="1")
                        {
                            bridgingIndices.Add(pntVtx.Count-1);
                        }
                        break;
                    case "LINE" : 
                        int[] arr = GetIntArray(entry.Value.ToString());
                        // Only the first two numbers are used; the trailing 0 written by ToMap is
                        // ignored.
                        indices_Edge.Add(new int[] { arr[0], arr[1] });
                        break;
                    case "FACE" : 
                        int[] intArr = GetIntArray(entry.Value.ToString());
                        // Faces with fewer than three indices are dropped.
                        if (intArr.Length >= 3)
                        {
                            indices_Face.Add(intArr);
                        }
                        break;
                    default:
                        break;
                }
            }
            var simpleBody = new SimpleBody(pntVtx, indices_Face, indices_Edge);

            foreach (var i in bridgingIndices)
            {
                simpleBody.SetIsBridgingPoint(i, true);
            }
            return simpleBody;
        }


		public static HsbMap ToMap(this SimpleBody simpleBody, CoordSys csGenBeam)
		{
			Indices faces = simpleBody.FaceIndexList;
			Indices edges = simpleBody.EdgeIndexList;
			Point3dCollection vertices = simpleBody.Points;

			// Works on a clone so the body's own CoordSys is not changed. The written coordinates
			// are the body transform followed by the inverse of csGenBeam.
			CoordSys csSimpBodyToW = simpleBody.CoordSys.Clone() as CoordSys; 
			csSimpBodyToW.TransformBy(csGenBeam.Inverse());

			HsbMap map = new HsbMap();

			for (int n=0; n<vertices.Count; n++)
			{
                var p = csSimpBodyToW.TransformPoint(vertices[n]);
                map.Add("U", p.X);
                map.Add("V", p.Y);
                map.Add("W", p.Z);
                map.Add("F", (simpleBody.IsBridgingPoint(n) ? 1 : 0));    
			}

			foreach (List<int> l in edges)
			{
				// Edges with fewer than two indices are skipped.
				if (l.Count >= 2)
				{
					StringBuilder edge = new StringBuilder();
					edge.AppendFormat("{0};{1};{2}", l[0], l[1], 0);
					map.Add("LINE", edge.ToString(), false);              
				}
			}

			foreach (List<int> l in faces)
			{
				StringBuilder face = new StringBuilder();
				foreach (int i in l)
				{
					face.AppendFormat("{0};",i);
				}
				map.Add("FACE", face.ToString(), false);
			}

			return map;
		}
    }
}
