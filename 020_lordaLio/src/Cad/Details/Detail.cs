using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using lordaLio.Collections;
using System.Collections;
using System.Globalization;


namespace lordaLio.Cad.Details
{
	[Obsolete("The detail API have been moved to galvatecDetails.dll")]
	public abstract class Detail
	{
		#region Members
		private IList<DetailItem> items;
		private string name;
		private string description = string.Empty;
		private DetailLibrary library;
		private WallType wallType;
		private UnitSystem unitSystem = new UnitSystem(LengthUnit.Millimeter, AngleUnit.Radians);
        protected double wallThickness;
        protected double beamStartPosition;
        private bool bLocked;
        private DetailType type;
        
		#endregion
		/// <summary>
		/// A fixed culture keeps number text the same on every machine; en-GB writes decimals with
		/// '.', whatever the local culture would use.
		/// </summary>
		private static readonly NumberFormatInfo numberFormat = CultureInfo.GetCultureInfo("en-GB").NumberFormat;

		protected static NumberFormatInfo NumberFormat
		{
			get { return numberFormat; }
		}

		#region Constructor
		protected Detail ()
		{
			items = new List<DetailItem> ();
		}

		protected Detail (DetailLibrary library, string name)
			: this ()
		{
			this.library = library;
			this.name = name;
			// Starts from the library default; the overload below replaces it with the unit system
			// it is given.
			this.unitSystem = DetailLibrary.DefaultUnitSystem;
		}

		protected Detail (DetailLibrary library, string name, UnitSystem unitSystem)
			: this (library, name)
		{
			this.unitSystem = unitSystem;
		}
		/// <summary>
		/// Copies the given detail
		/// </summary>
		protected Detail (Detail detail)
			: this ()
		{
            name = detail.name;
            wallType = detail.wallType;
            beamStartPosition = detail.beamStartPosition;
            unitSystem = detail.unitSystem;
            this.wallThickness = detail.wallThickness;
            this.type = detail.Type;
			// Items are cloned one by one, so the copy and the source share no item objects.
			// Library, description and Locked are not copied and keep their defaults.
			foreach (DetailItem item in detail.items)
				items.Add (item.Clone () as DetailItem);
		}

		public abstract Detail Clone ();

		#endregion

		/// <summary>
		/// IsAssignableFrom also yields subclasses of T, not only items whose type is exactly T.
		/// </summary>
		public IEnumerable<T> GetItems<T> () where T : DetailItem
		{
			Type t = typeof (T);
			foreach (DetailItem item in items)
			{
				if (t.IsAssignableFrom (item.GetType ()))
					yield return (T)item;
			}
		}

        public IList<DetailItem> Items
        {
            get { return items; }
        }

        public LengthUnit LengthUnit
        {
            get { return this.UnitSystem.LengthUnit; }
        }

		public AngleUnit AngleUnit
		{
			get { return this.UnitSystem.AngleUnit; }
		}

		public virtual DetailLibrary Library
		{
			get { return library; }
			internal set
			{
				library = value;
				// Setting null keeps the current unit system. A non-null library only replaces the
				// unit system; lengths and angles already held are not converted.
				if (library == null)
					return;
				unitSystem = new UnitSystem(library.LengthUnit, library.AngleUnit);
			}
		}

		public WallType WallType
		{
			get { return wallType; }
			set { wallType = value; }
		}

		public bool Locked
		{ 
			get; 
			protected set; }

		public string Name
		{
			get { return name; }
            protected set { name = value; }
		}

		public string Description
		{
			get { return description; }
			protected set { description = value; }
		}

        public DetailType Type
        {
            get { return type; }
            set { type = value; }
        }

		protected UnitSystem UnitSystem
		{
			get { return unitSystem; }
			set { unitSystem = value; }
		}

		public IEnumerable<DetailSheet> Sheets
		{
			get { return this.items.Where (i => i is DetailSheet).Cast<DetailSheet> (); }
		}

		public IEnumerable<DetailPieceOfSheet> PieceOfSheet
		{
			get { return this.items.Where (i => i is DetailPieceOfSheet).Cast<DetailPieceOfSheet> (); }
		}

		public IEnumerable<Blocking> Blocking
		{
			get { return this.items.Where (i => i is Blocking).Cast<Blocking> (); }
		}

		public IEnumerable<DetailCut> Cuts
		{
			get { return this.items.Where (i => i is DetailCut).Cast<DetailCut> (); }
		}

		public IEnumerable<DetailLimit> Limits
		{
			get { return this.items.Where (i => i is DetailLimit).Cast<DetailLimit> (); }
		}

