/*
 * Converts Point3d collections with optional bulges between an HsbMap entry and a Dxx block tagged
 * COORD2 or COORD3. EntryOut writes the block straight to the engine's ListEntry as pairs of
 * lines: START and the code, an optional 99KEY marker with the key, then X, Y, an optional Z and
 * an optional BULGE for each point, and finally END and the code. On input, EntryIn accepts either
 * code. AddObjectFromMap lets the nested Point3dCollectionBuilder rebuild points and bulges from
 * the parsed map, then adds them to the parent map with the space type taken from the key. The
 * builder tries a 2d reading first and falls back to a 3d one.
 */
using System;
using System.Collections.Generic;
using lordaLio.Collections;
using lordaLio.Geometry;
using lordaLio.Formatters;
using lordaLio.Formatters.FormatterEngine;

namespace lordaLio.Formatters.TypeFormatters.Dxx
{
	internal class DxxPoint3dCollectionTypeFormatter : DxxHsbMapTypeFormatter
	{
		#region Uninteresting code specific to DxxPoint3dCollectionTypeFormatter

		private class Point3dCollectionBuilder
		{
			private Point3dCollection listOfPoints;
			private DoubleCollection  listOfBulges;
			private string            key;


			public Point3dCollectionBuilder()
			{
				this.listOfBulges = null;
				this.listOfPoints = null;
				this.key          = null;
			}


			public Point3dCollection ListOfPoints
			{
				get 
				{
					return listOfPoints;
				}
			}


			public DoubleCollection ListOfBulges
			{
				get 
				{
					return listOfBulges;
				}
			}


			public string Key
			{
				get 
				{
					return key;
				}
				set 
				{
					key = value;
				}
			}


			/// <summary>
			/// The spaceType argument is not used; the 2d pass runs first and the 3d pass second,
			/// each rebuilding both lists from scratch. The 2d pass fails at the first Z entry, so
			/// maps carrying Z values are read by the 3d pass.
			/// </summary>
			public bool ConvertFromDxaList(HsbMap map, SpaceType spaceType, TypeFormatter typeFormatter)
			{
				listOfPoints = null;
				listOfBulges = null;

				key = map.GetFirstKeyEntry();

				if (FillPointsAndBulgues(map, SpaceType.Point2d, typeFormatter))
				{
					return true;
				}

				if (FillPointsAndBulgues(map, SpaceType.Point3d, typeFormatter))
				{
					return true;
				}

				return false;
			}


