using lordaLio.BraneFen;
using lordaLio.Collections;
using System;

namespace lordaLio.Cad.Details
{
	/// <summary>
	/// Catalogue entry for a stick-framed opening; CatalogueName is kept as "style;floors", or just
	/// "style" when the floor count is NotUsed.
	/// </summary>
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public sealed class OpeningCatalogueEntry : ICloneable
	{
		/// <summary>
		/// Gets the parent catalog of this catalog entry.
		/// </summary>
		/// <value>The parent.</value>
		public OpeningCatalogue Parent { get; internal set; }

		private OpeningStickFrameData openingSFData;

		/// <summary>
		/// the description for the OpeningStickFrame object
		/// </summary>
		/// <value>The opening sf data.</value>
		public OpeningStickFrameData OpeningSFData
		{
			// Lazily creates an empty OpeningStickFrameData, so this getter never returns null.
			get
			{
				if (openingSFData == null)
				{
					openingSFData = new OpeningStickFrameData();
				}
				return openingSFData;
			}
			private set { openingSFData = value; }
		}

		private OpeningData openingData;

		/// <summary>
		/// object defined to record user inputs data for an opening in Ltfh file
		/// limited to basic automation purposes
		/// </summary>
		/// <value>The opening data.</value>
		public OpeningData OpeningData
		{
			// Lazily creates an empty OpeningData, so this getter never returns null.
			get
			{
				if (openingData == null)
				{
					openingData = new OpeningData();
				}
				return openingData;
			}
			private set { openingData = value; }
		}

		private NumberOfFloorsToCarry numberOfFloorsToCarry;

		/// <summary>
		/// Gets or sets the number of floors to carry.
		/// </summary>
		/// <value>The number of floors to carry.</value>
		public NumberOfFloorsToCarry NumberOfFloorsToCarry
		{
			get { return numberOfFloorsToCarry; }
			// Every change rebuilds the entry name, so the name always follows the floor count.
			set 
			{
				numberOfFloorsToCarry = value;
				SetCatalogName();
			}
		}

		private string entryName;

		/// <summary>
		/// Gets or sets the name of the catalog entry.
		/// </summary>
		/// <value>The name of the catalog entry.</value>
		public string CatalogueName
		{
			get
			{
				return entryName;
			}
			// Setting the name parses it back into style and floor count, which in turn rebuild
			// the name through their own setters.
			private set
			{
				entryName = value;
				SetCatalogueNameAndParamsInUniqueEntryName(value);
			}
		}

		private string stickFrameStyleName;

		/// <summary>
		/// Gets or sets the name of the opening stick frame style.
		/// </summary>
		/// <value>The name of the opening stick frame style.</value>
		public string StickFrameStyleName
		{
			get { return stickFrameStyleName; }
			set
			{
				// Null or empty is ignored, so a style name once set can never be cleared through
				// this setter.
				if (String.IsNullOrEmpty(value)) 
				{ 
					return; 
				}
				stickFrameStyleName = value;
				SetCatalogName();
			}
		}
		
		private void SetCatalogName()
		{
			// NotUsed leaves the name as the bare style, e.g. "Std"; a count of 2 gives "Std;2".
			if (NumberOfFloorsToCarry.ToInt() == NumberOfFloorsToCarry.NotUsed.ToInt())
			{
				entryName = stickFrameStyleName;
				return;
			}
			entryName = String.Concat(stickFrameStyleName, ";", NumberOfFloorsToCarry.ToInt().ToString());
		}
		
		/// <summary>
		/// Sets the name of the catalogue name and params in unique entry.
		/// </summary>
		/// <param name="value">The value.</param>
		private void SetCatalogueNameAndParamsInUniqueEntryName(string value)
		{
			string entryValue = value;
			
			// An empty name clears the style but leaves the floor count unchanged.
			if (String.IsNullOrEmpty(entryValue)) 
			{
				stickFrameStyleName = String.Empty;
				return; 
			}
			
			string[] entryValues = entryValue.Split(';');

			// Only the first two ';' fields are read; further fields are ignored.
			stickFrameStyleName = entryValues[0].Trim();
			
			int floorCount;
			// A missing or non-integer second field keeps the current floor count.
			if ((entryValues.Length > 1) 
			    && (int.TryParse(entryValues[1], out floorCount)))
			{
				NumberOfFloorsToCarry = floorCount.ToNumberOfFloorsToCarry();
			}
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="lordaLio.Cad.Details.OpeningCatalogueEntry"/> class.
		/// </summary>
		public OpeningCatalogueEntry()
		{
			// Goes through the property setter so the entry name is built from the start.
			NumberOfFloorsToCarry = NumberOfFloorsToCarry.NotUsed;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="lordaLio.Cad.Details.OpeningCatalogueEntry"/> class.
		/// </summary>
		/// <param name="opening">The opening.</param>
		public OpeningCatalogueEntry(Opening opening)
			:this()
		{
			// A null opening leaves the entry with lazily created empty data.
			if (opening == null) { return; }
			
			if (opening.OpeningData != null)
			{
				OpeningData = opening.OpeningData.Clone() as OpeningData;
			}
			else 
			{
				// When the opening has no data, the opening itself is given an empty OpeningData
				// while this entry keeps its own lazily created one.
				opening.OpeningData = new OpeningData();
			}
			OpeningSFData = new OpeningStickFrameData();
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="lordaLio.Cad.Details.OpeningCatalogueEntry"/> class.
		/// </summary>
		/// <param name="openingStickFrameData">The opening stick frame data.</param>
		public OpeningCatalogueEntry(OpeningStickFrame openingStickFrameData, OpeningCatalogUsage catalogUsage)
			:this()
		{
			if (openingStickFrameData == null) { return; }
			
			// Geometry is copied only for the two geometry usages; any other usage starts from
			// empty opening data.
			if (openingStickFrameData.OpeningData != null 
			    && (catalogUsage == OpeningCatalogUsage.StyleBasedWithGeometry || catalogUsage == OpeningCatalogUsage.InitializeWithGeometry))
			{
				OpeningData = openingStickFrameData.OpeningData.Clone() as OpeningData;
			}
			else 
			{
				OpeningData = new OpeningData();
			}
			
			if (openingStickFrameData.OpeningSFData != null)
			{
				// clone the opening stick frame object
				OpeningSFData = openingStickFrameData.OpeningSFData.Clone() as OpeningStickFrameData;
			}
			else 
			{
				OpeningSFData = new OpeningStickFrameData();
			}
		}

		/// <summary>
		/// The name is set after loading so that it overrides the style and floor count held in the
		/// map.
		/// </summary>
		internal static OpeningCatalogueEntry Create(string entryName, HsbMap data)
		{
			try
			{
				OpeningCatalogueEntry openingEntry = Create(data);
				if (openingEntry == null) { return null; }
				
				openingEntry.CatalogueName = entryName;
				return openingEntry;
			}
			catch (Exception ex)
			{
				LogHelper.Log.ErrorException("Error creating an opening catalog entry from a map.", ex);
				return null;
			}
		}
		
		/// <summary>
		/// Creates the specified data.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <returns></returns>
		public static OpeningCatalogueEntry Create(HsbMap data)
		{
			// Any failure, including a null map, is logged and yields null rather than throwing.
			try
			{
				return new OpeningCatalogueEntry
				{
					OpeningData = OpeningData.LoadOpenFromMap(data.GetMap("Opening")),
					OpeningSFData = OpeningStickFrameData.LoadOpenFromMap(data)
				};
			}
			catch (Exception ex)
			{
				LogHelper.Log.ErrorException("Error creating an opening catalog entry from a map.", ex);
				return null;
			}
		}
		
		/// <summary>
		/// Creates a map from this instance of the catalog class.
		/// </summary>
		/// <returns>
		/// A <see cref="HsbMap"/> instance populated from the values in this instance.
		/// </returns>
		public HsbMap ToMap()
		{
			HsbMap data = new HsbMap();
			HsbMap openingSFMap = new HsbMap(MapType.Object);
			OpeningSFData.FillMap(openingSFMap, ExportAction.Include);
			data.Add("OpeningSF", openingSFMap);
			data.Add("EntryName", CatalogueName);
			
			HsbMap openingMap = new HsbMap(MapType.Object);
			OpeningData.FillMap(openingMap);
			
			// Sill and head heights are removed so the stored entry carries no vertical position.
			if (openingMap.ContainsKey("SILLHEIGHT")) { openingMap.Remove("SILLHEIGHT"); }
			if (openingMap.ContainsKey("HEADHEIGHT")) { openingMap.Remove("HEADHEIGHT"); }
			
			// The opening map is nested inside the OpeningSF map, not at the top level beside it.
			openingSFMap.Add("Opening", openingMap);
			
			return data;
		}

		#region ICloneable Members
		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public object Clone()
		{
			// Setting CatalogueName here re-parses it, restoring the style and floor count of the
			// copy.
			OpeningCatalogueEntry catalogEntry = new OpeningCatalogueEntry()
			{
				OpeningData = OpeningData.Clone() as OpeningData, 
				OpeningSFData = OpeningSFData.Clone() as OpeningStickFrameData, 
				CatalogueName = CatalogueName
			};
			return catalogEntry;
		}

		#endregion
		
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="lordaLio.Cad.Details.OpeningCatalogueEntry"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="lordaLio.Cad.Details.OpeningCatalogueEntry"/>.
		/// </returns>
		public override string ToString()
		{
			return CatalogueName;
		}

		private static LogHelper LogHelper = new LogHelper(typeof(OpeningCatalogueEntry));
	}
}