		public IEnumerable<DetailMilling> Millings
		{
			get { return this.items.Where (i => i is DetailMilling).Cast<DetailMilling> (); }
		}

		/// <summary>
		/// Gets whether there is a sheet in the given face/zone.
		/// </summary>
		/// <param name="ZoneIndex">Face/Zone to query.</param>
		/// <returns><c>true</c> if any sheet lies in the given face/zone; otherwise <c>false</c>.</returns>
		public bool HasSheet (int ZoneIndex)
		{
			// The caller's zone index is mapped to the model index before comparing, so pass the
			// index as the caller sees it, not the stored ZoneIndex.
			int ModelZoneIndex = HsbDetails.ToModelZone (ZoneIndex);
			return this.Sheets.Any (s => s.ZoneIndex == ModelZoneIndex);
		}

		/// <summary>
		/// Gets the sheet of the given face/zone.
		/// </summary>
		/// <param name="ZoneIndex">Zone/Face to query.</param>
		/// <returns><c>null</c> if no sheet found; otherwise the first sheet of the zone.</returns>
		public DetailSheet GetSheet (int ZoneIndex)
		{
			int ModelZoneIndex = HsbDetails.ToModelZone (ZoneIndex);
			// Several sheets can share a zone; only the first in item order is returned.
			return this.Sheets.Where (s => s.ZoneIndex == ModelZoneIndex).FirstOrDefault ();
		}

		/// <summary>
		/// Gets whether this detail has any tools of the specified type.
		/// </summary>
		/// <param name="Type">Type of tool</param>
		/// <returns><c>true</c> if the detail does hold tools of this type; otherwise <c>false</c></returns>
		public bool HasTool (ToolType Type)
		{
			switch (Type)
			{
				case ToolType.Cut:
					if (this.Cuts.Count () > 0)
						return true;
					return false;
				case ToolType.Milling:
					if (this.Millings.Count () > 0)
						return true;
					return false;
				case ToolType.Limit:
					if (this.Limits.Count () > 0)
						return true;
					return false;
				// Tool types without a case here always report false.
				default:
					return false;
			}
		}

		/// <summary>
		/// Gets the cuts corresponding to the given code.
		/// </summary>
		/// <param name="code">The code to search for. May be one of these LoadScript@1, Beam@2, Beam@3, Double@2 or Double@3.</param>
		/// <returns>The cuts matching the specified marker; an empty list if no such cut found.</returns>
		public IList<DetailCut> GetCut (string code)
		{
			// Only the search code is upper-cased, so items must store their codes in upper case
			// to match. Matching is by substring, so a short code can match several longer ones. A
			// null code throws.
			code = code.ToUpper ();
			return this.Cuts.Where (c => c.Code.Contains (code) || c.ConnectionCode.Contains (code)).ToList ();
		}

		/// <summary>
		/// Gets the millings corresponding to the given code.
		/// </summary>
		/// <param name="code">The code to search for. May be one of these LoadScript@1, Beam@2, Beam@3, Double@2 or Double@3.</param>
		/// <returns>The millings matching the specified marker; an empty list if no such milling found.</returns>
		public IList<DetailMilling> GetMilling (string code)
		{
			code = code.ToUpper ();
			return this.Millings.Where (m => m.Code.Contains (code) || m.ConnectionCode.Contains (code)).ToList ();
		}

		/// <summary>
		/// Gets the limit corresponding to the given code.
		/// </summary>
		/// <param name="code">The code to search for. May be one of these LoadScript@1, Beam@2, Beam@3, Double@2 or Double@3.</param>
		/// <returns>A limit leaving the specified marker, <c>null</c> if no such limit found.</returns>
		public DetailLimit GetLimit (string code)
		{
			// Unlike cuts and millings, only Code is searched here, not ConnectionCode.
			return this.Limits.Where (l => l.Code.Contains (code.ToUpper ())).FirstOrDefault ();
		}
        public IEnumerable<DetailBeam> Beams
        {
            get { return this.items.Where(i => i is DetailBeam).Cast<DetailBeam>(); }
        }

		public void Convert (UnitSystem toUnitSystem)
		{
            // Each item converts from its own unit system, which may differ from this detail's.
            foreach (DetailItem item in items)
                item.Convert(toUnitSystem);
            // The detail-level lengths are converted from the old unit system, so unitSystem must
            // be replaced only afterwards, at the end.
            beamStartPosition = UnitSystem.ConvertLengthUnit (unitSystem.LengthUnit, toUnitSystem.LengthUnit, beamStartPosition);
		    wallThickness = UnitSystem.ConvertLengthUnit (unitSystem.LengthUnit, toUnitSystem.LengthUnit, wallThickness);

			unitSystem = toUnitSystem;
		}
    }
}
