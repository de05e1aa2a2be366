/*
 * Holds a roof element made of a roof plane plus an optional construction style, and reads and
 * writes it as nested maps. Loading reads ELEMENT, then EROOFPLANE inside it, then the entity data
 * nested under the roof plane's TOOLENT map. It then looks up the style in the parent project's
 * style collection by a saved handle. ToMap reverses the nesting by moving the Entity submap out
 * of the element map into the roof plane's ToolEnt map. A style from another project is swapped
 * for the object ResolveDictionaryObject returns, either when it is set while the element has a
 * project or when the element is added to one.
 */
using System;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen {

	/// <summary>
	/// Used to store CNC specific settings for the basic (robot based) sip product for an element.
	/// </summary>
	/// <remarks>
	/// ELEMENT_
	///		EROOFPLANE_
	///			PLENVELOPE [Polyline]
	///			...other eroof info...
	///			DEVICE_
	///				SIP_
	///					GRIDSPACE [Double]
	///					AIMMINWIDTH [Double]
	///					AIMMINHEIGHT [Double]
	///					AXISSPACING [Double]
	///					SLOPE_
	///						SIPSLOPE_
	///							SLOPE [Double]
	///							AIMMINWIDTH [Double]
	///							AIMMINHEIGHT [Double]
	///					MAXCUTHEIGHT [Double]
	///					MINOVERHANG [Double]
	///					OVERHANGRAFTERONLY [Int32]
	///					ARROW_
	///						PLPATH [Polyline]
	///						WIDTH [Double]
	///						MARGIN [Double]
	///						COLOR [Int32]
	/// </remarks>
	public class ElementRoofSip : Element {
		
		private ERoofPlane roofPlane;
		private ElementRoofSipStyle roofSipStyle;

		/// <summary>
		/// Construction style of this roof sip.
		/// </summary>
		public ElementRoofSipStyle RoofSipStyle
		{
			get { return roofSipStyle; }
			// Resolution runs only for a non-null style on an element that already has a real
			// project; otherwise OnObjectAddedToProject resolves it later.
			set {
				roofSipStyle = value;
				if (null != value &&
					ParentProject != Project.NullProject)
				{
					ResolveRoofSipStyle();
				}
			}
		}

		private ElementRoofSip( Handle handle ) : base( handle )
		{
		}

		public ElementRoofSip( ERoofPlane roofPlane, Group group ) : base( group )
		{
			this.roofPlane = roofPlane;
		}

		internal ElementRoofSip( ERoofPlane roofPlane, Handle handle ) : base( handle )
		{
			this.roofPlane = roofPlane;
		}

		public ElementRoofSip( HsbMap elementRoofSipMap, Project parentProject )
		{
			// UpdatesSuspended is set before the load and cleared only if the load returns
			// normally.
			UpdatesSuspended = true;
			LoadElementRoofSipFromMap(elementRoofSipMap, this, parentProject);
			UpdatesSuspended = false;
		}

		protected override void FromMap(HsbMap map)
		{
			LoadElementRoofSipFromMap(map, this, ParentProject);
		}

		private static void LoadElementRoofSipFromMap(HsbMap elementRoofSipMap, ElementRoofSip elementRoofSip, Project parentProject)
		{
			HsbMap elementMap = elementRoofSipMap.GetMap("ELEMENT");
			HsbMap roofPlaneMap = elementMap.GetMap("EROOFPLANE");
			// The entity data lives inside the roof plane's tool-entity map, which matches where
			// ToMap writes it.
			HsbMap entMap = roofPlaneMap.GetMap("TOOLENT").GetMap("ENTITY");
			Entity.LoadEntityFromMap(entMap, elementRoofSip, parentProject);
			LoadElementFromMap(elementMap, elementRoofSip, parentProject);
			// The roof plane is first built from its envelope polyline and then filled from the
			// rest of its map.
			elementRoofSip.roofPlane = new ERoofPlane(roofPlaneMap.GetPLine("PLENVELOPE"));
			ERoofPlane.LoadERoofPlaneFromMap(roofPlaneMap, elementRoofSip.roofPlane, parentProject);

			// try to fetch handle reference
			if (elementRoofSipMap.ContainsKey("RoofSipStyleRef") &&
				null != parentProject)
			{
				// The style is assigned only when the stored id yields a non-null handle that the
				// project's style collection contains; otherwise RoofSipStyle is left as it was.
				Handle handle = parentProject.GetHandle(elementRoofSipMap.GetHandle("RoofSipStyleRef"));
				if( !handle.IsNull )
				{
					DictionaryObjectCollection<ElementRoofSipStyle> collection = parentProject.GetCollection<ElementRoofSipStyle>();
					if( collection.Contains(handle) )
					{
						elementRoofSip.RoofSipStyle = collection[handle];
					}
				}
			}
		}

		protected override void OnObjectAddedToProject()
		{
			ResolveRoofSipStyle();
		}

		/// <summary>
		/// Only a style owned by a different project is replaced; a null style or one already in
		/// this project is left as is.
		/// </summary>
		private void ResolveRoofSipStyle()
		{
			if (null != roofSipStyle &&
				roofSipStyle.ParentProject != ParentProject)
			{
				ElementRoofSipStyle irs = ResolveDictionaryObject(roofSipStyle);
				roofSipStyle = irs;
			}
		}

		public override HsbMap ToMap()
		{
			HsbMap wrapperMap = GarviNix.WithKey(new HsbMap(MapType.Object), "ElementRoofSip");
			wrapperMap.UnitSystem = UnitSystem;
			wrapperMap.Add("MAV", 1); // version major 1 minor 0

			HsbMap map = base.ToMap();
			wrapperMap.Add(map);
			HsbMap entMap = map.GetMap("Entity");
			// Removing Entity here means the entity data is written once, inside the roof plane
			// map, and not twice.
			map.Remove("Entity");

			HsbMap roofPlaneMap = roofPlane.ToMap();
			roofPlaneMap.GetMap("ToolEnt").SetAddMap("Entity", entMap);
			map.Add(roofPlaneMap);

			// The reference is written only for a non-null, local handle; any other style is left
			// out, so a reload leaves RoofSipStyle unset.
			if (null != RoofSipStyle &&
				!RoofSipStyle.Handle.IsNull &&
				RoofSipStyle.Handle.IsLocal)
			{
				wrapperMap.Add("RoofSipStyleRef", RoofSipStyle.Handle.Id, true);
			}

			return wrapperMap;
		}

		public override void Convert(UnitSystem toUnitSystem)
		{
			base.Convert(toUnitSystem);
			roofPlane.UnitSystem = toUnitSystem;
		}
		
		public override object Clone()
		{
			// The roof plane is cloned, but the style is shared by reference, and the property
			// setter resolves it only if the copy already has a real project.
			ElementRoofSip copy = new ElementRoofSip(Handle.NullHandle);
			CopyMembersTo(copy);
			copy.roofPlane = roofPlane.Clone() as ERoofPlane;
			copy.RoofSipStyle = RoofSipStyle;
			return copy;
		}

		public override void TransformBy(CoordSys coordSys)
		{
			// Both the element and its roof plane are transformed, so the envelope keeps its
			// position relative to the element.
			base.TransformBy(coordSys);
			roofPlane.TransformBy(coordSys);
		}

		public override void TransformBy(Vector3d vector)
		{
			base.TransformBy(vector);
			roofPlane.TransformBy(vector);
		}
	}
}