			/// <summary>
			/// Single walk over the map that assembles points from X, Y and Z entries held as
			/// strings or doubles. Entries with an empty key that hold a Point3d are taken as they
			/// are.
			/// </summary>
			private bool FillPointsAndBulgues(HsbMap map, SpaceType spaceType, TypeFormatter typeFormatter)
			{
				double xCoordValue = 0;
				bool   xValueSet   = false;
				double zValue      = 0;
				bool   zValueSet   = false;

				listOfPoints = new Point3dCollection();
				listOfBulges = new DoubleCollection();

				for (int i = 0; i < map.Count; i++)
				{
					// Takes a ready-made point stored under an empty key without any coordinate
					// assembly.
					if (map.KeyAt(i) == "" && map.Contains(i, ValidTypes.Point3d))
					{
						ListOfPoints.Add(map.GetPoint3d(i));
					}
					else if (DxxFormatterEngine.AreKeywordsEqual(map.KeyAt(i), "X"))
					{
						ValidTypes validType = map.GetMapEntry(i).GetMapPrimitiveType;

						if (validType == ValidTypes.String)
						{
							// Parses the text with MapCultureInfo, formats the result with
							// FormatValue and parses that text again, so the stored value is the
							// one the formatted text yields.
							xCoordValue = TypeFormatter.DoubleParse(TypeFormatter.FormatValue(TypeFormatter.DoubleParse(map.GetString(i), TypeFormatter.MapCultureInfo)), TypeFormatter.MapCultureInfo);
						} 
						else if (validType == ValidTypes.Double)
						{
							xCoordValue = map.GetDouble(i);
						}

						// Marks an X as waiting for its Y in the 2d pass, or for its Y and Z in
						// the 3d pass.
						xValueSet = true;
					}
					else if (DxxFormatterEngine.AreKeywordsEqual(map.KeyAt(i), "Y"))
					{
						ValidTypes validType = map.GetMapEntry(i).GetMapPrimitiveType;

						if (spaceType == SpaceType.Point2d)
						{
							// A Y with no waiting X is ignored; X 1 then Y 2 gives the point (1,
							// 2, 0).
							if (xValueSet)
							{
								double yCoordValue = 0;

								if (validType == ValidTypes.String)
								{
									yCoordValue = TypeFormatter.DoubleParse(TypeFormatter.FormatValue(TypeFormatter.DoubleParse(map.GetString(i), TypeFormatter.MapCultureInfo)), TypeFormatter.MapCultureInfo);
								} 
								else if (validType == ValidTypes.Double)
								{
									yCoordValue = map.GetDouble(i);
								}

								ListOfPoints.Add(new Point3d(xCoordValue, yCoordValue, 0));
								xValueSet = false;
							}
						}

						// In the 3d pass the Y value is held in zValue until the matching Z
						// arrives.
						if (spaceType == SpaceType.Point3d)
						{
							if (validType == ValidTypes.String)
							{
								zValue = TypeFormatter.DoubleParse(TypeFormatter.FormatValue(TypeFormatter.DoubleParse(map.GetString(i), TypeFormatter.MapCultureInfo)), TypeFormatter.MapCultureInfo);
							} 
							else if (validType == ValidTypes.Double)
							{
								zValue = map.GetDouble(i);
							}

							zValueSet = true;
						}
					}
					else if (DxxFormatterEngine.AreKeywordsEqual(map.KeyAt(i), "Z"))
					{
						ValidTypes validType = map.GetMapEntry(i).GetMapPrimitiveType;

						if (spaceType == SpaceType.Point2d)
						{
							// Any Z entry rules out a 2d reading, which makes ConvertFromDxaList
							// try the 3d pass.
							return false;
						}

						if (xValueSet && zValueSet)
						{
							double yValue = 0;

							if (validType == ValidTypes.String)
							{
								yValue = TypeFormatter.DoubleParse(TypeFormatter.FormatValue(TypeFormatter.DoubleParse(map.GetString(i), TypeFormatter.MapCultureInfo)), TypeFormatter.MapCultureInfo);
							} 
							else if (validType == ValidTypes.Double)
							{
								yValue = map.GetDouble(i);
							}

							// zValue holds the value read under Y and yValue the value read under
							// Z, so X 1, Y 2, Z 3 becomes the point (1, 2, 3).
							ListOfPoints.Add(new Point3d(xCoordValue, zValue, yValue));
				
							xValueSet = false;
							zValueSet = false;
						}
					}
					else if (DxxFormatterEngine.AreKeywordsEqual(map.KeyAt(i), "BULGE"))
					{
						ValidTypes validType = map.GetMapEntry(i).GetMapPrimitiveType;

						if (validType == ValidTypes.String)
						{
							ListOfBulges.Add(TypeFormatter.DoubleParse(TypeFormatter.FormatValue(TypeFormatter.DoubleParse(map.GetString(i), TypeFormatter.MapCultureInfo)), TypeFormatter.MapCultureInfo));
						} 
						else if (validType == ValidTypes.Double)
						{
							ListOfBulges.Add(map.GetDouble(i));
						}
					}
				}

				// Bulges are optional, but when present there must be one per point; for example,
				// 3 points with 2 bulges fail the pass.
				if (ListOfBulges.Count > 0 && ListOfBulges.Count != ListOfPoints.Count)
				{
					return false;
				} 

				return true;
			}
		}

		#endregion


		/// <summary>
		/// Shared by every AddObjectFromMap call; each conversion overwrites its lists and key.
		/// </summary>
		private Point3dCollectionBuilder      builder;


		public DxxPoint3dCollectionTypeFormatter(HsbMap map, IFormatterEngine formatterEngine) : base(map, formatterEngine)
		{
			builder    = new Point3dCollectionBuilder();

			CallStack  = new Stack<HsbMap>();
		}

		private Point3dCollectionBuilder Builder
		{
			get 
			{
				return builder;
			}
		}


		// function begins EntryOut

