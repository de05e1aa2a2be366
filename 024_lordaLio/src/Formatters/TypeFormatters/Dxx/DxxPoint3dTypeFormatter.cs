/*
 * Writes a 3D point map entry as six lines and reads it back. EntryOut takes the key, point and
 * transformation type at PositionInMap. It marks the key with "11" for transformable or "10" for
 * fixed, then writes each axis as a key line ending in X, Y or Z followed by its formatted value.
 * EntryIn starts from the key already held in currentReadLine and reads the other five lines from
 * the engine's ListEntry. It checks that the three keys share a prefix and end in X, Y, Z in that
 * order, then adds the parsed point to the map.
 */
using System;
using lordaLio.Collections;
using lordaLio.Geometry;
using lordaLio.Formatters.FormatterEngine;
using lordaLio.Tools;

namespace lordaLio.Formatters.TypeFormatters.Dxx
{
	class DxxPoint3dTypeFormatter : DxxTypeFormatter
	{
		public DxxPoint3dTypeFormatter(HsbMap map, IFormatterEngine formatterEngine)
			: base(map, formatterEngine)
		{
		}

		public override void EntryOut()
		{
			string key = GetMap().KeyAt(PositionInMap);
			TransformationType tt;
			Point3d point = GetMap().GetPoint3d(PositionInMap, out tt);
			EntryOut(key, point, tt);
		}

		#region EntryOut und Hilfsmethoden
		/// <summary>
		/// For key "Pos" and Fixed the output is "10PosX", x, "10PosY", y, "10PosZ", z, which is
		/// exactly the order EntryIn expects.
		/// </summary>
		internal void EntryOut(String key, Point3d point, TransformationType transformationType)
		{
			key = GetTransformationTypeKey(key, transformationType);

			string xKey = key + "X";
			string yKey = key + "Y";
			string zKey = key + "Z";
			string xValue = TypeFormatter.FormatValue(point.X);
			string yValue = TypeFormatter.FormatValue(point.Y);
			string zValue = TypeFormatter.FormatValue(point.Z);

			ListEntry entry = Engine.ListEntry;
			entry.WriteLine(xKey);
			entry.WriteLine(xValue);
			entry.WriteLine(yKey);
			entry.WriteLine(yValue);
			entry.WriteLine(zKey);
			entry.WriteLine(zValue);
		}

		/// <summary>
		/// Transformation types other than the two handled cases return the key unchanged, with no
		/// prefix.
		/// </summary>
		private string GetTransformationTypeKey(string key, TransformationType transformationType)
		{
			switch (transformationType)
			{
				case TransformationType.Transformable:
					key = "11" + key;
					break;
				case TransformationType.Fixed:
					key = "10" + key;
					break;
			}
			return key;
		}
		#endregion

		#region EntryIn und Hilfsmethoden
		public override bool EntryIn()
		{
			string key1 = currentReadLine;
			string xValueString;
			string key2;
			string yValueString;
			string key3;
			string zValueString;
			ListEntry entry = Engine.ListEntry;
			// Reads the five lines after the key; if the list ends early (a read returns null) the
			// method returns false, and the lines already read stay consumed.
			if (key1 != null && (xValueString = entry.ReadLine()) != null &&
				(key2 = entry.ReadLine()) != null && (yValueString = entry.ReadLine()) != null &&
				(key3 = entry.ReadLine()) != null && (zValueString = entry.ReadLine()) != null)
			{
                string prefix1 = StringFunctions.Left(key1, 2);
                string prefix2 = StringFunctions.Left(key2, 2);
                string prefix3 = StringFunctions.Left(key3, 2);
                string suffix1 = StringFunctions.Right(key1, 1);
                string suffix2 = StringFunctions.Right(key2, 1);
                string suffix3 = StringFunctions.Right(key3, 1);
                // Prefixes are compared across all three keys and the last characters must be X,
                // Y, Z in that order, so a point whose axis lines are split or reordered is
                // rejected.
                if (AreKeywordsEqual(prefix1, prefix2) && AreKeywordsEqual(prefix1, prefix3) &&
					AreKeywordsEqual(suffix1, "X") && AreKeywordsEqual(suffix2, "Y") &&
					AreKeywordsEqual(suffix3, "Z"))
				{
                    switch (prefix1)
                    {
                        case "10":
                        case "11":
                            {
                                double xValue = TypeFormatter.DoubleParse(xValueString, 
                                    TypeFormatter.MapCultureInfo);
                                double yValue = TypeFormatter.DoubleParse(yValueString, 
                                    TypeFormatter.MapCultureInfo);
                                double zValue = TypeFormatter.DoubleParse(zValueString, 
                                    TypeFormatter.MapCultureInfo);
                                Point3d point = new Point3d(xValue, yValue, zValue);
                                // Drops the two-character prefix and the axis letter: "10PosX" has
                                // length 6, so three characters from offset 2 give "Pos".
                                string key = StringFunctions.Mid(key1, 2, key1.Length - 3);
                                TransformationType tt = TransformationType.Transformable;
                                // Only "10" and "11" reach here; "10" means fixed and anything
                                // else means transformable.
                                switch (prefix1)
                                {
                                    case "10":
                                        tt = TransformationType.Fixed;
                                        break;
                                    default:
                                        tt = TransformationType.Transformable;
                                        break;

                                }
                                GetMap().Add(key, point, tt);
                                return true;
                            }
                    }
                }
			}
			return false;
		}
		#endregion

		#region IsMyCode/SetValueAndKey
		internal protected override bool IsMyCode(string key)
        {
            string prefix = StringFunctions.Left(key, 2);
            switch (prefix)
            {
                case "10":
                case "11":
                    return true;
            }
			return false;
		}

		/// <summary>
		/// Always false, because points are parsed by the EntryIn override, which never calls this.
		/// </summary>
		internal protected override bool SetValueAndKey(string key, string value)
		{
			return false;
		}
		#endregion
	}
}
