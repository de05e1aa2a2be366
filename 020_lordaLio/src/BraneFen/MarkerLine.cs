/*
 * Represents a marker line tool entity: a polyline path plus a tool index and a zone index.
 * FromMap reads the base entity data from a nested "ToolEnt" map, then the path and indices from
 * the outer map. ToMap writes the three values, appends the base map and keys the result
 * "MarkerLine". Clone and the TransformBy overloads act only on these members and the path.
 */
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	public class MarkerLine : ToolEntity
	{
		public MarkerLine()
		{
			ZoneIndex = 0;
		}

		internal MarkerLine(Handle handle)
			: base(handle)
		{

		}

		public MarkerLine(HsbMap markerLineMap, Project parentProject)
			: base(markerLineMap, parentProject)
		{

		}

		/// <summary>
		/// Fills the three marker-line properties from the map's ZONEINDEX, TOOLINDEX and PLPATH
		/// entries.
		/// </summary>
		static void LoadMarkerLineFromMap(HsbMap markerLineMap, MarkerLine markerLine)
		{
			markerLine.ToolZoneIndex = markerLineMap.GetInt("ZONEINDEX");
			markerLine.ToolIndex = markerLineMap.GetInt("TOOLINDEX");
			markerLine.Path = markerLineMap.GetPLine("PLPATH");
		}

		protected override void FromMap(HsbMap map)
		{
			// Base data comes from the nested "ToolEnt" map, not from the outer map.
			base.FromMap(map.GetMap("ToolEnt"));
			MarkerLine.LoadMarkerLineFromMap(map, this);
		}

		#region Properties

		public PLine Path
		{
			get;
			set;
		}

		public int ToolIndex
		{
			get;
			set;
		}

		public int ToolZoneIndex
		{
			get;
			set;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Implements IEntity
		/// </summary>
		/// <param name="coordSys">The reference coordinate system.</param>
		public override void TransformBy(CoordSys coordSys)
		{
			// Only the path moves; the tool and zone indices stay the same.
			Path.TransformBy(coordSys);
		}

		/// <summary>
		/// Implements IEntity
		/// </summary>
		/// <param name="vector">The reference vector.</param>
		public override void TransformBy(Vector3d vector)
		{
			Path.TransformBy(vector);
		}

		#endregion

		#region Implements IHsbClone
		/// <summary>
		/// See IHsbClone
		/// </summary>
		public override object Clone()
		{
			MarkerLine clone = new MarkerLine();

			// Copy common members
			base.CopyMembersTo(clone);

			clone.ToolIndex = this.ToolIndex;
			clone.ToolZoneIndex = this.ToolZoneIndex;

			// Clones the path rather than copying the reference to it.
			clone.Path = this.Path.Clone() as PLine;

			return clone;
		}

		#endregion

		#region Implements IHsbMapableObject

		/// <summary>
		/// See IHsbMapableObject
		/// </summary>
		/// <returns>The map for this marker line.</returns>
		public override HsbMap ToMap()
		{
			HsbMap markerLineMap = new HsbMap(MapType.Object);
			markerLineMap.UnitSystem = UnitSystem;
			markerLineMap.Add("MAV", 1);

			markerLineMap.Add("ToolIndex", ToolIndex);
			markerLineMap.Add("ZoneIndex", ToolZoneIndex);
			markerLineMap.Add("plPath", Path, TransformationType.Transformable);
			markerLineMap.Add(base.ToMap());

			markerLineMap.Key = "MarkerLine";
			return markerLineMap;
		}

		#endregion
	}
}