		public override void EntryOut()
		{
			string key = GetMap().KeyAt(PositionInMap);
			SpaceType spaceType;
			DoubleCollection listOfBulges;
			Point3dCollection listOfPoints = GetMap().GetPoint3dCollection(PositionInMap, out spaceType, out listOfBulges);

			// GetDxxCode throws ArgumentException for any space type other than Point2d or
			// Point3d.
			string dxxCode = GetDxxCode(spaceType);

			// how much bulges do we have (we can't suppose that every point has
			// its own bulge)
			int bulges;
			int count = listOfPoints.Count;

			if (listOfBulges != null)
			{
				bulges   = listOfBulges.Count; 
			}
			else
			{
				// With -1, counter < bulges never holds, so no BULGE lines are written when there
				// is no bulge list.
				bulges = -1;
			}

			ListEntry list = Engine.ListEntry;
			list.WriteLine("START");  // add startmarker
			list.WriteLine(dxxCode);

			// The key marker is written only for a non-empty key that differs from the code; this
			// is an exact string comparison, unlike AreKeywordsEqual.
			if (!(key == null || key == "" || key == dxxCode))
			{
				list.WriteLine("99KEY");  // add keymarker
				list.WriteLine(key);
			}

			for (int counter = 0; counter < count; counter++)
			{
				list.WriteLine("X");
				list.WriteLine(TypeFormatter.FormatValue(listOfPoints[counter].X));
				list.WriteLine("Y");
				list.WriteLine(TypeFormatter.FormatValue(listOfPoints[counter].Y));

				if (spaceType == SpaceType.Point3d)
				{
					list.WriteLine("Z");
					list.WriteLine(TypeFormatter.FormatValue(listOfPoints[counter].Z));
				}

				// Bulges are written only while some remain; for example, 3 points with 2 bulges
				// give BULGE lines after the first two points only.
				if (counter < bulges)
				{
					list.WriteLine("BULGE");
					list.WriteLine(TypeFormatter.FormatValue(listOfBulges[counter]));
				}
			}
			list.WriteLine("END");        // end the loop
			list.WriteLine(dxxCode);      // add endmarker at the end
		}

		// function ends EntryOut


		private SpaceType GetSpaceTypeFromKey(string key)
		{
			// Any key other than coord2 maps to Point3d.
			if (AreKeywordsEqual(key, "coord2")) 
			{
				return SpaceType.Point2d;
			}
			else
			{
			    AreKeywordsEqual(key, "coord3");
			    return SpaceType.Point3d;
			}
		}


		// function begins EntryIn


		public override bool EntryIn()
		{
			// Tries a COORD2 block first, then a COORD3 block.
			if (MapObjectEntryIn(GetDxxCode(SpaceType.Point2d)))
			{
			    return true;
			}

			if (MapObjectEntryIn(GetDxxCode(SpaceType.Point3d)))
			{
			    return true;
			}

			return false;
		}


		// function ends EntryIn


		// function begins AddObjectFromMap


		public override bool AddObjectFromMap(HsbMap parentMap, HsbMap map, string key)
		{
			// The space type decides how the parent map stores the collection; the builder's
			// reading does not depend on it.
			SpaceType spaceType = GetSpaceTypeFromKey(key);

			if (!Builder.ConvertFromDxaList(map, spaceType, this))
			{
				return false;
			}

			if (String.IsNullOrEmpty(Builder.Key))
			{
				Builder.Key = key;
			}

			parentMap.Add(Builder.Key, Builder.ListOfPoints, Builder.ListOfBulges, spaceType);

			return true;
		}


		// function ends AddObjectFromMap




		// function begins GetDxxCode


		private string GetDxxCode(SpaceType SpaceType)
		{
			if (SpaceType == SpaceType.Point2d) // Prüfung ob 2d Koordinaten übergeben wurden
			{  
				return "COORD2"; 
			} 
			else if(SpaceType == SpaceType.Point3d) //Prüfung ob 3d Koordinaten übergeben wurden
			{  
				return "COORD3"; 
			} 
			else 
			{                            
				// Only Point2d and Point3d have a Dxx code.
				throw new System.ArgumentException("DxxPoint3dCollectionTypeFormatter.GetDxxCode");
			}
		}

		// function ends GetDxxCode




		protected internal override bool IsMyCode(string key)
		{
			// Both codes belong to this formatter, matching the two blocks EntryIn accepts.
			return AreKeywordsEqual(key, "COORD2") || AreKeywordsEqual(key, "COORD3");
		}




		// function begins SetValueAndKey

		protected internal override bool SetValueAndKey(string key, string value)
		{
			// No plain key and value pairs are accepted by this formatter.
			return false;
		}

		// function ends SetValueAndKey



	}
}
