/*
 * Holds a named extrusion profile: an optional plane-profile shape, timber name, grade and
 * material, a tongue height and a scalable flag. It is stored in an HsbMap keyed "ExtrProfile",
 * with the base dictionary data nested under "DictObject". Loading and the Shape setter raise
 * ShapeChanged when the shape reference changes. Unit conversion does a round trip through ToMap
 * and reloads with the event suppressed. A shared shapeless "Round" instance stands for the
 * special round profile, and implicit operators convert between names and profiles.
 */
using System;
using CymeNex;
using lordaLio.Collections;
using lordaLio.Geometry;
namespace lordaLio.BraneFen
{
	/// <summary>
	/// Replacement profile for the ObjectARX AcDbExtrusionProfile
	/// </summary>
	public class ExtrusionProfile : DictionaryObject
	{
		/// <summary>
		/// Shared instance returned for the names "ROUND" and "_R"; it has no shape, so it counts
		/// as a proxy.
		/// </summary>
		public static readonly ExtrusionProfile RoundProfile;
		private PlaneProfile shape;

		static ExtrusionProfile()
		{
			RoundProfile = new ExtrusionProfile();
			RoundProfile.Name = "Round";
			RoundProfile.IsSpecial = true;

		}

		public ExtrusionProfile(HsbMap profileMap)
			: base(profileMap.GetMap("DictObject"))
		{
			LoadExtrusionProfileFromMap(profileMap, this, true);
		}

		/// <summary>
		/// A profile without a shape is a proxy, as with RoundProfile or a profile created from a
		/// name alone.
		/// </summary>
		internal bool IsProxy { get { return Shape == null; } }

		/// <summary>
		/// With reactOnChanged true the shape goes through the Shape setter and may raise
		/// ShapeChanged; with false the field is written silently. A missing "profShape" leaves the
		/// current shape in place, but missing timber keys reset their values to 0, empty or false.
		/// "bIsScalable" is an int, and only 1 reads as true.
		/// </summary>
		private static void LoadExtrusionProfileFromMap(HsbMap profileMap, ExtrusionProfile profile, bool reactOnChanged)
		{
			if (profileMap.ContainsKey("profShape"))
			{
				var profShape = profileMap.GetPlaneProfile("profShape");
				if (reactOnChanged)
				{
					profile.Shape = profShape;
				}
				else
				{
					profile.shape = profShape;
				}
			}
			profile.TongueHeight = profileMap.Get("TongueHeight", 0d);
			profile.TimberMaterial = profileMap.Get("TimberMaterial", string.Empty);
			profile.TimberName = profileMap.Get("TimberName", string.Empty);
			profile.TimberGrade = profileMap.Get("TimberGrade", string.Empty);
			profile.IsScalable = profileMap.Get<int>("bIsScalable", 0) == 1;
		}

		protected override void FromMap(HsbMap map)
		{
			FromHsbMapPrivate(map, true);
		}

		private void FromHsbMapPrivate(HsbMap map, bool reactOnChanged)
		{
			base.FromMap(map.GetMap("DictObject"));
			LoadExtrusionProfileFromMap(map, this, reactOnChanged);
		}

		public bool IsSpecial { get; private set; }

		public ExtrusionProfile()
			: this(Handle.NullHandle)
		{
		}

		public event EventHandler ShapeChanged;

		/// <summary>
		/// Number of handlers subscribed to ShapeChanged, or 0 when there are none.
		/// </summary>
		internal int ShapeChangedInvocationListLength()
		{
			return ShapeChanged == null ? 0 : ShapeChanged.GetInvocationList().Length;
		}

