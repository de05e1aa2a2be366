using System;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
	/// <summary>
	/// Represents the SupportRoof node element in an Xml project file.
	/// </summary>
	public class SupportRoof : Entity
	{
		private Point3d nodePoint;
		private Point3d nodePointOther;

		#region Construction
		/*
		 * Constructors.
		 */

		/// <summary>
		/// Create an instance given the original handle.
		/// </summary>
		/// <param name="handle">original handle, NullHandle if not applicable</param>
		internal SupportRoof(Handle handle) : base(handle)
		{
		}

		/// <summary>
		/// Create an empty instance.
		/// </summary>
		public SupportRoof() : this(Handle.NullHandle)
		{
		}

		/// <summary>
		/// Create an instance from the given support roof map.
		/// </summary>
		/// <param name="supportRoofMap">instance data</param>
		/// <param name="parentProject">the parent project</param>
		public SupportRoof(HsbMap supportRoofMap, Project parentProject) : base(supportRoofMap, parentProject)
		{
		}
		#endregion

		#region Data handling

		/// <summary>
		/// Reads the Entity fields from a nested "Entity" map, matching how ToMap nests the base
		/// map; reading them from the top-level map would miss them.
		/// </summary>
		protected override void FromMap(HsbMap map)
		{
			// first load the Entity part
			base.FromMap(map.GetMap("Entity"));
			// load the fields specific to the SupportRoof
			LoadSupportRoofFromMap(map, this);
		}

		/// <summary>
		/// Loads the SupportRoof values of the given map into a support roof instance.
		/// </summary>
		/// <param name="supportRoofMap">the corresponding SupportRoof value map for the read/write operation</param>
		/// <param name="supportRoof">the SupportRoof instance</param>
		private static void LoadSupportRoofFromMap(HsbMap supportRoofMap, SupportRoof supportRoof)
		{
			supportRoof.Node = supportRoofMap.GetPoint3d("PTNODE");
			supportRoof.NodeOther = supportRoofMap.GetPoint3d("PTNODEOTHER");

			// construction details
			if (supportRoofMap.ContainsKey("CONSTRDETAILINST"))
			{
				// If the key is absent, ConstructionDetail keeps its current value, which is null
				// for a fresh instance; ToMap writes it only when non-null, so a missing detail
				// stays missing across a round trip.
				supportRoof.ConstructionDetail = ConstructionDetail.FromMap(supportRoofMap.GetMap("CONSTRDETAILINST"));
			}
		}

		#endregion
		#region Properties
		/// <summary>
		/// Gets the Construction Detail of the Support Roof.
		/// </summary>
		public ConstructionDetail ConstructionDetail { get; internal set; }

		/// <summary>
		/// Gets the node point of the Support Roof. This is either its start or its end point.
		/// </summary>
		public Point3d Node
		{
			get => this.nodePoint;
			internal set => this.nodePoint = value;
		}

		/// <summary>
		/// Gets the other node point of the Support Roof. This is either its start or its end point.
		/// </summary>
		public Point3d NodeOther
		{
			get => this.nodePointOther;
			internal set => this.nodePointOther = value;
		}

		#endregion

		/// <summary>
		/// Transforms this entity into another coordinate system.
		/// </summary>
		/// <param name="coordSys">target coord sys</param>
		public override void TransformBy(CoordSys coordSys)
		{
			// Each node is transformed on its own and neither reads the other, so the order of
			// these two lines does not matter.
			this.NodeOther = coordSys.TransformPoint(this.NodeOther);
			this.Node = coordSys.TransformPoint(this.Node);
		}

		/// <summary>
		/// Transforms this entity (using a translation along the given vector).
		/// </summary>
		public override void TransformBy(Vector3d vector)
		{
			// Both nodes move by the same vector, so the distance between them stays the same.
			this.NodeOther += vector;
			this.Node += vector;
		}

		/// <summary>
		/// Clone operation of the SupportRoof. Makes a deep copy.
		/// </summary>
		public override object Clone()
		{
			var clone = new SupportRoof();

			// The clone starts with NullHandle; CopyMembersTo carries over the Entity part.
			this.CopyMembersTo(clone);

			clone.nodePoint = this.nodePoint;
			clone.nodePointOther = this.nodePointOther;

			if (this.ConstructionDetail != null)
			{
				// The detail is cloned rather than shared, so editing the copy's detail leaves
				// this one unchanged.
				clone.ConstructionDetail = this.ConstructionDetail.Clone() as ConstructionDetail;
			}

			return clone;
		}

		/// <summary>
		/// Make this instance a map.
		/// </summary>
		public override HsbMap ToMap()
		{
			// map and map key
			var map = new HsbMap(MapType.Object).WithKey("SUPPORTROOF");
			// the Maximum Assuarance Version. This should always be the first value in a map
			map.Add("MAV", 1);
			// add the map of the parent type
			map.Add(base.ToMap());
			// add the values corresponding to this entity
			map.Add("PTNODE", this.nodePoint, TransformationType.Transformable);
			// These keys must match the ones read in LoadSupportRoofFromMap, or saved nodes will
			// not load back.
			map.Add("PTNODEOTHER", this.nodePointOther, TransformationType.Transformable);

			// construction details
			if (this.ConstructionDetail != null)
			{
				map.Add(this.ConstructionDetail.ToMap());
			}

			return map;
		}

	}
}
