/*
 * Converts polylines between an HsbMap entry and the nested CURVE map used by the Dxx format. On
 * output, EntryOut reads the PLine at the current map position and rebuilds it as a CURVE map
 * holding an optional key, a NORMAL vector and interleaved PT and BULGE entries. It then hands
 * that map to a map formatter obtained from the factory. On input, AddObjectFromMap lets the
 * nested PLineBuilder collect the points, bulges, normal and first point's transformation type
 * from such a map. It then adds the resulting PLine to the parent map under the builder's key, or
 * under the caller's key when the builder has none.
 */
using System;
using lordaLio.Collections;
using lordaLio.Geometry;
using lordaLio.Formatters.FormatterEngine;



namespace lordaLio.Formatters.TypeFormatters.Dxx
{
	internal class DxxPLineTypeFormatter : DxxHsbMapTypeFormatter
	{
		#region Uninteresting code specific to DxxPLineTypeFormatter

		private class PLineBuilder
		{
			private PLine              pLine;
			private string             key;
			private TransformationType transformationType;

			public PLineBuilder()
			{
				this.key        = null;
				this.pLine      = null;
			}

			public PLine PLine
			{
				get 
				{
					return pLine;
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

			public TransformationType TransformationType 
			{
				get 
				{
					return transformationType;
				}
			}

			/// <summary>
			/// Returns false when the map has no Vector3d NORMAL entry. Otherwise it walks the
			/// entries in map order: each Point3d entry keyed PT adds a vertex and each Double
			/// entry keyed BULGE adds a bulge. The PLine is built whatever the two counts are.
			/// </summary>
			public bool ConvertFromDxaList(HsbMap map)
			{
				Point3dCollection listOfPoints = new Point3dCollection();
				DoubleCollection  listOfBulges = new DoubleCollection();

				key = map.GetFirstKeyEntry();

				if (map == null)
				{
					return false;
				}

				// the normal must be read before the loop starts, otherwise the loop aborts
				// due to finding the same vertex twice with different transformation types
				int normalEntry = map.IndexAt("NORMAL");

				Vector3d normal = Vector3d.Invalid;
				if (map.Contains(normalEntry) && map.Contains(normalEntry, ValidTypes.Vector3d))
				{
					normal = map.GetVector3d(normalEntry);
				}
				else 
				{
					return false;
				}

				bool transformationTypeSet = false; 

				for (int i = 0; i < map.Count; i++)
				{
					// A per-iteration copy, so the anonymous method passed to DoAt captures this
					// iteration's index rather than the shared loop variable.
					int entryIndex = i;
					map.DoAt(i, 
						delegate(HsbMapEntry mapentry)
						{
							if (mapentry.GetMapPrimitiveType == ValidTypes.Point3d &&
								DxxFormatterEngine.AreKeywordsEqual(map.KeyAt(entryIndex), "PT"))
							{
								// Only the first PT entry supplies the transformation type; the
								// types of later points are not read.
								if(!transformationTypeSet)
								{
									try
									{
										TransformationType myTransformationType = TransformationType.Transformable;
										map.GetPoint3d(entryIndex, out myTransformationType);
										transformationType = myTransformationType;
									}
									finally
									{
										// Raised in a finally block so the flag is set even when
										// reading the first point's transformation type throws.
										transformationTypeSet = true;
									}
								}
								listOfPoints.Add(map.GetPoint3d(entryIndex));
							}
							else if (map.Contains(entryIndex, ValidTypes.Double) && 
								DxxFormatterEngine.AreKeywordsEqual(map.KeyAt(entryIndex), "BULGE"))
							{
								listOfBulges.Add(map.GetDouble(entryIndex));
							}
						}
						);
				}

				pLine = new PLine(listOfPoints, listOfBulges, normal);

				return true;
			}
			 
		}

		#endregion


		/// <summary>
		/// One builder serves every AddObjectFromMap call on this formatter; each
		/// ConvertFromDxaList call overwrites its key and PLine.
		/// </summary>
		private PLineBuilder      builder;


		private DxxPLineTypeFormatter.PLineBuilder Builder
		{
			get 
			{
				return builder;
			}
		}


		private DxxHsbMapTypeFormatter MapTypeFormatter
		{
			get; set;
		}


		// function begins Constructor


		public DxxPLineTypeFormatter(HsbMap map, Formatters.FormatterEngine.IFormatterEngine formatterEngine) : base(map, formatterEngine)
		{
			builder = new DxxPLineTypeFormatter.PLineBuilder();
			// Formatter that writes the CURVE map built by EntryOut; the as cast yields null if
			// the factory returns a formatter of another type.
			MapTypeFormatter = FormatterFactory.CreateTypeFormatter(map, formatterEngine, Formatters.FormatterEngineType.Dxx, ValidTypes.HsbMap) as DxxHsbMapTypeFormatter;
		}


		// function ends Constructor




		// function begins EntryOut


		public override void EntryOut()
		{
		
			TransformationType transformationType;
			PLine pline = GetMap().GetPLine(PositionInMap, out transformationType);
			string key = GetMap().KeyAt(PositionInMap);

			HsbMap myMap = EntryOut(key, pline, transformationType);

			MapTypeFormatter.EntryOut(myMap);
		}


		// function ends EntryOut


		private HsbMap EntryOut(string key, PLine pline, TransformationType transformationType)
		{
			HsbMap map = new HsbMap("CURVE");

			// A key that is empty, or that equals CURVE under AreKeywordsEqual, is not stored,
			// since CURVE already names the map; ConvertFromDxaList reads the map's first key
			// entry back as the builder's key.
			if (!(String.IsNullOrEmpty(key) || AreKeywordsEqual(key, "CURVE")))
			{
				map.Add(key);
			}

			Point3dCollection listOfPoints = pline.VertexPoints(false);
			DoubleCollection  listOfBulges = pline.BulgeList();
			int               countOfBulge = listOfBulges.Count;
			Vector3d          normal       = pline.Normal();

			map.Add("NORMAL", normal, ScaleType.FixedSize);

			for (int i = 0, count = listOfPoints.Count; i < count; i++)
			{
				Point3d point = listOfPoints[i];
				map.Add("PT", point, transformationType);

				// A bulge follows its vertex only while one is left, so 3 points with 2 bulges
				// give PT, BULGE, PT, BULGE, PT.
				if (i < countOfBulge)
				{
					double bulge = listOfBulges[i];
					map.Add("BULGE", bulge, UnitType.NoUnit);
				}
			}

			return map;
		}


		public override bool EntryIn()
		{
			return MapObjectEntryIn("CURVE");
		}




		// function begins AddObjectFromMap


		public override bool AddObjectFromMap(HsbMap parentMap, HsbMap map, string key)
		{
			if (!Builder.ConvertFromDxaList(map))
			{
				return false;
			}

			// Falls back to the caller's key when the map itself carried none.
			if (String.IsNullOrEmpty(Builder.Key))
			{
				Builder.Key = key;
			}

			parentMap.Add(Builder.Key, Builder.PLine, Builder.TransformationType);

			return true;
		}


		// function ends AddObjectFromMap




		protected internal override bool IsMyCode(string key)
		{
			return AreKeywordsEqual(key, "CURVE");
		}




		// function begins SetValueAndKey

		protected internal override bool SetValueAndKey(string key, string value)
		{
			// No plain key and value pairs are accepted by this formatter.
			return false;
		}

		// function ends SetValueAndKey

		protected bool ConvertFromDxaList(HsbMap map)
		{
			// Uses a fresh builder so the formatter's own builder keeps its state; only the
			// success flag is returned.
			PLineBuilder builder = new DxxPLineTypeFormatter.PLineBuilder();

			return builder.ConvertFromDxaList(map);
		}
	}
}