		private void OnShapeChanged()
		{
			if (ShapeChanged == null)
			{
				return;
			}
			ShapeChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Writes the field directly, so no ShapeChanged is raised for the initial shape.
		/// </summary>
		public ExtrusionProfile(string name, PlaneProfile profile)
			: this()
		{
			Name = name;
			shape = profile;
		}

		internal ExtrusionProfile(Handle handle)
			: base(handle)
		{
			ProfileName = string.Empty;
			IsSpecial = false;
			TongueHeight = 0d;
			TimberGrade = string.Empty;
			TimberMaterial = string.Empty;
			TimberName = string.Empty;
		}

		public PlaneProfile Shape
		{
			get
			{
				return shape;
			}
			set
			{
				// Assigning the value the property already holds raises no event.
				if (shape == value)
				{
					return;
				}
				shape = value;
				OnShapeChanged();
			}
		}

		public string TimberName { get; set; }
		public string TimberGrade { get; set; }
		public string TimberMaterial { get; set; }
		public double TongueHeight { get; set; }
		public bool IsScalable { get; set; }

		public string ProfileName { get { return Name; } set { Name = value; } }

		/// <summary>
		/// Shape and timber values are written only when a shape exists, so a proxy profile
		/// serialises just its dictionary data and version. The shape is cloned so the map does not
		/// share the live instance.
		/// </summary>
		public override HsbMap ToMap()
		{
			var result = new HsbMap(MapType.Object).WithKey("ExtrProfile");
			result.Add("MAV", 1);
			result.Add("DictObject", base.ToMap());
			if (Shape != null)
			{
				result.Add("TongueHeight", TongueHeight, lordaLio.Collections.UnitType.Length);
				result.Add("TimberName", TimberName);
				result.Add("TimberGrade", TimberGrade);
				result.Add("TimberMaterial", TimberMaterial);
				result.Add("bIsScalable", IsScalable ? 1 : 0);
				result.Add("profShape", Shape.Clone() as PlaneProfile, lordaLio.Collections.TransformationType.Transformable);
			}
			result.UnitSystem = UnitSystem;
			return result;
		}

		/// <summary>
		/// Starts from a null-handle profile and copies the special flag, so a clone of
		/// RoundProfile is also marked special.
		/// </summary>
		public override object Clone()
		{
			var result = new ExtrusionProfile();
			CopyMembersTo(result);
			if (Shape != null)
			{
				result.Shape = Shape.Clone() as PlaneProfile;
			}
			result.TongueHeight = TongueHeight;
			result.TimberGrade = TimberGrade;
			result.TimberMaterial = TimberMaterial;
			result.TimberName = TimberName;
			result.IsScalable = IsScalable;
			result.IsSpecial = IsSpecial;
			return result;
		}

		/// <summary>
		/// Name and handle are not copied, and a source without a shape leaves this profile's
		/// current shape untouched.
		/// </summary>
		internal void CopyFrom(ExtrusionProfile profile)
		{
			TongueHeight = profile.TongueHeight;
			TimberGrade = profile.TimberGrade;
			TimberMaterial = profile.TimberMaterial;
			TimberName = profile.TimberName;
			IsScalable = profile.IsScalable;
			IsSpecial = profile.IsSpecial;
			if (profile.Shape != null)
			{
				Shape = profile.Shape.Clone() as PlaneProfile;
			}
		}

		/// <summary>
		/// Converts units by serialising, converting the map and reloading with reactOnChanged
		/// false, so the replaced shape does not fire ShapeChanged.
		/// </summary>
		public override void Convert(lordaLio.Collections.UnitSystem toUnitSystem)
		{
			var map = ToMap();
			map.Convert(toUnitSystem);
			FromHsbMapPrivate(map, false);
			UnitSystem = toUnitSystem;
		}

		public static implicit operator ExtrusionProfile(string profileName)
		{
			return FromString(profileName);
		}
		/// <summary>
		/// Matching ignores case and surrounding spaces: " round " yields RoundProfile, while "   "
		/// trims to "" and yields null. Any other name yields a new shapeless profile that keeps
		/// the untrimmed name.
		/// </summary>
		private static ExtrusionProfile FromString(string profileName)
		{
			if (profileName == null)
				return null;

			switch (profileName.ToUpper().Trim())
			{
				case "ROUND":
				case "_R":
					return ExtrusionProfile.RoundProfile;
				case "":
					return null;
				default:
					return new ExtrusionProfile { ProfileName = profileName };
			}
		}

		/// <summary>
		/// A null profile converts to a null name.
		/// </summary>
		public static implicit operator string(ExtrusionProfile profile)
		{
			return profile != null ? profile.ProfileName : null;
		}

	}
}
